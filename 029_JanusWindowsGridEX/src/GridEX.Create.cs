// Creating the grid: the licence check (a drop-down grid runs inside a grid that passed it), the helpers that
// the grid's properties reach, and the control styles of a grid that paints itself.
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		private GridEXLicenseProvider.GridEXLicense license;

		public GridEX()
		{
			if (!(this is GridEXDropDown))
			{
				this.license = JNSCK.ValidateLicense(this);
			}
			this.init();
			this.SetStyle(ControlStyles.Opaque, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// The grid raises Click and DoubleClick itself when the button is released (OnMouseUp).
			this.SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
		}

		// The licence the grid was created with; null for a drop-down grid.
		internal GridEXLicenseProvider.GridEXLicense GetLicense()
		{
			return this.license;
		}
	}
}
