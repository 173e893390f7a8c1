/*
 * Serializable broom template that keeps VehicleTemplate's fields and validation unchanged.
 */
using FastBuff;
using ProtoSharp;

using System.Xml.Serialization;

namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class BroomTemplate : VehicleTemplate
{
}
