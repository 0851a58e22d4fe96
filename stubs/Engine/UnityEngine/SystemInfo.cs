// Stand-in for UnityEngine.SystemInfo (Unity engine is not available here).
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string id;

		// Stable for this machine and user: a SHA-1 of their names, in hex as Unity gives it.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
					id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
				return id;
			}
		}

		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}
}
