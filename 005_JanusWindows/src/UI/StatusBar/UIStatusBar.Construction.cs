// A new status bar: the licence check first, its panels, a status bar's height, docked to the bottom of its parent, and a message
// filter through which the keyboard-state panels follow Caps Lock, Num Lock, Insert and Scroll Lock (Dispose
// takes the filter off).
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Janus.Windows.UI.StatusBar
{
	public partial class UIStatusBar
	{
		public UIStatusBar()
		{
			AddLicenseInfo();
			InitializeComponent();
			_panels = new UIStatusBarPanelCollection(this);
			this.Size = new Size(100, 22);
			this.Dock = DockStyle.Bottom;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);

			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			permission.Assert();
			try
			{
				Application.AddMessageFilter(this);
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}
	}
}
