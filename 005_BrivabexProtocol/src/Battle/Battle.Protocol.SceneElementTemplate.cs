/*
 * Base template for every scene element: an id, an optional asset path, an optional view radius,
 * and a starting position and rotation. These are serialized as XML attributes and as numbered
 * protocol fields. Validate requires a non-empty Id after the collidable checks. Two static
 * helpers convert arrays to space-separated text and back, for use by derived templates.
 */
using System;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    #region 协议定义
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class SceneElementTemplate : CollidableTemplate, DataConfig.IConfigElement<string>, DataConfig.IConfg
    {
        #region 协议字段
        [XmlAttribute, ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public string Id { get; set; }

        [XmlAttribute, ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public string AssetPath;

        [XmlAttribute, ProtoSharp.ProtoField(3, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
        public float? ViewRadius;

        [XmlAttribute, ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
        public float PositionX;

        [XmlAttribute, ProtoSharp.ProtoField(5), FastBuff.FbField(5)]
        public float PositionY;

        [XmlAttribute, ProtoSharp.ProtoField(6), FastBuff.FbField(6)]
        public float RotationAngle;
        #endregion

        #region 验证
        /// <summary>
        /// 验证数据合法性
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            Id.ValidateNotEmpty("场景元素 ID");
        }
        #endregion

        #region 辅助函数
        /// <summary>
        /// 数组元素转换成字符串（空格分开）
        /// </summary>
        protected static string ToArrayString<T>(T[] array)
        {
            // Null or empty arrays give null rather than an empty string. For example, {1, 2, 3}
            // gives "1 2 3".
            if (array == null || array.Length == 0)
                return null;
            var texts = Array.ConvertAll(array, item => item.ToString());
            return String.Join(" ", texts);
        }

        /// <summary>
        /// 空格分开的字符串反序列化枚举数组
        /// </summary>
        protected static T[] ParseEnumArrayString<T>(string array) where T: struct
        {
            if (String.IsNullOrEmpty(array))
                return null;
            array = array.Trim();
            // Split with no arguments breaks on any whitespace. Repeated spaces inside the text
            // would give empty parts, and Enum.Parse rejects an empty part.
            var parts = array.Split();
            // Each part must be an enum member name or number, or Enum.Parse throws. For example,
            // "Up Left" gives two values.
            return Array.ConvertAll(parts,item=>(T)Enum.Parse(typeof(T), item));
        }
        #endregion
    } 
    #endregion
}
