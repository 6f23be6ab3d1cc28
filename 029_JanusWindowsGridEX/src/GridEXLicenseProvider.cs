// The licence provider of the grid and its edit controls. The keys it accepts are not part of this source, so
// it grants no licence: LicenseManager.Validate throws a LicenseException, as it does for a user without one.
using System;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
	public class GridEXLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (allowExceptions)
			{
				throw new LicenseException(type, instance);
			}
			return null;
		}

		// A granted licence of the grid; its key is shown on the grid's about box.
		public class GridEXLicense : License
		{
			private string licenseKey;

			internal GridEXLicense(string licenseKey)
			{
				this.licenseKey = licenseKey;
			}

			public override string LicenseKey
			{
				get { return this.licenseKey; }
			}

			internal string GetMessage()
			{
				return this.licenseKey;
			}

			public override void Dispose()
			{
				this.licenseKey = null;
			}
		}
	}
}
