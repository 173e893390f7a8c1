using FastBuff;
using ProtoSharp;

using Brivabex.Protocol.Battle.Entities.Attributes;
using Brivabex.Protocol.Utils;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseLampTemplate : SceneElementTemplate
{
    /// <summary>
    /// Margin added on each side of the collider box to form the cheese trigger. Zero makes the
    /// trigger the same size as the collider.
    /// </summary>
    [XmlAttribute, ProtoField(1), FbField(1)]
    public float TriggerSize = 0.1f;

    [XmlAttribute, ProtoField(2), FbField(2)]
    public float SpawnOffsetX = 0;

    [XmlAttribute, ProtoField(3), FbField(3)]
    public float SpawnOffsetY = -1;

    [XmlAttribute, ProtoField(4), FbField(4)]
    public float SpawnRadius = 2f;

    public override void Validate()
    {
        base.Validate();

        ValidateColliderExists();
        TriggerSize.ValidateGreaterThanOrEqualToZero("触发的额外半径");
        SpawnRadius.ValidateGreaterThanZero("生成半径");
    }
}
