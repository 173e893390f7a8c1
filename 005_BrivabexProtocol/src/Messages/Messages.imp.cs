/*
 * Declares the request, acknowledgement and event types for chat, contact-view, login, relogin and
 * feedback traffic. Each class carries both serializer attribute sets, and every field uses the
 * same number in both. Most types derive from Message, Event or UpdateMaterializedView and return
 * a per-type static s_metaInfo through the overridden Meta property, so all instances of one type
 * share that metadata. Each Result enum starts with Ok at value zero, so a newly built
 * acknowledgement reports Ok until R is set. ProtocolMessage pairs a sequence number with another
 * message's BasicMessage, and LoginCredentials holds the string handling for login identities.
 */
using System.Collections.Generic;
using System;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.EventSourcing;
using Dvm;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Event raised for a set of users. Its payload is only the user id list; R can only be Ok.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class ChatRoomUsersExpiredEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok
        }

        /// <summary>
        /// Meta reads this static field, so it is shared by every instance of the class and is null
        /// until it is assigned. Every message class here repeats this pattern with its own field.
        /// </summary>
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ChatRoomUsersExpiredEvent.Result R;

        /// <summary>
        /// Starts as an empty list, so a new event never has a null UserIds.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public List<ulong> UserIds = new List<ulong>();
    }

    [ProtoMessage, FbMessage]
    public class ChatMessagesExpiredEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ChatMessagesExpiredEvent.Result R;

        /// <summary>
        /// Sequence threshold carried by the expiry event; the class holds no other payload besides
        /// R.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public ulong MinMessageSequence;
    }

    [ProtoMessage, FbMessage]
    public class QueryChatMessages : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ulong UserId;

        [ProtoField(2), FbField(2)]
        public ulong StartMessageSequence;

        /// <summary>
        /// Defaults to 100 when the sender does not set it. The ack's InvalidMaxMessageCount result
        /// is the reply for counts that are rejected.
        /// </summary>
        [ProtoField(3), FbField(3)]
        public uint MaxMessageCount = 100;
    }

    [ProtoMessage, FbMessage]
    public class QueryChatMessagesAck : Message
    {
        public enum Result
        {
            Ok,
            UserNotExist,
            InvalidMaxMessageCount
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public QueryChatMessagesAck.Result R;

        /// <summary>
        /// Optional on the wire, but the initializer still gives a new ack an empty list rather
        /// than null.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public List<ChatMessage> Messages = new List<ChatMessage>();

        /// <summary>
        /// Sent even when R is not Ok, in which case it stays at its default of 0 unless assigned.
        /// </summary>
        [ProtoField(3), FbField(3)]
        public ulong MaxMessageSequence;
    }

    [ProtoMessage, FbMessage]
    public class CreateChatRoom : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ChatRoomUid ChatRoomUid;
    }

    [ProtoMessage, FbMessage]
    public class CreateChatRoomAck : Message
    {
        public enum Result
        {
            Ok,
            CreateChatRoomFailure,
            InitializeChatRoomFailure
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public CreateChatRoomAck.Result R;

        [ProtoField(2), FbField(2)]
        public ChatRoomUid ChatRoomUid;

        /// <summary>
        /// Nullable so that "no id assigned" (null) differs from id 0. It is typically filled only
        /// on success, but nothing here enforces that.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public ulong? ChatRoomId;
    }

    [ProtoMessage, FbMessage]
    public class QueryChatRoom : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        /// <summary>
        /// Both identifiers are optional, so a query may carry either one, both or neither. Which
        /// one wins is left to the handler.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
        public ChatRoomUid ChatRoomUid;

        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public ulong? ChatRoomId;
    }

    [ProtoMessage, FbMessage]
    public class QueryChatRoomAck : Message
    {
        public enum Result
        {
            Ok,
            ChatRoomNotExist,
            QueryChatRoomFailure,
            CreateChatRoomFailure
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        /// <summary>
        /// Three of the four results are failures, including CreateChatRoomFailure, so a query
        /// reply can report a failed creation.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public QueryChatRoomAck.Result R;

        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public ChatRoomUid ChatRoomUid;

        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public ulong? ChatRoomId;
    }

    /// <summary>
    /// Envelope that gives a wrapped message a sequence number. RequestMessage and ResponseMessage
    /// add no fields of their own, so all three share this layout.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class ProtocolMessage : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public uint Sequence;

        /// <summary>
        /// Stores the BasicMessage form taken from the wrapped Message, not the Message object
        /// itself.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public BasicMessage Message;
        /// <summary>
        /// Reads message.BasicMessage, so a null message throws NullReferenceException before
        /// Sequence is of any use.
        /// </summary>
        public ProtocolMessage(uint sequence, Message message)
        {
            Sequence = sequence;
            Message = message.BasicMessage;
        }

        public ProtocolMessage()
        {
        }

        /// <summary>
        /// Example: if the base text is "RequestMessage" and Message prints as "Ping", the result
        /// is "RequestMessage(Ping)". A null Message gives an empty pair of parentheses.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}({1})", base.ToString(), Message);
        }
    }

    [ProtoMessage, FbMessage]
    public class RequestMessage : ProtocolMessage
    {
        /// <summary>
        /// The new modifier hides ProtocolMessage.s_metaInfo. Request and response envelopes
        /// therefore each keep their own metadata, and the overridden Meta returns this hidden
        /// field rather than the base one.
        /// </summary>
        public static new MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        /// <summary>
        /// Forwards to the ProtocolMessage constructor, so the same null-message rule applies.
        /// </summary>
        public RequestMessage(uint sequence, Message message)
            : base(sequence, message)
        {
        }

        public RequestMessage()
        {
        }
    }

    [ProtoMessage, FbMessage]
    public class ResponseMessage : ProtocolMessage
    {
        public static new MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        public ResponseMessage(uint sequence, Message message)
            : base(sequence, message)
        {
        }

        public ResponseMessage()
        {
        }
    }

    /// <summary>
    /// Carries no fields; the type alone is the whole payload, as it is for KeepAliveAck.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class KeepAlive : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }
    }

    [ProtoMessage, FbMessage]
    public class KeepAliveAck : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }
    }

    /// <summary>
    /// Update for a materialized view, built from an event; Reverse selects which direction of the
    /// contact relation it targets.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class UpdateContactView : UpdateMaterializedView
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        /// <summary>
        /// The event goes to the UpdateMaterializedView base constructor; only the Reverse flag is
        /// stored here.
        /// </summary>
        public UpdateContactView(Event @event, bool reverse)
            : base(@event)
        {
            Reverse = reverse;
        }

        /// <summary>
        /// Leaves Reverse false, so an instance created empty targets the forward view until
        /// Reverse is set.
        /// </summary>
        public UpdateContactView()
        {
        }

        /// <summary>
        /// Field number 1 belongs to this class; any fields in UpdateMaterializedView are declared
        /// outside this class.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public bool Reverse;
    }

    [ProtoMessage, FbMessage]
    public class QueryContactView : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ulong SelfUserId;

        [ProtoField(2), FbField(2)]
        public ulong OtherUserId;
    }

    [ProtoMessage, FbMessage]
    public class QueryContactViewAck : Message
    {
        public enum Result
        {
            Ok,
            ContactNotExist,
            QueryFailure
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public QueryContactViewAck.Result R;

        [ProtoField(2), FbField(2)]
        public ulong SelfUserId;

        [ProtoField(3), FbField(3)]
        public ulong OtherUserId;

        /// <summary>
        /// Nullable, so "unknown or not found" (null) can be told apart from an explicit false.
        /// IsBlocking works the same way.
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public bool? IsFollowing;

        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public bool? IsBlocking;
    }

    [ProtoMessage, FbMessage]
    public class QueryReverseContactView : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ulong SelfUserId;

        [ProtoField(2), FbField(2)]
        public ulong OtherUserId;
    }

    [ProtoMessage, FbMessage]
    public class QueryReverseContactViewAck : Message
    {
        public enum Result
        {
            Ok,
            ContactNotExist,
            QueryFailure
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public QueryReverseContactViewAck.Result R;

        [ProtoField(2), FbField(2)]
        public ulong SelfUserId;

        [ProtoField(3), FbField(3)]
        public ulong OtherUserId;

        /// <summary>
        /// Mirror of QueryContactViewAck from the other user's side: IsFollowed and IsBlocked stand
        /// where IsFollowing and IsBlocking were.
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public bool? IsFollowed;

        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public bool? IsBlocked;
    }

    [ProtoMessage, FbMessage]
    public class QueryContactViews : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ulong SelfUserId;
    }

    /// <summary>
    /// Plain nested record, not a Message: it has no Meta and no s_metaInfo and only appears inside
    /// QueryContactViewsAck.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class ContactProps
    {
        [ProtoField(1), FbField(1)]
        public ulong UserId;

        [ProtoField(2), FbField(2)]
        public bool IsFollowing;

        [ProtoField(3), FbField(3)]
        public bool IsBlocking;
    }

    [ProtoMessage, FbMessage]
    public class QueryContactViewsAck : Message
    {
        public enum Result
        {
            Ok,
            QueryFailure
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public QueryContactViewsAck.Result R;

        [ProtoField(2), FbField(2)]
        public ulong SelfUserId;

        /// <summary>
        /// An array with no initializer, so it is null unless assigned. This differs from the List
        /// fields above, which start empty.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public ContactProps[] Contacts;
    }

    [ProtoMessage, FbMessage]
    public class QueryReverseContactViews : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ulong SelfUserId;

        /// <summary>
        /// Optional array that stays null when no ids are supplied; how a null list is handled is
        /// up to the receiver.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public ulong[] OtherUserIds;
    }

    [ProtoMessage, FbMessage]
    public class ReverseContactProps
    {
        [ProtoField(1), FbField(1)]
        public ulong UserId;

        [ProtoField(2), FbField(2)]
        public bool IsFollowed;

        [ProtoField(3), FbField(3)]
        public bool IsBlocked;
    }

    [ProtoMessage, FbMessage]
    public class QueryReverseContactViewsAck : Message
    {
        public enum Result
        {
            Ok,
            QueryFailure
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public QueryReverseContactViewsAck.Result R;

        [ProtoField(2), FbField(2)]
        public ulong SelfUserId;

        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public ReverseContactProps[] Contacts;
    }

    /// <summary>
    /// Login identity sent inside LoginUser. Besides its serialized fields it offers helpers that
    /// split Uid, map Platform to an integer code and build a combined key.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class LoginCredentials
    {
        [ProtoField(1), FbField(1)]
        public PlatformId Platform;

        [ProtoField(2), FbField(2)]
        public string Channel;

        [ProtoField(3), FbField(3)]
        public string Token;

        /// <summary>
        /// Optional, so it may be null. TryConvertToTencentUid and InternalChannelUid both read it.
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public string Uid;

        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public string ExtraData;

        /// <summary>
        /// Parameter order is platform, channel, uid, token, extraData, which differs from the
        /// field numbering where Token is 3 and Uid is 4. Callers must pass uid before token.
        /// </summary>
        public LoginCredentials(PlatformId platform, string channel, string uid, string token, string extraData)
        {
            Platform = platform;
            Channel = channel;
            Uid = uid;
            Token = token;
            ExtraData = extraData;
        }

        public LoginCredentials()
        {
        }

        /// <summary>
        /// Separator used to split Uid in TryConvertToTencentUid.
        /// </summary>
        public static readonly char[] sep = new[] { '_' };
		public static readonly char[] parseSep = new[]  { '.' };

        /// <summary>
        /// Returns true only for the channel IsTencentChannel matches, and only when Uid contains
        /// at least one underscore. In every other case both outputs are the unchanged Channel and
        /// Uid, and the result is false.
        /// </summary>
        public bool TryConvertToTencentUid(out string channel, out string uid)
        {
            if (IsTencentChannel)
            {
                try
                {
                    // The limit of 2 splits at the first underscore only. For example "ab_cd_ef"
                    // gives channel "ab" and uid "cd_ef".
                    var strs = Uid.Split(sep, 2);
                    channel = strs[0];
                    // With no underscore the split yields one element, so this index throws and
                    // the catch below reports failure. A null Uid throws on Split and ends up in
                    // the same catch.
                    uid = strs[1];
                    return true;
                }
                catch
                {
                    // The catch accepts any exception and falls back to the original values, so
                    // callers see only a false result, never an exception.
                    channel = Channel;
                    uid = Uid;
                    return false;
                }
            }
            else
            {
                channel = Channel;
                uid = Uid;
                return false;
            }
        }

        /// <summary>
        /// Fixed integer codes are returned explicitly, so reordering PlatformId does not change
        /// them.
        /// </summary>
        public int ConverToTencentPlatformId()
        {
            switch (Platform)
            {
                //0: IOS平台
                //1: Android平台
                //2: Windows平台
                case PlatformId.Windows:
                    return 2;
                case PlatformId.Android:
                    return 1;
                case PlatformId.Ios:
                    return 0;
                // Any PlatformId other than the three handled above throws NotSupportedException,
                // with the platform value in the message.
                default:
                    throw new NotSupportedException(string.Format("Unknown TencentPlatformId. Platform: {0}",
                        Platform));
            }
        }

        public string InternalChannelUid
        {
            // Joins Platform, Channel and Uid with periods; Platform is written as its enum name.
            // Example: Android, "abc" and "42" give "Android.abc.42". A null Uid leaves an empty
            // final segment, as in "Android.abc.".
            get { return string.Format("{0}.{1}.{2}", Platform, Channel, Uid); }
        }

        /// <summary>
        /// Exact, case-sensitive string equality, so a differently cased channel name returns
        /// false.
        /// </summary>
        public bool IsTencentChannel {get { return Channel == "Tencent"; } }
    }

    [ProtoMessage, FbMessage]
    public class LoginUser : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        /// <summary>
        /// Both parts travel together in one request: the credentials above and the client's device
        /// details.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public LoginCredentials LoginCredentials;

        [ProtoField(2), FbField(2)]
        public DeviceInfo DeviceInfo;
    }

    [ProtoMessage, FbMessage]
    public class LoginUserAck : Message
    {
        public enum Result
        {
            Ok,
            InvalidChannelId,
            CreateUserFailure,
            UpdateSessionFailure,
            QueryUserSnapshotFailure,
            VerifyFailure,
            InvalidSessionToken,
            JoinWorldChatRoomFailure,
            QueryDevCdnFailure,
            ServerFull,
            InvalidRootVersion,
            InvalidAppVersion,
            InvalidAbVersion,
            VerifyTimeout,
            ValidateTimeout,
            ValidateFailure,
            ChannelLoginFailure,
            /// <summary>
            /// These explicit values are what implicit numbering already gives, since
            /// ChannelLoginFailure is 16. Inserting a member above them would push
            /// ChannelLoginFailure to 17 and give two names the same value.
            /// </summary>
            DataFormatError = 17,
            VersionError = 18,
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public LoginUserAck.Result R;

        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public string SessionToken;

        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public UserSnapshot UserSnapshot;

        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public string DevCdnAddress;

        /// <summary>
        /// The initializer runs when the instance is constructed, so the timestamp records
        /// construction time rather than send time, unless it is assigned later.
        /// </summary>
        [ProtoField(5), FbField(5)]
        public long ServerTimestamp = Utils.ServerTimeHelper.TimestampNow;
    }

    [ProtoMessage, FbMessage]
    public class ReloginUser : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ulong UserId;

        [ProtoField(2), FbField(2)]
        public string SessionToken;

        /// <summary>
        /// Sent with the session token. InvalidEntitySequence in the ack is the result used when
        /// this value is rejected.
        /// </summary>
        [ProtoField(3), FbField(3)]
        public ulong EntitySequence;

        [ProtoField(4), FbField(4)]
        public PlatformId Platform;

        [ProtoField(5), FbField(5)]
        public string AppVersion;

        [ProtoField(6), FbField(6)]
        public uint AbVersion;
    }

    [ProtoMessage, FbMessage]
    public class ReloginUserAck : Message
    {
        public enum Result
        {
            Ok,
            InvalidUserId,
            InvalidSessionToken,
            InvalidEntitySequence,
            QuerySessionFailure,
            JoinWorldChatRoomFailure,
            QueryUserSequenceFailure,
            ServerFull,
            InvalidRootVersion,
            InvalidAppVersion,
            InvalidAbVersion,
            /// <summary>
            /// As with LoginUserAck, the explicit 11 matches implicit numbering (InvalidAbVersion
            /// is 10). It pins the value, and a member inserted above would give two names the same
            /// number.
            /// </summary>
            InvalidRequest = 11,
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ReloginUserAck.Result R;

        /// <summary>
        /// Nullable, so a failed relogin can leave it unset instead of reporting user 0.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public ulong? UserId;

        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public string SessionToken;

        /// <summary>
        /// Carries events in their BasicMessage form, the same form ProtocolMessage uses. It is
        /// null when not supplied.
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public BasicMessage[] MissedEvents;

        /// <summary>
        /// Set at construction time, as in LoginUserAck.
        /// </summary>
        [ProtoField(5), FbField(5)]
        public long ServerTimestamp = Utils.ServerTimeHelper.TimestampNow;
    }

    [ProtoMessage, FbMessage]
    public class CreateUserFeedback : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public ulong UserId;

        [ProtoField(2), FbField(2)]
        public string FeedbackContent;

        /// <summary>
        /// The three contact fields, QQ, MobilePhone and Weixin, are all optional. The ack's
        /// InvalidContact result is the reply when they are rejected.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public string QQ;

        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public string MobilePhone;

        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public string Weixin;
    }

    [ProtoMessage, FbMessage]
    public class CreateUserFeedbackAck: Message
    {
        /// <summary>
        /// Ok is zero here as in every Result enum in this file, so a reply whose R is never set
        /// reports success.
        /// </summary>
        public enum Result
        {
            Ok,
            InvalidContact,
            CreateUserFeedbackFailure
        }

        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        [ProtoField(1), FbField(1)]
        public CreateUserFeedbackAck.Result R;
    }

    /// <summary>
    /// Request with no fields: the message type alone asks for the announcement.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class QueryAnnouncement : Message
    {
        public static MetaInfo s_metaInfo;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }
    }
}
