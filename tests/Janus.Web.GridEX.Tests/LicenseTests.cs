using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// A user whose trial began long ago: the provider's trial record in the registry is aged, then the grid's
	// licence is asked for as the designer and the run time ask for it.
	public class LicenseTests
	{
		class DesignContext : DesigntimeLicenseContext
		{
		}

		class RunContext : LicenseContext
		{
		}

		// The record's install date is written at these positions, each digit of yyyyMMdd shifted by 99.
		static readonly int[] InstallDatePositions = { 12, 25, 3, 8, 33, 11, 28, 5 };

		static string Age(string record, DateTime installed)
		{
			char[] chars = record.ToCharArray();
			string digits = installed.ToString("yyyyMMdd");
			for (int i = 0; i < InstallDatePositions.Length; i++)
				chars[InstallDatePositions[i]] = (char)(digits[i] - '0' + 99);
			return new string(chars);
		}

		static License Validate(LicenseContext context)
		{
			LicenseContext old = LicenseManager.CurrentContext;
			LicenseManager.CurrentContext = context;
			try
			{
				return LicenseManager.Validate(typeof(GridEX), null);
			}
			finally
			{
				LicenseManager.CurrentContext = old;
			}
		}

		[Fact]
		public void ExpiredTrialIsRefusedAtDesignTimeAndFlaggedAtRunTime()
		{
			string[] before = Registry.ClassesRoot.GetSubKeyNames();
			// The first design-time use starts the trial and writes its record.
			Assert.NotNull(Validate(new DesignContext()));
			string recordKey = Registry.ClassesRoot.GetSubKeyNames().Except(before).Single();
			try
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(recordKey, true))
					key.SetValue(null, Age((string)key.GetValue(null), DateTime.Today.AddDays(-60)));

				Assert.Throws<LicenseException>(() => Validate(new DesignContext()));

				License runtime = Validate(new RunContext());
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
