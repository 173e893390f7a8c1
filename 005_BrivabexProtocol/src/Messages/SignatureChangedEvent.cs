/*
 * Defines the event reporting a signature change: a result and the new signature string, which is
 * null until set.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class SignatureChangedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values are implicit: Ok 0, OutOfMaxLength 1, SameAsOldSignature 2, ForbiddenKeywords 3.
        /// </summary>
        public enum Result
        {
            Ok,

            OutOfMaxLength,
            SameAsOldSignature,
            ForbiddenKeywords,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Required)]
        public string Signature;

        protected override MetaInfo Meta { get { return s_metaInfo; } } 

        public SignatureChangedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
