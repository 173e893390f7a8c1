/*
 * Development login channel that needs no SDK: it always reports itself initialized, offers no
 * user center or logout, and logs in with the device identifier.
 */
using Brivabex.App;
using Dvm;
using System;
using UnityEngine;

namespace Brivabex.Platforms
{
	class DevChannel:DisposableObject, IChannel
	{
		public DevChannel()
		{
		}

        public Action<string, string> OnLogin { get; set; }

		public void Login()
		{
			string uid = SystemInfo.deviceUniqueIdentifier;
			// OnLogin is called without a null check, so it must be set before Login; it gets the
			// id plus the configured postfix, then the bare id.
			OnLogin(uid + AppRuntime.ClientConfig.DevChannelUidPostfix, uid);
		}

        public bool HasUserCenter()
	    {
	        return false;
	    }

		public void UserCenter()
		{
			throw new NotSupportedException ("No UserCenter supported");
		}

        public bool HasLogout()
        {
            return false;
        }

        public void Logout()
        {
            throw new NotSupportedException("No Logout");
        }

        public string Id{get{return "Development";}}

        public bool InitializationCompleted{get{return true;}}
	}
}
