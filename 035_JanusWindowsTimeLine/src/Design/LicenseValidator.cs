using System;
using System.ComponentModel;

namespace Janus.Windows.TimeLine.Design
{
	/// <summary>
	/// Asks the TimeLine's own licence provider whether a full (non-trial) licence is present, for
	/// designer options that only licensed users get.
	/// </summary>
	internal static class LicenseValidator
	{
		/// <summary>
		/// True only for a full licence; a trial licence or none gives false. With allowExceptions,
		/// a missing licence throws the provider's LicenseException instead.
		/// </summary>
		internal static bool IsLicensed(bool allowExceptions)
		{
			License license;
			if (!LicenseManager.IsValid(typeof(TimeLine), null, out license))
			{
				if (allowExceptions)
					TimeLineLicenseProvider.ThrowLicenseException(typeof(TimeLine), null);
				return false;
			}
			TimeLineLicenseProvider.TimeLineLicense timeLineLicense = license as TimeLineLicenseProvider.TimeLineLicense;
			bool licensed = timeLineLicense != null && !timeLineLicense.IsTrial;
			if (license != null)
				license.Dispose();
			return licensed;
		}
	}
}
