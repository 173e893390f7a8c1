/*
 * Loads the shipped config tables once and checks that they answer lookups: the Gold currency
 * resolves to an entry with the Gold id, and an unknown character name yields null.
 */
using Brivabex.Protocol;
using Xunit;

namespace Brivabex.Protocol.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void ShippedTablesLoadAndAnswerLookups()
        {
            TestConfig.EnsureLoaded();

            Assert.True(DataConfig.IsInitialized);
            var gold = DataConfig.User.Currencies.FindElement(CurrencyType.Gold);
            Assert.NotNull(gold);
            Assert.Equal(CurrencyType.Gold, gold.Id);
            Assert.Null(DataConfig.Characters.FindElement("NoSuchCharacter"));
        }
    }
}
