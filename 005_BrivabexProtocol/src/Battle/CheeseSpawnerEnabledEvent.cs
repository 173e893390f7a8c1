using FastBuff;
using ProtoSharp;

using Brivabex.Protocol.Battle.Entities;
using Brivabex.Protocol.Battle.Entities.Attributes;
using static Brivabex.Protocol.Battle.Entities.Attributes.FastBuffMessageAttributeForClient;

namespace Brivabex.Protocol.Battle;

/// <summary>
/// Carries no data, so the event type alone reports that the spawner was enabled.
/// </summary>
[ProtoMessage]
[FbMessage]
public class CheeseSpawnerEnabledEvent : Event.IArgs
{
}
