/*
 * Serves configuration lookups from a dictionary of raw bytes keyed by path. The data loader
 * deserializes a path's bytes into the requested type with ProtoSerializer. The keywords loader
 * builds a KeywordFilter from the same kind of bytes. A path missing from the dictionary yields
 * default(T) or null respectively.
 */
using ProtoSharp;
using System.Collections.Generic;

namespace Brivabex
{
    class DataConfigAssetBundleLoader : Protocol.DataConfig.ILoader
    {
        public DataConfigAssetBundleLoader(Dictionary<string, byte[]> dataConfigBytes)
        {
            // The dictionary is kept by reference, so entries added to it later are visible to
            // lookups.
            m_dataConfigBytes = dataConfigBytes;
        }

        T Protocol.DataConfig.ILoader.Load<T>(string path)
        {
            byte[] bytes;
            if (!m_dataConfigBytes.TryGetValue(path, out bytes))
            {
                return default(T);
            }
            else
            {
                return ProtoSerializer<T>.Deserialize(bytes);
            }
        }

        Dictionary<string, byte[]> m_dataConfigBytes;
    }

    class KeywordsAssetBundleLoader : Protocol.DataConfig.IKeywordsLoader
    {
        public KeywordsAssetBundleLoader(Dictionary<string, byte[]> dataConfigBytes)
        {
            m_dataConfigBytes = dataConfigBytes;
        }

        Protocol.Utils.KeywordFilter Protocol.DataConfig.IKeywordsLoader.Load(string path)
        {
            byte[] bytes;
            if (!m_dataConfigBytes.TryGetValue(path, out bytes))
            {
                return null;
            }
            else
            {
                return new Protocol.Utils.KeywordFilter(bytes);
            }
        }

        Dictionary<string, byte[]> m_dataConfigBytes;
    }
}
