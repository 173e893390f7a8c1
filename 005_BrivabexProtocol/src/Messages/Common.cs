/*
 * Declares messages for user activity logs. UserLogEnvelop wraps a BasicMessage with the user's
 * id, login credentials and level, plus optional channel and player snapshots. AddStepLogs sends a
 * batch of StepLog entries, and AddStepLogsAck answers with a single result code.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Chat;
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    #region UserLogEnvelop
    [ProtoMessage]
    [FbMessage]
    public class UserLogEnvelop : Message
    {
        /// <summary>
        /// Meta returns this field, and every UserLogEnvelop shares it. It stays null until
        /// assigned.
        /// </summary>
        public static MetaInfo s_metaInfo = null;

        [ProtoField(1)]
        [FbField(1)]
        public LoginCredentials LoginCredentials;

        [ProtoField(2)]
        [FbField(2)]
        public ulong UserId;

        [ProtoField(3)]
        [FbField(3)]
        public BasicMessage Message;

        [ProtoField(4)]
        [FbField(4)]
        public uint PlayerLevel;

        /// <summary>
        /// Channel and Player are optional, so readers must allow null for either.
        /// </summary>
        [ProtoField(11, Rule = ProtoFieldRule.Optional)]
        [FbField(11, Rule = FbFieldRule.Optional)]
        public ChannelSnapshot Channel;

        [ProtoField(12, Rule = ProtoFieldRule.Optional)]
        [FbField(12, Rule = FbFieldRule.Optional)]
        public PlayerSnapshot Player;

        public UserLogEnvelop() { }

        protected override MetaInfo Meta { get { return s_metaInfo; } }
    }
    #endregion


    
    #region StepLog
    [ProtoMessage]
    [FbMessage]
    public class StepLog
    {
        [ProtoField(1)]
        [FbField(1)]
        public Analytics.StepGroupId StepGroupId;
        
        [ProtoField(2)]
        [FbField(2)]
        public Analytics.StepId StepId;

        [ProtoField(3)]
        [FbField(3)]
        public long Timestamp;

        [ProtoField(4)]
        [FbField(4)]
        public uint CatScore;

        [ProtoField(5)]
        [FbField(5)]
        public uint MouseScore;

        /// <summary>
        /// Being a nullable bool, this has three states: true, false, or null when it was never
        /// set. IsFirst below has only two.
        /// </summary>
        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public bool? IsCatScore;

        [ProtoField(7)]
        [FbField(7)]
        public bool IsFirst;

        [ProtoField(8)]
        [FbField(8)]
        public uint GameTime;

        [ProtoField(9, Rule = ProtoFieldRule.Optional)]
        [FbField(9, Rule = FbFieldRule.Optional)]
        public string Arg1;
    }
    #endregion
    #region AddStepLogs
    [ProtoMessage]
    [FbMessage]
    public class AddStepLogs : Message
    {
        public static MetaInfo s_metaInfo = null;

        protected override MetaInfo Meta { get { return s_metaInfo; } }
        /// <summary>
        /// The list starts empty, so entries can be added to a new batch at once. It is null only
        /// if code assigns null.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public List<StepLog> StepLogs = new List<StepLog>();
    }
    #endregion

    #region AddStepLogsAck
    [ProtoMessage]
    [FbMessage]
    public class AddStepLogsAck : Message
    {
        public static MetaInfo s_metaInfo = null;

        protected override MetaInfo Meta { get { return s_metaInfo; } }
        /// <summary>
        /// Ok is 0, so R on a newly built ack reads as Ok until a failure code is set.
        /// </summary>
        public enum Result
        {
            Ok                 = 0,
            InvalidStepGroupId = 1,
            InvalidStepId      = 2,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;
    }
    #endregion
}
