/*
 * Marks a scene element as belonging to a hidable group. The template requires a collider and a
 * nonzero GroupId. The component only exposes its template through Element.Template.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Battle.AI;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    #region Protocol defintion
    
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class HidableElementTemplate : SceneElementTemplate
    {
        /// <summary>
        /// 可隐藏元素的小组，id相同的为同一组
        /// </summary>
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public uint GroupId;

        public override void Validate()
        {
            base.Validate();
            ValidateColliderExists();
            GroupId.ValidateNotZero("可隐藏元素的小组");
        }
    }

    #endregion
    
    public sealed class HidableElement : SceneElementComponent
    {
        public new HidableElementTemplate TheTemplate => (HidableElementTemplate)base.Element.Template;
    }
}
