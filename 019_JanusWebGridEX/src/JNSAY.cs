// Licence context JNSAY: the run-time context that GridEX and the edit controls swap in while they validate
// their licence. It holds no saved key.
using System.ComponentModel;

namespace Janus.Web.GridEX
{
	internal class JNSAY : LicenseContext
	{
		public override LicenseUsageMode UsageMode
		{
			get { return LicenseUsageMode.Runtime; }
		}
	}
}
