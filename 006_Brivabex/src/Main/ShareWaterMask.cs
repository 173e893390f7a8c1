/*
 * Builds a watermark overlay for sharing from a QR code texture and the current player's display
 * name, user id and portrait. The info text comes from a string-table format that takes the name
 * and the id as its arguments. Callers poll IsPortraitLoaded, which shows the wait indicator while
 * the portrait is still loading.
 */
using Brivabex.Protocol.Users;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.App;
using Brivabex.UI;

namespace Brivabex.Main
{
  class ShareWaterMask : Window
  {
    public static ShareWaterMask Create(Texture2D qrCode)
    {
      var window = Window.Load<ShareWaterMask>("Prefabs/UI/ShareWaterMark.prefab");
      window.Initialize(qrCode);
      return window;
    }

    PlayerPortraitWidget m_playerPortrait;
    GameObject m_waitLoad;

    private void Initialize(Texture2D qrCode)
    {
      var player = AppRuntime.User.Entity.Player;
      var playerInfo = string.Format(AppRuntime.StringTable["ShareWaterMask.PlayerInfo"], player.DisplayName, player.UserId);
      var infoTransform = transform.Find("WaterMark/PlayerInfo");
      var qrTransform = transform.Find("WaterMark/QRCode");

      qrTransform.GetComponent<RawImage>().texture = qrCode;
      infoTransform.GetComponent<Text>().text = playerInfo;
      m_playerPortrait = infoTransform.GetComponent<PlayerPortraitWidget>();
      m_playerPortrait.ResetPlayer(player);
      m_waitLoad = transform.Find("WaitPortraitLoad").gameObject;

    }

    public bool IsPortraitLoaded()
    {
      // Setting the indicator on each poll keeps it in step with the portrait's state.
      m_waitLoad.SetActive(!m_playerPortrait.PortraitIsLoaded);
      return m_playerPortrait.PortraitIsLoaded;
    }
  }
}
