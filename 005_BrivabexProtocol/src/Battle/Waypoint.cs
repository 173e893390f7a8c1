/*
 * Scene element component that adds nothing to its base.
 */
namespace Brivabex.Protocol.Battle {
    public sealed class Waypoint : SceneElementComponent {
    }
}
