/*
 * Base for rune UI items. It loads a rune's icon sprite and keeps only the most recent asset,
 * releasing it on dispose. It also builds a rune's brief text by formatting a localized template
 * with values computed from the rune's template and level.
 */
using Brivabex.Bundles;
using Brivabex.Protocol;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Users;
using Brivabex.UI;
using Brivabex.Utils;
using Dvm;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brivabex.Main {
    abstract class BaseRuneItem : CmBehaviour {
        public string Id {
            get; protected set;
        }

        AssetRef<Sprite> m_asset;

        protected override void OnDispose() {
            DisposableObject.SafeDispose(ref m_asset);
            base.OnDispose();
        }

        protected Sprite GetRuneIcon(string id) {
            // The previous asset is released before loading, so switching the item to another rune
            // does not keep the old sprite held.
            DisposableObject.SafeDispose(ref m_asset);
            m_asset = App.AppRuntime.ClientConfig.LoadRuneSprite(id);
            return m_asset.Asset;
        }

        protected string GetRuneBrief(RuneTemplate runeTemplate, uint level) {
            return CmFormatProvider.Format(App.AppRuntime.StringTable["Runes.Brief:" + runeTemplate.Id], GetRuneValue(runeTemplate, level));
        }

        static object[] GetRuneValue(RuneTemplate runeTemplate, uint level) {
            List<object> elements = new List<object>();
            GetRuneValue(elements, runeTemplate, level);
            return elements.ToArray();
        }

        /// <summary>
        /// Values are appended in the order they are passed to the format. Property runes add their
        /// float properties, then their int properties. Buff runes add each buff's duration,
        /// followed by that buff template's float modifiers, each increased by its growth at the
        /// level.
        /// </summary>
        public static void GetRuneValue(List<object> values, RuneTemplate runeTemplate, uint level) {
            if(runeTemplate is PropertyModifyRuneTemplate) {
                PropertyModifyRuneTemplate template = (PropertyModifyRuneTemplate)runeTemplate;
                foreach(var e in template.FloatProperties) {
                    values.Add(e.Value + e.GetGrowthValue(level));
                }
                foreach (var e in template.IntProperties) {
                    values.Add(e.Value + e.GetGrowthValue(level));
                }
            } else if(runeTemplate is BuffRuneTemplate) {
                BuffRuneTemplate template = (BuffRuneTemplate)runeTemplate;
                foreach (var e in template.Buffs) {
                    values.Add(e.Duration + (uint)e.GetGrowthValue(level));
                    var elem = DataConfig.Buffs.FindElement(e.TemplateId);
                    foreach (var p in elem.FloatModifiers) {
                        values.Add(p.Value + p.GetGrowthValue(level));
                    }
                }
            } else {
                // Any other rune template type throws, with the template Id as the message.
                throw new ArgumentException(runeTemplate.Id);
            }
        }
    }
}
