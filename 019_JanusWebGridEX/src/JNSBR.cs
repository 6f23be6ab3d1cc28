// Licence provider JNSBR (missing from the first commit; named by [LicenseProvider] on GridEX and the edit
// controls), written from its callers. No key is held or accepted here: every licence it gives is a trial
// licence (JNSAU with its JNSAV trial data), so the trial checks and notices stay in force.
using System;
using System.ComponentModel;

namespace Janus.Web.GridEX
{
	internal class JNSBR : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			bool designTime = context != null && context.UsageMode == LicenseUsageMode.Designtime;
			return new JNSAU(this, type, true, designTime);
		}

		/// <summary>
		/// The licence used when validation under the runtime context fails (GridEX).
		/// </summary>
		internal License w(Type type)
		{
			return new JNSAU(this, type, true, false);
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
