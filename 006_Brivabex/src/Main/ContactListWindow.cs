/*
 * A popup that clones its ContactListView from a serialized prefab as a child on Awake and exposes
 * that instance to the director.
 */
using Brivabex.UI;
using UnityEngine;

namespace Brivabex.Main
{
    internal class ContactListWindow : PopupWindow
    {
        [SerializeField]
        private ContactListView m_contactListViewPrefab;

        private ContactListView m_contactListView;

        private void Awake()
        {
            m_contactListView = Instantiate(m_contactListViewPrefab, transform);
        }

        public ContactListView ContactListView { get { return m_contactListView; } }
    }
}
