using System;
using System.IO;
using System.Linq;
using System.Text;
using SlmLicSummaryUtil;
using Xunit;

namespace SlmLicenseExtractorTests
{
	public class SlmLicenseDecoderTests
	{
		/// <summary>
		/// The expiry 2015-02-30 is clamped to 2015-02-28. The vendor 0042Lab.7Co splits into
		/// system 42Lab, count 7 and company Co.
		/// </summary>
		private const string ExampleLine = "feature=Analyzer;version=2.1;vendor=0042Lab.7Co;born=2014-02-01;expires=2015-02-30;criteria=8;lockcode=8-1A2B3C4D;licenses=5;standalone=1";

		private readonly SlmLicenseDecoder decoder = new SlmLicenseDecoder();

		private LicenseSummaryInfo Decode(string licenseLine)
		{
			LicenseSummaryInfo licInfo = new LicenseSummaryInfo();
			// Decoding must succeed. On failure, ErrorMsg becomes the assertion message.
			Assert.True(this.decoder.GetLicInfo(licenseLine, ref licInfo), licInfo.ErrorMsg);
			return licInfo;
		}

		[Fact]
		public void GetLicInfoSummarizesTheLine()
		{
			// The optional keys are appended so that every flag and number in the summary is
			// checked.
			string licenseLine = ExampleLine + ";redundant=1;majority=1;commuter=1;sharelimit=3;timeout=600;tokens=2";
			LicenseSummaryInfo licInfo = Decode(licenseLine);
			Assert.Equal(licenseLine, licInfo.LicenseLine);
			Assert.Equal(("Analyzer", "2.1", "0042Lab.7Co", "42Lab", "Co"), (licInfo.FeatureName, licInfo.FeatureVersion, licInfo.VendorInfoRawString, licInfo.SystemName, licInfo.CompanyName));
			Assert.Equal(7, (int)licInfo.SystemCount);
			Assert.Equal(new DateTime(2014, 2, 1), licInfo.DateBorn);
			Assert.Equal(new DateTime(2015, 2, 28), licInfo.DateExp);
			Assert.Equal((8, "8-1A2B3C4D", 5, 3, 600, 2), (licInfo.LockCriteria, licInfo.LockCode, licInfo.NumTotalLicenses, licInfo.NetworkShareLimit, licInfo.TimeOutValue, licInfo.TokenValue));
			Assert.True(licInfo.IsStandAlone && licInfo.IsRedundant && licInfo.IsMajorityRule && licInfo.IsCommuter);
			Assert.Null(licInfo.ErrorMsg);
		}

		/// <summary>
		/// An unknown key, or a line without a feature, is refused with status 1. LicenseLine is
		/// still recorded and FeatureName stays null.
		/// </summary>
		[Theory]
		[InlineData("feature=Analyzer;colour=blue")]
		[InlineData("version=2.1")]
		public void GetLicInfoRefusesALineThatCannotBeDecoded(string licenseLine)
		{
			LicenseSummaryInfo licInfo = new LicenseSummaryInfo();
			Assert.False(this.decoder.GetLicInfo(licenseLine, ref licInfo));
			Assert.Equal(licenseLine, licInfo.LicenseLine);
			Assert.Contains("status 1", licInfo.ErrorMsg);
			Assert.Null(licInfo.FeatureName);
		}

		[Fact]
		public void GetLicInfoLeavesRefusedDatesAtMinValue()
		{
			// Born dates before 1998-01-01, day 0 and month 13 are refused and leave
			// DateTime.MinValue.
			Assert.Equal(DateTime.MinValue, Decode("feature=A;born=1997-12-31").DateBorn);
			Assert.Equal(new DateTime(1998, 1, 1), Decode("feature=A;born=1998-01-01").DateBorn);
			Assert.Equal(DateTime.MinValue, Decode("feature=A;born=2014-01-00").DateBorn);
			Assert.Equal(DateTime.MinValue, Decode("feature=A;born=2014-13-01").DateBorn);
			// February is always clamped to 28 days, even in a leap year.
			Assert.Equal(new DateTime(2016, 2, 28), Decode("feature=A;expires=2016-02-29").DateExp);
			// A day beyond the month's length is clamped, so April 31 becomes April 30.
			Assert.Equal(new DateTime(2014, 4, 30), Decode("feature=A;expires=2014-04-31").DateExp);
			Assert.Equal((DateTime.MinValue, DateTime.MinValue), (Decode("feature=A").DateBorn, Decode("feature=A").DateExp));
		}

