// Plain stand-in for the game's lobby server, which is not rebuilt: user views and contacts.
// The views are read from the users held in memory, the likes from the battle rooms; following
// and blocking are decided by the users' 005 ContactsContext.
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.Messages;

namespace Brivabex.Server
{
    internal sealed partial class UserService
    {
        private void RegisterContacts()
        {
            Route<QueryUserViews>((s, u, r) =>
            {
                var ack = u.Entity.Player.QueryUserViews(r);
                if (ack.R == QueryUserViewsAck.Result.Ok)
                    ack.UserViews = r.UserIds.Select(FindUser).Where(v => v != null).Select(CreateView).ToList();
                ack.UserViews = ack.UserViews ?? new List<UserViewProps>();
                return ack;
            });

            Route<UpdateContacts>((s, u, r) => u.Commit(u.Entity.Contacts.UpdateContacts(r,
                new QueryReverseContactViewsAck
                {
                    R = QueryReverseContactViewsAck.Result.Ok,
                    SelfUserId = u.UserId,
                    Contacts = ReverseContacts(u).ToArray(),
                },
                new QueryUserViewsAck { R = QueryUserViewsAck.Result.Ok, UserViews = new List<UserViewProps> { CreateView(u) } })));

            Route<QueryContactFollowers>((s, u, r) => new QueryContactFollowersAck
            {
                R = QueryContactFollowersAck.Result.Ok,
                FollowerUserIds = ReverseContacts(u).Where(c => c.IsFollowed).Select(c => c.UserId).ToArray(),
            });

            Route<FollowContact>((s, u, r) =>
            {
                var e = u.Entity.Contacts.FollowContact(r);
                var target = FindUser(r.UserId);
                if (e.R == ContactFollowedEvent.Result.Ok && target == null)
                    e.R = ContactFollowedEvent.Result.InvalidUserId;
                if (e.R != ContactFollowedEvent.Result.Ok)
                    return u.Commit(e);

                // The two users share one contact chat room.
                var room = m_chatRooms.FindOrCreate(ChatRoomUid.CreateContact(u.UserId, target.UserId));
                var followedBack = target.Entity.Contacts.FindContact(u.UserId, c => c.IsFollowing) != null;
                e = u.Commit(u.Entity.Contacts.FollowContact(r, new ContactFollowedEvent
                {
                    R = ContactFollowedEvent.Result.Ok,
                    UserId = r.UserId,
                    ChatRoomId = room.Id,
                    IsFollowed = followedBack,
                }));
                if (e.R == ContactFollowedEvent.Result.Ok)
                {
                    target.Notify(new NotifyNewFollower { UserId = u.UserId });
                    PostSystemMessage(target.UserId, ChatContent.CreateContactFollowing(u.UserId));
                }
                return e;
            });
            Command<UnfollowContact>((u, r) => u.Entity.Contacts.UnfollowContact(r));
            Command<BlockContact>((u, r) => u.Entity.Contacts.BlockContact(r));
            Command<UnblockContact>((u, r) => u.Entity.Contacts.UnblockContact(r));
        }

        /// <summary>How the other users' contact lists point at this user.</summary>
        private IEnumerable<ReverseContactProps> ReverseContacts(UserRecord user)
        {
            foreach (var other in m_users.Values)
            {
                if (other == user)
                    continue;
                var contact = other.Entity.Contacts.FindContact(user.UserId, c => c.IsFollowing || c.IsBlocking);
                if (contact != null)
                    yield return new ReverseContactProps { UserId = other.UserId, IsFollowed = contact.IsFollowing, IsBlocked = contact.IsBlocking };
            }
        }

        /// <summary>The public view of a user, read from its entity.</summary>
        private UserViewProps CreateView(UserRecord user)
        {
            var entity = user.Entity;
            var season = entity.LadderTournament.CurrentSeason;
            return new UserViewProps
            {
                UserId = user.UserId,
                DisplayName = entity.Player.DisplayName,
                Level = entity.Player.Level,
                Exp = entity.Player.Exp,
                Signature = entity.Player.Signature ?? string.Empty,
                Location = entity.Player.Location ?? string.Empty,
                Gender = entity.Player.Gender,
                FollowingCount = entity.Contacts.FollowingCount,
                FollowerCount = (uint)ReverseContacts(user).Count(c => c.IsFollowed),
                LadderSeasonId = season?.Id,
                LadderTier = season?.Tier,
                LadderTierCups = season?.TierCups,
                Gold = entity.Player.Gold.Value,
                Diamond = entity.Player.Diamonds.Value,
                LikedCount = LikedCount(user),
                TutorialProgress = entity.Battle.TutorialProgress,
                IsLogin = user.Session != null,
                PlayerIcon = entity.Player.PlayerIcon,
            };
        }
    }
}
