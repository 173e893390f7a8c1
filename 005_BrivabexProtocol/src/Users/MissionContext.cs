/*
 * Keeps a user's daily mission state in an event-sourced way. Each command method (reset, refresh,
 * reward, set, dev reset) checks a request against the snapshot and the daily mission config, then
 * returns an event whose result code and payload describe the outcome, without touching State
 * itself. OnApplyEvent dispatches these events to handlers, and only those handlers change the
 * shared State. State holds the in-progress, completed and refreshed mission lists, the refresh
 * counter and the next reset timestamp. Random missions are drawn only when isClient is false, so
 * events built with the default isClient carry no new missions from those draws.
 */
using System.Linq;
using System.Collections.Generic;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Reads and mutates the MissionSnapshot held by the GameplayContext base as State.
    /// </summary>
    public sealed class MissionContext : GameplayContext<MissionSnapshot>, IContext
	{
		internal MissionContext(UserEntity user, MissionSnapshot snapshot) :
			base(user, snapshot)
		{
            // Drops stored missions whose group no longer exists in config, so later config
            // lookups by GroupId find a group for each of them. The null-conditional skips lists
            // that were never created.
            State.EveryDayProcessMissions?.RemoveAll(m => DataConfig.User.Missions.EveryDayMission.FindMissionGroup(m.GroupId) == null);
            State.EveryDayCompletedMissions?.RemoveAll(m => DataConfig.User.Missions.EveryDayMission.FindMissionGroup(m.GroupId) == null);
            State.EveryDayRefreshedMissions?.RemoveAll(m => DataConfig.User.Missions.EveryDayMission.FindMissionGroup(m.GroupId) == null);
		}

        /// <summary>
        /// When a reset is due, R is left untouched and, server side, a full set of missions is
        /// drawn into slots 0 to count-1. Otherwise R becomes NoExpire, and the event may still
        /// carry a top-up of missions.
        /// </summary>
        public EveryDayMissionResetEvent ResetEveryDayMission(ResetEveryDayMission request, bool isClient = true)
        {
            var ret = User.CreateEvent<EveryDayMissionResetEvent>();
            if (CanResetEveryDayMission())
            {
                if (!isClient)
                {
                    ret.Missions = DataConfig.User.Missions.EveryDayMission.GetRandomMissionGroup(User.Random, DataConfig.User.Missions.EveryDayMission.EveryDayMissionCount, Player.Level, null, this).ToArray();
                    for (var i = 0; i < ret.Missions.Length; i++)
                        ret.Missions[i].Slot = (uint)i;
                }
            }
            else
            {
                ret.R = EveryDayMissionResetEvent.Result.NoExpire;
                // Top-up after a level rise: the request level must exceed the player's level,
                // fewer than EveryDayMissionCount missions may be active, and active plus
                // completed must stay below EveryDayMissionMaxCount.
                if (!isClient && request != null && request.Level != null && request.Level.Value > Player.Level && EveryDayProcessMissionsCount < DataConfig.User.Missions.EveryDayMission.EveryDayMissionCount &&
                    EveryDayProcessMissionsCount + CompletedEveryDayMissionsCount < DataConfig.User.Missions.EveryDayMission.EveryDayMissionMaxCount)
                {
                    // Example: with a count of 3 and slots 0 and 2 occupied, clearSlots is [1], so
                    // one mission is drawn at the requested level, excluding every group already
                    // seen today.
                    var clearSlots = new List<int>();
                    for (var i = 0; i < DataConfig.User.Missions.EveryDayMission.EveryDayMissionCount; i++)
                    {
                        if (State.EveryDayProcessMissions.Find(m => m.Slot == i) == null)
                            clearSlots.Add(i);
                    }
                    var missionGroupIds = GetAllMissionGroupId();
                    ret.Missions = DataConfig.User.Missions.EveryDayMission.GetRandomMissionGroup(User.Random, (uint)clearSlots.Count, request.Level.Value, missionGroupIds, this).ToArray();
                    // Pairs the i-th drawn mission with the i-th free slot. Indexing clearSlots
                    // assumes no more missions come back than were requested.
                    for (var i = 0; i < ret.Missions.Length; i++)
                        ret.Missions[i].Slot = (uint)clearSlots[i];
                    ret.Level = request.Level;
                }
            }
            return ret;
        }

        /// <summary>
        /// Checks run in order: the mission must be active (matched by group and level), its level
        /// must exist in config, it must not already be satisfied, and the day must not have
        /// expired. Only then may a diamond charge apply.
        /// </summary>
        public EveryDayMissionRefreshedEvent RefreshEveryDayMission(RefreshEveryDayMission request, bool isClient = true)
        {
            var ret = User.CreateEvent<EveryDayMissionRefreshedEvent>();
            // Echoes the requested mission so failure events still name it. It is replaced by the
            // stored entry once found, so the slot and count come from State.
            ret.OldMission = request.Mission;
            var currentMission = EveryDayProcessMissions.FirstOrDefault(m => m.GroupId == request.Mission.GroupId && m.Level == request.Mission.Level);
            if (currentMission == null)
            {
                ret.R = EveryDayMissionRefreshedEvent.Result.InvalidMission;
                return ret;
            }
            ret.OldMission = currentMission;
            var missionGroup = DataConfig.User.Missions.EveryDayMission.FindMissionGroup(request.Mission.GroupId);
            var mission = missionGroup?.GetCurrentLevelMission(currentMission.Level);
            if (mission == null)
            {
                ret.R = EveryDayMissionRefreshedEvent.Result.InvalidMission;
                return ret;
            }
            if (EveryDayMissionIsSatisfied(currentMission, mission))
            {
                ret.R = EveryDayMissionRefreshedEvent.Result.MissionComplete;
                return ret;
            }
            if (CanResetEveryDayMission())
            {
                ret.R = EveryDayMissionRefreshedEvent.Result.MissionTimeout;
                return ret;
            }
            // Refreshes are free until RefreshCount reaches FreeRefreshCount. For example, with 2
            // free refreshes, the third refresh (RefreshCount 2) costs RefreshConsumeDiamond.
            if (State.RefreshCount >= DataConfig.User.Missions.EveryDayMission.FreeRefreshCount)
            {
                // A null result means the diamonds could not be taken. The decrease event is
                // applied later, in OnEveryDayMissionRefreshedEvent.
                ret.DiamondDecreased = Player.Diamonds.Decrease(DataConfig.User.Missions.EveryDayMission.RefreshConsumeDiamond);
                if (ret.DiamondDecreased == null)
                {
                    ret.R = EveryDayMissionRefreshedEvent.Result.DiamondNotEnough;
                    return ret;
                }
            }
            ret.RefreshCount = State.RefreshCount + 1;
            // Excludes active and refreshed groups but not completed ones, so a completed group
            // may be drawn again as the replacement.
            var groupIds = GetAllMissionGroupId(includeComplete: false);
            if (!isClient)
            {
                // The replacement inherits the slot of the mission it replaces.
                ret.NewMission = DataConfig.User.Missions.EveryDayMission.GetRandomMissionGroup(User.Random, 1, Player.Level, groupIds, this).FirstOrDefault();
                if (ret.NewMission != null)
                    ret.NewMission.Slot = currentMission.Slot;
            }
            return ret;
        }

        /// <summary>
        /// Matches the active mission by group and level, and rejects it if unknown, if the day has
        /// expired, or if its condition is unmet. On success it may draw a replacement and build
        /// reward increase events.
        /// </summary>
        public EveryDayMissionRewardAcquiredEvent AcquireEveryDayMissionReward(AcquireEveryDayMissionReward request, bool isClient = true)
        {
            var ret = User.CreateEvent<EveryDayMissionRewardAcquiredEvent>();
            ret.OldMission = request.Mission;
            var currentMission = EveryDayProcessMissions.FirstOrDefault(m => m.GroupId == request.Mission.GroupId && m.Level == request.Mission.Level);
            var missionGroup = DataConfig.User.Missions.EveryDayMission.FindMissionGroup(request.Mission.GroupId);
            var mission = currentMission == null ? null : missionGroup?.GetCurrentLevelMission(currentMission.Level);
            if (mission == null || currentMission == null)
                ret.R = EveryDayMissionRewardAcquiredEvent.Result.InvalidGroupId;
            else if (CanResetEveryDayMission())
                ret.R = EveryDayMissionRewardAcquiredEvent.Result.MissionTimeout;
            else if (!EveryDayMissionIsSatisfied(currentMission, mission))
                ret.R = EveryDayMissionRewardAcquiredEvent.Result.ConditionNotSatisfied;
            else
            {
                ret.OldMission = currentMission;
                // The claimed mission is still counted as active here. Example with a max of 10, 3
                // active and 6 completed: 9 < 10, so a replacement is drawn, and after apply there
                // are 2+1 active and 7 completed, 10 in all.
                if (!isClient && CompletedEveryDayMissionsCount + EveryDayProcessMissionsCount < DataConfig.User.Missions.EveryDayMission.EveryDayMissionMaxCount)
                {
                    var missionGroupIds = GetAllMissionGroupId();
                    ret.NewMission = DataConfig.User.Missions.EveryDayMission.GetRandomMissionGroup(User.Random, 1, Player.Level, missionGroupIds, this).FirstOrDefault();
                    if (ret.NewMission != null)
                        ret.NewMission.Slot = currentMission.Slot;
                }
                // Reward increases are collected into the event and applied in
                // OnEveryDayMissionRewardAcquiredEvent.
                var missionReward = DataConfig.User.Missions.Rewards.FindElement(mission.RewardId);
                if (missionReward.Currencies != null)
                    ret.EveryDayMissionCurrenciesIncreased = missionReward.Currencies.Select(c => new { c, increase = User.GetCurrencyProperty(c.Id).Increase(c.Amount) }).Where(a => a.increase != null).Select(a => a.increase).ToArray();
                if (missionReward.Items != null)
                    ret.EveryDayMissionItemsIncreased = missionReward.Items.Select(i => User.Package.IncreaseItem(new ItemProps() { Id = i.Id, Amount = i.Amount })).ToArray();
            }
            return ret;
        }

        /// <summary>
        /// Unconditional reset: no expiry check, and missions are always drawn and placed in slots
        /// 0 to count-1.
        /// </summary>
        public DevEveryDayMissionResetEvent DevResetEveryDayMission(DevResetEveryDayMission request)
        {
            var ret = User.CreateEvent<DevEveryDayMissionResetEvent>();
            ret.Missions = DataConfig.User.Missions.EveryDayMission.GetRandomMissionGroup(User.Random, DataConfig.User.Missions.EveryDayMission.EveryDayMissionCount, Player.Level, null, this).ToArray();
            for (var i = 0; i < ret.Missions.Length; i++)
                ret.Missions[i].Slot = (uint)i;
            return ret;
        }

        /// <summary>
        /// Validates group, level and slot range, then checks capacity only when the slot is empty.
        /// Replacing an occupied slot skips the max count check. The request mission is passed
        /// through as is.
        /// </summary>
        public EveryDayMissionSetEvent SetEveryDayMission(SetEveryDayMission request)
        {
            var ret = User.CreateEvent<EveryDayMissionSetEvent>();
            var missionGroup = DataConfig.User.Missions.EveryDayMission.FindMissionGroup(request.Mission.GroupId);
            if (missionGroup == null)
            {
                ret.R = EveryDayMissionSetEvent.Result.InvalidGroupId;
                return ret;
            }
            var mission = missionGroup.GetCurrentLevelMission(request.Mission.Level);
            if (mission == null)
            {
                ret.R = EveryDayMissionSetEvent.Result.InvalidLevel;
                return ret;
            }
            if (request.Mission.Slot >= DataConfig.User.Missions.EveryDayMission.EveryDayMissionCount)
            {
                ret.R = EveryDayMissionSetEvent.Result.InvalidSlot;
                return ret;
            }
            // A match means the slot is already occupied, and applying the event will replace that
            // entry.
            var index = State.EveryDayProcessMissions.FindIndex(m => m.Slot == request.Mission.Slot);
            var modify = index >= 0;
            if (!modify && EveryDayProcessMissionsCount + CompletedEveryDayMissionsCount >= DataConfig.User.Missions.EveryDayMission.EveryDayMissionMaxCount)
            {
                ret.R = EveryDayMissionSetEvent.Result.MaxMissionCount;
                return ret;
            }
			ret.Mission = request.Mission;
            return ret;
        }

        /// <summary>
        /// A lazy iterator, so State is read when the sequence is enumerated, not when the method
        /// is called. Group ids may repeat across the three lists.
        /// </summary>
        private IEnumerable<string> GetAllMissionGroupId(bool includeProcess = true, bool includeComplete = true, bool includeRefresh = true)
        {
            if (includeProcess && State.EveryDayProcessMissions != null)
            {
                foreach (var mission in State.EveryDayProcessMissions)
                    yield return mission.GroupId;
            }
            if (includeComplete && State.EveryDayCompletedMissions != null)
            {
                foreach (var mission in State.EveryDayCompletedMissions)
                    yield return mission.GroupId;
            }
            if (includeRefresh && State.EveryDayRefreshedMissions != null)
            {
                foreach (var mission in State.EveryDayRefreshedMissions)
                    yield return mission.GroupId;
            }
        }

        /// <summary>
        /// A reset is due when none was ever recorded, or when the next reset boundary computed
        /// from nowTime lies beyond the stored one, meaning the stored boundary has passed.
        /// </summary>
        private bool CanResetEveryDayMission(long? nowTime = null)
        {
            var nextResetTime = ServerTimeHelper.ToTimestamp(DataConfig.User.Missions.EveryDayMission.GetNextEveryDayResetTime(nowTime));
            return !State.NextEveryDayResetTime.HasValue || nextResetTime > State.NextEveryDayResetTime.Value;
        }

        /// <summary>
        /// Only CountMission can be satisfied, by comparing the stored count. Any other mission
        /// type returns false.
        /// </summary>
        private bool EveryDayMissionIsSatisfied(MissionSnapshot.Mission currentMission, Mission mission)
        {
            switch (mission)
            {
                case CountMission cm:
                    return cm.IsSatisfied(currentMission.Count);
            }
            return false;
        }

        /// <summary>
        /// Builds copies of every active mission whose group type matches, each with its count
        /// raised by count. State is not changed until the event is applied.
        /// </summary>
        internal EveryDayMissionIncreasedEvent CreateEveryDayMissionIncreasedEvent(MissionCounterType type, uint count)
        {
            var ret = User.CreateEvent<EveryDayMissionIncreasedEvent>();
            ret.Missions = new List<MissionSnapshot.Mission>();
            if (State.EveryDayProcessMissions != null && State.EveryDayProcessMissions.Count > 0)
            {
                foreach (var m in State.EveryDayProcessMissions)
                {
                    // Relies on each active mission's group existing in config, which the
                    // constructor enforces for loaded missions.
                    if (DataConfig.User.Missions.EveryDayMission.FindMissionGroup(m.GroupId).Type == type)
                        ret.Missions.Add(new MissionSnapshot.Mission() { GroupId = m.GroupId, Level = m.Level, Count = m.Count + count, Slot = m.Slot });
                }
            }
            // Returns null when no active mission matches, so callers get no empty event.
            return ret.Missions.Count > 0 ? ret : null;
        }

        /// <summary>
        /// Event types not listed here are ignored by this context.
        /// </summary>
        internal override void OnApplyEvent(Event @event)
        {
            switch (@event)
            {
                case EveryDayMissionRefreshedEvent e:
                    OnEveryDayMissionRefreshedEvent(e);
                    break;

                case EveryDayMissionResetEvent e:
                    OnEveryDayMissionResetEvent(e);
                    break;

                case EveryDayMissionIncreasedEvent e:
                    OnEveryDayMissionIncreasedEvent(e);
                    break;

                case EveryDayMissionRewardAcquiredEvent e:
                    OnEveryDayMissionRewardAcquiredEvent(e);
                    break;

                case DevEveryDayMissionResetEvent e:
                    OnDevEveryDayMissionResetEvent(e);
                    break;
				case EveryDayMissionSetEvent e:
					OnEveryDayMissionSetEvent(e);
					break;
			}
        }

        private void OnEveryDayMissionRefreshedEvent(EveryDayMissionRefreshedEvent e)
        {
            // Failed refreshes change nothing.
            if (e.R != EveryDayMissionRefreshedEvent.Result.Ok)
                return;
            // Slot identifies the mission being replaced.
            var index = State.EveryDayProcessMissions.FindIndex(m => m.Slot == e.OldMission.Slot);
            State.EveryDayProcessMissions.RemoveAt(index);
            if (e.NewMission != null)
                State.EveryDayProcessMissions.Add(e.NewMission);
            if (State.EveryDayRefreshedMissions == null)
                State.EveryDayRefreshedMissions = new List<MissionSnapshot.Mission>();
            State.EveryDayRefreshedMissions.Add(e.OldMission);
            // Keeps at most RefreshQueue entries and drops the oldest. For example, with
            // RefreshQueue 3, a fourth refresh removes the first one recorded.
            if (State.EveryDayRefreshedMissions.Count > DataConfig.User.Missions.EveryDayMission.RefreshQueue)
                State.EveryDayRefreshedMissions.RemoveAt(0);
            // Takes the counter computed by RefreshEveryDayMission, so replaying events gives the
            // same count.
            State.RefreshCount = e.RefreshCount.Value;
            if (e.DiamondDecreased != null)
                User.ApplyEvent(e.DiamondDecreased);
        }

        private void OnEveryDayMissionResetEvent(EveryDayMissionResetEvent e)
        {
            switch (e.R)
            {
                case EveryDayMissionResetEvent.Result.Ok:
                    // The next reset time is derived from the event timestamp, not the current
                    // clock, so replay is deterministic.
                    State.NextEveryDayResetTime = ServerTimeHelper.ToTimestamp(DataConfig.User.Missions.EveryDayMission.GetNextEveryDayResetTime(e.Timestamp));
                    State.RefreshCount = 0;
                    // A new day clears the completed and refreshed history and the refresh
                    // counter.
                    State.EveryDayProcessMissions = e.Missions.ToList();
                    State.EveryDayCompletedMissions = null;
                    State.EveryDayRefreshedMissions = null;
                    break;
                // NoExpire with missions is the level-up top-up, appended to the active list.
                // Without missions, nothing changes.
                case EveryDayMissionResetEvent.Result.NoExpire:
                    if (e.Missions != null)
                    {
                        if (State.EveryDayProcessMissions == null)
                            State.EveryDayProcessMissions = new List<MissionSnapshot.Mission>();
                        State.EveryDayProcessMissions.AddRange(e.Missions);
                    }
                    break;
            }
        }

        private void OnEveryDayMissionIncreasedEvent(EveryDayMissionIncreasedEvent e)
        {
            if (e.Missions != null)
            {
                foreach (MissionSnapshot.Mission mission in e.Missions)
                {
                    // Replaces the whole entry in the matching slot with the incremented copy from
                    // the event.
                    var index = State.EveryDayProcessMissions.FindIndex(m => m.Slot == mission.Slot);
                    State.EveryDayProcessMissions[index] = mission;
                }
            }
        }

        private void OnEveryDayMissionRewardAcquiredEvent(EveryDayMissionRewardAcquiredEvent e)
        {
            if (e.R != EveryDayMissionRewardAcquiredEvent.Result.Ok)
                return;
            // The claimed mission leaves its slot and moves to the completed list, and the
            // replacement (if any) takes that slot.
            var index = State.EveryDayProcessMissions.FindIndex(m => m.Slot == e.OldMission.Slot);
            State.EveryDayProcessMissions.RemoveAt(index);
            if (State.EveryDayCompletedMissions == null)
                State.EveryDayCompletedMissions = new List<MissionSnapshot.Mission>();
            State.EveryDayCompletedMissions.Add(e.OldMission);
            if (e.NewMission != null)
                State.EveryDayProcessMissions.Add(e.NewMission);
            if (e.EveryDayMissionCurrenciesIncreased != null)
            {
                // Currency increases go through User.ApplyEvent. Item increases go straight to the
                // package's OnApplyEvent.
                foreach (var ce in e.EveryDayMissionCurrenciesIncreased)
                    User.ApplyEvent(ce);
            }
            if (e.EveryDayMissionItemsIncreased != null)
            {
                foreach (var ie in e.EveryDayMissionItemsIncreased)
                    User.Package.OnApplyEvent(ie);
            }
        }

        private void OnDevEveryDayMissionResetEvent(DevEveryDayMissionResetEvent e)
        {
            // Same state change as a successful normal reset, without any result check.
            State.NextEveryDayResetTime = ServerTimeHelper.ToTimestamp(DataConfig.User.Missions.EveryDayMission.GetNextEveryDayResetTime(e.Timestamp));
            State.RefreshCount = 0;
            State.EveryDayProcessMissions = e.Missions.ToList();
            State.EveryDayCompletedMissions = null;
            State.EveryDayRefreshedMissions = null;
        }

		/// <summary>
		/// Upsert by slot: any mission already in that slot is removed before the new one is added.
		/// </summary>
		private void OnEveryDayMissionSetEvent(EveryDayMissionSetEvent e)
		{
            if (e.R != EveryDayMissionSetEvent.Result.Ok)
                return;
            if (State.EveryDayProcessMissions == null)
                State.EveryDayProcessMissions = new List<MissionSnapshot.Mission>();
            var index = State.EveryDayProcessMissions.FindIndex(m => m.Slot == e.Mission.Slot);
            if (index >= 0)
                State.EveryDayProcessMissions.RemoveAt(index);
            State.EveryDayProcessMissions.Add(e.Mission);
        }

        /// <summary>
        /// Exposes the live State list, which may be null before the first reset or set.
        /// </summary>
        public IEnumerable<MissionSnapshot.Mission> EveryDayProcessMissions => State.EveryDayProcessMissions;

        public uint RefreshCount => State.RefreshCount;

        /// <summary>
        /// A list that was never created counts as zero.
        /// </summary>
        public int EveryDayProcessMissionsCount => State.EveryDayProcessMissions?.Count ?? 0;

        /// <summary>
        /// A list that was never created counts as zero.
        /// </summary>
        public int CompletedEveryDayMissionsCount => State.EveryDayCompletedMissions?.Count ?? 0;
	}
}
