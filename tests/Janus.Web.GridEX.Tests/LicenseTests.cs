using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// A user whose trial began long ago: the trial record in the registry is that of an old trial, then the grid's
	// licence is asked for as the designer and the run time ask for it. The licence context is the process's own, and a
	// grid made at run time locks it while it asks for its licence: it runs beside no test that makes a grid.
	[Collection("Site")]
	public class LicenseTests
	{
		class DesignContext : DesigntimeLicenseContext
		{
		}

		class RunContext : LicenseContext
		{
		}

		// The record (36 characters) holds the install date and the date of the last use at these positions, each
		// digit of yyyyMMdd shifted by 99 and 109, the number of uses at 10 and 23 (shifted by 102) and the trial's
		// state at 30 (119 while it runs), as the provider writes it.
		static readonly int[] InstallDatePositions = { 12, 25, 3, 8, 33, 11, 28, 5 };
		static readonly int[] LastUsePositions = { 34, 22, 6, 4, 15, 29, 19, 16 };

		static string Record(DateTime installed, int uses)
		{
			char[] chars = new string((char)102, 36).ToCharArray();
			string installDigits = installed.ToString("yyyyMMdd"), lastUseDigits = DateTime.Today.AddDays(-1).ToString("yyyyMMdd");
			for (int i = 0; i < 8; i++)
			{
				chars[InstallDatePositions[i]] = (char)(installDigits[i] - '0' + 99);
				chars[LastUsePositions[i]] = (char)(lastUseDigits[i] - '0' + 109);
			}
			chars[10] = (char)(uses / 10 + 102);
			chars[23] = (char)(uses % 10 + 102);
			chars[30] = (char)119;
			return new string(chars);
		}

		// The licence for a grid, asked for with the grid as the instance, as its constructor asks (asked for the
		// type alone, the licence manager goes on to the base types and gives no licence back).
		static License Validate(LicenseContext context, GridEX grid)
		{
			LicenseContext old = LicenseManager.CurrentContext;
			LicenseManager.CurrentContext = context;
			try
			{
				return LicenseManager.Validate(typeof(GridEX), grid);
			}
			finally
			{
				LicenseManager.CurrentContext = old;
			}
		}

		[Fact]
		public void ExpiredTrialIsRefusedAtDesignTimeAndFlaggedAtRunTime()
		{
			GridEX grid = new GridEX();
			string[] before = Registry.ClassesRoot.GetSubKeyNames();
			// The first design-time use starts the trial and writes its record.
			Assert.NotNull(Validate(new DesignContext(), grid));
			string recordKey = Registry.ClassesRoot.GetSubKeyNames().Except(before).Single();
			try
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(recordKey, true))
					key.SetValue(null, Record(DateTime.Today.AddDays(-60), 5));

				Assert.Throws<LicenseException>(() => Validate(new DesignContext(), grid));

				License runtime = Validate(new RunContext(), grid);
				Assert.True((bool)runtime.GetType().GetField("bValidated").GetValue(runtime));
				Assert.False(string.IsNullOrEmpty((string)runtime.GetType().GetField("oTimebomb").GetValue(runtime)));
			}
			finally
			{
				Registry.ClassesRoot.DeleteSubKeyTree(recordKey, false);
			}
		}
	}
}
