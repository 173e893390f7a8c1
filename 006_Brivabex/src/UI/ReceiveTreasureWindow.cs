/*
 * Plays the treasure-received sequence, then flies the chest icon to a target transform and
 * disposes the window. Initialize uses the sound player, animation and icon that Awake caches, so
 * Awake has to run first. Initialize polls the animation every m_checkAnimationStatusCd seconds.
 * When the animation stops, a TapToContinueWindow calls PreClose, which starts the move and shrink
 * tweens and disposes the window when the move ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.App;
using Brivabex.Audio;
using Brivabex.Bundles;
using Brivabex.Protocol.Messages;

namespace Brivabex.UI
{
  class ReceiveTreasureWindow : PopupWindow
  {
    /// <summary>
    /// Seconds between checks of whether the receive animation is still playing.
    /// </summary>
    [SerializeField]
    private float m_checkAnimationStatusCd = 0.1f;
    [SerializeField]
    private float m_treasureIconFlyDuration = 1.0f;
    SfxPlayer m_audio;
    Animation m_treasureAnimation;
    Image m_treasureIcon;
    CmTween m_flyTween;
    AssetRef<Sprite> m_assetRef;
    Transform m_target;

    public static ReceiveTreasureWindow Create(TreasureIncreasedEvent treasure, Transform target)
    {
      var window = Window.Load<ReceiveTreasureWindow>("Prefabs/UI/ReceiveTreasureWindow.prefab");
      window.Initialize(treasure,target);
      return window;
    }

    void Initialize(TreasureIncreasedEvent treasure,Transform target)
    {
      m_assetRef = AppRuntime.AssetDepot.Load<Sprite>(string.Format("UI/TreasureChestIcons/{0}.png", treasure.TreasureTemplateId));
      m_target = target;
      m_audio.Play("Music", "Treasure");

      m_treasureIcon.sprite = m_assetRef.Asset;
      var treasureName = AppRuntime.StringTable["TreasureTemplate.Name:" + treasure.TreasureTemplateId];
      var pressText = m_treasureAnimation.transform.Find("Text").GetComponent<Text>();
      pressText.text = string.Format(AppRuntime.StringTable["ReceiveTreasureWindow.ReceiveTreasure"], treasureName);
      m_treasureAnimation.gameObject.SetActive(true);

      // The polling works by method name, so renaming CheckAnimationStatus would stop it.
      InvokeRepeating("CheckAnimationStatus", 0.0f, m_checkAnimationStatusCd);
    }

    void Awake()
    {
      m_audio = GetComponent<SfxPlayer>();
      m_treasureAnimation = transform.Find("ReceiveTreasure").GetComponent<Animation>();
      m_treasureIcon = m_treasureAnimation.transform.Find("Icon").GetComponent<Image>();
    }

    /// <summary>
    /// Releases the icon sprite and the fly tween before the base dispose.
    /// </summary>
    protected override void OnDispose()
    {
      Dvm.DisposableObject.SafeDispose(ref m_assetRef);
      Dvm.DisposableObject.SafeDispose(ref m_flyTween);
      base.OnDispose();
    }

    void CheckAnimationStatus()
    {
      if (!m_treasureAnimation.isPlaying)
      {
        CancelInvoke("CheckAnimationStatus");
        TapToContinueWindow.Create(PreClose);
      }
    }
    
    void PreClose()
    {
      // The null check stops a repeated call from starting a second flight.
      if (!m_treasureAnimation.isPlaying && m_flyTween == null)
      {
        m_flyTween = m_treasureIcon.transform
          .DOMove(m_target.position, m_treasureIconFlyDuration)
          .SetEase(Ease.OutSine)
          .OnComplete(this.Dispose);
        m_treasureIcon.transform.DOScale(0.2f, m_treasureIconFlyDuration)
          .SetEase(Ease.OutSine);
      }
    }
  }
}
