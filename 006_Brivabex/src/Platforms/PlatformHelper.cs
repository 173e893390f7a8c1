using Brivabex.App;
using Brivabex.Protocol.Messages;
using Brivabex.Utils;
using Dvm;
using System;
using UnityEngine;
using Brivabex.UI;
using Brivabex.Login;

namespace Brivabex.Platforms
{
    public static class PlatformHelper
    {
        /// <summary>
        /// Maps the running Unity platform to a PlatformId. The editors and the Linux player have
        /// no id of their own; like the Windows player they are desktop players and use its id; any
        /// other platform throws.
        /// </summary>
        public static PlatformId Current
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return PlatformId.Android;
                    case RuntimePlatform.IPhonePlayer:
                        return PlatformId.Apple;
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.LinuxPlayer:
                    case RuntimePlatform.LinuxEditor:
                        return PlatformId.Windows;
                    case RuntimePlatform.OSXPlayer:
                        return PlatformId.MacOs;
                    default:
                        throw new NotSupportedException(string.Format("Not supported platform: {0}", Application.platform));
                }
            }
        }
    }
}
