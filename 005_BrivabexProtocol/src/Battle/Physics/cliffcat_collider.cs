/*
 * Collider contracts for the physics world. A collider has a center, position, rotation angle,
 * layer id, bounding box, an untyped Context object, and three settable handlers for collision
 * enter, stay and exit. ICircleCollider adds a settable radius.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.Physics {
public interface ICollider
{
    Vector2D Center
    {
        get;
        set;
    }

    int LayerId
    {
        get;
    }

    CollisionEventHandler OnCollisionEnter
    {
        get;
        set;
    }

    CollisionEventHandler OnCollisionStay
    {
        get;
        set;
    }

    CollisionEventHandler OnCollisionExit
    {
        get;
        set;
    }

    Vector2D Position
    {
        get;
        set;
    }

    float RotationAngle
    {
        get;
        set;
    }

    object Context
    {
        get;
        set;
    }

    AABB AABB
    {
        get;
    }
}

public interface ICircleCollider : ICollider
{
    float Radius
    {
        get;
        set;
    }
}
}
