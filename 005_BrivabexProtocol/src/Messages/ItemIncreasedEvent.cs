/*
 * Records an increase of one item, using the same IItem mapping as ItemDecreasedEvent by reading
 * all three members from Props; MaxItemAmount and InvalidItemTemplateId are the non-Ok results.
 */
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Users;
using Dvm;
using FastBuff;
using ProtoSharp;
using System;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class ItemIncreasedEvent : Event, IItem
    {
        public enum Result : Int32
        {
            Ok = 0,
            InvalidItemTemplateId = 1,
            MaxItemAmount = 2,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2), FbField(2)]
        public ItemProps Props;

        protected override MetaInfo Meta => s_metaInfo;

        /// <summary>
        /// Props must be non-null before any of these is read.
        /// </summary>
        string IItem.Id => Props.Id;
        uint IItem.Amount => Props.Amount;
        uint IItem.ValueAfterChanged => Props.ValueAfterChanged;

        public static MetaInfo s_metaInfo = null;
    }
}
