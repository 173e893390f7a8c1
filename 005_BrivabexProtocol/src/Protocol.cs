/*
 * Declares shared protocol types: currency, buff-slot and property enums, collider interfaces with
 * a physics factory that creates worlds and colliders, and character roles.
 */
using System.Runtime.CompilerServices;
namespace Brivabex.Protocol
{
	public  enum CurrencyType
	{
		/// <summary>
		/// Values come from declaration order (Gold 0, Diamond 1), so reordering members changes
		/// their numbers.
		/// </summary>
		Gold,
		Diamond
		
	}
	
}

namespace Brivabex.Protocol.Battle
{
	
	public  enum BuffSlotType
	{
		Unique
		
	}
	
	public  enum EnumPropertyName
	{
		MotionMode
		
	}
	
}

namespace Brivabex.Protocol.Battle.Physics
{
	///<summary>
	///碰撞事件
	///</summary>
	public delegate void CollisionEventHandler(ICollider other);
	
	public interface IBoxCollider : ICollider
	{
		/// <summary>
		/// 尺寸
		/// </summary>
		Brivabex.Physics.Vector2D Size { get; }
	}
	
	public interface ICollisionLayerMask
	{
		/// <summary>
		/// 设置Layer之间是否遮罩。
		/// </summary>
		void SetMask(CollisionLayer layer0, CollisionLayer layer1, bool value);
		/// <summary>
		/// Reads the mask state for a pair of layers, the counterpart of SetMask.
		/// </summary>
		bool GetMask(CollisionLayer layer0, CollisionLayer layer1);
	}
	
	/// <summary>
	/// 物理系统。
	/// </summary>
	public interface IPhysics
	{
		/// <summary>
		/// 创建世界。
		/// </summary>
		IPhysicsWorld CreateWorld();
		/// <summary>
		/// 创建圆形碰撞盒。
		/// </summary>
		ICircleCollider CreateCircleCollider(float radius, Brivabex.Physics.Vector2D center, int layerId, Brivabex.Physics.Vector2D position, float rotationAngle);
		/// <summary>
		/// Takes the same parameters as CreateCircleCollider, with a size vector in place of the
		/// radius.
		/// </summary>
		IBoxCollider CreateBoxCollider(Brivabex.Physics.Vector2D size, Brivabex.Physics.Vector2D center, int layerId, Brivabex.Physics.Vector2D position, float rotationAngle);
	}
}

namespace Brivabex.Protocol.Characters
{
	
	public  enum CharacterRole
	{
		Cat,
		Mouse,
		
		/// <summary>
		/// Cat is 0 and Mouse is 1, so numbers 2 to 4 have no named role.
		/// </summary>
		Horns = 5,
		Hulk = 6,
		Lead = 7,
	}
	
}
