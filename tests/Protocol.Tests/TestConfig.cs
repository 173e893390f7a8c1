using System;
using System.IO;
using Brivabex.Protocol;

// EventSerializer.Instance writes and reads through one shared buffer, as one battle thread does,
// so the tests that serialize events run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Brivabex.Protocol.Tests
{
    /// <summary>Loads the shipped config tables once for every test that needs them.</summary>
    internal static class TestConfig
    {
        private static readonly object s_lock = new object();

        public static string DataDirectory => Path.Combine(AppContext.BaseDirectory, "data");

        public static void EnsureLoaded()
        {
            lock (s_lock)
            {
                Brivabex.Protocol.Messages.ProtocolMessages.InitializeSerializers();
                if (!DataConfig.IsInitialized)
                    DataConfig.Initialize(new DataConfigXmlLoader(DataDirectory), new KeywordsTxtLoader(DataDirectory));
            }
        }
    }
}
