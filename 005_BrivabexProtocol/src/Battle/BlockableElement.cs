/*
 * Empty SceneElementComponent subtype that gives blockable scene elements their own type.
 */
namespace Brivabex.Protocol.Battle;

public sealed class BlockableElement : SceneElementComponent
{

}
