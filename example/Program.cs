using System;
using System.Text;
using SlmLicSummaryUtil;

namespace Example
{
	/// <summary>
	/// Prints the client version, whether this machine is virtual, and the summary of each license
	/// line given as an argument.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			// The using block disposes the decoder only after every argument line is handled.
			using (SlmLicenseDecoder decoder = new SlmLicenseDecoder())
			{
				StringBuilder version = new StringBuilder();
				StringBuilder error = new StringBuilder();
				decoder.GetClientVersion(version, error);
				Console.WriteLine("Client version: " + version);
				Console.WriteLine("Virtual machine: " + (decoder.IsLocalMachineVM() ? "yes" : "no"));
				foreach (string licenseLine in args)
				{
					// A new summary per line keeps a refused line from showing fields left over
					// from an earlier one.
					LicenseSummaryInfo licInfo = new LicenseSummaryInfo();
					Console.WriteLine();
					Console.WriteLine("License line: " + licenseLine);
					if (!decoder.GetLicInfo(licenseLine, ref licInfo))
					{
						Console.WriteLine("  Error: " + licInfo.ErrorMsg);
						continue;
					}
					StringBuilder machineLockCode = new StringBuilder();
					// A nonzero status leaves machineLockCode unchanged, so it is only printed
					// when status is 0.
					int status = decoder.GetLockCode(licInfo.LockCriteria, machineLockCode);
					Console.WriteLine("  Feature: " + licInfo.FeatureName + " " + licInfo.FeatureVersion);
					Console.WriteLine("  System name: " + licInfo.SystemName);
					Console.WriteLine("  Company name: " + licInfo.CompanyName);
					Console.WriteLine("  System count: " + (licInfo.SystemCount?.ToString() ?? "none"));
					Console.WriteLine("  Born: " + FormatDate(licInfo.DateBorn));
					Console.WriteLine("  Expires: " + FormatDate(licInfo.DateExp));
					Console.WriteLine("  Licenses: " + licInfo.NumTotalLicenses);
					Console.WriteLine("  Kind: " + (licInfo.IsStandAlone ? "standalone" : "network"));
					// The description takes numeric text, so the integer criteria is passed
					// through ToString.
					Console.WriteLine("  Lock criteria: " + licInfo.LockCriteria + " (" + decoder.GetLockCriteriaDescription(licInfo.LockCriteria.ToString()) + ")");
					Console.WriteLine("  Lock code: " + licInfo.LockCode);
					Console.WriteLine("  This machine's lock code: " + (status == 0 ? machineLockCode.ToString() : "none (status " + status + ")"));
				}
			}
		}

		private static string FormatDate(DateTime date)
		{
			// DateTime.MinValue marks a date that was absent or refused by the decoder.
			return date == DateTime.MinValue ? "none" : date.ToString("yyyy-MM-dd");
		}
	}
}
