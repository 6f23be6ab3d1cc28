/*
 * Holds the status bar's shared state and its lifetime handling: license validation, disposal, and
 * a message filter that watches every message the application pumps. The filter never consumes a
 * message. It only marks toggle-key panels as stale through _needUpdate, and the next OnPaint runs
 * Validate to re-read key states and clear the flag. Dispose removes the filter, because the
 * application keeps calling every registered filter until it is removed.
 */
namespace Janus.Windows.UI.StatusBar
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Security.Permissions;
	using System.Windows.Forms;
	
	/// <summary>
	/// Represents a container for panels that display information.
	/// </summary>
	[LicenseProvider(typeof(UIBarsLicenseProvider)),DefaultEvent("PanelClick"), DefaultProperty("Panels")]
	public partial class UIStatusBar : System.Windows.Forms.Control, Janus.Windows.UI.Internal.IFormatStyleOwner, IMessageFilter
	{
		#region IMessageFilter Members

		bool IMessageFilter.PreFilterMessage(ref Message msg)
		{
			// Message 0x0006 only sets the flag and does not invalidate, so key states are
			// refreshed at the next paint, whatever causes it.
			if (msg.Msg == 0x0006) 
				this._needUpdate = true;
			else if (msg.Msg == 0x0101)
			{
				int virtKey = (int)msg.WParam;
				switch (virtKey)
				{
					case 0x14: //Vk_Capital:
					case 0x90: //Vk_NumLock:
					case 0x2d: //Vk_Insert:
					case 0x91: //Vk_Scroll:
						{
							this._needUpdate = true;
							this.Invalidate();
							break;
						}
				}
			}

			// Returning false lets every message go on to its target window.
			return false;
		}

		#endregion

		internal UIBarsLicenseProvider.BarsLicense GetLicenseInfo()
		{
			return _licenseProviderRuntimeInfo.a();
		}

		private void AddLicenseInfo()
		{
			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				// Locking on the LicenseManager type keeps this block from running on two threads
				// at once, so another thread in this code never sees or replaces the swapped
				// context.
				lock (typeof(LicenseManager))
				{
					LicenseContext currentContext = LicenseManager.CurrentContext;
					try
					{
						LicenseManager.CurrentContext = new JNSDD();
						// Until UnlockContext is called with the same key object, other callers
						// cannot change CurrentContext.
						LicenseManager.LockContext(_securityLock);
						_licenseProviderRuntimeInfo = (UIBarsLicenseProvider.BarsLicense)(object)LicenseManager.Validate(typeof(UIStatusBar), this);
			
					}
					finally
					{
						// Unlock and restore run in finally, so a failed validation never leaves
						// the global context swapped or locked.
						LicenseManager.UnlockContext(_securityLock);
						LicenseManager.CurrentContext = currentContext;
					}
				}
			}
			else
			{
				_licenseProviderRuntimeInfo = (UIBarsLicenseProvider.BarsLicense)(object)LicenseManager.Validate(typeof(UIStatusBar), this);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (container != null)
				{
					container.Dispose();
				}
			}

			SecurityPermission security = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			security.Assert();
			try
			{
				try
				{
					// Any exception is swallowed so that disposal still reaches base.Dispose.
					System.Windows.Forms.Application.RemoveMessageFilter(this);
				}
				catch { }
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
			
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.container = new System.ComponentModel.Container();
		}
		#endregion

		#region Private and Internal fields

		private System.ComponentModel.Container container = null;
		private static readonly object _PanelHover = new object();
		private static readonly object _PanelClick = new object();
		private static readonly object _PanelDoubleClick = new object();
		/// <summary>
		/// Set by InvalidatePanel; OnPaint calls DrawLicense whenever it is true.
		/// </summary>
		private bool licensed;
		private Janus.Windows.UI.Internal.ControlItem _resizeGrip;
		private UIBarsLicenseProvider.BarsLicense _licenseProviderRuntimeInfo;
		private static readonly object _securityLock = new object();

		private UIStatusBarPanelCollection _panels;
		/// <summary>
		/// Set by the message filter, by parent-form activation and by message 0x1c. Validate
		/// clears it, and OnPaint runs Validate first whenever it is set.
		/// </summary>
		private bool _needUpdate;
		private Form _parentForm;
		private bool _useThemes = true;
		private UIFormatStyle _formatStyle;
		private UIFormatStyle _hotFormatStyle;
		private VisualStyle _visualStyle = VisualStyle.Office2003;
		private ImageList _imageList;
		private Size _imageSize = new Size(16, 16);
		private bool _paintingContainer;
		private Janus.Windows.UI.Internal.CustomToolTip toolTipExtended;
		private ToolTip _toolTip;
		private bool _showToolTips = true;
		private UIStatusBarPanel _hotPanel;

		/// <summary>
		/// While the resize grip is dragged, holds the last cursor position.
		/// </summary>
		private Point _windowLocation = Point.Empty;

		/// <summary>
		/// While the resize grip is dragged, holds the size of the parent before dragging.
		/// </summary>
		private Size _windowSize = Size.Empty;

		private Color _borderColor = Color.Empty;
		/// <summary>
		/// Created at the start of a themed paint, then released and nulled at its end, so
		/// DrawPanel reads a non-null value as meaning the current paint is themed.
		/// </summary>
		private StatusBarThemePainter themedPainter;
		#endregion
	}
}
