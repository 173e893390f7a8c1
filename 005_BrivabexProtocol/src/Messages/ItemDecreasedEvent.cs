/*
 * Records a decrease of one item and exposes it through IItem by reading Id, Amount and
 * ValueAfterChanged directly from Props.
 */
using Brivabex.Protocol.DataAdapters;
using Dvm;
using Brivabex.Protocol.EventSourcing;
using System;
using Brivabex.Protocol.Users;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class ItemDecreasedEvent : Event, IItem
    {
        public enum Result : Int32
        {
            Ok = 0,
            InvalidItemTemplateId = 1,
            NotEnoughItemAmount = 2,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2), FbField(2)]
        public ItemProps Props;

        protected override MetaInfo Meta => s_metaInfo;

        /// <summary>
        /// These explicit implementations dereference Props, so it must be set before the event is
        /// read as an IItem, or a NullReferenceException follows.
        /// </summary>
        string IItem.Id => Props.Id;
        uint IItem.Amount => Props.Amount;
        uint IItem.ValueAfterChanged => Props.ValueAfterChanged;

        public static MetaInfo s_metaInfo = null;
    }
}
