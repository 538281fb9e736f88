using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace SlmLicSummaryUtil
{
	/// <summary>
	/// Public decoding contract. Every bool result is marshalled as one byte.
	/// </summary>
	public interface ISlmLicenseDecoder
	{
		[return: MarshalAs(UnmanagedType.U1)]
		bool GetLicInfo(string licenseLine, ref LicenseSummaryInfo licInfo);

		int GetLockCode(int lockCriteria, StringBuilder sbLockCode);

		int InitStandaloneLicInfo(string licenseLine);

		List<string> GetCustomLockInfo(StringBuilder error);

		[return: MarshalAs(UnmanagedType.U1)]
		bool GetClientVersion(StringBuilder version, StringBuilder error);

		[return: MarshalAs(UnmanagedType.U1)]
		bool GetServerVersion(string server, ref Version version, StringBuilder error);

		[return: MarshalAs(UnmanagedType.U1)]
		bool IsLocalMachineVM();

		/// <summary>
		/// Takes the criteria as numeric text and returns a name for only one bit, or an empty
		/// string when no known bit is set.
		/// </summary>
		string GetLockCriteriaDescription(string lockCriteria);
	}
}
