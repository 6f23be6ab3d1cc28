// Licence provider of the Schedule control, written from its callers (Schedule.ValidateLicense and
// GetLicense) and the sibling providers: no key scheme is known here, so it never grants a full licence;
// every request gets a trial licence, and at run time the trial notice is shown once per process.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	internal class ScheduleLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Types whose trial notice was already shown, so each is shown once.
		/// </summary>
		private static System.Collections.ArrayList trialWarnings;

		/// <summary>
		/// Shows the trial notice for a type in a modal window that stays open until the user closes it.
		/// </summary>
		internal static void ShowTrialWarning(Type type)
		{
			if (trialWarnings == null)
				trialWarnings = new System.Collections.ArrayList();
			else if (trialWarnings.Contains(type))
				return;
			trialWarnings.Add(type);
			MessageBox.Show("This application uses a trial copy of the " + type.Name + " control.");
		}

		/// <summary>
		/// Hands out a trial licence; at run time the trial notice is shown first.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			bf license = new bf(new bg());
			if (context.UsageMode == LicenseUsageMode.Runtime)
				ShowTrialWarning(type);
			return license;
		}

		/// <summary>
		/// The licence object that LicenseManager.Validate returns for the control; this provider makes only trial ones.
		/// </summary>
		internal class bf : License
		{
			private bg info;

			internal bf(bg info)
			{
				this.info = info;
			}

			/// <summary>
			/// A trial licence carries no key.
			/// </summary>
			public override string LicenseKey
			{
				get { return string.Empty; }
			}

			internal bg a()
			{
				return this.info;
			}

			public override void Dispose()
			{
			}
		}

		/// <summary>
		/// What the licence holds, as Schedule.GetLicense hands it on.
		/// </summary>
		internal class bg
		{
		}
	}
}
