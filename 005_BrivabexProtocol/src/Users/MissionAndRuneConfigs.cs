/*
 * Holds serializable config for daily missions, random AI names and runes, each with a Validate
 * step that checks required fields and builds derived state. For missions,
 * MissionGroupList.Validate hands its difficulty to each group. MissionGroup.Validate fills the
 * group's mission list. EveryDayMission.Validate parses the reset time and indexes every group by
 * id. GetRandomMissionGroup then draws groups with weighted random choice and no repeats.
 * RunePageConfig.Validate derives the page and slot limits that NewRunePageCost and FindSlot check
 * against.
 */
using static Brivabex.Protocol.DataConfig;
using System;
using System.Collections.Generic;
using System.Linq;

using FastBuff;
using ProtoSharp;

using Brivabex.Protocol.Messages;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;


namespace Brivabex.Protocol.Users
{
#region EveryDayMission
    [ProtoMessage, FbMessage]
    public partial class EveryDayMission : IConfg
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public string ResetTime;
        /// <summary>
        /// Parsed from ResetTime in Validate; it stays a zero TimeSpan until Validate has run.
        /// </summary>
        TimeSpan m_resetTime;
        [ProtoField(2), FbField(2), XmlElement("MissionGroups")]
        public MissionGroupList[] MissionGroupLists;
        [ProtoField(3), FbField(3), XmlAttribute]
        public uint EveryDayMissionCount;
        [ProtoField(4), FbField(4), XmlAttribute]
        public uint EveryDayMissionMaxCount;
        [ProtoField(5), FbField(5), XmlAttribute]
        public uint FreeRefreshCount;
        [ProtoField(6), FbField(6), XmlAttribute]
        public uint RefreshConsumeDiamond;
        [ProtoField(7), FbField(7), XmlAttribute]
        public uint RefreshQueue;

        /// <summary>
        /// Built by Validate, so FindMissionGroup throws a NullReferenceException if called before
        /// it.
        /// </summary>
        Dictionary<string, MissionGroup> m_missionGroups;

        public void Validate()
        {
            ResetTime.ValidateNotEmpty("重置时间");
            MissionGroupLists.ValidateNotEmpty("任务组");
            EveryDayMissionCount.ValidateNotZero("可同时做的任务数量");
            EveryDayMissionMaxCount.ValidateNotZero("每日最大任务数量");
            // TimeSpan.Parse throws a FormatException on text it cannot read; "05:00" becomes five
            // hours after midnight.
            m_resetTime = TimeSpan.Parse(ResetTime);
            // Flattens the groups of all difficulty lists into one map, so a group id repeated
            // anywhere, even across lists, makes ToDictionary throw an ArgumentException.
            m_missionGroups = MissionGroupLists.SelectMany((mgl) => mgl.MissionGroups, (mgl, mg)=>(mg)).ToDictionary((m) => m.Id);
        }

        public MissionGroup FindMissionGroup(string id)
        {
            MissionGroup missionGroup;
            // An unknown id leaves missionGroup null, and null is returned.
            m_missionGroups.TryGetValue(id, out missionGroup);
            return missionGroup;
        }

        /// <summary>
        /// 重置时间点
        /// </summary>
        public TimeSpan EveryDayResetTime
        {
            get { return m_resetTime; }
        }

