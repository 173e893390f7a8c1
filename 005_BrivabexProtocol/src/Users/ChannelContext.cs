/*
 * Decides and records a user's channel session: login, logout and session-token checks. Each
 * public method reads the current ChannelSnapshot and fills in an event from User.CreateEvent
 * without changing state. OnApplyEvent then sends the event to a handler, which changes State only
 * when the event's R is Ok. All timestamps are milliseconds. LastOnlineTime is the mark that
 * TotalOnlineTime grows from, and IsLogin compares LastLoginTime against LastLogoutTime.
 */
using System;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Users
{
    public sealed class ChannelContext : GameplayContext<ChannelSnapshot>
    {
        internal ChannelContext(UserEntity user, ChannelSnapshot snapshot)
            : base(user, snapshot)
        {
        }

        //// Methods define here begin ////

        public ChannelLoginedEvent ChannelLogin(ChannelLogin request)
        {
            var e = User.CreateEvent<ChannelLoginedEvent>();
            e.R = ChannelLoginedEvent.Result.Ok;
            e.IsRelogin = request.IsRelogin;
            // A null field in the request falls back to the stored value, so a login can omit
            // credentials, token or device info that are already known.
            e.LoginCredentials = request.LoginCredentials ?? State.LoginCredentials;
            e.SessionToken = request.SessionToken ?? State.SessionToken;
            e.DeviceInfo = request.DeviceInfo ?? State.DeviceInfo;
            e.DisplayName = request.DisplayName;
            e.Gender = request.Gender;
            e.ChannelIconUrl = request.ChannelIconUrl;
            e.ClientGuid = request.ClientGuid;
            // Having no stored credentials is what makes this login a registration; the handler
            // then calls Player.InitializeChannel.
            e.IsRegister = State.LoginCredentials == null;
            e.IsAlreadyLogin = IsLogin;
            e.FriendCount = Contacts.FriendCount;

            return e;
        }

        public ChannelLogoutedEvent ChannelLogout(ChannelLogout request)
        {
            var e = User.CreateEvent<ChannelLogoutedEvent>();

            // A null ClientGuid skips the guid match, but then the timeout check below applies.
            // The check order decides which result is reported when several apply.
            if (request.ClientGuid != null && request.ClientGuid != State.ClientGuid)
            {
                e.R = ChannelLogoutedEvent.Result.InvalidGuid;
            }
            else if (State.LastLogoutTime > State.LastLoginTime)
            {
                e.R = ChannelLogoutedEvent.Result.AlreadyLogout;
            }
            else if (request.ClientGuid == null &&
                     TimeSpan.FromMilliseconds(e.Timestamp - State.LastOnlineTime) < DataConfig.User.OnlineTimeout)
            {
                e.R = ChannelLogoutedEvent.Result.NoOnlineTimeout;
            }
            else
            {
                // The success branch leaves R as CreateEvent set it. The handler applies the
                // logout only when R is Ok.
                e.OnlineTime = e.Timestamp - State.LastLoginTime;
                // Adds the time since the last online mark. With total 5000, LastOnlineTime 10000
                // and Timestamp 13000, the new total is 8000.
                e.TotalOnlineTime = State.TotalOnlineTime + (e.Timestamp - State.LastOnlineTime);
                e.FriendCount = Contacts.FriendCount;
            }

            return e;
        }

        public SessionTokenValidatedEvent ValidateSessionToken(ValidateSessionToken request)
        {
            var e = User.CreateEvent<SessionTokenValidatedEvent>();
            if (request.SessionToken != State.SessionToken)
            {
                e.R = SessionTokenValidatedEvent.Result.InvalidSessionToken;
            }
            else
            {
                // Same accumulation as logout; the handler then moves LastOnlineTime to this
                // timestamp, so the same span is never counted twice.
                e.TotalOnlineTime = State.TotalOnlineTime + (e.Timestamp - State.LastOnlineTime);
            }

            return e;
        }

        /// <summary>
        /// Event types not listed here are ignored by this context.
        /// </summary>
        internal override void OnApplyEvent(Event @event)
        {
            switch(@event)
            {
                case ChannelLoginedEvent e:
                    OnChannelLoginedEvent(e);
                    break;

                case ChannelLogoutedEvent e:
                    OnChannelLogoutedEvent(e);
                    break;

                case SessionTokenValidatedEvent e:
                    OnSessionTokenValidatedEvent(e);
                    break;
            }
        }

        void OnChannelLoginedEvent(ChannelLoginedEvent e)
        {
            if (e.R != ChannelLoginedEvent.Result.Ok)
                return;

            // Logging in again while already logged in keeps the original LastLoginTime, so
            // OnlineTime at logout covers the whole session.
            if (e.IsAlreadyLogin == false)
            {
                State.LastLoginTime = e.Timestamp;
            }
            
            if (e.IsRegister == true)
                Player.InitializeChannel(e.DisplayName, e.Gender, e.ChannelIconUrl);
            
            // Login only moves the online mark and adds nothing to TotalOnlineTime, so time before
            // this login is not counted.
            State.LastOnlineTime = e.Timestamp;

            // On a relogin the stored credentials, token and device are kept, even though the
            // event carries values for them.
            if (e.IsRelogin != true)
            {
                State.LoginCredentials = e.LoginCredentials;
                State.SessionToken = e.SessionToken;
                State.DeviceInfo = e.DeviceInfo;
            }

            State.ClientGuid = e.ClientGuid;
        }

        void OnChannelLogoutedEvent(ChannelLogoutedEvent e)
        {
            if (e.R != ChannelLogoutedEvent.Result.Ok)
                return;

            State.LastLogoutTime = e.Timestamp;
            State.LastOnlineTime = e.Timestamp;
            // Value is only read on Ok events, and the logout command fills TotalOnlineTime on
            // every Ok path.
            State.TotalOnlineTime = e.TotalOnlineTime.Value;
            State.ClientGuid = null;
        }

        void OnSessionTokenValidatedEvent(SessionTokenValidatedEvent e)
        {
            if (e.R != SessionTokenValidatedEvent.Result.Ok)
                return;

            State.LastOnlineTime = e.Timestamp;
            State.TotalOnlineTime = e.TotalOnlineTime.Value;
        }

        //// Properties define here begin ////

        public LoginCredentials LoginCredentials => State.LoginCredentials;

        public DeviceInfo DeviceInfo => State.DeviceInfo;

        public long LastLoginTime => State.LastLoginTime;

        public long LastLogoutTime => State.LastLogoutTime;

        public long TotalOnlineTime => State.TotalOnlineTime;

        public String SessionToken => State.SessionToken;

        public bool IsLogin => State.LastLoginTime > State.LastLogoutTime;
    }
}
