using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Brivabex.Protocol.Messages;
using UnityEngine;

namespace Brivabex.App
{
    /// <summary>
    /// Result of comparing one resource between the local and the latest manifest.
    /// </summary>
    public enum SyncType
    {
        Keep,
        Add,
        Remove,
        Modify,
    }
}
