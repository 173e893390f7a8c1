/*
 * Drives one tier star's appear or disappear animation and its particle effect. Initialize must
 * run first: it picks the clip, sets up the effect and leaves the star at the clip's first frame.
 * PlayStarAnimation then plays that same clip.
 */
using UnityEngine;

namespace Brivabex.UI
{
  public class TierStarItem : CmBehaviour
  {
    [SerializeField]
    private Vector3[] m_appearEffectData;

    [SerializeField]
    private Vector3[] m_disappearEffectData;

    GameObject m_star;
    Animation m_animation;
    string m_clip;

    public void Initialize(bool increase, GameObject effect)
    {
      m_animation = transform.GetComponent<Animation>();
      m_star = transform.Find("Icon").gameObject;
      m_clip = increase ? "StarAppear" : "StarDisappear";

      // 强制动画调整为正常状态
      m_animation.Play(m_clip);
      // Sampling at time 0 and then disabling the clip poses the star at its first frame without
      // letting the clip run.
      m_animation[m_clip].time = 0.0f;
      m_animation[m_clip].enabled = true;
      m_animation.Sample();
      m_animation[m_clip].enabled = false;

      // 初始化粒子效果
      if (effect != null)
      {
        var effectParent = transform.Find(increase ? "AppearEffect" : "DisapearEffect");
        // The effect is created only once for each parent.
        if (effectParent.childCount <= 0)
        {
          var effectObj = Object.Instantiate(effect, effectParent).transform;
          for (int i = 0; i < effectObj.childCount; i++)
          {
            var child = effectObj.GetChild(i);
            // Each child uses a pair of entries, with the position at 2i and the rotation at 2i+1,
            // so child 1 reads entries 2 and 3.
            child.localPosition = increase ? m_appearEffectData[2 * i + 0] : m_disappearEffectData[2 * i + 0];
            child.localEulerAngles = increase ? m_appearEffectData[2 * i + 1] : m_disappearEffectData[2 * i + 1];
          }
        }
      }
    }

    public void PlayStarAnimation()
    {
      m_animation.Play(m_clip);
    }

    public bool Active { set { m_star.SetActive(value); } }
    public bool IsPlayingAnimation { get { return m_animation.isPlaying; } }
  }
}
