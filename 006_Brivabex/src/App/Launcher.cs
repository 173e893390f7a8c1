/*
 * Creates the GameApp from its prefab unless one exists, then removes itself, so reloading this
 * scene never adds a second GameApp.
 */
using Brivabex.Bundles;
using Brivabex.Users;
using UnityEngine;

namespace Brivabex.App
{
    public class Launcher : CmBehaviour
    {
        [SerializeField]
        GameApp m_gameAppPrefab;

        void Start()
        {
            if (!GameApp.Instance)
            {
                Instantiate(m_gameAppPrefab);
            }

            Destroy(this.gameObject);
        }
    }
}
