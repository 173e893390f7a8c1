using Dvm.Message;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// This class holds only the nested data types. Nodes hold no object references to each other,
    /// and each child pair carries just a byte and a uint, so the stored tree is a flat list.
    /// </summary>
    public class KeywordFilter {
        public class NodeData {
            /// <summary>
            /// Charactor is a single byte, so each child entry carries one value from 0 to 255.
            /// </summary>
            public class Pair {
                /// <summary>
                /// Gets or sets the field Charactor
                /// </summary>
                [ProtoSharp.ProtoField(1)]
                [FastBuff.FbField(1)]
                public byte Charactor;
                /// <summary>
                /// Gets or sets the field NextId
                /// </summary>
                [ProtoSharp.ProtoField(2)]
                [FastBuff.FbField(2)]
                public uint NextId;

                public static MetaInfo s_metaInfo = null;
                /// <summary>
                /// Meta here is static and not an override, since these nested classes do not
                /// derive from a message base.
                /// </summary>
                protected static MetaInfo Meta { get { return s_metaInfo; } }

                public Pair() {
                }
            }
            /// <summary>
            /// Gets or sets the field Id
            /// </summary>
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public uint Id;
            /// <summary>
            /// Gets or sets the field End
            /// </summary>
            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public bool End;
            /// <summary>
            /// Gets or sets the field Children
            /// </summary>
            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public KeywordFilter.NodeData.Pair[] Children;

            /// <summary>
            /// Each class keeps its own static slot. It starts out null and is not shared with Pair
            /// or Data.
            /// </summary>
            public static MetaInfo s_metaInfo = null;
            protected static MetaInfo Meta { get { return s_metaInfo; } }

            public NodeData() {
            }
        }
        /// <summary>
        /// Protocol message of type `KeywordFilter.Data`.
        /// </summary>
        /// \brief `{ array[Brivabex.Protocol.KeywordFilter.NodeData] Nodes/* [E:-1];1 */; }`<para/>
        [ProtoSharp.ProtoMessage]
        [FastBuff.FbMessage]
        public class Data {
            /// <summary>
            /// Gets or sets the field Nodes
            /// </summary>
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public KeywordFilter.NodeData[] Nodes;

            public static MetaInfo s_metaInfo = null;
            protected static MetaInfo Meta { get { return s_metaInfo; } }

            public Data() {
            }
        }
    }
}
