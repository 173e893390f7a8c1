/*
 * Reports whether the user is now in the battle view, paired with a result code whose only non-Ok
 * case is BattleNotExist.
 */
using Dvm;
using Brivabex.Protocol.EventSourcing;
using System;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class InBattleViewChangedEvent : Event
    {
        public enum Result : Int32
        {
            Ok = 0,
            BattleNotExist = 1,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2), FbField(2)]
        public Boolean InBattleView;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
