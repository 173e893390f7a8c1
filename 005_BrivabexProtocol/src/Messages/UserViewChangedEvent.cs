/*
 * Defines an event carrying user view props and an optional channel uid. A helper splits the
 * channel uid into a platform id and, for a Tencent channel, a sub-channel.
 */
using System;
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class UserViewChangedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        [ProtoField(1)]
        [FbField(1)]
        public UserViewProps Props;

        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Required)]
        public string ChannelUid;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        /// <summary>
        /// Both outputs start empty. The catch swallows every exception, so a failing step leaves
        /// the rest empty, while platformId may already hold a value.
        /// </summary>
        public void ConvertToTencentChannel(out string platformId, out string TencentChannel)
        {
            platformId = string.Empty;
            TencentChannel = string.Empty;
            try
            {
                // The split yields at most three parts, so separators inside the third part are
                // kept. items[0] must parse as a PlatformId, or Enum.Parse throws.
                var items = ChannelUid.Split(LoginCredentials.parseSep, 3);
                platformId = string.Format("{0}", Enum.Parse(typeof(PlatformId), items[0]));
                // Fewer than two parts throws here and lands in the catch. Only the first segment
                // of the third part becomes TencentChannel.
                if (items[1] == "Tencent")
                {
                    var items2 = items[2].Split(LoginCredentials.sep, 2);
                    TencentChannel = items2[0];
                }
            }
            catch
            {
            }
        }

        public UserViewChangedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
