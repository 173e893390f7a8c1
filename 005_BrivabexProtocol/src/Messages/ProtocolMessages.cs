/*
 * Builds, once per process, the table that maps every wire message id to a serializer, and stamps
 * each message type with its own id. InitializeSerializers takes a lock, creates an empty
 * SerializerSet and calls RegisterAll. RegisterAll makes one Register call per type with a literal
 * id. Each Register call overwrites that type's static s_metaInfo through a ref and adds the same
 * serializer to the set under that id. The shared state is the Serializers set plus every
 * registered type's s_metaInfo field, both filled in one pass, so InitializeSerializers has to run
 * before either is read.
 */
using Dvm;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// The message id table shared by client and server. InitializeSerializers gives every
    /// message type its MetaInfo (id and serializer) and registers the serializer under the id in
    /// Serializers, which turns a received BasicMessage back into its message. An id must never
    /// change or be reused: FullSyncFrame (22) and DeltaSyncFrame (23) are also fixed in the
    /// client's battle loop.
    /// </summary>
    public static class ProtocolMessages
    {
        /// <summary>
        /// A private monitor object, so no outside code can lock on it and block or interleave with
        /// initialization. It guards the Initialized check and the whole registration pass as one
        /// unit.
        /// </summary>
        private static readonly object s_lock = new object();

        /// <summary>
        /// Becomes true only at the end of InitializeSerializers, after RegisterAll has returned
        /// without throwing. Because the setter is private, nothing outside this class can flip it.
        /// After a failed pass it stays false, and the next call tries again.
        /// </summary>
        public static bool Initialized { get; private set; }

        /// <summary>
        /// Holds its default value until InitializeSerializers assigns it, and the shown code
        /// assigns it only inside the lock. Lookups by id go here: for example, id 23 resolves to
        /// the serializer registered for DeltaSyncFrame. Reading it before initialization gives
        /// nothing usable.
        /// </summary>
        public static SerializerSet Serializers { get; private set; }

        /// <summary>
        /// Runs once; later calls return at once.
        /// </summary>
        public static void InitializeSerializers()
        {
            // The check and the build share one lock, so two threads calling at once cannot both
            // see Initialized as false and build two sets. The second thread waits, then leaves at
            // the check below. The lock statement releases the monitor even when RegisterAll
            // throws, so a failure does not leave later callers blocked.
            lock (s_lock)
            {
                // This early return makes repeated calls harmless. The existing set and every
                // s_metaInfo keep the values from the first completed pass, and no serializer is
                // registered twice.
                if (Initialized)
                    return;

                // The set is created before any Register call because Register writes into
                // Serializers. With the order swapped, the first registration would have no set to
                // write into. After an earlier failed attempt, this also drops whatever that
                // attempt had partly registered, so the new pass starts from an empty table.
                Serializers = new SerializerSet();
                // Registers every type in one pass. If any Register call throws, the exception
                // leaves this method before Initialized is set. The s_metaInfo fields written
                // before the failure keep those values until a later successful pass writes the
                // same literal ids again.
                RegisterAll();
                // Set last, so a true value always means RegisterAll ran to completion. If it were
                // set earlier, a pass that threw partway would look finished, and later callers
                // would return at the check with a partly filled set.
                Initialized = true;
            }
        }

        /// <summary>
        /// Binds one message type to one id. The ref parameter lets this method overwrite the
        /// static s_metaInfo field that belongs to T, so every call site must pass a field: C#
        /// cannot pass an ordinary property by ref. The constraint T : Message rejects non-message
        /// types at compile time, so only Message subclasses can enter the table.
        /// </summary>
        private static void Register<T>(uint id, ref Message.MetaInfo metaInfo) where T : Message
        {
            // The type's MetaInfo is replaced as a whole, not merged, with the given id and
            // ProtoSerializer<T>.Instance as its serializer. Any Id or Serializer the field held
            // before this call is therefore discarded.
            metaInfo = new Message.MetaInfo { Id = id, Serializer = ProtoSerializer<T>.Instance };
            // Reads the serializer back from metaInfo instead of asking
            // ProtoSerializer<T>.Instance again, so the value stored on the type and the value
            // stored in the set come from one read. The type's field is written before the set
            // entry is added. If RegisterSerializer throws, T already carries its new MetaInfo,
            // but the set has no entry for the id.
            Serializers.RegisterSerializer(id, metaInfo.Serializer);
        }

        /// <summary>
        /// Every id is a literal, so no id depends on where its line sits or how many lines come
        /// before it. Ids run from 1 to 323, each written once. Keeping the lines in name order
        /// while renumbering would change the id of every later type. A new type therefore keeps
        /// every existing number unchanged and takes one that is not yet used.
        /// </summary>
        private static void RegisterAll()
        {
            // Ids 1 to 7 belong to the Brivabex.Protocol.Battle types. The global:: prefix makes
            // each name resolve from the root namespace. Because of it, no type or namespace
            // declared under Brivabex.Protocol.Messages, which encloses this class, can shadow
            // Brivabex or Protocol in these references.
            Register<global::Brivabex.Protocol.Battle.CommandFrame>(1, ref global::Brivabex.Protocol.Battle.CommandFrame.s_metaInfo);
            Register<global::Brivabex.Protocol.Battle.Heartbeat>(2, ref global::Brivabex.Protocol.Battle.Heartbeat.s_metaInfo);
            // HeartbeatAck takes 3, right after Heartbeat's 2. Each request type in this block
            // sits next to its Ack: LoginBattleUser 4 with LoginBattleUserAck 5, and
            // ReloginBattleUser 6 with ReloginBattleUserAck 7.
            Register<global::Brivabex.Protocol.Battle.HeartbeatAck>(3, ref global::Brivabex.Protocol.Battle.HeartbeatAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Battle.LoginBattleUser>(4, ref global::Brivabex.Protocol.Battle.LoginBattleUser.s_metaInfo);
            Register<global::Brivabex.Protocol.Battle.LoginBattleUserAck>(5, ref global::Brivabex.Protocol.Battle.LoginBattleUserAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Battle.ReloginBattleUser>(6, ref global::Brivabex.Protocol.Battle.ReloginBattleUser.s_metaInfo);
            Register<global::Brivabex.Protocol.Battle.ReloginBattleUserAck>(7, ref global::Brivabex.Protocol.Battle.ReloginBattleUserAck.s_metaInfo);
            // Ids 8 to 11 are the Brivabex.Protocol.EventSourcing types: Event 8, Snapshot 9, then
            // UpdateMaterializedView 10 with its Ack on 11.
            Register<global::Brivabex.Protocol.EventSourcing.Event>(8, ref global::Brivabex.Protocol.EventSourcing.Event.s_metaInfo);
            Register<global::Brivabex.Protocol.EventSourcing.Snapshot>(9, ref global::Brivabex.Protocol.EventSourcing.Snapshot.s_metaInfo);
            Register<global::Brivabex.Protocol.EventSourcing.UpdateMaterializedView>(10, ref global::Brivabex.Protocol.EventSourcing.UpdateMaterializedView.s_metaInfo);
            Register<global::Brivabex.Protocol.EventSourcing.UpdateMaterializedViewAck>(11, ref global::Brivabex.Protocol.EventSourcing.UpdateMaterializedViewAck.s_metaInfo);
            // From 12 on, the Brivabex.Protocol.Messages types follow in name order, starting with
            // AbortLobbyBattle. The order is kept only by how the lines are arranged. Since each
            // id is written out, the table does not depend on it.
            Register<global::Brivabex.Protocol.Messages.AbortLobbyBattle>(12, ref global::Brivabex.Protocol.Messages.AbortLobbyBattle.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AcceptLobbyUserInvitation>(13, ref global::Brivabex.Protocol.Messages.AcceptLobbyUserInvitation.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AcceptLobbyWorldInvitation>(14, ref global::Brivabex.Protocol.Messages.AcceptLobbyWorldInvitation.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AcquireBestPlayerReward>(15, ref global::Brivabex.Protocol.Messages.AcquireBestPlayerReward.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AcquireEveryDayMissionReward>(16, ref global::Brivabex.Protocol.Messages.AcquireEveryDayMissionReward.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AddBattleRoomLikePlayer>(17, ref global::Brivabex.Protocol.Messages.AddBattleRoomLikePlayer.s_metaInfo);
            // AddChatRoomUser takes 18. The other chat-room user messages sit far from it because
            // of name order: RemoveChatRoomUser 247, UpdateChatRoomUser 287, and the events
            // ChatRoomUserAddedEvent 71, ChatRoomUserRemovedEvent 72 and ChatRoomUserUpdatedEvent
            // 73.
            Register<global::Brivabex.Protocol.Messages.AddChatRoomUser>(18, ref global::Brivabex.Protocol.Messages.AddChatRoomUser.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AddLobbyTeamMember>(19, ref global::Brivabex.Protocol.Messages.AddLobbyTeamMember.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AddLobbyUserInvitation>(20, ref global::Brivabex.Protocol.Messages.AddLobbyUserInvitation.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AddLobbyWorldInvitation>(21, ref global::Brivabex.Protocol.Messages.AddLobbyWorldInvitation.s_metaInfo);
            // FullSyncFrame (22) and DeltaSyncFrame (23) are Battle types placed inside the
            // Messages run, between AddLobbyWorldInvitation (21) and AddStepLogs (24). Name order
            // would not put them here. Their lines can move without effect only while their
            // literal ids stay 22 and 23.
            Register<global::Brivabex.Protocol.Battle.FullSyncFrame>(22, ref global::Brivabex.Protocol.Battle.FullSyncFrame.s_metaInfo);
            Register<global::Brivabex.Protocol.Battle.DeltaSyncFrame>(23, ref global::Brivabex.Protocol.Battle.DeltaSyncFrame.s_metaInfo);
            // The Messages run resumes at 24 with AddStepLogs, and its Ack takes 25, the id after
            // it.
            Register<global::Brivabex.Protocol.Messages.AddStepLogs>(24, ref global::Brivabex.Protocol.Messages.AddStepLogs.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AddStepLogsAck>(25, ref global::Brivabex.Protocol.Messages.AddStepLogsAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AllCharactersUnlockedEvent>(26, ref global::Brivabex.Protocol.Messages.AllCharactersUnlockedEvent.s_metaInfo);
            // ApplySinglePlayerBattle (27) and ApplyTeamBattle (28) are adjacent by name.
            // SinglePlayerBattleAppliedEvent (273) and TeamBattleAppliedEvent (278) are far from
            // them, because each id follows the name order of its own line.
            Register<global::Brivabex.Protocol.Messages.ApplySinglePlayerBattle>(27, ref global::Brivabex.Protocol.Messages.ApplySinglePlayerBattle.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ApplyTeamBattle>(28, ref global::Brivabex.Protocol.Messages.ApplyTeamBattle.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.AttachChatRoom>(29, ref global::Brivabex.Protocol.Messages.AttachChatRoom.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BattleLayoutSavedEvent>(30, ref global::Brivabex.Protocol.Messages.BattleLayoutSavedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BattlePlayerLikedEvent>(31, ref global::Brivabex.Protocol.Messages.BattlePlayerLikedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BattleRoomCompletedEvent>(32, ref global::Brivabex.Protocol.Messages.BattleRoomCompletedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BattleRoomCreatedEvent>(33, ref global::Brivabex.Protocol.Messages.BattleRoomCreatedEvent.s_metaInfo);
            // BattleRoomMessageEnvelop takes 34 and is registered the same way as any other
            // message type. Further on, other types with the Envelop spelling are
            // ChatRoomMessageEnvelop 69, LobbyTeamMessageEnvelop 160,
            // NotificationServiceMessageEnvelop 176, UserLogEnvelop 303 and
            // UserServiceMessageEnvelop 304.
            Register<global::Brivabex.Protocol.Messages.BattleRoomMessageEnvelop>(34, ref global::Brivabex.Protocol.Messages.BattleRoomMessageEnvelop.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent>(35, ref global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent.s_metaInfo);
            // Snapshot types get ordinary ids in the same table, with no range set aside for them.
            // Here it is 36. Elsewhere: ChatRoomSnapshot 70, LobbySnapshot 147, LobbyTeamSnapshot
            // 162, NotificationQueueSnapshot 175, ObjectProcessorSnapshot 187, UserSnapshot 305.
            Register<global::Brivabex.Protocol.Messages.BattleRoomSnapshot>(36, ref global::Brivabex.Protocol.Messages.BattleRoomSnapshot.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BattleRoomStartedEvent>(37, ref global::Brivabex.Protocol.Messages.BattleRoomStartedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BattleTutorialProgressChangedEvent>(38, ref global::Brivabex.Protocol.Messages.BattleTutorialProgressChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BattleTutorialProgressResetEvent>(39, ref global::Brivabex.Protocol.Messages.BattleTutorialProgressResetEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BattleTutorialProgressSavedEvent>(40, ref global::Brivabex.Protocol.Messages.BattleTutorialProgressSavedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BestPlayerRewardAcquiredEvent>(41, ref global::Brivabex.Protocol.Messages.BestPlayerRewardAcquiredEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BlockContact>(42, ref global::Brivabex.Protocol.Messages.BlockContact.s_metaInfo);
            // BuyCharacter (43), BuyCharacterSkin (44) and BuyRunePage (45) sit together by name.
            // CharacterBoughtEvent (58), CharacterSkinBoughtEvent (59) and RunePageBoughtEvent
            // (256) follow their own names.
            Register<global::Brivabex.Protocol.Messages.BuyCharacter>(43, ref global::Brivabex.Protocol.Messages.BuyCharacter.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BuyCharacterSkin>(44, ref global::Brivabex.Protocol.Messages.BuyCharacterSkin.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.BuyRunePage>(45, ref global::Brivabex.Protocol.Messages.BuyRunePage.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChangeGender>(46, ref global::Brivabex.Protocol.Messages.ChangeGender.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChangeInBattleView>(47, ref global::Brivabex.Protocol.Messages.ChangeInBattleView.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChangeLobbyTeamMemberPrefs>(48, ref global::Brivabex.Protocol.Messages.ChangeLobbyTeamMemberPrefs.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChangeLocation>(49, ref global::Brivabex.Protocol.Messages.ChangeLocation.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChangePlayerName>(50, ref global::Brivabex.Protocol.Messages.ChangePlayerName.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChangeSignature>(51, ref global::Brivabex.Protocol.Messages.ChangeSignature.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChangeSystemIconId>(52, ref global::Brivabex.Protocol.Messages.ChangeSystemIconId.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChangeUserIcon>(53, ref global::Brivabex.Protocol.Messages.ChangeUserIcon.s_metaInfo);
            // ChannelLogin 54, ChannelLoginedEvent 55, ChannelLogout 56 and ChannelLogoutedEvent
            // 57 take four consecutive ids, since their names sort together.
            Register<global::Brivabex.Protocol.Messages.ChannelLogin>(54, ref global::Brivabex.Protocol.Messages.ChannelLogin.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChannelLoginedEvent>(55, ref global::Brivabex.Protocol.Messages.ChannelLoginedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChannelLogout>(56, ref global::Brivabex.Protocol.Messages.ChannelLogout.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChannelLogoutedEvent>(57, ref global::Brivabex.Protocol.Messages.ChannelLogoutedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CharacterBoughtEvent>(58, ref global::Brivabex.Protocol.Messages.CharacterBoughtEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CharacterSkinBoughtEvent>(59, ref global::Brivabex.Protocol.Messages.CharacterSkinBoughtEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent>(60, ref global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent.s_metaInfo);
            // Ids 61 to 64 are the ChatMessage events. In name order, the plural ChatMessages
            // forms (63, 64) come after the singular ChatMessageCreatedEvent and
            // ChatMessageSentEvent.
            Register<global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent>(61, ref global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatMessageSentEvent>(62, ref global::Brivabex.Protocol.Messages.ChatMessageSentEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatMessagesExpiredEvent>(63, ref global::Brivabex.Protocol.Messages.ChatMessagesExpiredEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatMessagesFetchedEvent>(64, ref global::Brivabex.Protocol.Messages.ChatMessagesFetchedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent>(65, ref global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatRoomBlockedUsersUpdatedEvent>(66, ref global::Brivabex.Protocol.Messages.ChatRoomBlockedUsersUpdatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent>(67, ref global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent>(68, ref global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatRoomMessageEnvelop>(69, ref global::Brivabex.Protocol.Messages.ChatRoomMessageEnvelop.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatRoomSnapshot>(70, ref global::Brivabex.Protocol.Messages.ChatRoomSnapshot.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatRoomUserAddedEvent>(71, ref global::Brivabex.Protocol.Messages.ChatRoomUserAddedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatRoomUserRemovedEvent>(72, ref global::Brivabex.Protocol.Messages.ChatRoomUserRemovedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatRoomUserUpdatedEvent>(73, ref global::Brivabex.Protocol.Messages.ChatRoomUserUpdatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ChatRoomUsersExpiredEvent>(74, ref global::Brivabex.Protocol.Messages.ChatRoomUsersExpiredEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CompleteLobbyBattle>(75, ref global::Brivabex.Protocol.Messages.CompleteLobbyBattle.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CompleteNewbieBattle>(76, ref global::Brivabex.Protocol.Messages.CompleteNewbieBattle.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CompleteOpenTreasure>(77, ref global::Brivabex.Protocol.Messages.CompleteOpenTreasure.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ContactBlockedEvent>(78, ref global::Brivabex.Protocol.Messages.ContactBlockedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ContactFollowedEvent>(79, ref global::Brivabex.Protocol.Messages.ContactFollowedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ContactUnblockedEvent>(80, ref global::Brivabex.Protocol.Messages.ContactUnblockedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ContactUnfollowedEvent>(81, ref global::Brivabex.Protocol.Messages.ContactUnfollowedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ContactsUpdatedEvent>(82, ref global::Brivabex.Protocol.Messages.ContactsUpdatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CreateBattleRoom>(83, ref global::Brivabex.Protocol.Messages.CreateBattleRoom.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CreateChatMessage>(84, ref global::Brivabex.Protocol.Messages.CreateChatMessage.s_metaInfo);
            // CreateChatRoom 85 and CreateChatRoomAck 86 are adjacent, as are CreateUserFeedback
            // and CreateUserFeedbackAck at 92 and 93 below. Both pairs give the Ack the id after
            // its request.
            Register<global::Brivabex.Protocol.Messages.CreateChatRoom>(85, ref global::Brivabex.Protocol.Messages.CreateChatRoom.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CreateChatRoomAck>(86, ref global::Brivabex.Protocol.Messages.CreateChatRoomAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CreateLobbyApplication>(87, ref global::Brivabex.Protocol.Messages.CreateLobbyApplication.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CreateLobbyTeam>(88, ref global::Brivabex.Protocol.Messages.CreateLobbyTeam.s_metaInfo);
            // The object-storage messages are spread over the table by name: CreateObjectStorage
            // 89, CreateObjectStorageManifest 90, the ObjectStorage events 188 to 192,
            // QueryObjectStorageStatus 219 with Ack 220, UpdateObjectStorageChunkData 293,
            // UpdateObjectStorageStatus 294 and UploadObjectStorageChunk 299.
            Register<global::Brivabex.Protocol.Messages.CreateObjectStorage>(89, ref global::Brivabex.Protocol.Messages.CreateObjectStorage.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CreateObjectStorageManifest>(90, ref global::Brivabex.Protocol.Messages.CreateObjectStorageManifest.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CreateTeamApplication>(91, ref global::Brivabex.Protocol.Messages.CreateTeamApplication.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CreateUserFeedback>(92, ref global::Brivabex.Protocol.Messages.CreateUserFeedback.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CreateUserFeedbackAck>(93, ref global::Brivabex.Protocol.Messages.CreateUserFeedbackAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.CurrencyChangedEvent>(94, ref global::Brivabex.Protocol.Messages.CurrencyChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.DefaultCharacterUpdatedEvent>(95, ref global::Brivabex.Protocol.Messages.DefaultCharacterUpdatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.DefaultRunePageIndexUpdatedEvent>(96, ref global::Brivabex.Protocol.Messages.DefaultRunePageIndexUpdatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.DetachChatRoom>(97, ref global::Brivabex.Protocol.Messages.DetachChatRoom.s_metaInfo);
            // Ids 98 to 102 are the five Dev types. The three Dev events sort before the two Dev
            // commands, DevResetEveryDayMission and DevUnlockAllRunes, because Dev-prefixed names
            // are ordered by the word after Dev.
            Register<global::Brivabex.Protocol.Messages.DevAllRunesUnlockedEvent>(98, ref global::Brivabex.Protocol.Messages.DevAllRunesUnlockedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.DevEveryDayMissionResetEvent>(99, ref global::Brivabex.Protocol.Messages.DevEveryDayMissionResetEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent>(100, ref global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.DevResetEveryDayMission>(101, ref global::Brivabex.Protocol.Messages.DevResetEveryDayMission.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.DevUnlockAllRunes>(102, ref global::Brivabex.Protocol.Messages.DevUnlockAllRunes.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.DismissLobbyTeam>(103, ref global::Brivabex.Protocol.Messages.DismissLobbyTeam.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.EnqueueNotification>(104, ref global::Brivabex.Protocol.Messages.EnqueueNotification.s_metaInfo);
            // Ids 105 to 109 are the five EveryDayMission events. The matching commands have their
            // own ids elsewhere: AcquireEveryDayMissionReward 16, RefreshEveryDayMission 244,
            // ResetEveryDayMission 254, SetEveryDayMission 266, and DevResetEveryDayMission 101
            // above.
            Register<global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent>(105, ref global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.EveryDayMissionRefreshedEvent>(106, ref global::Brivabex.Protocol.Messages.EveryDayMissionRefreshedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent>(107, ref global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.EveryDayMissionRewardAcquiredEvent>(108, ref global::Brivabex.Protocol.Messages.EveryDayMissionRewardAcquiredEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent>(109, ref global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ExchangeLobbyTeamMemberPrefs>(110, ref global::Brivabex.Protocol.Messages.ExchangeLobbyTeamMemberPrefs.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.FetchChatMessages>(111, ref global::Brivabex.Protocol.Messages.FetchChatMessages.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.FetchNotifications>(112, ref global::Brivabex.Protocol.Messages.FetchNotifications.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.FollowContact>(113, ref global::Brivabex.Protocol.Messages.FollowContact.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.GenderChangedEvent>(114, ref global::Brivabex.Protocol.Messages.GenderChangedEvent.s_metaInfo);
            // IconProcessStatusChangedEvent takes 115, and IconProcessorSnapshot is registered on
            // 116, right after it.
            Register<global::Brivabex.Protocol.Messages.IconProcessStatusChangedEvent>(115, ref global::Brivabex.Protocol.Messages.IconProcessStatusChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.IconProcessorSnapshot>(116, ref global::Brivabex.Protocol.Messages.IconProcessorSnapshot.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.InBattleViewChangedEvent>(117, ref global::Brivabex.Protocol.Messages.InBattleViewChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.IncreaseDevItems>(118, ref global::Brivabex.Protocol.Messages.IncreaseDevItems.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.IncreaseResources>(119, ref global::Brivabex.Protocol.Messages.IncreaseResources.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.InitializeChatRoom>(120, ref global::Brivabex.Protocol.Messages.InitializeChatRoom.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.InitializeUser>(121, ref global::Brivabex.Protocol.Messages.InitializeUser.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.InviteLobbyTeamMember>(122, ref global::Brivabex.Protocol.Messages.InviteLobbyTeamMember.s_metaInfo);
            // ItemDecreasedEvent 123, ItemFallStatusUpdatedEvent 124 and ItemIncreasedEvent 125
            // are consecutive. DevItemsIncreasedEvent 100 and RandomItemsIncreasedEvent 243 sit
            // apart because of their prefixes.
            Register<global::Brivabex.Protocol.Messages.ItemDecreasedEvent>(123, ref global::Brivabex.Protocol.Messages.ItemDecreasedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ItemFallStatusUpdatedEvent>(124, ref global::Brivabex.Protocol.Messages.ItemFallStatusUpdatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ItemIncreasedEvent>(125, ref global::Brivabex.Protocol.Messages.ItemIncreasedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.JoinLobbyTeam>(126, ref global::Brivabex.Protocol.Messages.JoinLobbyTeam.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.JoinWorldChatRoom>(127, ref global::Brivabex.Protocol.Messages.JoinWorldChatRoom.s_metaInfo);
            // KeepAlive 128 and KeepAliveAck 129 are a separate pair from the Battle types
            // Heartbeat 2 and HeartbeatAck 3, with different types and different ids.
            Register<global::Brivabex.Protocol.Messages.KeepAlive>(128, ref global::Brivabex.Protocol.Messages.KeepAlive.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.KeepAliveAck>(129, ref global::Brivabex.Protocol.Messages.KeepAliveAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.KickLobbyTeamMember>(130, ref global::Brivabex.Protocol.Messages.KickLobbyTeamMember.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LadderBattleCompletedEvent>(131, ref global::Brivabex.Protocol.Messages.LadderBattleCompletedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LadderTierSetEvent>(132, ref global::Brivabex.Protocol.Messages.LadderTierSetEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LaunchLobbyTeam>(133, ref global::Brivabex.Protocol.Messages.LaunchLobbyTeam.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LeaveLobbyTeam>(134, ref global::Brivabex.Protocol.Messages.LeaveLobbyTeam.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LikeBattlePlayer>(135, ref global::Brivabex.Protocol.Messages.LikeBattlePlayer.s_metaInfo);
            // Ids 136 to 209 hold the long run of Lobby-prefixed names. LobbyApplication comes
            // first, then LobbyBattle, LobbyMatch, LobbySnapshot, LobbyTeam, and
            // LobbyUserInvitation and LobbyWorldInvitation events up to 170.
            Register<global::Brivabex.Protocol.Messages.LobbyApplicationCreatedEvent>(136, ref global::Brivabex.Protocol.Messages.LobbyApplicationCreatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyApplicationRemovedEvent>(137, ref global::Brivabex.Protocol.Messages.LobbyApplicationRemovedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyApplicationStatusChangedEvent>(138, ref global::Brivabex.Protocol.Messages.LobbyApplicationStatusChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyApplicationsExpiredEvent>(139, ref global::Brivabex.Protocol.Messages.LobbyApplicationsExpiredEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyBattleAbortedEvent>(140, ref global::Brivabex.Protocol.Messages.LobbyBattleAbortedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyBattleCompletedEvent>(141, ref global::Brivabex.Protocol.Messages.LobbyBattleCompletedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyBattleStartedEvent>(142, ref global::Brivabex.Protocol.Messages.LobbyBattleStartedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyBattleStatusChangedEvent>(143, ref global::Brivabex.Protocol.Messages.LobbyBattleStatusChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyMatchCompletedEvent>(144, ref global::Brivabex.Protocol.Messages.LobbyMatchCompletedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyMatchCreatedEvent>(145, ref global::Brivabex.Protocol.Messages.LobbyMatchCreatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyMatchesExpiredEvent>(146, ref global::Brivabex.Protocol.Messages.LobbyMatchesExpiredEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbySnapshot>(147, ref global::Brivabex.Protocol.Messages.LobbySnapshot.s_metaInfo);
            // The LobbyTeam events and snapshot run from 148 to 164. LobbyTeamMessageEnvelop (160)
            // and LobbyTeamSnapshot (162) are registered among them because their names fall in
            // that span.
            Register<global::Brivabex.Protocol.Messages.LobbyTeamCreatedEvent>(148, ref global::Brivabex.Protocol.Messages.LobbyTeamCreatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamDismissedEvent>(149, ref global::Brivabex.Protocol.Messages.LobbyTeamDismissedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamInvitationsExpiredEvent>(150, ref global::Brivabex.Protocol.Messages.LobbyTeamInvitationsExpiredEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent>(151, ref global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamLaunchedEvent>(152, ref global::Brivabex.Protocol.Messages.LobbyTeamLaunchedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamLeftEvent>(153, ref global::Brivabex.Protocol.Messages.LobbyTeamLeftEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamMemberAddedEvent>(154, ref global::Brivabex.Protocol.Messages.LobbyTeamMemberAddedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent>(155, ref global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamMemberKickedEvent>(156, ref global::Brivabex.Protocol.Messages.LobbyTeamMemberKickedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamMemberPrefsChangedEvent>(157, ref global::Brivabex.Protocol.Messages.LobbyTeamMemberPrefsChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamMemberPrefsExchangedEvent>(158, ref global::Brivabex.Protocol.Messages.LobbyTeamMemberPrefsExchangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamMemberRemovedEvent>(159, ref global::Brivabex.Protocol.Messages.LobbyTeamMemberRemovedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamMessageEnvelop>(160, ref global::Brivabex.Protocol.Messages.LobbyTeamMessageEnvelop.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamRemovedEvent>(161, ref global::Brivabex.Protocol.Messages.LobbyTeamRemovedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamSnapshot>(162, ref global::Brivabex.Protocol.Messages.LobbyTeamSnapshot.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamStatusChangedEvent>(163, ref global::Brivabex.Protocol.Messages.LobbyTeamStatusChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyTeamStatusUpdatedEvent>(164, ref global::Brivabex.Protocol.Messages.LobbyTeamStatusUpdatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyUserInvitationAcceptedEvent>(165, ref global::Brivabex.Protocol.Messages.LobbyUserInvitationAcceptedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyUserInvitationAddedEvent>(166, ref global::Brivabex.Protocol.Messages.LobbyUserInvitationAddedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyUserInvitationRemovedEvent>(167, ref global::Brivabex.Protocol.Messages.LobbyUserInvitationRemovedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyWorldInvitationAcceptedEvent>(168, ref global::Brivabex.Protocol.Messages.LobbyWorldInvitationAcceptedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyWorldInvitationAddedEvent>(169, ref global::Brivabex.Protocol.Messages.LobbyWorldInvitationAddedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LobbyWorldInvitationRemovedEvent>(170, ref global::Brivabex.Protocol.Messages.LobbyWorldInvitationRemovedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LocationChangedEvent>(171, ref global::Brivabex.Protocol.Messages.LocationChangedEvent.s_metaInfo);
            // LoginUser 172 and LoginUserAck 173 are adjacent. ReloginUser and its Ack take 245
            // and 246 far below, because name order puts Relogin under R.
            Register<global::Brivabex.Protocol.Messages.LoginUser>(172, ref global::Brivabex.Protocol.Messages.LoginUser.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.LoginUserAck>(173, ref global::Brivabex.Protocol.Messages.LoginUserAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotificationEnqueuedEvent>(174, ref global::Brivabex.Protocol.Messages.NotificationEnqueuedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotificationQueueSnapshot>(175, ref global::Brivabex.Protocol.Messages.NotificationQueueSnapshot.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotificationServiceMessageEnvelop>(176, ref global::Brivabex.Protocol.Messages.NotificationServiceMessageEnvelop.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotificationsExpiredEvent>(177, ref global::Brivabex.Protocol.Messages.NotificationsExpiredEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotificationsFetchedEvent>(178, ref global::Brivabex.Protocol.Messages.NotificationsFetchedEvent.s_metaInfo);
            // Ids 179 to 186 are the eight Notify-prefixed types, consecutive because their names
            // sort together.
            Register<global::Brivabex.Protocol.Messages.NotifyBattleRoomStatusChange>(179, ref global::Brivabex.Protocol.Messages.NotifyBattleRoomStatusChange.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotifyLobbyApplicationStatusChange>(180, ref global::Brivabex.Protocol.Messages.NotifyLobbyApplicationStatusChange.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotifyLobbyTeamStatusChange>(181, ref global::Brivabex.Protocol.Messages.NotifyLobbyTeamStatusChange.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotifyNewChatMessage>(182, ref global::Brivabex.Protocol.Messages.NotifyNewChatMessage.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotifyNewFinalRankings>(183, ref global::Brivabex.Protocol.Messages.NotifyNewFinalRankings.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotifyNewFollower>(184, ref global::Brivabex.Protocol.Messages.NotifyNewFollower.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotifyNewLogin>(185, ref global::Brivabex.Protocol.Messages.NotifyNewLogin.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.NotifyPlayerLikeUpdate>(186, ref global::Brivabex.Protocol.Messages.NotifyPlayerLikeUpdate.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ObjectProcessorSnapshot>(187, ref global::Brivabex.Protocol.Messages.ObjectProcessorSnapshot.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ObjectStorageChunkDataUpdatedEvent>(188, ref global::Brivabex.Protocol.Messages.ObjectStorageChunkDataUpdatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent>(189, ref global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ObjectStorageCreatedEvent>(190, ref global::Brivabex.Protocol.Messages.ObjectStorageCreatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent>(191, ref global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent>(192, ref global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.PlayerNameChangedEvent>(193, ref global::Brivabex.Protocol.Messages.PlayerNameChangedEvent.s_metaInfo);
            // ProtocolMessage itself gets id 194 and its own MetaInfo, exactly like the concrete
            // types around it.
            Register<global::Brivabex.Protocol.Messages.ProtocolMessage>(194, ref global::Brivabex.Protocol.Messages.ProtocolMessage.s_metaInfo);
            // Ids 195 to 242 are 24 Query/Ack pairs. Each Query type takes an odd id and its Ack
            // the next even one. The run starts with QueryAnnouncement 195 and
            // QueryAnnouncementAck 196, and ends with QueryWorldRankings 241 and
            // QueryWorldRankingsAck 242.
            Register<global::Brivabex.Protocol.Messages.QueryAnnouncement>(195, ref global::Brivabex.Protocol.Messages.QueryAnnouncement.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryAnnouncementAck>(196, ref global::Brivabex.Protocol.Messages.QueryAnnouncementAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryBattleRoomStatus>(197, ref global::Brivabex.Protocol.Messages.QueryBattleRoomStatus.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck>(198, ref global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryChatMessages>(199, ref global::Brivabex.Protocol.Messages.QueryChatMessages.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryChatMessagesAck>(200, ref global::Brivabex.Protocol.Messages.QueryChatMessagesAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryChatRoom>(201, ref global::Brivabex.Protocol.Messages.QueryChatRoom.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryChatRoomAck>(202, ref global::Brivabex.Protocol.Messages.QueryChatRoomAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryContactFollowers>(203, ref global::Brivabex.Protocol.Messages.QueryContactFollowers.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryContactFollowersAck>(204, ref global::Brivabex.Protocol.Messages.QueryContactFollowersAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryContactView>(205, ref global::Brivabex.Protocol.Messages.QueryContactView.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryContactViewAck>(206, ref global::Brivabex.Protocol.Messages.QueryContactViewAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryContactViews>(207, ref global::Brivabex.Protocol.Messages.QueryContactViews.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryContactViewsAck>(208, ref global::Brivabex.Protocol.Messages.QueryContactViewsAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryLobbyApplicationStatus>(209, ref global::Brivabex.Protocol.Messages.QueryLobbyApplicationStatus.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryLobbyApplicationStatusAck>(210, ref global::Brivabex.Protocol.Messages.QueryLobbyApplicationStatusAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryLobbyStatus>(211, ref global::Brivabex.Protocol.Messages.QueryLobbyStatus.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryLobbyStatusAck>(212, ref global::Brivabex.Protocol.Messages.QueryLobbyStatusAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryLobbyTeamStatus>(213, ref global::Brivabex.Protocol.Messages.QueryLobbyTeamStatus.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryLobbyTeamStatusAck>(214, ref global::Brivabex.Protocol.Messages.QueryLobbyTeamStatusAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryNotificationSequence>(215, ref global::Brivabex.Protocol.Messages.QueryNotificationSequence.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryNotificationSequenceAck>(216, ref global::Brivabex.Protocol.Messages.QueryNotificationSequenceAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryNotifications>(217, ref global::Brivabex.Protocol.Messages.QueryNotifications.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryNotificationsAck>(218, ref global::Brivabex.Protocol.Messages.QueryNotificationsAck.s_metaInfo);
            // QueryObjectStorageStatus is 219 by that odd/even pattern: 195 + 2 × 12 = 219,
            // because it is the thirteenth Query type in the run, and its Ack is 220.
            Register<global::Brivabex.Protocol.Messages.QueryObjectStorageStatus>(219, ref global::Brivabex.Protocol.Messages.QueryObjectStorageStatus.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryObjectStorageStatusAck>(220, ref global::Brivabex.Protocol.Messages.QueryObjectStorageStatusAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryPlayerSettings>(221, ref global::Brivabex.Protocol.Messages.QueryPlayerSettings.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryPlayerSettingsAck>(222, ref global::Brivabex.Protocol.Messages.QueryPlayerSettingsAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryReverseContactView>(223, ref global::Brivabex.Protocol.Messages.QueryReverseContactView.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryReverseContactViewAck>(224, ref global::Brivabex.Protocol.Messages.QueryReverseContactViewAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryReverseContactViews>(225, ref global::Brivabex.Protocol.Messages.QueryReverseContactViews.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryReverseContactViewsAck>(226, ref global::Brivabex.Protocol.Messages.QueryReverseContactViewsAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryServerRestriction>(227, ref global::Brivabex.Protocol.Messages.QueryServerRestriction.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryServerRestrictionAck>(228, ref global::Brivabex.Protocol.Messages.QueryServerRestrictionAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryTopWorldRankings>(229, ref global::Brivabex.Protocol.Messages.QueryTopWorldRankings.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryTopWorldRankingsAck>(230, ref global::Brivabex.Protocol.Messages.QueryTopWorldRankingsAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryUserRestrictions>(231, ref global::Brivabex.Protocol.Messages.QueryUserRestrictions.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryUserRestrictionsAck>(232, ref global::Brivabex.Protocol.Messages.QueryUserRestrictionsAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryUserSequence>(233, ref global::Brivabex.Protocol.Messages.QueryUserSequence.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryUserSequenceAck>(234, ref global::Brivabex.Protocol.Messages.QueryUserSequenceAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryUserSnapshot>(235, ref global::Brivabex.Protocol.Messages.QueryUserSnapshot.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryUserSnapshotAck>(236, ref global::Brivabex.Protocol.Messages.QueryUserSnapshotAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryUserViews>(237, ref global::Brivabex.Protocol.Messages.QueryUserViews.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryUserViewsAck>(238, ref global::Brivabex.Protocol.Messages.QueryUserViewsAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryWorldRanking>(239, ref global::Brivabex.Protocol.Messages.QueryWorldRanking.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryWorldRankingAck>(240, ref global::Brivabex.Protocol.Messages.QueryWorldRankingAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryWorldRankings>(241, ref global::Brivabex.Protocol.Messages.QueryWorldRankings.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.QueryWorldRankingsAck>(242, ref global::Brivabex.Protocol.Messages.QueryWorldRankingsAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RandomItemsIncreasedEvent>(243, ref global::Brivabex.Protocol.Messages.RandomItemsIncreasedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RefreshEveryDayMission>(244, ref global::Brivabex.Protocol.Messages.RefreshEveryDayMission.s_metaInfo);
            // ReloginUser 245 with ReloginUserAck 246 follows the same request-then-Ack adjacency
            // as LoginUser 172 and LoginUserAck 173.
            Register<global::Brivabex.Protocol.Messages.ReloginUser>(245, ref global::Brivabex.Protocol.Messages.ReloginUser.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ReloginUserAck>(246, ref global::Brivabex.Protocol.Messages.ReloginUserAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RemoveChatRoomUser>(247, ref global::Brivabex.Protocol.Messages.RemoveChatRoomUser.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RemoveLobbyApplication>(248, ref global::Brivabex.Protocol.Messages.RemoveLobbyApplication.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RemoveLobbyTeam>(249, ref global::Brivabex.Protocol.Messages.RemoveLobbyTeam.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RemoveLobbyTeamMember>(250, ref global::Brivabex.Protocol.Messages.RemoveLobbyTeamMember.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RemoveLobbyUserInvitation>(251, ref global::Brivabex.Protocol.Messages.RemoveLobbyUserInvitation.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RemoveLobbyWorldInvitation>(252, ref global::Brivabex.Protocol.Messages.RemoveLobbyWorldInvitation.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ResetBattleTutorialProgress>(253, ref global::Brivabex.Protocol.Messages.ResetBattleTutorialProgress.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ResetEveryDayMission>(254, ref global::Brivabex.Protocol.Messages.ResetEveryDayMission.s_metaInfo);
            // The ids pass 255 here with no change in form. The id parameter is a uint, so the
            // table is not limited to one-byte ids, and 256 follows directly.
            Register<global::Brivabex.Protocol.Messages.ResourcesIncreasedEvent>(255, ref global::Brivabex.Protocol.Messages.ResourcesIncreasedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RunePageBoughtEvent>(256, ref global::Brivabex.Protocol.Messages.RunePageBoughtEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RunePageUpdatedEvent>(257, ref global::Brivabex.Protocol.Messages.RunePageUpdatedEvent.s_metaInfo);
            // Rune-related types by id: BuyRunePage 45, DefaultRunePageIndexUpdatedEvent 96,
            // RunePageBoughtEvent 256, RunePageUpdatedEvent 257, RuneUnlockedEvent 258,
            // RuneUpgradedEvent 259, UnlockRune 286, UpdateDefaultRunePageIndex 291,
            // UpdateRunePage 295, UpgradeRune 298.
            Register<global::Brivabex.Protocol.Messages.RuneUnlockedEvent>(258, ref global::Brivabex.Protocol.Messages.RuneUnlockedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.RuneUpgradedEvent>(259, ref global::Brivabex.Protocol.Messages.RuneUpgradedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SaveBattleLayout>(260, ref global::Brivabex.Protocol.Messages.SaveBattleLayout.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SaveBattleTutorialProgress>(261, ref global::Brivabex.Protocol.Messages.SaveBattleTutorialProgress.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SaveCharacterSkin>(262, ref global::Brivabex.Protocol.Messages.SaveCharacterSkin.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SendChatMessage>(263, ref global::Brivabex.Protocol.Messages.SendChatMessage.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SendWorldInvitation>(264, ref global::Brivabex.Protocol.Messages.SendWorldInvitation.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SessionTokenValidatedEvent>(265, ref global::Brivabex.Protocol.Messages.SessionTokenValidatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SetEveryDayMission>(266, ref global::Brivabex.Protocol.Messages.SetEveryDayMission.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SetLadderTier>(267, ref global::Brivabex.Protocol.Messages.SetLadderTier.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SetSignInDay>(268, ref global::Brivabex.Protocol.Messages.SetSignInDay.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SignIn>(269, ref global::Brivabex.Protocol.Messages.SignIn.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SignInDaySetEvent>(270, ref global::Brivabex.Protocol.Messages.SignInDaySetEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SignatureChangedEvent>(271, ref global::Brivabex.Protocol.Messages.SignatureChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SignedInEvent>(272, ref global::Brivabex.Protocol.Messages.SignedInEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SinglePlayerBattleAppliedEvent>(273, ref global::Brivabex.Protocol.Messages.SinglePlayerBattleAppliedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.StartLobbyBattle>(274, ref global::Brivabex.Protocol.Messages.StartLobbyBattle.s_metaInfo);
            // Treasure ids: StartOpenTreasure 275 here, CompleteOpenTreasure 77 earlier, and the
            // events TreasureIncreasedEvent 280, TreasureOpenCompletedEvent 281 and
            // TreasureOpenStartedEvent 282.
            Register<global::Brivabex.Protocol.Messages.StartOpenTreasure>(275, ref global::Brivabex.Protocol.Messages.StartOpenTreasure.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.SystemIconIdChangedEvent>(276, ref global::Brivabex.Protocol.Messages.SystemIconIdChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.TeamApplicationCreatedEvent>(277, ref global::Brivabex.Protocol.Messages.TeamApplicationCreatedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent>(278, ref global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ThumbnailsGeneratedEvent>(279, ref global::Brivabex.Protocol.Messages.ThumbnailsGeneratedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.TreasureIncreasedEvent>(280, ref global::Brivabex.Protocol.Messages.TreasureIncreasedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.TreasureOpenCompletedEvent>(281, ref global::Brivabex.Protocol.Messages.TreasureOpenCompletedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.TreasureOpenStartedEvent>(282, ref global::Brivabex.Protocol.Messages.TreasureOpenStartedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UnblockContact>(283, ref global::Brivabex.Protocol.Messages.UnblockContact.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UnfollowContact>(284, ref global::Brivabex.Protocol.Messages.UnfollowContact.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UnlockAllCharacters>(285, ref global::Brivabex.Protocol.Messages.UnlockAllCharacters.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UnlockRune>(286, ref global::Brivabex.Protocol.Messages.UnlockRune.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpdateChatRoomUser>(287, ref global::Brivabex.Protocol.Messages.UpdateChatRoomUser.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpdateContactView>(288, ref global::Brivabex.Protocol.Messages.UpdateContactView.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpdateContacts>(289, ref global::Brivabex.Protocol.Messages.UpdateContacts.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpdateDefaultCharacter>(290, ref global::Brivabex.Protocol.Messages.UpdateDefaultCharacter.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpdateDefaultRunePageIndex>(291, ref global::Brivabex.Protocol.Messages.UpdateDefaultRunePageIndex.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpdateLobbyTeamStatus>(292, ref global::Brivabex.Protocol.Messages.UpdateLobbyTeamStatus.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpdateObjectStorageChunkData>(293, ref global::Brivabex.Protocol.Messages.UpdateObjectStorageChunkData.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpdateObjectStorageStatus>(294, ref global::Brivabex.Protocol.Messages.UpdateObjectStorageStatus.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpdateRunePage>(295, ref global::Brivabex.Protocol.Messages.UpdateRunePage.s_metaInfo);
            // UpdateWorldScore 296 and UpdateWorldScoreAck 297 are the last request/Ack pair
            // before the Validate group.
            Register<global::Brivabex.Protocol.Messages.UpdateWorldScore>(296, ref global::Brivabex.Protocol.Messages.UpdateWorldScore.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpdateWorldScoreAck>(297, ref global::Brivabex.Protocol.Messages.UpdateWorldScoreAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UpgradeRune>(298, ref global::Brivabex.Protocol.Messages.UpgradeRune.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UploadObjectStorageChunk>(299, ref global::Brivabex.Protocol.Messages.UploadObjectStorageChunk.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UserIconChangedEvent>(300, ref global::Brivabex.Protocol.Messages.UserIconChangedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UserInitializedEvent>(301, ref global::Brivabex.Protocol.Messages.UserInitializedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UserInvitationWithdrewEvent>(302, ref global::Brivabex.Protocol.Messages.UserInvitationWithdrewEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UserLogEnvelop>(303, ref global::Brivabex.Protocol.Messages.UserLogEnvelop.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UserServiceMessageEnvelop>(304, ref global::Brivabex.Protocol.Messages.UserServiceMessageEnvelop.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UserSnapshot>(305, ref global::Brivabex.Protocol.Messages.UserSnapshot.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.UserViewChangedEvent>(306, ref global::Brivabex.Protocol.Messages.UserViewChangedEvent.s_metaInfo);
            // The Validate group runs from 307 to 313. ValidateBattleStatus has its Ack on 308.
            // ValidateSessionToken at 309 has no Ack registered, so ValidateUser starts at 310
            // with its Ack on 311, and ValidateUserSession takes 312 with its Ack on 313.
            Register<global::Brivabex.Protocol.Messages.ValidateBattleStatus>(307, ref global::Brivabex.Protocol.Messages.ValidateBattleStatus.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ValidateBattleStatusAck>(308, ref global::Brivabex.Protocol.Messages.ValidateBattleStatusAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ValidateSessionToken>(309, ref global::Brivabex.Protocol.Messages.ValidateSessionToken.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ValidateUser>(310, ref global::Brivabex.Protocol.Messages.ValidateUser.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ValidateUserAck>(311, ref global::Brivabex.Protocol.Messages.ValidateUserAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ValidateUserSession>(312, ref global::Brivabex.Protocol.Messages.ValidateUserSession.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.ValidateUserSessionAck>(313, ref global::Brivabex.Protocol.Messages.ValidateUserSessionAck.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.WithdrawUserInvitation>(314, ref global::Brivabex.Protocol.Messages.WithdrawUserInvitation.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.WorldChatRoomJoinedEvent>(315, ref global::Brivabex.Protocol.Messages.WorldChatRoomJoinedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.WorldInvitationSentEvent>(316, ref global::Brivabex.Protocol.Messages.WorldInvitationSentEvent.s_metaInfo);
            // Ids 317 to 320 are the Brivabex.Protocol.Utils events. They follow the whole
            // Messages run instead of being sorted into it. CurrencyEvent (318) gets its own id
            // alongside CurrencyDecreasedEvent (317) and CurrencyIncreasedEvent (319).
            Register<global::Brivabex.Protocol.Utils.CurrencyDecreasedEvent>(317, ref global::Brivabex.Protocol.Utils.CurrencyDecreasedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Utils.CurrencyEvent>(318, ref global::Brivabex.Protocol.Utils.CurrencyEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Utils.CurrencyIncreasedEvent>(319, ref global::Brivabex.Protocol.Utils.CurrencyIncreasedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Utils.ExpIncreasedEvent>(320, ref global::Brivabex.Protocol.Utils.ExpIncreasedEvent.s_metaInfo);
            Register<global::Brivabex.Protocol.Messages.IconProcessorSnapshot>(321, ref global::Brivabex.Protocol.Messages.IconProcessorSnapshot.s_metaInfo);
            // RequestMessage (322) and ResponseMessage (323) close the table. Like ProtocolMessage
            // at 194, each gets a MetaInfo and a set entry of its own.
            Register<global::Brivabex.Protocol.Messages.RequestMessage>(322, ref global::Brivabex.Protocol.Messages.RequestMessage.s_metaInfo);
            // This assigns 323, the highest id in the table, so any type added after it starts at
            // 324.
            Register<global::Brivabex.Protocol.Messages.ResponseMessage>(323, ref global::Brivabex.Protocol.Messages.ResponseMessage.s_metaInfo);
        }
    }
}
