/*
 * Holds a user's inventory as a gameplay snapshot: item amounts, treasure slots and per-key miss
 * counters. A treasure slot stores only a template id and an optional open start time. Its
 * template, completion time and open state are computed on read from DataConfig and
 * ServerTimeHelper.
 */
using System.Collections.Generic;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class PackageSnapshot : UserSnapshot.GameplaySnapshot
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public List<Item> Items;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public List<TreasureSlot> TreasureSlots;

        /// <summary>
        /// Set from DataConfig when the snapshot is constructed.
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public uint MaxTreasureSlotCount = DataConfig.UserItems.MaxTreasureSlotCount;

        [ProtoSharp.ProtoField(4)]
        [FastBuff.FbField(4)]
        public List<ItemFallStatus> ItemFallStatuses;

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class Item : IItem
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public string Id { get; set; }

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public uint Amount { get; set; }

            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public uint ValueAfterChanged { get; set; }
        }

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class TreasureSlot
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public uint Index;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public string TreasureTemplateId;

            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public long? StartOpenTime;

            /// <summary>
            /// Looked up by id in the item config on every access and not serialized.
            /// </summary>
            public TreasureTemplate TreasureTemplate =>
                DataConfig.UserItems.Items.FindElement<TreasureTemplate>(TreasureTemplateId);

            /// <summary>
            /// Null until opening starts. Otherwise it is the start time converted with
            /// ServerTimeHelper.ToClient plus OpenMinutes in milliseconds; for example, 30 minutes
            /// adds 1,800,000.
            /// </summary>
            public long? CompleteOpenTime => StartOpenTime == null
                ? null
                : ServerTimeHelper.ToClient(StartOpenTime.Value) + TreasureTemplate.OpenMinutes * 1000 * 60;

            public bool IsOpenStarted => StartOpenTime.HasValue;

            /// <summary>
            /// With no start time, GetValueOrDefault gives 0, but the HasValue check still makes
            /// the result false. Otherwise the result turns true once the current time passes the
            /// completion time.
            /// </summary>
            public bool IsOpenCompleted =>
                ServerTimeHelper.TimestampNow > CompleteOpenTime.GetValueOrDefault() && CompleteOpenTime.HasValue;
        }

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class ItemFallStatus
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public string Key;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public uint MissCount;
        }
    }
}
