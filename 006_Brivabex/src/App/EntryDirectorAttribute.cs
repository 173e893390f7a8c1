/*
 * Marks a director class as an entry director and names the scene loaded for it, Launcher by
 * default.
 */
using System;

namespace Brivabex.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    class EntryDirectorAttribute : Attribute
    {
        public string DefaultScene = "Launcher";
    }
}
