using UnityEngine;
using DG.Tweening;

namespace Brivabex.Battle
{
  public class CheesePawn : ItemSceneElementPawn
  {
    private Protocol.Battle.Cheese m_cheese;

    [SerializeField]
    private float m_fadeTime = 5f;

    private SpriteRenderer m_cheeseRender;

    private DOTweenAnimation m_bornAnimation;

    private DOTweenAnimation m_fadeAnimation;

    private void Awake()
    {
      m_cheeseRender = transform.Find("Icon").GetComponent<SpriteRenderer>();
      DOTweenAnimation[] animations = m_cheeseRender.transform.GetComponents<DOTweenAnimation>();
      for (int index = 0; index < animations.Length; index++)
      {
        if (animations[index].id == "scale")
        {
          m_bornAnimation = animations[index];
        }
        else if (animations[index].id == "fade")
        {
          m_fadeAnimation = animations[index];
        }
      }
    }

    public override void Initialize(EntityPawn entityPawn)
    {
      base.Initialize(entityPawn);
      m_cheese = ((Protocol.Battle.Item) Entity).Cheese;
      m_cheese.OnEatingStarted += OnEating;
      m_cheese.OnEatingAborted += OnEating;
      m_cheese.OnEatingCompleted += OnEating;

      m_cheese.OnTransportStarted += OnTransportStarted;
      m_cheese.OnTransportAborted += OnTransportAborted;
      m_cheese.OnTransportCompleted += OnTransportCompleted;

      m_cheeseRender.sprite = ScenePawn.GetCheeseConfig(m_cheese.ItemTemplate.Id).SceneSprite;
      UpdateVisibility();

      if (m_cheese.IsIdle)
      {
        m_bornAnimation.transform.localScale = Vector3.zero;
        m_bornAnimation.DORestartById(m_bornAnimation.id);
      }
      else
      {
        m_bornAnimation.transform.localScale = Vector3.one;
      }
    }

    protected override void OnRelease()
    {
      m_cheese.OnEatingStarted -= OnEating;
      m_cheese.OnEatingAborted -= OnEating;
      m_cheese.OnEatingCompleted -= OnEating;

      m_cheese.OnTransportStarted -= OnTransportStarted;
      m_cheese.OnTransportAborted -= OnTransportAborted;
      m_cheese.OnTransportCompleted -= OnTransportCompleted;
      m_bornAnimation.DORewind();
      base.OnRelease();
    }

    private void Update()
    {
      if (m_cheese.Eater != null)
      {
        UpdateVisibility();
      }

      if (m_cheese.IsIdle && !m_fadeAnimation.tween.IsPlaying() && m_cheese.RemainingTime.HasValue &&
          m_cheese.RemainingTime.Value < m_fadeTime * 1000)
      {
        m_fadeAnimation.DORestartById(m_fadeAnimation.id);
      }
    }

    private void OnEating(Protocol.Battle.Cheese sender, Protocol.Battle.CheeseEater eater)
    {
      UpdateVisibility();
    }

    private void OnTransportStarted(Protocol.Battle.Cheese sender,
      Protocol.Battle.CheeseTransporter transporter)
    {
      UpdateVisibility();
    }

    private void OnTransportAborted(Protocol.Battle.Cheese sender,
      Protocol.Battle.CheeseTransporter transporter)
    {
      UpdateVisibility();
    }

    private void OnTransportCompleted(Protocol.Battle.Cheese sender,
      Protocol.Battle.CheeseTransporter transporter,
      Protocol.Battle.CheeseStorageSpot storageSpot)
    {
      ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
    }

    private void UpdateVisibility()
    {
      var visible = true;
      if (m_cheese.Transporter != null)
      {
        visible = false;
      }
      else if (m_cheese.Eater != null)
      {
        visible = false;
      }

      m_cheeseRender.enabled = visible;
    }

    public void OnCompleteTween_Born()
    {
      UpdateVisibility();
    }
  }
}
