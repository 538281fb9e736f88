using System;
using System.Runtime.InteropServices;

namespace SlmLicSummaryUtil
{
	/// <summary>
	/// Internal contract that covers only part of LicenseSummaryInfo. SystemCount, CompanyName,
	/// FeatureVersion, the server flags and the limits are reachable only through the class.
	/// </summary>
	internal interface ILicenseSummaryInfo
	{
		string LicenseLine
		{
			get;
			set;
		}

		string LockCode
		{
			get;
			set;
		}

		int LockCriteria
		{
			get;
			set;
		}

		string FeatureName
		{
			get;
			set;
		}

		/// <summary>
		/// The U1 marshalling must match the implementing class so the bool is passed as one byte.
		/// </summary>
		bool IsStandAlone
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
			[param: MarshalAs(UnmanagedType.U1)]
			set;
		}

		DateTime DateExp
		{
			get;
			set;
		}

		DateTime DateBorn
		{
			get;
			set;
		}

		string VendorInfoRawString
		{
			get;
			set;
		}

		int TokenValue
		{
			get;
			set;
		}

		string SystemName
		{
			get;
			set;
		}

		int NumTotalLicenses
		{
			get;
			set;
		}

		string ErrorMsg
		{
			get;
			set;
		}
	}
}