		/// <summary>
		/// Without a dot, both names are empty. Otherwise the last dot splits system from company,
		/// and a company's leading digits give the count: 3Co gives count 3 and company Co.
		/// </summary>
		[Theory]
		[InlineData("", "", "", null)]
		[InlineData("0042Lab", "", "", null)]
		[InlineData("Lab.Co", "", "Co", null)]
		[InlineData("Lab.12", "Lab", "12", 12)]
		[InlineData("A.1B.0042Lab.3Co", "A.1B.0042Lab", "Co", 3)]
		public void GetLicInfoSplitsTheVendorInfo(string vendor, string systemName, string companyName, int? systemCount)
		{
			LicenseSummaryInfo licInfo = Decode("feature=A;vendor=" + vendor);
			Assert.Equal((systemName, companyName), (licInfo.SystemName, licInfo.CompanyName));
			Assert.Equal(systemCount, (int?)licInfo.SystemCount);
		}

		/// <summary>
		/// When several bits are set, the one earlier in the decoder's order wins: 1028 gives
		/// Custom Lock and 5 gives ID PROM. A value of 0 gives an empty string.
		/// </summary>
		[Theory]
		[InlineData("256", "Custom Lock")]
		[InlineData("1028", "Custom Lock")]
		[InlineData("5", "ID PROM")]
		[InlineData("20", "Disk ID")]
		[InlineData("2048", "Hard Disk Serial")]
		[InlineData("0", "")]
		public void GetLockCriteriaDescriptionNamesTheFirstBitInOrder(string lockCriteria, string description)
		{
			Assert.Equal(description, this.decoder.GetLockCriteriaDescription(lockCriteria));
		}

		[Fact]
		public void GetLockCriteriaDescriptionRefusesNonNumericText()
		{
			Assert.Throws<FormatException>(() => this.decoder.GetLockCriteriaDescription("Hostname"));
		}

		[Fact]
		public void GetLockCodeGivesThisMachinesCodeOrNothing()
		{
			StringBuilder first = new StringBuilder();
			StringBuilder second = new StringBuilder();
			// Criteria 8 yields "8-" plus eight hex digits, the same on every call. Criteria 1
			// fails and leaves the builder as it was.
			Assert.Equal(0, this.decoder.GetLockCode(8, first));
			Assert.Equal(0, this.decoder.GetLockCode(8, second));
			Assert.Matches("^8-[0-9A-F]{8}$", first.ToString());
			Assert.Equal(first.ToString(), second.ToString());
			StringBuilder none = new StringBuilder("kept");
			Assert.NotEqual(0, this.decoder.GetLockCode(1, none));
			Assert.Equal("kept", none.ToString());
		}

		[Fact]
		public void GetCustomLockInfoGivesBothCustomCodesOrAnError()
		{
			StringBuilder error = new StringBuilder();
			try
			{
				// Custom codes exist only while SLM_CUSTOM_LOCK is set. Two codes come back,
				// starting 100- and 400-.
				Environment.SetEnvironmentVariable("SLM_CUSTOM_LOCK", "bench-7");
				Assert.Equal(new[] { "100-", "400-" }, this.decoder.GetCustomLockInfo(error).Select(c => c.Substring(0, 4)));
				Assert.Equal("", error.ToString());
				Environment.SetEnvironmentVariable("SLM_CUSTOM_LOCK", null);
				Assert.Empty(this.decoder.GetCustomLockInfo(error));
				Assert.Contains("custom lock", error.ToString());
			}
			finally
			{
				// The variable is cleared even on failure, so other tests in the process do not
				// see it.
				Environment.SetEnvironmentVariable("SLM_CUSTOM_LOCK", null);
			}
		}

		[Fact]
		public void InitStandaloneLicInfoReturnsTheDecodeStatus()
		{
			Assert.Equal(0, this.decoder.InitStandaloneLicInfo(ExampleLine));
			Assert.NotEqual(0, this.decoder.InitStandaloneLicInfo("version=2.1"));
		}

		[Fact]
		public void GetClientVersionGivesAVersion()
		{
			StringBuilder version = new StringBuilder();
			Assert.True(this.decoder.GetClientVersion(version, new StringBuilder()));
			Assert.True(Version.TryParse(version.ToString(), out _));
		}

		[Fact]
		public void GetServerVersionReportsTheRefusal()
		{
			Version version = new Version(1, 0);
			StringBuilder error = new StringBuilder();
			// A refused server query leaves the version untouched and names the host in the error.
			Assert.False(this.decoder.GetServerVersion("license-host", ref version, error));
			Assert.Equal(new Version(1, 0), version);
			Assert.Contains("license-host", error.ToString());
		}

		[Fact]
		public void IsLocalMachineVMFollowsWhatTheSystemReports()
		{
			// A machine counts as virtual when /proc/cpuinfo lists hypervisor or the device-tree
			// compatible string contains virt. It is not virtual when neither file exists.
			bool hypervisor = File.Exists("/proc/cpuinfo") && File.ReadAllText("/proc/cpuinfo").Split().Contains("hypervisor");
			bool virtBoard = File.Exists("/proc/device-tree/compatible") && File.ReadAllText("/proc/device-tree/compatible").Contains("virt");
			Assert.Equal(hypervisor || virtBoard, this.decoder.IsLocalMachineVM());
		}
	}
}
