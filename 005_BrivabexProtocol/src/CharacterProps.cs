/*
 * Declares the serialisable character state (template id, owned skins with optional colour
 * parameters, selected skin) and wraps it in Character. Character resolves its config template
 * once at construction and exposes read access plus internal mutators for skins and the current
 * skin. A small extension class answers role questions.
 */
using System.Collections.Generic;
using System.Linq;

using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol
{
    namespace Characters
    {
        /// <summary>
        /// Both attribute sets give each field the same number, so the two serialisers see one
        /// field layout.
        /// </summary>
        [ProtoMessage]
        [FbMessage]
        public class CharacterProps
        {
            [ProtoField(1)]
            [FbField(1)]
            public string TemplateId;
            
            [ProtoField(2)]
            [FbField(2)]
            public List<Skin> Skins;

            [ProtoField(3)]
            [FbField(3)]
            public string CurrentSkinTemplateId;

            [ProtoMessage]
            [FbMessage]
            public class Skin
            {
                [ProtoField(1)]
                [FbField(1)]
                public string TemplateId;
                
                [ProtoField(2, Rule = ProtoFieldRule.Optional)]
                [FbField(2, Rule = FbFieldRule.Optional)]
                public SkinCustomParameter[] CustomParameters;
            }

            [ProtoMessage]
            [FbMessage]
            public class SkinCustomParameter
            {
                [ProtoField(1)]
                [FbField(1)]
                public string Name;

                [ProtoField(2)]
                [FbField(2)]
                public ColorDesc Color;
            }
        }

        public sealed class Character : Brivabex.Protocol.EventSourcing.CloneableObject<CharacterProps>, DataAdapters.ICharacterHasSkins
        {
            /// <summary>
            /// Fails fast, with the unknown template id as the message, when the config has no
            /// match, so Template is never null afterwards.
            /// </summary>
            internal Character(CharacterProps snapshot) : base(snapshot)
            {
                m_template = DataConfig.Characters.FindElement(this.Props.TemplateId);
                if (m_template == null)
                    throw new System.InvalidOperationException(Props.TemplateId);
            }

            /// <summary>
            /// The new list still holds the same Skin objects as the live props.
            /// </summary>
            public override CharacterProps CreateSnapshot()
            {
                // Returns a copy of the props, so later changes to the skin list or current skin
                // do not show in that snapshot.
                return new CharacterProps
                {
                    TemplateId = Props.TemplateId,
                    Skins = Props.Skins == null ? null : new List<CharacterProps.Skin>(Props.Skins),
                    CurrentSkinTemplateId = Props.CurrentSkinTemplateId,
                };
            }

            /// <summary>
            /// Appends straight to the props list with no duplicate check; a null Skins list makes
            /// this throw.
            /// </summary>
            internal void AddSkin(CharacterProps.Skin skin)
            {
                this.Props.Skins.Add(skin);
            }

            public string TemplateId => this.Props.TemplateId;
            public CharacterTemplate Template => m_template;
            public IEnumerable<CharacterProps.Skin> Skins => this.Props.Skins;
            /// <summary>
            /// Scans for the skin whose id equals CurrentSkinTemplateId; LINQ First throws when
            /// none matches.
            /// </summary>
            public CharacterProps.Skin CurrentSkin => this.Props.Skins.First(s => s.TemplateId == this.Props.CurrentSkinTemplateId);
            public string CurrentSkinTemplateId
            {
                get { return this.Props.CurrentSkinTemplateId; }
                internal set { this.Props.CurrentSkinTemplateId = value; }
            }

            CharacterTemplate m_template;
        }

        public static class CharacterRoleExensions
        {
            public static bool IsCat(this CharacterRole role)
            {
                return role == CharacterRole.Cat;
            }

            /// <summary>
            /// True for any two different roles and false for equal ones, e.g. Cat against Mouse
            /// gives true.
            /// </summary>
            public static bool IsNaturalEnemy(this CharacterRole role, CharacterRole other)
            {
                return role != other;
            }
        }
    }
}