        //获取某等级的任务
        public IEnumerable<MissionSnapshot.Mission> GetRandomMissionGroup(Random random, uint count, uint level, IEnumerable<string> filterId, IContext context)
        {
            // Keeps, per difficulty list, the groups not named in filterId that have a mission at
            // or below level, and drops lists left empty. Each kept list is a new List, so the
            // removals below never change the configured arrays. This is an iterator, so the work
            // runs on the first MoveNext and again on every enumeration.
            var allAvailableMissionGroups = MissionGroupLists.Select((mgl) => new 
            { 
                mgl = mgl,
                mgs = mgl.MissionGroups.Where((mg) =>(filterId == null || !filterId.Contains(mg.Id)) && mg.GetCurrentLevelMission(level) != null).ToList()
            }).Where((a) => a.mgs.Count > 0).Select((a) => new {Id = a.mgl.Id, Weight = a.mgl.Weight, MissionGroups = a.mgs}).ToList();

            for (int i = 0; i < count; ++i)
            {
                if (allAvailableMissionGroups.Count == 0)
                    yield break;

                // Weighted pick of a list: with weights 3 and 1 the sum is 4, Next(4) gives 0 to 3
                // and the +1 makes it 1 to 4. The running total below then picks the first list
                // for 1 to 3 and the second for 4.
                var weight = random.Next(allAvailableMissionGroups.Sum((l) => l.Weight)) + 1;
                // Reset on every draw, because the FindIndex lambda adds to it.
                int totalWeight = 0;

                var index = allAvailableMissionGroups.FindIndex((m) =>
                {
                    totalWeight += m.Weight;
                    return totalWeight >= weight;
                });

                var pickMissionGroups = allAvailableMissionGroups[index].MissionGroups;

                // Inside the chosen difficulty, every remaining group is equally likely.
                var missionIndex = random.Next(pickMissionGroups.Count);
                var missionGroup = pickMissionGroups[missionIndex];

                yield return new MissionSnapshot.Mission()
                {
                    GroupId = missionGroup.Id,
                    Level = missionGroup.GetCurrentLevelMission(level).Level,
                };

                // Removing the drawn group stops it being returned twice. An emptied list is
                // dropped so its weight stops counting. When candidates run out, fewer than count
                // missions are yielded.
                pickMissionGroups.RemoveAt(missionIndex);
                if (pickMissionGroups.Count == 0)
                    allAvailableMissionGroups.RemoveAt(index);
            }
        }

        /// <summary>
        /// 获取下次每日任务刷新的时间
        /// </summary>
        internal DateTime GetNextEveryDayResetTime(long? nowTime = null)
        {
            // Uses the given timestamp when present, otherwise the current UTC time, both passed
            // through ToServerResetTime.
            var serverTime = nowTime == null ? ServerTimeHelper.UtcNow.ToServerResetTime() : nowTime.Value.ToUtcTime().ToServerResetTime();
            var todayResetTime = serverTime.Date + EveryDayResetTime;
            // With a 05:00 reset, 04:00 gives today at 05:00 and 06:00 gives tomorrow at 05:00.
            // Exactly 05:00 still gives today's time.
            return serverTime <= todayResetTime ? todayResetTime : todayResetTime.AddDays(1);
        }
    }

    [ProtoMessage, FbMessage]
    public class MissionGroupList : DataConfigContainer<string, MissionGroup>
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public MissionDifficulty Id;
        [ProtoField(2), FbField(2), XmlAttribute]
        public int Weight;
        [ProtoField(3), FbField(3), XmlElement("MissionGroup")]
        public MissionGroup[] MissionGroups;

        public override void Validate()
        {
            // Validates the container first, then passes this list's difficulty into each of its
            // groups.
            base.Validate();
            Id.ValidateIsDefined("难度类型");
            MissionGroups.ValidateNotEmpty("任务组");
            Weight.ValidateNotZero("权重");
            foreach (var mg in MissionGroups)
                mg.Initialize(Id);
        }

        public override IEnumerable<MissionGroup> GetElements()
        {
            return MissionGroups;
        }
    }

    [ProtoMessage, FbMessage]
    public class MissionGroup : IConfigElement<string>
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public string Id { get; set; }

        [ProtoField(2), FbField(2), XmlAttribute]
        public MissionCounterType Type;

        /// <summary>
        /// Filled lazily by GetElements and reused afterwards; GetCurrentLevelMission reads it
        /// directly.
        /// </summary>
        List<Mission> m_missions;

        [ProtoField(3, Rule = ProtoFieldRule.Repeated), FbField(3, Rule = FbFieldRule.Repeated), XmlElement("CountMission")]
        public CountMission[] CountMissions;

        MissionDifficulty m_missionDifficulty;

        internal void Initialize(MissionDifficulty difficulty)
        {
            m_missionDifficulty = difficulty;
        }

        public void Validate()
        {
            Id.ValidateNotEmpty("任务组ID");
            Type.ValidateIsDefined("任务类型");
            // Called for its side effect of filling m_missions, which GetCurrentLevelMission needs
            // before it can run.
            GetElements();
        }

        public IEnumerable<Mission> GetElements()
        {
            if (m_missions == null)
            {
                m_missions = new List<Mission>();
                // Only CountMissions feed the list; a null array leaves it empty.
                MergeElements(m_missions, CountMissions);
            }

            return m_missions;
        }

        static void MergeElements<T>(List<Mission> list, T[] elements)
            where T : Mission
        {
            if (elements != null)
            {
                foreach (var e in elements)
                    list.Add(e);
            }
        }

        public Mission GetCurrentLevelMission(uint currentLevel)
        {
            // Scans from the end and returns the last mission in list order whose Level is at or
            // below currentLevel. With levels 1, 5 and 10 and current level 7, it returns the
            // level-5 mission; below the first level it returns null.
            for (var i = m_missions.Count - 1; i >= 0; --i)
            {
                if (currentLevel >= m_missions[i].Level)
                    return m_missions[i];
            }

            return null;
        }

        public MissionDifficulty MissionDifficulty
        {
            get { return m_missionDifficulty; }
        }
    }

    [ProtoMessage, FbMessage]
    public class Mission : IConfg
    {
        /// <summary>
        /// 该任务的等级
        /// </summary>
        [ProtoField(1), FbField(1), XmlAttribute]
        public uint Level { get; set; }
        [ProtoField(2), FbField(2), XmlAttribute]
        public string RewardId;

        public virtual void Validate()
        {
            Level.ValidateNotZero("任务等级");
            RewardId.ValidateNotEmpty("任务奖励ID");
        }
    }

    /// <summary>
    /// 计数类型任务
    /// </summary>
    [ProtoMessage, FbMessage]
    public class CountMission : Mission
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public uint Count;

        public bool IsSatisfied(uint count)
        {
            // True once the counted value reaches or passes Count, so overshooting still satisfies
            // the mission.
            return count >= Count;
        }

        public override void Validate()
        {
            base.Validate();
            Count.ValidateNotZero("计数器");
        }
    }
