using System.Text;
using System.IO;

using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol
{
    /// <summary>
    /// Reads "&lt;baseDirectory&gt;/&lt;name&gt;.xml". A missing file throws when the FileStream
    /// opens.
    /// </summary>
    public sealed class DataConfigXmlLoader : DataConfig.ILoader
    {
        public DataConfigXmlLoader(string baseDirectory)
        {
            m_baseDirectory = baseDirectory;
        }

        T DataConfig.ILoader.Load<T>(string path)
        {
            path = Path.Combine(m_baseDirectory, path + ".xml");

            using (FileStream reader = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // The root element must be named after the file, not the type, so "Items.xml"
                // needs an <Items> root.
                var rootName = Path.GetFileNameWithoutExtension(path);
                var xmlAttributes = new System.Xml.Serialization.XmlAttributes { XmlRoot = new System.Xml.Serialization.XmlRootAttribute(rootName) };
                var xmlAttrOverrides = new System.Xml.Serialization.XmlAttributeOverrides();
                xmlAttrOverrides.Add(typeof(T), xmlAttributes);
                var innerSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T), xmlAttrOverrides);
                // A document that contains a DTD is rejected with an XmlException instead of being
                // processed.
                var readerSettings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null };
                using (var xmlReader = System.Xml.XmlReader.Create(reader, readerSettings))
                    return (T)innerSerializer.Deserialize(xmlReader);
            }
        }

        private string m_baseDirectory;
    }

    /// <summary>
    /// Reads one keyword per line from a UTF-8 text file. The extension defaults to ".txt".
    /// </summary>
    public sealed class KeywordsTxtLoader : DataConfig.IKeywordsLoader
    {
        public KeywordsTxtLoader(string baseDirectory, string fileExtension = ".txt")
        {
            m_baseDirectory = baseDirectory;
            m_fileExtension = fileExtension;
        }

        KeywordFilter DataConfig.IKeywordsLoader.Load(string path)
        {
            path = Path.Combine(m_baseDirectory, path + m_fileExtension);
            // Blank lines are kept and passed on as empty strings.
            string[] forbiddenList = File.ReadAllLines(path, Encoding.UTF8);
            return new KeywordFilter(forbiddenList);
        }

        private string m_baseDirectory;

        private string m_fileExtension;
    }
}
