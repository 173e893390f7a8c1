/*
 * Popup that asks the user to choose between accounts. Create loads the prefab and starts a
 * coroutine that registers the UI sprite atlas if it isn't preloaded, waits one frame, and only
 * then shows the "Root" object.
 */
using System;
using Brivabex.UI;
using UnityEngine;
using System.Collections;
using Brivabex.App;
using Brivabex.Bundles;
using UnityEngine.U2D;
using Dvm;

namespace Brivabex.Platforms
{
    class DiffAccountWindow : PopupWindow
    {
        public event Action<bool> OnClick;
        
        public static DiffAccountWindow Create()
		{
			var result = Load<DiffAccountWindow> ("Prefabs/UI/DiffAccountWindow.prefab");
			result.StartCoroutine(result.LoadAtlas());
			return result;
		}

		private IEnumerator LoadAtlas(){
			if(!GameApp.Instance.AppDirector.ContainsPreloadedAtlas("UI")){
				var uiAtlas = AppRuntime.AssetDepot.Load<SpriteAtlas>("SpriteAtlases/UI.spriteatlas");
				GameApp.Instance.AppDirector.AddPreloadedAtlas(uiAtlas);

				yield return null;
			}

			transform.Find("Root").gameObject.SetActive(true);
		}

		/// <summary>
		/// Passes the choice to every OnClick subscriber and then disposes the window, so each
		/// window answers only one click.
		/// </summary>
		public void Event_OnClickAccount(bool newAccount)
		{
		    if (OnClick != null)
		    {
		        OnClick(newAccount);
		    }
		    
            Dispose();
		}
	}
}
