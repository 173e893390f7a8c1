/*
 * Broom is a Vehicle subtype with no members of its own.
 */
namespace Brivabex.Protocol.Battle;

public class Broom : Vehicle
{
}
