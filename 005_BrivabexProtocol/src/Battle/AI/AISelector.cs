/*
 * Keeps cat and mouse AI templates sorted by expected win rate and picks the one closest to a
 * requested rate. The constructor fails on an unknown id or an empty side, so Select always gets a
 * non-empty sorted table.
 */
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle.AI
{
    public class AISelector
    {
        private List<AIAgentTemplate> m_cats = new List<AIAgentTemplate>();
        private List<AIAgentTemplate> m_mice = new List<AIAgentTemplate>();

        public AISelector(IEnumerable<string> cats, IEnumerable<string> mice)
        {
            AddAgentTemplates(true, cats);
            AddAgentTemplates(false, mice);
        }

        private void AddAgentTemplates(bool isCat, IEnumerable<string> ais)
        {
            var container = isCat ? m_cats : m_mice;
            foreach (var aiId in ais)
            {
                var ai = DataConfig.AI.FindElement(aiId);
                if (ai == null)
                    throw new ArgumentNullException("Missing AI template '" + aiId + "'");
                container.Add(ai);
            }
            // An empty id list also throws, because the count check comes after the sort.
            container.Sort(WinRateSorter);
            if (container.Count == 0)
                throw new ArgumentNullException("Missing templates");
        }

        /// <summary>
        /// Templates with equal rates are ordered by Id, so the table order is fixed.
        /// </summary>
        private static int WinRateSorter(AIAgentTemplate x, AIAgentTemplate y)
        {
            var ret = x.ExpectWinRate.CompareTo(y.ExpectWinRate);
            if (ret == 0)
                ret = x.Id.CompareTo(y.Id);
            return ret;
        }

        /// <summary>
        /// For an enemy this returns currentWinRate; otherwise it mirrors current around expect,
        /// e.g. expect 0.5 with current 0.7 gives 0.3.
        /// </summary>
        public float CalculateWinRate(bool isEnemy, float currentWinRate, float expectWinRate)
        {
            return expectWinRate + (isEnemy ? 1 : -1) * (currentWinRate - expectWinRate);
        }

        public string Select(bool isCat, float expectWinRate)
        {
            var table = isCat ? m_cats : m_mice;
            // index ends on the last entry strictly below the target. With rates 0.3, 0.5, 0.8 and
            // target 0.6, 0.5 is nearer than 0.8, so it wins. Equal distances pick the lower
            // entry, and a target above all rates returns the last entry.
            var index = -1;
            for (var i = 0; i < table.Count; ++i)
            {
                var ai = table[i];
                if (expectWinRate > ai.ExpectWinRate)
                {
                    index = i;
                }
                else
                {
                    if (index < 0)
                        return ai.Id;

                    var left = table[index];
                    var leftDist = Math.Abs(expectWinRate - left.ExpectWinRate);
                    var rightDist = Math.Abs(expectWinRate - ai.ExpectWinRate);
                    return leftDist <= rightDist ? left.Id : ai.Id;
                }
            }
            return table[index < 0 ? 0 : index].Id;
        }
    }
}
