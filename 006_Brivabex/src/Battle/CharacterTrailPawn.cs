using UnityEngine;

namespace Brivabex.Battle
{
  class CharacterTrailPawn : EffectPawn
  {
    private ParticleSystem m_particle;

    protected override void Awake()
    {
      base.Awake();
      m_particle = GetComponent<ParticleSystem>();
    }

    public void Initialize(ScenePawn scenePawn, Protocol.Battle.Character character)
    {
      base.Initialize(scenePawn);
    }

    public void Detach()
    {
      m_particle.transform.parent = ScenePawn.transform;
      Invoke("DelayRelease", m_particle.time);
    }

    private void DelayRelease()
    {
      ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
    }
  }
}
