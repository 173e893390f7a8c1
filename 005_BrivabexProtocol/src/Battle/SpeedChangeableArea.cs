/*
 * A speed-change area's template adds a Group name that links the area to a controller. At
 * runtime, the area finds its controller by scanning the scene's controllers for that group.
 */
using System.Linq;
using System.Xml.Serialization;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage,FbMessage]
    public class SpeedChangeableAreaTemplate : SceneElementTemplate
    {
        #region 字段

        [XmlAttribute, ProtoSharp.ProtoField(1), FbField(1)]
        public string Group;

        #endregion

        public override void Validate()
        {
            base.Validate();
            this.ValidateColliderExists();
            this.Group.ValidateNotEmpty("加减速区域所属的组名");
        }
    }

    public sealed class SpeedChangeableArea : SceneElementComponent
    {
        public SpeedChangeableAreaTemplate TheTemplate
        {
            get { return (SpeedChangeableAreaTemplate) this.ElementTemplate; }
        }

        public SpeedChangeableAreaController Controller
        {
            get
            {
                // This lookup scans the scene's controller collection on every read, and First
                // throws InvalidOperationException if no controller has the group;
                // SceneTemplate.Validate requires such a controller to exist.
                return this.Scene.SpeedChangeableAreaControllers.First(s => s.Template.Group == this.TheTemplate.Group);
            }
        }
    }
}
