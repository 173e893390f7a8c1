/*
 * Forwards a pane click from the UI to any subscriber of OnClickPane, passing the clicked pane
 * object along.
 */
using System;
using Brivabex.App;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{

    class CyclopediaPage : CmBehaviour
    {
        public event Action<GameObject> OnClickPane;

        public void Event_OnClickPane(GameObject pane)
        {
            if(OnClickPane!=null)
            {
                OnClickPane(pane);
            }
        }
    }
}
