using System;
using System.Runtime.InteropServices;

namespace SlmLicSummaryUtil
{
	/// <summary>
	/// Plain holder for one decoded license line. No setter validates its value, so any field may
	/// be null, zero or default until it is assigned.
	/// </summary>
	public class LicenseSummaryInfo : ILicenseSummaryInfo
	{
		private string _licenseLine;

		private string _lockCode;

		private int _lockCriteria;

		private string _featureName;

		private string _featureVersion;

		private string _vendorInfoRawString;

		private int _tokenValue;

		private string _systemName;

		/// <summary>
		/// Kept as a boxed ValueType rather than int, so it is null until assigned and callers must
		/// unbox to the type that was stored.
		/// </summary>
		private ValueType _systemCount;

		private string _companyName;

		private bool _isStandAlone;

		private bool _isRedundant;

		private bool _isMajorityRule;

		private bool _isCommuter;

		private int _numTotalLicenses;

		private int _networkShareLimit;

		private int _timeOutValue;

		/// <summary>
		/// Both dates stay DateTime.MinValue until set, so MinValue here means no date was
		/// assigned.
		/// </summary>
		private DateTime _dateExp;

		private DateTime _dateBorn;

		private string _errorMsg;

		public virtual string LicenseLine
		{
			get
			{
				return this._licenseLine;
			}
			set
			{
				this._licenseLine = value;
			}
		}

		public virtual string LockCode
		{
			get
			{
				return this._lockCode;
			}
			set
			{
				this._lockCode = value;
			}
		}

		public virtual string FeatureName
		{
			get
			{
				return this._featureName;
			}
			set
			{
				this._featureName = value;
			}
		}

		public virtual string FeatureVersion
		{
			get
			{
				return this._featureVersion;
			}
			set
			{
				this._featureVersion = value;
			}
		}

		public virtual string VendorInfoRawString
		{
			get
			{
				return this._vendorInfoRawString;
			}
			set
			{
				this._vendorInfoRawString = value;
			}
		}

		public virtual int TokenValue
		{
			get
			{
				return this._tokenValue;
			}
			set
			{
				this._tokenValue = value;
			}
		}

		public virtual string SystemName
		{
			get
			{
				return this._systemName;
			}
			set
			{
				this._systemName = value;
			}
		}

		/// <summary>
		/// Returns the boxed value as stored. Casting to a different value type than the one
		/// assigned throws InvalidCastException.
		/// </summary>
		public virtual ValueType SystemCount
		{
			get
			{
				return this._systemCount;
			}
			set
			{
				this._systemCount = value;
			}
		}

		public virtual string CompanyName
		{
			get
			{
				return this._companyName;
			}
			set
			{
				this._companyName = value;
			}
		}

		public virtual string ErrorMsg
		{
			get
			{
				return this._errorMsg;
			}
			set
			{
				this._errorMsg = value;
			}
		}

		public virtual int LockCriteria
		{
			get
			{
				return this._lockCriteria;
			}
			set
			{
				this._lockCriteria = value;
			}
		}

		public virtual bool IsStandAlone
		{
			// U1 marshals the bool as a single byte, matching the interface declaration. Both must
			// keep the same layout.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isStandAlone;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this._isStandAlone = value;
			}
		}

		public virtual bool IsRedundant
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isRedundant;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this._isRedundant = value;
			}
		}

		public virtual bool IsCommuter
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isCommuter;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this._isCommuter = value;
			}
		}

		public virtual bool IsMajorityRule
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isMajorityRule;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this._isMajorityRule = value;
			}
		}

		public virtual DateTime DateExp
		{
			get
			{
				return this._dateExp;
			}
			set
			{
				this._dateExp = value;
			}
		}

		public virtual DateTime DateBorn
		{
			get
			{
				return this._dateBorn;
			}
			set
			{
				this._dateBorn = value;
			}
		}

		public virtual int NetworkShareLimit
		{
			get
			{
				return this._networkShareLimit;
			}
			set
			{
				this._networkShareLimit = value;
			}
		}

		public virtual int TimeOutValue
		{
			get
			{
				return this._timeOutValue;
			}
			set
			{
				this._timeOutValue = value;
			}
		}

		public virtual int NumTotalLicenses
		{
			get
			{
				return this._numTotalLicenses;
			}
			set
			{
				this._numTotalLicenses = value;
			}
		}
	}
}
