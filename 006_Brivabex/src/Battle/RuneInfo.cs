/*
 * Fills one rune slot from a rune id. Initialize caches the slot's child objects by name and must
 * run before Reset. Reset looks the id up in the rune list and shows either the empty state or the
 * icon, the localized name and a role tag. The tag is hidden for runes of every role; otherwise it
 * uses the cat or mouse sprite and shows its Unable overlay when the character given to Initialize
 * cannot use the rune.
 */
using Brivabex.App;
using Brivabex.Main;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Users;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Battle
{
  class RuneInfo : BaseRuneItem
  {
    [SerializeField]
    private RuneType m_runeType;

    [SerializeField]
    private Sprite m_catAvailable;

    [SerializeField]
    private Sprite m_mouseAvailable;

    GameObject m_empty;
    Image m_icon;
    Text m_name;
    Image m_availableTag;
    GameObject m_unable;
    CharacterTemplate m_character;

    public RuneInfo() { }

    public void Initialize(uint index, CharacterTemplate character)
    {
      Index = index;
      m_character = character;
      // The object's name becomes the index, so index 3 gives "3".
      name = index.ToString();
      m_empty = transform.Find("Empty").gameObject;
      m_icon = transform.Find("Icon").GetComponent<Image>();
      m_name = transform.Find("Name").GetComponent<Text>();
      m_availableTag = transform.Find("AvailableTag").GetComponent<Image>();
      m_unable = m_availableTag.transform.Find("Unable").gameObject;
    }

    public void Reset(string id)
    {
      var m_runeTemplate = DataConfig.User.Runes.RuneList.FindElement(id);
      if (m_runeTemplate == null)
      {
        m_empty.SetActive(true);
        m_icon.gameObject.SetActive(false);
        m_name.text = null;
        m_availableTag.gameObject.SetActive(false);
      }
      else
      {
        m_empty.SetActive(false);
        m_icon.sprite = GetRuneIcon(id);
        m_icon.gameObject.SetActive(true);
        m_name.text = AppRuntime.StringTable["Runes.Name:" + id];
        if (m_runeTemplate.Role == CharacterFlags.All)
        {
          m_availableTag.gameObject.SetActive(false);
        }
        else
        {
          m_availableTag.sprite = m_runeTemplate.Role == CharacterFlags.Cat ? m_catAvailable : m_mouseAvailable;
          m_availableTag.gameObject.SetActive(true);
          m_unable.SetActive(!m_runeTemplate.CanUseRune(m_character));
        }
      }
    }

    public RuneType Type { get { return m_runeType; } }
    /// <summary>
    /// Stays null until Initialize sets it.
    /// </summary>
    public uint? Index { get; private set; }
  }
}
