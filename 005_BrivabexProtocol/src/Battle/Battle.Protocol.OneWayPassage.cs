/*
 * Describes a scene element that lets passage in one direction. The template holds a required
 * collider and a Direction value. The extension methods map that value to a unit vector and to a
 * navmesh area. The component converts the template's direction to a vector once in OnInitialize,
 * and keeps it for readers of Direction.
 */
using System;
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.AI;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    #region 协议定义
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class OneWayPassageTemplate : SceneElementTemplate
    {
        #region 协议字段
        [XmlAttribute, ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public OneWayPassageDirection Direction;
        #endregion

        /// <summary>
        /// 验证数据合法性
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            ValidateColliderExists();
            Direction.ValidateIsDefined("方向");
        }
    }
    #endregion

    public static class OneWayPassageDirectionExtensions
    {
        /// <summary>
        /// Maps each direction to a unit vector with y pointing up. For example, Left gives (-1,
        /// 0).
        /// </summary>
        public static Vector2D ToVector2D(this OneWayPassageDirection direction)
        {
            switch (direction)
            {
                case OneWayPassageDirection.Up:
                    return new Vector2D(0, 1);
                case OneWayPassageDirection.Down:
                    return new Vector2D(0, -1);
                case OneWayPassageDirection.Left:
                    return new Vector2D(-1, 0);
                case OneWayPassageDirection.Right:
                    return new Vector2D(1, 0);
                // Any value outside the four named ones throws, though Validate already checks
                // that Direction is a defined value.
                default:
                    throw new NotSupportedException(direction.ToString());
            }
        }

        /// <summary>
        /// Pairs each direction with its own one-way navmesh area, so pathing can tell the four
        /// passage kinds apart.
        /// </summary>
        public static NavMeshArea ToNavMeshArea(this OneWayPassageDirection direction)
        {
            switch (direction)
            {
                case OneWayPassageDirection.Up:
                    return NavMeshArea.OneWayPassageUp;
                case OneWayPassageDirection.Down:
                    return NavMeshArea.OneWayPassageDown;
                case OneWayPassageDirection.Left:
                    return NavMeshArea.OneWayPassageLeft;
                case OneWayPassageDirection.Right:
                    return NavMeshArea.OneWayPassageRight;
                default:
                    throw new NotSupportedException(direction.ToString());
            }
        }
    }

    public sealed class OneWayPassage : SceneElementComponent
    {
        private Vector2D m_direction;

        /// <summary>
        /// Handler gets the passage and the entity id of the character involved.
        /// </summary>
        public delegate void OneWayPassageEventHandler(OneWayPassage sender, uint characterEntityId);

        /// <summary>
        /// 单人道路被角色阻塞时
        /// </summary>
        public OneWayPassageEventHandler OnOneWayPassageBlockStarted;

        public Vector2D Direction => m_direction;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            var template = (OneWayPassageTemplate)ElementTemplate;
            // Converted here, so Direction returns the default zero vector if read before
            // initialization.
            m_direction = template.Direction.ToVector2D();
        }
    }
}
