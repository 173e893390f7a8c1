/*
 * Describes one battle map that is read from XML with the root element Scene and encoded by the
 * ProtoSharp and FastBuff serializers under the field numbers on each member. It holds the grid
 * dimensions, cell size, depth spacing, scene type, visual series, and the element, collider and
 * navigation mesh data. Size turns the grid into world units, and Contains tests a point against
 * that rectangle anchored at the origin. Validate checks the scalar settings and the required
 * collections. It then matches speed-change areas against their controllers by group, and the
 * first cheese spawner against the first energy potion spawner. The nested ILoader lets callers
 * supply the loading, with optional X and Y mirroring.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using FastBuff;
using Brivabex;
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// <br />表示场景模板。
    /// <br />
    /// </summary>
    [XmlRoot("Scene")]
    [ProtoSharp.ProtoMessage]
    [FbMessage]
    public class SceneTemplate : DataConfig.IConfg
    {
        /// <summary>
        /// <br />描述场景数据加载器
        /// <br />
        /// </summary>
        public interface ILoader
        {
            /// <summary>
            /// 加载场景数据
            /// </summary>
            /// <param name="path">文件路径</param>
            /// <param name="flipX">是否进行X轴镜像</param>
            /// <param name="flipY">是否进行Y轴镜像</param>
            /// <returns></returns>
            SceneTemplate Load(string path, bool flipX, bool flipY);
        }

        /// <summary>
        /// <br />描述场景类型。
        /// <br />
        /// </summary>
        public enum SceneType
        {
            /// <summary>
            /// AsBattleRoomSize converts these members by name, so each one needs a BattleRoomSize
            /// member with exactly the same name, or Enum.Parse throws ArgumentException.
            /// </summary>
            Tutorial,
            Small,
            Medium,
            Large
        }

        #region 字段
        /// <summary>
        /// 地图宽度
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FbField(1)]
        public int Width;

        /// <summary>
        /// 地图高度
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FbField(2)]
        public int Height;

        /// <summary>
        /// 区块边长
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FbField(3)]
        public float UnitSize;

        /// <summary>
        /// 深度间隔
        /// </summary>
        [ProtoSharp.ProtoField(4)]
        [FbField(4)]
        public float DepthInterval;

        /// <summary>
        /// 动态层Index
        /// </summary>
        [ProtoSharp.ProtoField(5)]
        [FbField(5)]
        public int DynamicStuffsLayerIndex;

        /// <summary>
        /// 场景类型
        /// </summary>
        [ProtoSharp.ProtoField(6)]
        [FbField(6)]
        public SceneType Type;

        /// <summary>
        /// 风格
        /// </summary>
        [ProtoSharp.ProtoField(7)]
        [FbField(7)]
        public string Series = "DarkForest";
        #endregion

        #region 元素集合，引用到其他文件
        /// <summary>
        /// 元素集合
        /// </summary>
        [ProtoSharp.ProtoField(11, Rule = ProtoSharp.ProtoFieldRule.Required)]
        [FbField(11, Rule = FbFieldRule.Required)]
        public SceneElementTemplateList Elements;

        /// <summary>
        /// 碰撞体
        /// </summary>
        [ProtoSharp.ProtoField(21, Rule = ProtoSharp.ProtoFieldRule.Required)]
        [FbField(21, Rule = FbFieldRule.Required)]
        public ColliderTemplateList Colliders;

        /// <summary>
        /// 寻路网格
        /// </summary>
        [ProtoSharp.ProtoField(22)]
        [FbField(22)]
        public PathFinding.NavMeshData NavMesh;
        #endregion

        #region 方法
        /// <summary>
        /// World size is the cell count times the cell edge length, for example Width 40, Height 30
        /// and UnitSize 0.5 give (20, 15); a new vector is built on every read.
        /// </summary>
        public Vector2D Size
        {
            get { return new Vector2D(this.Width * this.UnitSize, this.Height * this.UnitSize); }
        }

        /// <summary>
        /// Both bounds are inclusive, so with Size (20, 15) the points (0, 0) and (20, 15) count as
        /// inside and (-0.01, 5) does not; Size is recomputed for each of the two comparisons that
        /// use it.
        /// </summary>
        public bool Contains(Vector2D position)
        {
            return
                position.X >= 0 && position.X <= this.Size.X &&
                position.Y >= 0 && position.Y <= this.Size.Y
            ;
        }

        public void Validate()
        {
            this.Width.ValidateGreaterThanZero("地图宽度");
            this.Height.ValidateGreaterThanZero("地图高度");
            this.UnitSize.ValidateGreaterThanZero("单元格大小");
            this.DepthInterval.ValidateGreaterThanZero("深度间隔");
            this.DynamicStuffsLayerIndex.ValidateGreaterThanZero("动态层 index");
            this.Type.ValidateIsDefined("场景类型");

            this.Series.ValidateNotEmpty("场景类型");
            this.Elements.ValidateNotNull("元素集合");
            this.Elements.CharacterSpawners.ValidateNotEmpty("角色出生点");
            this.Elements.CheeseStorageSpots.ValidateNotEmpty("奶酪存储点");
            this.Elements.CheeseSpawner2s.ValidateNotEmpty("奶酪生产点2");
            this.Colliders.ValidateNotNull("碰撞体");
            // The navigation mesh is checked with ReferenceEquals, which ignores any == operator
            // that NavMeshData might overload, and it throws ValidationNullException directly.
            if (ReferenceEquals(this.NavMesh, null))
            {
                throw new ValidationNullException("寻路网格");
            }

            // Every speed-change area must have a controller with the same Group; an empty or
            // missing controller list fails with the general message before any per-group lookup
            // runs.
            if (this.Elements.SpeedChangeableAreas != null && this.Elements.SpeedChangeableAreas.Count > 0)
            {
                if (this.Elements.SpeedChangeableAreaControllers == null || this.Elements.SpeedChangeableAreaControllers.Count == 0)
                {
                    throw new ValidationException("缺少加减速区域控制器");
                }

                foreach (var area in this.Elements.SpeedChangeableAreas)
                {
                    if (this.Elements.SpeedChangeableAreaControllers.Find(s => s.Group == area.Group) == null)
                    {
                        throw new ValidationException("缺少加减速区域控制器, Group: " + area.Group);
                    }
                }
            }

            // This is the reverse check: each controller must match at least one area. Taken
            // together, the two loops require the same set of group names on both sides. Several
            // areas may share one controller, and duplicate controller groups still pass because
            // each one finds an area.
            if (this.Elements.SpeedChangeableAreaControllers != null && this.Elements.SpeedChangeableAreaControllers.Count > 0)
            {
                foreach (var controller in this.Elements.SpeedChangeableAreaControllers)
                {
                    if (this.Elements.SpeedChangeableAreas == null || this.Elements.SpeedChangeableAreas.Find(s => s.Group == controller.Group) == null)
                    {
                        throw new ValidationException("有多余的加减速区域控制器, Group: " + controller.Group);
                    }
                }
            }

            // Only the first entry of each spawner list is compared. For example, SpawnEnergy 3
            // and ExtraPotionCount 2 give 5, which passes for MaxPotionCount 4 but fails for 6;
            // MaxPotionCount 4 then also passes the second check because 4 >= 2.
            if (this.Elements.CheeseSpawner2s != null && this.Elements.EnergyPotionSpawners != null)
            {
                if (this.Elements.CheeseSpawner2s.Count == 0)
                {
                    throw new ValidationException("缺少奶酪生产器");
                }

                if (this.Elements.EnergyPotionSpawners.Count == 0)
                {
                    throw new ValidationException("缺少能量生产器");
                }

                var cheeseTemplate = this.Elements.CheeseSpawner2s[0];
                var energyTemplate = this.Elements.EnergyPotionSpawners[0];
                if (cheeseTemplate.SpawnEnergy + energyTemplate.ExtraPotionCount < energyTemplate.MaxPotionCount)
                {
                    throw new ValidationException("奶酪能量+额外能量必须 >= 最大场上能量瓶数");
                }

                if (energyTemplate.MaxPotionCount < energyTemplate.ExtraPotionCount)
                {
                    throw new ValidationException("场上最大能量数量必须 >= 额外能量瓶数量");
                }
            }
        }

        /// <summary>
        /// The enum value goes through its name string, so the mapping depends on matching member
        /// names and not on the underlying numbers.
        /// </summary>
        private static BattleRoomSize AsBattleRoomSize(SceneType type)
        {
            return (BattleRoomSize) Enum.Parse(typeof(BattleRoomSize), type.ToString());
        }
        #endregion
    }
}
