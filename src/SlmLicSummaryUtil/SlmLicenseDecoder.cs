using System;
using System.Runtime.InteropServices;

namespace SlmLicSummaryUtil
{
	public partial class SlmLicenseDecoder : ISlmLicenseDecoder, IDisposable
	{
		public SlmLicenseDecoder()
		{
		}

		public virtual string GetLockCriteriaDescription(string lockCriteria)
		{
			// Convert.ToInt32 returns 0 for null and throws FormatException for non-numeric text.
			int lockCriteria2 = Convert.ToInt32(lockCriteria);
			// Order matters because only the first set bit is named. 0x100 and 0x400 take
			// precedence over all other bits, so 0x104 gives "Custom Lock", not "Disk ID".
			if ((lockCriteria2 & 0x100) != 0)
			{
				return "Custom Lock";
			}
			if ((lockCriteria2 & 0x400) != 0)
			{
				return "Custom Lock";
			}
			if ((lockCriteria2 & 1) != 0)
			{
				return "ID PROM";
			}
			if ((lockCriteria2 & 2) != 0)
			{
				return "IP Address";
			}
			if ((lockCriteria2 & 4) != 0)
			{
				return "Disk ID";
			}
			if ((lockCriteria2 & 8) != 0)
			{
				return "Hostname";
			}
			if ((lockCriteria2 & 0x10) != 0)
			{
				return "Ethernet";
			}
			if ((lockCriteria2 & 0x20) != 0)
			{
				return "NW IPX";
			}
			if ((lockCriteria2 & 0x40) != 0)
			{
				return "NW Serial";
			}
			if ((lockCriteria2 & 0x80) != 0)
			{
				return "Portable Server";
			}
			if ((lockCriteria2 & 0x200) != 0)
			{
				return "CPU";
			}
			if ((lockCriteria2 & 0x800) != 0)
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
			int num;
			int num2;
			char[] array;
			// Starts at Length - 2 so that i + 1 is always a valid index. A null argument throws.
			for (i = vendorInfo.Length - 2; i >= 0; i--)
			{
				if (vendorInfo.Substring(i, 1) == "." && int.TryParse(vendorInfo.Substring(i + 1, 1), out int result))
				{
					break;
				}
			}
			if (i < 0)
			{
				return string.Empty;
			}
			num = i - 1;
			if (num < 0)
			{
				return string.Empty;
			}
			// Caps the result at 30 characters, indices num-29 through num.
			num2 = ((num >= 29) ? (num - 29) : 0);
			vendorInfo = vendorInfo.Substring(num2, num - num2 + 1);
			if (!string.IsNullOrWhiteSpace(vendorInfo))
			{
				array = new char[1] { '0' };
				vendorInfo = vendorInfo.TrimStart(array);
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
			string text = "";
			int i;
			int j;
			char[] array;
			for (i = vendorInfo.Length - 2; i >= 0 && vendorInfo.Substring(i, 1) != "."; i--)
			{
			}
			if (i >= 0)
			{
				text = vendorInfo.Substring(i + 1);
			}
			for (j = 0; j < text.Length && int.TryParse(text.Substring(j, 1), out var _); j++)
			{
			}
			// If the tail is all digits, j equals Length and the digits are kept, so only the '0'
			// trim below applies.
			if (j < text.Length)
			{
				text = text.Substring(j);
			}
			if (!string.IsNullOrWhiteSpace(text))
			{
				array = new char[1] { '0' };
				text = text.TrimStart(array);
			}
			if (string.IsNullOrWhiteSpace(text))
			{
				return string.Empty;
			}
			return text;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool GetDateTime(int year, int month, int day, ref DateTime dateTime)
		{
			if (year >= 1998 && year <= 32767)
			{
				int num = month + 1;
				int num2;
				if (num >= 1 && num <= 12)
				{
					switch (num)
					{
					default:
						num2 = 31;
						break;
					case 2:
						// February is always 28 days, so day 29 in a leap year is clamped to the
						// 28th.
						num2 = 28;
						break;
					case 4:
					case 6:
					case 9:
					case 11:
						num2 = 30;
						break;
					}
					if (day < 1)
					{
						return false;
					}
					// Days past the end of the month are clamped to its last day rather than
					// rejected. Example: day 31 with month 3 gives April 30.
					day = ((day <= num2) ? day : num2);
					DateTime value = new DateTime(year, num, day, 0, 0, 0, DateTimeKind.Unspecified);
					dateTime = value;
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
