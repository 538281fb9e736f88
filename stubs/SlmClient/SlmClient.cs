// Stand-in for the SLM license manager's client library, which can't be had here. It reads its
// own plain license line format (see README.md), keeps standalone licenses in memory, computes
// this machine's lock codes, and stands in for a license server that always refuses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace SlmClient
{
	/// <summary>
	/// One decoded license line. Months count from 0; an absent date leaves its three fields 0.
	/// </summary>
	public class SlmLicense
	{
		public string Feature = "";
		public string Version = "";
		public string Vendor = "";
		public string LockCode = "";
		public int BornYear, BornMonth, BornDay;
		public int ExpYear, ExpMonth, ExpDay;
		public int Criteria, Licenses, ShareLimit, TimeOut, Tokens;
		public bool StandAlone, Redundant, Majority, Commuter;
	}

	public static class Slm
	{
		public const int Ok = 0;
		public const int BadLine = 1;
		public const int NoLockValue = 2;
		public const int ServerRefused = 3;

		private static readonly List<SlmLicense> standalone = new List<SlmLicense>();

		public static int Decode(string line, out SlmLicense license)
		{
			license = new SlmLicense();
			foreach (string field in (line ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = field.IndexOf('=');
				if (eq < 0 || !Set(license, field.Substring(0, eq).Trim(), field.Substring(eq + 1).Trim()))
				{
					return BadLine;
				}
			}
			return license.Feature.Length == 0 ? BadLine : Ok;
		}

		public static int AddStandalone(string line)
		{
			int status = Decode(line, out SlmLicense license);
			if (status == Ok)
			{
				lock (standalone)
				{
					standalone.Add(license);
				}
			}
			return status;
		}

		/// <summary>
		/// The code is the criteria in hex, '-', then the first 8 hex digits of the SHA-1 of this
		/// machine's values for the bits that are set, joined by '|'.
		/// </summary>
		public static int LockCode(int criteria, out string code)
		{
			NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && Ipv4(n) != null);
			string custom = Environment.GetEnvironmentVariable("SLM_CUSTOM_LOCK");
			string[] values = new string[5]
			{
				(criteria & 0x2) != 0 && nic != null ? Ipv4(nic).ToString() : null,
				(criteria & 0x8) != 0 ? Environment.MachineName : null,
				(criteria & 0x10) != 0 && nic != null ? nic.GetPhysicalAddress().ToString() : null,
				(criteria & 0x100) != 0 ? custom : null,
				(criteria & 0x400) != 0 ? custom : null
			};
			values = values.Where(v => !string.IsNullOrEmpty(v)).ToArray();
			code = "";
			if (values.Length == 0)
			{
				return NoLockValue;
			}
			byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(string.Join("|", values)));
			code = criteria.ToString("X") + "-" + Convert.ToHexString(hash, 0, 4);
			return Ok;
		}

		public static string ClientVersion()
		{
			return typeof(Slm).Assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// Stands in for a license server, so it always refuses.
		/// </summary>
		public static int ServerVersion(string server, out string version)
		{
			version = "";
			return ServerRefused;
		}

		public static bool IsVirtualMachine()
		{
			return Read("/proc/cpuinfo").Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Contains("hypervisor") || Read("/proc/device-tree/compatible").Contains("virt");
		}

		private static System.Net.IPAddress Ipv4(NetworkInterface nic)
		{
			return nic.GetIPProperties().UnicastAddresses.Select(a => a.Address).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
		}

		private static string Read(string path)
		{
			try
			{
				return File.ReadAllText(path);
			}
			catch (Exception)
			{
				return "";
			}
		}

		private static bool Set(SlmLicense l, string key, string value)
		{
			switch (key)
			{
			case "feature":
				l.Feature = value;
				return true;
			case "version":
				l.Version = value;
				return true;
			case "vendor":
				l.Vendor = value;
				return true;
			case "lockcode":
				l.LockCode = value;
				return true;
			case "born":
				return Date(value, out l.BornYear, out l.BornMonth, out l.BornDay);
			case "expires":
				return Date(value, out l.ExpYear, out l.ExpMonth, out l.ExpDay);
			case "criteria":
				return Number(value, out l.Criteria);
			case "licenses":
				return Number(value, out l.Licenses);
			case "sharelimit":
				return Number(value, out l.ShareLimit);
			case "timeout":
				return Number(value, out l.TimeOut);
			case "tokens":
				return Number(value, out l.Tokens);
			case "standalone":
				return Flag(value, out l.StandAlone);
			case "redundant":
				return Flag(value, out l.Redundant);
			case "majority":
				return Flag(value, out l.Majority);
			case "commuter":
				return Flag(value, out l.Commuter);
			default:
				return false;
			}
		}

		private static bool Number(string value, out int number)
		{
			return int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out number);
		}

		private static bool Flag(string value, out bool flag)
		{
			flag = value == "1";
			return flag || value == "0";
		}

		/// <summary>
		/// Reads YYYY-MM-DD without checking the day against the month, and gives the month from 0.
		/// </summary>
		private static bool Date(string value, out int year, out int month, out int day)
		{
			string[] parts = value.Split('-');
			year = month = day = 0;
			if (parts.Length != 3 || !Number(parts[0], out year) || !Number(parts[1], out month) || !Number(parts[2], out day))
			{
				return false;
			}
			month--;
			return true;
		}
	}
}
