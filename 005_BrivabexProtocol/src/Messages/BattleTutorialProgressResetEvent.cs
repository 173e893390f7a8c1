/*
 * Defines a serializable event holding three optional completion flags and an optional result.
 * Every field is nullable, so an unset field reads as null rather than false or Ok. Each field is
 * marked optional for ProtoSharp but required for FastBuff.
 */
using Dvm;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class BattleTutorialProgressResetEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Ok, with value 0, is the only result.
        /// </summary>
        public enum Result
        {
            Ok,
        }

        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Required)]
        public bool? CompleteCat;

        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Required)]
        public bool? CompleteMouse;

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Required)]
        public bool? Complete3v3;

        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Required)]
        public Result? R;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public BattleTutorialProgressResetEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
