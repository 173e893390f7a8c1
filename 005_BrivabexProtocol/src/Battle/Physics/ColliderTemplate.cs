/*
 * Collider configuration loaded from XML: a base template with a layer and an offset, and a list
 * container that holds box and circle templates in separate typed lists. Each list is serialized
 * under its own tag. Colliders flattens both lists into one sequence, and AddElement routes a
 * template to the list matching its runtime type, creating that list on first use.
 */
using ProtoSharp;
using System.Collections.Generic;
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Protocol.Battle.Physics
{
    /// <summary>
    /// 碰撞体模板。
    /// </summary>
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class ColliderTemplate : IConfg
    {
        /// <summary>
        /// 碰撞层 ID。
        /// </summary>
        [XmlAttribute]
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public CollisionLayer LayerId;

        /// <summary>
        /// 碰撞体偏移 X。
        /// </summary>
        [XmlAttribute]
        [ProtoField(2)]
        [FastBuff.FbField(2)]
        public float OffsetX;

        /// <summary>
        /// 碰撞体偏移 Y。
        /// </summary>
        [XmlAttribute]
        [ProtoField(3)]
        [FastBuff.FbField(3)]
        public float OffsetY;

        public virtual void Validate()
        {
            // Layer must be a defined CollisionLayer value; subclasses call this before their own
            // checks.
            LayerId.ValidateIsDefined("碰撞层 ID");
        }

        /// <summary>
        /// 碰撞体偏移。
        /// </summary>
        public Vector2D Offset
        {
            get
            {
                return new Vector2D(OffsetX, OffsetY);
            }
            set
            {
                OffsetX = value.X;
                OffsetY = value.Y;
            }
        }
    }

    [ProtoMessage]
    [FastBuff.FbMessage]
    public class ColliderTemplateList : IConfg
    {
        /// <summary>
        /// 方形碰撞体。
        /// </summary>
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public List<BoxColliderTemplate> BoxColliders;

        /// <summary>
        /// 圆形碰撞体。
        /// </summary>
        [ProtoField(2)]
        [FastBuff.FbField(2)]
        public List<CircleColliderTemplate> CircleColliders;

        public void Validate()
        {
            // Each check runs only when its list holds elements, so a null or empty list passes.
            if (BoxColliders != null && BoxColliders.Count > 0)
                BoxColliders.ValidateNotEmpty("方形碰撞体");
            if (CircleColliders != null && CircleColliders.Count > 0)
                CircleColliders.ValidateNotEmpty("圆形碰撞体");
        }

        public IEnumerable<ColliderTemplate> Colliders
        {
            get
            {
                // A new list is built on every get: all box templates first, then all circles,
                // each in stored order.
                var list = new List<ColliderTemplate>();
                MergeElements(list, BoxColliders);
                MergeElements(list, CircleColliders);
                return list;
            }
        }

        private static void MergeElements<T>(List<ColliderTemplate> list, List<T> elements) where T : ColliderTemplate
        {
            // A null list contributes nothing.
            if (elements != null)
                foreach (var element in elements)
                    list.Add(element);
        }

        public void AddElement(ColliderTemplate element)
        {
            // Types other than the box and circle templates, the base ColliderTemplate itself and
            // null match no case and are dropped without error.
            switch (element)
            {
                case BoxColliderTemplate e1:
                    AddElement(ref BoxColliders, e1);
                    break;
                case CircleColliderTemplate e2:
                    AddElement(ref CircleColliders, e2);
                    break;
            }
        }

        private static void AddElement<T>(ref List<T> list, T element) where T : ColliderTemplate
        {
            // The ref parameter lets this method create the field's list on the first add.
            if (list == null)
                list = new List<T>();
            list.Add(element);
        }
    }
}
