/*
 * Describes a configurable skin template that can be read from XML attributes and elements and is
 * declared as a protocol and FastBuff message. It turns the template into CharacterProps.Skin
 * values. CreateSkin gives each custom parameter a random color within saturation and brightness
 * limits, while CreateDefaultSkin reuses each parameter's own color. The nested UnlockConfig holds
 * optional fragment and currency costs and exposes the currency part through ICurrency.
 * SkinTemplateList hands its Skins array to the DataConfigContainer base as its elements.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using FastBuff;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.DataAdapters;

namespace Brivabex.Protocol.Characters
{
    #region 模板

    /// <summary>
    /// 皮肤模板
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class SkinTemplate : IConfigElement<string>, IConfg
    {
        #region  公共域

        /// <summary>
        /// 皮肤 ID
        /// </summary>
        [ProtoField(1), FbField(1)]
        [XmlAttribute]
        public string Id { get; set; }
        /// <summary>
        /// 资源路径
        /// </summary>
        [ProtoField(2), FbField(2)]
        [XmlAttribute]
        public string AssetPath;
        /// <summary>
        /// 自定义参数
        /// </summary>
        [ProtoField(3), FbField(3)]
        [XmlElement("CustomParameter")]
        public CustomParameterDesc[] CustomParameters;
        /// <summary>
        /// 解锁配置
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public UnlockConfig Unlock;

        #endregion

        #region 私有方法

        void IConfg.Validate()
        {
            // Validate is an explicit IConfg member, so it can be called only through an IConfg
            // reference. Unlock is checked only when present, because a template without Unlock is
            // allowed.
            Id.ValidateNotEmpty("皮肤 ID");
            AssetPath.ValidateNotEmpty("资源路径");
            CustomParameters.ValidateNotEmpty("皮肤自定参数名");
            if(Unlock != null) Unlock.ValidateNotNull("解锁");
        }

        CharacterProps.SkinCustomParameter[] CreateCustomParameters(Random random, float minSaturation, float minBrightness)
        {
            // One skin parameter is made per descriptor, in array order, so the random colors are
            // drawn from random in that same order. A null CustomParameters makes the LINQ Select
            // throw ArgumentNullException.
            return CustomParameters
                .Select(n => new CharacterProps.SkinCustomParameter { Name = n.Name, Color = ColorDesc.RandomColor(random, minSaturation, minBrightness) })
                .ToArray();
        }

        CharacterProps.SkinCustomParameter[] CreateDefaultCustomParameters()
        {
            // Color is set to the descriptor itself, which is a ColorDesc through inheritance. The
            // skin parameter and the template therefore share one object, and a change to either
            // color is seen by both.
            return CustomParameters
                .Select(n => new CharacterProps.SkinCustomParameter { Name = n.Name, Color = n })
                .ToArray();
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 创建皮肤
        /// </summary>
        /// <param name="random">随机数发生器</param>
        /// <param name="minSaturation">颜色最小饱合度</param>
        /// <param name="minBrightness">颜色最小明度</param>
        public CharacterProps.Skin CreateSkin(Random random, float minSaturation, float minBrightness)
        {
            // TemplateId links the generated skin back to this template's Id.
            return new CharacterProps.Skin
            {
                TemplateId = Id,
                CustomParameters = CreateCustomParameters(random, minSaturation, minBrightness),
            };
        }

        /// <summary>
        /// 创建默认显示的皮肤
        /// </summary>
        public CharacterProps.Skin CreateDefaultSkin()
        {
            return new CharacterProps.Skin
            {
                TemplateId = Id,
                CustomParameters = CreateDefaultCustomParameters(),
            };
        }

        #endregion

        #region 子类

        /// <summary>
        /// 皮肤通用解锁配置（可为空，则表示该皮肤无法解锁）
        /// </summary>
        [ProtoMessage]
        [FbMessage]
        public class UnlockConfig : IConfg, ICurrency
        {
            #region 序列化

            /// <summary>
            /// 皮肤碎片模板 ID（为空则表示皮肤碎片兑换无效）
            /// </summary>
            [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
            [XmlAttribute]
            public string FragmentTemplateId;
            /// <summary>
            /// 皮肤碎片消耗数量
            /// </summary>
            [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
            [XmlAttribute]
            public uint? FragmentCount;
            /// <summary>
            /// 货币类型
            /// </summary>
            [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
            [XmlAttribute]
            public CurrencyType? CurrencyType;
            /// <summary>
            /// 货币数量
            /// </summary>
            [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
            [XmlAttribute]
            public uint? CurrencyAmount;

            #endregion

            #region IConfg 成员

            void IConfg.Validate()
            {
                // Setting FragmentTemplateId turns on the fragment cost. FragmentCount must then
                // have a value, because reading .Value on a null uint? throws
                // InvalidOperationException before any zero check.
                if (FragmentTemplateId != null) 
                {
                    FragmentTemplateId.ValidateNotEmpty("碎片 ID");
                    FragmentCount.Value.ValidateNotZero("碎片数量");
                }

                // Likewise, CurrencyType turns on the currency cost, and CurrencyAmount must then
                // be present too.
                if (CurrencyType.HasValue)
                {
                    CurrencyType.Value.ValidateIsDefined("货币类型");
                    CurrencyAmount.Value.ValidateNotZero("货币数量");
                }
            }

            #endregion

            #region ICurrency 成员

            CurrencyType ICurrency.Type
            {
                // Both ICurrency getters read .Value, so they work only when CurrencyType and
                // CurrencyAmount are set; otherwise they throw InvalidOperationException.
                get { return CurrencyType.Value; }
            }

            uint ICurrency.Amount
            {
                get { return CurrencyAmount.Value; }
            }

            #endregion
        }

        /// <summary>
        /// 自定义参数描述符
        /// </summary>
        [ProtoMessage]
        [FbMessage]
        public class CustomParameterDesc : ColorDesc
        {
            #region 序列化

            /// <summary>
            /// 参数名
            /// </summary>
            [ProtoField(1), FbField(1)]
            [XmlAttribute]
            public string Name;

            #endregion
        }

        #endregion
    }

    /// <summary>
    /// 皮肤模板列表
    /// </summary>
    [ProtoMessage, FbMessage]
    public class SkinTemplateList : DataConfigContainer<string, SkinTemplate>
    {
        /// <summary>
        /// 皮肤配置列表
        /// </summary>
        [ProtoField(1), FbField(1)]
        [XmlElement("Skin")]
        public SkinTemplate[] Skins;

        public override System.Collections.Generic.IEnumerable<SkinTemplate> GetElements()
        {
            // The array is returned as it is, so a list with no Skins configured yields null here
            // rather than an empty sequence.
            return Skins;
        }
    }
    #endregion
}
