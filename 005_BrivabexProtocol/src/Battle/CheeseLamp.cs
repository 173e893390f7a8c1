/*
 * On initialization adds a second box collider on the trigger layer, centred like the template's
 * collider and enlarged by a vector of twice TriggerSize, and keeps it in m_trigger. The
 * template's collider must be a box, or the cast throws.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle;

public sealed class CheeseLamp : SceneElementComponent
{
    private BoxCollider m_trigger;

    public CheeseLampTemplate Template => (CheeseLampTemplate)ElementTemplate;

    protected override void OnInitialize()
    {
        base.OnInitialize();

        var template = (CheeseLampTemplate)ElementTemplate;
        var boxTemplate = (BoxColliderTemplate)template.CreateCollider();

        m_trigger = Entity.AddComponent<BoxCollider>(new BoxColliderSettings
        {
            Center = boxTemplate.Offset,
            Size = boxTemplate.Size + new Vector2D(template.TriggerSize * 2),
            LayerId = (int)CollisionLayer.Trigger
        });
    }
}
