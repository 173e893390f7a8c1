/*
 * Reads binary config files from one directory. DataConfigProtoSharpLoader turns a file into a
 * config object through ProtoSerializer, and KeywordsProtoSharpLoader passes the raw bytes to
 * KeywordFilter. Both build the path from the directory, the name and the extension, e.g. ("Data",
 * "Items") with the default extension gives Data/Items.bytes.
 */
using System.IO;

using ProtoSharp;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol
{
    public sealed class DataConfigProtoSharpLoader : DataConfig.ILoader
    {
        public DataConfigProtoSharpLoader(string baseDirectory, string fileExtension = ".bytes")
        {
            m_baseDirectory = baseDirectory;
            m_fileExtension = fileExtension;
        }

        /// <summary>
        /// The whole file is read into memory, so a missing file throws from File.ReadAllBytes
        /// before any decoding starts. Validate is left to DataConfig.Load.
        /// </summary>
        T DataConfig.ILoader.Load<T>(string path)
        {
            path = Path.Combine(m_baseDirectory, path + m_fileExtension);
            var bytes = File.ReadAllBytes(path);
            return ProtoSerializer<T>.Deserialize(bytes);
        }

        private string m_baseDirectory;

        private string m_fileExtension;
    }

    public sealed class KeywordsProtoSharpLoader : DataConfig.IKeywordsLoader
    {
        public KeywordsProtoSharpLoader(string baseDirectory, string fileExtension = ".bytes")
        {
            m_baseDirectory = baseDirectory;
            m_fileExtension = fileExtension;
        }

        KeywordFilter DataConfig.IKeywordsLoader.Load(string path)
        {
            path = Path.Combine(m_baseDirectory, path + m_fileExtension);
            var bytes = File.ReadAllBytes(path);
            // The keyword bytes are not decoded here; KeywordFilter receives them exactly as
            // stored.
            return new KeywordFilter(bytes);
        }

        private string m_baseDirectory;

        private string m_fileExtension;
    }
}
