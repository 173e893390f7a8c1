/*
 * Defines the event carrying the outcome of a channel login, along with session, device,
 * credential and profile data. R is the only plain field. Every other field is a nullable value or
 * a reference that stays null until set, and each is optional for ProtoSharp but required for
 * FastBuff. Meta returns the shared static s_metaInfo.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    public class ChannelLoginedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Ok = 0 is the only member and also the default of the non-nullable R, so a fresh
        /// instance already reports Ok.
        /// </summary>
        public enum Result
        {
            Ok = 0,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Required)]
        public string SessionToken;

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Required)]
        public DeviceInfo DeviceInfo;

        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Required)]
        public string ClientGuid;

        /// <summary>
        /// IsRegister, IsAlreadyLogin and IsRelogin are nullable, so each can be true, false or
        /// unset (null).
        /// </summary>
        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Required)]
        public bool? IsRegister;

        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Required)]
        public bool? IsAlreadyLogin;

        /// <summary>
        /// A uint? holds 0 to 4294967295, and null means not set.
        /// </summary>
        [ProtoField(7, Rule = ProtoFieldRule.Optional)]
        [FbField(7, Rule = FbFieldRule.Required)]
        public uint? FriendCount;

        [ProtoField(8, Rule = ProtoFieldRule.Optional)]
        [FbField(8, Rule = FbFieldRule.Required)]
        public LoginCredentials LoginCredentials;

        [ProtoField(9, Rule = ProtoFieldRule.Optional)]
        [FbField(9, Rule = FbFieldRule.Required)]
        public string DisplayName;

        [ProtoField(10, Rule = ProtoFieldRule.Optional)]
        [FbField(10, Rule = FbFieldRule.Required)]
        public Gender? Gender;

        [ProtoField(11, Rule = ProtoFieldRule.Optional)]
        [FbField(11, Rule = FbFieldRule.Required)]
        public string ChannelIconUrl;

        [ProtoField(12, Rule = ProtoFieldRule.Optional)]
        [FbField(12, Rule = FbFieldRule.Required)]
        public bool? IsRelogin;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public ChannelLoginedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
