/*
 * The fields the partial files .2 to .5 and v3 use under their short names, each with the one meaning all
 * its uses give it, and the members the slices call.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.ExplorerBar.Design;

namespace Janus.Windows.ExplorerBar
{
	public partial class ExplorerBar
	{
		/// <summary>
		/// The control's own vertical scroll bar.
		/// </summary>
		internal ExplorerBarScrollBar scrollBar;

		/// <summary>
		/// The client area left inside the border, where groups are laid out.
		/// </summary>
		internal Rectangle layoutArea;

		/// <summary>
		/// The border control kept over the client area, and its border width.
		/// </summary>
		private ItemsContainerControl borderControl;
		private int borderWidth;

		/// <summary>
		/// The painter of the standard look, created on demand and released after painting.
		/// </summary>
		internal JNSQ normalColors;

		/// <summary>
		/// The colour set of the current visual style and Office 2007 scheme.
		/// </summary>
		internal VisualStyleColors visualStyleColors;

		/// <summary>
		/// inLayout blocks reentry into the layout pass; ln, mo and me are the flags the pass clears and sets.
		/// </summary>
		private bool inLayout;
		private bool ln;
		private bool mo;
		private bool me;

		#region Other names of the fields in ExplorerBar.cs

		// Names the layout reader in ExplorerBar.LayoutFilesAndFormatStyles.cs gives the same fields: each is read under the key
		// WriteLayout writes that field under.
		private ImageDrawMode backgroundImageDrawMode { get { return this.watermarkDrawMode; } set { this.watermarkDrawMode = value; } }
		private float defaultBlend { get { return this.transparentBackgroundBlend; } set { this.transparentBackgroundBlend = value; } }
		private Effect effect { get { return this.backEffect; } set { this.backEffect = value; } }
		private bool showFocusRectangle { get { return this.doubleBuffering; } set { this.doubleBuffering = value; } }
		private OwnerDrawnArea ownerDrawnArea { get { return this.hotArea; } set { this.hotArea = value; } }
		private bool initializing { get { return this.beginInitCalled; } set { this.beginInitCalled = value; } }
		private JanusApplicationSettings applicationSettings { get { return this.customCaptionImages; } set { this.customCaptionImages = value; } }
		private AlphaMode GetBackColorAlphaMode() { return this.backColorAlphaMode; }
		private AlphaMode GetForeColorAlphaMode() { return this.foreColorAlphaMode; }

		#endregion

		/// <summary>
		/// The hot group header (hotHeaderGroup), the flags of UseDescriptionColor (useDescriptionColor), InternalFlag (internalFlag), the height of
		/// the laid-out groups (contentHeight) and the left offset of the layout (lm).
		/// </summary>
		private ExplorerBarGroup hotHeaderGroup;
		private bool useDescriptionColor;
		private int scrollLine;
		private bool layoutDone;
		private bool closeButtonPressed;
		private bool animationRunning;
		private ExplorerBarItem lu;
		private ExplorerBarItem pressedItem;

		/// <summary>
		/// The header pressed by OnMouseDown (GetPressedGroup, set by SetPressedGroup) and the pressed item (GetPressedItem, set by SetPressedItem), held in pressedItem, which
		/// the item painter shows as pressed while it has the focus state; OnMouseUp acts on them and clears both.
		/// </summary>
		private ExplorerBarGroup pressedGroup;

		/// <summary>
		/// RefreshVisualStyle hands each format style the colours of the current visual style (visualStyleColors).
		/// </summary>
		private void ApplyThemeColors(ExplorerBarFormatStyle style)
		{
			style.SetThemeColors(this.visualStyleColors);
		}

		/// <summary>
		/// The Office 2007 painter (ColorScheme) for the control's Office 2007 colour scheme and custom colour,
		/// kept in office2007Painter; RefreshVisualStyle clears office2007Painter, so a new scheme or colour gets a new painter.
		/// </summary>
		private global::Janus.Windows.ExplorerBar.ColorScheme office2007Painter;
		internal global::Janus.Windows.ExplorerBar.ColorScheme GetOffice2007Painter()
		{
			if (this.office2007Painter == null)
			{
				this.office2007Painter = new global::Janus.Windows.ExplorerBar.ColorScheme(this.Office2007ColorScheme, this.Office2007CustomColor);
			}
			return this.office2007Painter;
		}
		private ExplorerBarGroup GetPressedGroup() { return this.pressedGroup; }
		private ExplorerBarItem GetPressedItem() { return this.pressedItem; }
		private void SetPressedGroup(ExplorerBarGroup group)
		{
			if (this.pressedGroup != group)
			{
				this.pressedGroup = group;
				this.Invalidate();
			}
		}
		private void SetPressedItem(ExplorerBarItem item)
		{
			if (this.pressedItem != item)
			{
				this.pressedItem = item;
				this.Invalidate();
			}
		}
		private bool lv;
		private bool nd;
		private bool inPaint;
		private bool kx;
		private bool kt;
		private bool mc;
		private bool internalFlag;
		private int contentHeight;
		private int lm;

		/// <summary>
		/// The state styles of items (itemStateStyles), group headers (itemCustomGroupStateStyles) and special group headers (itemSubItemStateStyles), and the
		/// background style (backgroundItemStyle): the fields of ExplorerBar.cs that WriteLayout writes under the keys the
		/// layout reader in ExplorerBar.LayoutFilesAndFormatStyles.cs reads them from. The other names are their states.
		/// </summary>
		private ExplorerBarStateStyles stateStyles { get { return this.itemStateStyles; } }
		private ExplorerBarStateStyles stateStylesForGroupsHeader { get { return this.itemCustomGroupStateStyles; } }
		private ExplorerBarStateStyles stateStylesForSpecialGroupsHeader { get { return this.itemSubItemStateStyles; } }
		private ExplorerBarFormatStyle backgroundFormatStyle { get { return this.backgroundItemStyle; } }
		private ExplorerBarFormatStyle itemsFormatStyle { get { return this.itemStateStyles.FormatStyle; } }
		private ExplorerBarFormatStyle selectedItemStyle { get { return this.itemStateStyles.SelectedFormatStyle; } }
		private ExplorerBarFormatStyle hoverItemStyle { get { return this.itemStateStyles.HotFormatStyle; } }
		private ExplorerBarFormatStyle groupsFormatStyle { get { return this.itemCustomGroupStateStyles.FormatStyle; } }
		private ExplorerBarFormatStyle hoverFormatStyle { get { return this.itemCustomGroupStateStyles.HotFormatStyle; } }
		private ExplorerBarFormatStyle specialFormatStyle { get { return this.itemSubItemStateStyles.FormatStyle; } }
		private ExplorerBarFormatStyle hoverSpecialGroupFormatStyle { get { return this.itemSubItemStateStyles.HotFormatStyle; } }

		/// <summary>
		/// Represents the collection of the ExplorerBarGroup objects contained in this ExplorerBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Data")]
		[Editor(typeof(GroupEditor), typeof(UITypeEditor))]
		public ExplorerBarGroupCollection Groups
		{
			get { return this.groups; }
		}

		/// <summary>
		/// The ImageList that provides the images of groups and items.
		/// </summary>
		[DefaultValue(null)]
		[Category("Appearance")]
		public ImageList ImageList
		{
			get { return this.images; }
			set
			{
				if (this.images != value)
				{
					this.images = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Raises ItemClick for an item that was clicked or whose click was invoked.
		/// </summary>
		internal void InvokeItemClick(ExplorerBarItem item)
		{
			this.OnItemClick(new ItemEventArgs(item));
		}

		/// <summary>
		/// The colour sets of the areas, each updated from the colour scheme when the system colours change.
		/// </summary>
		private VisualStyleColors jt;
		private VisualStyleColors ju;
		private VisualStyleColors jv;

		private Color office2007CustomColor = Color.Empty;
		private string colorScheme;

		/// <summary>
		/// Specifies the appearance of the control. Default is stored as Standard.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(VisualStyle.Standard)]
		public VisualStyle VisualStyle
		{
			get
			{
				// The colour scheme of the VisualStyleManager wins over the local field; a style without a case
				// here, such as Office2003, maps to Office2003.
				if (this.GetManagerColorScheme() != null)
				{
					switch (this.GetManagerColorScheme().VisualStyle)
					{
						case Janus.Windows.Common.VisualStyle.Standard:
							return VisualStyle.Standard;
						case Janus.Windows.Common.VisualStyle.VS2005:
							return VisualStyle.VS2005;
						case Janus.Windows.Common.VisualStyle.Office2007:
							return VisualStyle.Office2007;
						default:
							return VisualStyle.Office2003;
					}
				}
				return this.visualStyle;
			}
			set
			{
				if (value == VisualStyle.Default)
				{
					value = VisualStyle.Standard;
				}
				if (this.visualStyle != value)
				{
					this.visualStyle = value;
					this.RefreshVisualStyle();
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// The colour scheme used when VisualStyle is Office2007.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(Office2007ColorScheme.Default)]
		public Office2007ColorScheme Office2007ColorScheme
		{
			get { return this.office2007ColorScheme; }
			set
			{
				if (this.office2007ColorScheme != value)
				{
					this.office2007ColorScheme = value;
					this.RefreshVisualStyle();
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// The base colour of the Custom Office 2007 colour scheme.
		/// </summary>
		[Category("Appearance")]
		public Color Office2007CustomColor
		{
			get { return this.office2007CustomColor; }
			set
			{
				if (this.office2007CustomColor != value)
				{
					this.office2007CustomColor = value;
					this.RefreshVisualStyle();
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// The VisualStyleManager whose colour scheme defines the appearance of the control.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(null)]
		public VisualStyleManager VisualStyleManager
		{
			get { return this.visualStyleManager; }
			set
			{
				if (this.visualStyleManager != value)
				{
					if (this.visualStyleManager != null)
					{
						this.visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(this.VisualStyleManager_ColorSchemeChanged);
					}
					this.visualStyleManager = value;
					if (this.visualStyleManager != null)
					{
						this.visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(this.VisualStyleManager_ColorSchemeChanged);
					}
					this.RefreshVisualStyle();
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// The name of the colour scheme in the VisualStyleManager; null takes the manager's default scheme.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(null)]
		[Editor(typeof(ColorSchemeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ColorSchemeConverter))]
		public string ColorScheme
		{
			get { return this.colorScheme; }
			set
			{
				if (this.colorScheme != value)
				{
					this.colorScheme = value;
					this.RefreshVisualStyle();
					this.Invalidate(true);
				}
			}
		}

		private void VisualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			if (e.ColorScheme == null || e.ColorScheme == this.GetManagerColorScheme())
			{
				this.RefreshVisualStyle();
				this.Invalidate(true);
			}
		}

		/// <summary>
		/// The colour scheme of the VisualStyleManager that applies to this control, or null without a manager.
		/// </summary>
		internal JanusColorScheme GetManagerColorScheme()
		{
			if (this.visualStyleManager == null)
			{
				return null;
			}
			// A null name takes the manager's default scheme, or its first one when it names no default.
			return this.visualStyleManager.ColorSchemes[this.colorScheme];
		}

		void IVisualStyleManagerListener.OnDefaultSettingsChanged()
		{
			this.RefreshVisualStyle();
			this.Invalidate(true);
		}

		/// <summary>
		/// Runs the licence check, then creates the collections, the format and state styles, the visual style
		/// areas, the watermark image and the hidden vertical scroll bar.
		/// </summary>
		private void InitClass()
		{
			this.CheckLicense();
			this.groups = new ExplorerBarGroupCollection(this);
			this.layouts = new ExplorerBarLayoutCollection(this);
			// kx is the bar's selectable flag, on by default: it lets ActiveItem
			// and ActiveGroup take values and a click take the focus.
			this.kx = true;
			this.SetStyle(ControlStyles.Selectable, true);
			this.backgroundItemStyle = new ExplorerBarFormatStyle(this, PredefinedStyle.ControlBackground);
			this.itemStateStyles = new ExplorerBarStateStyles(this);
			this.itemCustomGroupStateStyles = new ExplorerBarStateStyles(this, new ExplorerBarFormatStyle(this, PredefinedStyle.GroupHeader), null, null);
			this.itemSubItemStateStyles = new ExplorerBarStateStyles(this, new ExplorerBarFormatStyle(this, PredefinedStyle.SpecialGroupHeader), null, null);
			this.visualStyleAreas = new ExplorerBarVisualStyleAreas(this);
			this.watermarkImage = new ExplorerBarWatermarkImage(this);
			this.scrollBar = new ExplorerBarScrollBar(ScrollBarType.Vertical);
			this.scrollBar.Visible = false;
			this.scrollBar.ValueChanged += new EventHandler(this.ScrollBar_ValueChanged);
			this.Controls.Add(this.scrollBar);
			this.RefreshVisualStyle();
		}

		/// <summary>
		/// Loads the header button glyphs once for all bars; the images are blank placeholders, as the repo
		/// holds no image resources.
		/// </summary>
		private static void LoadImages()
		{
			if (IMAGES_LOADED)
			{
				return;
			}
			HeaderButtonImages.Load(new Bitmap(16, 16), new Bitmap(16, 16), new Bitmap(16, 16), new Bitmap(16, 16), new Bitmap(16, 16));
			IMAGES_LOADED = true;
		}

		/// <summary>
		/// Validates the licence through the provider named on the class. At run time the saved key is read
		/// by RuntimeLicenseContext; the previous context is put back afterwards.
		/// </summary>
		private void CheckLicense()
		{
			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				lock (typeof(LicenseManager))
				{
					LicenseContext savedContext = LicenseManager.CurrentContext;
					try
					{
						LicenseManager.CurrentContext = new RuntimeLicenseContext();
						this.licenseProvider = (ExplorerBarLicenseProvider.ExplorerBarLicense)LicenseManager.Validate(typeof(ExplorerBar), this);
					}
					finally
					{
						LicenseManager.CurrentContext = savedContext;
					}
				}
			}
			else
			{
				this.licenseProvider = (ExplorerBarLicenseProvider.ExplorerBarLicense)LicenseManager.Validate(typeof(ExplorerBar), this);
			}
		}

		private string settingsKey = "";

		/// <summary>
		/// Which areas take which visual style.
		/// </summary>
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarVisualStyleAreas VisualStyleAreas
		{
			get { return this.visualStyleAreas; }
		}

		/// <summary>
		/// The style of the vertical scroll bar.
		/// </summary>
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ControlStyle ScrollBarStyle
		{
			get { return this.scrollBar.Style; }
		}

		/// <summary>
		/// The key under which the control's settings are stored in the application settings.
		/// </summary>
		[DefaultValue("")]
		public string SettingsKey
		{
			get { return this.settingsKey; }
			set { this.settingsKey = value; }
		}

		/// <summary>
		/// Whether the focused group or item shows a focus rectangle.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowFocusRectangle
		{
			get { return this.showFocusRectangle; }
			set
			{
				if (this.showFocusRectangle != value)
				{
					this.showFocusRectangle = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Whether text is drawn with GDI+ (true) or GDI; unset, the VisualStyleManager default applies.
		/// </summary>
		public bool UseCompatibleTextRendering
		{
			get { return this.useCompatibleTextRendering ?? VisualStyleManager.DefaultUseCompatibleTextRendering; }
			set
			{
				this.useCompatibleTextRendering = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// The share of BlendColor mixed into the back colours of styles that set no Blend of their own.
		/// </summary>
		[DefaultValue(0f)]
		public float DefaultBlend
		{
			get { return this.transparentBackgroundBlend; }
			set
			{
				this.transparentBackgroundBlend = value;
				this.Invalidate(true);
			}
		}

		/// <summary>
		/// The colour that blends with the back colours of the format styles.
		/// </summary>
		public Color BlendColor
		{
			get { return this.blendColor; }
			set
			{
				this.blendColor = value;
				this.Invalidate(true);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBlendColor()
		{
			return !this.blendColor.IsEmpty;
		}

		/// <summary>
		/// The colour of the border when BorderStyle is Flat.
		/// </summary>
		public Color FlatBorderColor
		{
			get { return this.flatBorderColor; }
			set
			{
				this.flatBorderColor = value;
				this.Invalidate();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFlatBorderColor()
		{
			return !this.flatBorderColor.IsEmpty;
		}

		public AlphaMode BackColorAlphaMode
		{
			get { return this.backColorAlphaMode; }
			set
			{
				this.backColorAlphaMode = value;
				this.Invalidate(true);
			}
		}

		public AlphaMode ForeColorAlphaMode
		{
			get { return this.foreColorAlphaMode; }
			set
			{
				this.foreColorAlphaMode = value;
				this.Invalidate(true);
			}
		}

		/// <summary>
		/// Repaints the control and its child controls.
		/// </summary>
		internal void InvalidateAll()
		{
			this.Invalidate(true);
		}

		/// <summary>
		/// True when area is among ThemedAreas and the system paints with visual styles.
		/// </summary>
		private bool IsAreaThemed(ThemedArea area)
		{
			return (this.ThemedAreas & area) == area && JNSQ.a(false);
		}

		/// <summary>
		/// True when area is among the OwnerDrawnArea flags, so DrawExplorerBarArea is raised for it.
		/// </summary>
		internal bool IsExplorerBarElementOwnerDrawn(OwnerDrawnArea area)
		{
			return (this.OwnerDrawnArea & area) == area;
		}

		private VisualStyle GetStyle(ExplorerArea area)
		{
			return this.GetAreaVisualStyle(area);
		}

		/// <summary>
		/// Lays the groups out with a graphics of the control, as InnerHeight does.
		/// </summary>
		private void AdjustSize()
		{
			using (Graphics g = this.CreateGraphics())
			{
				this.AdjustSize(g);
			}
		}

		/// <summary>
		/// A full relayout followed by a repaint. The layout measures with a Graphics of the control, so before
		/// its window exists (the collections call this while the constructor runs) it is left to the first
		/// paint, which lays out while layoutDone is false.
		/// </summary>
		internal void Relayout()
		{
			if (this.IsHandleCreated)
				this.AdjustSize();
			else
				this.layoutDone = false;
			this.Invalidate();
		}

		private ExplorerBarItem selectedItem;

		/// <summary>
		/// The item that appears selected: the old item's Selected is
		/// cleared before the new one's is set, then the control is repainted.
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarItem SelectedItem
		{
			get { return this.selectedItem; }
			set
			{
				if (this.selectedItem != value)
				{
					if (this.selectedItem != null)
					{
						this.selectedItem.Selected = false;
					}
					this.selectedItem = value;
					if (this.selectedItem != null)
					{
						this.selectedItem.Selected = true;
					}
					this.Invalidate();
				}
			}
		}

		#region HitTest

		public HitTest HitTest()
		{
			return this.HitTest(this.PointToClient(Cursor.Position));
		}

		public HitTest HitTest(int x, int y)
		{
			return this.HitTest(new Point(x, y));
		}

		/// <summary>
		/// The visible scroll bar shadows what lies beneath it; groups are tested in collection order, and in a
		/// header the expand button comes before the close button.
		/// </summary>
		public HitTest HitTest(Point pt)
		{
			if (this.scrollBar.Visible && this.scrollBar.Bounds.Contains(pt))
			{
				return Janus.Windows.ExplorerBar.HitTest.ScrollBar;
			}
			foreach (ExplorerBarGroup group in this.groups)
			{
				if (group.GetHeaderBounds().Contains(pt))
				{
					if (group.GetExpandButtonBounds().Contains(pt))
					{
						return Janus.Windows.ExplorerBar.HitTest.CollapseHeaderButton;
					}
					if (group.GetCloseButtonBounds().Contains(pt))
					{
						return Janus.Windows.ExplorerBar.HitTest.CloseHeaderButton;
					}
					return Janus.Windows.ExplorerBar.HitTest.ExplorerBarGroup;
				}
				else if (group.GetItemsAreaBounds().Contains(pt))
				{
					return Janus.Windows.ExplorerBar.HitTest.ExplorerBarItem;
				}
			}
			return Janus.Windows.ExplorerBar.HitTest.None;
		}

		public ExplorerBarItem GetItemAt()
		{
			Point pt = this.PointToClient(Cursor.Position);
			return this.FindItemAt(pt.X, pt.Y);
		}

		public ExplorerBarItem GetItemAt(int x, int y)
		{
			return this.FindItemAt(x, y);
		}

		public ExplorerBarItem GetItemAt(Point point)
		{
			return this.FindItemAt(point.X, point.Y);
		}

		public ExplorerBarGroup GetGroupAt()
		{
			Point pt = this.PointToClient(Cursor.Position);
			return this.FindGroupHeaderAt(pt.X, pt.Y);
		}

		public ExplorerBarGroup GetGroupAt(int x, int y)
		{
			return this.FindGroupHeaderAt(x, y);
		}

		public ExplorerBarGroup GetGroupAt(Point point)
		{
			return this.FindGroupHeaderAt(point.X, point.Y);
		}

		/// <summary>
		/// The visible group whose header contains the point; a point in a group's body gives null.
		/// </summary>
		private ExplorerBarGroup FindGroupHeaderAt(int x, int y)
		{
			foreach (ExplorerBarGroup group in this.groups)
			{
				if (group.Visible && group.GetHeaderBounds().Contains(x, y))
				{
					return group;
				}
			}
			return null;
		}

		#endregion

		#region Component settings and shortcuts

		private bool saveSettings;

		/// <summary>
		/// Whether the control saves its layout into the application settings when it is disposed.
		/// </summary>
		[DefaultValue(false)]
		public bool SaveSettings
		{
			get { return this.saveSettings; }
			set { this.saveSettings = value; }
		}

		/// <summary>
		/// Loads the layout saved in the application settings under SettingsKey, if there is one.
		/// </summary>
		public void LoadComponentSettings()
		{
			if (this.DesignMode)
			{
				return;
			}
			byte[] settingsBytes = this.ApplicationSettings.LayoutSettings;
			if (settingsBytes != null && settingsBytes.Length > 0)
			{
				using (MemoryStream settingStream = new MemoryStream(settingsBytes))
				{
					this.LoadLayoutFile(settingStream);
				}
			}
		}

		/// <summary>
		/// Saves the layout of the control into the application settings under SettingsKey.
		/// </summary>
		public void SaveComponentSettings()
		{
			using (MemoryStream settingsStream = new MemoryStream())
			{
				this.SaveLayoutFile(settingsStream);
				this.ApplicationSettings.LayoutSettings = settingsStream.ToArray();
			}
			this.ApplicationSettings.Save();
		}

		public void ResetComponentSettings()
		{
			if (this.DesignMode)
			{
				return;
			}
			this.ApplicationSettings.Reset();
			this.LoadComponentSettings();
		}

		/// <summary>
		/// Key presses in the parent form (or its active MDI child) fire the first enabled item whose Shortcut
		/// they match.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message msg)
		{
			if (this.parentForm == null || !this.parentForm.Enabled || !this.Enabled)
			{
				return false;
			}
			UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
			uIPermission.Assert();
			try
			{
				if (!object.ReferenceEquals(this.parentForm, Form.ActiveForm))
				{
					if (Form.ActiveForm == null || Form.ActiveForm.ActiveMdiChild == null || !object.ReferenceEquals(Form.ActiveForm.ActiveMdiChild, this.parentForm))
					{
						return false;
					}
				}
			}
			catch
			{
				return false;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			Shortcut shortcut;
			if (msg.Msg == 256)
			{
				shortcut = (Shortcut)this.GetShortcut(msg.WParam);
			}
			else if (msg.Msg == 260)
			{
				if (msg.WParam.ToInt32() == 121)
				{
					shortcut = (Shortcut)this.GetShortcut(msg.WParam);
				}
				else
				{
					shortcut = (Shortcut)(262144 + msg.WParam.ToInt32());
				}
			}
			else
			{
				return false;
			}
			return Enum.IsDefined(typeof(Shortcut), shortcut) && this.ProcessShortcut(shortcut);
		}

		/// <summary>
		/// The key code in wParam with the Shift and Control flags held now; with Alt held, the key code alone.
		/// </summary>
		private int GetShortcut(IntPtr wParam)
		{
			int num = wParam.ToInt32();
			if ((Control.ModifierKeys & Keys.Alt) != Keys.Alt)
			{
				if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					num += 65536;
				}
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					num += 131072;
				}
			}
			return num;
		}

		/// <summary>
		/// Clicks the first enabled link item of an enabled group whose Shortcut matches.
		/// </summary>
		private bool ProcessShortcut(Shortcut shortcut)
		{
			foreach (ExplorerBarGroup group in this.groups)
			{
				if (group.Enabled)
				{
					foreach (ExplorerBarItem item in group.Items)
					{
						if (item.Enabled && item.ItemType == ItemType.LinkButton && item.Shortcut == shortcut)
						{
							item.InvokeOnClick();
							return true;
						}
					}
				}
			}
			return false;
		}

		#endregion

		private BorderStyle GetBorderStyle()
		{
			return this.borderStyle;
		}

		private bool ShowGroupFrame(ExplorerBarGroup group)
		{
			return this.ShowsGroupBorder(group);
		}

		ExplorerBar IExplorerBarOwner.ExplorerBar
		{
			get { return this; }
		}
	}
}
