using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using SlmClient;

namespace SlmLicSummaryUtil
{
	public partial class SlmLicenseDecoder : ISlmLicenseDecoder, IDisposable
	{
		public SlmLicenseDecoder()
		{
		}

		/// <summary>
		/// Decodes the line into licInfo. On failure only LicenseLine and ErrorMsg are set.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetLicInfo(string licenseLine, ref LicenseSummaryInfo licInfo)
		{
			SlmLicense license;
			DateTime dateTime = DateTime.MinValue;
			int status;
			licInfo.LicenseLine = licenseLine;
			status = Slm.Decode(licenseLine, out license);
			if (status != Slm.Ok)
			{
				licInfo.ErrorMsg = "Cannot decode the license line (status " + status + ").";
				LogDb(licInfo.ErrorMsg);
				return false;
			}
			licInfo.FeatureName = license.Feature;
			licInfo.FeatureVersion = license.Version;
			licInfo.VendorInfoRawString = license.Vendor;
			licInfo.SystemName = GetSystemNameFromVendorInfo(license.Vendor);
			licInfo.CompanyName = GetCompanyNameFromVendorInfo(license.Vendor);
			licInfo.SystemCount = GetSystemCountFromVendorInfo(license.Vendor);
			licInfo.LockCriteria = license.Criteria;
			licInfo.LockCode = license.LockCode;
			licInfo.NumTotalLicenses = license.Licenses;
			licInfo.IsStandAlone = license.StandAlone;
			licInfo.IsRedundant = license.Redundant;
			licInfo.IsMajorityRule = license.Majority;
			licInfo.IsCommuter = license.Commuter;
			licInfo.NetworkShareLimit = license.ShareLimit;
			licInfo.TimeOutValue = license.TimeOut;
			licInfo.TokenValue = license.Tokens;
			licInfo.DateBorn = GetDateTime(license.BornYear, license.BornMonth, license.BornDay, ref dateTime) ? dateTime : DateTime.MinValue;
			licInfo.DateExp = GetDateTime(license.ExpYear, license.ExpMonth, license.ExpDay, ref dateTime) ? dateTime : DateTime.MinValue;
			return true;
		}

		/// <summary>
		/// Appends this machine's lock code for the criteria and returns 0, or returns a nonzero
		/// status and appends nothing.
		/// </summary>
		public virtual int GetLockCode(int lockCriteria, StringBuilder sbLockCode)
		{
			string lockCode;
			int status = Slm.LockCode(lockCriteria, out lockCode);
			if (status == Slm.Ok)
			{
				sbLockCode.Append(lockCode);
			}
			return status;
		}

		public virtual int InitStandaloneLicInfo(string licenseLine)
		{
			return Slm.AddStandalone(licenseLine);
		}

