using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	// The state that the command bar's partial files read under their own names. A name that stands for a
	// value the bar already keeps (its commands, manager, styles, floating window, rebar, dock style) reads
	// and writes that one field; the others are the bar's own fields.
	public partial class UICommandBar
	{
		private UICommandCollection zu { get { return this.commands; } set { this.commands = value; } }
		private UICommandCollection _commands { get { return this.commands; } set { this.commands = value; } }
		private UICommandManager _commandManager { get { return this.commandManager; } set { this.commandManager = value; } }
		private UIRebar zr { get { return this.rebar; } set { this.rebar = value; } }
		private BarsDockStyle _dockStyle { get { return this.dockStyle; } set { this.dockStyle = value; } }
		private View zh { get { return this.view; } set { this.view = value; } }
		private CommandStyle zy { get { return this.commandStyle; } set { this.commandStyle = value; } }
		private UIPopupSettings zz { get { return this.popupSettings; } set { this.popupSettings = value; } }
		private CommandBarType _commandBarType { get { return this.commandBarType; } set { this.commandBarType = value; } }
		private InheritableBoolean _allowCustomize { get { return this.allowCustomize; } set { this.allowCustomize = value; } }
		private InheritableBoolean _allowClose { get { return this.allowClose; } set { this.allowClose = value; } }
		private VisualStyle _visualStyle { get { return this.visualStyle; } set { this.visualStyle = value; } }
		private Office2007ColorScheme _office2007ColorScheme { get { return this.office2007ColorScheme; } set { this.office2007ColorScheme = value; } }
		private Color _office2007CustomColor { get { return this.office2007CustomColor; } set { this.office2007CustomColor = value; } }
		private string _key { get { return this.key; } set { this.key = value; } }
		// The bar's laid-out items, the chevron item that opens the commands that do not fit, and the item that
		// has the focus.
		internal ControlItemCollection ye { get { if (this.items == null) this.items = new ControlItemCollection(this); return this.items; } }
		// The items that do not fit on the bar; the chevron opens them.
		internal ControlItemCollection abm;

		// The getters that the partial files call as methods.
		internal RebarRow L() { return this.CurrentRow; }
		internal Point ai() { return this.Origin; }
		internal TextAlign A() { return this.InheritedTextAlign; }
		internal VisualStyle D() { return this.InheritsVisualStyle; }
		internal Office2007ColorScheme E() { return this.InheritsOffice2007ColorScheme; }
		internal Color F() { return this.InheritsOffice2007CustomColor; }
		internal PopupMenuControl P() { return this.PopupMenu; }
		internal JanusColorScheme z() { return this.InheritsColorSchema; }
		internal UIRebar M() { return this.ParentRebar; }
		// True while the bar lies horizontally (docked top or bottom, or floating).
		internal bool I() { return this.isHorizontal; }
		// The row the bar lies in and the rebar that holds it.
		internal void a(RebarRow row) { this.dockedRow = row; }
		internal RebarRow GetRow() { return this.dockedRow; }
		private RebarRow DockedRow { get { return this.dockedRow; } }
		private ToolTip _toolTip { get { return this.toolTip; } set { this.toolTip = value; } }
		internal void SetRebar(UIRebar rebar) { this.zr = rebar; }
		internal UIRebar ownerRebar { get { return this.zr; } set { this.zr = value; } }

		// The colour scheme the manager's visual style manager gives the bar (its style, themes, text colour and
		// Office 2007 scheme override the bar's own), and the visual style manager, as the partials read them.
		private JanusColorScheme VisualManager { get { return this.InheritsColorSchema; } }
		internal VisualStyleManager GetVisualStyleManager() { return this.InheritsVisualStyleManager; }
		// The visual style manager a laid-out bar registers itself (with its hosted controls) with.
		internal VisualStyleManager x() { return this.InheritsVisualStyleManager; }
		internal void SetVisualStyleManager(VisualStyleManager manager) { this.InheritsVisualStyleManager = manager; }
		internal VisualStyle GetActiveVisualStyle() { return this.InheritsVisualStyle; }
		internal VisualStyle GetVisualStyle() { return this.InheritsVisualStyle; }
		internal bool IsMenuBar() { return this.commandBarType == CommandBarType.Menu; }
		internal bool IsVertical() { return !this.isHorizontal; }
		internal View C() { return this.InheritsView; }
		internal FloatingForm K() { return this.Floater; }
		internal UIStateStyles O() { return this.GetStateStyles(); }
		// The command of the button at the bar's end that opens the customize menu.
		internal UICommand q() { return this.GetCustomizeCommand(); }
		internal CommandStyle d(UICommand command) { return this.GetStyle(command); }
		// The rows place the bar along their length.
		internal void d(int locationY) { this.SetLocationY(locationY); }
		internal void e(int locationX) { this.SetLocationX(locationX); }
		// The rows order bars by their index in the manager, move a bar's origin, and let a full-row bar
		// take the whole row.
		internal int g() { return this.GetCommandBarIndex(); }
		// The bar comparer orders bars by their origin, then their location, then their index, as the rows do.
		internal Point getBarVisibleIndex() { return this.Origin; }
		internal int LastVisibleIndex { get { return this.GetCommandBarIndex(); } }
		internal void c(Point origin) { this.SetOrigin(origin); }
		internal bool u() { return this.IsFullRowLayout(); }
		// A bar that wraps is laid out in rows of commands (the one-pass layout), not along one line.
		internal bool v() { return this.IsWrappable(); }
		// The selected item as the popup-owner contract reads and sets it.
		internal CommandItem GetSelectedItem() { return this.SelectedElement; }
		internal void SetSelectedItem(CommandItem item) { this.SelectedElement = item; }

		// Whether the bar paints with the system themes: its own UseThemes, else the manager's.
		internal bool s()
		{
			InheritableBoolean useThemes = this.UseThemes;
			if (useThemes == InheritableBoolean.Default)
			{
				return this.CommandManager != null && this.CommandManager.UseThemes;
			}
			return useThemes == InheritableBoolean.True;
		}

		internal bool ThemesAvailable() { return this.s(); }
		// Whether the bar really draws with the system theme (its theme setting, and visual styles on), and
		// whether it paints in the Office 2003 or 2007 style (the Office look of grips, strips and menu titles).
		internal bool t() { return this.s() && VisualStyleSupport.VisualStyles(); }
		internal bool w() { return this.InheritsVisualStyle == VisualStyle.Office2003 || this.InheritsVisualStyle == VisualStyle.Office2007; }

		// The bar's container and its commands and layout items, made before anything else.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.InitializeFields();
		}
		// The item under a point of the bar, and the image list of a view for a command.
		internal CommandItem a(int x, int y) { return this.GetCommandElementAt(x, y); }
		internal ImageList a(View view, UICommand command) { return this.InheritsImageList(view, command); }

		// A closing popup menu or a drag sets the bar's open menu without disposing the one it replaces, except in
		// customize mode, where the menus a drag opens run no loop that would close them.
		internal void a(PopupMenuControl menu)
		{
			PopupMenuControl old = this.childMenu;
			this.childMenu = menu;
			if (old != null && old != menu && this.CommandManager != null && this.CommandManager.IsCustomizing)
				old.Dispose();
		}

		// The element the pointer holds down, the selected element and the element the tooltip
		// shows; the open popup menu and the focused element under the names the input code uses.
		private CommandItem capturedElement;
		private CommandItem selectedElement;
		private CommandItem toolTipElement;
		// The timer that ends the menu mode a pressed menu title starts.
		private Timer yj;
		internal PopupMenuControl GetActiveMenu() { return this.PopupMenu; }
		internal void SetActiveMenu(PopupMenuControl menu) { this.PopupMenu = menu; }
		internal bool CloseActiveMenus(CommandCloseReason reason) { return this.ClosePopup(reason); }
		internal CommandItem GetSelectedElement() { return this.FocusedElement; }
		internal void SetActiveElement(CommandItem element) { this.SetFocusedElement(element); }
		// The mouse code: the cell held down (S), the cell the tooltip follows (d) and the hot cell (W, set by e).
		internal CommandItem S() { return this.capturedElement; }
		internal CommandItem W() { return this.hotItem; }
		internal void d(CommandItem item) { this.SetToolTip(item); }

		internal void e(CommandItem item)
		{
			if (this.hotItem == item)
			{
				return;
			}
			if (this.hotItem != null)
			{
				this.hotItem.c(false);
			}
			this.hotItem = item;
			if (item != null)
			{
				item.c(true);
			}
			this.Invalidate();
		}

		// A setting changed: the bar is laid out again and repainted, with its floater and open popup.
		private void InvalidateForCommandManager() { this.Refresh(); }

		// The command whose popup hosts this bar (a colour picker's or a control popup's), set by SetPrvParent.
		private UICommand zm;
		internal UICommand J() { return this.PrvParent; }
		// Whether the bar shows the customize button at its end.
		internal bool n() { return this.GetShowCustomizeButton(); }
		// The bar is marked for layout and repainted (X), or laid out at once (Z); hz tells a layout is due.
		internal void X() { this.Refresh(); }
		internal void Z() { this.Layout(); }
		internal void f(bool includeNonVisible) { this.LayoutCommands(includeNonVisible); }
		// A command added, removed or changed lays the bar out again at once.
		private void Update_Height(bool includeNonVisible) { this.LayoutCommands(includeNonVisible); }
		// A row that is too short for the bar lets it wrap, without touching the bar's own Wrappable default.
		internal void a(InheritableBoolean wrappable) { this.SetWrappable(wrappable); }
		internal bool hz { get { return this.yd; } }
		private void InvalidateMenu() { this.Refresh(); }
		// The bar's shortest length along its row, and its floating window.
		private int GetMinimumBarSize() { return this.MinimumLength; }
		private FloatingForm GetTitleBar() { return this.Floater; }
		// The customize dialog hides a bar that the user may close.
		internal bool CanHide { get { return this.GetAllowClose(); } }
		// The floating window shows its close button when the bar may be closed.
		internal bool p() { return this.GetAllowClose(); }
		// The grip shows while the bar may be moved; the text colour falls back to the bar's; the MDI child's
		// buttons show while the child is maximized.
		internal bool r() { return this.IsMovable(); }
		internal System.Drawing.Color l() { return this.GetForeColor(); }
		internal bool aK() { return this.MdiMaximized; }
		// ar() keeps the bar's Wrappable and row (abk, -1 when none is kept) for @as() to put back.
		private InheritableBoolean za { get { return this.Wrappable; } }
		private int abk = -1;
		internal void b(int rowIndex) { this.SetRowIndex(rowIndex); }
		// The form that hosts the bar, as the mouse code and the command handlers read it and Dispose clears it.
		internal Form aE() { return this.HostForm; }
		private Form GetOwnerForm() { return this.HostForm; }
		private void SetParentForm(Form form) { this.HostForm = form; }
		// The rebar hands its bars the form it now sits on, and has them refresh when its look changes.
		internal void OnParentChanged(Form form) { this.HostForm = form; }
		internal void UpdateData() { this.Refresh(); }
		// A disposed bar leaves its floating window (disposed) and its rebar.
		private void DetachFromContainer()
		{
			this.Floater = null;
			this.ParentRebar = null;
		}

		// The designer, which takes the bar's mouse-leave message, has the bar drop its hot state and repaint.
		internal void RefreshDesignMode()
		{
			this.ClearHotTracking();
			this.Invalidate();
		}
		// Before the bar floats (by code or by a drag) its docked place is kept (af), and a double click on its
		// floating window's caption docks it back there (ag).
		internal void af() { this.DelFromRebar(); }
		internal void ag() { this.RemoveFromRebar(); }
		// The drag of the bar by its grip, while one runs.
		internal CommandBarDragController aca;
		// The command selected on the bar in customize mode (aT() reads it, h() selects it).
		private UICommand SelectedControl { get { return this.aT(); } set { this.h(value); } }
		// The bar's thickness as the layout sets and reads it (g, am), and its shortest length, the width a new bar starts with.
		private void SetFixedHeight(int height) { this.g(height); }
		private int GetDefaultHeight() { return this.am(); }
		private int GetDefaultWidth() { return this.MinimumLength; }
		// The colour scheme and the Office 2007 scheme and colour the bar inherits, as its style interfaces read them.
		private string GetColorSchemeName() { return this.InheritsColorScheme; }
		private void SetColorSchemeName(string name) { this.InheritsColorScheme = name; }
		private Office2007ColorScheme ColorSchemeStyle { get { return this.InheritsOffice2007ColorScheme; } }
		private Color GetOffice2007CustomColor() { return this.InheritsOffice2007CustomColor; }
		// The customize dialog drags a bar under these names: the bar's grip under a screen point starts the drag
		// as a press there does.
		internal CommandBarDragController DragOperation { get { return this.aca; } }
		internal bool HitTestCaption(Point screen) { return this.grip != null && this.grip.Bounds.Contains(this.PointToClient(screen)); }
		internal void ProcessLButtonDown(Point screen) { ((ICommandDropTarget)this).g(screen); }
		// A right press on the grip opens the quick customize menu, as a right click on the bar does.
		internal void ProcessRButtonDown(Point screen)
		{
			if (this.CommandManager != null && this.CommandManager.ShowQuickCustomizeMenu)
				this.CommandManager.ShowCustomizeMenu(this);
		}
		// The text format, the text rendering and the state styles a layout or paint pass works with.
		internal bool k() { return this.GetUseCompatibleTextRendering(); }
		internal UIStateStyles Y() { return this.GetStateStyles(); }
		private TextFormat av() { return this.GetClipper(); }
		private void b(Graphics g, TextFormat painter, UIStateStyles state, bool includeNonVisible) { this.DrawMask(g, painter, state, includeNonVisible); }

		// The popup-menu owner contract (UICommandBar.cs) reads the same values under these names.
		internal VisualStyle GetRealStyle() { return this.InheritsVisualStyle; }
		internal DropDownAnimation GetRealAnimation() { return this.InheritedAnimation; }
		internal View GetRealView() { return this.InheritsView; }
		internal ImageList GetImageList(View view, UICommand command) { return this.InheritsImageList(view, command); }
		internal PopupMenuControl GetChildMenu() { return this.PopupMenu; }
		internal void SetChildMenu(PopupMenuControl menu) { this.PopupMenu = menu; }
		internal bool GetShowInfrequentItems() { return this.InheritedAlwaysShowFullMenu; }
		internal void SetShowInfrequentItems(bool value) { this.InternalSetAlwaysShowFullMenu(value); }
		internal void RefreshBar() { this.Refresh(); }

		// Text shown by the bar's tooltip when SetToolTip(string) was called.
		private string aai = "";
		// The colour scheme name inherited from the manager.
		private string ze;
		private InheritableBoolean zs;
		private InheritableBoolean aab;
		internal InheritableBoolean abj;
		private InheritableBoolean _isWrappable;
		private InheritableBoolean _isWrappableDefault;
		private InheritableBoolean _showCustomizeButton;
		private InheritableBoolean _showAddRemoveButton;
		private InheritableBoolean _useThemes;
		private RebarRow dockedRow;
		private Office2007Renderer office2007Renderer;
		private FormBorderButtons formButtons;
		private JNSAS aag;
		private Form mdiChild;
		private Form hostForm;
		private ArrayList rows;
		private UICommand controlBoxCommand;
		private UICommand selectedCommand;
		private UICommand _cmdCustomize;
		private Guid zv;
		internal Color abp;
		private Point savedCursorPosition;
		private Point origin;
		private Point abz;
		private Point aao;
		private Point aar;
		private Point abl;
		private BarsDockStyle aaq;
		private Janus.Windows.UI.Internal.LayoutItemCollection _layoutItems;
		internal int storedRowIndex;
		private int dropIndex;
		private int aax;
		internal int abb;
		private int aba;
		private int aan;
		// The row the bar left when it floated (PrevRowIndex); -1 while no docked place is kept.
		private int aap = -1;
		private int aau;
		private int abg;
		private int _cachedHeight;
		private int _commandBarIndex;
		internal int preferRowIndex = -1;
		internal int indexInCommandManager = -1;
		// The grip at the bar's start.
		internal ControlItem grip;
		private bool isHorizontal;
		internal bool yd;
		private bool abi;
		internal bool aay;
		internal bool yf;
		private bool zt;
		private bool yi;
		private bool abo;
		internal bool aaz;
		private bool yl;
		private bool acb;
		private bool abv;
		internal bool aat;
		private bool aac;
		private bool abn;
		private bool aby;
		private bool yk;
		// Set while the bar must be placed again even on the dock style it has (a new, restored or re-synced bar).
		private bool yp;
		private bool yb;
		private bool aas;
		private bool yx;
		private bool abc;
		private bool abd;
		private bool abf;
		private bool isDirty;
		private bool _fullRow;
		private bool _keepCustomizedMerged;
		private bool _showMinimizeDropdownButton;
		private bool _suspendLayoutUpdate;
		internal bool _forceCommandClick;
		private bool _commandsLocked;
		private bool _needsLayout;
		private bool keepPopupOpened;
		private bool controlWon;
		internal bool lockUpdate;
		internal bool isArranged;
		internal bool hasRowIndex;
		internal bool overlapWrapDock;
	
		// The command whose sub-commands the bar's own popup (the chevron's) shows.
		private UICommand yv;

		internal void SetPopupCommand(CommandItem element) { this.yv = element.Command; }

		// Whether the layout keeps the commands' visible state: written only when set, and read back as set.
		internal bool GetVisibleState() { return this.serializeVisibleState; }
		internal void SetVisibleState(bool value) { this.serializeVisibleState = value; }

		// The bar's Office colours are its manager's.
		OfficeColorScheme IPopupMenuOwner.OfficeColorScheme
		{
			get { return this.CommandManager != null ? this.CommandManager.OfficeColorScheme : OfficeColorScheme.Default; }
		}

		Color IPopupMenuOwner.OfficeCustomColor
		{
			get { return this.CommandManager != null ? this.CommandManager.OfficeCustomColor : Color.Empty; }
		}

		// The popup the bar has open in the designer, which takes its commands' events as the bar's own.
		private PopupMenuControl ActivePopupDesignMode { get { return this.DesignMode ? this.PopupMenu : null; } }
		// A command's hosted control is taken off the bar, and a new bar type or an expanded command lays the
		// bar out again.
		private void RemoveCommandControl(UICommand command) { this.DisplayCommand(command); }
		private void UpdateCommandBarTypeLayout() { this.Layout(); }
		private void LayoutItemsPositionChanged(UICommand command) { this.Layout(); }

		// While the layout updates are held back (a bar's settings applied one after another) Location and the
		// location setters take the position as given (a); a bar whose rebar holds its layout back keeps its
		// origin (j).
		internal bool a() { return this._suspendLayoutUpdate; }
		internal bool j() { return this.ParentRebar != null && this.ParentRebar.j(); }
		// An item's image is placed in its image area by the command's image alignment; a hosted control takes
		// the bar's look; the items of a row of a vertical bar are centred across it.
		private void a(CommandItem element, ContentAlignment alignment, Size size) { this.GetCommandRegionContentAlignment(element, alignment, size); }
		private void a(Graphics g, Control control) { this.SetImageListColorScheme(g, control); }
		private void b(int barWidth, ICollection items, TextAlign alignText) { this.HorizontallyAlignItemsInRow(barWidth, items, alignText); }

		// A window shown for the selected element; it goes when the selection moves.
		private NativeWindow aad;
		// The bar takes the mouse while it is enabled and shown (Q, CanInteract), and follows the pointer in a
		// menu it opened while the manager lets it hot-track (H).
		private bool CanInteract() { return this.Enabled && this.Visible; }
		internal bool Q() { return this.CanInteract(); }
		internal bool H() { return this.CommandManager == null || this.CommandManager.e(this); }
		// The floating window's edges resize it unless the bar is locked in place.
		internal bool lo { get { return !this.IsMovable(); } }
		// The chevron turns hot under the pointer (ay). Moving onto another item of a toolbar while a popup is
		// open starts the menu-mode timer, which closes the popup if the pointer stays out of it (aP); staying
		// on the item stops it (aQ).
		internal void ay() { this.e(this.chevronItem); }
		internal void aP() { this.StartMenuModeTimer(); }
		internal void aQ() { this.StopMenuModeTimer(); }
		// Hot tracking starts again from nothing: no hot item and no item the tooltip follows.
		private void ResetHotElements()
		{
			this.e((CommandItem)null);
			this.toolTipElement = null;
		}
		// With no element holding the keyboard, an item whose hosted control has the keys gives them back.
		private void SetKeyboardMode(CommandItem element, PopupMenuControl menu)
		{
			if (element == null && this.focusedItem != null && this.focusedItem.IsKeyboardFocus)
				this.DeactivateControl(this.focusedItem);
		}
		// A bar that moves inside a row while its layout is its own keeps that place as its origin.
		private void ChangeLocationPriv(Point location) { this.SetOrigin(location); }
		// The bar's place in the manager, and its place where the merged bars are sorted.
		internal int Index { get { return this.GetCommandBarIndex(); } }
		internal Point MergedBarLocation { get { return this.Location; } }
		internal bool IsMerging { get { return this.isMerged; } }
		// A row's layout read from a layout file puts back the location the bar had before its row was set.
		internal Point SavedLocation { get { return this.Location; } set { this.Location = value; } }
		// The rows place a visible bar again (Arrange), lay out a bar that has no size yet (RedrawActually),
		// and put a bar back into the row it was saved in (savedRow, RearrangeBar).
		internal void Arrange()
		{
			this.isArranged = true;
			if (this.GetRow() != null)
				this.GetRow().AdjustBar(this);
		}
		internal void RedrawActually(bool includeNonVisible) { this.LayoutCommands(includeNonVisible); }
		internal int savedRow { get { return this.storedRowIndex; } }
		internal void RearrangeBar(int rowIndex) { this.SetRowIndex(rowIndex); }
		// The customize dialog drops the bar's hot command and drag feedback when the drag goes elsewhere, and
		// reads the caption of the bar's floating window.
		internal void SetHotCommand(UICommand command) { this.e(command == null ? null : this.ye.GetElement(command)); }
		internal void OnDragDropOverlayed(UICommand command) { ((ICommandDropTarget)this).f(Cursor.Position); }
		internal FloatingForm FloatingMiniFrame { get { return this.Floater; } }
		// A layout read starts from a bar placed nowhere: no row, no docked row, no place kept from a merge.
		private void ResetLayoutProperties()
		{
			this.rowIndex = -1;
			this.dockedRowIndex = -1;
			this.restoredLocation = Point.Empty;
			this.restoredMergeRowIndex = -1;
		}
		// The bar's commands read from a layout are bound to the manager's commands of the same key.
		private void UpdateCommandsFromManager()
		{
			foreach (UICommand command in this.commands)
			{
				if (command.BaseCommand != null)
					continue;
				UICommand baseCommand = this.CommandManager.Commands[command.Key];
				if (baseCommand != null && baseCommand != command)
					command.BindTo(baseCommand);
			}
		}
		// The bar reads the manager's settings through its Inherits getters: it lays out and repaints with them.
		private void ApplyManagerSettings() { this.InvalidateForCommandManager(); }
		// Once the bar and its manager are both initialized, the bar takes its place on the manager's rebars.
		private void AttachToManager() { this.SyncSettingsWithManager(); }

		// A paint pass starts by telling whether the bar draws in the themed or Office 2007 look (yx), which
		// widens a split button's arrow part.
		private void b(bool themedLook) { this.yx = themedLook; }
		// A hosted control that takes the focus leaves no item hot.
		private void U() { this.ResetHotElements(); }
		// The selected item whose popup is open is framed in a darker shade of its back colour, on the sides
		// that the popup does not join.
		private void a(Graphics g, Rectangle r, UIFormatStyle format)
		{
			PopupMenuControl menu = this.GetActiveMenu();
			if (menu == null || (this.selectedElement == this.chevronItem && this.Focused && this.CommandBarType != CommandBarType.Menu))
				return;
			Color color = format.BackColor.IsEmpty ? JNSCB.GetColor(ColorName.Control, this.InheritsColorSchema) : format.BackColor;
			int right = r.Right - 1;
			int bottom = r.Bottom - 1;
			using (Pen pen = new Pen(ControlPaint.Dark(color, 0.4f)))
			{
				if (menu.Horizontal)
				{
					g.DrawLine(pen, r.X, r.Y, r.X, bottom);
					g.DrawLine(pen, right, r.Y, right, bottom);
					if (menu.IsMainMenu)
						g.DrawLine(pen, r.X, bottom, right, bottom);
					else
					{
						g.DrawLine(pen, r.X, r.Y, right, r.Y);
						g.DrawLine(pen, r.X, r.Bottom, right, r.Bottom);
					}
				}
				else
				{
					g.DrawLine(pen, r.X, r.Y, right, r.Y);
					g.DrawLine(pen, r.X, bottom, right, bottom);
					if (menu.IsMainMenu)
						g.DrawLine(pen, right, r.Y, right, bottom);
					else
					{
						g.DrawLine(pen, r.X, r.Y, r.X, bottom);
						g.DrawLine(pen, r.Right, r.Y, r.Right, bottom);
					}
				}
			}
		}

		// The chevron's menu closes: the infrequent items hide again (e); it lays out and paints the items that
		// do not fit on the bar as the bar measures and paints them, with the menu's text format.
		internal void e(bool showInfrequentItems) { this.SetShowInfrequentItems(showInfrequentItems); }

		private TextFormat a(StringFormat format)
		{
			TextFormat text = new TextFormat(this.k());
			text.a(format.Alignment);
			text.b(format.LineAlignment);
			text.c(format.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Show);
			return text;
		}

		internal Size a(Graphics g, CommandItem item, int x, int y, StringFormat format, UIFormatStyle style, bool horizontal)
		{
			using (TextFormat text = this.a(format))
			{
				return horizontal ? this.CalculateCommandBounds2(g, item, x, y, text, style) : this.CalculateCommandBounds(g, item, y, x, text, style);
			}
		}

		internal void a(Graphics g, JNSCX theme, CommandItem item, UIStateStyles styles, StringFormat format, Rectangle clip)
		{
			using (TextFormat text = this.a(format))
			{
				this.a(g, this.office2007Renderer, item, styles, text, clip);
			}
		}

		// The bar's smart-tag panel, made the first time the designer asks for it.
		private Janus.Windows.UI.Design.CommandBarDesignerActionList designerActionList;

		internal Janus.Windows.UI.Design.CommandBarDesignerActionList DesignerActionList
		{
			get
			{
				if (this.designerActionList == null && this.Site != null && this.Site.DesignMode)
					this.designerActionList = new Janus.Windows.UI.Design.CommandBarDesignerActionList(this);
				return this.designerActionList;
			}
		}

		// The restore, minimize and close buttons at a menu bar's end act on the maximized MDI child.
		internal void aI()
		{
			if (this.MdiChild != null)
				this.MdiChild.WindowState = FormWindowState.Normal;
		}

		internal void aJ()
		{
			if (this.MdiChild != null)
				this.MdiChild.WindowState = FormWindowState.Minimized;
		}

		internal void aH()
		{
			if (this.MdiChild != null)
				this.MdiChild.Close();
		}
}
}
