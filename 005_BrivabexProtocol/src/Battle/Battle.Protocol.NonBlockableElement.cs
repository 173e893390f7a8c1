/*
 * Template and component with no data or behaviour of their own, beyond what SceneElementTemplate
 * and SceneElementComponent provide.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Battle.AI;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class NonBlockableElementTemplate : SceneElementTemplate
    {
    }

    public sealed class NonBlockableElement : SceneElementComponent
    {
    }
}
