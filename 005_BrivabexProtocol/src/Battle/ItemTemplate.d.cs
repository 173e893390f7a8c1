/*
 * Supplies the collider templates and the Id key of ItemTemplate, plus a Collider accessor that
 * picks whichever collider template is set.
 */
namespace Brivabex.Protocol.Battle
{
    public partial class ItemTemplate        
    {
        #region Component

        [ProtoSharp.ProtoField(11, Rule = ProtoSharp.ProtoFieldRule.Repeated), FastBuff.FbField(11, Rule = FastBuff.FbFieldRule.Repeated)]
        public Physics.CircleColliderTemplate CircleCollider;

        [ProtoSharp.ProtoField(12, Rule = ProtoSharp.ProtoFieldRule.Repeated), FastBuff.FbField(12, Rule = FastBuff.FbFieldRule.Repeated)]
        public Physics.BoxColliderTemplate BoxCollider;

        #endregion

        #region IConfigElement

        /// <summary>
        /// Id is field 1 and serves as the config key.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute, ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public string Id { get; set; }

        #endregion

        #region IConfig

        public Physics.ColliderTemplate Collider
        {
            get
            {
                // A circle collider wins if both are set. The result is null when neither is set,
                // which Validate rejects.
                if (CircleCollider != null)
                    return CircleCollider;
                else if (BoxCollider != null)
                    return BoxCollider;
                return null;
            }
        }

        #endregion

    }//~partial class ItemTemplate
}//~namespace Brivabex.Protocol.Battle
