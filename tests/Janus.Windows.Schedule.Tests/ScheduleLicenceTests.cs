using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Janus.Windows.Schedule.Tests
{
	public class ScheduleLicenceTests
	{
		// The trial record of the current user, under the key and value names the licence provider reads
		// (hidden strings, passed through unchanged by the assembly's decoder stand-in).
		private const string TrialKey = "ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᓀᓒᓗᒯᓘᓛᓖᓜᒉᓟᒝᓅ";
		private const string TrialValue = "ᒠᒫᒟᒫᒛᒟᒚᒪᒖᒮᒠᒝᒞᒖᒝᒞᒙᒠᒖᒫᒪᒪᒠᒖᒠᒙᒙᒙᒞᒫᒟᒡᒢᒡᒛᒙ";

		// A 36-character record as an old trial leaves it: the start date, the date of the last use and the
		// day count at their places, and the expired mark at offset 30.
		private static string ExpiredRecord(DateTime start, DateTime lastUse)
		{
			char[] record = new string('a', 36).ToCharArray();
			int[] startPlaces = { 12, 25, 3, 8, 33, 11, 28, 5 };
			int[] lastUsePlaces = { 34, 22, 6, 4, 15, 29, 19, 16 };
			string startDigits = start.ToString("yyyyMMdd");
			string lastUseDigits = lastUse.ToString("yyyyMMdd");
			for (int i = 0; i < 8; i++)
			{
				record[startPlaces[i]] = (char)(startDigits[i] - '0' + 99);
				record[lastUsePlaces[i]] = (char)(lastUseDigits[i] - '0' + 109);
			}
			record[10] = (char)(4 + 102);
			record[23] = (char)(5 + 102);
			record[30] = 'm';
			return new string(record);
		}

		private static void CreateAtDesignTime()
		{
			LicenseManager.CurrentContext = new DesigntimeLicenseContext();
			try
			{
				new Schedule();
			}
			catch (Exception e)
			{
				AppDomain.CurrentDomain.SetData("thrown", e.GetType().FullName);
			}
		}

		[Fact]
		public void AnExpiredTrialIsRefusedAtDesignTime()
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(TrialKey);
			object before = key.GetValue(TrialValue);
			key.SetValue(TrialValue, ExpiredRecord(DateTime.Today.AddDays(-60), DateTime.Today.AddDays(-20)));
			// written out now: Mono saves a changed key a few seconds later, after the new domain has read it
			key.Flush();
			LicenseContext context = LicenseManager.CurrentContext;
			LicenseManager.CurrentContext = new DesigntimeLicenseContext();
			try
			{
				// A schedule validated at run time earlier in the process is not checked again, so the
				// design-time check runs in a fresh application domain.
				AppDomain domain = AppDomain.CreateDomain("licence", null, AppDomain.CurrentDomain.SetupInformation);
				try
				{
					domain.DoCallBack(CreateAtDesignTime);
					Assert.Equal(typeof(LicenseException).FullName, domain.GetData("thrown"));
				}
				finally
				{
					AppDomain.Unload(domain);
				}
			}
			finally
			{
				LicenseManager.CurrentContext = context;
				// the provider may have removed the key while checking, so the record is put back through a new handle
				key.Close();
				key = Registry.CurrentUser.CreateSubKey(TrialKey);
				if (before == null)
					key.DeleteValue(TrialValue, false);
				else
					key.SetValue(TrialValue, before);
				key.Close();
			}
		}
	}
}
