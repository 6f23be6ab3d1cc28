// Licence provider of the Schedule control, written from its callers (Schedule.ValidateLicense and
// GetLicense). No key scheme of the product is known here, so it grants no licence: the check stays in force.
using System;
using System.ComponentModel;

namespace Janus.Windows.Schedule
{
	internal class ScheduleLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Refuses every request: LicenseManager.Validate then throws a LicenseException.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (allowExceptions)
				throw new LicenseException(type, instance);
			return null;
		}

		/// <summary>
		/// The licence object that LicenseManager.Validate returns for the control; this provider never makes one.
		/// </summary>
		internal class bf : License
		{
			private bg info;

			public override string LicenseKey
			{
				get { return null; }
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