		/// <summary>
		/// Returns this machine's lock codes for the custom lock criteria 0x100 and 0x400, or an
		/// empty list and a message in error when the machine has no custom lock value.
		/// </summary>
		public virtual List<string> GetCustomLockInfo(StringBuilder error)
		{
			List<string> lockCodes = new List<string>();
			foreach (int lockCriteria in new int[2] { 0x100, 0x400 })
			{
				StringBuilder sbLockCode = new StringBuilder();
				int status = GetLockCode(lockCriteria, sbLockCode);
				if (status != Slm.Ok)
				{
					error.Append("No custom lock value on this machine (status " + status + ").");
					return new List<string>();
				}
				lockCodes.Add(sbLockCode.ToString());
			}
			return lockCodes;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetClientVersion(StringBuilder version, StringBuilder error)
		{
			version.Append(Slm.ClientVersion());
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetServerVersion(string server, ref Version version, StringBuilder error)
		{
			string serverVersion;
			int status = Slm.ServerVersion(server, out serverVersion);
			if (status != Slm.Ok)
			{
				error.Append("License server " + server + " did not give its version (status " + status + ").");
				return false;
			}
			version = Version.Parse(serverVersion);
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool IsLocalMachineVM()
		{
			return Slm.IsVirtualMachine();
		}

		public virtual string GetLockCriteriaDescription(string lockCriteria)
		{
			// Convert.ToInt32 returns 0 for null and throws FormatException for non-numeric text.
			int criteria = Convert.ToInt32(lockCriteria);
			// Order matters because only the first set bit is named. 0x100 and 0x400 take
			// precedence over all other bits, so 0x104 gives "Custom Lock", not "Disk ID".
			if ((criteria & 0x100) != 0)
			{
				return "Custom Lock";
			}
			if ((criteria & 0x400) != 0)
			{
				return "Custom Lock";
			}
			if ((criteria & 1) != 0)
			{
				return "ID PROM";
			}
			if ((criteria & 2) != 0)
			{
				return "IP Address";
			}
			if ((criteria & 4) != 0)
			{
				return "Disk ID";
			}
			if ((criteria & 8) != 0)
			{
				return "Hostname";
			}
			if ((criteria & 0x10) != 0)
			{
				return "Ethernet";
			}
			if ((criteria & 0x20) != 0)
			{
				return "NW IPX";
			}
			if ((criteria & 0x40) != 0)
			{
				return "NW Serial";
			}
			if ((criteria & 0x80) != 0)
			{
				return "Portable Server";
			}
			if ((criteria & 0x200) != 0)
			{
				return "CPU";
			}
			if ((criteria & 0x800) != 0)
			{
				return "Hard Disk Serial";
			}
			// Reached when none of the tested bits is set, including for 0.
			return "";
		}

		/// <summary>
		/// Returns up to 30 characters that end just before the last '.' followed by a digit, with
		/// leading '0's trimmed. Example: "0042Lab.7Co" gives "42Lab".
		/// </summary>
		private string GetSystemNameFromVendorInfo(string vendorInfo)
		{
			int i;
			int end;
			int start;
			// Starts at Length - 2 so that i + 1 is always a valid index. A null argument throws.
			for (i = vendorInfo.Length - 2; i >= 0; i--)
			{
				if (vendorInfo.Substring(i, 1) == "." && int.TryParse(vendorInfo.Substring(i + 1, 1), out _))
				{
					break;
				}
			}
			if (i < 0)
			{
				return string.Empty;
			}
			end = i - 1;
			if (end < 0)
			{
				return string.Empty;
			}
			// Caps the result at 30 characters, indices end-29 through end.
			start = ((end >= 29) ? (end - 29) : 0);
			vendorInfo = vendorInfo.Substring(start, end - start + 1);
			if (!string.IsNullOrWhiteSpace(vendorInfo))
			{
				vendorInfo = vendorInfo.TrimStart('0');
			}
			if (string.IsNullOrWhiteSpace(vendorInfo))
			{
				return string.Empty;
			}
			return vendorInfo;
		}

		/// <summary>
		/// Takes the text after the last '.', then drops its leading digits. Example: "0042Lab.7Co"
		/// gives "7Co", then "Co". With no '.', the result is empty.
		/// </summary>
		private string GetCompanyNameFromVendorInfo(string vendorInfo)
		{
			string companyName = "";
			int i;
			int j;
			for (i = vendorInfo.Length - 2; i >= 0 && vendorInfo.Substring(i, 1) != "."; i--)
			{
			}
			if (i >= 0)
			{
				companyName = vendorInfo.Substring(i + 1);
			}
			for (j = 0; j < companyName.Length && int.TryParse(companyName.Substring(j, 1), out _); j++)
			{
			}
			// If the tail is all digits, j equals Length and the digits are kept, so only the '0'
			// trim below applies.
			if (j < companyName.Length)
			{
				companyName = companyName.Substring(j);
			}
			if (!string.IsNullOrWhiteSpace(companyName))
			{
				companyName = companyName.TrimStart('0');
			}
			if (string.IsNullOrWhiteSpace(companyName))
			{
				return string.Empty;
			}
			return companyName;
		}

		/// <summary>
		/// Returns the digits that follow the last '.' as a boxed int, or null when there are none.
		/// Example: "0042Lab.7Co" gives 7.
		/// </summary>
		private ValueType GetSystemCountFromVendorInfo(string vendorInfo)
		{
			int i = vendorInfo.LastIndexOf('.');
			int j;
			if (i < 0)
			{
				return null;
			}
			for (j = i + 1; j < vendorInfo.Length && char.IsAsciiDigit(vendorInfo[j]); j++)
			{
			}
			if (int.TryParse(vendorInfo.Substring(i + 1, j - i - 1), out int result))
			{
				return result;
			}
			return null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool GetDateTime(int year, int month, int day, ref DateTime dateTime)
		{
			if (year >= 1998 && year <= 32767)
			{
				int calendarMonth = month + 1;
				int daysInMonth;
				if (calendarMonth >= 1 && calendarMonth <= 12)
				{
					switch (calendarMonth)
					{
					default:
						daysInMonth = 31;
						break;
					case 2:
						// February is always 28 days, so day 29 in a leap year is clamped to the
						// 28th.
						daysInMonth = 28;
						break;
					case 4:
					case 6:
					case 9:
					case 11:
						daysInMonth = 30;
						break;
					}
					if (day < 1)
					{
						return false;
					}
					// Days past the end of the month are clamped to its last day rather than
					// rejected. Example: day 31 with month 3 gives April 30.
					day = ((day <= daysInMonth) ? day : daysInMonth);
					dateTime = new DateTime(year, calendarMonth, day, 0, 0, 0, DateTimeKind.Unspecified);
					return true;
				}
				return false;
			}
			return false;
		}

		private void LogDb(string msg)
		{
		}

		/// <summary>
		/// Holds no resources. It exists so that subclasses can override it.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
