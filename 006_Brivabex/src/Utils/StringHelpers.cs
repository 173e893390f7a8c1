/*
 * String helpers for rich-text coloring, cost labels and width-based truncation. Names are wrapped
 * in a color tag whose colors come from AppRuntime.ClientConfig. Cost text joins localized gold
 * and diamond amounts. TrimString measures width by counting digits and the letters A–Z as half a
 * unit and every other character as one, then cuts the string and appends an ellipsis.
 */
using Brivabex.App;
using Brivabex.Protocol.Battle;
using System;
using System.Linq;
using System.Text;

namespace Brivabex.Utils
{
    static class StringHelpers
    {
        public static string ToCatName(this string name)
        {
            return string.Format("<color=#{0}>{1}</color>", AppRuntime.ClientConfig.DefaultCatUIColorString, name);
        }

        public static string ToMouseName(this string name)
        {
            return string.Format("<color=#{0}>{1}</color>", AppRuntime.ClientConfig.DefaultMouseUIColorString, name);
        }

        public static string ToTeamName(this string name, BattleTeamId teamId)
        {
            return string.Format("<color=#{0}>{1}</color>", AppRuntime.ClientConfig.GetTeamDefaultUIColorString(teamId), name);
        }

        public static string GetCostText(uint? gold, uint? diamond)
        {
            var result = new StringBuilder();
            // Zero or missing amounts are left out, and the joiner appears only when both are
            // present; with neither, the result is empty.
            if (gold.HasValue && gold.Value != 0)
            {
                result.Append(gold + AppRuntime.StringTable["Resources.Gold"]);
            }

            if (diamond.HasValue && diamond.Value != 0)
            {
                if (result.Length > 0)
                {
                    result.Append(AppRuntime.StringTable["Resources.And"]);
                }

                result.Append(diamond + AppRuntime.StringTable["Resources.Diamond"]);
            }

            return result.ToString();
        }

        public static string TrimString(this String value, float maxLength, string postfix = "")
        {
            float postfixLength = string.IsNullOrEmpty(postfix) ? 0 : GetStringLength(postfix) - 1;
            float valueLenth = GetStringLength(value);
            if (valueLenth + postfixLength > maxLength)
            {
                // The budget is reduced by one more unit. For example, with maxLength 3, no
                // postfix and "abcdefgh" (width 4), the budget is 2, and the loop breaks at index
                // 4 when it goes negative, giving "abcd...".
                valueLenth = maxLength - postfixLength - 1;
                int i = 0;
                for (; i < value.Length; ++i)
                {
                    valueLenth -= GetCharLength(value[i]);
                    if (valueLenth < 0)
                    {
                        // i is the first character that pushes the budget below zero, so it is
                        // excluded from the kept text.
                        break;
                    }
                }

                return string.Format("{0}...{1}", value.Substring(0, i), postfix);
            }
            else
            {
                return value + postfix;
            }
        }

        private static float GetStringLength(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            float len = 0;
            for (int i = 0; i < text.Length; i++)
            {
                len += GetCharLength(text[i]);
            }

            return len;
        }

        private static float GetCharLength(char c)
        {
            // char.IsDigit matches decimal digits from any script; those and ASCII letters weigh
            // 0.5, while everything else, spaces and CJK characters included, weighs 1.
            return (char.IsDigit(c) || CharIsEnglishLetter(c)) ? 0.5f : 1f;
        }

        private static bool CharIsEnglishLetter(char c)
        {
            return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
        }
    }
}
