using System;
using System.Text;
using global::ProtoSharp.Utils;
using global::ProtoSharp;
using global::ProtoSharp.Extensions;
using global::ProtoSharp.Encoding;
using global::FastBuff;
using ProtoSharp.MessageDispatch;
using global::ProtoSharp.Inspection;
using global::System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace ProtoSharp.GeneratedCodes
{
    public class Cm_Protocol_Messages_ContactBlockedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_ContactBlockedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_ContactBlockedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("7e0e1e54-a2cf-356f-ad7c-299a186815fd");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_ContactUnblockedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_ContactUnblockedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_ContactUnblockedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("42647ecf-5c66-33a0-a233-97be29970d07");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_TeamBattleAppliedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_TeamBattleAppliedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_TeamBattleAppliedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("ec028a61-908f-3f65-8bff-0517f1f0084e");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_ChatRoomAttachedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_ChatRoomAttachedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_ChatRoomAttachedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("d14327ea-4e9a-3bf4-a13b-9d3a48518c02");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_ChatRoomDetachedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_ChatRoomDetachedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_ChatRoomDetachedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("00024687-e92b-3cc3-8ef4-9e839fc06003");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_LadderBattleCompletedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_LadderBattleCompletedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_LadderBattleCompletedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("3c4ececf-7872-3837-abfa-461a4fd1d190");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_SignedInEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_SignedInEvent_Result_MetaData Instance = new Cm_Protocol_Messages_SignedInEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("efebc620-2a55-3113-b184-83a4e46a5785");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_EveryDayMissionRefreshedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_EveryDayMissionRefreshedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_EveryDayMissionRefreshedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("b993c9c2-3433-392b-bdf6-78468d39bba8");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_EveryDayMissionResetEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_EveryDayMissionResetEvent_Result_MetaData Instance = new Cm_Protocol_Messages_EveryDayMissionResetEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("8b08f570-9e3b-39c9-87a3-9dd97c4a9b27");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_EveryDayMissionRewardAcquiredEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_EveryDayMissionRewardAcquiredEvent_Result_MetaData Instance = new Cm_Protocol_Messages_EveryDayMissionRewardAcquiredEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("255ceb3b-f1a1-3bcf-8cb6-fc21e9384479");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_ContactsUpdatedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_ContactsUpdatedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_ContactsUpdatedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("00d4c725-59db-3fb1-8ad8-0a546f1594ba");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_ItemIncreasedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_ItemIncreasedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_ItemIncreasedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("c75ec876-f249-3fee-a8d9-9b8d1e5aa5c9");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_ItemDecreasedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_ItemDecreasedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_ItemDecreasedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("e3c6e57c-453e-3b3a-b2c2-8938f87ac8d0");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_InBattleViewChangedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_InBattleViewChangedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_InBattleViewChangedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("3eca770e-688b-3b89-8459-ada9dc2868cd");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_TreasureIncreasedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_TreasureIncreasedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_TreasureIncreasedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("ec7bfcc9-9194-3e99-9a2d-5b330b735dfd");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_TreasureOpenStartedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_TreasureOpenStartedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_TreasureOpenStartedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("67c6ced7-fc2a-3c3b-b1e4-14e224bc54ad");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_TreasureOpenCompletedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_TreasureOpenCompletedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_TreasureOpenCompletedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("19555b99-1f8e-3c29-848a-52eda73559ab");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_CharacterSkinBoughtEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_CharacterSkinBoughtEvent_Result_MetaData Instance = new Cm_Protocol_Messages_CharacterSkinBoughtEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("30ca5a43-8b37-3f87-9f11-dd5ee87d176c");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_UserInitializedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_UserInitializedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_UserInitializedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("ae75452a-2032-3056-ad5e-58882a17802f");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_ChannelLogoutedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_ChannelLogoutedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_ChannelLogoutedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("f6dae2c4-e539-3a7d-8434-997fae668e74");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_SessionTokenValidatedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_SessionTokenValidatedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_SessionTokenValidatedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("dd91590c-1571-3e2f-aa6b-312dd1714036");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_WorldChatRoomJoinedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_WorldChatRoomJoinedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_WorldChatRoomJoinedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("ba53dde5-be9b-3dbb-acb3-c5f1ee5a183d");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_BattlePlayerLikedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_BattlePlayerLikedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_BattlePlayerLikedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("760daa8d-c755-3c1f-9d6a-ddc6235fd9b1");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_BestPlayerRewardAcquiredEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_BestPlayerRewardAcquiredEvent_Result_MetaData Instance = new Cm_Protocol_Messages_BestPlayerRewardAcquiredEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("e49916fd-b7e1-31eb-ab2a-48412d91cacc");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_LobbyTeamLaunchedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_LobbyTeamLaunchedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_LobbyTeamLaunchedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("f188c38f-614e-371c-b5d2-494ba86c9cc5");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_LobbyTeamDismissedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_LobbyTeamDismissedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_LobbyTeamDismissedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("c35a7c8f-ea58-32f0-b174-cde5e4892520");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_LobbyTeamMemberInvitedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_LobbyTeamMemberInvitedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_LobbyTeamMemberInvitedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("abefb78f-b90d-3355-9b2a-54637362c28c");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_LobbyTeamMemberKickedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_LobbyTeamMemberKickedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_LobbyTeamMemberKickedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("f7715c61-72a4-37be-a3ef-e1175c1925c7");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
    public class Cm_Protocol_Messages_LobbyTeamJoinedEvent_Result_MetaData : IProtoMetaProvider
    {

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static readonly Cm_Protocol_Messages_LobbyTeamJoinedEvent_Result_MetaData Instance = new Cm_Protocol_Messages_LobbyTeamJoinedEvent_Result_MetaData();
        public static readonly Guid MetaId_Static = new Guid("2a374665-7a66-3da7-b31a-90df91cb16aa");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
