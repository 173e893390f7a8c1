/*
 * Base for UI windows. It places each window under a shared UI root and releases the asset it was
 * loaded from. Load instantiates from the asset depot and keeps the depot reference, which
 * OnDispose releases. Create copies an existing prefab and holds no reference. A window is visible
 * when its parent is anything other than the invisible root. The topmost flag chooses between the
 * topmost root and the normal root.
 */
using Brivabex.App;
using Brivabex.Bundles;
using Dvm;
using UnityEngine;

namespace Brivabex.UI
{
    public class Window : CmBehaviour
    {
        [SerializeField]
        protected Vector2 NotchOffset = Vector2.zero;
        [SerializeField]
        private bool m_topmost;

        private System.IDisposable m_assetRef;

        public static T Load<T>(string assetPath) where T : Window
        {
            // If instantiation throws, the depot reference is released before the exception is
            // rethrown, so a failed load keeps nothing loaded.
            var assetRef = AppRuntime.AssetDepot.Load<T>(assetPath);
            try
            {
                var window = Instantiate<T>(assetRef.Asset);
                window.name = assetRef.Asset.name;
                window.m_assetRef = assetRef;
                return window;
            }
            catch
            {
                assetRef.Dispose();
                throw;
            }
        }

        public static T Create<T>(T prefab) where T : Window
        {
            var window = Instantiate<T>(prefab);
            window.name = prefab.name;
            return window;
        }

        /// <summary>
        /// Start always parents the window under a visible root, so a new window starts out
        /// visible.
        /// </summary>
        protected virtual void Start()
        {
            // 보이고 안보이고는 VisibleRoot, InvisibleRoot Parent를 설정해 주는 것으로 결정된다.
            transform.SetParent(m_topmost ? UIRoot.GetInstance().TopmostRoot : UIRoot.GetInstance().NormalRoot, false);
        }

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_assetRef);
            base.OnDispose();
        }

        protected virtual Transform Parent
        {
            get { return transform.parent; }
            // SetParent with false keeps local position, rotation and scale as they are, instead
            // of preserving world placement.
            set { transform.SetParent(value, false); }
        }

        public bool Visible
        {
            get { return Parent != UIRoot.GetInstance().InvisibleRoot; }
            set
            {
                // The check stops a reparent when the visibility does not change.
                if (value == Visible) return;
                Parent = value ? VisibleRoot : UIRoot.GetInstance().InvisibleRoot;
            }
        }

        public bool Topmost
        {
            get { return m_topmost; }
            set
            {
                if (m_topmost == value) return;
                m_topmost = value;
                // A hidden window stays under the invisible root. It picks up the new root the
                // next time it is made visible.
                if (Visible)
                {
                    Parent = VisibleRoot;
                }
            }
        }

        public Transform VisibleRoot
        {
            get { return m_topmost ? UIRoot.GetInstance().TopmostRoot : UIRoot.GetInstance().NormalRoot; }
        }
    }
}
