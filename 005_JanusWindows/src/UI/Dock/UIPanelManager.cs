// The docking manager: it holds the top-level panels of one form,
// hands them its settings and styles, and counts layout suspensions.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Dock
{
	[ToolboxItem(true)]
	public partial class UIPanelManager : Component, ISupportInitialize, IPanelContainer, IJanusXmlLayoutsSupport
	{
		private UIPanelCollection _panels;
		private Control _containerControl;
		private DefaultPanelSettings _defaultPanelSettings;
		private TabbedMdiSettings _tabbedMdiSettings;
		private UIFormatStyle _tabStripFormatStyle = new UIFormatStyle();
		private ImageList _imageList;
		private ImageList _largeImageList;
		private PanelVisualStyle _visualStyle = PanelVisualStyle.Standard;
		private TabGroupStyle _defaultTabGroupStyle = TabGroupStyle.Tab;
		private bool _allowPanelDrag = true;
		private bool _allowPanelDrop = true;
		private bool _allowPanelResize = true;
		private bool _useCompatibleTextRendering;
		private bool _useThemes = true;
		private int _splitterSize = 4;
		private Color _backColorAutoHideStrip = Color.Empty;
		private Color _backColorResizeBar = Color.Empty;
		private Color _backColorSplitter = Color.Empty;
		private Color _backColorGradientAutoHideStrip = Color.Empty;
		private Color _backColorGradientResizeBar = Color.Empty;
		private Color _backColorGradientSplitter = Color.Empty;
		private OfficeColorScheme _officeColorScheme = OfficeColorScheme.Blue;
		private Color _officeCustomColor = Color.Empty;
		private Office2007ColorScheme _office2007ColorScheme = Office2007ColorScheme.Blue;
		private Color _office2007CustomColor = Color.Empty;
		private int _layoutSuspendCount;
		private bool _initializing;
		private PanelPainterBase _painter;
		private PanelColorTable _colorTable;
		private UIPanelBase _activePanel;
		private Guid _id = Guid.NewGuid();
		private PanelInfo _dockedInfo;
		private PanelInfo _floatingInfo;
		private UIAutoHideStrip[] _autoHideStrips = new UIAutoHideStrip[4];
		private UIPanelLayoutCollection _layouts;
		private BuiltInTextList _builtInTexts;
		private UIPanelLayout _currentLayout;
		internal bool _inDesigner;

		public UIPanelManager()
		{
			_panels = new UIPanelCollection(this, true);
			_defaultPanelSettings = new DefaultPanelSettings();
			_tabbedMdiSettings = new TabbedMdiSettings(this);
			_layouts = new UIPanelLayoutCollection(this);
			_builtInTexts = new BuiltInTextList(this);
		}

		public UIPanelManager(IContainer container) : this()
		{
			container.Add(this);
		}

		#region Properties

		/// <summary>
		/// The panels docked or floating directly in the manager (groups hold their own panels).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIPanelCollection Panels
		{
			get { return _panels; }
		}

		/// <summary>
		/// The form or control that holds the docked panels.
		/// </summary>
		[DefaultValue(null)]
		public Control ContainerControl
		{
			get { return _containerControl; }
			set
			{
				if (_containerControl != value)
				{
					_containerControl = value;
					foreach (UIPanelBase panel in _panels)
						panel.OnHolderChanged();
					UpdateLayout();
					UpdateTabbedMdi();
				}
			}
		}

		/// <summary>
		/// The texts the panels show on their own, which a program may replace.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BuiltInTextList BuiltInTexts
		{
			get { return _builtInTexts; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DefaultPanelSettings DefaultPanelSettings
		{
			get { return _defaultPanelSettings; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TabbedMdiSettings TabbedMdiSettings
		{
			get { return _tabbedMdiSettings; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle TabStripFormatStyle
		{
			get { return _tabStripFormatStyle; }
		}

		[DefaultValue(null)]
		public ImageList ImageList
		{
			get { return _imageList; }
			set { _imageList = value; RefreshPanels(); }
		}

		[DefaultValue(null)]
		public ImageList LargeImageList
		{
			get { return _largeImageList; }
			set { _largeImageList = value; RefreshPanels(); }
		}

		[DefaultValue(PanelVisualStyle.Standard)]
		public PanelVisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				if (_visualStyle != value)
				{
					_visualStyle = value;
					_painter = null; _colorTable = null;
					RefreshPanels();
				}
			}
		}

		[DefaultValue(TabGroupStyle.Tab)]
		public TabGroupStyle DefaultTabGroupStyle
		{
			get { return _defaultTabGroupStyle; }
			set { _defaultTabGroupStyle = value; }
		}

		[DefaultValue(true)]
		public bool AllowPanelDrag
		{
			get { return _allowPanelDrag; }
			set { _allowPanelDrag = value; }
		}

		[DefaultValue(true)]
		public bool AllowPanelDrop
		{
			get { return _allowPanelDrop; }
			set { _allowPanelDrop = value; }
		}

		[DefaultValue(true)]
		public bool AllowPanelResize
		{
			get { return _allowPanelResize; }
			set { _allowPanelResize = value; }
		}

		[DefaultValue(false)]
		public bool UseCompatibleTextRendering
		{
			get { return _useCompatibleTextRendering; }
			set { _useCompatibleTextRendering = value; RefreshPanels(); }
		}

		[DefaultValue(true)]
		public bool UseThemes
		{
			get { return _useThemes; }
			set { _useThemes = value; _colorTable = null; RefreshPanels(); }
		}

		[DefaultValue(4)]
		public int SplitterSize
		{
			get { return _splitterSize; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				_splitterSize = value;
				UpdateLayout();
			}
		}

		public Color BackColorAutoHideStrip
		{
			get { return _backColorAutoHideStrip.IsEmpty ? SystemColors.ControlDark : _backColorAutoHideStrip; }
			set { _backColorAutoHideStrip = value; RefreshPanels(); }
		}

		public Color BackColorResizeBar
		{
			get { return _backColorResizeBar.IsEmpty ? SystemColors.Control : _backColorResizeBar; }
			set { _backColorResizeBar = value; }
		}

		public Color BackColorSplitter
		{
			get { return _backColorSplitter.IsEmpty ? SystemColors.Control : _backColorSplitter; }
			set { _backColorSplitter = value; RefreshPanels(); }
		}

		public Color BackColorGradientAutoHideStrip
		{
			get { return _backColorGradientAutoHideStrip; }
			set { _backColorGradientAutoHideStrip = value; RefreshPanels(); }
		}

		public Color BackColorGradientResizeBar
		{
			get { return _backColorGradientResizeBar; }
			set { _backColorGradientResizeBar = value; }
		}

		public Color BackColorGradientSplitter
		{
			get { return _backColorGradientSplitter; }
			set { _backColorGradientSplitter = value; RefreshPanels(); }
		}

		[DefaultValue(OfficeColorScheme.Blue)]
		public OfficeColorScheme OfficeColorScheme
		{
			get { return _officeColorScheme; }
			set { _officeColorScheme = value; _painter = null; _colorTable = null; RefreshPanels(); }
		}

		public Color OfficeCustomColor
		{
			get { return _officeCustomColor; }
			set { _officeCustomColor = value; _painter = null; _colorTable = null; RefreshPanels(); }
		}

		[DefaultValue(Office2007ColorScheme.Blue)]
		public Office2007ColorScheme Office2007ColorScheme
		{
			get { return _office2007ColorScheme; }
			set { _office2007ColorScheme = value; _painter = null; _colorTable = null; RefreshPanels(); }
		}

		public Color Office2007CustomColor
		{
			get { return _office2007CustomColor; }
			set { _office2007CustomColor = value; _painter = null; _colorTable = null; RefreshPanels(); }
		}

		/// <summary>
		/// The panel that holds the focus, or null.
		/// </summary>
		[Browsable(false)]
		public UIPanelBase ActivePanel
		{
			get { return _activePanel; }
		}

		/// <summary>
		/// The painter that draws the panels of this manager in its visual style (the PanelPainterBase family).
		/// </summary>
		internal PanelPainterBase PanelLayoutStyle
		{
			get
			{
				if (_painter == null)
				{
					switch (_visualStyle)
					{
						case PanelVisualStyle.VS2005:
							_painter = new VS2005PanelPainter(this);
							break;
						case PanelVisualStyle.Office2003:
							_painter = new Office2003PanelPainter(this);
							break;
						case PanelVisualStyle.Office2007:
							_painter = new Office2007PanelPainter(this, true);
							break;
						case PanelVisualStyle.VS2010:
							_painter = new VS2010PanelPainter(this, true);
							break;
						case PanelVisualStyle.Office2010:
							_painter = new Office2010PanelPainter(this);
							break;
						default:
							_painter = new StandardPanelPainter(this);
							break;
					}
				}
				return _painter;
			}
		}

		internal PanelPainterBase Renderer
		{
			get { return this.PanelLayoutStyle; }
		}

		internal PanelPainterBase GetPanelRenderer()
		{
			return this.PanelLayoutStyle;
		}

		internal PanelPainterBase GetDisplayManager()
		{
			return this.PanelLayoutStyle;
		}

		/// <summary>
		/// A colour of the manager's palette in its visual style.
		/// </summary>
		internal Color GetDefaultColor(PanelColors color)
		{
			if (_colorTable == null)
			{
				_colorTable = new JNSB(_visualStyle, _useThemes, GetJanusColorScheme(), _officeColorScheme, _officeCustomColor);
			}
			return _colorTable[color];
		}

		// The colour scheme of the visual style manager the panels take their colours from, or null.
		internal JanusColorScheme GetJanusColorScheme()
		{
			return _visualStyleManager != null ? _visualStyleManager.ColorSchemes[_colorScheme] : null;
		}

		#endregion

		#region Layout

		public void SuspendPanelLayout()
		{
			_layoutSuspendCount++;
		}

		public void ResumePanelLayout()
		{
			if (_layoutSuspendCount > 0)
				_layoutSuspendCount--;
			if (_layoutSuspendCount == 0)
				UpdateLayout();
		}

		/// <summary>
		/// Starts the list of panel areas that designer code gives after adding the panels; the layout
		/// waits until EndPanelInfo.
		/// </summary>
		public void BeginPanelInfo()
		{
			SuspendPanelLayout();
		}

		/// <summary>
		/// The docked area of a panel or group that sits directly in the container.
		/// </summary>
		public void AddDockPanelInfo(Guid panelId, PanelGroupStyle groupStyle, PanelDockStyle dockStyle, bool groupArea, Size size, bool inherit)
		{
			UIPanelBase panel = FindPanel(this.AllPanels, panelId);
			if (panel == null)
				return;
			if (panel is UIPanelGroup)
				((UIPanelGroup)panel).GroupStyle = groupStyle;
			PanelArea area = panel._dockableArea;
			area.SetParentArea(((IPanelContainer)this).GetPanelInfo(PanelDockState.Docked));
			area.Container = _id;
			area.DockStyle = dockStyle;
			area.Size = size;
			area.SetGroupStyle(groupStyle);
			area.SetGroupArea(groupArea);
			area.SetInheritance(inherit);
		}

		/// <summary>
		/// The docked area of a panel inside a group: its size within the group.
		/// </summary>
		public void AddDockPanelInfo(Guid panelId, Guid containerId, int size, bool inherit)
		{
			ArrayList panels = this.AllPanels;
			UIPanelBase panel = FindPanel(panels, panelId);
			IPanelContainer container = FindPanel(panels, containerId) as IPanelContainer;
			if (panel == null || container == null)
				return;
			PanelArea area = panel._dockableArea;
			area.SetParentArea(container.GetPanelInfo(PanelDockState.Docked));
			area.Container = containerId;
			area.SetSize(size);
			area.SetInheritance(inherit);
		}

		/// <summary>
		/// The floating area of a panel; -1,-1 leaves the location or size to the default.
		/// </summary>
		public void AddFloatingPanelInfo(Guid panelId, Point location, Size size, bool inherit)
		{
			UIPanelBase panel = FindPanel(this.AllPanels, panelId);
			if (panel == null)
				return;
			PanelArea area = panel._floatingArea;
			area.Location = location;
			area.Size = size;
			area.SetInheritance(inherit);
		}

		/// <summary>
		/// Ends the list of panel areas and lays the panels out.
		/// </summary>
		public void EndPanelInfo()
		{
			ResumePanelLayout();
		}

		internal bool IsLayoutSuspended()
		{
			return _layoutSuspendCount > 0 || _initializing;
		}

		/// <summary>
		/// Lays the docked panels out again in the container.
		/// </summary>
		public void UpdateLayout()
		{
			if (IsLayoutSuspended() || _containerControl == null)
				return;
			_containerControl.PerformLayout();
		}

		/// <summary>
		/// Repaints every panel of the manager.
		/// </summary>
		public void RefreshPanels()
		{
			foreach (UIPanelBase panel in _panels)
				panel.Invalidate(true);
		}

		public void InvalidateLayout()
		{
			UpdateLayout();
		}

		internal void OnLayout()
		{
			UpdateLayout();
		}

		internal Point PointToScreen(Point point)
		{
			return _containerControl != null ? _containerControl.PointToScreen(point) : point;
		}

		/// <summary>
		/// A point of a control inside the container, in the container's coordinates (the painters
		/// start their gradients there, so neighbouring panels join up).
		/// </summary>
		internal Point a(Control sender, Point point)
		{
			if (_containerControl == null || sender == null)
				return point;
			return _containerControl.PointToClient(sender.PointToScreen(point));
		}

		/// <summary>
		/// The room a panel's picture takes: the image list's size, the image's or the icon's own
		/// size, or nothing when the panel shows none.
		/// </summary>
		internal Size GetImageSpace(PanelIcon icon)
		{
			if (icon == null || icon.Empty)
				return Size.Empty;
			if (icon.Image != null)
				return icon.Image.Size;
			if (icon.Icon != null)
				return new Size(16, 16);
			return icon.ImageList.ImageSize;
		}

		/// <summary>
		/// The room of a picture from the manager's image list (16 by 16 without one).
		/// </summary>
		internal Size ImageTotalSize
		{
			get { return _imageList != null ? _imageList.ImageSize : new Size(16, 16); }
		}

		internal void UpdateBounds(UIPanelBase panel)
		{
			UpdateLayout();
		}

		/// <summary>
		/// Gives each side of the container a strip with the auto-hide panels docked to it, and
		/// removes the strips no panel needs.
		/// </summary>
		internal void UpdateAutoHideStrip()
		{
			if (_containerControl == null)
				return;
			System.Collections.ArrayList[] sides = new System.Collections.ArrayList[4];
			for (int i = 0; i < sides.Length; i++)
				sides[i] = new System.Collections.ArrayList();
			foreach (UIPanelBase panel in _panels)
				CollectAutoHidePanels(panel, panel.DockStyle, sides);
			for (int i = 0; i < sides.Length; i++)
			{
				UIAutoHideStrip strip = _autoHideStrips[i];
				if (sides[i].Count == 0)
				{
					if (strip != null)
					{
						_autoHideStrips[i] = null;
						_containerControl.Controls.Remove(strip);
						strip.Dispose();
					}
					continue;
				}
				if (strip == null)
				{
					strip = new UIAutoHideStrip(this, (AutoHideStripDock)i);
					_autoHideStrips[i] = strip;
					_containerControl.Controls.Add(strip);
					strip.SendToBack();
				}
				foreach (UIPanelBase panel in sides[i])
					panel.AutoHideStrip = strip;
				strip.SetPanels(sides[i]);
			}
			_containerControl.Invalidate();
		}

		// An auto-hide panel goes to the strip of its top-level panel's side; the others leave theirs.
		private void CollectAutoHidePanels(UIPanelBase panel, PanelDockStyle dockStyle, System.Collections.ArrayList[] sides)
		{
			if (panel.AutoHide && panel.DockState == PanelDockState.Docked)
			{
				AutoHideStripDock side;
				switch (dockStyle)
				{
					case PanelDockStyle.Top: side = AutoHideStripDock.Top; break;
					case PanelDockStyle.Bottom: side = AutoHideStripDock.Bottom; break;
					case PanelDockStyle.Right: side = AutoHideStripDock.Right; break;
					default: side = AutoHideStripDock.Left; break;
				}
				sides[(int)side].Add(panel);
				return;
			}
			panel.AutoHideStrip = null;
			UIPanelGroup group = panel as UIPanelGroup;
			if (group != null)
			{
				foreach (UIPanelBase child in group.Panels)
					CollectAutoHidePanels(child, dockStyle, sides);
			}
		}

		internal void UpdatePanelAutoHide(UIPanelBase panel, bool autoHide)
		{
			UpdateAutoHideStrip();
			UpdateLayout();
		}

		internal void UpdateOnPanelCloseStateChanged(UIPanelBase panel)
		{
			if (panel == _activePanel && panel.Closed)
				_activePanel = null;
			if (panel.AutoHide)
				UpdateAutoHideStrip();
			UpdateLayout();
			if (panel.Closed && PanelClosed != null)
				PanelClosed(this, new PanelActionEventArgs(panel));
		}

		// Called by the layouts after a group's auto-hide state is toggled.
		internal void V()
		{
			UpdateAutoHideStrip();
			UpdateLayout();
		}

		#endregion

		#region Panel notifications

		internal void OnPanelActivated(UIPanelBase panel)
		{
			_activePanel = panel;
		}

		internal void OnPanelAutoHideChanged(UIPanelBase panel)
		{
			UpdateAutoHideStrip();
		}

		// A panel docked or undocked (DockPanel, UndockPanel, a caption double click) moves to its new holder:
		// a floating window, or the container.
		internal void OnPanelDockStatusChanged(UIPanelBase panel)
		{
			panel.OnHolderChanged();
			UpdateLayout();
		}

		internal void OnPanelSizing(string action, UIPanelBase panel)
		{
		}

		internal void OnPanelSized(string action, UIPanelBase panel)
		{
			UpdateLayout();
		}

		/// <summary>
		/// Starts dragging a panel by its caption: an outline follows the mouse and the panel is
		/// docked, floated or added to a tab group where the button is released (Escape cancels).
		/// </summary>
		internal void OnStartDrag(UIPanelBase panel, int x, int y)
		{
			if (!_allowPanelDrag || panel == null || _containerControl == null)
				return;
			panel.Activate();
			PanelDockingDragFilter filter = new PanelDockingDragFilter(panel);
			filter.DragStart = panel.PointToScreen(new Point(x, y));
			filter.Start();
		}

		private const int DockEdgeSize = 24;

		/// <summary>
		/// Where the panel would go if dropped at the point (screen coordinates): into a tab group
		/// under it, docked to the container side it is near, or floating at the point.
		/// </summary>
		internal Janusd c(UIPanelBase panel, Point screenPoint)
		{
			Janusd target = new Janusd();
			if (panel == null || _containerControl == null)
				return target;
			Size size = panel.Size;
			if (_allowPanelDrop && !(panel is UIPanelGroup))
			{
				foreach (UIPanelBase top in _panels)
				{
					UIPanelGroup group = top as UIPanelGroup;
					if (group == null || group == panel.ParentGroup || group.GroupStyle != PanelGroupStyle.Tab
						|| group.Closed || group.AutoHide || !group.Visible)
						continue;
					Rectangle bounds = group.RectangleToScreen(group.ClientRectangle);
					if (bounds.Contains(screenPoint))
					{
						target.i = true;
						target.Group = group;
						target.DockState = group.DockState;
						target.c = bounds;
						return target;
					}
				}
			}
			Rectangle area = _containerControl.RectangleToScreen(_containerControl.ClientRectangle);
			if (_allowPanelDrop && area.Contains(screenPoint))
			{
				target.i = true;
				if (screenPoint.X < area.Left + DockEdgeSize)
				{
					target.DockStyle = PanelDockStyle.Left;
					target.c = new Rectangle(area.Left, area.Top, Math.Min(size.Width, area.Width / 2), area.Height);
					return target;
				}
				if (screenPoint.X >= area.Right - DockEdgeSize)
				{
					target.DockStyle = PanelDockStyle.Right;
					int width = Math.Min(size.Width, area.Width / 2);
					target.c = new Rectangle(area.Right - width, area.Top, width, area.Height);
					return target;
				}
				if (screenPoint.Y < area.Top + DockEdgeSize)
				{
					target.DockStyle = PanelDockStyle.Top;
					target.c = new Rectangle(area.Left, area.Top, area.Width, Math.Min(size.Height, area.Height / 2));
					return target;
				}
				if (screenPoint.Y >= area.Bottom - DockEdgeSize)
				{
					target.DockStyle = PanelDockStyle.Bottom;
					int height = Math.Min(size.Height, area.Height / 2);
					target.c = new Rectangle(area.Left, area.Bottom - height, area.Width, height);
					return target;
				}
			}
			target.i = true;
			target.DockState = PanelDockState.Floating;
			Size floatingSize = panel.FloatingSize.Width > 0 ? panel.FloatingSize : size;
			target.c = new Rectangle(screenPoint.X - 10, screenPoint.Y - 10, floatingSize.Width, floatingSize.Height);
			return target;
		}

		/// <summary>
		/// Drops the panel where the target says.
		/// </summary>
		internal void c(UIPanelBase panel, Janusd target)
		{
			if (panel == null || target == null || !target.i)
			{
				ar();
				return;
			}
			SuspendPanelLayout();
			try
			{
				if (target.Group != null)
				{
					if (panel.ParentGroup != null)
						panel.ParentGroup.Panels.Remove(panel);
					else
						_panels.Remove(panel);
					target.Group.Panels.Add(panel);
					target.Group.SelectedPanel = panel;
				}
				else
				{
					if (panel.ParentGroup != null)
					{
						panel.ParentGroup.Panels.Remove(panel);
						_panels.Add(panel);
					}
					if (target.DockState == PanelDockState.Floating)
					{
						panel.FloatingLocation = target.c.Location;
						panel.FloatingSize = target.c.Size;
						if (panel.FloatingWindow != null)
							panel.FloatingWindow.Location = target.c.Location;
						panel.DockState = PanelDockState.Floating;
					}
					else
					{
						panel.DockState = PanelDockState.Docked;
						panel.DockStyle = target.DockStyle;
					}
				}
			}
			finally
			{
				ResumePanelLayout();
			}
			ar();
			panel.Activate();
		}

		// Lays the panels out and repaints them once a drag is over.
		internal void ar()
		{
			UpdateLayout();
			RefreshPanels();
		}

		/// <summary>
		/// Occurs when a panel is about to close; a handler may keep it open.
		/// </summary>
		public event PanelActionCancelEventHandler PanelClosing;

		/// <summary>
		/// Occurs when a panel has closed.
		/// </summary>
		public event PanelActionEventHandler PanelClosed;

		/// <summary>
		/// A panel may always be shown again; closing it asks the PanelClosing handlers.
		/// </summary>
		internal bool CanClosePanel(UIPanelBase panel)
		{
			if (panel == null)
				return false;
			if (panel.Closed || PanelClosing == null)
				return true;
			PanelActionCancelEventArgs e = new PanelActionCancelEventArgs(panel);
			PanelClosing(this, e);
			return !e.Cancel;
		}

		internal bool CanAutoHidePanel(UIPanelBase panel)
		{
			return panel != null && panel.DockState == PanelDockState.Docked;
		}

		/// <summary>
		/// Gives the focus to the container's first control outside the panels, once a panel hides.
		/// </summary>
		internal void FocusNearestControl()
		{
			if (_containerControl == null)
				return;
			foreach (Control c in _containerControl.Controls)
			{
				if (!(c is UIPanelBase) && c.CanFocus)
				{
					c.Focus();
					return;
				}
			}
		}

		#endregion

		#region Styles

		/// <summary>
		/// A caption's style: the palette's caption colours (back, gradient, text) for the caption style, or
		/// the active caption's, with the default panel settings' style of that caption over them.
		/// </summary>
		internal UIFormatStyle GetDefaultStyle(PanelCaptionStyle captionStyle, bool active)
		{
			PanelColors back, gradient, text;
			UIFormatStyle settings;
			if (active)
			{
				back = PanelColors.ActiveCaption;
				gradient = PanelColors.ActiveCaptionGradient;
				text = PanelColors.PressedElementText;
				settings = _defaultPanelSettings.ActiveCaptionFormatStyle;
			}
			else
			{
				switch (captionStyle)
				{
					case PanelCaptionStyle.Dark:
						back = PanelColors.DarkCaption;
						gradient = PanelColors.DarkCaptionGradient;
						text = PanelColors.DarkCaptionText;
						settings = _defaultPanelSettings.DarkCaptionFormatStyle;
						break;
					case PanelCaptionStyle.Light:
						back = PanelColors.LightCaption;
						gradient = PanelColors.LightCaptionGradient;
						text = PanelColors.LightCaptionText;
						settings = _defaultPanelSettings.LightCaptionFormatStyle;
						break;
					default:
						back = PanelColors.Caption;
						gradient = PanelColors.CaptionGradient;
						// A dark Office 2007 caption (Black) takes the light text of its buttons.
						text = _visualStyle == PanelVisualStyle.Office2007 && PanelLayoutStyle.GetPanelStyles().f() ? PanelColors.DarkCaptionText : PanelColors.CaptionText;
						settings = _defaultPanelSettings.CaptionFormatStyle;
						break;
				}
			}
			UIFormatStyle style = new UIFormatStyle();
			style.BackColor = GetDefaultColor(back);
			style.BackColorGradient = GetDefaultColor(gradient);
			style.ForeColor = GetDefaultColor(text);
			return style.Append(settings);
		}

		internal UIFormatStyle GetPanelStyle(PanelCaptionStyle captionStyle, bool active)
		{
			return GetDefaultStyle(captionStyle, active);
		}

		internal UIFormatStyle GetActiveCaptionFormatStyle()
		{
			return GetDefaultStyle(PanelCaptionStyle.Standard, true);
		}

		internal UIFormatStyle GetDisabledCaptionFormatStyle()
		{
			UIFormatStyle style = new UIFormatStyle();
			style.ForeColor = SystemColors.GrayText;
			return style;
		}

		// A tab's or caption button's style in its state: the palette's colours of that state, with the
		// settings' style of the state over them.
		private UIFormatStyle GetStateStyle(UIStateStyles styles, bool hot, bool selected, bool pressed, bool disabled)
		{
			UIFormatStyle palette = new UIFormatStyle();
			UIFormatStyle settings;
			if (disabled)
			{
				palette.ForeColor = GetDefaultColor(PanelColors.DisabledText);
				settings = styles.DisabledFormatStyle;
			}
			else if (pressed)
			{
				palette.BackColor = GetDefaultColor(PanelColors.PressedElement);
				palette.BackColorGradient = GetDefaultColor(PanelColors.PressedElementGradient);
				palette.ForeColor = GetDefaultColor(PanelColors.PressedElementText);
				settings = styles.PressedFormatStyle;
			}
			else if (selected)
			{
				palette.BackColor = GetDefaultColor(PanelColors.SelectedTab);
				palette.ForeColor = GetDefaultColor(PanelColors.CaptionText);
				settings = styles.SelectedFormatStyle;
			}
			else if (hot)
			{
				palette.BackColor = GetDefaultColor(PanelColors.HotElement);
				palette.BackColorGradient = GetDefaultColor(PanelColors.HotElementGradient);
				palette.ForeColor = GetDefaultColor(PanelColors.HotElementText);
				settings = styles.HotFormatStyle;
			}
			else
			{
				palette.ForeColor = GetDefaultColor(PanelColors.CaptionText);
				settings = styles.FormatStyle;
			}
			return palette.Append(settings);
		}

		internal UIFormatStyle GetTabButtonFormatStyle(bool hot, bool selected, bool pressed, bool disabled)
		{
			return GetStateStyle(_defaultPanelSettings.TabStateStyles, hot, selected, pressed, disabled);
		}

		internal UIFormatStyle GetTabColorButtonFormatStyle(bool hot, bool selected, bool pressed, bool disabled)
		{
			return GetStateStyle(_tabbedMdiSettings.TabStateStyles, hot, selected, pressed, disabled);
		}

		internal UIFormatStyle GetCaptionButtonFormatStyle(bool hot, bool selected, bool pressed, bool disabled)
		{
			return GetStateStyle(_defaultPanelSettings.TabStateStyles, hot, selected, pressed, disabled);
		}

		internal UIFormatStyle GetTabToolTipFormatStyle(bool hot, bool selected, bool pressed, bool disabled)
		{
			return _defaultPanelSettings.InfoTextFormatStyle;
		}

		#endregion

		#region IPanelContainer

		bool IPanelContainer.OnPanelAdd(UIPanelBase panel, int index)
		{
			return panel != null;
		}

		void IPanelContainer.OnPanelAdded(UIPanelBase panel)
		{
			UpdateLayout();
		}

		bool IPanelContainer.OnPanelRemove(UIPanelBase panel)
		{
			return true;
		}

		void IPanelContainer.OnPanelRemoved(UIPanelBase panel)
		{
			if (panel == _activePanel)
				_activePanel = null;
			UpdateLayout();
		}

		bool IPanelContainer.OnPanelMove(UIPanelBase panel, int index)
		{
			return true;
		}

		void IPanelContainer.OnPanelMoved(UIPanelBase panel)
		{
			UpdateLayout();
		}

		UIPanelManager IPanelContainer.PanelManager
		{
			get { return this; }
		}

		Guid IPanelContainer.Id
		{
			get { return _id; }
		}

		PanelInfo IPanelContainer.GetPanelInfo(PanelDockState dockState)
		{
			if (dockState == PanelDockState.Floating)
			{
				if (_floatingInfo == null)
					_floatingInfo = new PanelInfo(_id, dockState);
				return _floatingInfo;
			}
			if (_dockedInfo == null)
				_dockedInfo = new PanelInfo(_id, dockState);
			return _dockedInfo;
		}

		/// <summary>
		/// Moves a top-level panel's area from the tree of its previous dock state to the current one.
		/// </summary>
		internal void UpdatePanelInfo(Guid panelId, PanelDockState previous, PanelDockState current)
		{
			IPanelContainer container = this;
			foreach (UIPanelBase panel in _panels)
			{
				if (panel.Id == panelId)
				{
					PanelArea area = panel.GetCurrentArea();
					PanelArea found = area.FindArea(container.GetPanelInfo(previous));
					if (found != null)
						found.SetParentArea(container.GetPanelInfo(current));
					else
						area.SetParentArea(container.GetPanelInfo(current));
				}
			}
		}

		#endregion

		#region Caption button glyphs

		internal const int CloseIcon = 0;
		internal const int PinLyingIcon = 1;
		internal const int PinStandingIcon = 2;
		internal const int ListIcon = 5;

		private static System.Collections.Hashtable _icons = new System.Collections.Hashtable();

		/// <summary>
		/// The glyph of a caption button, black on transparent (the painters draw the black in the
		/// caption's text colour): the close cross, the lying or standing pin, or the list arrow.
		/// </summary>
		internal static Image GetIcon(int index, DefaultPanelSettings settings)
		{
			Image icon = (Image)_icons[index];
			if (icon != null)
				return icon;
			Bitmap bitmap = new Bitmap(9, 9);
			using (Graphics g = Graphics.FromImage(bitmap))
			using (Pen pen = new Pen(Color.Black))
			{
				switch (index)
				{
					case CloseIcon:
						g.DrawLine(pen, 1, 1, 7, 7);
						g.DrawLine(pen, 2, 1, 7, 6);
						g.DrawLine(pen, 7, 1, 1, 7);
						g.DrawLine(pen, 6, 1, 1, 6);
						break;
					case PinLyingIcon:
						g.DrawLine(pen, 0, 4, 3, 4);
						g.DrawLine(pen, 3, 1, 3, 7);
						g.DrawRectangle(pen, 4, 2, 4, 4);
						g.DrawLine(pen, 4, 5, 8, 5);
						break;
					case PinStandingIcon:
						g.DrawLine(pen, 4, 8, 4, 5);
						g.DrawLine(pen, 1, 5, 7, 5);
						g.DrawRectangle(pen, 2, 0, 4, 4);
						g.DrawLine(pen, 5, 0, 5, 4);
						break;
					default:
						g.FillPolygon(Brushes.Black, new Point[] { new Point(1, 3), new Point(8, 3), new Point(4, 7) });
						break;
				}
			}
			_icons[index] = bitmap;
			return bitmap;
		}

		#endregion

		#region Layouts

		/// <summary>
		/// The named layouts of the manager's panels.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIPanelLayoutCollection Layouts
		{
			get { return _layouts; }
		}

		/// <summary>
		/// The layout the panels show; setting one of the manager's layouts arranges the panels by it.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UIPanelLayout CurrentLayout
		{
			get { return _currentLayout; }
			set
			{
				if (_currentLayout == value)
					return;
				_currentLayout = value;
				if (value != null)
					LoadLayout(value);
			}
		}

		/// <summary>
		/// Every panel of the manager, the members of groups after their group.
		/// </summary>
		[Browsable(false)]
		public ArrayList AllPanels
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach (UIPanelBase panel in _panels)
					AddPanelAndMembers(list, panel);
				return list;
			}
		}

		public ArrayList GetPanelList()
		{
			return this.AllPanels;
		}

		private static void AddPanelAndMembers(ArrayList list, UIPanelBase panel)
		{
			list.Add(panel);
			UIPanelGroup group = panel as UIPanelGroup;
			if (group != null)
			{
				foreach (UIPanelBase member in group.Panels)
					AddPanelAndMembers(list, member);
			}
		}

		/// <summary>
		/// A layout of the panels as they are now.
		/// </summary>
		public UIPanelLayout GetLayout()
		{
			UIPanelLayout layout = new UIPanelLayout();
			JanusLayoutWriter writer = new JanusLayoutWriter();
			Serialize(writer);
			JanusLayoutWriter.StoreInLayout("PanelManager", writer, layout);
			return layout;
		}

		/// <summary>
		/// Arranges the panels as the layout says; a panel the layout names and the manager lacks is
		/// created.
		/// </summary>
		public void LoadLayout(UIPanelLayout layout)
		{
			if (layout == null)
				throw new ArgumentNullException("layout");
			if (layout.LayoutString.Length == 0)
				return;
			PropertyValue pv = JanusLayoutReader.FromString(layout.LayoutString)["PanelManager"];
			if (pv != null)
				Deserialize(pv.GetLayoutReader());
		}

		public void SaveLayoutFile(Stream stream)
		{
			PropertyValue pv = new PropertyValue("PanelManager", this);
			JanusLayoutWriter layoutWriter = new JanusLayoutWriter(pv, true);
			layoutWriter.FillStream(stream);
		}

		/// <summary>
		/// Reads what SaveLayoutFile wrote; a stream without the PanelManager entry leaves the panels as
		/// they are.
		/// </summary>
		public void LoadLayoutFile(Stream stream)
		{
			JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
			PropertyValue pv = reader["PanelManager"];
			if (pv != null)
				Deserialize(pv.GetLayoutReader());
		}

		internal void Serialize(JanusLayoutWriter writer)
		{
			ArrayList panels = this.AllPanels;
			for (int i = 0; i < panels.Count; i++)
				writer.AddValue("Panel" + i, panels[i]);
		}

		internal void Deserialize(JanusLayoutReader reader)
		{
			SuspendPanelLayout();
			try
			{
				ArrayList panels = this.AllPanels;
				for (int i = 0; ; i++)
				{
					PropertyValue pv = reader["Panel" + i];
					if (pv == null)
						break;
					JanusLayoutReader entry = pv.GetLayoutReader();
					Guid id = (Guid)JanusLayoutReader.GetPropertyValue(entry, "Id", typeof(Guid), Guid.Empty);
					UIPanelBase panel = FindPanel(panels, id);
					if (panel == null)
					{
						if ((bool)JanusLayoutReader.GetPropertyValue(entry, "Group", typeof(bool), false))
							panel = new UIPanelGroup((PanelGroupStyle)JanusLayoutReader.GetPropertyValue(entry, "GroupStyle", typeof(PanelGroupStyle), PanelGroupStyle.Tab));
						else
							panel = new UIPanel();
						UIPanelGroup group = FindPanel(panels, (Guid)JanusLayoutReader.GetPropertyValue(entry, "ParentId", typeof(Guid), Guid.Empty)) as UIPanelGroup;
						if (group != null)
							group.Panels.Add(panel);
						else
							_panels.Add(panel);
						panels.Add(panel);
					}
					pv.DeserializeObject(panel);
				}
			}
			finally
			{
				ResumePanelLayout();
			}
			foreach (UIPanelBase panel in this.AllPanels)
			{
				panel.OnHolderChanged();
				panel.UpdateVisibility();
			}
			UpdateAutoHideStrip();
			UpdateLayout();
		}

		private static UIPanelBase FindPanel(ArrayList panels, Guid id)
		{
			if (id == Guid.Empty)
				return null;
			foreach (UIPanelBase panel in panels)
			{
				if (panel.Id == id)
					return panel;
			}
			return null;
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			Serialize(writer);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			Deserialize(reader);
		}

		#endregion

		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
		}

		void ISupportInitialize.EndInit()
		{
			_initializing = false;
			UpdateLayout();
			UpdateTabbedMdi();
		}
	}
}
