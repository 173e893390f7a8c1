/*
 * Keeps the state of one lobby team and decides each request made to it, in the event-sourcing
 * style of the Entity base. Each public command method checks a request against the current
 * Snapshot and returns an event whose R field holds the outcome, without changing state.
 * OnApplyEvent routes an event to its handler, and each handler changes the Snapshot only when R
 * equals Ok. A team is a fixed list of slots built once from the lobby template. Each slot is
 * keyed by team preference, character preference and position order, and holds a user id plus a
 * status of Empty, UserInvitation or Member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.LobbyTeams;
using Brivabex.Protocol.Messages;
using Event = Brivabex.Protocol.EventSourcing.Event;

namespace Brivabex.Protocol.Lobbies
{
    /// <summary>
    /// All mutable state lives in the Snapshot held by the Entity base. The entity itself adds only
    /// Template, which is looked up again from DataConfig on every construction and is not stored
    /// in the snapshot.
    /// </summary>
    public sealed class LobbyTeamEntity : Entity<LobbyTeamSnapshot>
    {
        /// <summary>
        /// A snapshot whose LobbyTeamUid is null is treated as new: it gets its uid and slot layout
        /// before Template is resolved. A snapshot that already has a uid keeps its existing slots
        /// untouched.
        /// </summary>
        public LobbyTeamEntity(LobbyTeamSnapshot snapshot) : base(snapshot)
        {
            if (snapshot.LobbyTeamUid == null)
            {
                this.OnInitialization(snapshot);
            }
            this.Template = DataConfig.User.Lobby.LobbyTeams.FindElement(this.Snapshot.LobbyTeamUid.Type);
        }

        /// <summary>
        /// Derives the uid from the entity id, then creates every slot the template allows, all
        /// Empty. It is only reached when LobbyTeamUid is null, so a team's slot list is built
        /// once.
        /// </summary>
        private void OnInitialization(LobbyTeamSnapshot snapshot)
        {
            LobbyType lobbyType;
            ulong teamId;
            EntityIdHelper.ParseLobbyTeamEntityId(this.Snapshot.EntityId, out lobbyType, out teamId);
            snapshot.LobbyTeamUid = new LobbyTeamUid(lobbyType, teamId);
            LobbyTeamTemplate lobbyTeamTemplate = DataConfig.User.Lobby.LobbyTeams.FindElement(this.Snapshot.LobbyTeamUid.Type);
            // GroupBy keeps the order in which teams first appear, and the order of preferences
            // within each team. Example: prefs (A,X,max 2), (B,X,max 1), (A,Y,max 1) give slots
            // (A,X,0), (A,X,1), (A,Y,2), (B,X,0).
            IEnumerable<IGrouping<BattleTeamPref, LobbyTeamTemplate.TeamMemberPref>> groups = Enumerable.GroupBy<LobbyTeamTemplate.TeamMemberPref, BattleTeamPref>(lobbyTeamTemplate.MemberPrefs, (LobbyTeamTemplate.TeamMemberPref m) => m.Team);
            foreach (IGrouping<BattleTeamPref, LobbyTeamTemplate.TeamMemberPref> group in groups)
            {
                // Position order restarts at zero for each team but keeps counting across
                // character preferences within that team. This makes the (team, character,
                // position) triple unique, and every FindTeamSlot lookup relies on that.
                uint posOrder = 0u;
                foreach (LobbyTeamTemplate.TeamMemberPref memPref in group)
                {
                    int slotCount = 0;
                    // A preference whose MaxCount is zero or less adds no slot.
                    while (slotCount < memPref.MaxCount)
                    {
                        LobbyTeamSnapshot.TeamSlot entry = new LobbyTeamSnapshot.TeamSlot
                        {
                            BattleTeamPref = memPref.Team,
                            BattleCharacterPref = memPref.Character,
                            PositionOrder = posOrder,
                            Status = LobbyTeamSnapshot.TeamSlotStatus.Empty
                        };
                        this.Snapshot.Slots.Add(entry);
                        posOrder += 1u;
                        slotCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the request into the event and then picks exactly one result. The checks run in a
        /// fixed order, so the first failing check decides R. The response parameter is not read
        /// here.
        /// </summary>
        public LobbyTeamCreatedEvent CreateLobbyTeam(CreateLobbyTeam request, LobbyTeamCreatedEvent response = null)
        {
            LobbyTeamCreatedEvent even = this.CreateEvent<LobbyTeamCreatedEvent>();
            even.LobbyTeamType = request.LobbyTeamType;
            even.LobbyTeamId = request.LobbyTeamId;
            even.LeaderUserId = request.LeaderUserId;
            even.BattleTeamPref = request.BattleTeamPref;
            even.BattleCharacterPref = request.BattleCharacterPref;
            even.ChatRoomId = request.ChatRoomId;
            // A nonzero leader id on the snapshot is what marks the team as already created.
            if (this.Snapshot.LeaderUserId != 0uL)
            {
                even.R = LobbyTeamCreatedEvent.Result.AlreadyCreated;
            }
            else
            {
                // A missing team id and a missing chat room id both produce CreateChatRoomFailure.
                if (!even.LobbyTeamId.HasValue)
                {
                    even.R = LobbyTeamCreatedEvent.Result.CreateChatRoomFailure;
                }
                else
                {
                    if (!even.ChatRoomId.HasValue)
                    {
                        even.R = LobbyTeamCreatedEvent.Result.CreateChatRoomFailure;
                    }
                    else
                    {
                        // This is the same lookup OnLobbyTeamCreatedEvent uses to seat the leader,
                        // so an Ok result means the handler will find a slot, provided no other
                        // event changes the slots in between.
                        if (this.FindEmptyTeamSlot(even.BattleTeamPref, even.BattleCharacterPref) == null)
                        {
                            even.R = LobbyTeamCreatedEvent.Result.NoEmptyTeamSlot;
                        }
                        else
                        {
                            even.R = LobbyTeamCreatedEvent.Result.Ok;
                        }
                    }
                }
            }
            return even;
        }

        /// <summary>
        /// The only refusal is a team that is already Removed. Applying the event just flips the
        /// status, and the slots keep their users.
        /// </summary>
        public LobbyTeamRemovedEvent RemoveLobbyTeam(RemoveLobbyTeam req)
        {
            LobbyTeamRemovedEvent even = this.CreateEvent<LobbyTeamRemovedEvent>();
            if (this.Snapshot.Status == LobbyTeamSnapshot.TeamStatus.Removed)
            {
                even.R = LobbyTeamRemovedEvent.Result.AlreadyRemoved;
            }
            else
            {
                even.R = LobbyTeamRemovedEvent.Result.Ok;
            }
            return even;
        }

        /// <summary>
        /// Ok is never assigned here. On success R keeps the value CreateEvent gave it, and only a
        /// failing check overwrites it.
        /// </summary>
        public LobbyTeamMemberAddedEvent AddLobbyTeamMember(AddLobbyTeamMember req)
        {
            LobbyTeamMemberAddedEvent even = this.CreateEvent<LobbyTeamMemberAddedEvent>();
            even.MemberUserId = req.MemberUserId;
            even.BattleTeamPref = req.BattleTeamPref;
            even.BattleCharacterPref = req.BattleCharacterPref;
            even.PositionOrder = req.PositionOrder;
            if (this.Snapshot.Status == LobbyTeamSnapshot.TeamStatus.Removed)
            {
                even.R = LobbyTeamMemberAddedEvent.Result.TeamRemoved;
            }
            else
            {
                LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(even.BattleTeamPref, even.BattleCharacterPref, even.PositionOrder);
                // The target must be the exact slot named by all three keys, and it must be Empty.
                // A slot holding an invitation also counts as taken.
                if (teamSlot == null || teamSlot.Status != LobbyTeamSnapshot.TeamSlotStatus.Empty)
                {
                    even.R = LobbyTeamMemberAddedEvent.Result.NoEmptyTeamSlot;
                }
                else
                {
                    // A user who already occupies any slot, whether as member or invitee, is
                    // refused even when the target slot is free.
                    LobbyTeamSnapshot.TeamSlot teamSlot2 = this.FindTeamSlot(even.MemberUserId);
                    if (teamSlot2 != null)
                    {
                        even.R = LobbyTeamMemberAddedEvent.Result.AlreadyAdded;
                    }
                }
            }
            return even;
        }

        /// <summary>
        /// There is no Removed check, so members can still be removed from a removed team.
        /// </summary>
        public LobbyTeamMemberRemovedEvent RemoveLobbyTeamMember(RemoveLobbyTeamMember req)
        {
            LobbyTeamMemberRemovedEvent even = this.CreateEvent<LobbyTeamMemberRemovedEvent>();
            even.MemberUserId = req.MemberUserId;
            // The leader is checked first, so a request for the leader gets LeaderCanNotRemove
            // even if the leader's slot could not be found.
            if (even.MemberUserId == this.Snapshot.LeaderUserId)
            {
                even.R = LobbyTeamMemberRemovedEvent.Result.LeaderCanNotRemove;
            }
            else
            {
                LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(even.MemberUserId);
                // A user who only holds an invitation is reported as not existing. Invitations are
                // cancelled through RemoveLobbyUserInvitation instead.
                if (teamSlot == null || teamSlot.Status != LobbyTeamSnapshot.TeamSlotStatus.Member)
                {
                    even.R = LobbyTeamMemberRemovedEvent.Result.TeamMemberNotExist;
                }
            }
            return even;
        }

        /// <summary>
        /// Exchanges occupants between slots. The work is done on clones collected in
        /// ChangedTeamSlots, and the live slots are only overwritten when the event is applied with
        /// R still Ok.
        /// </summary>
        public LobbyTeamMemberPrefsChangedEvent ChangeLobbyTeamMemberPrefs(ChangeLobbyTeamMemberPrefs req)
        {
            LobbyTeamMemberPrefsChangedEvent even = this.CreateEvent<LobbyTeamMemberPrefsChangedEvent>();
            even.ChangedTeamSlots = new List<LobbyTeamSnapshot.TeamSlot>();
            if (this.Snapshot.Status == LobbyTeamSnapshot.TeamStatus.Removed)
            {
                even.R = LobbyTeamMemberPrefsChangedEvent.Result.TeamRemoved;
                return even;
            }
            // Members are processed in request order. Each swap is made on the clones, so later
            // entries see the effects of earlier ones.
            foreach (ChangeLobbyTeamMemberPrefs.TeamSlot mem in req.Members)
            {
                // A zero user id is skipped before any lookup is made.
                if (mem.UserId == 0uL)
                {
                    continue;
                }
                // A user found in no slot is skipped silently rather than failing the whole
                // request.
                LobbyTeamSnapshot.TeamSlot teamSlot = this.EnsureTeamSlot(even.ChangedTeamSlots, mem.UserId);
                if (teamSlot == null)
                {
                    continue;
                }
                // A target key that matches no slot aborts the whole request. Clones already
                // collected stay in the list but are ignored, because R is no longer Ok.
                LobbyTeamSnapshot.TeamSlot teamSlot2 = this.EnsureTeamSlot(even.ChangedTeamSlots, mem.BattleTeamPref, mem.BattleCharacterPref, mem.PositionOrder);
                if (teamSlot == null || teamSlot2 == null)
                {
                    even.R = LobbyTeamMemberPrefsChangedEvent.Result.TeamSlotNotExist;
                    return even;
                }
                // When the user's slot and the target are the same clone, every field matches and
                // nothing happens. Example: user 7 in (A,X,0) and user 9 in (A,X,1), with 7 asking
                // for position 1 and 9 for position 0. The first entry swaps the two clones. The
                // second finds 9 already in the position-0 clone, so it does no second swap.
                if (teamSlot.BattleTeamPref != teamSlot2.BattleTeamPref || teamSlot.BattleCharacterPref != teamSlot2.BattleCharacterPref || teamSlot.PositionOrder != teamSlot2.PositionOrder || teamSlot.UserId != teamSlot2.UserId)
                {
                    ulong userId = teamSlot.UserId;
                    LobbyTeamSnapshot.TeamSlotStatus status = teamSlot.Status;
                    // User id and status move together, so an invitee or an empty state travels
                    // with the occupant it was swapped with.
                    teamSlot.SetUser(teamSlot2.UserId, teamSlot2.Status);
                    teamSlot2.SetUser(userId, status);
                }
            }
            return even;
        }

        /// <summary>
        /// Looks in the working list first, so a user already moved by an earlier swap is found in
        /// their new clone and not in their stale live slot.
        /// </summary>
        private LobbyTeamSnapshot.TeamSlot EnsureTeamSlot(List<LobbyTeamSnapshot.TeamSlot> newTeamSlots, ulong userId)
        {
            LobbyTeamSnapshot.TeamSlot teamSlot = newTeamSlots.Find((LobbyTeamSnapshot.TeamSlot s) => s.UserId == userId);
            if (teamSlot != null)
            {
                return teamSlot;
            }
            teamSlot = this.FindTeamSlot(userId);
            if (teamSlot == null)
            {
                return null;
            }
            // The clone keeps the live snapshot untouched until the event is applied. Adding it to
            // the list makes later lookups reuse the same object.
            teamSlot = teamSlot.Clone();
            newTeamSlots.Add(teamSlot);
            return teamSlot;
        }

        /// <summary>
        /// Same search as the user-id overload, but keyed by the slot triple. It returns null only
        /// when the template never created such a slot.
        /// </summary>
        private LobbyTeamSnapshot.TeamSlot EnsureTeamSlot(List<LobbyTeamSnapshot.TeamSlot> newTeamSlots, BattleTeamPref battleTeamPref, BattleCharacterPref battleCharacterPref, uint positionOrder)
        {
            LobbyTeamSnapshot.TeamSlot teamSlot = newTeamSlots.Find((LobbyTeamSnapshot.TeamSlot s) => s.BattleTeamPref == battleTeamPref && s.BattleCharacterPref == battleCharacterPref && s.PositionOrder == positionOrder);
            if (teamSlot != null)
            {
                return teamSlot;
            }
            teamSlot = this.FindTeamSlot(battleTeamPref, battleCharacterPref, positionOrder);
            if (teamSlot == null)
            {
                return null;
            }
            teamSlot = teamSlot.Clone();
            newTeamSlots.Add(teamSlot);
            return teamSlot;
        }

        /// <summary>
        /// Finds the slot with the same key in the list or adds a fresh Empty one, so the list
        /// never holds two entries for one key. It does not look at the live snapshot.
        /// </summary>
        private static LobbyTeamSnapshot.TeamSlot EnsureNewTeamSlot(List<LobbyTeamSnapshot.TeamSlot> newTeamSlots, LobbyTeamSnapshot.TeamSlot slot)
        {
            LobbyTeamSnapshot.TeamSlot teamSlot = newTeamSlots.Find((LobbyTeamSnapshot.TeamSlot s) => s.BattleTeamPref == slot.BattleTeamPref && s.BattleCharacterPref == slot.BattleCharacterPref && s.PositionOrder == slot.PositionOrder);
            if (teamSlot == null)
            {
                teamSlot = new LobbyTeamSnapshot.TeamSlot
                {
                    BattleTeamPref = slot.BattleTeamPref,
                    BattleCharacterPref = slot.BattleCharacterPref,
                    PositionOrder = slot.PositionOrder,
                    Status = LobbyTeamSnapshot.TeamSlotStatus.Empty
                };
                newTeamSlots.Add(teamSlot);
            }
            return teamSlot;
        }

        /// <summary>
        /// Uses the same checks as AddLobbyTeamMember, in the same order. The difference is in the
        /// handler, which seats the user with UserInvitation status instead of Member.
        /// </summary>
        public LobbyUserInvitationAddedEvent AddLobbyUserInvitation(AddLobbyUserInvitation req)
        {
            LobbyUserInvitationAddedEvent even = this.CreateEvent<LobbyUserInvitationAddedEvent>();
            even.MemberUserId = req.MemberUserId;
            even.BattleTeamPref = req.BattleTeamPref;
            even.BattleCharacterPref = req.BattleCharacterPref;
            even.PositionOrder = req.PositionOrder;
            if (this.Snapshot.Status == LobbyTeamSnapshot.TeamStatus.Removed)
            {
                even.R = LobbyUserInvitationAddedEvent.Result.TeamRemoved;
            }
            else
            {
                LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(even.BattleTeamPref, even.BattleCharacterPref, even.PositionOrder);
                if (teamSlot == null || teamSlot.Status != LobbyTeamSnapshot.TeamSlotStatus.Empty)
                {
                    even.R = LobbyUserInvitationAddedEvent.Result.NoEmptyTeamSlot;
                }
                else
                {
                    LobbyTeamSnapshot.TeamSlot teamSlot2 = this.FindTeamSlot(even.MemberUserId);
                    if (teamSlot2 != null)
                    {
                        even.R = LobbyUserInvitationAddedEvent.Result.AlreadyAdded;
                    }
                }
            }
            return even;
        }

        /// <summary>
        /// There is no Removed check. A slot the user holds as a full member is reported separately
        /// from having no invitation at all.
        /// </summary>
        public LobbyUserInvitationRemovedEvent RemoveLobbyUserInvitation(RemoveLobbyUserInvitation req)
        {
            LobbyUserInvitationRemovedEvent even = this.CreateEvent<LobbyUserInvitationRemovedEvent>();
            even.MemberUserId = req.MemberUserId;
            LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(even.MemberUserId);
            if (teamSlot != null && teamSlot.Status == LobbyTeamSnapshot.TeamSlotStatus.Member)
            {
                even.R = LobbyUserInvitationRemovedEvent.Result.TeamMemberAlreadyAdded;
            }
            else
            {
                if (teamSlot == null || teamSlot.Status != LobbyTeamSnapshot.TeamSlotStatus.UserInvitation)
                {
                    even.R = LobbyUserInvitationRemovedEvent.Result.UserInvitationNotExist;
                }
            }
            return even;
        }

        /// <summary>
        /// The leader and chat room ids are copied from the snapshot into every outcome, including
        /// failures, so whoever handles the event has them.
        /// </summary>
        public LobbyUserInvitationAcceptedEvent AcceptLobbyUserInvitation(AcceptLobbyUserInvitation req)
        {
            LobbyUserInvitationAcceptedEvent even = this.CreateEvent<LobbyUserInvitationAcceptedEvent>();
            even.MemberUserId = req.MemberUserId;
            even.LeaderUserId = new ulong?(this.Snapshot.LeaderUserId);
            even.ChatRoomId = new ulong?(this.Snapshot.ChatRoomId);
            if (this.Snapshot.Status == LobbyTeamSnapshot.TeamStatus.Removed)
            {
                even.R = LobbyUserInvitationAcceptedEvent.Result.TeamRemoved;
            }
            else
            {
                LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(even.MemberUserId);
                if (teamSlot != null && teamSlot.Status == LobbyTeamSnapshot.TeamSlotStatus.Member)
                {
                    even.R = LobbyUserInvitationAcceptedEvent.Result.TeamMemberAlreadyAdded;
                }
                else
                {
                    // On success the handler promotes the same slot that holds the invitation, so
                    // the user keeps the position they were invited to.
                    if (teamSlot == null || teamSlot.Status != LobbyTeamSnapshot.TeamSlotStatus.UserInvitation)
                    {
                        even.R = LobbyUserInvitationAcceptedEvent.Result.UserInvitationNotExist;
                    }
                }
            }
            return even;
        }

        /// <summary>
        /// Only a removed team and a zero chat room id are refused. A second invitation simply
        /// replaces the stored chat room id when applied.
        /// </summary>
        public LobbyWorldInvitationAddedEvent AddLobbyWorldInvitation(AddLobbyWorldInvitation request)
        {
            LobbyWorldInvitationAddedEvent even = this.CreateEvent<LobbyWorldInvitationAddedEvent>();
            even.WorldChatRoomId = request.WorldChatRoomId;
            if (this.Snapshot.Status == LobbyTeamSnapshot.TeamStatus.Removed)
            {
                even.R = LobbyWorldInvitationAddedEvent.Result.TeamRemoved;
            }
            else
            {
                if (even.WorldChatRoomId == 0uL)
                {
                    even.R = LobbyWorldInvitationAddedEvent.Result.InvalidWorldChatRoomId;
                }
            }
            return even;
        }

        /// <summary>
        /// Succeeds whenever a world invitation is stored, and does not check whether the team is
        /// removed.
        /// </summary>
        public LobbyWorldInvitationRemovedEvent RemoveLobbyWorldInvitation(RemoveLobbyWorldInvitation request)
        {
            LobbyWorldInvitationRemovedEvent even = this.CreateEvent<LobbyWorldInvitationRemovedEvent>();
            if (!this.Snapshot.WorldInvitationChatRoomId.HasValue)
            {
                even.R = LobbyWorldInvitationRemovedEvent.Result.WorldInvitationNotExist;
            }
            return even;
        }

        /// <summary>
        /// Seats a user through either a personal or a world invitation. Any outcome other than Ok
        /// leaves the three slot fields null, and the handler reads them with Value only when R is
        /// Ok.
        /// </summary>
        public LobbyWorldInvitationAcceptedEvent AcceptLobbyWorldInvitation(AcceptLobbyWorldInvitation req)
        {
            LobbyWorldInvitationAcceptedEvent even = this.CreateEvent<LobbyWorldInvitationAcceptedEvent>();
            even.MemberUserId = req.MemberUserId;
            even.LeaderUserId = new ulong?(this.Snapshot.LeaderUserId);
            even.ChatRoomId = new ulong?(this.Snapshot.ChatRoomId);
            if (this.Snapshot.Status == LobbyTeamSnapshot.TeamStatus.Removed)
            {
                even.R = LobbyWorldInvitationAcceptedEvent.Result.TeamRemoved;
            }
            else
            {
                LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(even.MemberUserId);
                if (teamSlot != null && teamSlot.Status == LobbyTeamSnapshot.TeamSlotStatus.Member)
                {
                    even.R = LobbyWorldInvitationAcceptedEvent.Result.TeamMemberAlreadyAdded;
                }
                else
                {
                    // A pending personal invitation takes precedence: the user is promoted in
                    // place, and the world-invitation check is skipped.
                    if (teamSlot != null && teamSlot.Status == LobbyTeamSnapshot.TeamSlotStatus.UserInvitation)
                    {
                        even.BattleTeamPref = new BattleTeamPref?(teamSlot.BattleTeamPref);
                        even.BattleCharacterPref = new BattleCharacterPref?(teamSlot.BattleCharacterPref);
                        even.PositionOrder = new uint?(teamSlot.PositionOrder);
                    }
                    else
                    {
                        // Only requests of type World need a stored world invitation. Other
                        // invitation types without a personal invitation go straight to the
                        // free-slot search.
                        if (req.InvitationType == TeamInvitationType.World && !this.HasWorldInvitation)
                        {
                            even.R = LobbyWorldInvitationAcceptedEvent.Result.WorldInvitationNotExist;
                        }
                        else
                        {
                            // The chosen slot is the first empty one on the leader's team, so this
                            // path needs the leader to hold a slot.
                            teamSlot = this.FindEmptyTeamSlot();
                            if (teamSlot == null)
                            {
                                even.R = LobbyWorldInvitationAcceptedEvent.Result.NoEmptyTeamSlot;
                            }
                            else
                            {
                                even.BattleTeamPref = new BattleTeamPref?(teamSlot.BattleTeamPref);
                                even.BattleCharacterPref = new BattleCharacterPref?(teamSlot.BattleCharacterPref);
                                even.PositionOrder = new uint?(teamSlot.PositionOrder);
                            }
                        }
                    }
                }
            }
            return even;
        }

        /// <summary>
        /// Builds the member list for an application, with rules chosen by the template's lobby
        /// type. Slots that only hold invitations are left out, because only Member slots are used.
        /// </summary>
        public LobbySnapshot.User[] CreateApplicationMembers(BattleCharacterPref? battleCharacterPref)
        {
            switch (this.Template.Id)
            {
                case LobbyType.FreestyleMatch_Cheese:
                    // Copies each member's team and character preferences unchanged.
                    return Enumerable.Select<LobbyTeamSnapshot.TeamSlot, LobbySnapshot.User>(this.Members, (LobbyTeamSnapshot.TeamSlot m) => new LobbySnapshot.User
                    {
                        UserId = m.UserId,
                        BattleTeamPref = m.BattleTeamPref,
                        BattleCharacterPref = m.BattleCharacterPref
                    }).ToArray<LobbySnapshot.User>();
                case LobbyType.FreestyleMatch_Sym3v3:
                {
                    // First throws on an empty member list. If every member chose the same team,
                    // all are sent as Random. Example: prefs A,A become Random,Random, while A,B
                    // stay A,B.
                    BattleTeamPref teamPref = Enumerable.First<LobbyTeamSnapshot.TeamSlot>(this.Members).BattleTeamPref;
                    bool sameTeamPref = Enumerable.All<LobbyTeamSnapshot.TeamSlot>(this.Members, (LobbyTeamSnapshot.TeamSlot m) => m.BattleTeamPref == teamPref);
                    return Enumerable.Select<LobbyTeamSnapshot.TeamSlot, LobbySnapshot.User>(this.Members, (LobbyTeamSnapshot.TeamSlot m) => new LobbySnapshot.User
                    {
                        UserId = m.UserId,
                        BattleTeamPref = (sameTeamPref ? BattleTeamPref.Random : m.BattleTeamPref),
                        BattleCharacterPref = m.BattleCharacterPref
                    }).ToArray<LobbySnapshot.User>();
                }
                case LobbyType.LadderTournament:
                {
                    // For a single member, the supplied character preference replaces theirs,
                    // falling back to the enum's default value when none is given. With two or
                    // more members, each keeps their own preference.
                    BattleCharacterPref characterPref = battleCharacterPref ?? default(BattleCharacterPref);
                    return Enumerable.Select<LobbyTeamSnapshot.TeamSlot, LobbySnapshot.User>(this.Members, (LobbyTeamSnapshot.TeamSlot m) => new LobbySnapshot.User
                    {
                        UserId = m.UserId,
                        BattleTeamPref = m.BattleTeamPref,
                        BattleCharacterPref = ((this.MemberCount == 1u) ? characterPref : m.BattleCharacterPref)
                    }).ToArray<LobbySnapshot.User>();
                }
            }
            // Any lobby type without a case above is refused, with the type name as the message.
            throw new NotSupportedException(this.Template.Id.ToString());
        }

        /// <summary>
        /// Passes through a result decided elsewhere, together with its lobby uid and application
        /// id, unless the team is Removed, which overrides it. With no result supplied, R keeps its
        /// value from CreateEvent. The handler for this event leaves the snapshot unchanged.
        /// </summary>
        public TeamApplicationCreatedEvent CreateTeamApplication(CreateTeamApplication req, TeamApplicationCreatedEvent.Result? result = null, LobbyUid lobbyUid = null, ulong? applicationId = null)
        {
            TeamApplicationCreatedEvent teamApplicationCreatedEvent = this.CreateEvent<TeamApplicationCreatedEvent>();
            if (this.Snapshot.Status == LobbyTeamSnapshot.TeamStatus.Removed)
            {
                teamApplicationCreatedEvent.R = TeamApplicationCreatedEvent.Result.TeamRemoved;
            }
            else
            {
                if (result.HasValue)
                {
                    teamApplicationCreatedEvent.R = result.Value;
                    teamApplicationCreatedEvent.LobbyUid = lobbyUid;
                    teamApplicationCreatedEvent.ApplicationId = applicationId;
                }
            }
            return teamApplicationCreatedEvent;
        }

        /// <summary>
        /// Refuses only when there is nothing to expire. Otherwise the handler clears every pending
        /// invitation at once.
        /// </summary>
        public LobbyTeamInvitationsExpiredEvent ExpireInvitations()
        {
            LobbyTeamInvitationsExpiredEvent lobbyTeamInvitationsExpiredEvent = this.CreateEvent<LobbyTeamInvitationsExpiredEvent>();
            // Both kinds count: a single UserInvitation slot or a stored world chat room id is
            // enough for the request to go ahead.
            if (this.UserInvitationCount == 0u && this.Snapshot.WorldInvitationChatRoomId == null)
            {
                lobbyTeamInvitationsExpiredEvent.R = LobbyTeamInvitationsExpiredEvent.Result.InvitationNotExist;
            }
            return lobbyTeamInvitationsExpiredEvent;
        }

        /// <summary>
        /// Dispatches on the event's runtime type. The first matching type wins and the handler
        /// returns at once. A null event or an unknown event type changes nothing.
        /// </summary>
        protected override void OnApplyEvent(Event @event)
        {
            if (@event == null)
            {
                return;
            }
            LobbyTeamCreatedEvent lobbyTeamCreatedEvent = @event as LobbyTeamCreatedEvent;
            if (lobbyTeamCreatedEvent != null)
            {
                this.OnLobbyTeamCreatedEvent(lobbyTeamCreatedEvent);
                return;
            }
            LobbyTeamRemovedEvent lobbyTeamRemovedEvent = @event as LobbyTeamRemovedEvent;
            if (lobbyTeamRemovedEvent != null)
            {
                this.OnLobbyTeamRemovedEvent(lobbyTeamRemovedEvent);
                return;
            }
            LobbyTeamMemberAddedEvent lobbyTeamMemberAddedEvent = @event as LobbyTeamMemberAddedEvent;
            if (lobbyTeamMemberAddedEvent != null)
            {
                this.OnLobbyTeamMemberAddedEvent(lobbyTeamMemberAddedEvent);
                return;
            }
            LobbyTeamMemberRemovedEvent lobbyTeamMemberRemovedEvent = @event as LobbyTeamMemberRemovedEvent;
            if (lobbyTeamMemberRemovedEvent != null)
            {
                this.OnLobbyTeamMemberRemovedEvent(lobbyTeamMemberRemovedEvent);
                return;
            }
            LobbyTeamMemberPrefsChangedEvent lobbyTeamMemberPrefsChangedEvent = @event as LobbyTeamMemberPrefsChangedEvent;
            if (lobbyTeamMemberPrefsChangedEvent != null)
            {
                this.OnLobbyTeamMemberPrefsChangedEvent(lobbyTeamMemberPrefsChangedEvent);
                return;
            }
            LobbyUserInvitationAddedEvent lobbyUserInvitationAddedEvent = @event as LobbyUserInvitationAddedEvent;
            if (lobbyUserInvitationAddedEvent != null)
            {
                this.OnLobbyUserInvitationAddedEvent(lobbyUserInvitationAddedEvent);
                return;
            }
            LobbyUserInvitationRemovedEvent lobbyUserInvitationRemovedEvent = @event as LobbyUserInvitationRemovedEvent;
            if (lobbyUserInvitationRemovedEvent != null)
            {
                this.OnLobbyUserInvitationRemovedEvent(lobbyUserInvitationRemovedEvent);
                return;
            }
            LobbyUserInvitationAcceptedEvent lobbyUserInvitationAcceptedEvent = @event as LobbyUserInvitationAcceptedEvent;
            if (lobbyUserInvitationAcceptedEvent != null)
            {
                this.OnLobbyUserInvitationAcceptedEvent(lobbyUserInvitationAcceptedEvent);
                return;
            }
            LobbyWorldInvitationAddedEvent lobbyWorldInvitationAddedEvent = @event as LobbyWorldInvitationAddedEvent;
            if (lobbyWorldInvitationAddedEvent != null)
            {
                this.OnLobbyWorldInvitationAddedEvent(lobbyWorldInvitationAddedEvent);
                return;
            }
            LobbyWorldInvitationRemovedEvent lobbyWorldInvitationRemovedEvent = @event as LobbyWorldInvitationRemovedEvent;
            if (lobbyWorldInvitationRemovedEvent != null)
            {
                this.OnLobbyWorldInvitationRemovedEvent(lobbyWorldInvitationRemovedEvent);
                return;
            }
            LobbyWorldInvitationAcceptedEvent lobbyWorldInvitationAcceptedEvent = @event as LobbyWorldInvitationAcceptedEvent;
            if (lobbyWorldInvitationAcceptedEvent != null)
            {
                this.OnLobbyWorldInvitationAcceptedEvent(lobbyWorldInvitationAcceptedEvent);
                return;
            }
            TeamApplicationCreatedEvent teamApplicationCreatedEvent = @event as TeamApplicationCreatedEvent;
            if (teamApplicationCreatedEvent != null)
            {
                this.OnTeamApplicationCreatedEvent(teamApplicationCreatedEvent);
                return;
            }
            LobbyTeamInvitationsExpiredEvent lobbyTeamInvitationsExpiredEvent = @event as LobbyTeamInvitationsExpiredEvent;
            if (lobbyTeamInvitationsExpiredEvent != null)
            {
                this.OnLobbyTeamInvitationsExpiredEvent(lobbyTeamInvitationsExpiredEvent);
            }
        }

        /// <summary>
        /// Value is read without a check because CreateLobbyTeam returns Ok only when ChatRoomId
        /// has a value. The leader is then seated with Member status.
        /// </summary>
        private void OnLobbyTeamCreatedEvent(LobbyTeamCreatedEvent e)
        {
            if (e.R != LobbyTeamCreatedEvent.Result.Ok)
            {
                return;
            }
            this.Snapshot.ChatRoomId = e.ChatRoomId.Value;
            this.Snapshot.LeaderUserId = e.LeaderUserId;
            this.Snapshot.CreateTime = e.Timestamp;
            // A null result here would throw on SetUser. The event is expected to be applied
            // against the same slot state it was decided on.
            LobbyTeamSnapshot.TeamSlot teamSlot = this.FindEmptyTeamSlot(e.BattleTeamPref, e.BattleCharacterPref);
            teamSlot.SetUser(e.LeaderUserId, LobbyTeamSnapshot.TeamSlotStatus.Member);
        }

        private void OnLobbyTeamRemovedEvent(LobbyTeamRemovedEvent e)
        {
            if (e.R != LobbyTeamRemovedEvent.Result.Ok)
            {
                return;
            }
            this.Snapshot.Status = LobbyTeamSnapshot.TeamStatus.Removed;
        }

        private void OnLobbyTeamMemberAddedEvent(LobbyTeamMemberAddedEvent e)
        {
            if (e.R != LobbyTeamMemberAddedEvent.Result.Ok)
            {
                return;
            }
            // Relies on the earlier check that this exact slot existed and was Empty when the
            // event was created.
            LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(e.BattleTeamPref, e.BattleCharacterPref, e.PositionOrder);
            teamSlot.SetUser(e.MemberUserId, LobbyTeamSnapshot.TeamSlotStatus.Member);
        }

        private void OnLobbyTeamMemberRemovedEvent(LobbyTeamMemberRemovedEvent e)
        {
            if (e.R != LobbyTeamMemberRemovedEvent.Result.Ok)
            {
                return;
            }
            // This finds the member by user id. ResetUser on that slot frees it for the add and
            // invitation commands, which require an Empty slot.
            LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(e.MemberUserId);
            teamSlot.ResetUser();
        }

        /// <summary>
        /// Writes each clone's user and status into the live slot with the same key. The swaps
        /// computed on clones only become real at this point.
        /// </summary>
        private void OnLobbyTeamMemberPrefsChangedEvent(LobbyTeamMemberPrefsChangedEvent e)
        {
            if (e.R != LobbyTeamMemberPrefsChangedEvent.Result.Ok)
            {
                return;
            }
            foreach (LobbyTeamSnapshot.TeamSlot updatedTeamSlot in e.ChangedTeamSlots)
            {
                LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(updatedTeamSlot.BattleTeamPref, updatedTeamSlot.BattleCharacterPref, updatedTeamSlot.PositionOrder);
                teamSlot.SetUser(updatedTeamSlot.UserId, updatedTeamSlot.Status);
            }
        }

        private void OnLobbyUserInvitationAddedEvent(LobbyUserInvitationAddedEvent e)
        {
            if (e.R != LobbyUserInvitationAddedEvent.Result.Ok)
            {
                return;
            }
            // The invitee occupies the slot with UserInvitation status, so AddLobbyTeamMember and
            // AddLobbyUserInvitation treat the slot as taken.
            LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(e.BattleTeamPref, e.BattleCharacterPref, e.PositionOrder);
            teamSlot.SetUser(e.MemberUserId, LobbyTeamSnapshot.TeamSlotStatus.UserInvitation);
        }

        private void OnLobbyUserInvitationRemovedEvent(LobbyUserInvitationRemovedEvent e)
        {
            if (e == null || e.R != LobbyUserInvitationRemovedEvent.Result.Ok)
            {
                return;
            }
            // The null check repeats the one in OnApplyEvent.
            LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(e.MemberUserId);
            teamSlot.ResetUser();
        }

        private void OnLobbyUserInvitationAcceptedEvent(LobbyUserInvitationAcceptedEvent e)
        {
            if (e.R != LobbyUserInvitationAcceptedEvent.Result.Ok)
            {
                return;
            }
            // The slot is found by the invitee's id, and only its status changes, to Member. Its
            // position stays as it was.
            LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(e.MemberUserId);
            teamSlot.SetUser(e.MemberUserId, LobbyTeamSnapshot.TeamSlotStatus.Member);
        }

        private void OnLobbyWorldInvitationAddedEvent(LobbyWorldInvitationAddedEvent e)
        {
            if (e.R != LobbyWorldInvitationAddedEvent.Result.Ok)
            {
                return;
            }
            // A stored id makes HasWorldInvitation true, and that is what
            // AcceptLobbyWorldInvitation checks for World-type requests.
            this.Snapshot.WorldInvitationChatRoomId = new ulong?(e.WorldChatRoomId);
        }

        private void OnLobbyWorldInvitationRemovedEvent(LobbyWorldInvitationRemovedEvent e)
        {
            if (e.R != LobbyWorldInvitationRemovedEvent.Result.Ok)
            {
                return;
            }
            this.Snapshot.WorldInvitationChatRoomId = default(ulong?);
        }

        private void OnLobbyWorldInvitationAcceptedEvent(LobbyWorldInvitationAcceptedEvent e)
        {
            if (e.R != LobbyWorldInvitationAcceptedEvent.Result.Ok)
            {
                return;
            }
            // Locates the slot by the keys the command chose, either the invitee's own slot or a
            // free one.
            LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(e.BattleTeamPref.Value, e.BattleCharacterPref.Value, e.PositionOrder.Value);
            teamSlot.SetUser(e.MemberUserId, LobbyTeamSnapshot.TeamSlotStatus.Member);
        }

        /// <summary>
        /// Applying this event leaves the snapshot unchanged.
        /// </summary>
        private void OnTeamApplicationCreatedEvent(TeamApplicationCreatedEvent e)
        {
        }

        private void OnLobbyTeamInvitationsExpiredEvent(LobbyTeamInvitationsExpiredEvent e)
        {
            if (e.R != LobbyTeamInvitationsExpiredEvent.Result.Ok)
            {
                return;
            }
            // Only UserInvitation slots are reset. Member slots are untouched.
            foreach (LobbyTeamSnapshot.TeamSlot slot in this.Snapshot.Slots)
            {
                if (slot.Status == LobbyTeamSnapshot.TeamSlotStatus.UserInvitation)
                {
                    slot.ResetUser();
                }
            }
            this.Snapshot.WorldInvitationChatRoomId = default(ulong?);
        }

        /// <summary>
        /// Reports slots that are not Empty, meaning both members and pending invitations. It
        /// echoes the uid from the request rather than the snapshot's own uid.
        /// </summary>
        public QueryLobbyTeamStatusAck QueryLobbyTeamStatus(QueryLobbyTeamStatus req)
        {
            QueryLobbyTeamStatusAck queryLobbyTeamStatusAck = new QueryLobbyTeamStatusAck();
            queryLobbyTeamStatusAck.LobbyTeamUid = req.LobbyTeamUid;
            queryLobbyTeamStatusAck.TeamStatus = this.Snapshot.Status;
            queryLobbyTeamStatusAck.TeamSlots = Enumerable.ToArray<LobbyTeamSnapshot.TeamSlot>(Enumerable.Where<LobbyTeamSnapshot.TeamSlot>(this.Snapshot.Slots, (LobbyTeamSnapshot.TeamSlot s) => s.Status != LobbyTeamSnapshot.TeamSlotStatus.Empty));
            return queryLobbyTeamStatusAck;
        }

        /// <summary>
        /// The triple is unique per slot, so at most one slot can match. It returns null when the
        /// key was never created.
        /// </summary>
        private LobbyTeamSnapshot.TeamSlot FindTeamSlot(BattleTeamPref battleTeamPref, BattleCharacterPref battleCharacterPref, uint positionOrder)
        {
            return Enumerable.FirstOrDefault<LobbyTeamSnapshot.TeamSlot>(this.Snapshot.Slots, (LobbyTeamSnapshot.TeamSlot s) => s.BattleTeamPref == battleTeamPref && s.BattleCharacterPref == battleCharacterPref && s.PositionOrder == positionOrder);
        }

        /// <summary>
        /// Returns the first slot in slot order holding this id, whatever its status.
        /// </summary>
        private LobbyTeamSnapshot.TeamSlot FindTeamSlot(ulong userId)
        {
            return Enumerable.FirstOrDefault<LobbyTeamSnapshot.TeamSlot>(this.Snapshot.Slots, (LobbyTeamSnapshot.TeamSlot s) => s.UserId == userId);
        }

        /// <summary>
        /// Looks first for any Empty slot on the leader's team, with any character. After that it
        /// tries the other teams, in template order, matching team and character. The leader must
        /// hold a slot, or reading its team throws.
        /// </summary>
        private LobbyTeamSnapshot.TeamSlot FindEmptyTeamSlot()
        {
            LobbyTeamSnapshot.TeamSlot teamSlot = this.FindTeamSlot(this.Snapshot.LeaderUserId);
            LobbyTeamSnapshot.TeamSlot emptyTeamSlot = this.FindEmptyTeamSlot(teamSlot.BattleTeamPref);
            if (emptyTeamSlot != null)
            {
                return emptyTeamSlot;
            }
            // Entries for the leader's own team are skipped here, since the team-only search above
            // already covered them.
            foreach (LobbyTeamTemplate.TeamMemberPref memPref in this.Template.MemberPrefs)
            {
                if (memPref.Team != teamSlot.BattleTeamPref)
                {
                    emptyTeamSlot = this.FindEmptyTeamSlot(memPref.Team, memPref.Character);
                    if (emptyTeamSlot != null)
                    {
                        return emptyTeamSlot;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on team alone, so any character preference within the team qualifies.
        /// </summary>
        private LobbyTeamSnapshot.TeamSlot FindEmptyTeamSlot(BattleTeamPref battleTeamPref)
        {
            return Enumerable.FirstOrDefault<LobbyTeamSnapshot.TeamSlot>(this.Snapshot.Slots, (LobbyTeamSnapshot.TeamSlot s) => s.BattleTeamPref == battleTeamPref && s.Status == LobbyTeamSnapshot.TeamSlotStatus.Empty);
        }

        private LobbyTeamSnapshot.TeamSlot FindEmptyTeamSlot(BattleTeamPref battleTeamPref, BattleCharacterPref battleCharacterPref)
        {
            return Enumerable.FirstOrDefault<LobbyTeamSnapshot.TeamSlot>(this.Snapshot.Slots, (LobbyTeamSnapshot.TeamSlot s) => s.BattleTeamPref == battleTeamPref && s.BattleCharacterPref == battleCharacterPref && s.Status == LobbyTeamSnapshot.TeamSlotStatus.Empty);
        }

        /// <summary>
        /// Resolved in the constructor from the uid's Type. CreateApplicationMembers and
        /// FindEmptyTeamSlot both rely on it.
        /// </summary>
        public LobbyTeamTemplate Template { get; private set; }

        public LobbyTeamUid LobbyTeamUid
        {
            get
            {
                return this.Snapshot.LobbyTeamUid;
            }
        }

        public ulong LeaderUserId
        {
            get
            {
                return this.Snapshot.LeaderUserId;
            }
        }

        public ulong ChatRoomId
        {
            get
            {
                return this.Snapshot.ChatRoomId;
            }
        }

        public LobbyTeamSnapshot.TeamStatus Status
        {
            get
            {
                return this.Snapshot.Status;
            }
        }

        /// <summary>
        /// First throws when no slot holds the leader's id, for example before creation.
        /// </summary>
        public LobbyTeamSnapshot.TeamSlot Leader
        {
            get
            {
                return Enumerable.First<LobbyTeamSnapshot.TeamSlot>(this.Snapshot.Slots, (LobbyTeamSnapshot.TeamSlot s) => s.UserId == this.Snapshot.LeaderUserId);
            }
        }

        /// <summary>
        /// Lazily filters the live slots, so it reflects changes made after it is obtained.
        /// </summary>
        public IEnumerable<LobbyTeamSnapshot.TeamSlot> Members
        {
            get
            {
                return Enumerable.Where<LobbyTeamSnapshot.TeamSlot>(this.Snapshot.Slots, (LobbyTeamSnapshot.TeamSlot s) => s.Status == LobbyTeamSnapshot.TeamSlotStatus.Member);
            }
        }

        /// <summary>
        /// Recounts the slots on every read. No counter is stored.
        /// </summary>
        public uint MemberCount
        {
            get
            {
                return (uint)Enumerable.Count<LobbyTeamSnapshot.TeamSlot>(this.Members);
            }
        }

        public IEnumerable<LobbyTeamSnapshot.TeamSlot> UserInvitations
        {
            get
            {
                return Enumerable.Where<LobbyTeamSnapshot.TeamSlot>(this.Snapshot.Slots, (LobbyTeamSnapshot.TeamSlot s) => s.Status == LobbyTeamSnapshot.TeamSlotStatus.UserInvitation);
            }
        }

        public uint UserInvitationCount
        {
            get
            {
                return (uint)Enumerable.Count<LobbyTeamSnapshot.TeamSlot>(this.UserInvitations);
            }
        }

        public IEnumerable<LobbyTeamSnapshot.TeamSlot> Slots
        {
            get
            {
                return this.Snapshot.Slots;
            }
        }

        /// <summary>
        /// True once a world invitation has been applied. It turns false again after removal or
        /// expiry.
        /// </summary>
        public bool HasWorldInvitation
        {
            get
            {
                return this.Snapshot.WorldInvitationChatRoomId.HasValue;
            }
        }

        public ulong? WorldInvitationChatRoomId
        {
            get
            {
                return this.Snapshot.WorldInvitationChatRoomId;
            }
        }
    }
}
