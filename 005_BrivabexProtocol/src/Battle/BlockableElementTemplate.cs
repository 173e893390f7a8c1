/*
 * Blockable element template whose validation, after base checks, also requires a configured
 * collider.
 */
using FastBuff;
using ProtoSharp;


namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class BlockableElementTemplate : SceneElementTemplate
{
    public override void Validate()
    {
        base.Validate();
        ValidateColliderExists();
    }
}
