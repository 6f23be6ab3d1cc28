// Licence provider of GridEX and the edit controls. It holds and accepts no key: every licence it gives is a
// trial licence (JNSAU with its JNSAV trial record). At run time a trial that has run out, or whose record is
// missing, is flagged (bValidated) with its message (oTimebomb); at design time a trial that has run out is
// refused, with a LicenseException when the caller allows exceptions.
using System;
using System.ComponentModel;

namespace Janus.Web.GridEX
{
	internal class JNSBR : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			bool designTime = context != null && context.UsageMode == LicenseUsageMode.Designtime;
			JNSAU lic = new JNSAU(this, type, true, designTime);
			if (designTime)
			{
				if (lic.LicData.Valid)
				{
					if (allowExceptions)
						throw new LicenseException(type, instance, lic.LicData.Msg);
					return null;
				}
				if (lic.LicData.CheckLastDate)
					lic.LicData.Flag = true;
			}
			else if (!lic.LicData.Corrupt || lic.LicData.Valid)
			{
				lic.bValidated = true;
				lic.oTimebomb = lic.LicData.Msg;
			}
			return lic;
		}

		/// <summary>
		/// The licence used when validation under the runtime context fails (GridEX).
		/// </summary>
		internal License w(Type type)
		{
			return GetLicense(new JNSAY(), type, null, false);
		}

		/// <summary>
		/// The licence used when validation under the runtime context fails (edit controls).
		/// </summary>
		internal License azi(Type type)
		{
			return w(type);
		}
	}
}
