using FastBuff;
using ProtoSharp;

using Brivabex.Protocol.Battle.Entities.Attributes;
using Brivabex.Protocol.Utils;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseSpawnableAreaTemplate : SceneElementTemplate
{
    [XmlAttribute, ProtoField(1), FbField(1)]
    public float Radius = 2.5f;

    /// <summary>
    /// Validation does not check this, so zero makes GetSpawnPosition always return null.
    /// </summary>
    [XmlAttribute, ProtoField(2), FbField(2)]
    public uint GetSpawnPositionRetryCount = 10;

    public override void Validate()
    {
        base.Validate();

        Radius.ValidateGreaterThanZero("生成半径");
    }
}