#endregion

#region RandomAINames
    [ProtoMessage, FbMessage]
    public class RandomAINames : IConfg
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public string[] Names;

        /// <summary>
        /// Explicit implementation, so it is reachable only through an IConfg reference.
        /// </summary>
        void IConfg.Validate()
        {
            Names.ValidateNotEmpty("名字");
        }

        public string GetRandomName(Random random)
        {
            // The upper bound of Random.Next is exclusive, so every index from 0 to Length-1 is
            // possible.
            return Names[random.Next(0, Names.Length)];
        }
    }
#endregion

#region Runes
    /// <summary>
    /// 符文配置结构表 
    /// </summary>
    [ProtoMessage, FbMessage]
    public sealed class RuneConfig : IConfg
    {
        /// <summary>
        /// 符文页配置
        /// </summary>
        [ProtoField(1), FbField(1)]
        public RunePageConfig RunePage;
        /// <summary>
        /// 符文配置
        /// </summary>
        [ProtoField(2), FbField(2)]
        public RuneTemplateList RuneList;
        /// <summary>
        /// 符文页功能开放的最低角色等级要求
        /// </summary>
        [ProtoField(3), FbField(3), XmlAttribute]
        public uint UnlockLevel;

        public void Validate()
        {
            // Only checks that both parts are present; their own contents are validated through
            // their own Validate methods.
            RunePage.ValidateNotNull("符文页");
            RuneList.ValidateNotNull("符文 ");
        }
    }
    /// <summary>
    /// 符文页配置表
    /// </summary>
    [ProtoMessage, FbMessage]
    public class RunePageConfig : IConfg
    {
        /// <summary>
        /// 角色初始化时默认拥有的符文页数量
        /// </summary>
        [ProtoField(1), FbField(1), XmlAttribute]
        public uint DefaultCount = 2;
        /// <summary>
        /// 购买符文页的钻石花费
        /// </summary>
        [ProtoField(2), FbField(2), XmlAttribute]
        public uint[] DiamondCost;
        /// <summary>
        /// 符文页槽位信息
        /// </summary>
        [ProtoField(3), FbField(3), XmlElement("Slot")]
        public Slot[] Slots;

        public void Validate()
        {
            DefaultCount.ValidateNotZero("角色初始化默认符文页个数");
            DiamondCost.ValidateNotEmpty("符文页购买价格");
            Slots.ValidateNotEmpty("符文页槽位信息");

            // With DefaultCount 2 and three DiamondCost entries, MaxRunePageCount is 5. Slots with
            // counts 3 and 2 give a MaxSlotCount of 5.
            MaxRunePageCount = DefaultCount + (uint)DiamondCost.Length;
            MaxSlotCount = (uint)Slots.Sum(s => s.Count);
        }

        /// <summary>
        /// 新购买一个符文页的钻石花费
        /// 仅当 newPageIndex >= DefaultCount 且 newPageIndex < MaxPageCount 为true时，才返回非空值
        /// </summary>
        /// <param name="newPageIndex"></param>
        /// <returns></returns>
        public uint? NewRunePageCost(uint newPageIndex)
        {
            // The upper bound comes from the page config reachable through DataConfig.User.Runes,
            // not from this instance. With DefaultCount 2, page index 3 costs DiamondCost[1], and
            // indexes 0 and 1 return null.
            if (newPageIndex < DefaultCount || newPageIndex >= DataConfig.User.Runes.RunePage.MaxRunePageCount) return null;
            return DiamondCost[newPageIndex - DefaultCount];
        }
        /// <summary>
        /// 获取指定槽位号的槽位配置
        /// </summary>
        public Slot FindSlot(uint slotIndex)
        {
            // The upper bound is read from the page config reachable through
            // DataConfig.User.Runes, like NewRunePageCost.
            if (slotIndex >= DataConfig.User.Runes.RunePage.MaxSlotCount) return null;
            var totalCount = 0u;
            // Slots take up consecutive index ranges in array order: counts 3 and 2 map indexes 0
            // to 2 to the first slot and 3 to 4 to the second.
            foreach (Slot s in Slots)
            {
                totalCount += s.Count;
                if (slotIndex < totalCount) return s;
            }
            return null;
        }
        /// <summary>
        /// Computed by Validate rather than loaded, so both values are zero until Validate runs.
        /// </summary>
        [XmlIgnore]
        public uint MaxRunePageCount { get; private set; }
        [XmlIgnore]
        public uint MaxSlotCount { get; private set; }

        /// <summary>
        /// 符文槽位配置表
        /// </summary>
        [ProtoMessage, FbMessage]
        public class Slot : IConfg
        {
            /// <summary>
            /// 槽位支持的符文类型
            /// </summary>
            [ProtoField(1), FbField(1), XmlAttribute]
            public RuneType RuneType;
            /// <summary>
            /// 该类型的槽位允许设置的符文个数
            /// </summary>
            [ProtoField(2), FbField(2), XmlAttribute]
            public uint Count;

            public void Validate()
            {
                this.RuneType.ValidateIsDefined("符文类型");
                Count.ValidateNotZero("符文个数");
            }
        }
    }

    [ProtoMessage, FbMessage]
    public class RuneTemplateList : DataConfigContainer<string, RuneTemplate>
    {
        [ProtoField(1), FbField(1), XmlElement("PropertyModifyRune")]
        public PropertyModifyRuneTemplate[] PropertyModifyRunes;
        [ProtoField(2), FbField(2), XmlElement("BuffRune")]
        public BuffRuneTemplate[] BuffRunes;

        public override IEnumerable<RuneTemplate> GetElements()
        {
            // Builds a new list on every call: property-modify runes first, then buff runes, and a
            // null array adds nothing.
            var templates = new List<RuneTemplate>();
            MergeElements(templates, PropertyModifyRunes);
            MergeElements(templates, BuffRunes);
            return templates;
        }

        static void MergeElements<T>(List<RuneTemplate> list, T[] elements)
            where T : RuneTemplate
        {
            if (elements != null)
            {
                foreach (var e in elements)
                    list.Add(e);
            }
        }
    }
#endregion
}
