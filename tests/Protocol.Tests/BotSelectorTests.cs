using System;
using Brivabex.Protocol.Battle.AI;
using Xunit;

namespace Brivabex.Protocol.Tests
{
    public class BotSelectorTests
    {
        [Fact]
        public void SelectorPicksTheShippedTemplateNearestTheWantedWinRate()
        {
            TestConfig.EnsureLoaded();
            // Shipped win rates: Easy 0.3, Default 0.5, Hard 0.7; the order given does not matter.
            var selector = new AISelector(new[] { "Hard", "Easy", "Default" }, new[] { "Default" });

            Assert.Equal("Hard", selector.Select(true, 0.65f));
            Assert.Equal("Easy", selector.Select(true, 0.35f));
            Assert.Equal("Default", selector.Select(true, 0.45f));
            Assert.Equal("Easy", selector.Select(true, 0f));
            Assert.Equal("Hard", selector.Select(true, 1f));
            Assert.Equal("Default", selector.Select(false, 0.9f));
            // The own side's rate is mirrored around the expected one; the enemy side's is kept.
            Assert.Equal(0.3f, selector.CalculateWinRate(false, 0.7f, 0.5f), 5);
            Assert.Equal(0.7f, selector.CalculateWinRate(true, 0.7f, 0.5f), 5);
        }

        [Fact]
        public void SelectorRefusesAnUnknownTemplate()
        {
            TestConfig.EnsureLoaded();
            Assert.Throws<ArgumentNullException>(() => new AISelector(new[] { "NoSuchAI" }, new[] { "Default" }));
        }
    }
}
