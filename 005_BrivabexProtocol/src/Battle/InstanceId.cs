/*
 * Packs entity and component identity into one uint. An entity ID is shifted left five bits, which
 * leaves the low five bits for a component number, and a component ID is the entity ID with that
 * number OR-ed in. Equality, hashing and text all use the raw value. Implicit conversions to and
 * from uint let the IDs go wherever plain numbers are stored.
 */
using System;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 实体或者组件ID。
    /// </summary>
    public struct InstanceId : IEquatable<InstanceId>
    {
        /// <summary>
        /// 实例ID偏移量。
        /// </summary>
        private const int InstanceIdOffset = 5;

        /// <summary>
        /// 值。
        /// </summary>
        public readonly uint Value;

        public InstanceId(uint value)
        {
            Value = value;
        }

        /// <summary>
        /// 获取一个空实例ID。
        /// </summary>
        public static InstanceId Empty
        {
            // Zero, the same value CreateInstanceId(0) produces.
            get { return new InstanceId(0); }
        }

        /// <summary>
        /// 创建实体实例ID。
        /// </summary>
        /// <param name="value">值。</param>
        /// <returns>返回实体实例ID。</returns>
        public static InstanceId CreateInstanceId(uint value)
        {
            // Value must be below 2^27, or its top bits are lost in the shift; CreateInstanceId(3)
            // gives 96.
            return new InstanceId(value << InstanceIdOffset);
        }

        /// <summary>
        /// 创建组件实例ID。
        /// </summary>
        public static InstanceId CreateChildInstanceId(InstanceId parentId, uint childId)
        {
            // childId must stay below 32 to fit in the low five bits: entity 96 with child 2 gives
            // 98.
            return new InstanceId(parentId.Value | childId);
        }

        /// <summary>
        /// 获取父实例ID。
        /// </summary>
        /// <param name="childId">子实例ID。</param>
        /// <returns>返回父实例ID。</returns>
        public static uint GetParentInstanceId(InstanceId childId)
        {
            // Shifting right then left clears the low five bits, so 98 becomes 96 and an entity ID
            // comes back unchanged.
            return new InstanceId(childId.Value >> InstanceIdOffset << InstanceIdOffset);
        }

        /// <summary>
        /// 获取是否包含子实例ID。
        /// </summary>
        public static bool HasChildInstanceId(InstanceId instanceId)
        {
            return GetParentInstanceId(instanceId) == instanceId;
        }

        public bool Equals(InstanceId other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return (obj is InstanceId) && Equals((InstanceId)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public static bool operator ==(InstanceId x, InstanceId y)
        {
            return x.Value == y.Value;
        }

        public static bool operator !=(InstanceId x, InstanceId y)
        {
            return x.Value != y.Value;
        }

        public static implicit operator uint(InstanceId id)
        {
            return id.Value;
        }

        /// <summary>
        /// Any uint converts with no check, so the bit layout is not enforced here.
        /// </summary>
        public static implicit operator InstanceId(uint value)
        {
            return new InstanceId(value);
        }
    }
}
