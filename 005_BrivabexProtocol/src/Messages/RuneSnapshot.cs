/*
 * Holds the rune part of a gameplay snapshot, extending UserSnapshot.GameplaySnapshot and marked
 * for both encodings. It keeps rune pages, each a list of slots pairing an index with a rune
 * template id, plus a list of runes and a default page index.
 */
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Messages
{
    using FastBuff;
    using ProtoSharp;
    using Physics;
    using PathFinding;
    using Users;
    using Characters;

    [ProtoMessage, FbMessage]
    public class RuneSnapshot : UserSnapshot.GameplaySnapshot
    {
        [ProtoMessage, FbMessage]
        public class RunePage
        {
            [ProtoField(1), FbField(1)]
            public List<RunePageSlot> RunePageSlots = new List<RunePageSlot>();
        };

        [ProtoMessage, FbMessage]
        public class RunePageSlot
        {
            [ProtoField(1), FbField(1)]
            public uint Index;

            [ProtoField(2), FbField(2)]
            public string RuneTemplateId;
        };

        [ProtoMessage, FbMessage]
        public class Rune
        {
            [ProtoField(1), FbField(1)]
            public string TemplateId;

            [ProtoField(2), FbField(2)]
            public uint Level;

            /// <summary>
            /// Not a field and carries no ProtoField or FbField, so it is never encoded; each read
            /// looks TemplateId up in DataConfig.User.Runes.RuneList, so the result follows the
            /// loaded config.
            /// </summary>
            public RuneTemplate Template
            {
                get { return DataConfig.User.Runes.RuneList.FindElement(TemplateId); }
            }
        };

        [ProtoField(1), FbField(1)]
        public List<RunePage> RunePages = new List<RunePage>();

        [ProtoField(2), FbField(2)]
        public List<Rune> Runes = new List<Rune>();

        [ProtoField(3), FbField(3)]
        public uint DefaultRunePageIndex = 0;
    }
}
