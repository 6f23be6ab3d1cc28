/*
 * A Windows Forms status bar that lays out a collection of panels, paints them in one of several
 * visual styles and, when the hosting form is sizable, offers a size grip at its right edge.
 * Property setters and resize or font changes call PropertyChanged, which marks the layout stale
 * and invalidates. OnPaint then runs ComputeLayout, which sizes each visible panel through
 * GetPanelWidth and places it with LayoutPanel, and then draws each panel with PaintPanel.
 * Toggle-key panels are refreshed lazily: the message filter, WndProc and the owner form's
 * Activated event set mustUpdate, and the next paint reads the keyboard state. Mouse handlers
 * hit-test the rectangles assigned during layout to track a hot panel, show tooltips, raise the
 * panel events and drive the grip resize.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;
using Janus.Windows.Common;
using Janus.Windows.UI;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.StatusBar
{
	/// <summary>
	/// Represents a status bar.
	/// </summary>
	[LicenseProvider(typeof(UIBarsLicenseProvider))]
	[DefaultEvent("PanelClick")]
	[DefaultProperty("Panels")]
	public class UIStatusBar : System.Windows.Forms.Control, IFormatStyleOwner, IMessageFilter, ISupportVisualStyles, IVisualStyleManagerListener
	{
		#region Private members
		
		/// <summary>
		/// Win32 message identifiers watched by PreFilterMessage and WndProc. HTBOTTOMRIGHT is the
		/// hit-test answer returned over the grip, so Windows treats that area as the form's
		/// bottom-right sizing border.
		/// </summary>
		private const int WM_ACTIVATE = 0x0006;
		private const int WM_ACTIVATEAPP = 0x001C;
		private const int WM_NCHITTEST = 0x0084;
		private const int WM_KEYUP = 0x0101;
		private const int HTBOTTOMRIGHT = 17;
		
		private Container components;
		
		/// <summary>
		/// Recreated by every ComputeLayout pass while CanShowSizeGrip holds, and set to null
		/// otherwise. Its null state is what the cursor, mouse, hit-test and paint code check to
		/// decide whether a grip exists.
		/// </summary>
		private ControlItem grip;
		
		private UIBarsLicenseProvider.BarsLicense _bp;
		/// <summary>
		/// Shared by all instances. It is set only after a runtime validation returns a license,
		/// and from then on ValidateLicense returns at once for every new status bar.
		/// </summary>
		private static bool validated;
		/// <summary>
		/// Passed to LicenseManager.LockContext, so the license context cannot be changed by other
		/// callers while this validation holds the lock.
		/// </summary>
		private static readonly object licenseLock = new object();
		
		/// <summary>
		/// Key objects for the control's Events list. Each of the three panel events stores and
		/// looks up its handlers under its own key.
		/// </summary>
		private static readonly object eventPanelHover = new object();
		
		private static readonly object eventPanelClick = new object();
		
		private static readonly object eventPanelDoubleClick = new object();
		
		private UIStatusBarPanelCollection _panels;
		/// <summary>
		/// Set by PropertyChanged and cleared at the end of ComputeLayout. OnPaint recomputes the
		/// layout only while it is true.
		/// </summary>
		private bool _computeLayout = true;
		/// <summary>
		/// Starts true, so the first paint reads the toggle-key states. Activation messages,
		/// toggle-key key-ups and the owner form's Activated event set it again, and
		/// UpdateToggleKeyStates clears it.
		/// </summary>
		private bool mustUpdate = true;
		
		/// <summary>
		/// The form whose Activated event this control listens to; the OwnerForm setter keeps that
		/// subscription in step with the field.
		/// </summary>
		private System.Windows.Forms.Form _ownerForm;
		
		/// <summary>
		/// Null means no explicit value. The getter then falls back to
		/// VisualStyleManager.DefaultUseCompatibleTextRendering, and the designer does not
		/// serialize the property.
		/// </summary>
		private System.Nullable<bool> _useCompatibleTextRendering;
		/// <summary>
		/// Created lazily by PanelsFormatStyle, and likewise for the hot style below, with this
		/// control as owner.
		/// </summary>
		private UIFormatStyle _panelsStyle;
		
		private UIFormatStyle _hotPanelsStyle;
		
		private Office2007ColorScheme _colorScheme;
		private Color _office2007CustomColor;
		
		private VisualStyleManager _visualStyleManager;
		private string _colorSchemeName;
		/// <summary>
		/// Resolved in ApplyColorScheme from _visualStyleManager by _colorSchemeName. While
		/// non-null, its values take precedence in the getters of UseThemes, VisualStyle,
		/// Office2007ColorScheme, Office2007CustomColor, ResolvedForeColor and the colors taken
		/// through JNSCB.a.
		/// </summary>
		private JanusColorScheme _appliedColorScheme;
		private ImageList _imageList;
		/// <summary>
		/// The setter replaces Standard with Office2003, so this field never holds Standard. Only
		/// an applied color scheme can make the VisualStyle getter return Standard.
		/// </summary>
		private VisualStyle _visualStyle = VisualStyle.Office2003;
		/// <summary>
		/// Defaults to 16x16. While non-empty, GetImageSize returns it in place of any image's own
		/// size.
		/// </summary>
		private Size _imageSize = new Size(16, 16);
		private bool _useThemes = true;
		/// <summary>
		/// Recomputed at the start of each OnPaint from the visual style and theme support. It
		/// chooses renderer-based painting and, in ComputeLayout, the gap between panels.
		/// </summary>
		private bool _isActivexSkinned;
		/// <summary>
		/// ShowToolTip creates either this JNSAS tooltip or the standard ToolTip below, depending
		/// on VisualStyleSupport.c(). HideToolTip releases whichever exists.
		/// </summary>
		private JNSAS _customToolTip;
		private System.Windows.Forms.ToolTip _toolTip;
		private UIStatusBarPanel _hotPanel;
		private bool showToolTips = true;
		/// <summary>
		/// Created in OnPaint only when IsActivexSkinned is true, and released and nulled at the
		/// end of the same paint. PaintPanel and the grip drawing branch on whether it is null.
		/// </summary>
		private Office2007Renderer _officeRenderer;
		/// <summary>
		/// Screen position of the cursor at the last drag step, or Point.Empty when no grip drag is
		/// in progress. The size beside it is the form's size when the drag began, which Escape
		/// restores.
		/// </summary>
		private Point _resizeStartPoint = Point.Empty;
		private Size _resizeStartSize = Size.Empty;
		/// <summary>
		/// Empty means the PanelsBorderColor getter derives the color from the applied color scheme
		/// through JNSCB.a.
		/// </summary>
		private Color _panelsBorderColor = Color.Empty;
		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Initializes a new instance of the UIStatusBar control.
		/// </summary>
		public UIStatusBar()
		{
			// Runs before any other setup. LicenseManager.Validate throws when no valid license is
			// found, so a failing check stops construction before the message filter is
			// registered.
			this.ValidateLicense();
			this.InitializeComponent();
			
			// Members initialization
			this._panels = new UIStatusBarPanelCollection(this);
			
			// For this control, Dock is DockStyle.Bottom by default
			this.Dock = DockStyle.Bottom;
			
			// Listen to Janus.Windows.Common.VisualStyleManager events
			VisualStyleManager.AddListener(this);
			
			// User painting with double buffering. All drawing, background included, happens in
			// OnPaint.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			
			// Adding an application message filter needs unmanaged code permission. The assert is
			// reverted in the finally block, so it does not outlive the call.
			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			permission.Assert();
			
			try
			{
				// Lets PreFilterMessage observe messages pumped by the application's message loop,
				// including key-ups sent to other windows. This keeps toggle-key panels current
				// wherever the focus is.
				System.Windows.Forms.Application.AddMessageFilter(this);
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}
		
		/// <exclude/>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			// WM_ACTIVATE only marks the key states as stale. The refresh happens on whatever
			// paint comes next.
			if (m.Msg == WM_ACTIVATE)
			{
				this.mustUpdate = true;
			}
			else if (m.Msg == WM_KEYUP)
			{
				// For WM_KEYUP, WParam carries the virtual-key code, whose values match the Keys
				// members compared below. Only the four toggle keys cause a refresh and a repaint.
				int keyCode = (int)m.WParam;
				switch (keyCode)
				{
					case (int)System.Windows.Forms.Keys.CapsLock:
					case (int)System.Windows.Forms.Keys.Insert:
					case (int)System.Windows.Forms.Keys.NumLock:
					case (int)System.Windows.Forms.Keys.Scroll:
						this.mustUpdate = true;
						this.Invalidate();
						break;
				}
			}
			
			// Returning false lets every message continue to its target; the filter only observes.
			return false;
		}
		
		/// <summary>
		/// Lets a format style owned by this control request a new layout and repaint through
		/// PropertyChanged.
		/// </summary>
		void IFormatStyleOwner.PropertyChange()
		{
			PropertyChanged();
		}
		
		Control IFormatStyleOwner.Owner
		{
			get
			{
				return this;
			}
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		
		/// <exclude/>
		string ISupportVisualStyles.ColorScheme
		{
			get
			{
				return this.ColorScheme;
			}
			set
			{
				this.ColorScheme = value;
			}
		}
		
		/// <exclude/>
		VisualStyleManager ISupportVisualStyles.VisualStyleManager
		{
			get
			{
				return this.VisualStyleManager;
			}
			set
			{
				this.VisualStyleManager = value;
			}
		}
		
		internal UIBarsLicenseProvider.BarsLicense GetLicense()
		{
			if (_bp != null)
			{
				return _bp._bq;
			}
			return null;
		}
		
		/// <summary>
		/// At runtime, validation runs under a lock on the LicenseManager type, with a JNSDD
		/// instance installed as the current license context and that context locked. The finally
		/// blocks unlock and restore the previous context even if Validate throws. The static flag
		/// is set only when a license object comes back. At design time the existing context is
		/// used directly and the flag is never set, so every design-time instance validates again.
		/// </summary>
		private void ValidateLicense()
		{
			if (validated)
			{
				return;
			}
			
			System.Type lockType;
			if (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
			{
				LicenseContext savedContext;
				
				System.Threading.Monitor.Enter(lockType = typeof(System.ComponentModel.LicenseManager));
				try
				{
					savedContext = System.ComponentModel.LicenseManager.CurrentContext;
					try
					{
						System.ComponentModel.LicenseManager.CurrentContext = new JNSDD();
						System.ComponentModel.LicenseManager.LockContext(licenseLock);
						
						// Validate the license and check whether we have a valid, non-expired license.
						this._bp = (UIBarsLicenseProvider.BarsLicense) System.ComponentModel.LicenseManager.Validate(typeof(UIStatusBar), this);
						
						if (this._bp != null)
							validated = true;
					}
					finally
					{
						LicenseManager.UnlockContext(licenseLock);
						LicenseManager.CurrentContext = savedContext;
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(lockType);
				}
				return;
			}
			
			// Validate the license and check whether we have a valid, non-expired license.
			this._bp = (UIBarsLicenseProvider.BarsLicense) System.ComponentModel.LicenseManager.Validate(typeof(UIStatusBar), this);
		}
		
		/// <summary>
		/// Releases the unmanaged resources used by the UIStatusBar and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// <b>true</b> to release both managed and unmanaged resources; 
		/// <b>false</b> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// Dispose() will call Dispose(true)
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			
			// Unhooks from the manager's ColorSchemeChanged event and from the global listener
			// list. A subscribed event would otherwise keep a reference to this control from the
			// manager.
			if (_visualStyleManager != null)
			{
				_visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(VisualStyleManager_ColorSchemeChanged);
				_visualStyleManager = null;
			}
			
			VisualStyleManager.RemoveListener(this);
			
			// Removing the filter needs the same permission as adding it. Any exception from the
			// removal is discarded, so base disposal still runs.
			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			permission.Assert();
			
			try
			{
				System.Windows.Forms.Application.RemoveMessageFilter(this);
			}
			catch
			{
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			
			base.Dispose(disposing);
		}
		
		#endregion
		
		#region Events
		
		/// <summary>
		/// Occurs when the mouse pointer hovers over one of the panels.
		/// </summary>
		[
		Description("Occurs when the mouse pointer hovers over one of the panels.")
		]
		public event StatusBarEventHandler PanelHover
		{
			add
			{
				this.Events.AddHandler(eventPanelHover, value);
			}
			remove
			{
				this.Events.RemoveHandler(eventPanelHover, value);
			}
		}
		
		/// <summary>
		/// Raises the PanelHover event.
		/// </summary>
		/// <param name="e">
		/// A StatusBarEventArgs that contains the event data.
		/// </param>
		/// <remarks>
		/// OnPanelHover is the method responsible for raising the PanelHover event. 
		/// OnPanelHover also allows derived classes to handle the event without attaching 
		/// a delegate.  It is the preferred technique for handling the event in a derived class.
		/// </remarks>	 
		protected virtual void OnPanelHover(StatusBarEventArgs e)
		{
			// Handlers live in the Events list under their key, so raising the event with no
			// subscribers does nothing. The other two On methods work the same way.
			StatusBarEventHandler h = this.Events[eventPanelHover] as StatusBarEventHandler;
			if (h != null)
				h(this, e);
		}
		
		/// <summary>
		/// Occurs when the user clicks on one of the panels.
		/// </summary>
		[
		Description("Occurs when the user clicks on one of the panels.")
		]
		public event StatusBarEventHandler PanelClick
		{
			add
			{
				this.Events.AddHandler(eventPanelClick,
					value);
			}
			remove
			{
				this.Events.RemoveHandler(eventPanelClick,
					value);
			}
		}
		
		/// <summary>
		/// Raises the PanelClick event.
		/// </summary>
		/// <param name="e">
		/// A StatusBarEventArgs that contains the event data.
		/// </param>
		/// <remarks>
		/// OnPanelClick is the method responsible for raising the PanelClick event. 
		/// OnPanelClick also allows derived classes to handle the event without attaching 
		/// a delegate.  It is the preferred technique for handling the event in a derived class.
		/// </remarks>	 
		protected virtual void OnPanelClick(StatusBarEventArgs e)
		{
			StatusBarEventHandler h = this.Events[eventPanelClick] as StatusBarEventHandler;
			if (h != null)
				h(this, e);
		}
		
		/// <summary>
		/// Occurs when a panel is double-clicked.
		/// </summary>
		[
		Description("Occurs when a panel is double-clicked.")
		]
		public event StatusBarEventHandler PanelDoubleClick
		{
			add
			{
				this.Events.AddHandler(eventPanelDoubleClick,
					value);
			}
			remove
			{
				this.Events.RemoveHandler(eventPanelDoubleClick,
					value);
			}
		}
		
		/// <summary>
		/// Raises the PanelDoubleClick event.
		/// </summary>
		/// <param name="e">
		/// A StatusBarEventArgs that contains the event data.
		/// </param>
		/// <remarks>
		/// OnPanelDoubleClick is the method responsible for raising the PanelDoubleClick event. 
		/// OnPanelDoubleClick also allows derived classes to handle the event without attaching 
		/// a delegate.  It is the preferred technique for handling the event in a derived class.
		/// </remarks>	 
		protected virtual void OnPanelDoubleClick(StatusBarEventArgs e)
		{
			StatusBarEventHandler h = this.Events[eventPanelDoubleClick] as StatusBarEventHandler;
			if (h != null)
				h(this, e);
		}
		
		#endregion
		
		#region Properties
		
		/// <summary>
		/// Determines how the UIStatusBar control is resized when its parent changes size.
		/// </summary>
		/// <value>
		/// One of DockStyle's values.
		/// The default is DockStyle.Bottom.
		/// </value>
		[
		DefaultValue(DockStyle.Bottom)
		]
		public new DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}
		
		/// <summary>
		/// Gets the collection of panels contained whithin the control.
		/// </summary>
		[
		Description("Represents the collection of panels contained whithin the control.")
		]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIStatusBarPanelCollection Panels
		{
			get
			{
				return this._panels;
			}
		}
		
		/// <summary>
		/// For each toggle-key panel, fills a fresh 256-entry buffer through JNSBV.a. It then
		/// passes to the panel's a method whether the byte at its key's index is non-zero. Panels
		/// of other types are skipped.
		/// </summary>
		internal void UpdateToggleKeyStates()
		{
			byte[] keyState;
			foreach (UIStatusBarPanel panel in this._panels)
			{
				if (panel.PanelType == StatusBarPanelType.ToggleKeyState)
				{
					keyState = new byte[256];
					JNSBV.a(keyState);
					
					switch (panel.ToggleKeyValue)
					{
						case ToggleKeyValue.CapsLock:
							panel.a(keyState[(int)System.Windows.Forms.Keys.CapsLock] != 0);
							break;
						case ToggleKeyValue.NumLock:
							panel.a(keyState[(int)System.Windows.Forms.Keys.NumLock] != 0);
							break;
						case ToggleKeyValue.Insert:
							panel.a(keyState[(int)System.Windows.Forms.Keys.Insert] != 0);
							break;
						case ToggleKeyValue.ScrollLock:
							panel.a(keyState[(int)System.Windows.Forms.Keys.Scroll] != 0);
							break;
					}
				}
			}
			// Cleared even when no panel is a toggle-key panel. OnPaint then skips this work until
			// the next activation or toggle-key event.
			this.mustUpdate = false;
		}
		
		/// <summary>
		/// Central change notification. It marks the layout stale and requests a repaint. The
		/// layout itself waits for OnPaint, where a Graphics object is available for measuring
		/// text.
		/// </summary>
		internal void PropertyChanged()
		{
			this._computeLayout = true;
			this.Invalidate();
		}
		
		internal Form OwnerForm
		{
			get
			{
				return this._ownerForm;
			}
			// Moves the Activated subscription from the old form to the new one. Assigning the
			// same form does nothing, so the handler is never attached twice.
			set
			{
				if (this._ownerForm != value)
				{
					if (this._ownerForm != null)
					{
						this._ownerForm.Activated -= new EventHandler(OwnerForm_Activated);
					}
					this._ownerForm = value;
					if (this._ownerForm != null)
					{
						this._ownerForm.Activated += new EventHandler(OwnerForm_Activated);
					}
				}
			}
		}
		
		/// <summary>
		/// Reactivating the form refreshes the toggle-key panels, since keys may have changed while
		/// another window had focus.
		/// </summary>
		private void OwnerForm_Activated(object sender, EventArgs e)
		{
			this.mustUpdate = true;
			this.Invalidate();
		}
		
		/// <summary>
		/// True only when the control returned by JNSCB.b is a Form in the Normal window state with
		/// a Sizable or SizableToolWindow border. Maximized or minimized forms and fixed borders
		/// get no grip.
		/// </summary>
		private bool CanShowSizeGrip
		{
			get
			{
				Control topControl = JNSCB.b(this);
				if (topControl != null && topControl is Form)
				{
					Form form = topControl as Form;
					if (form.WindowState == FormWindowState.Normal)
					{
						if (form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
						{
							return true;
						}
					}
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// Specifies whether the text rendering should be compatible with previous release of Windows Forms.
		/// </summary>
		/// <value>
		/// <b>true</b> if text rendering should be compatible with previous release of Windows Forms.
		/// </value>
		[
		Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")
		]
		public bool UseCompatibleTextRendering
		{
			get
			{
				if (this._useCompatibleTextRendering.HasValue)
				{
					return this._useCompatibleTextRendering.Value;
				}
				
				return VisualStyleManager.DefaultUseCompatibleTextRendering;
			}
			set
			{
				// The nullable comparison is true whenever no value is stored. Assigning a value
				// equal to the current default therefore still stores it, making it explicit and
				// serialized.
				if (this._useCompatibleTextRendering != value)
				{
					this._useCompatibleTextRendering = value;
					this.PropertyChanged();
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetUseCompatibleTextRendering()
		{
			// Clearing the stored value returns the property to the manager default and triggers a
			// relayout only if something was stored.
			if (this._useCompatibleTextRendering.HasValue)
			{
				this._useCompatibleTextRendering = null;
				this.PropertyChanged();
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeUseCompatibleTextRendering()
		{
			return this._useCompatibleTextRendering.HasValue;
		}
		
		/// <summary>
		/// Specifies whether the control will be drawn using Windows XP Visual Styles.
		/// </summary>
		/// <value>
		/// <b>true</b> if the control should be drawn using the current Windows XP Visual Styles.
		/// The default is <b>true</b>.
		/// </value>
		[
		Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")
		]
		public bool UseThemes
		{
			// An applied color scheme's UseThemes takes precedence over the local field.
			get
			{
				if (null != this.AppliedColorScheme)
				{
					return this.AppliedColorScheme.UseThemes;
				}
				
				return this._useThemes;
			}
			set
			{
				if (this._useThemes != value)
				{
					this._useThemes = value;
					this.PropertyChanged();
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeUseThemes()
		{
			// Serialized only when false, since true is the default that ResetUseThemes restores.
			return !this._useThemes;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetUseThemes()
		{
			this.UseThemes = true;
		}
		
		/// <summary>
		/// Represents the format style properties used to draw panels associated with this control.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Represents the format style properties used to draw panels associated with this control.")
		]
		public UIFormatStyle PanelsFormatStyle
		{
			// OnPaint never draws with this object directly. It copies it on every paint, so
			// values filled in during painting do not leak back into the user's style.
			get
			{
				if (this._panelsStyle == null)
					this._panelsStyle = new UIFormatStyle(this);
				
				return this._panelsStyle;
			}
		}
		
		/// <summary>
		///Represents the format style properties used to draw panels associated with this control when the mouse is over them.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Represents the format style properties used to draw panels associated with this control when the mouse is over them.")
		]
		public UIFormatStyle HotPanelsFormatStyle
		{
			get
			{
				if (this._hotPanelsStyle == null)
					this._hotPanelsStyle = new UIFormatStyle(this);
				
				return this._hotPanelsStyle;
			}
		}
		
		/// <summary>
		/// Specifies after which appearance style the control will be formatted
		/// </summary>
		/// <value>
		/// One of the Visual styles.
		/// The default value is Office2003
		/// </value>
		[
		Description("Specifies after which appearance style the control will be formatted")
		]
		public VisualStyle VisualStyle
		{
			// With a color scheme applied, the scheme's style is mapped onto this library's enum.
			// Standard, VS2005 and Office2007 map directly, and every other value becomes
			// Office2003.
			get
			{
				if (null != this.AppliedColorScheme)
				{
					if (this.AppliedColorScheme.VisualStyle == Janus.Windows.Common.VisualStyle.Standard)
						return VisualStyle.Standard;
					else if (this.AppliedColorScheme.VisualStyle == Janus.Windows.Common.VisualStyle.VS2005)
						return VisualStyle.VS2005;
					else if (this.AppliedColorScheme.VisualStyle == Janus.Windows.Common.VisualStyle.Office2007)
						return VisualStyle.Office2007;
					else
						return VisualStyle.Office2003;
				}
				
				return this._visualStyle;
			}
			set
			{
				// Undefined enum values throw. Standard is replaced by Office2003 before the
				// comparison, so setting Standard on an Office2003 control changes nothing.
				if (!Enum.IsDefined(typeof(VisualStyle), value))
					throw new InvalidEnumArgumentException();
				else
				{
					if (value == VisualStyle.Standard)
                        value = VisualStyle.Office2003;
					
					if (this._visualStyle != value)
					{
						this._visualStyle = value;
						this.PropertyChanged();
					}
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeVisualStyle()
		{
			return this._visualStyle != VisualStyle.Office2003;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetVisualStyle()
		{
			this.VisualStyle = VisualStyle.Office2003;
		}
		
		/// <summary>
		/// Specifies the color scheme used when VisualStyle of the control is Office2007.
		/// </summary>
		[
		Localizable(false),
		DefaultValue(Office2007ColorScheme.Default),
		Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")
		]
		public Office2007ColorScheme Office2007ColorScheme
		{
			get
			{
				// With a scheme applied, its value passes through JNSCB.a; otherwise the local
				// field is returned.
				if (this._appliedColorScheme != null)
				{
					return JNSCB.a(this._appliedColorScheme.Office2007ColorScheme);
				}
				return this._colorScheme;
			}
			set
			{
				// This setter and Office2007CustomColor only invalidate without marking the layout
				// stale. ComputeLayout reads neither.
				if (!Enum.IsDefined(typeof(Office2007ColorScheme), value))
					throw new InvalidEnumArgumentException();
				else if (value != this._colorScheme)
				{
					this._colorScheme = value;
					Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.
		/// </summary>
		[
		Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")
		]
		public Color Office2007CustomColor
		{
			get
			{
				if (this.AppliedColorScheme != null)
				{
					return this.AppliedColorScheme.Office2007CustomColor;
				}
				return this._office2007CustomColor;
			}
			set
			{
				if (this._office2007CustomColor != value)
				{
					this._office2007CustomColor = value;
					this.Invalidate();
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOffice2007CustomColor()
		{
			return !this._office2007CustomColor.IsEmpty;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOffice2007CustomColor()
		{
			this.Office2007CustomColor = Color.Empty;
		}
		
		/// <summary>
		/// Represents the VisualStyleManager that defines the appearance of the control.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(null),
		Description("Represents the VisualStyleManager that defines the appearance of the control.")
		]
		public VisualStyleManager VisualStyleManager
		{
			get
			{
				return this._visualStyleManager;
			}
			set
			{
				// Use ReferenceEquals() to avoid calling !=
				if (!System.Object.ReferenceEquals(this._visualStyleManager, value))
				{
					if (this._visualStyleManager != null)
					{
						this._visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(this.VisualStyleManager_ColorSchemeChanged);
					}
					
					this._visualStyleManager = value;
					
					if (this._visualStyleManager != null)
					{
						this._visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(this.VisualStyleManager_ColorSchemeChanged);
					}
					
					this.ApplyColorScheme();
				}
			}
		}
		
		/// <summary>
		/// Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(null),
		TypeConverter(typeof(Janus.Windows.UI.Design.ColorSchemeConverter)),
		Editor(typeof(Janus.Windows.Common.Design.ColorSchemeEditor), typeof(UITypeEditor)),
		Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.")
		]
		public string ColorScheme
		{
			get
			{
				return this._colorSchemeName;
			}
			set
			{
				// Each change resolves the scheme again by the new name and forces a relayout.
				if (this._colorSchemeName != value)
				{
					this._colorSchemeName = value;
					this.ApplyColorScheme();
				}
			}
		}
		
		internal JanusColorScheme AppliedColorScheme
		{
			get
			{
				return this._appliedColorScheme;
			}
			set
			{
				this._appliedColorScheme = value;
			}
		}
		
		private void ApplyColorScheme()
		{
			this.AppliedColorScheme = this.GetManagerColorScheme();
			this.PropertyChanged();
		}
		
		internal JanusColorScheme GetManagerColorScheme()
		{
			// Without a manager there is no applied scheme. Otherwise the result is whatever the
			// manager's ColorSchemes indexer returns for the current name.
			if (this._visualStyleManager != null)
				return this._visualStyleManager.ColorSchemes[this._colorSchemeName];
			else
				return null;
		}
		
		private void VisualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			// A null scheme in the event arguments counts as affecting every control. Otherwise
			// the control reapplies only when the changed scheme is, by reference, the one it
			// currently resolves to.
			if (e.ColorScheme == null || object.ReferenceEquals(e.ColorScheme, this.GetManagerColorScheme()))
				this.ApplyColorScheme();
		}
		
		/// <summary>
		/// Gets or sets the ImageList that contains the images used in the control.
		/// </summary>
		[DefaultValue(null),
		Description("The ImageList that contains the images used in the control.")]
		[Localizable(true)]
		public ImageList ImageList
		{
			get{
				return _imageList;
			}
			set
			{
				if (this._imageList != value)
				{
					this._imageList = value;
					this.PropertyChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the size used to draw images and icons on panels
		/// </summary>
		[
		Localizable(true),
		Description("The size used to draw images and icons on panels")
		]
		public Size ImageSize
		{
			get
			{
				return this._imageSize;
			}
			set
			{
				if (this._imageSize != value)
				{
					this._imageSize = value;
					this.PropertyChanged();
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeImageSize()
		{
			return !this._imageSize.Equals(new Size(16, 16));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetImageSize()
		{
			this.ImageSize = new Size(16, 16);
		}
		
		/// <summary>
		/// Adds the image width from GetImageSize and, if there is text, the measured text width
		/// plus 4, then a 2-pixel margin on each side, and never goes below MinWidth. Example: a
		/// 16x16 ImageSize and text measuring 50.7 give 16 + 50 + 4 = 70, then 74; with MinWidth
		/// 100 the result is 100. A panel with neither image nor text is 4 wide unless MinWidth is
		/// larger.
		/// </summary>
		private int GetContentWidth(Graphics graphics, UIStatusBarPanel panel, TextFormat formatString, UIFormatStyle style)
		{
			// Compute the width of the panel contents
			int contentWidth = this.GetImageSize(panel).Width;
			
			string text = panel.cxw();
			if (text.Length > 0)
			{
				// The style that style.a returns for the panel's FormatStyle supplies the
				// measuring font. It is disposed once the measurement is done.
				UIFormatStyle panelStyle = style.a(panel.FormatStyle);
				Font font = panelStyle.czp(this.Font);
				SizeF textSize = formatString.a(graphics, text, font, 0);
				contentWidth += (int)textSize.Width + 4;
				
				panelStyle.DisposeInternal();
			}
			
			// Make sure the panel size is taken into account
			if (contentWidth + 4 < panel.MinWidth)
			{
				return panel.MinWidth;
			}
			else
			{
				return contentWidth + 4;   // add a margin of 2 at extreme left and extreme right
			}
		}
		
		/// <summary>
		/// Contents panels are measured. Spring panels start at MinWidth and receive leftover space
		/// later in ComputeLayout. All others use Width, raised to MinWidth when that is larger.
		/// </summary>
		private int GetPanelWidth(Graphics graphics, UIStatusBarPanel panel, TextFormat formatString, UIFormatStyle style)
		{
			if (panel.AutoSize == System.Windows.Forms.StatusBarPanelAutoSize.Contents)
			{
				return this.GetContentWidth(graphics, panel, formatString, style);
			}
			
			if (panel.AutoSize == System.Windows.Forms.StatusBarPanelAutoSize.Spring)
			{
				return panel.MinWidth;
			}
			
			if (panel.MinWidth > panel.Width)
			{
				return panel.MinWidth;
			}
			return panel.Width;
		}
		
		/// <summary>
		/// Looks for an image in order: Icon, then Image, then the ImageList by key and then by
		/// index. Once an image is found, a non-empty ImageSize replaces its size. Only when
		/// ImageSize is empty is the native size padded by 6 in width and 4 in height, so a 16x16
		/// icon becomes 22x20. With no image the result is Size.Empty.
		/// </summary>
		private Size GetImageSize(UIStatusBarPanel panel)
		{
			Size imageSize = Size.Empty;
			
			if (panel.Icon != null)
			{
				imageSize = panel.Icon.Size;
			}
			else if (panel.Image != null)
			{
				imageSize = panel.Image.Size;
			}
			else if (this._imageList != null)
			{
				if (panel.ImageKey.Length > 0 && this._imageList.Images.ContainsKey(panel.ImageKey))
				{
					imageSize = this._imageList.ImageSize;
				}
				else if (panel.ImageIndex >= 0 && panel.ImageIndex < this._imageList.Images.Count)
				{
					imageSize = this._imageList.ImageSize;
				}
			}
			
			if (!imageSize.IsEmpty)
			{
				if (!this._imageSize.IsEmpty)
				{
					return this._imageSize;
				}
				
				imageSize.Height += 4;
				imageSize.Width += 6;
			}
			
			
			return imageSize;
		}
		
		private void PanelControl_Resize(object sender, EventArgs e)
		{
			this.Invalidate();
		}
		
		internal void RemovePanelControl(UIStatusBarPanel value)
		{
			// Detaches the resize handler before removing the hosted control, so the control no
			// longer triggers repaints of this bar.
			if (this.Controls.Contains(value.Control))
			{
				value.Control.Resize -= new EventHandler(this.PanelControl_Resize);
				this.Controls.Remove(value.Control);
			}
		}
		
		/// <summary>
		/// Gives ig the panel's slot: x at pos, y at 2, width hx and height equal to the client
		/// height minus 4. For text-bearing panels it then splits that slot into an image rectangle
		/// in ie and a text rectangle in ic according to Alignment. With no image, the text
		/// rectangle is the whole slot.
		/// </summary>
		private void LayoutPanel(Graphics graphics, UIStatusBarPanel panel, UIFormatStyle style, TextFormat formatString, int pos)
		{
			int top = 2;
			int height = this.ClientRectangle.Height - 4;
			
			panel.ig = new Rectangle(pos, top, panel.hx, height);
			
			if (panel.PanelType == StatusBarPanelType.Content || panel.PanelType == StatusBarPanelType.ToggleKeyState)
			{
				string text = panel.cxw();
				Size imageSize = this.GetImageSize(panel);
				
				Rectangle textRect = panel.ig;
				if (!imageSize.IsEmpty)
				{
					switch (panel.Alignment)
					{
						case HorizontalAlignment.Left:
							// The image sits 1 pixel in from the left edge, and the text rectangle
							// starts after the image width.
							panel.ie = new Rectangle(pos + 1, top, imageSize.Width, height);
							textRect.Width -= imageSize.Width;
							textRect.X += imageSize.Width;
							break;
							
						case HorizontalAlignment.Center:
							// Image and text are centered as one group. Example: a slot of 100,
							// text width 40 and image width 16 give startPos = pos + 22; the text
							// rectangle then starts at pos + 38 and is 62 wide. When the group
							// does not fit, it starts at pos.
							if (text.Length > 0)
							{
								UIFormatStyle panelStyle = style.a(panel.FormatStyle);
								Font font = panelStyle.czp(this.Font);
								int textWidth = (int)formatString.a(graphics, text, font, 0).Width + 2;
								panelStyle.DisposeInternal();
								
								int startPos = pos;
								if (panel.ig.Width > textWidth + imageSize.Width)
								{
									startPos += (panel.ig.Width - textWidth - imageSize.Width) / 2;
								}
								
								panel.ie = new Rectangle(startPos, top, imageSize.Width, height);
								
								textRect.X += startPos - pos + imageSize.Width;
								textRect.Width -= (startPos - pos + imageSize.Width);
							}
							else
							{
								// Image only
								int startPos = pos + (panel.ig.Width - imageSize.Width) / 2;
								// With no text, the image alone is centered in the slot, and the
								// text rectangle stays as the full slot.
								panel.ie = new Rectangle(startPos, top, imageSize.Width, height);
							}
							break;
							
						case HorizontalAlignment.Right:
							// The image ends 1 pixel inside the right edge. The text rectangle
							// keeps its left edge and is narrowed by the image width.
							int startPos2 = panel.ig.Right - imageSize.Width - 1;
							panel.ie = new Rectangle(startPos2, top, imageSize.Width, height);
							
							textRect.Width -= imageSize.Width;
							break;
					}
				}
				
				panel.ic = textRect;
			}
			else
			{
				// Every other panel type gets empty image and text rectangles and keeps only its
				// slot.
				panel.ie = System.Drawing.Rectangle.Empty;
				panel.ic = System.Drawing.Rectangle.Empty;
				panel.ig = new Rectangle(pos, top, panel.hx, height);
				
				if (panel.PanelType == StatusBarPanelType.ControlContainer && panel.Control != null)
				{
					// The Resize handler is removed while Bounds is set, so this layout pass does
					// not invalidate the bar through its own resize. Removing it before re-adding
					// also keeps it from being attached twice.
					panel.Control.Resize -= new EventHandler(this.PanelControl_Resize);
					panel.Control.Bounds = panel.ig;
					
					// The hosted control becomes a child of the status bar on its first layout.
					if (!this.Controls.Contains(panel.Control))
						this.Controls.Add(panel.Control);
					panel.Control.Resize += new EventHandler(this.PanelControl_Resize);
				}
			}
		}
		
		/// <summary>
		/// The width budget starts at Width minus the 3-pixel left margin. It then loses 18 pixels
		/// for the grip or 3 for a right margin, and each visible panel's preferred width. What
		/// remains, after the gaps between panels, is shared among the Spring panels.
		/// </summary>
		private void ComputeLayout(Graphics graphics, TextFormat formatString, UIFormatStyle style)
		{
			int availableWidth = Width - 3;
			if (this.CanShowSizeGrip)
			{
				// A new grip item is created on every layout pass while the grip can be shown.
				this.grip = new ControlItem();
				availableWidth -= 18;
			}
			else
			{
				this.grip = null;
				availableWidth -= 3;
			}
			
			# region fill panels with "preferred" widths (panels are resized later as necessary)
			int visiblePanelCount = 0;
			if (this._panels.Count > 0)
			{
				// Precompute some information about panels
				ArrayList springPanels = new ArrayList();
				foreach (UIStatusBarPanel panel in this._panels)
				{
					if (panel.Visible == false)
						continue;
					
					visiblePanelCount++;
					panel.hx = this.GetPanelWidth(graphics, panel, formatString, style);
					
					if (panel.AutoSize == System.Windows.Forms.StatusBarPanelAutoSize.Spring)
					{
						springPanels.Add(panel);
					}
					availableWidth -= panel.hx;
				}
				#endregion
				
				#region Now, resize the 'spring'-styled panels so that they occupy the available space
				
				// Then, size the spring panels
				
				if (availableWidth > 0 && springPanels.Count > 0)
				{
					// Account for space for padding
					if (this.VisualStyle == Janus.Windows.UI.VisualStyle.Standard && !this.IsActivexSkinned)
					{
						// Gaps are 5 pixels between visible panels for unskinned Standard. They
						// are 2 pixels when unskinned in another style or skinned in Office2003,
						// VS2005 or Office2007, and 0 otherwise. The position step below uses the
						// same three cases.
						availableWidth -= 5 * (visiblePanelCount - 1);
					}
					else if (!this.IsActivexSkinned || this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2003 || this.VisualStyle == Janus.Windows.UI.VisualStyle.VS2005 || this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2007)
					{
						availableWidth -= 2 * (visiblePanelCount - 1);
					}
					
					// If the gaps use up the leftover space, Spring panels keep their MinWidth.
					if (availableWidth > 0)
					{
						// An even split, with the remainder added to the first Spring panel.
						// Example: width 500 with a grip leaves 479. A fixed 100-pixel panel and
						// two Spring panels with MinWidth 0 leave 379, and two 2-pixel gaps leave
						// 375. The average is 187 with remainder 1, so the Spring panels become
						// 188 and 187.
						int avgWidth = availableWidth / springPanels.Count;
						int remainder = availableWidth - avgWidth * springPanels.Count;
						
						foreach (UIStatusBarPanel panel in springPanels)
						{
							panel.hx += avgWidth;
							
							if (remainder > 0)
							{
								panel.hx += remainder;
								remainder = 0;
							}
						}
					}
				}
				#endregion
				
				#region and finally, compute control bounds for all panels
				
				// Panels start 3 pixels in from the left, matching the 3 already taken from the
				// budget.
				int pos = 3;
				foreach (UIStatusBarPanel panel in this._panels)
				{
					if (panel.Visible == false)
						continue;
					
					this.LayoutPanel(graphics, panel, style, formatString, pos);
					if (this.VisualStyle == Janus.Windows.UI.VisualStyle.Standard && !this.IsActivexSkinned)
					{
						pos += panel.hx + 5;
					}
					else if (!this.IsActivexSkinned || this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2003 || this.VisualStyle == Janus.Windows.UI.VisualStyle.VS2005 || this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2007)
					{
						pos += panel.hx + 2;
					}
					else
					{
						pos += panel.hx;
					}
				}
			}
			#endregion
			
			#region size of grip
			if (this.grip != null)
			{
				// The grip takes the rightmost 19 pixels at full client height.
				this.grip.Bounds = new Rectangle(ClientRectangle.Right - 19, ClientRectangle.Top, 19, ClientRectangle.Height);
			}
			#endregion
			
			this._computeLayout = false;
		}
		
		internal bool IsActivexSkinned
		{
			get
			{
				return this._isActivexSkinned;
			}
			set
			{
				if (this._isActivexSkinned != value)
				{
					this._isActivexSkinned = value;
					this.PropertyChanged();
				}
			}
		}
		
		/// <summary>
		/// While the mouse is over the grip, this reports the diagonal sizing cursor regardless of
		/// the cursor that was assigned.
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
				if (this.grip != null)
				{
					Point cursorPos = this.PointToClient(Cursor.Position);
					if (this.grip.Bounds.Contains(cursorPos))
					{
						return Cursors.SizeNWSE;
					}
				}
				
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}
		
		#endregion
		
		#region Protected methods
		#region OnXXX overridables
		
		
		/// <summary>
		/// Raises the Resize event.
		/// </summary>
		/// <remarks>
		/// OnResize is the method responsible for raising the Resize event. 
		/// OnResize also allows derived classes to handle the event without attaching 
		/// a delegate.  It is the preferred technique for handling the event in a derived class.
		/// </remarks>
		protected override void OnResize(EventArgs e)
		{
			// allow base class processing
			base.OnResize(e);
			
			// Recomputes the size of panels
			this.PropertyChanged();
		}
		
		/// <exclude/>
		protected override void OnParentChanged(EventArgs e)
		{
			// allow base class processing
			base.OnParentChanged(e);
			
			// The form returned by JNSCB.a becomes OwnerForm, which moves the Activated
			// subscription to it.
			Form parentForm = JNSCB.a(this);
			this.OwnerForm = parentForm;
		}
		
		/// <exclude/>
		protected override void OnFontChanged(EventArgs e)
		{
			// allow base class processing
			base.OnFontChanged(e);
			this.PropertyChanged();
		}
		
		/// <exclude/>
		[UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape during a grip drag ends the drag and restores the form size saved when the
			// drag began.
			if (keyData == Keys.Escape && this._resizeStartPoint != Point.Empty)
			{
				this._resizeStartPoint = Point.Empty;
				if (this._resizeStartSize != Size.Empty)
				{
					JNSCB.b(this).Size = this._resizeStartSize;
				}
				this._resizeStartSize = Size.Empty;
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Finds the panel under a given point.
		/// </summary>
		/// <param name="x">
		/// X coordinate, in pixels.
		/// </param>
		/// <param name="y">
		/// Y coordinate, in pixels.
		/// </param>
		/// <returns>
		/// The panel under the given point or <b>null</b> or <b>Nothing</b> if no panel exist at that location.
		/// </returns>
		public UIStatusBarPanel GetPanelAt(int x, int y)
		{
			// Searches visible panels in collection order against the ig rectangles from the last
			// layout, and the first match wins. Points in the gaps, in the grip or outside every
			// panel give null.
			if (this._panels != null)
			{
				foreach (UIStatusBarPanel panel in this._panels)
				{
					if (panel.Visible == false)
						continue;
					
					if (panel.ig.Contains(x, y))
					{
						return panel;
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Finds the panel under a given point.
		/// </summary>
		/// <param name="pt">
		/// The point, in client coordinates.
		/// </param>
		/// <returns>
		/// The panel under the given point or <b>null</b> or <b>Nothing</b> if no panel exist at that location.
		/// </returns>
		public UIStatusBarPanel GetPanelAt(Point pt)
		{
			return this.GetPanelAt(pt.X, pt.Y);
		}
		
		/// <summary>
		/// Finds panel at the Cursor position
		/// </summary>
		/// <returns>
		/// The panel under the cursor or <b>null</b> or <b>Nothing</b> if no panel exist at that location.
		/// </returns>
		public UIStatusBarPanel GetPanelAt()
		{
			Point clientPoint = this.PointToClient(Cursor.Position);
			return this.GetPanelAt(clientPoint.X, clientPoint.Y);
		}
		
		/// <exclude/>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Going through HotPanel also hides the tooltip and resets the old hot panel.
			this.HotPanel = null;
		}
		
		/// <exclude/>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			
			// While a grip drag is active and the mouse is captured, the form grows or shrinks by
			// the cursor's movement since the last step. If the form does not take the full
			// requested size, the stored point is shifted by the difference, so later movement is
			// measured from the form's real edge. Example: the cursor moves 30 right on a 400-wide
			// form, so 430 is requested; if the form stays at 420, mp.X is reduced by 10.
			if (this._resizeStartPoint != Point.Empty)
			{
				if (this.Capture)
				{
					// Resize form
					Point mp = Cursor.Position;
					Size os = new Size(this._resizeStartPoint.X - mp.X, this._resizeStartPoint.Y - mp.Y);
					
					// Get parent form
					Control topControl = JNSCB.b(this);
					Size currentSize = topControl.Size;
					os = new System.Drawing.Size(currentSize.Width - os.Width, topControl.Size.Height - os.Height);
					topControl.Size = os;
					
					if (topControl.Size.Width != os.Width)
					{
						mp.X = mp.X + (topControl.Size.Width - os.Width);
					}
					
					if (topControl.Size.Height != os.Height)
					{
						mp.Y = mp.Y + (topControl.Size.Height - os.Height);
					}
					
					this._resizeStartPoint = mp;
					topControl.Update();
				}
				else
				{
					// Losing the capture without a mouse-up ends the drag.
					this._resizeStartPoint = Point.Empty;
				}
				
				// Hot-panel tracking is suspended while dragging.
				return;
			}
			
			UIStatusBarPanel panel = this.GetPanelAt(e.X, e.Y);
			this.HotPanel = panel;
		}
		
		/// <exclude/>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			
			// Click carries no coordinates, so the panel is found from the current cursor
			// position.
			UIStatusBarPanel panel = this.GetPanelAt();
			if (panel != null)
			{
				StatusBarEventArgs x = new StatusBarEventArgs(panel);
				this.OnPanelClick(x);
			}
		}
		
		/// <exclude/>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			
			UIStatusBarPanel panel = this.GetPanelAt();
			if (panel != null)
			{
				StatusBarEventArgs x = new StatusBarEventArgs(panel);
				this.OnPanelDoubleClick(x);
			}
		}
		
		/// <exclude/>
		internal void HideToolTip()
		{
			if (this._customToolTip != null)
			{
				this._customToolTip.q();
				this._customToolTip = null;
			}
			
			if (this._toolTip != null)
			{
				this._toolTip.Dispose();
				this._toolTip = null;
			}
		}
		
		private void ShowToolTip(UIStatusBarPanel value)
		{
			// A null panel or empty tooltip text hides any tooltip. When ShowToolTips is false, an
			// existing tooltip is left as it is.
			if (value == null || (value.ToolTipText != null && value.ToolTipText.Length == 0))
			{
				this.HideToolTip();
				return;
			}
			
			if (this.ShowToolTips)
			{
				string toolTipText = value.ToolTipText;
				// VisualStyleSupport.c() chooses between the JNSAS tooltip, which is created once
				// and then given new text, and a standard ToolTip, whose text is set for the whole
				// status bar.
				if (Janus.Windows.UI.Internal.VisualStyleSupport.c())
				{
					if (this._customToolTip == null)
					{
						this._customToolTip = new Janus.Windows.UI.Internal.JNSAS(this.Font, this.AppliedColorScheme, this.UseCompatibleTextRendering);
						this._customToolTip.a(toolTipText, this);
					}
					else
					{
						this._customToolTip.a(toolTipText);
					}
				}
				else
				{
					if (this._toolTip == null)
					{
						this._toolTip = new System.Windows.Forms.ToolTip();
						this._toolTip.ShowAlways = true;
					}
					
					this._toolTip.SetToolTip(this, toolTipText);
				}
			}
		}
		
		/// <summary>
		/// Indicates whether a ToolTip is shown when the mouse passes over a panel.
		/// </summary>
		[
		Localizable(true),
		Description("Indicates whether a ToolTip is shown when the mouse passes over a panel."),
		DefaultValue(true)
		]
		public bool ShowToolTips
		{
			get
			{
				return this.showToolTips;
			}
			set
			{
				this.showToolTips = value;
			}
		}
		
		internal UIStatusBarPanel HotPanel
		{
			get
			{
				return this._hotPanel;
			}
			set
			{
				// Only an actual change of panel has effect. The old panel's b is called with
				// false, the tooltip follows the new panel, and the new panel's b is called with
				// true before PanelHover is raised. PanelHover therefore fires once each time the
				// mouse enters a panel.
				if (!System.Object.ReferenceEquals(this._hotPanel, value))
				{
					if (this._hotPanel != null)
					{
						this._hotPanel.b(false);
					}
					
					this._hotPanel = value;
					this.ShowToolTip(this._hotPanel);
					
					if (this._hotPanel != null)
					{
						this._hotPanel.b(true);
						StatusBarEventArgs e = new StatusBarEventArgs(this._hotPanel);
						this.OnPanelHover(e);
					}
				}
			}
		}
		
		/// <exclude/>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Releasing the button always ends any grip drag.
			this._resizeStartPoint = Point.Empty;
			this._resizeStartSize = Size.Empty;
		}
		
		/// <exclude/>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			if (this.grip != null)
			{
				// Pressing inside the grip starts a drag. The cursor's screen position and the
				// size of the control from JNSCB.b are saved for OnMouseMove and for Escape.
				if (this.grip.Bounds.Contains(e.X, e.Y))
				{
					this._resizeStartPoint = Cursor.Position;
					this._resizeStartSize = JNSCB.b(this).Size;
				}
			}
		}
		
		/// <exclude/>
		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		protected override void WndProc(ref Message m)
		{
			// Over the grip, WM_NCHITTEST answers HTBOTTOMRIGHT so the form is sized by the
			// system. If another bottom-docked sibling sits lower than this bar, the default
			// hit-test is kept and no sizing area is reported.
			if (m.Msg == WM_NCHITTEST)
			{
				if (this.CanShowSizeGrip)
				{
					Control.ControlCollection siblings = this.Parent.Controls;
					int count = siblings.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						Control item = siblings[index];
						if (!ReferenceEquals(item, this) && item.Dock == DockStyle.Bottom && item.Top > this.Top)
						{
							base.WndProc(ref m);
							return;
						}
					}
					
					Point cursorPos = this.PointToClient(Cursor.Position);
					if (this.grip != null)
					{
						if (this.grip.Bounds.Contains(cursorPos.X, cursorPos.Y))
						{
							m.Result = new IntPtr(HTBOTTOMRIGHT);
							return;
						}
					}
				}
			}
			else if (m.Msg == WM_ACTIVATEAPP)
			{
				// Switching applications may change toggle keys elsewhere, so the states are
				// refreshed on the next paint.
				this.mustUpdate = true;
				this.Invalidate();
			}
			
			base.WndProc(ref m);
		}
		
		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		/// <value>The background <see cref="System.Drawing.Color"/> of the control.</value>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new Color BackColor
		{
			get{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		
		internal Color ResolvedForeColor
		{
			get
			{
				// Only the default ControlText color defers to the applied scheme's
				// ControlTextColor; any other ForeColor is used as set.
				if (this.ForeColor == SystemColors.ControlText && this.AppliedColorScheme != null)
				{
					return this.AppliedColorScheme.ControlTextColor;
				}
				return base.ForeColor;
			}
		}
		
		internal Color ResolvedBackColor
		{
			get
			{
				// Handle case where BackColor is defined as control
				if (BackColor == SystemColors.Control)
				{
					// A BackColor left at SystemColors.Control is taken from the applied scheme
					// through JNSCB.a; any other color is used as set.
					return JNSCB.a(ColorName.Control, this.AppliedColorScheme);
				}
				else
				{
					return BackColor;
				}
			}
		}
		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}
		
		/// <exclude/>
		[
		Description("The color of the border of the panels")
		]
		public Color PanelsBorderColor
		{
			get
			{
				// Empty means the color is derived from the scheme's ControlDark through JNSCB.a.
				if (this._panelsBorderColor.IsEmpty)
				{
					return JNSCB.a(ColorName.ControlDark, this.AppliedColorScheme);
				}
				return this._panelsBorderColor;
			}
			set
			{
				if (this._panelsBorderColor != value)
				{
					this._panelsBorderColor = value;
					this.Invalidate();
				}
			}
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePanelsBorderColor()
		{
			return !this._panelsBorderColor.IsEmpty;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetPanelsBorderColor()
		{
			this.PanelsBorderColor = Color.Empty;
		}
		
		private Color GetPanelBorderColor(UIStatusBarPanel panel)
		{
			// A panel's own BorderColor takes precedence over the control-wide color.
			if (panel.BorderColor.IsEmpty)
			{
				return this.PanelsBorderColor;
			}
			return panel.BorderColor;
		}
		
		private TextFormat CreateFormatString()
		{
			// The TextFormat receives the opposite of UseCompatibleTextRendering. Text too wide
			// for its rectangle is trimmed with an ellipsis. A new format is built on every paint
			// and released with cyt at the end of OnPaint.
			TextFormat format = new TextFormat(!this.UseCompatibleTextRendering);
			format.a(false);
			format.b(StringAlignment.Center);
			
			format.a(StringTrimming.EllipsisCharacter);
			return format;
		}
		
		/// <exclude/>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The order matters. The key states are refreshed first, then the skin mode is chosen,
			// and only then is the layout computed, because the gaps between panels depend on the
			// skin mode.
			if (this.mustUpdate)
			{
				// Update panel values
				this.UpdateToggleKeyStates();
			}
			
			TextFormat formatString = this.CreateFormatString();
			// Panels are drawn with a copy, so filling in a missing ForeColor below does not alter
			// PanelsFormatStyle.
			UIFormatStyle rclCopy = new UIFormatStyle(this.PanelsFormatStyle);
			
			Region savedClip = null, previousClip = null;
			
			// Office2007 always paints skinned. Office2003 and VS2005 paint skinned when UseThemes
			// is on and VisualStyleSupport.a agrees. Changing IsActivexSkinned calls
			// PropertyChanged, so a mode switch also marks the layout stale and queues another
			// paint.
			if (this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2007)
				this.IsActivexSkinned = true;
			else if (this.UseThemes && Janus.Windows.UI.Internal.VisualStyleSupport.a(this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2003 || this.VisualStyle == Janus.Windows.UI.VisualStyle.VS2005))
				this.IsActivexSkinned = true;
			else
				this.IsActivexSkinned = false;
			
			if (this._computeLayout)
			{
				this.ComputeLayout(e.Graphics, formatString, rclCopy);
			}
			
			if (this.IsActivexSkinned)
			{
				// A new renderer is built for each paint from the current style and the Office2007
				// color settings. Office2007 paints the surface through c and the other skinned
				// styles through d.
				if (_officeRenderer == null)
					_officeRenderer = new Office2007Renderer(global::a.cxq("ᒻᓎᓋᓊᓛ"), this.VisualStyle, this.Office2007ColorScheme, this.Office2007CustomColor);
				
				// Paint appearance surface
				if (this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2007)
					this._officeRenderer.c(e.Graphics, ClientRectangle);
				else
					this._officeRenderer.d(e.Graphics, ClientRectangle);
			}
			else
			{
				Brush backColorBrush = null;
				// Unskinned Office-like styles get a vertical gradient from a blend of the Control
				// and Window colors down to Control. A zero-sized client area gets no brush, since
				// LinearGradientBrush does not accept an empty rectangle.
				if (this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2003 || this.VisualStyle == Janus.Windows.UI.VisualStyle.VS2005 || this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2007)
				{
					Color controlColor = JNSCB.a(ColorName.Control, this.AppliedColorScheme);
					Color lightColor = JNSCB.a(controlColor, JNSCB.a(ColorName.Window, this.AppliedColorScheme), 0.2f);
					if (ClientRectangle.Width > 0 &&  ClientRectangle.Height > 0)
						backColorBrush = new LinearGradientBrush(ClientRectangle, lightColor, controlColor, LinearGradientMode.Vertical);
				}
				else
				{
					backColorBrush = new SolidBrush(this.ResolvedBackColor);
				}
				
				if (backColorBrush != null)
				{
					e.Graphics.FillRectangle(backColorBrush, this.ClientRectangle);
					backColorBrush.Dispose();
					backColorBrush = null;
				}
			}
			
			if (rclCopy.ForeColor.IsEmpty)
			{
				// Office2007 forces IsActivexSkinned, so the renderer always exists on this
				// branch.
				if (this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2007)
					rclCopy.ForeColor = _officeRenderer.aa;
				else
					rclCopy.ForeColor = this.ResolvedForeColor;
			}
			
			// Panel drawing is clipped to just past the grip's left edge, so a wide panel cannot
			// paint over the grip. The previous clip is restored afterward.
			if (this.grip != null)
			{
				Rectangle clipRect = ClientRectangle;
				clipRect.Width = grip.Bounds.Left + 1;
				savedClip = new Region(clipRect);
				previousClip = e.Graphics.Clip;
				e.Graphics.Clip = savedClip;
			}
			
			// Paint panels
			foreach (UIStatusBarPanel panel in this._panels)
			{
				if (panel.Visible == false)
					continue;
				
				// Panels outside the invalidated area are skipped.
				Rectangle visibleRect = Rectangle.Intersect(e.ClipRectangle, panel.ig);
				if (visibleRect.Width > 0 && visibleRect.Height > 0)
				{
					this.PaintPanel(e.Graphics, panel, rclCopy, formatString);
				}
			}
			
			if (savedClip != null)
			{
				savedClip.Dispose();
				savedClip = null;
				e.Graphics.Clip = previousClip;
			}
			
			// The grip is drawn after the clip is restored, through the renderer when one exists
			// and otherwise with DrawGrip.
			if (this.grip != null)
			{
				if (this._officeRenderer != null)
					this._officeRenderer.a(e.Graphics, this.grip.Bounds, this.VisualStyle);
				else
					this.DrawGrip(e.Graphics, rclCopy);
			}
			
			// Releasing the renderer after every paint means it is null between paints.
			if (this._officeRenderer != null)
			{
				this._officeRenderer.czs();
				this._officeRenderer = null;
			}

			rclCopy.DisposeInternal();
			formatString.cyt();
			
			base.OnPaint(e);
		}

		/// <summary>
		/// Centers the image inside ie. For example, a 22-wide ie with a 16-wide image moves X
		/// right by 3. The image comes from panel.Image, otherwise from the ImageList by key and
		/// then by index, with its index passed along. The return value tells PaintPanel whether to
		/// treat centered text as following an image.
		/// </summary>
		private bool DrawPanelImage(Graphics graphics, UIStatusBarPanel panel, Color backColor)
		{
			Rectangle pos = panel.ie;
			Size imgSize = this.GetImageSize(panel);
			
			pos.X += (pos.Width - imgSize.Width) / 2;
			pos.Y += (pos.Height - imgSize.Height) / 2;
			pos.Size = imgSize;
			
			Image theImage = panel.Image;
			int imgIndex = -1;
			if (theImage == null && this._imageList != null)
			{
				if (panel.ImageKey.Length > 0 && this._imageList.Images.ContainsKey(panel.ImageKey))
				{
					theImage = this._imageList.Images[panel.ImageKey];
					imgIndex = this._imageList.Images.IndexOfKey(panel.ImageKey);
				}
				else if (panel.ImageIndex >= 0 && panel.ImageIndex < this._imageList.Images.Count)
				{
					theImage = this._imageList.Images[panel.ImageIndex];
					imgIndex = panel.ImageIndex;
				}
			}
			
			if (theImage != null || panel.Icon != null)
			{
				
				JNSCB.a(graphics, panel.Icon, theImage, imgIndex, this.ImageList, pos, this.Enabled, false, false, backColor, this.VisualStyle, this.IsActivexSkinned, null);
				return true;
			}
			
			return false;
		}
		
		private void DrawGrip(Graphics graphics, UIFormatStyle style)
		{
			// The grip area is inset 2 pixels from the left and 3 from the top and filled through
			// JNSCB.a with the style. Nine diagonal lines then form the ridges in three groups of
			// dark, dark and light. Each group starts 4 pixels further from the bottom-right
			// corner than the one before.
			Rectangle rect = this.grip.Bounds;
			
			// Ajust
			rect.Y += 3;
			rect.X += 2;
			rect.Height -= 3;

			JNSCB.a(graphics, style, rect, rect);
			
			Pen darkPen = new Pen(JNSCB.a(ColorName.ControlDark, this.AppliedColorScheme));
			Pen lightPen = new Pen(ControlPaint.LightLight(JNSCB.a(ColorName.Control, this.AppliedColorScheme)));
			
			// Drawing grip
			Rectangle rectG = grip.Bounds;
			rectG.Width -= 1;
			rectG.Height -= 1;
			graphics.DrawLine(darkPen, rectG.Right - 2, rectG.Bottom - 1, rectG.Right - 1, rectG.Bottom - 2);
			graphics.DrawLine(darkPen, rectG.Right - 3, rectG.Bottom - 1, rectG.Right - 1, rectG.Bottom - 3);
			graphics.DrawLine(lightPen, rectG.Right - 4, rectG.Bottom - 1, rectG.Right - 1, rectG.Bottom - 4);
			graphics.DrawLine(darkPen, rectG.Right - 6, rectG.Bottom - 1, rectG.Right - 1, rectG.Bottom - 6);
			graphics.DrawLine(darkPen, rectG.Right - 7, rectG.Bottom - 1, rectG.Right - 1, rectG.Bottom - 7);
			graphics.DrawLine(lightPen, rectG.Right - 8, rectG.Bottom - 1, rectG.Right - 1, rectG.Bottom - 8);
			graphics.DrawLine(darkPen, rectG.Right - 10, rectG.Bottom - 1, rectG.Right - 1, rectG.Bottom - 10);
			graphics.DrawLine(darkPen, rectG.Right - 11, rectG.Bottom - 1, rectG.Right - 1, rectG.Bottom - 11);
			graphics.DrawLine(lightPen, rectG.Right - 12, rectG.Bottom - 1, rectG.Right - 1, rectG.Bottom - 12);
			
			darkPen.Dispose();
			lightPen.Dispose();
		}
		
		private void PaintPanel(Graphics g, UIStatusBarPanel panel, UIFormatStyle style, TextFormat formatString)
		{
			// Get the style needed
			UIFormatStyle panelStyle = style.a(panel.FormatStyle);
			// The panel style is derived from the control style with a. When panel.b() is true, it
			// is layered further with HotPanelsFormatStyle and then the panel's HotFormatStyle.
			if (panel.b())
			{
				// Hot panel
				panelStyle = panelStyle.a(this.HotPanelsFormatStyle);
				panelStyle = panelStyle.a(panel.HotFormatStyle);
			}
			
			// Without a renderer, the panel slot is filled here; the skinned path has already
			// painted the surface.
			if (this._officeRenderer == null)
			{
				JNSCB.a(g, panelStyle, panel.ig, panel.ig);
			}
			
			// Draw panel content.
			if (panel.PanelType == StatusBarPanelType.Content || panel.PanelType == StatusBarPanelType.ToggleKeyState)
			{
				string text = panel.cxw();
				bool hasImage = this.DrawPanelImage(g, panel, panelStyle.BackColor);
				
				if (text.Length > 0)
				{
					// Centered text with an image is drawn Near because LayoutPanel has already
					// placed the text rectangle right after the centered image.
					if (panel.Alignment == HorizontalAlignment.Left)
					{
						// Near align (left)
						formatString.a(StringAlignment.Near);
					}
					else if (panel.Alignment == HorizontalAlignment.Right)
					{
						// Far (right)
						formatString.a(StringAlignment.Far);
					}
					else if (!hasImage)
					{
						// Else center text in panel
						formatString.a(StringAlignment.Center);
					}
					else
					{
						// Center starting on right of icon
						formatString.a(StringAlignment.Near);
					}
					
					Font font = panelStyle.czp(this.Font);
					formatString.a(g, text, panel.ic, font, panelStyle.czq());
				}
			}
			else if (panel.PanelType == StatusBarPanelType.ProgressBar)
			{
				// The value is turned into a percentage of the range. Example: min 10, max 110 and
				// value 60 give 50. A zero or negative range gives 0, and nothing is drawn.
				int percent = panel.ProgressBarValue;
				
				if (panel.ProgressBarMaxValue - panel.ProgressBarMinValue > 0)
				{
					// Width in %
					percent = (int)(((float)(percent - panel.ProgressBarMinValue) / (panel.ProgressBarMaxValue - panel.ProgressBarMinValue)) * 100);
				}
				else
				{
					percent = 0;
				}
				
				// The renderer draws the bar only when one exists and VisualStyleSupport.a() is
				// true. Otherwise the bar is a Highlight-colored fill inset 3 pixels: a 100-wide
				// slot gives 94 inner pixels, and at 50 percent the fill is 47 wide.
				if (_officeRenderer != null && Janus.Windows.UI.Internal.VisualStyleSupport.a())
				{
					// VS2005 or OFS
					if (percent > 0)
					{
						this._officeRenderer.a(g, panel.ig, percent);
					}
				}
				else
				{
					// With current skin
					if (percent > 0)
					{
						Rectangle gradRect = panel.ig;
						gradRect.Inflate(-3, -3);
						gradRect.Width = gradRect.Width * percent / 100;
						
						using (SolidBrush brush = new SolidBrush(JNSCB.a(ColorName.Highlight, this.AppliedColorScheme)))
						{
							g.FillRectangle(brush, gradRect);
						}
					}
				}
			}
			
			if (panel.DrawBorder)
			{
				// Unskinned Standard gets a sunken 3D border based on the panel or control
				// background. Other unskinned styles get a 1-pixel line in the resolved border
				// color, and skinned modes use the renderer.
				if (!this.IsActivexSkinned)
				{
					Color baseColor = panelStyle.BackColor;
					if (baseColor.IsEmpty)
						baseColor = this.ResolvedBackColor;
					
					if (this.VisualStyle == Janus.Windows.UI.VisualStyle.Standard)
						JNSCB.a(g, baseColor, panel.ig, BorderStyle.SunkenLight3D);
					else
					{
						Pen pen = new Pen(this.GetPanelBorderColor(panel));
						JNSCB.a(g, pen, panel.ig);
						pen.Dispose();
						pen = null;
					}
				}
				else
					this._officeRenderer.b(g, panel.ig, this.VisualStyle);
			}
			
			// The derived style is disposed after each panel is drawn.
			panelStyle.DisposeInternal();
		}
		
		void IVisualStyleManagerListener.OnDefaultSettingsChanged()
		{
			// Changed manager defaults only need a repaint here.
			this.Invalidate();
		}
		#endregion
		#endregion
	}
}
