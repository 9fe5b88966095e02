// Engine stand-in: facts about this machine.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
	public class SystemInfo {
		// A stable id: the SHA-1 of /etc/machine-id, or of the machine name where there is none.
		public static string deviceUniqueIdentifier {
			get {
				string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
			}
		}

		public static string deviceName { get { return Environment.MachineName; } }

		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}
}
