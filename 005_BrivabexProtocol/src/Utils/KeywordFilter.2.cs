/*
 * Checks text against keywords held in a character trie of trimmed, lowercased words. The trie is
 * built either by inserting words one character at a time or by rebuilding it from the flat
 * NodeData list that Serialize writes. That list has children before parents and the root last
 * with Id 0, which is the layout the byte-array constructor checks. Match stops at the first
 * keyword ending found, while Replace takes the longest keyword at each position and masks it.
 * Non-letter characters after a matched prefix are skipped, so spaced or punctuated spellings
 * still match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Utils
{
    public class KeywordFilter
    {
        /// <summary>
        /// One trie node: m_wordEnd marks that the path from the root to this node spells a whole
        /// keyword, and m_children stays null for a leaf.
        /// </summary>
        private class Node
        {
            private char m_char;
            private bool m_wordEnd;

            private IDictionary<char, Node> m_children;

            private Node(char ch)
            {
                m_char = ch;
            }

            public Node(char ch, bool wordEnd, IList<Node> children)
            {
                m_char = ch;
                m_wordEnd = wordEnd;

                if (children != null)
                {
                    // Rebuilt nodes keep their children in a SortedList keyed by character, while
                    // nodes grown by AddSubsequent use a Dictionary.
                    m_children = new SortedList<char, Node>();
                    foreach (var child in children)
                        m_children.Add(child.m_char, child);
                }
            }

            /// <summary>
            /// Writes depth first, so every child is numbered before its parent takes the next id.
            /// For the single word "ab", node 'b' gets id 1, node 'a' gets id 2, and the caller
            /// records the pair 'a' → 2.
            /// </summary>
            public uint Serialize(ICollection<NodeData> data, ref uint nodeId)
            {
                List<NodeData.Pair> childrenData;
                if (m_children == null || m_children.Count == 0)
                    childrenData = null;
                else
                {
                    childrenData = new List<NodeData.Pair>();
                    foreach (var pair in m_children)
                    {
                        childrenData.Add(new NodeData.Pair() {Character = pair.Key, NodeId = pair.Value.Serialize(data, ref nodeId),});
                    }
                }

                // The id is taken only after the recursive child calls have advanced nodeId.
                var nodeData = new NodeData()
                {
                    Id = nodeId++,
                    End = m_wordEnd,
                    Children = childrenData?.ToArray(),
                };
                data.Add(nodeData);
                return nodeData.Id;
            }

            /// <summary>
            /// Continues inserting the word from index: reaching the end marks this node as a word
            /// end, otherwise the next character is added below it.
            /// </summary>
            private void AddSubsequent(string word, int index)
            {
                if (index > word.Length)
                    throw new ArgumentOutOfRangeException("index");

                if (index == word.Length)
                    m_wordEnd = true;
                else
                {
                    if (m_children == null)
                        m_children = new Dictionary<char, Node>();

                    Add(m_children, word, index);
                }
            }

            public static void Add(IDictionary<char, Node> nodes, string word, int index)
            {
                // Creates the node for word[index] if it is absent, then descends; index must be
                // below word.Length.
                var ch = word[index];

                Node node;
                if (nodes.Count == 0 || !nodes.TryGetValue(ch, out node))
                {
                    node = new Node(ch);
                    nodes.Add(ch, node);
                }

                node.AddSubsequent(word, index + 1);
            }

            // 从 index 开始匹配关键字，返回最长匹配的结尾的索引，未匹配返回 -1
            public static int Match(IDictionary<char, Node> nodes, string text, int index, bool depthFirst)
            {
                // 这个要持续到最后匹配成功的地方
                int matchedIndex = -1;
                // A match may only begin on a letter or digit.
                if (!char.IsLetterOrDigit(text[index]))
                    return matchedIndex;

                bool prevCharMatched = false;
                Node currentResultNode = null;
                while (index < text.Length && nodes != null)
                {
                    var ch = text[index];
                    // A miss right after a matched character is skipped if that character is not a
                    // letter, staying at the same trie level. For keyword "bad", the text "b-a-d"
                    // matches and reports the index of the final 'd'. A letter miss, or a miss on
                    // the first character, ends the scan.
                    if (!nodes.TryGetValue(ch, out currentResultNode))
                    {
                        //如果没匹配到，需要判断是不是中断符号，如果不是就直接返回
                        if (!prevCharMatched || char.IsLetter(ch))
                        {
                            break;
                        }
                    }
                    else
                    {
                        // In shortest mode the first word end is returned at once; in longest mode
                        // it is recorded and the scan goes on, so the last word end reached wins.
                        if (currentResultNode.m_wordEnd)
                        {
                            //如果发现匹配直接返回
                            if (!depthFirst)
                                return index;
                            matchedIndex = index;
                        }

                        // A leaf has null children, which ends the loop.
                        nodes = currentResultNode.m_children;
                        prevCharMatched = true;
                    }

                    ++index;
                }

                return matchedIndex;
            }
        }
        [ProtoMessage]
        [FbMessage]
        public class Data
        {
            [ProtoField(1)]
            [FbField(1)]
            public NodeData[] Nodes;
        }

        [ProtoMessage]
        [FbMessage]
        public class NodeData
        {
            [ProtoField(1)]
            [FbField(1)]
            public uint Id;

            [ProtoField(2)]
            [FbField(2)]
            public bool End;

            /// <summary>
            /// Child links as character and id pairs; null when the node has none.
            /// </summary>
            [ProtoField(3, Rule = ProtoFieldRule.Repeated)]
            [FbField(3, Rule = FbFieldRule.Repeated)]
            public Pair[] Children;

            [ProtoMessage]
            [FbMessage]
            public class Pair
            {
                [ProtoField(1)]
                [FbField(1)]
                public char Character;
                [ProtoField(2)]
                [FbField(2)]
                public uint NodeId;
            }
        }

        private IDictionary<char, Node> m_rootNodes = new Dictionary<char, Node>();

        public KeywordFilter(IEnumerable<string> words)
        {
            foreach (var wordWithSpace in words)
            {
                // Keywords are lowercased to agree with the lowercasing in Match and Replace; a
                // word that is empty after trimming throws.
                var word = wordWithSpace.Trim().ToLower();
                if (string.IsNullOrEmpty(word))
                {
                    throw new ArgumentException("empty word");
                }

                Node.Add(m_rootNodes, word, 0);
            }
        }

        public KeywordFilter(byte[] bytes)
        {
            var data = ProtoSharp.ProtoSerializer<Data>.Deserialize(bytes);
            // Requires a non-empty list whose last entry, the root, has Id 0.
            if (data.Nodes.Length == 0 || data.Nodes[data.Nodes.Length - 1].Id != 0)
                throw new ArgumentException("Bad serialized data");

            var dictionary = new Dictionary<uint, NodeData>();
            foreach (var n in data.Nodes)
                dictionary.Add(n.Id, n);

            var root = data.Nodes[data.Nodes.Length - 1];

            foreach (var rootChild in root.Children)
            {
                var node = DeserializeNode(dictionary, rootChild.Character, rootChild.NodeId);
                m_rootNodes.Add(rootChild.Character, node);
            }
        }

        /// <summary>
        /// Rebuilds a subtree recursively, looking up each child's NodeData by the id stored in its
        /// pair.
        /// </summary>
        private static Node DeserializeNode(IDictionary<uint, NodeData> nodes, char character, uint nodeId)
        {
            var nodeData = nodes[nodeId];

            IList<Node> children;
            if (nodeData.Children != null)
            {
                children = Array.ConvertAll(
                    nodeData.Children,
                    child => DeserializeNode(nodes, child.Character, child.NodeId));
            }
            else
            {
                children = null;
            }

            return new Node(character, nodeData.End, children);
        }

        public byte[] Serialize()
        {
            var data = new List<NodeData>();
            var rootChildrenData = new List<NodeData.Pair>();

            // Ids start at 1 because the root keeps the default Id 0 and is appended after every
            // other node.
            uint nodeId = 1;
            foreach (var pair in m_rootNodes)
            {
                rootChildrenData.Add(new NodeData.Pair()
                {
                    Character = pair.Key,
                    NodeId = pair.Value.Serialize(data, ref nodeId),
                });
            }

            data.Add(new NodeData()
            {
                Children = rootChildrenData.ToArray(),
            });

            return ProtoSerializer<Data>.Serialize(new Data()
            {
                Nodes = data.ToArray(),
            });
        }

        public bool Match(string text)
        {
            // Only needs some keyword to end from some start position, so the cheaper
            // shortest-match mode is used.
            text = text.ToLower();
            for (int i = 0; i < text.Length; ++i)
            {
                if (Node.Match(m_rootNodes, text, i, false) >= 0)
                    return true;
            }

            return false;
        }

        private const char DefaultReplaceCharacter = '*';

        public string Replace(string text, char replaceCharacter = DefaultReplaceCharacter)
        {
            // With no match the input is returned unchanged; otherwise the result is built from
            // the lowercased text, so unmasked characters also lose their case.
            if (!Match(text))
                return text;

            text = text.ToLower();
            var arrayText = text.ToCharArray();
            for(int i = 0; i < text.Length; ++i)
            {
                int endIndex = Node.Match(m_rootNodes, text, i, true);
                if (endIndex >= 0)
                {
                    for (int j = i; j <= endIndex; ++j)
                        arrayText[j] =  replaceCharacter;
                    // Continues after the masked span so matches never overlap: with keywords "ab"
                    // and "abc", "xAbcd" becomes "x***d".
                    i = endIndex;
                }
            }
            return new string(arrayText);
        }
    }
}
