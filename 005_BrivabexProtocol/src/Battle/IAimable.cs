/*
 * Checks whether aiming is possible and builds an aim command for a direction.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle {
public interface IAimable
{
    bool CanAim();

    Command.IArgs CreateAimCommand(Vector2D direction);
}
}
