/*
 * Covers the treasure life cycle as three events: gaining a treasure into a slot, starting to open
 * one, and completing the opening. TreasureIncreasedEvent and TreasureOpenCompletedEvent both
 * implement IItem with Amount fixed at 1, so each counts as a single item whose Id is its template
 * id. The completion event nests the diamond cost, the random item rewards and daily mission
 * updates.
 */
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.EventSourcing;
using Dvm;
using FastBuff;
using ProtoSharp;
using System;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class TreasureIncreasedEvent : Event, IItem
    {
        public enum Result : Int32
        {
            Ok = 0,
            InvalidTreasureTemplateId = 1,
            MaxTreasureSlotCount = 2,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2), FbField(2)]
        public String TreasureTemplateId;
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public UInt32 TreasureSlotIndex;
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public UInt32 ValueAfterChanged;

        protected override MetaInfo Meta => s_metaInfo;

        /// <summary>
        /// Amount is the constant 1, not a stored field, so one event always stands for exactly one
        /// treasure.
        /// </summary>
        string IItem.Id => TreasureTemplateId;
        uint IItem.Amount => 1;
        uint IItem.ValueAfterChanged => ValueAfterChanged;

        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage, FbMessage]
    public class TreasureOpenStartedEvent : Event
    {
        public enum Result : Int32
        {
            Ok = 0,
            TreasureNotFound = 1,
            TreasureAlreadyOpened = 2,
            OtherTreasureOpening = 3,
            LackCases = 4,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        /// <summary>
        /// SlotIndex is required while TemplateId is optional, so a start result is tied to a slot
        /// even when no template is reported.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public UInt32 SlotIndex;
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public String TemplateId;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage, FbMessage]
    public class TreasureOpenCompletedEvent : Event, IItem
    {
        public enum Result : Int32
        {
            Ok = 0,
            TreasureNotFound = 1,
            TreasureNotOpen = 2,
            TreasureNotReady = 3,
            NotEnoughDiamonds = 4,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2), FbField(2)]
        public UInt32 SlotIndex;
        /// <summary>
        /// UseDiamonds is a required flag; DiamondsDecreased below is optional and holds the cost
        /// when one is recorded.
        /// </summary>
        [ProtoField(3), FbField(3)]
        public Boolean UseDiamonds;
        /// <summary>
        /// Fully qualified because this file has no using for Brivabex.Protocol.Utils, where
        /// CurrencyDecreasedEvent lives.
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public Brivabex.Protocol.Utils.CurrencyDecreasedEvent DiamondsDecreased;
        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public RandomItemsIncreasedEvent ItemsIncreased;
        /// <summary>
        /// The two daily mission events are separate optional fields, so one completion can carry
        /// an increase, a reset, both or neither.
        /// </summary>
        [ProtoField(6, Rule = ProtoFieldRule.Optional), FbField(6, Rule = FbFieldRule.Optional)]
        public EveryDayMissionIncreasedEvent EveryDayMissionIncreased;
        [ProtoField(7, Rule = ProtoFieldRule.Optional), FbField(7, Rule = FbFieldRule.Optional)]
        public EveryDayMissionResetEvent EveryDayMissionReset;
        [ProtoField(8, Rule = ProtoFieldRule.Optional), FbField(8, Rule = FbFieldRule.Optional)]
        public String TemplateId;
        [ProtoField(9, Rule = ProtoFieldRule.Optional), FbField(9, Rule = FbFieldRule.Optional)]
        public UInt32 ValueAfterChanged;

        protected override MetaInfo Meta => s_metaInfo;

        string IItem.Id => TemplateId;
        uint IItem.Amount => 1;
        uint IItem.ValueAfterChanged => ValueAfterChanged;

        public static MetaInfo s_metaInfo = null;
    }
}
