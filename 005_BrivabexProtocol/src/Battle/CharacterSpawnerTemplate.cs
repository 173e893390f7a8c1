/*
 * Character spawner settings: sampling radius, how many positions to try, and owning team.
 * Validation requires a positive radius, a defined team and a collider. The retry count is
 * unchecked, and zero sends spawning straight to the fallback position.
 */
using FastBuff;
using ProtoSharp;

using Brivabex.Protocol.Utils;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CharacterSpawnerTemplate : SceneElementTemplate
{
    [XmlAttribute, ProtoField(1), FbField(1)]
    public float SpawnRadius = 5.0f;

    [XmlAttribute, ProtoField(2), FbField(2)]
    public uint GetSpawnPositionRetryCount = 10;

    [XmlAttribute, ProtoField(3), FbField(3)]
    public BattleTeamId OwnerTeamId = BattleTeamId.Neutral;

    public override void Validate()
    {
        base.Validate();

        SpawnRadius.ValidateGreaterThanZero("角色生成半径");
        OwnerTeamId.ValidateIsDefined("归属队伍");

        ValidateColliderExists();
    }
}
