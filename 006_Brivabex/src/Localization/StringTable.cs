/*
 * Builds an in-memory lookup of localized text from a flat binary blob of id/text records, and
 * returns the id itself when a lookup misses, so callers always get something to display.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Brivabex.Localization
{
    public class StringTable
    {
        public StringTable(byte[] bytes)
        {
            int ptr = 0;
            
            while (ptr < bytes.Length)
            {
                // Each record is a 4-byte length followed by that many bytes of UTF-16 text, first
                // for the id and then for the text. Lengths count bytes, so the id "ab" is stored
                // with length 4.
                int id_len = BitConverter.ToInt32(bytes, ptr);
                ptr += 4;
                string id = Encoding.Unicode.GetString(bytes, ptr, id_len);
                ptr += id_len;
                int text_len = BitConverter.ToInt32(bytes, ptr);
                ptr += 4;
                string text = Encoding.Unicode.GetString(bytes, ptr, text_len);
                ptr += text_len;

                // A repeated id makes Add throw and stops the parse.
                m_table.Add(id, text);
            }
        }

        public bool Exists(string id)
        {
            string text;
            if (m_table.TryGetValue(id, out text))
            {
                return true;
            }
            return false;
        }

        public string this[string id]
        {
            get
            {
                try
                {
                    return m_table[id];
                }
                catch (KeyNotFoundException)
                {
                    Debug.LogErrorFormat("Id '{0}' does not exist in the string table", id);
                    return id;
                }
            }
        }

        private Dictionary<string, string> m_table = new Dictionary<string, string>();
    }
}
