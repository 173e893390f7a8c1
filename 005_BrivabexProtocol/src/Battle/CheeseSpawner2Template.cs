using FastBuff;
using ProtoSharp;

using Brivabex.Protocol.Battle.Entities.Attributes;
using Brivabex.Protocol.Utils;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseSpawner2Template : SceneElementTemplate
{
    [XmlAttribute, ProtoField(1), FbField(1)]
    public string CheeseWeightTemplateId = "Default";

    /// <summary>
    /// Must be nonzero.
    /// </summary>
    [XmlAttribute, ProtoField(2), FbField(2)]
    public uint SpawnEnergy = 5;

    /// <summary>
    /// In milliseconds, and it must be nonzero.
    /// </summary>
    [XmlAttribute, ProtoField(3), FbField(3)]
    public uint SpawnDuration = 10000;

    /// <summary>
    /// Optional on the wire, so null means unset, which is distinct from zero.
    /// </summary>
    [XmlAttribute, ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
    public int? SpawnCheeseCount;

    public override void Validate()
    {
        base.Validate();

        CheeseWeightTemplateId.ValidateNotEmpty("奶酪权重模板 ID");
        SpawnEnergy.ValidateNotZero("生成奶酪所需能量");
        SpawnDuration.ValidateNotZero("生成奶酪所需时间（毫秒）");
    }
}
