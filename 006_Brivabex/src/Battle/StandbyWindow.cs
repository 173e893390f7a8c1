/*
 * A popup window that adds nothing to PopupWindow's behaviour.
 */
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.UI;
using UnityEngine.UI;

namespace Brivabex.Battle
{
  class StandbyWindow : PopupWindow
  {
    public StandbyWindow()
    {
    }
  }
}
