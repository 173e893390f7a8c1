/*
 * Adds a test menu listing every class in this assembly marked as an entry director; picking one
 * resets the app with that class name as entry director.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Brivabex.App
{
    public class EntrySwitch : CmBehaviour
    {
        TestMenu m_testMenu;
        Type[] m_directorTypes;

        void Start()
        {
            m_directorTypes = GetType().Assembly.GetTypes().Where(t => t.GetCustomAttributes(typeof(EntryDirectorAttribute), false).Length > 0).ToArray();
            m_testMenu = this.gameObject.AddComponent<TestMenu>();
            m_testMenu.MenuText = "E-Switch";
            m_testMenu.Items = m_directorTypes.Select(t => t.Name).ToArray();
            m_testMenu.OnMenuItem += this.OnMenuItem;
        }

        void OnMenuItem(int index)
        {
            // The index is a position in m_directorTypes, which matches the order of the menu
            // items built in Start.
            var t = m_directorTypes[index];
            GameApp.Instance.Reset(t.Name);
        }
    }
}
