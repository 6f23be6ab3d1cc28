using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Runtime;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Collections;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security;
using System.Threading;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.EditControls;
using Janus.Windows.UI;
using View = Janus.Windows.UI.CommandBars.View;

namespace Janus.Windows.UI.Internal
{
	internal partial class PopupMenuControl : System.Windows.Forms.Control, IPopupMenuOwner, Janus.Windows.UI.CommandBars.ICommandDropTarget
	{
		
		/// <summary>
		/// While this is false, WndProc answers one of the two messages it intercepts on a popup by
		/// closing the whole menu chain through p(); setting it keeps the menu open for that
		/// message.
		/// </summary>
		internal bool byb = false;
		
		/// <summary>
		/// Set from selectFirst when a(CommandItem, bool) opens a child, set true by a(UICommand,
		/// Point) on the child it opens, and set by g() when the hot row moves past the last row
		/// onto the expand button.
		/// </summary>
		internal bool byc = false;
		
		/// <summary>
		/// When true, OnPaint lays the rows out again through a(Graphics, StringFormat) before
		/// drawing and then makes the previously hot command hot again; N() sets it.
		/// </summary>
		private bool byd = false;
		
		private System.Drawing.Size bye;
		
		private System.Drawing.Point byf;
		
		internal CommandItem parentItem = null;
		
		/// <summary>
		/// True for a menu that drops below or above its owner rectangle; a(CommandItem, bool) sets
		/// it false on each child so submenus open beside the parent row, and both a(Size) and c()
		/// branch on it.
		/// </summary>
		internal bool byh = true;
		
		/// <summary>
		/// Hover timer started by z(); its tick g(object, EventArgs) opens the hot row's submenu or
		/// closes the child. B() stops and disposes it.
		/// </summary>
		private System.Windows.Forms.Timer byi;
		
		/// <summary>
		/// Expansion timer created by M(); its tick d(object, EventArgs) grows bys, and C() stops
		/// it.
		/// </summary>
		private System.Windows.Forms.Timer byj;
		
		/// <summary>
		/// Button timer started by d(int); its tick e(object, EventArgs) acts for the button under
		/// the pointer and keeps acting on each tick until D() stops it.
		/// </summary>
		private System.Windows.Forms.Timer byk;
		
		/// <summary>
		/// Child-close timer started by c(int); its tick f(object, EventArgs) disposes it and
		/// closes the child when the pointer is not over it.
		/// </summary>
		private System.Windows.Forms.Timer byl;
		
		private System.ComponentModel.IContainer bym;
		
		/// <summary>
		/// Rows of this menu in display order; a row's bog serves as its index into this collection
		/// in f(), g(), the drop code and the accessibility focus event.
		/// </summary>
		internal ControlItemCollection items = null;
		
		private ControlItem byo;
		
		private ControlItem byp;
		
		private ControlItem expandButton;
		
		private ControlItem dragHandle;
		
		private int bys = 0;
		
		/// <summary>
		/// Index of the first row shown while the menu is scrolled; L() lowers it by one while it
		/// is above zero, and K() raises it while byy is set.
		/// </summary>
		private int byt;
		
		/// <summary>
		/// Height left for rows, set by c() and a(Size) from the free screen space on the chosen
		/// side minus the vertical border size.
		/// </summary>
		private int byu = 0;
		
		/// <summary>
		/// True when the menu opens on the far side: above the owner rectangle for a drop-down, or
		/// to the left of the parent row for a side submenu.
		/// </summary>
		internal bool byv;
		
		/// <summary>
		/// Owner rectangle in screen coordinates; a(Size) copies it from bzw and may shift it by
		/// bzz or by 3 pixels before placing the menu against it.
		/// </summary>
		private System.Drawing.Rectangle byw;
		
		/// <summary>
		/// Set by M() while infrequent rows are being revealed. It suppresses hot styling, pointer
		/// handling in OnMouseMove and hot borders, and makes a(Size) keep the side already chosen
		/// in byv.
		/// </summary>
		private bool byx = false;
		
		private bool byy;
		
		internal UIPopupSettings popupSettings;
		
		/// <summary>
		/// Image column rectangle, painted by a(Graphics, Rectangle) and used to move row
		/// highlights and button fills clear of the column.
		/// </summary>
		private System.Drawing.Rectangle bza;
		
		/// <summary>
		/// Sidebar rectangle; OnPaint fills it with the sidebar format style when it is not empty.
		/// </summary>
		private System.Drawing.Rectangle bzb;
		
		/// <summary>
		/// When set, a left-button release in OnMouseUp invokes the row under the pointer; when it
		/// is clear during expansion, a(POINTAPI) counts 13 extra pixels below the menu as inside
		/// it.
		/// </summary>
		private bool bzc = false;
		
		/// <summary>
		/// Whole frame of the menu in client coordinates, used for the background, the border and
		/// as the clip for gradient fills.
		/// </summary>
		private System.Drawing.Rectangle bzd;
		
		/// <summary>
		/// Shadow window, made in OnVisibleChanged, resized in OnResize, and destroyed when the
		/// menu is hidden or disposed.
		/// </summary>
		private MenuShadowWindow bze;
		
		private System.Drawing.Size borderSize;
		
		/// <summary>
		/// Step added to bys on each animation tick: 4 on the first tick, then tripled on each
		/// later tick.
		/// </summary>
		private int bzg;
		
		/// <summary>
		/// Row index recorded by f() and g() when the row they land on is not shown and the menu
		/// scrolls instead.
		/// </summary>
		private int bzh;
		
		/// <summary>
		/// Command kept by M() when the hot row's control holds focus and that row is set aside for
		/// the instant expansion.
		/// </summary>
		private UICommand bzi = null;
		
		/// <summary>
		/// Scroll direction flag: set by L() and by g() when it scrolls back up to a hidden row,
		/// cleared by K() and by f().
		/// </summary>
		private bool bzj;
		
		/// <summary>
		/// Number of rows f() counts off the end of the list when it works out the last visible
		/// index.
		/// </summary>
		private int bzk;
		
		/// <summary>
		/// Starts true and is cleared when a command control is placed in the overflow layout; M()
		/// animates the expansion only while it is true and otherwise reveals the rows at once.
		/// </summary>
		private bool bzl = true;
		
		/// <summary>
		/// When set, a hot-row change stops the button timer and hides the tooltip, and a
		/// button-timer tick with no button under the pointer expands the menu.
		/// </summary>
		private bool bzm;
		
		/// <summary>
		/// Delay used to restart the button timer on a hot-row change while bzo is set; a value of
		/// zero or less means hovering the expand button starts no timer.
		/// </summary>
		private int bzn;
		
		/// <summary>
		/// Marks a pending expand request. A button-timer tick with no button under the pointer
		/// acts on it once and clears it; the ChildMenu setter and a new button under the pointer
		/// also clear it.
		/// </summary>
		private bool bzo;
		
		/// <summary>
		/// Changes layout, hit testing and painting in many places: overflow rows in cal become
		/// hit-testable and are painted, e() and h() open a hot parent row's submenu, a suffix is
		/// added to text before it is measured, and rows take the background from a(Graphics,
		/// CommandItem, StringFormat, …).
		/// </summary>
		internal bool bzp = false;
		
		/// <summary>
		/// Only a popup gets the custom WndProc handling and a shadow window; each child takes this
		/// value from its parent.
		/// </summary>
		private bool isPopup;
		
		/// <summary>
		/// Client point kept for a drag from the menu. While it is set, a left-button drag in
		/// OnMouseMove may tear the menu off, and y() uses its X to place the grip; mouse-up and
		/// each message in k()'s second group clear it.
		/// </summary>
		private System.Drawing.Point bzr = System.Drawing.Point.Empty;
		
		private bool isStandardStyle;
		
		private bool bzt = false;
		
		internal bool bzu = false;
		
		/// <summary>
		/// Owner item rectangle in screen coordinates; the border code draws a background-coloured
		/// line over the edge shared with it.
		/// </summary>
		private System.Drawing.Rectangle bzv = Rectangle.Empty;
		
		/// <summary>
		/// Source of byw for the next a(Size) call.
		/// </summary>
		private System.Drawing.Rectangle bzw = Rectangle.Empty;
		
		private bool bzx = false;
		
		private bool bzy = false;
		
		/// <summary>
		/// Amount by which the owner rectangle is moved up before the menu opens above it, in c()
		/// and a(Size).
		/// </summary>
		internal int bzz;
		
		private bool caa;
		
		/// <summary>
		/// Set on mouse enter; the first pointer move over a foreign window in a context-menu chain
		/// clears the hot row once and clears this flag.
		/// </summary>
		private bool cab = true;
		
		/// <summary>
		/// Set on the first pointer move over a foreign control other than the context menu's
		/// source control; once it is set, further such moves are dropped instead of passed on.
		/// </summary>
		private bool cac;
		
		internal int cad = 0;
		
		/// <summary>
		/// Ends the message loop k() when set. Dispose sets it so that a running loop stops once
		/// the menu is gone.
		/// </summary>
		private bool cae = false;
		
		private UICommand[] caf;
		
		/// <summary>
		/// When set, the next message of k()'s second group outside this menu is ignored once and
		/// the flag is cleared; any message of the third group clears it.
		/// </summary>
		private bool cag;
		
		/// <summary>
		/// Side of the insertion mark: true draws it below the row at cai, false draws it above.
		/// </summary>
		private bool cah;
		
		/// <summary>
		/// Row index of the insertion mark drawn by b(Graphics), or -1 for no mark.
		/// </summary>
		private int cai = -1;
		
		/// <summary>
		/// Command picked while customizing; see b(UICommand).
		/// </summary>
		private UICommand caj = null;
		
		internal bool cak = false;
		
		/// <summary>
		/// Overflow rows taken from bars that are not fully shown; a(Graphics, ref int, …) lays
		/// them out above the menu's own rows.
		/// </summary>
		internal ControlItemCollection cal = null;
		
		private UICommandCollection commands;
		
		/// <summary>
		/// Set through a(bool) when OnMouseMove tears the menu off, just before y(). While it is
		/// set and a manager exists, the loop ignores pointer moves, and Escape undoes the
		/// tear-off.
		/// </summary>
		private bool can = false;
		
		private IPopupMenuOwner owner;
		
		private PopupMenuControl childMenu;
		
		private bool caq = false;
		
		/// <summary>
		/// When set, the check mark is drawn in the row's bot rectangle instead of over the image
		/// cell.
		/// </summary>
		private bool car;
		
		/// <summary>
		/// Theme painter made at the start of a themed non-Standard paint and released at its end,
		/// so it is null between paints.
		/// </summary>
		private JNSCX themePainter = null;
		
		private bool useThemes;
		
		private DropDownAnimation animation;
		
		private VisualStyle visualStyle;
		
		/// <summary>
		/// Selected row, kept by a(CommandItem), which calls d(true) on it and d(false) on the row
		/// it replaces.
		/// </summary>
		private CommandItem caw;
		
		/// <summary>
		/// Hot row, kept by b(CommandItem), which calls c(true) on it and c(false) on the row it
		/// replaces.
		/// </summary>
		private CommandItem hotItem;
		
		private CustomToolTip cay = null;
		
		private ToolTip caz = null;
		
		/// <summary>
		/// Button under the pointer (the expand button, the drag handle, byo or byp), kept by
		/// a(ControlItem).
		/// </summary>
		private ControlItem cba;
		
		/// <summary>
		/// A menu of the commands, opened from the item parentItem of owner (a bar, a context menu or
		/// another menu) with the popup settings given; a popup menu is a window of its own with a
		/// shadow, a menu laid out inside a bar is not.
		/// </summary>
		internal PopupMenuControl(UICommandCollection commands, CommandItem parentItem, IPopupMenuOwner owner, UIPopupSettings popupSettings, bool popup)
		{
			// q() runs first so the components container exists before anything else is set up.
			q();
			this.commands = commands;
			this.parentItem = parentItem;
			this.owner = owner;
			this.popupSettings = popupSettings;
			isPopup = popup;
			// Both collections belong to this menu; cal is replaced each time the overflow layout
			// runs.
			items = new ControlItemCollection(this);
			cal = new ControlItemCollection(this);
			// Each command's CommandInvalidated now calls N(), so a changed command repaints this
			// menu and its children; b() removes the handlers again during Dispose.
			a();
		}
		
		private void a()
		{
			foreach (UICommand command in commands)
			{
				command.CommandInvalidated += new System.EventHandler(this.b);
			}
		}
		
		/// <summary>
		/// Mirror of a(): it removes the same delegates, so a disposed menu no longer reacts to
		/// command changes.
		/// </summary>
		private void b()
		{
			foreach (UICommand command in commands)
			{
				command.CommandInvalidated -= new System.EventHandler(this.b);
			}
		}
		
		System.Drawing.Point IPopupMenuOwner.MousePoint
		{
			get
			{
				return owner.MousePoint;
			}
			set
			{
				owner.MousePoint = value;
			}
		}
		
		System.Drawing.Size IPopupMenuOwner.LargeImageSize
		{
			get
			{
				if ((object) owner != null)
				{
					return owner.LargeImageSize;
				}
				return System.Drawing.Size.Empty;
			}
		}
		
		System.Drawing.Size IPopupMenuOwner.SmallImageSize
		{
			get
			{
				if ((object) owner != null)
				{
					return owner.SmallImageSize;
				}
				return System.Drawing.Size.Empty;
			}
		}
		
		/// <summary>
		/// With no owner, small images are assumed; with an owner, the owner decides.
		/// ShowInfrequentItems below follows the same pattern.
		/// </summary>
		bool IPopupMenuOwner.UseSmallImages
		{
			get
			{
				return (object) owner == null || owner.UseSmallImages;
			}
		}
		
		System.Windows.Forms.Form IPopupMenuOwner.FindForm
		{
			get
			{
				return owner.FindForm;
			}
		}
		
		UICommandManager IPopupMenuOwner.CommandManagerOwner
		{
			get
			{
				return u();
			}
		}
		
		bool IPopupMenuOwner.ShowToolTips
		{
			get
			{
				return G();
			}
		}
		
		bool IPopupMenuOwner.ShowInfrequentItems
		{
			get
			{
				return (object) owner == null || owner.ShowInfrequentItems;
			}
			set
			{
				if ((object) owner != null)
				{
					owner.ShowInfrequentItems = value;
				}
			}
		}
		
		System.Windows.Forms.Control Janus.Windows.UI.CommandBars.ICommandDropTarget.Control
		{
			get
			{
				return this;
			}
		}
		
		UICommand Janus.Windows.UI.CommandBars.ICommandDropTarget.SelectedCommand
		{
			get
			{
				return n();
			}
			set
			{
				this.b(value);
			}
		}
		
		/// <summary>
		/// Teardown order matters: timers and tooltips stop first, then the owner's selection is
		/// cleared, handlers are removed from hosted controls before they are cleared, and the
		/// child menu is disposed before the components container. On the finalizer thread
		/// (disposing false) only the base class runs: the window and the controls are left alone.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!disposing)
			{
				base.Dispose(disposing);
				return;
			}
			
			try
			{
				// Raised first so accessibility clients learn that the menu is ending; a failure
				// here is ignored because the rest of the teardown must still run.
				AccessibilityNotifyClients(AccessibleEvents.SystemMenuPopupEnd, 0);
			}
			catch
			{
			}
			
			// The hover timer is stopped before anything else, so it cannot open a child while
			// this menu is being taken down.
			B();
			if (u() != null)
				u().AssociatedPopupForms.Remove(this);
			// Setting cae stops k() at its next check, even when Dispose is reached from inside
			// that loop.
			cae = true;
			H();
			
			// The parent row's command is told that the list closed, except while the manager is
			// customizing.
			if ((object) parentItem != null && (object) parentItem.Command != null && (object) u() != null && !u().IsCustomizing)
			{
				parentItem.Command.OnMdiListClosedUp();
			}
			
			// Focus held inside the menu, for example by a hosted control, goes back to the
			// manager's selected control before the window is destroyed.
			if (ContainsFocus && (object) u() != null && (object) u().SelectedControl != null)
			{
				BasicHelpers.SetFocusOnControl(u().SelectedControl);
			}
			
			// These handlers were added when a command control was placed here; removing them
			// before Controls.Clear stops the controls from calling back into a disposed menu.
			foreach (System.Windows.Forms.Control child in this.Controls)
			{
				child.Resize -= new System.EventHandler(this.a);
				child.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.a);
				child.LostFocus -= new System.EventHandler(c);
			}
			DestroyHandle();
			this.Controls.Clear();
			
			if ((object) bze != null)
			{
				bze.DestroyHandle();
				bze = null;
			}
			
			// The owner's selection is cleared in one of three ways: a parent menu drops its
			// selected row; an owner whose selected command is this menu's parent command drops
			// that command; otherwise a bar owner clears the button of its K() element.
			if (owner is PopupMenuControl)
			{
				((PopupMenuControl) owner).a((CommandItem) null);
			}
			else if ((object) parentItem != null && (object) owner.SelectedCommand == (object) parentItem.Command)
			{
				owner.SelectedCommand = null;
			}
			else if (owner is UICommandBar)
			{
				if ((object) t().K() != null)
				{
					t().K().b((ControlItem)null);
				}
			}
			
			// The handlers on commands come off, then B() runs again along with C(), D() and A(),
			// so each of the four timers is stopped and disposed.
			b();
			B();
			C();
			D();
			A();
			
			// The ChildMenu setter disposes the child, whose own Dispose tears down its children
			// in turn.
			if ((object) this.ChildMenu != null)
			{
				this.ChildMenu = null;
			}
			
			if (disposing && (object) bym != null)
			{
				bym.Dispose();
			}
			
			// Invalidating and updating the form repaints the area the menu covered right away.
			if (owner != null && (object) owner.FindForm != null)
			{
				owner.FindForm.Invalidate();
				owner.FindForm.Update();
			}
			
			Events.Dispose();
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Image for a command row. The command's own q() image wins; otherwise the owner's image
		/// list is indexed with RuntimeImageIndex for small icons or when bzy is set, and with
		/// RuntimeLargeImageIndex otherwise. Out-of-range indexes and failures return null, which
		/// callers treat as no image.
		/// </summary>
		private Image a(UICommand command)
		{
			if (command.q() != null)
			{
				return command.q();
			}
			
			ImageList imageList = ImageList(command);
			if (imageList != null)
			{
				if (v() == View.SmallIcons || bzy)
				{
					if (command.RuntimeImageIndex >= 0 && command.RuntimeImageIndex < imageList.Images.Count)
					{
						try
						{
							return imageList.Images[command.RuntimeImageIndex];
						}
						catch
						{
							return null;
						}
					}
				}
				else if (command.RuntimeLargeImageIndex >= 0 && command.RuntimeLargeImageIndex < imageList.Images.Count)
				{
					try
					{
						return imageList.Images[command.RuntimeLargeImageIndex];
					}
					catch
					{
						return null;
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Button style from the two flags: d() and c() together give the pressed style, d() alone
		/// the selected style, and c() alone the hot style; neither leaves a plain copy of the base
		/// style.
		/// </summary>
		private UIFormatStyle a(ControlItem item, UIFormatStyle baseStyle)
		{
			UIFormatStyle result = new UIFormatStyle(baseStyle);
			if (item.d() && item.c())
			{
				result = result.a(popupSettings.StateStyles.PressedFormatStyle);
			}
			else if (item.d())
			{
				result = result.a(popupSettings.StateStyles.SelectedFormatStyle);
			}
			else if (item.c())
			{
				result = result.a(popupSettings.StateStyles.HotFormatStyle);
			}
			return result;
		}
		
		/// <summary>
		/// Builds a row's style by layering onto a copy of baseStyle, each layer overriding the
		/// earlier ones: the infrequent style, the command's own style, then one state style
		/// (disabled, pressed, selected or hot) with the command's matching style on top. Callers
		/// dispose the result.
		/// </summary>
		internal UIFormatStyle a(CommandItem item, UIFormatStyle baseStyle, bool isSelected, bool isHot, bool isInfrequent, bool isChecked, bool forceApply)
		{
			UIFormatStyle result = new UIFormatStyle(baseStyle);
			if (isInfrequent)
			{
				bool applyInfrequent = false;
				// The flag passed with the infrequent style is true only outside the Standard look
				// or when forceApply is set.
				if (visualStyle != VisualStyle.Standard || forceApply)
				{
					applyInfrequent = true;
				}
				result = result.a(popupSettings.InfrequentItemsFormatStyle, applyInfrequent);
			}
			if (!item.Command.O().FormatStyle.a())
			{
				result = result.a(item.Command.O().FormatStyle, forceApply);
			}
			// In the unthemed Standard look the disabled styles are skipped even for rows whose
			// b() is false, because that look draws such text itself in gray or with
			// ControlPaint.DrawStringDisabled.
			bool enabled = ((ControlItem)item).b() || !useThemes && visualStyle == VisualStyle.Standard;
			if (!enabled)
			{
				result = result.a(popupSettings.StateStyles.DisabledFormatStyle, forceApply);
				if (!item.Command.O().DisabledFormatStyle.a())
				{
					result = result.a(item.Command.O().DisabledFormatStyle, forceApply);
				}
			}
			else if (isChecked)
			{
				// A checked row that is hot, or that is the selected row caw, gets the pressed
				// style; other checked rows get the selected style.
				if (isHot || (object) item == (object) caw)
				{
					result = result.a(popupSettings.StateStyles.PressedFormatStyle, forceApply);
					if (!item.Command.O().PressedFormatStyle.a())
					{
						result = result.a(item.Command.O().PressedFormatStyle, forceApply);
					}
				}
				else
				{
					result = result.a(popupSettings.StateStyles.SelectedFormatStyle, forceApply);
					if (!item.Command.O().SelectedFormatStyle.a())
					{
						result = result.a(item.Command.O().SelectedFormatStyle, forceApply);
					}
				}
			}
			else if (!byx)
			{
				if (isSelected || isHot)
				{
					result = result.a(popupSettings.StateStyles.HotFormatStyle, forceApply);
					if (!item.Command.O().HotFormatStyle.a())
					{
						result = result.a(item.Command.O().HotFormatStyle, forceApply);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Size of a command's image. Small icons take the owner's small size if it is set, then
		/// the command's icon p(), its q() image, its image list, and 16×16 as the last resort.
		/// Other views return the owner's large size as it is, even when it is empty.
		/// </summary>
		internal Size a(View view, UICommand command)
		{
			if (view == View.SmallIcons)
			{
				if (!owner.SmallImageSize.IsEmpty)
				{
					return owner.SmallImageSize;
				}
				
				if (command.p() != null)
				{
					return command.p().Size;
				}
				if (command.q() != null)
				{
					return command.q().Size;
				}
				
				ImageList imageList = ImageList(command);
				if (imageList != null)
				{
					return imageList.ImageSize;
				}
				return new Size(16, 16);
			}
			return owner.LargeImageSize;
		}
		
		/// <summary>
		/// Measures one row and widens imageColumnWidth, which the caller shares across all rows of
		/// the menu, to the widest image cell seen so far. A row whose command reports S() gets a
		/// fixed height (8 for themed Standard, 10 for Standard, 3 otherwise) and zero width.
		/// </summary>
		private Size a(Graphics graphics, CommandItem item, string text, UICommand command, StringFormat format, UIFormatStyle style, ref int imageColumnWidth)
		{
			if (command.S())
			{
				if (useThemes && isStandardStyle)
				{
					return new Size(0, 8);
				}
				else if (visualStyle == VisualStyle.Standard)
				{
					return new Size(0, 10);
				}
				else
				{
					return new Size(0, 3);
				}
			}
			
			// With bzp set, a fixed suffix from global::b.a is appended before measuring, so the
			// row comes out wider than its own text.
			if (bzp && text.Length > 0)
			{
				text += global::b.a("ᒉ");
			}
			
			int width = 0;
			if (text.Length > 0)
			{
				UIFormatStyle textStyle = a(item, style, item.d(), item.c(), item.Command.IsInfrequent, item.Command.IsChecked, true);
				
				if (item.Command.RuntimeDefaultItem && item.Command.IsEnabled)
				{
					textStyle.FontBold = TriState.True;
				}
				
				// The text width uses the style the row will be painted with, bold for an enabled
				// default item, plus 4 pixels.
				width = (int) graphics.MeasureString(text, textStyle.ctx(Font), 0, format).Width + 4;
			}
			
			int height = (int) Font.GetHeight(graphics);
			
			// Font height plus padding: 2 in Standard, 7 in the other looks, and none for the
			// themed Standard look.
			if (!useThemes || !isStandardStyle)
			{
				if (visualStyle == VisualStyle.Standard)
				{
					height += 2;
				}
				else
				{
					height += 7;
				}
			}
			
			int imageMargin = 8;
			if (visualStyle == VisualStyle.Standard)
			{
				imageMargin = 6;
			}
			
			int imageWidth = 0;
			// An image cell is the image width plus a margin of 8 (6 in Standard); an image taller
			// than the row height minus 2 raises the row height.
			if (command.p() != null)
			{
				bzt = true;
				
				Size iconSize = a(v(), command);
				
				imageWidth = iconSize.Width + imageMargin;
				width += imageWidth;
				if (iconSize.Height + 2 > height)
				{
					height = iconSize.Height + 2;
				}
			}
			else
			{
				Image image = a(command);
				
				if (image != null)
				{
					Size imageSize = a(v(), command);
					
					bzt = true;
					
					imageWidth = imageSize.Width + imageMargin;
					width += imageWidth;
					
					if (imageSize.Height + 2 > height)
					{
						height = imageSize.Height + 2;
					}
				}
				else if (command.Control == null || command.CommandType == CommandType.ColorPickerCommand || command.CommandType == CommandType.ControlPopup)
				{
					// Rows without an image and without a hosted control take the widest image
					// cell found so far, so their text lines up with earlier rows that have
					// images.
					width += imageColumnWidth;
				}
			}
			
			// A hosted control, unless it is a colour picker or control popup, adds its width plus
			// 4, plus 17 for a submenu arrow, and raises the height to its own height plus 2 when
			// that is taller. A combo box is first given the menu's look and measured.
			if (command.Control != null && command.CommandType != CommandType.ControlPopup && command.CommandType != CommandType.ColorPickerCommand)
			{
				if ((object) command.Control is UIComboBase)
				{
					UIComboBase combo = (UIComboBase) command.Control;
					combo.UseThemes = useThemes;
					combo.VisualStyle = visualStyle;
					combo.a(graphics);
				}
				
				if (command.Control.Height + 2 > height)
				{
					height = command.Control.Height + 2;
				}
				width += command.Control.Width + 4;
				
				if (command.IsParent)
				{
					width += 17;
				}
			}
			
			if (imageColumnWidth < imageWidth)
			{
				imageColumnWidth = imageWidth;
			}
			
			// Worked example, unthemed OfficeXP with font height 13, a 16×16 image and text
			// measuring 60: the height is 13+7=20, the image's 18 is not taller, and +4 gives 24,
			// which is even and meets the minimum; the width is 64 for text, plus 24 for the image
			// cell, plus 4, giving 92.
			height += 4;
			width += 4;
			
			// Odd heights are rounded up to even.
			if (height % 2 != 0)
			{
				height++;
			}
			
			// Minimum row heights: 20 for the themed-classic look, otherwise 24, or 20 when isStandardStyle is
			// set.
			if (useThemes && isStandardStyle)
			{
				height -= 2;
				if (height < 20)
				{
					height = 20;
				}
			}
			else if (height < 24)
			{
				if (!isStandardStyle)
				{
					height = 24;
				}
				else if (height < 20)
				{
					height = 20;
				}
			}
			
			return new Size(width, height);
		}
		
		/// <summary>
		/// Computes byu, the height available for the item list: the larger gap above or below the
		/// owner rectangle for a drop-down (minus bzz when opening upward), or the whole work area
		/// for a side submenu, minus the border size in borderSize.
		/// </summary>
		private void c()
		{
			Rectangle workingArea = Screen.GetWorkingArea(byw);
			
			if (byh)
			{
				// Example: with a work area from 0 to 1000 and an owner rectangle from 900 to 920,
				// the 80 pixels below are fewer than the 900 above, so byu becomes 900 minus bzz
				// and minus the border height.
				if (workingArea.Bottom - byw.Bottom < byw.Top - workingArea.Top)
				{
					byu = byw.Top - workingArea.Top;
					if (bzz > 0)
					{
						byu -= bzz;
					}
				}
				else
				{
					byu = workingArea.Bottom - byw.Bottom;
				}
				byu -= borderSize.Height;
			}
			else
			{
				byu = workingArea.Height;
				byu -= borderSize.Height;
			}
		}
		
		/// <summary>
		/// Places a menu of the given size against byw and returns its screen location, setting byv
		/// for the side chosen and byu for the height available there. A drop-down (byh) goes below
		/// the owner unless it would pass the bottom and there is more room above; a side submenu
		/// goes to the right unless it would pass the right edge and there is more room on the
		/// left. While byx is set, the side already in byv is kept.
		/// </summary>
		private Point a(Size size)
		{
			byw = bzw;
			
			Rectangle workingArea = Screen.GetWorkingArea(byw);
			Point location = byw.Location;
			
			// A side submenu already marked as opening on the left starts byw.Width further left.
			if (byv && !byh)
			{
				location.X -= byw.Width;
			}
			
			// With bzp, the drop-down is right-aligned to the owner and clamped to the work area's
			// left edge.
			if (bzp && byh)
			{
				location.X = byw.Right - size.Width;
				
				if (location.X < workingArea.X)
				{
					location.X = workingArea.X;
				}
			}
			
			if (byh)
			{
				if (!byx)
				{
					byv = false;
					
					// Example: with a work area bottom of 768, an owner rectangle from 700 to 720
					// and a menu height of 200, 700+200+20=920 passes the bottom, and the 48
					// pixels below are fewer than the 700 above, so the menu opens above at Y 500.
					if (location.Y + size.Height + byw.Height > workingArea.Bottom && workingArea.Bottom - byw.Bottom < byw.Top - workingArea.Top)
					{
						byv = true;
					}
				}
				
				if (!byv)
				{
					location.Y = byw.Bottom;
					byu = workingArea.Bottom - byw.Bottom;
					
					// A top-level drop-down outside Standard moves up 3 pixels, over the owner's
					// bottom edge.
					if (parentItem == null && visualStyle != VisualStyle.Standard)
					{
						location.Y -= 3;
					}
				}
				else
				{
					if (bzz > 0)
					{
						byw.Y -= bzz;
					}
					
					location.Y = byw.Top - size.Height;
					
					if (location.Y < 0)
					{
						size.Height = location.Y;
						location.Y = 0;
					}
					
					if (parentItem == null && visualStyle == VisualStyle.Standard)
					{
						location.Y += 3;
					}
					if (location.Y < workingArea.Top)
					{
						location.Y = workingArea.Top;
					}
					
					byu = byw.Top - workingArea.Top;
				}
				
				// A menu wider than the space right of the owner moves left: a context menu flips
				// to the left of the owner rectangle, and other menus are pinned to the work
				// area's right edge.
				if (byw.Left + size.Width > workingArea.Right)
				{
					if (owner is UIContextMenu)
					{
						location.X = byw.X - size.Width;
					}
					else
					{
						location.X = workingArea.Right - size.Width;
					}
				}
				byu -= borderSize.Height;
			}
			else
			{
				if (!byx && location.X + size.Width + byw.Width > workingArea.Right && workingArea.Right - byw.Right < byw.X - workingArea.X)
				{
					byv = true;
				}
				
				if (!byv)
				{
					// For the themed Standard look, or when the parent menu has bzp, the owner
					// rectangle moves 3 pixels inward (left when opening right, right when opening
					// left), so the submenu overlaps its parent.
					if (useThemes && isStandardStyle)
					{
						byw.X -= 3;
					}
					else if (owner is PopupMenuControl)
					{
						PopupMenuControl parentMenu = (PopupMenuControl) owner;
						if (parentMenu.bzp)
						{
							byw.X -= 3;
						}
					}
					location.X = byw.Right;
				}
				else
				{
					if (useThemes && isStandardStyle)
					{
						byw.X += 3;
					}
					else if (owner is PopupMenuControl)
					{
						PopupMenuControl parentMenu = (PopupMenuControl) owner;
						if (parentMenu.bzp)
						{
							byw.X += 3;
						}
					}
					
					location.X = byw.Left - size.Width;
					
					if (location.X < workingArea.Left)
					{
						location.X = workingArea.Left;
					}
				}
				
				// A submenu that would pass the bottom moves up to end at it and is then kept
				// below the top; the whole work-area height is available to it.
				if (byw.Top + size.Height > workingArea.Bottom)
				{
					location.Y = workingArea.Bottom - size.Height;
				}
				
				byu = workingArea.Height;
				if (location.Y < workingArea.Top)
				{
					location.Y = workingArea.Top;
				}
				byu -= borderSize.Height;
			}
			
			return location;
		}
		
		/// <summary>
		/// Built as a top-level window: Parent is cleared, and Style is replaced by a fixed set of
		/// bits instead of being added to the base style. One more extended bit is added on any
		/// non-NT platform and on NT from major version 5 up.
		/// </summary>
		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				createParams.Parent = System.IntPtr.Zero;
				createParams.Style = unchecked((int) 0x80000000);
				createParams.Style |= 0x04000000;
				createParams.Style |= 0x02000000;
				createParams.ExStyle += 0x8;
				createParams.ExStyle += 0x80;
				
				if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				{
					createParams.ExStyle += 0x08000000;
				}
				else if (Environment.OSVersion.Version.Major > 4)
				{
					createParams.ExStyle += 0x08000000;
				}
				return createParams;
			}
		}
		
		/// <summary>
		/// True when the screen point lies in this menu or, walking up the owner chain, in any
		/// parent menu. While rows are being revealed and bzc is clear, the bounds reach 13 pixels
		/// lower.
		/// </summary>
		private bool a(BRARORA.POINTAPI point)
		{
			System.Drawing.Rectangle bounds = this.Bounds;
			
			if (!bzc && byx)
			{
				bounds.Height += 13;
			}
			
			if (bounds.Contains(point.a, point.b))
			{
				return true;
			}
			else if (owner is PopupMenuControl && ((PopupMenuControl)owner).a(point))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns the first menu down the child chain, starting with this one, whose client area
		/// holds the screen point, or null when none does.
		/// </summary>
		internal PopupMenuControl a(Point screenPoint)
		{
			Rectangle clientBounds = this.ClientRectangle;
			Point clientPoint = PointToClient(screenPoint);
			if (clientBounds.Contains(clientPoint))
			{
				return this;
			}
			else if (this.ChildMenu != null)
			{
				return this.ChildMenu.a(screenPoint);
			}
			return null;
		}
		
		/// <summary>
		/// Left-key handler. The pending message is pulled with BRARORA.a first so that it is not
		/// dispatched. With overflow rows, the hot row moves up instead; otherwise a bar owner
		/// forgets this popup and selects parentItem again, with the third argument true only for a
		/// horizontal bar, and a parent menu closes this child. It returns true in each case.
		/// </summary>
		private bool d()
		{
			BRARORA.MSG message = new BRARORA.MSG();
			BRARORA.a(ref message, System.IntPtr.Zero, 0u, 0u);
			
			if (this.cal != null && this.cal.Count > 0)
			{
				f();
				return true;
			}
			
			if (owner is UICommandBar)
			{
				UICommandBar commandBar = t();
				commandBar.a((PopupMenuControl) null);
				
				if (!commandBar.IsVertical())
				{
					commandBar.SelectElement(parentItem, false, true);
				}
				else
				{
					commandBar.SelectElement(parentItem, false, false);
				}
			}
			else if (owner is PopupMenuControl)
			{
				((PopupMenuControl) owner).ChildMenu = null;
			}
			
			return true;
		}
		
		/// <summary>
		/// Up-key handler: with bzp, a hot parent row whose b() is true opens its submenu with
		/// selectFirst set; otherwise the hot row moves up through f().
		/// </summary>
		private bool e()
		{
			if (bzp && hotItem != null && hotItem.Command.IsParent && ((ControlItem) hotItem).b())
			{
				BRARORA.MSG message = new BRARORA.MSG();
				BRARORA.a(ref message, System.IntPtr.Zero, 0u, 0u);
				
				this.a(hotItem, true);
				return true;
			}
			
			return f();
		}
		
		/// <summary>
		/// Moves the hot row up, skipping rows whose command reports S(). With no hot row, or from
		/// the first row, the start is the last row, so the movement wraps. A row whose a() is
		/// false is not made hot: the hot row is cleared and the menu scrolls up with L() or sets
		/// byt. Returns false only for an empty list or when no row qualifies.
		/// </summary>
		private bool f()
		{
			int startIndex = -1;
			
			if (hotItem != null)
			{
				startIndex = hotItem.bog - 1;
			}
			
			if (items.Count == 0)
			{
				return false;
			}
			
			if (startIndex < 0)
			{
				startIndex = items.Count - 1;
			}
			
			int lastVisible = items.Count - 1 - bzk;
			for (int index = startIndex; index >= 0; index--)
			{
				CommandItem item = (CommandItem) items.a(index);
				
				if (!item.Command.S())
				{
					if (!((ControlItem) item).a())
					{
						b((CommandItem) null);
						bzh = startIndex;
						
						if (startIndex < byt)
						{
							L();
						}
						else
						{
							bzj = false;
							if (startIndex <= lastVisible)
							{
								byt = startIndex;
							}
							else
							{
								byt = lastVisible + 1;
							}
							N();
						}
					}
					else
					{
						b(item);
					}
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Moves the hot row down. count drops a trailing S() row and gains a slot for the expand
		/// button, and a start past the end wraps to 0. Example: with five rows, no trailing S()
		/// row, an expand button and hot row 4, count is 6 and the start, 5, is the last slot, so
		/// the hot row is cleared, byc is set, infrequent rows are shown through the owner, and the
		/// menu repaints.
		/// </summary>
		private bool g()
		{
			int startIndex = 0;
			
			if (hotItem != null)
			{
				startIndex = hotItem.bog + 1;
			}
			
			bool hasExpandButton = false;
			
			int count = items.Count;
			if (count <= 0)
			{
				return false;
			}
			
			CommandItem lastItem = (CommandItem) items.a(count - 1);
			if (lastItem.Command.S())
			{
				count--;
			}
			
			if (expandButton != null)
			{
				count++;
				hasExpandButton = true;
			}
			
			if (startIndex > count - 1)
			{
				startIndex = 0;
			}
			
			for (int index = startIndex; index < count; index++)
			{
				if (startIndex == count - 1)
				{
					if (hasExpandButton)
					{
						hotItem = null;
						byc = true;
						if (owner != null)
						{
							owner.ShowInfrequentItems = true;
						}
						N();
						return true;
					}
				}
				
				CommandItem item = (CommandItem) items.a(index);
				
				if (!item.Command.S())
				{
					// A row whose a() is false is not made hot; the menu scrolls toward it
					// instead, back up when it lies before byt and otherwise one step down with
					// K().
					if (!((ControlItem) item).a())
					{
						b((CommandItem) null);
						bzh = startIndex;
						
						if (startIndex < byt)
						{
							bzj = true;
							byt = startIndex;
							N();
						}
						else
						{
							K();
						}
					}
					else
					{
						b(item);
					}
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Handler for Down and Tab: the same as e(), but it moves the hot row down through g().
		/// </summary>
		private bool h()
		{
			if (bzp && hotItem != null && hotItem.Command.IsParent && ((ControlItem) hotItem).b())
			{
				BRARORA.MSG message = new BRARORA.MSG();
				BRARORA.a(ref message, System.IntPtr.Zero, 0u, 0u);
				
				this.a(hotItem, true);
				return true;
			}
			
			return g();
		}
		
		/// <summary>
		/// Right-key handler, active only while no child is open. The message is pulled first.
		/// Overflow rows move the hot row down; a hot parent row whose b() is true opens its
		/// submenu with selectFirst set; otherwise a horizontal bar owner forgets this popup and
		/// calls SelectElement from parentItem with true where d() passes false. Returns false for
		/// a vertical bar or an open child, so the loop just drops the key.
		/// </summary>
		private bool i()
		{
			if (ChildMenu == null)
			{
				BRARORA.MSG message = new BRARORA.MSG();
				BRARORA.a(ref message, System.IntPtr.Zero, 0u, 0u);
				
				if (cal != null && cal.Count > 0)
				{
					g();
					return true;
				}
				else if (F() != null && hotItem.Command.IsParent && ((ControlItem)hotItem).b())
				{
					this.a(hotItem, true);
					return true;
				}
				
				UICommandBar commandBar = t();
				
				if (commandBar != null)
				{
					if (!commandBar.IsVertical())
					{
						commandBar.a((PopupMenuControl) null);
						commandBar.SelectElement(parentItem, true, false);
					}
					else
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// True when a window handle belongs to one of the given controls: the control's own
		/// handle, a handle BRARORA.cso relates to it, or the drop window of an
		/// IJanusDropHostControl or a handle related to that. The loop uses it to let messages for
		/// hosted controls through.
		/// </summary>
		private bool a(System.IntPtr handle, System.Windows.Forms.Control.ControlCollection controls)
		{
			foreach (System.Windows.Forms.Control control in controls)
			{
				if (control.Handle == handle)
				{
					return true;
				}
				else if (BRARORA.cso(control.Handle, handle))
				{
					return true;
				}
				else if (control is IJanusDropHostControl)
				{
					if (((IJanusDropHostControl) control).DropWindowHandle == handle)
					{
						return true;
					}
					else if (BRARORA.cso(((IJanusDropHostControl) control).DropWindowHandle, handle))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Finds the editable command whose control matches the given control by reference, by a
		/// related handle, or by its drop window. isDropWindow is set true only for an exact match
		/// on the drop window handle.
		/// </summary>
		private UICommand a(System.Windows.Forms.Control control, ref bool isDropWindow)
		{
			foreach (CommandItem item in items)
			{
				UICommand command = item.Command;
				if (command != null && command.RuntimeIsEditableControl && command.Control != null)
				{
					if (command.Control == control)
					{
						return command;
					}
					else if (BRARORA.cso(command.Control.Handle, control.Handle))
					{
						return command;
					}
					else if (command.Control is IJanusDropHostControl)
					{
						IJanusDropHostControl dropControl = (IJanusDropHostControl) command.Control;
						if ((System.IntPtr) dropControl.DropWindowHandle == control.Handle)
						{
							isDropWindow = true;
							return command;
						}
						else if (BRARORA.cso(dropControl.DropWindowHandle, control.Handle))
						{
							return command;
						}
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// True when the handle belongs to one of the parent menus up the owner chain; this menu
		/// itself is not tested.
		/// </summary>
		private bool a(System.IntPtr handle)
		{
			if (owner is PopupMenuControl)
			{
				PopupMenuControl menu = (PopupMenuControl) owner;
				while (menu != null)
				{
					if (menu.Handle == handle)
					{
						return true;
					}
					else if (menu.owner is PopupMenuControl)
					{
						menu = (PopupMenuControl) menu.owner;
					}
					else
					{
						menu = null;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// True when the chain of parent menus ends at a UIContextMenu; any other root gives false.
		/// </summary>
		private bool j()
		{
			IPopupMenuOwner owner = this.owner;
			while (owner != null)
			{
				if (owner is UIContextMenu)
				{
					return true;
				}
				else if (owner is PopupMenuControl)
				{
					owner = ((PopupMenuControl) owner).owner;
				}
				else
				{
					return false;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Modal loop run while the menu is open: each pending message is acted on, passed on or
		/// dropped, until cae is set. discard drops the message; handled means a case already
		/// pulled it, so it must not be pulled or dispatched again; otherwise the message is pulled
		/// and dispatched through BRARORA.a and BRARORA.b.
		/// </summary>
		private void k()
		{
			BRARORA.MSG message = new BRARORA.MSG();
			
			bool handled = false;
			System.Drawing.Point cursorPosition;
			BRARORA.POINTAPI screenPoint = new BRARORA.POINTAPI();
			
			bool closeManager = false;
			
			while (!cae)
			{
				// Messages are read only while BRARORA.csk() reports true; the inner loop then
				// keeps reading while BRARORA.a yields a message and cae is clear.
				if (BRARORA.csk())
				{
					while (!cae && BRARORA.a(ref message, 0, 0u, 0u, 0u))
					{
						bool discard = false;
						
						// The first case tracks the pointer. Moves over this menu's own window are
						// left to OnMouseMove, and all moves are ignored while the menu is torn
						// off or disposed.
						switch (message.bxl)
						{
							case 0x0200:
								if ((object) u() != null && can || (base.IsDisposed || message.a == base.Handle))
								{
									break;
								}
								
								cursorPosition = System.Windows.Forms.Cursor.Position;
								System.Drawing.Point moveClientPoint = base.PointToClient(cursorPosition);
								
								// Over the client area, the row under the pointer becomes hot
								// unless its b() is false or it reports S(); a new parent row also
								// starts the hover timer unless its submenu is already open.
								if (base.ClientRectangle.Contains(moveClientPoint))
								{
									CommandItem hoverItem = this.a(moveClientPoint.X, moveClientPoint.Y);
									if (hoverItem != null)
									{
										if (!((ControlItem)hoverItem).b() || hoverItem.Command.S())
										{
											hoverItem = null;
										}
									}
									
									if ((object) hoverItem == (object) this.F())
									{
										break;
									}
									
									this.b(hoverItem);
									
									if (hoverItem == null || ((object) this.ChildMenu != null && this.ChildMenu.parentItem == hoverItem))
									{
										break;
									}
									
									z();
									break;
								}
								else if (!j())
								{
									// Outside the menu, moves matter only in a context-menu chain.
									// Moves over a PopupMenuControl or over the context menu's
									// source control pass through, the first other move clears the
									// hot row once, and after the first move over a foreign
									// control the rest are dropped.
									break;
								}
								else
								{
									SecurityPermission movePermission = new SecurityPermission( SecurityPermissionFlag.UnmanagedCode);
									movePermission.Assert();
									System.Windows.Forms.Control controlUnderMouse = null;
									try
									{
										controlUnderMouse = System.Windows.Forms.Control.FromHandle(message.a);
									}
									finally
									{
										CodeAccessPermission.RevertAssert();
									}
									
									if (controlUnderMouse is PopupMenuControl)
									{
										break;
									}
									
									if (cab)
									{
										b((CommandItem) null);
										cab = false;
									}
									
									UIContextMenu contextMenu = owner as UIContextMenu;
									
									if (contextMenu == null || contextMenu.SourceControl == controlUnderMouse)
									{
										break;
									}
									
									if (cac)
									{
										discard = true;
									}
									cac = true;
									break;
								}
							
							// For this group bzr is cleared. With the mouse captured,
							// DrawingHelper.a is called with false, and a message that lands
							// within 10 pixels of the drag handle is dropped.
							case 0x00a2:
							case 0x00a3:
							case 0x00a5:
							case 0x00a6:
							case 0x00a8:
							case 0x00a9:
							case 0x00ac:
							case 0x0202:
							case 0x0203:
							case 0x0205:
							case 0x0206:
							case 0x0208:
							case 0x0209:
							case 0x020C:
								bzr = System.Drawing.Point.Empty;
								
								cursorPosition = System.Windows.Forms.Cursor.Position;
								
								if (base.Capture)
								{
									DrawingHelper.a((System.Windows.Forms.Control)this, false);
									if (dragHandle != null)
									{
										System.Drawing.Rectangle dragHandleBounds = dragHandle.Bounds;
										dragHandleBounds.Inflate(10, 10);
										dragHandleBounds.Location = PointToScreen(dragHandleBounds.Location);
										if (dragHandleBounds.Contains(cursorPosition))
										{
											discard = true;
											break;
										}
									}
								}
								
								screenPoint.a = cursorPosition.X;
								screenPoint.b = cursorPosition.Y;
								
								// A message for the owning bar's own window is left to the bar.
								UICommandBar upCommandBar = t();
								if ((object) upCommandBar != null && (System.IntPtr) upCommandBar.Handle == message.a)
								{
									break;
								}
								
								// Outside the whole menu chain, messages for hosted controls and
								// their native child windows pass through; anything else closes
								// the menu, unless cag asks for this one to be ignored.
								if (!this.a(screenPoint))
								{
									if (this.a(message.a, this.Controls))
									{
										SecurityPermission upPermission = new SecurityPermission( SecurityPermissionFlag.UnmanagedCode);
										upPermission.Assert();
										System.Windows.Forms.Control upControl = null;
										try
										{
											upControl = System.Windows.Forms.Control.FromHandle(message.a);
										}
										finally
										{
											CodeAccessPermission.RevertAssert();
										}
										
										// Passing cae by reference means a release on a hosted
										// drop-down window closes the menu.
										// A native child window, with no control of its own, belongs to a
										// hosted control all the same.
										UICommand upCommand = upControl != null ? a(upControl, ref cae) : null;
										
										if (upControl == null || upCommand != null)
										{
											break;
										}
									}
									
									if (cag)
									{
										cag = false;
										break;
									}
									cae = true;
									break;
								}
								else if (message.a != this.Handle)
								{
									// Inside the chain but on another window: a hosted command
									// control or a parent menu keeps the menu open; any other
									// control closes it and has the manager's bar reset after the
									// loop (closeManager); a window with no control closes the
									// menu only.
									if (cag)
									{
										cag = false;
										break;
									}
									
									SecurityPermission otherPermission = new SecurityPermission( SecurityPermissionFlag.UnmanagedCode);
									otherPermission.Assert();
									System.Windows.Forms.Control otherControl = null;
									try
									{
										otherControl = System.Windows.Forms.Control.FromHandle(message.a);
									}
									finally
									{
										CodeAccessPermission.RevertAssert();
									}
									
									if (otherControl != null)
									{
										UICommand otherCommand = a(otherControl, ref cae);
										
										if (otherCommand != null || a(otherControl.Handle))
										{
											break;
										}
										
										closeManager = true;
										cae = true;
										break;
									}
									
									cae = true;
									break;
								}
								
								break;
							
							// For this group cag is cleared first. A message outside this menu's
							// bounds that falls inside a parent menu, on this menu's parent item
							// in the bar, or on a hosted control leaves the menu open; otherwise
							// the pointer position is recorded, the manager's bar is reset and the
							// whole chain closes through p().
							case 0x00a1:
							case 0x00a4:
							case 0x00a7:
							case 0x00ab:
							case 0x0201:
							case 0x0204:
							case 0x0207:
							case 0x020B:
								cag = false;
								
								cursorPosition = System.Windows.Forms.Cursor.Position;
								screenPoint.a = cursorPosition.X;
								screenPoint.b = cursorPosition.Y;
								
								if (!base.Bounds.Contains(screenPoint.a, screenPoint.b))
								{
									if (this.a(screenPoint))
									{
										break;
									}
									
									UICommandBar downCommandBar = t();
									if (downCommandBar != null)
									{
										System.Drawing.Point barPoint = downCommandBar.PointToClient(new System.Drawing.Point(screenPoint.a, screenPoint.b));
										CommandItem barItem = downCommandBar.a(barPoint.X, barPoint.Y);
										if (barItem != null && barItem.Equals(parentItem))
										{
											break;
										}
									}
									
									if (this.a(message.a, this.Controls))
									{
										break;
									}
									
									owner.MousePoint = System.Windows.Forms.Cursor.Position;
									
									if (this.t() != null)
									{
										t().CommandManager.d((UICommandBar) null);
									}
									
									this.p();
									break;
								}
								else if (message.a == this.Handle)
								{
									// On the menu's own window a different row becomes hot, while
									// a message on the hot row whose control holds focus ends the
									// loop.
									System.Drawing.Point downClientPoint = PointToClient(cursorPosition);
									CommandItem downItem = null;
									
									if (base.ClientRectangle.Contains(downClientPoint))
									{
										downItem = this.a(downClientPoint.X, downClientPoint.Y);
										if (downItem != null)
										{
											if (!((ControlItem)downItem).b() || downItem.Command.S())
											{
												downItem = null;
											}
										}
									}
									
									if ((object) downItem != (object) this.F())
									{
										this.b(downItem);
										break;
									}
									else if (F() != null && F().Command.Control != null && F().Command.Control.ContainsFocus)
									{
										cae = true;
										break;
									}
								}
								break;
							
							case 0x0104:
							case 0x0100:
								// For the second key message number, the key value 0x12 ends the
								// loop and is dropped, keys for hosted controls pass, and the rest
								// are renumbered to 0x100 and handled like it.
								if (message.bxl == 0x0104)
								{
									if ((int) (System.IntPtr) message.b == 0x12)
									{
										cae = true;
										discard = true;
										break;
									}
									else if (this.a(message.a, this.Controls))
									{
										break;
									}
									
									message.bxl = 0x100;
								}
								
								// bzx is cleared on each key message here, so a button-timer tick
								// that follows marks the expand button instead of expanding.
								bzx = false;
								
								// Keys not meant for a hosted control are dropped by default; a
								// case that has already pulled the message clears discard and sets
								// handled, so the message is neither pulled again nor dispatched.
								if (!this.a(message.a, this.Controls))
								{
									discard = true;
									
									switch ((int) message.b)
									{
										case 38:
											owner.MousePoint = System.Windows.Forms.Cursor.Position;
											e();
											break;
										
										case 9:
											// Ctrl+Tab is handed to the manager through u().F();
											// plain Tab moves down like Down.
											if (Control.ModifierKeys == Keys.Control && u() != null)
											{
												BRARORA.MSG tabMessage = new BRARORA.MSG();
												BRARORA.a(ref tabMessage, System.IntPtr.Zero, 0u, 0u);
												
												u().F();
												discard = false;
												handled = true;
												break;
											}
											
											owner.MousePoint = System.Windows.Forms.Cursor.Position;
											h();
											break;
										
										case 40:
											// Ctrl+Down reveals the infrequent rows when there is
											// an expand button.
											if (Control.ModifierKeys == Keys.Control)
											{
												if (expandButton == null)
												{
													break;
												}
												
												M();
												break;
											}
											
											owner.MousePoint = System.Windows.Forms.Cursor.Position;
											h();
											break;
										
										case 37:
											owner.MousePoint = System.Windows.Forms.Cursor.Position;
											
											if (!d())
											{
												break;
											}
											discard = false;
											handled = true;
											break;
										
										case 39:
											owner.MousePoint = System.Windows.Forms.Cursor.Position;
											
											if (!i())
											{
												break;
											}
											discard = false;
											handled = true;
											break;
										
										// Enter on a hot row whose b() is true: a hosted editable
										// control gets focus, a parent row opens its submenu with
										// selectFirst set, and any other row is invoked. Enter on
										// a row whose b() is false closes the menu.
										case 13:
											if (F() == null)
											{
												break;
											}
											
											if (((ControlItem)F()).b())
											{
												if (F().Command.Control != null && F().Command.RuntimeIsEditableControl)
												{
													BasicHelpers.SetFocusOnControl(F().Command.Control);
													break;
												}
												
												if (this.ChildMenu == null && F().Command.IsParent && ((ControlItem)F()).b() && !F().Command.S())
												{
													BRARORA.MSG openMessage = new BRARORA.MSG();
													BRARORA.a(ref openMessage, System.IntPtr.Zero, 0u, 0u);
													
													discard = false;
													handled = true;
													
													this.a(F(), true);
													break;
												}
												
												BRARORA.MSG executeMessage = new BRARORA.MSG();
												BRARORA.a(ref executeMessage, System.IntPtr.Zero, 0u, 0u);
												discard = false;
												handled = true;
												
												B();
												// As for a click, the bar takes the item's command although its own commands do
												// not hold it, and closes the menu.
												if (t() != null)
													t()._forceCommandClick = true;
												F().Command.InvokeOnClick();
												
												if (t() == null || t().CommandManager == null)
												{
													break;
												}
												
												t().CommandManager.d((UICommandBar) null);
												break;
											}
											
											cae = true;
											
											if (t() == null)
											{
												break;
											}
											
											t().CommandManager.d((UICommandBar) null);
											break;
										
										// Escape first undoes a tear-off: the floating bar made
										// for parentItem's command is removed and this menu is
										// shown again. Otherwise a bar owner reselects parentItem
										// and the loop ends, while a parent menu closes only this
										// child, so Escape steps back one level at a time.
										case 27:
											if (can && u() != null)
											{
												BRARORA.cta();
												
												UICommandBar floatingBar = null;
												if (parentItem != null)
												{
													floatingBar = u().CommandBars.a(parentItem.Command);
												}
												
												if (floatingBar != null)
												{
													u().CommandBars.Remove(floatingBar);
												}
												
												base.Visible = true;
												can = false;
												break;
											}
											else if (owner is UICommandBar)
											{
												t().SelectElement(parentItem, false, false);
												t().yf = false;
												cae = true;
												break;
											}
											else if (owner is PopupMenuControl)
											{
												PopupMenuControl parentMenu = (PopupMenuControl) owner;
												parentMenu.ChildMenu = null;
												break;
											}
											cae = true;
											break;
										
										// Other keys are pulled and tried as mnemonics, except
										// when bit 22 of the flags is set; only digits and letters
										// that are not lowercase reach a(char).
										default:
											BRARORA.MSG charMessage = new BRARORA.MSG();
											BRARORA.a(ref charMessage, System.IntPtr.Zero, 0u, 0u);
											
											discard = false;
											handled = true;
											
											int keyFlags = ((System.IntPtr) message.c).ToInt32();
											if ((keyFlags & 4194304) == 4194304)
											{
												break;
											}
											char keyChar = (char) (int) message.b;
											
											if (!char.IsLetterOrDigit(keyChar) || char.IsLower(keyChar))
											{
												break;
											}
											
											this.a(keyChar);
											break;
									}
								}
								else if ((int) (System.IntPtr) message.b == (int) Keys.Enter)
								{
									// Enter inside a hosted control invokes the hot row's command
									// and ends the loop.
									BRARORA.d(BRARORA.a(System.IntPtr.Zero, 0x7F00u));
									
									if (F() != null)
									{
										B();
										F().Command.InvokeOnClick();
									}
									cae = true;
									break;
								}
								else if ((int) (System.IntPtr) message.b == (int) Keys.Escape && base.ContainsFocus)
								{
									// Escape while focus is inside the menu moves focus from the
									// hosted control onto the menu itself.
									BasicHelpers.SetFocusOnControl((System.Windows.Forms.Control)this);
									break;
								}
								break;
							
							case 0x0105:
							case 0x0101:
								// Key releases not meant for a hosted control are dropped; the
								// pointer position is recorded either way.
								if (!this.a(message.a, this.Controls))
								{
									discard = true;
								}
								
								owner.MousePoint = System.Windows.Forms.Cursor.Position;
								break;
						}
						
						// Dropped messages are pulled and ignored; unhandled ones are pulled and
						// passed on, ignoring SEHException from the dispatch; for handled ones
						// only the flag is reset.
						if (discard)
						{
							BRARORA.MSG removeMessage = new BRARORA.MSG();
							BRARORA.a(ref removeMessage, System.IntPtr.Zero, 0u, 0u);
						}
						else if (!handled)
						{
							if (BRARORA.a(ref message, System.IntPtr.Zero, 0u, 0u))
							{
								BRARORA.a(ref message);
								try
								{
									BRARORA.b(ref message);
								}
								catch(System.Runtime.InteropServices.SEHException)
								{
								}
							}
						}
						else
						{
							handled = false;
						}
					}
				}
			}
			
			// closeManager is set when a click on an unrelated control closed the menu; the
			// manager's bar selection is reset only once the loop has ended.
			if (closeManager && t() != null)
			{
				t().CommandManager.d((UICommandBar) null);
			}
		}
		
		/// <summary>
		/// Case-insensitive mnemonic search, run only while no child is open. The first visible,
		/// enabled row that is not CommandType.Separator and whose mnemonic matches becomes hot,
		/// then opens its submenu with selectFirst set or is invoked. Nothing happens when no row
		/// matches or the menu is disabled.
		/// </summary>
		private void a(char mnemonic)
		{
			mnemonic = char.ToLower(mnemonic);
			
			if (ChildMenu == null)
			{
				for (int index = 0; index < items.Count; index++)
				{
					UICommand command = ((CommandItem) items.a(index)).Command;
					
					if (command.RuntimeVisible && command.IsEnabled && command.HasMnemonic && Enabled && command.CommandType != CommandType.Separator)
					{
						char commandMnemonic = char.ToLower(command.Mnemonic);
						
						if (mnemonic == commandMnemonic)
						{
							b(items.a(command));
							
							if (command.IsParent)
							{
								a(F(), true);
							}
							else
							{
								B();
								command.InvokeOnClick();
							}
							return;
						}
					}
				}
			}
		}
		
		internal int l()
		{
			return cai;
		}
		
		/// <summary>
		/// Moves the insertion mark. The mark is drawn with reversible lines, so drawing it a
		/// second time at the old index erases it before it is drawn at the new one; an index of -1
		/// only erases.
		/// </summary>
		internal void a(int index)
		{
			if (cai != index)
			{
				Graphics graphics = CreateGraphics();
				
				if (cai >= 0)
				{
					this.b(graphics);
				}
				
				cai = index;
				
				if (cai >= 0)
				{
					this.b(graphics);
				}
				
				graphics.Dispose();
				graphics = null;
			}
		}
		
		/// <summary>
		/// Drop handler for customizing. The row under the drop point's Y is the target, and the
		/// lower half of the row means after it. The command is moved into Commands, or cloned
		/// there when copy is set, after which the rows are laid out again and the new command is
		/// selected.
		/// </summary>
		public void a(UICommand command, System.Drawing.Point screenPoint, UICommandCollection sourceCollection, bool copy)
		{
			// Dropping a menu's own parent command into it does nothing.
			if (parentItem != null && parentItem.Command == command)
			{
				return;
			}
			
			Point clientPoint = PointToClient(screenPoint);
			CommandItem targetItem = this.b(clientPoint.Y);
			int targetIndex = -1;
			bool insertAfter = false;
			
			if (targetItem != null)
			{
				if (clientPoint.Y > targetItem.Bounds.Top + targetItem.Bounds.Height / 2)
				{
					insertAfter = true;
				}
				else
				{
					insertAfter = false;
				}
				
				// The recursive call repeats the drop with a point 1 pixel beyond the S() row's
				// edge, so the drop lands on the neighbouring row instead.
				if (targetItem.Command.S())
				{
					if (insertAfter)
					{
						clientPoint = PointToScreen(new System.Drawing.Point(targetItem.Bounds.X, targetItem.Bounds.Bottom + 1));
						this.a(command, clientPoint, sourceCollection, copy);
						return;
					}
					clientPoint = PointToScreen(new System.Drawing.Point(targetItem.Bounds.X, targetItem.Bounds.Top - 1));
					this.a(command, clientPoint, sourceCollection, copy);
					return;
				}
				targetIndex = targetItem.bog;
			}
			else if (dragHandle != null && dragHandle.Bounds.Contains(clientPoint.X, clientPoint.Y))
			{
				// A drop on the drag handle inserts at the top.
				targetIndex = 0;
				insertAfter = false;
			}
			
			UICommand newCommand = command;
			
			if (copy)
			{
				newCommand = command.Clone();
				if (command.IsMergedCommand)
				{
					newCommand.MergeType = CommandMergeType.Add;
				}
			}
			
			bool isOwnCommand = false;
			
			if (sourceCollection != null)
			{
				isOwnCommand = Commands.Contains(command);
			}
			
			int oldIndex = -1;
			bool fromCommandBar = false;
			if (!copy && t() != null && t().Commands.Contains(command))
			{
				fromCommandBar = true;
			}
			
			if (isOwnCommand && !copy)
			{
				CommandItem oldItem = items.a(command);
				if (oldItem != null)
				{
					// Dropping a command onto its own slot, or onto the edge it already touches,
					// changes nothing; only the mark and the child are cleared.
					if (oldItem.bog == targetIndex ||
						(oldItem.bog - 1 == targetIndex && insertAfter != false) || 
						(oldItem.bog + 1 == targetIndex && !insertAfter))
					{
						a(-1);
						ChildMenu = null;
						return;
					}
					
					oldIndex = oldItem.bog;
				}
			}
			
			if (sourceCollection != null && !copy)
			{
				// A merged command moved within this menu to an index above 0 is also taken out of
				// the advanced list; from elsewhere, a clone marked Add takes its place, and the
				// original is hidden after passing its visibility to the clone.
				if (command.IsMergedCommand)
				{
					if (sourceCollection == commands && targetIndex > 0)
					{
						if (commands.advancedCommandCollection != null && commands.advancedCommandCollection.Contains(command))
						{
							commands.advancedCommandCollection.Remove(command);
						}
						sourceCollection.Remove(command);
					}
					else
					{
						newCommand = command.Clone();
						newCommand.MergeType = CommandMergeType.Add;
						InheritableBoolean visible = command.Visible;
						command.Visible = InheritableBoolean.False;
						newCommand.Visible = visible;
						newCommand.BindTo((UICommand) null);
					}
				}
				
				if (sourceCollection.Contains(command))
				{
					sourceCollection.Remove(command);
				}
			}
			
			if (targetIndex >= 0)
			{
				if (insertAfter)
				{
					targetIndex++;
				}
				// Example: moving the command at index 1 to after the row at index 3 gives 4, then
				// 3, because removing the old entry shifts later rows up by one.
				if (oldIndex >= 0 && oldIndex < targetIndex)
				{
					targetIndex--;
				}
				// A command with no BaseCommand is wrapped in a new UICommand; one from another
				// manager is added as a merged, frequent entry.
				if (newCommand.BaseCommand == null)
				{
					newCommand = new UICommand(command);
					if (command.CommandManager != null && command.CommandManager != u())
					{
						newCommand.MergeType = CommandMergeType.Add;
						newCommand.SetFrequent(command.CommandManager.Id, true);
					}
				}
				
				Commands.Insert(targetIndex, newCommand);
				newCommand.Index = targetIndex;
				
				// Layout runs again straight away, so the new row has bounds before b(UICommand)
				// selects it.
				Graphics graphics = CreateGraphics();
				this.a(graphics);
				graphics.Dispose();
				graphics = null;
				
				this.b(newCommand);
			}
			
			a(-1);
			ChildMenu = null;
			// A command moved off the bar makes the bar drop its popup reference.
			if (fromCommandBar && t() != null)
			{
				t().a((PopupMenuControl) null);
			}
		}
		
		/// <summary>
		/// Clears the insertion mark here and in each open child down the chain.
		/// </summary>
		internal void m()
		{
			a(-1);
			if (this.ChildMenu != null)
			{
				ChildMenu.m();
			}
		}
		
		/// <summary>
		/// Drag-over handler: it works out the same target as the drop handler and shows it as an
		/// insertion mark, and over the parent row of another command it opens that row's submenu
		/// so the drag can go deeper. The bar's mark and the parent menu's mark are cleared first,
		/// so only one mark is visible.
		/// </summary>
		public void b(UICommand command, System.Drawing.Point screenPoint, UICommandCollection sourceCollection, bool copy)
		{
			if (t() != null)
			{
				t().g(-1);
			}
			
			if (owner is PopupMenuControl)
			{
				PopupMenuControl parentMenu = (PopupMenuControl) owner;
				parentMenu.a(-1);
			}
			
			Point clientPoint = PointToClient(screenPoint);
			CommandItem targetItem = this.b(clientPoint.Y);
			int targetIndex = -1;
			bool insertAfter = false;
			
			bool isOwnCommand = false;
			if (sourceCollection != null)
			{
				isOwnCommand = Commands.Contains(command);
			}
			
			if (targetItem != null)
			{
				if (clientPoint.Y > targetItem.Bounds.Top + targetItem.Bounds.Height / 2)
				{
					insertAfter = true;
				}
				else
				{
					insertAfter = false;
				}
				if (targetItem.Command.S())
				{
					if (insertAfter)
					{
						clientPoint = PointToScreen(new System.Drawing.Point(targetItem.Bounds.X, targetItem.Bounds.Bottom + 1));
						this.b(command, clientPoint, sourceCollection, copy);
						return;
					}
					clientPoint = PointToScreen(new System.Drawing.Point(targetItem.Bounds.X, targetItem.Bounds.Top - 1));
					this.b(command, clientPoint, sourceCollection, copy);
					return;
				}
				targetIndex = targetItem.bog;
			}
			else if (this.dragHandle != null && this.dragHandle.Bounds.Contains(clientPoint.X, clientPoint.Y))
			{
				targetIndex = 0;
				insertAfter = false;
			}
			
			// When the mark switches sides on the same row, it is erased first, because a(int)
			// redraws only when the index changes.
			if (cah != insertAfter)
			{
				if (cai >= 0)
				{
					Graphics graphics = CreateGraphics();
					this.b(graphics);
					cai = -1;
					graphics.Dispose();
					graphics = null;
				}
				cah = insertAfter;
			}
			
			// The mark is hidden when the drop would leave the command where it is, and the
			// command's own row does not open its submenu.
			if (isOwnCommand && !copy)
			{
				CommandItem oldItem = items.a(command);
				
				if (oldItem != null)
				{
					if (oldItem.bog == targetIndex || (oldItem.bog - 1 == targetIndex && insertAfter != false) || (oldItem.bog + 1 == targetIndex && insertAfter == false))
					{
						targetIndex = -1;
					}
					
					if (oldItem == targetItem)
					{
						targetItem = null;
					}
				}
			}
			
			this.a(targetIndex);
			
			// The BaseCommand tests keep a dragged command from opening the submenu of its own row
			// or of another entry of the same base command.
			if (targetItem != null && targetItem.Command.IsParent && command != targetItem.Command.BaseCommand && command.BaseCommand != targetItem.Command.BaseCommand)
			{
				this.a(targetItem, false);
				return;
			}
			
			this.ChildMenu = null;
		}
		
		/// <summary>
		/// Selects the row under a screen point for customizing: the bar's selection is cleared,
		/// any child is closed, and the row's command is selected before u().a(Point.Empty, 0) is
		/// called.
		/// </summary>
		internal void c(System.Drawing.Point screenPoint)
		{
			if (t() != null)
			{
				t().h((UICommand) null);
			}
			
			if (ChildMenu != null)
			{
				ChildMenu = null;
			}
			
			Point clientPoint = PointToClient(screenPoint);
			CommandItem item = this.b(clientPoint.Y);
			
			if (item != null && !item.Command.S())
			{
				caj = null;
				this.b(item.Command);
				ChildMenu = null;
				u().a(Point.Empty, 0);
			}
		}
		
		/// <summary>
		/// Starts dragging the row under a screen point. Selections in the parent and child menus
		/// are cleared, the row is selected, and a DragOperation begins with the row's screen
		/// bounds; this needs a command bar up the owner chain from t().
		/// </summary>
		internal CommandItem d(System.Drawing.Point screenPoint)
		{
			if (owner is PopupMenuControl)
			{
				PopupMenuControl parentMenu = (PopupMenuControl) owner;
				parentMenu.b((UICommand) null);
			}
			
			if (ChildMenu != null)
			{
				childMenu.b((UICommand) null);
			}
			
			Point clientPoint = PointToClient(screenPoint);
			CommandItem item = this.b(clientPoint.Y);
			
			if (item != null && !item.Command.S())
			{
				this.b(item.Command);
				
				System.Drawing.Rectangle itemBounds = item.Bounds;
				itemBounds.Location = PointToScreen(itemBounds.Location);
				
				DragOperation drag = new DragOperation(t().CommandManager, item.Command, Commands, itemBounds);
				drag.DragStart();
				
				return item;
			}
			return null;
		}
		
		public UICommand n()
		{
			return caj;
		}
		
		/// <summary>
		/// Customize selection. A new command registers this menu as the manager's drop target,
		/// opens its submenu with selectFirst false or closes the child, and becomes the manager's
		/// SelectedCommand. Selecting the same command again toggles its submenu: an open child
		/// closes, and otherwise a parent command opens it.
		/// </summary>
		public void b(UICommand command)
		{
			if (caj != command)
			{
				caj = command;
				if (caj != null)
				{
					if (t().CommandManager != null)
					{
						t().CommandManager.a((Janus.Windows.UI.CommandBars.ICommandDropTarget) this);
					}
					
					if (caj.IsParent && !this.IsDisposed)
					{
						this.a(o(), false);
					}
					else
					{
						ChildMenu = null;
					}
				}
				
				u().SelectedCommand = command;
				Invalidate();
			}
			else if (caj != null)
			{
				if (this.childMenu != null)
				{
					ChildMenu = null;
				}
				else if (caj.IsParent)
				{
					this.a(o(), false);
				}
			}
		}
		
		/// <summary>
		/// Row of the customize selection, which OnPaint frames.
		/// </summary>
		internal CommandItem o()
		{
			if (caj != null)
			{
				return items.a(caj);
			}
			return null;
		}
		
		/// <summary>
		/// Size-all over the drag handle, the row command's own cursor if it has one, and the base
		/// cursor otherwise.
		/// </summary>
		public override System.Windows.Forms.Cursor Cursor
		{
			get
			{
				System.Drawing.Point clientPoint = base.PointToClient(System.Windows.Forms.Cursor.Position);
				
				if (dragHandle != null && dragHandle.Bounds.Contains(clientPoint))
				{
					return System.Windows.Forms.Cursors.SizeAll;
				}
				
				CommandItem item = this.a(clientPoint.X, clientPoint.Y);
				
				if (item != null && item.Command != null && item.Command.Cursor != null)
				{
					return item.Command.Cursor;
				}
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}
		
		/// <summary>
		/// Closes the menu in this chain that was opened from the given command, searching down
		/// through the children; at a root menu with no parent row it closes the whole chain
		/// instead.
		/// </summary>
		public void c(UICommand command)
		{
			if (parentItem != null)
			{
				if (parentItem.Command == command)
				{
					base.Dispose();
				}
				else if (this.ChildMenu != null)
				{
					ChildMenu.c(command);
				}
			}
			else
			{
				p();
			}
		}
		
		/// <summary>
		/// Closes the whole chain from its root: a bar owner drops the popup and gets e(false),
		/// parent menus pass the call up, and a context menu drops the popup and gets b(false).
		/// </summary>
		public void p()
		{
			if (owner is UICommandBar)
			{
				UICommandBar commandBar = (UICommandBar) owner;
				commandBar.a((PopupMenuControl) null);
				commandBar.e(false);
			}
			else if (owner is PopupMenuControl)
			{
				((PopupMenuControl) owner).p();
			}
			else if (owner is UIContextMenu)
			{
				UIContextMenu contextMenu = (UIContextMenu) owner;
				contextMenu.a((PopupMenuControl) null);
				contextMenu.b(false);
			}
			else
			{
				((UICommandBar) owner).a((PopupMenuControl) null);
			}
		}
		
		private void q()
		{
			this.bym = new System.ComponentModel.Container();
		}
		
		private void a(object sender, System.EventArgs e)
		{
			N();
		}
		
		/// <summary>
		/// Overflow layout. Rows that are not fully shown (abm) on the bars of this bar's row,
		/// taken in sorted order, or on this bar alone, are laid out in wrapping lines and inserted
		/// at the front of items and into cal. The return value is the height they take, which
		/// pushes the menu's own rows down; width grows when one row is too wide.
		/// </summary>
		internal int a(Graphics graphics, ref int width, int left, int top, System.Drawing.StringFormat format)
		{
			cal = new ControlItemCollection(this);
			System.Collections.ArrayList commandBars = new System.Collections.ArrayList();
			
			if (t().GetRow() != null)
			{
				commandBars = t().GetRow().CommandBars.GetSortedBars(t().GetRow().Horizontal, false);
			}
			else
			{
				commandBars.Add(t());
			}
			
			int x = left + 1;
			int y = top + 2;
			int rowHeight = 0;
			
			int totalHeight = 0;
			int maxRight = width - 2;
			
			ControlItemCollection rowItems = new ControlItemCollection(null);
			UIFormatStyle barStyle = null;
			UIFormatStyle itemStyle = null;
			
			int insertIndex = 0;
			
			// Example with left 0 and width 200 (maxRight 198): rows 80, 70 and 60 wide put x at
			// 81, then 151, then 211, which passes 198, so the line wraps and the third row is
			// laid out again at the start of the next line.
			foreach (UICommandBar commandBar in commandBars)
			{
				if (!commandBar.IsFullShown && commandBar.abm != null)
				{
					barStyle = commandBar.O().FormatStyle;
					itemStyle = null;
					
					for (int index = 0; index < commandBar.abm.Count; index++)
					{
						CommandItem item = commandBar.abm.csj(index);
						item.c(false);
						item.bon = commandBar;
						itemStyle = barStyle;
						item.Bounds = Rectangle.Empty;
						
						if (!item.Command.O().FormatStyle.a())
						{
							itemStyle = itemStyle.a(item.Command.O().FormatStyle);
						}
						
						
						Size itemSize = commandBar.a(graphics, item, x, y, format, itemStyle, true);
						
						// A single item wider than the row widens the menu and restarts the layout
						// from scratch, once the items placed so far are taken out of the list again.
						if (itemSize.Width > maxRight)
						{
							width = itemSize.Width + 4;
							while (insertIndex > 0)
								items.RemoveAt(--insertIndex);
							return a(graphics, ref width, left, top, format);
						}
						
						x += itemSize.Width;
						
						if (x > maxRight)
						{
							UICommandBar.VerticallyAlignItemsInRow(rowHeight, rowItems, TextAlign.Right);
							rowItems.Clear();
							y += rowHeight;
							
							x = left + 1;
							totalHeight += rowHeight;
							rowHeight = 0;
							index--;
						}
						else
						{
							if (itemSize.Height > rowHeight)
							{
								rowHeight = itemSize.Height;
							}
							
							item.IsParent = item.Command.IsParent;
							
							// A command control that is not a parent row is centred in its row,
							// enabled from b(), given the menu font and hooked up once; hosting
							// one turns off the animated expansion (bzl).
							if (item.Command.Control != null && !item.IsParent)
							{
								System.Windows.Forms.Control control = item.Command.Control;
								int controlX = item.Bounds.X + (item.Bounds.Width - control.Width) / 2;
								int controlY = item.Bounds.Y + (item.Bounds.Height - control.Height) / 2;
								System.Drawing.Rectangle controlBounds = new Rectangle(controlX, controlY, control.Width, control.Height);
								control.Enabled = ((ControlItem)item).b();
								control.Font = Font;
								
								if (!this.Controls.Contains(control))
								{
									control.Resize += new System.EventHandler(this.a);
									control.MouseMove += new System.Windows.Forms.MouseEventHandler(this.a);
									control.LostFocus += new System.EventHandler(c);
									this.Controls.Add(control);
								}
								
								if (control is UIFontPicker)
								{
									((UIFontPicker) control).UseFontInFontNames = u().UseFontInFontNames;
								}
								
								bzl = false;
								
								control.Bounds = controlBounds;
							}
							
							rowItems.a(item);
							
							item.IsOverflowItem = true;
							
							cal.a(item);
							items.Insert(insertIndex, item);
							insertIndex++;
						}
					}
				}
			}
			
			totalHeight += rowHeight;
			
			UICommandBar.VerticallyAlignItemsInRow(rowHeight, rowItems, TextAlign.Right);
			
			// Five pixels of space separate the overflow block from the menu's rows when there is
			// any overflow block.
			if (totalHeight > 0)
			{
				totalHeight += 5;
			}
			
			// Only items not marked as overflow items are pushed down.
			foreach (CommandItem item in items)
			{
				if (!item.IsOverflowItem)
				{
					item.Bounds.Y += totalHeight;
					item.boj.Y += totalHeight;
					item.boi.Y += totalHeight;
				}
			}
			return totalHeight;
		}
		
		/// <summary>
		/// Command click handler: a Form stored in the command's Tag is activated under an asserted
		/// UIPermission, and the loop ends.
		/// </summary>
		private void a(object sender, CommandEventArgs e)
		{
			if (e.Command.Tag != null && e.Command.Tag is Form)
			{
				Form form = e.Command.Tag as Form;
				UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
				permission.Assert();
				try
				{
					form.Activate();
				}
				finally
				{
					CodeAccessPermission.RevertAssert();
				}
			}
			cae = true;
		}
		
		/// <summary>
		/// Lays rows out with the same string format OnPaint draws with (no wrap, centred
		/// vertically, hotkey prefix shown, trailing spaces measured), so measured and drawn text
		/// match.
		/// </summary>
		internal void a(Graphics graphics)
		{
			System.Drawing.StringFormat format = new StringFormat();
			format.FormatFlags |= StringFormatFlags.NoWrap;
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			a(graphics, format);
			format.Dispose();
			format = null;
		}
		
		public UICommandCollection Commands
		{
			get
			{
				return commands;
			}
		}
		
		internal bool r()
		{
			return can;
		}
		
		internal void a(bool value)
		{
			can = value;
		}
		
		public IPopupMenuOwner s()
		{
			return owner;
		}
		
		public void a(IPopupMenuOwner owner)
		{
			this.owner = owner;
		}
		
		/// <summary>
		/// Command bar at the root of the owner chain, or null when the root is something else,
		/// such as a context menu.
		/// </summary>
		public UICommandBar t()
		{
			if (owner is UICommandBar)
			{
				return (UICommandBar) owner;
			}
			else if (owner is PopupMenuControl)
			{
				return ((PopupMenuControl) owner).t();
			}
			return null;
		}
		
		public UICommandManager u()
		{
			return owner.CommandManagerOwner;
		}
		
		/// <summary>
		/// View of the root bar or context menu; small icons otherwise.
		/// </summary>
		internal View v()
		{
			if (t() != null)
			{
				return t().GetRealView();
			}
			else if (owner is UIContextMenu)
			{
				return ((UIContextMenu) owner).GetRealView();
			}
			return View.SmallIcons;
		}
		
		public PopupMenuControl ChildMenu
		{
			get
			{
				return childMenu;
			}
			// Replacing the child stops the close timer, forgets the insertion mark index and
			// disposes the old child, whose own Dispose closes its children; setting the same menu
			// again does nothing.
			set
			{
				if (childMenu != value)
				{
					A();
					cai = -1;
					
					if (childMenu != null)
					{
						childMenu.Dispose();
					}
					
					childMenu = value;
					bzo = false;
					Invalidate();
				}
			}
		}
		
		public bool w()
		{
			return caq;
		}
		
		public void b(bool value)
		{
			caq = value;
		}
		
		internal void b(object sender, System.EventArgs e)
		{
			N();
		}
		
		/// <summary>
		/// Row under a client point among the rows whose a() is true, then, with bzp, among the
		/// overflow rows; null when there is none.
		/// </summary>
		internal CommandItem a(int x, int y)
		{
			foreach (CommandItem item in items)
			{
				if (((ControlItem) item).a() && item.Bounds.Contains(x, y))
				{
					return item;
				}
			}
			
			if (bzp && cal != null && cal.Count > 0)
			{
				foreach (CommandItem item in cal)
				{
					if (item.Bounds.Contains(x, y))
					{
						return item;
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Finds a row by Y alone, so a point anywhere across the menu's width finds its row; the
		/// drop and drag code uses it.
		/// </summary>
		private CommandItem b(int y)
		{
			foreach (CommandItem item in items)
			{
				if (((ControlItem) item).a() && item.Bounds.Contains(item.Bounds.X, y))
				{
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Buttons are tested in this order of priority: expand button, byo, byp, drag handle.
		/// </summary>
		private ControlItem b(int x, int y)
		{
			if (expandButton != null && expandButton.Bounds.Contains(x, y))
			{
				return expandButton;
			}
			else if (byo != null && byo.Bounds.Contains(x, y))
			{
				return byo;
			}
			else if (byp != null && byp.Bounds.Contains(x, y))
			{
				return byp;
			}
			else if (dragHandle != null && dragHandle.Bounds.Contains(x, y))
			{
				return dragHandle;
			}
			return null;
		}
		
		internal bool x()
		{
			return car;
		}
		
		internal void c(bool value)
		{
			car = value;
		}
		
		/// <summary>
		/// The shadow window follows the size, 4 pixels larger than the menu, placed at byf.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			if (bze != null)
			{
				bze.a(new Rectangle(byf, new Size(base.Bounds.Width + 4, base.Bounds.Height + 4)));
			}
			
			base.OnResize(e);
		}
		
		/// <summary>
		/// Forwards a hosted control's pointer moves as moves over the menu, mapped into the menu's
		/// coordinates, so hovering a control updates the hot row.
		/// </summary>
		private void a(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseMove(DrawingHelper.MapControlPointToDesktop((System.Windows.Forms.Control) sender, this, e));
		}
		
		/// <summary>
		/// A combo box that loses focus commits its pending value.
		/// </summary>
		private void c(object sender, System.EventArgs e)
		{
			if (sender is UIComboBase)
			{
				((UIComboBase) sender).OnAcceptChanges(System.EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// The shadow window exists only while visible, is never made for the Standard unthemed
		/// look, and only when layered windows are there (ThemeSupport.c).
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
			
			if (!base.Visible)
			{
				if (bze != null)
				{
					bze.DestroyHandle();
					bze = null;
				}
			}
			else if (bze == null && isPopup)
			{
				if (useThemes || visualStyle != VisualStyle.Standard)
				{
					if (ThemeSupport.c())
					{
						bze = new MenuShadowWindow();
						bze.a(new Rectangle(base.Location, new Size(base.Bounds.Width + 4, base.Bounds.Height + 4)), useThemes, visualStyle);
					}
				}
			}
		}
		
		/// <summary>
		/// Tears the menu off into a floating bar. A bar already made for the base command of
		/// parentItem's command is reused; otherwise one is created with a key from u().a and added
		/// to the manager. The menu hides, and the bar's floater starts a drag from the cursor with
		/// the grip X scaled from bzr: bzr.X of 50 in a menu 200 wide with a floating width of 300
		/// gives 75.
		/// </summary>
		private void y()
		{
			UICommandBar commandBar = u().CommandBars.a(parentItem.Command.BaseCommand);
			
			foreach (System.Windows.Forms.Control child in this.Controls)
			{
				child.Resize -= new System.EventHandler(this.a);
				child.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.a);
				child.LostFocus -= new System.EventHandler(c);
			}
			
			if (commandBar == null)
			{
				string barKey = u().a(parentItem.Command.Key);
				
				commandBar = new UICommandBar(barKey);
				commandBar.SetPrvParent(parentItem.Command.BaseCommand);
				
				u().CommandBars.Add(commandBar);
			}
			
			if (commandBar == null || !u().CommandBars.Contains(commandBar))
			{
				return;
			}
			
			commandBar.SetClose(false);
			
			System.Drawing.Point cursorPosition = System.Windows.Forms.Cursor.Position;
			commandBar.FloatingLocation = cursorPosition;
			
			if (commandBar.Floater == null)
			{
				commandBar.layoutDirty = true;
				commandBar.DockStyle = BarsDockStyle.Floating;
			}
			
			// The drag controller gets the drag handle's screen bounds grown by 10 pixels, the
			// same margin c(int, int) uses.
			System.Drawing.Rectangle dragHandleBounds = dragHandle.Bounds;
			dragHandleBounds.Inflate(10, 10);
			dragHandleBounds.Location = PointToScreen(dragHandleBounds.Location);
			
			Visible = false;
			
			commandBar.Floater.resizeMode = ResizeMode.Floating;
			DrawingHelper.a((Control)commandBar.Floater, true);
			commandBar.Floater.dragStart = cursorPosition;
			
			commandBar.Floater.dragController = new CommandBarDragController(commandBar, ResizeMode.Floating, cursorPosition, bzr);
			commandBar.Floater.dragController.grip.X = (int) (((float) bzr.X / (float) base.Width) * commandBar.FloatingSize.Width);
			commandBar.Floater.dragController.dragHandleBounds = dragHandleBounds;
			commandBar.Floater.dragController.tornOffMenu = this;
		}
		
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			
			// Pointer moves are ignored when the bar's H() is false, while rows are being
			// revealed, and while customizing from a bar.
			if (t() != null && !t().H())
			{
				return;
			}
			
			if (byx)
			{
				return;
			}
			
			if (t() != null && u().IsCustomizing)
			{
				return;
			}
			
			// A left-button drag with bzr set tears the menu off once the pointer leaves the
			// handle's 10-pixel margin; can is set before y(), so the loop ignores moves while the
			// floating bar is dragged.
			if (e.Button == MouseButtons.Left && !bzr.IsEmpty)
			{
				if (c(e.X, e.Y))
				{
					this.a(true);
					y();
				}
				return;
			}
			
			// The owner keeps the parent command selected, so the item the menu hangs from stays
			// highlighted.
			if (parentItem != null)
			{
				owner.SelectedCommand = parentItem.Command;
			}
			
			ControlItem button = this.b(e.X, e.Y);
			
			a(button);
			
			// Over a button, no row is hot or selected.
			if (button != null)
			{
				b((CommandItem) null);
				this.a((CommandItem) null);
				return;
			}
			
			CommandItem item = this.a(e.X, e.Y);
			
			if (item != F())
			{
				b(item);
				
				// A new parent row starts the hover timer unless its submenu is already open.
				if (item != null && item.Command != null && item.Command.IsParent && ((ControlItem) item).b())
				{
					if (this.ChildMenu == null || this.ChildMenu.parentItem != item)
					{
						z();
					}
				}
			}
		}
		
		protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			return new PopupMenuAccessibleObject(this);
		}
		
		/// <summary>
		/// Double-clicking a parent row whose b() is true invokes each enabled, visible default
		/// command among its subcommands.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			
			System.Drawing.Point clientPoint = PointToClient(System.Windows.Forms.Cursor.Position);
			CommandItem item = this.a(clientPoint.X, clientPoint.Y);
			
			if (item != null && ((ControlItem)item).b() && item.Command.IsParent)
			{
				foreach (UICommand command in item.Command.Commands)
				{
					if (command.IsEnabled && command.IsVisible && command.RuntimeDefaultItem)
					{
						B();
						command.InvokeOnClick();
					}
				}
			}
		}
		
		/// <summary>
		/// Invokes on release only when bzc is set, for rows that are not parents and for parent
		/// rows that are overflow rows in cal. _forceCommandClick is raised around the call when a
		/// bar and manager exist, and an overflow parent row closes the chain afterwards.
		/// </summary>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
			bzr = Point.Empty;
			
			if (e.Button == MouseButtons.Left && bzc)
			{
				CommandItem item = this.a(e.X, e.Y);
				
				if (item != null && item.Command.IsEnabled)
				{
					if (!item.Command.IsParent || (this.cal != null && this.cal.csi((ControlItem)item)))
					{
						if (item.Command.CommandManager != null && t() != null)
						{
							t()._forceCommandClick = true;
						}
						
						item.Command.InvokeOnClick();
						
						if (t() != null)
						{
							t()._forceCommandClick = false;
						}
						
						if (u() != null)
						{
							u().d((UICommandBar) null);
						}
						
						if (item.Command.IsParent)
						{
							p();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// True once the point is outside the drag handle grown by 10 pixels; this needs a drag
		/// handle.
		/// </summary>
		internal bool c(int x, int y)
		{
			System.Drawing.Rectangle dragHandleBounds = dragHandle.Bounds;
			dragHandleBounds.Inflate(10, 10);
			if (!dragHandleBounds.Contains(x, y))
			{
				return true;
			}
			return false;
		}
		
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			this.cab = true;
		}
		
		/// <summary>
		/// Leaving the menu clears the hot row and, unless the menu is torn off, the hot button.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			
			if (J() != null && !can)
			{
				this.a((ControlItem)null);
			}
			
			this.b((CommandItem) null);
		}
		
		private Brush a(Color color1, Color color2, float ratio)
		{
			return DrawingHelper.BackColorBrush(DrawingHelper.a(color2, color1, ratio), 255, AlphaMode.Opaque);
		}
		
		/// <summary>
		/// Separator painting: Standard draws an etched pair of lines inset 13 pixels; the other
		/// looks draw one line starting 8 pixels past the image cell; the themed Standard look
		/// draws one line across at Y+3.
		/// </summary>
		private void a(Graphics graphics, CommandItem item)
		{
			if (!useThemes || !isStandardStyle)
			{
				if (visualStyle == VisualStyle.Standard)
				{
					graphics.DrawLine(System.Drawing.SystemPens.ControlDark, item.Bounds.X + 13, item.Bounds.Y + 5, item.Bounds.Right - 13, item.Bounds.Y + 5);
					graphics.DrawLine(System.Drawing.SystemPens.ControlLightLight, item.Bounds.X + 13, item.Bounds.Y + 6, item.Bounds.Right - 13, item.Bounds.Y + 6);
				}
				else
				{
					System.Drawing.Pen pen = null;
					
					if (useThemes)
					{
						pen = new System.Drawing.Pen(themePainter.ButtonSeparatorColor);
					}
					else
					{
						pen = new System.Drawing.Pen(DrawingHelper.a(SystemColors.ControlDark, SystemColors.Window, 0.7f));
					}
					
					graphics.DrawLine(pen, item.Bounds.X + item.boi.Width + 8, item.Bounds.Y + 1, item.Bounds.Right, item.Bounds.Y + 1);
					pen.Dispose();
					pen = null;
				}
			}
			else
			{
				System.Drawing.Pen pen = new System.Drawing.Pen(DrawingHelper.a(SystemColors.ControlDark, SystemColors.Window, 0.7f));
				graphics.DrawLine(pen, item.Bounds.X + 1, item.Bounds.Y + 3, item.Bounds.Right - 2, item.Bounds.Y + 3);
				pen.Dispose();
				pen = null;
			}
		}
		
		/// <summary>
		/// Row background used with bzp. OfficeXP fills from the row style, and Office2003 fills
		/// with the theme painter's menu brush or from the row style; a row with an open child uses
		/// the image-area colour, and Standard draws a sunken frame for a row reporting c() or an
		/// open child. Outside Standard, the caw row and rows reporting c() get a border.
		/// </summary>
		private void a(Graphics graphics, CommandItem item, System.Drawing.StringFormat format, UIFormatStyle itemStyle, UIFormatStyle baseStyle)
		{
			UIFormatStyle backStyle = null;
			
			System.Drawing.Rectangle bounds = item.Bounds;
			bounds.Inflate(-2, -2);
			
			Brush backBrush = null;
			Color borderColor = Color.Empty;
			
			if (this.RealStyle == VisualStyle.OfficeXP)
			{
				if (childMenu != null)
				{
					backStyle = new UIFormatStyle(popupSettings.ImageAreaFormatStyle);
				}
				else
				{
					backStyle = a(item, itemStyle, false, false, item.c(), false, false);
				}
				
				borderColor = ControlPaint.Dark(backStyle.BackColor, 0.4f);
				
				backBrush = backStyle.a(bounds);
			}
			else if (RealStyle == VisualStyle.Office2003)
			{
				if (themePainter != null)
				{
					borderColor = themePainter.SelectOutlineColor;
					if (childMenu != null)
					{
						Color openColor = DrawingHelper.a(themePainter.LightSelectedGradientLight, themePainter.LightSelectedGradientDark, 0.8f);
						backBrush = new System.Drawing.SolidBrush(openColor);
					}
					else
					{
						bool highlighted = (object) item == (object) caw || item.c();
						backBrush = themePainter.GetMenuBrush(((ControlItem)item).b(), highlighted, highlighted);
					}
				}
				else
				{
					if (childMenu != null)
					{
						backStyle = new UIFormatStyle(popupSettings.ImageAreaFormatStyle);
						backStyle.BackColor = backStyle.b();
						backStyle.BackgroundGradientMode = BackgroundGradientMode.Solid;
						backStyle.Blend = -1f;
					}
					else
					{
						backStyle = a(item, itemStyle, false, item.c(), false, false, false);
					}
					
					borderColor = ControlPaint.Dark(popupSettings.StateStyles.FormatStyle.BackColor, 0.4f);
					
					backBrush = backStyle.a(bounds);
				}
			}
			else
			{
				backStyle = baseStyle;
				
				bounds.Inflate(2, 2);
				
				if (item.c() || childMenu != null)
				{
					Color backColor = baseStyle.BackColor;
					DrawingHelper.a(graphics, backColor, ControlPaint.Dark(backColor, 0f), bounds, BorderStyle.SunkenLight3D);
				}
			}
			
			if (backBrush != null)
			{
				graphics.FillRectangle(backBrush, bounds);
				backBrush.Dispose();
				backBrush = null;
			}
			
			if (item == caw || item.c())
			{
				if (RealStyle != VisualStyle.Standard)
				{
					System.Drawing.Pen borderPen = new System.Drawing.Pen(borderColor);
					DrawingHelper.a(graphics, borderPen, bounds);
					borderPen.Dispose();
					borderPen = null;
				}
			}
			
			if (this.visualStyle != VisualStyle.Standard)
			{
				this.b(graphics, item, format, itemStyle, itemStyle);
			}
			else
			{
				this.b(graphics, item, format, baseStyle, baseStyle);
			}
			
			if (backStyle != null)
			{
				backStyle.DisposeInternal();
			}
		}
		
		/// <summary>
		/// Row background for the normal layout. When the image column was not painted, or the row
		/// reports c() or d(), the whole row is filled, and in Standard those rows start the fill
		/// after their image or check cell. Otherwise only the text part is filled, and infrequent
		/// rows also fill their image cell.
		/// </summary>
		private void a(Graphics graphics, CommandItem item, UIFormatStyle itemStyle, bool imageAreaPainted, UIFormatStyle infrequentStyle)
		{
			if (!imageAreaPainted || item.c() || item.d())
			{
				System.Drawing.Rectangle bounds = item.Bounds;
				
				// With bop, a line is drawn across the top, dark for infrequent rows, and the fill
				// starts one pixel lower.
				if (item.bop)
				{
					System.Drawing.Pen linePen;
					
					if (item.Command.IsInfrequent)
					{
						linePen = System.Drawing.SystemPens.ControlDark;
					}
					else
					{
						linePen = System.Drawing.SystemPens.ControlLightLight;
					}
					
					graphics.DrawLine(linePen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
					bounds.Y += 1;
					bounds.Height -= 1;
				}
				
				if (visualStyle != VisualStyle.Standard)
				{
					bounds.Inflate(-1, -1);
				}
				else
				{
					bounds.Inflate(-1, 0);
					
					if (item.c() || item.d())
					{
						View view = v();
						if (view == View.LargeIcons && bzy)
						{
							view = View.SmallIcons;
						}
						
						System.Drawing.Image image = DrawingHelper.csg(ImageList(item.Command), item, view);
						
						if (image != null)
						{
							int imageAreaWidth = bza.Width;
							bounds.X += imageAreaWidth - 1;
							bounds.Width -= imageAreaWidth - 1;
						}
						else if (item.Command.IsChecked)
						{
							int checkWidth = 0;
							
							if (car)
							{
								checkWidth = item.bot.Width;
							}
							else
							{
								checkWidth = item.boi.Width;
							}
							
							bounds.X += (int)(checkWidth) - 1;
							bounds.Width -= (int)(checkWidth) - 1;
						}
					}
				}
				
				System.Drawing.Brush backBrush = null;
				System.Drawing.Pen borderPen = null;
				
				bool disposeBrush = false;
				if (themePainter != null)
				{
					borderPen = themePainter.GetSelectedOutlinePen;
					backBrush = themePainter.GetMenuBrush(((ControlItem)item).b(), false, (object) item == (object) caw || item.c());
					if (backBrush != null)
					{
						graphics.FillRectangle(backBrush, bounds);
					}
					disposeBrush = true;
				}
				else
				{
					borderPen = new System.Drawing.Pen(itemStyle.a(item.c() || item.d(), false));
					DrawingHelper.a(graphics, itemStyle, bzd, bounds);
				}
				
				if (visualStyle != VisualStyle.Standard)
				{
					if (item.c() || item.d())
					{
						if (!byx)
						{
							DrawingHelper.a(graphics, borderPen, bounds);
						}
					}
				}
				
				if (borderPen != null && themePainter == null)
				{
					borderPen.Dispose();
					borderPen = null;
				}
				
				if (disposeBrush)
				{
					if (backBrush != null)
					{
						backBrush.Dispose();
						backBrush = null;
					}
				}
			}
			else if (themePainter == null)
			{
				System.Drawing.Rectangle textBounds = item.boj;
				textBounds.Width += item.Bounds.Right - item.boj.Right;
				textBounds.Inflate(-1, -1);
				
				DrawingHelper.a(graphics, itemStyle, bzd, textBounds);
				
				if (item.Command.IsInfrequent)
				{
					if (imageAreaPainted && visualStyle != VisualStyle.Standard)
					{
						DrawingHelper.a(graphics, infrequentStyle, bzd, item.boi);
					}
				}
			}
			else if (item.Command.IsInfrequent)
			{
				if (imageAreaPainted)
				{
					Brush infrequentBrush = themePainter.GetLightPressedBrush(item.boi);
					
					if (infrequentBrush != null)
					{
						graphics.FillRectangle(infrequentBrush, item.boi);
						infrequentBrush.Dispose();
						infrequentBrush = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Paints the image column and returns true only when a brush was made, which tells later
		/// code that the column has a painted background. Office2003 without a theme uses a
		/// gradient over the first 24 pixels and the solid gradient colour beyond: a column 30 wide
		/// gets 24 pixels of gradient and 6 of solid.
		/// </summary>
		private bool a(Graphics graphics, System.Drawing.Rectangle clipRectangle)
		{
			Brush brush = null;
			
			if (!bzp && bza.Height > 0 && bza.Width > 0 && visualStyle != VisualStyle.Standard)
			{
				if (themePainter != null)
				{
					brush = themePainter.GetLightSelectedBrush(bza);
					if (brush != null)
					{
						graphics.FillRectangle(brush, bza);
					}
				}
				else
				{
					if (visualStyle == VisualStyle.Office2003)
					{
						System.Drawing.Rectangle gradientBounds = bza;
						gradientBounds.Width = 24;
						brush = popupSettings.ImageAreaFormatStyle.a(gradientBounds);
						
						DrawingHelper.a(graphics, popupSettings.ImageAreaFormatStyle, clipRectangle, gradientBounds);
						
						if (bza.Width > 24)
						{
							Brush restBrush = new System.Drawing.SolidBrush(popupSettings.ImageAreaFormatStyle.BackColorGradient);
							
							if (restBrush != null)
							{
								gradientBounds.X = gradientBounds.Right;
								gradientBounds.Width = bza.Right - gradientBounds.X;
								graphics.FillRectangle(restBrush, gradientBounds);
								restBrush.Dispose();
								restBrush = null;
							}
						}
					}
					else
					{
						brush = popupSettings.ImageAreaFormatStyle.a(bza);
						DrawingHelper.a(graphics, popupSettings.ImageAreaFormatStyle, clipRectangle, bza);
					}
				}
				
				if (brush != null)
				{
					brush.Dispose();
					brush = null;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Paints rows for the non-classic looks, only those meeting the clip rectangle, skipping
		/// overflow rows, rows whose a() is false and, while rows are being revealed, infrequent
		/// rows; then it paints the drag handle, the expand button, byp and byo.
		/// </summary>
		private void a(Graphics graphics, UIFormatStyle baseStyle, System.Drawing.StringFormat format, Rectangle clipRectangle)
		{
			bool imageAreaPainted = a(graphics, clipRectangle);
			
			UIFormatStyle infrequentStyle = new UIFormatStyle(popupSettings.InfrequentItemsFormatStyle);
			
			foreach (CommandItem item in items)
			{
				if (!item.IsOverflowItem && ((ControlItem) item).a())
				{
					if (!byx || !item.Command.IsInfrequent)
					{
						if (!System.Drawing.Rectangle.Intersect(clipRectangle, item.Bounds).IsEmpty)
						{
							UIFormatStyle itemStyle = a(item, baseStyle, item.d(), item.c(), item.Command.IsInfrequent, false, false);
							
							if (bzp)
							{
								a(graphics, item, format, itemStyle, baseStyle);
							}
							else if (item.Command.S())
							{
								a(graphics, item);
							}
							else
							{
								a(graphics, item, itemStyle, imageAreaPainted, infrequentStyle);
								b(graphics, item, format, itemStyle, baseStyle);
								
								if (bzp && visualStyle == VisualStyle.OfficeXP)
								{
									System.Drawing.Color backColor = baseStyle.BackColor;
									
									if (backColor.IsEmpty)
									{
										backColor = SystemColors.Control;
									}
									
									Pen pen = new Pen(ControlPaint.Dark(backColor, 0.4f));
									pen.Dispose();
									pen = null;
								}
							}
							itemStyle.DisposeInternal();
						}
					}
				}
			}
			
			if (dragHandle != null)
			{
				if (!System.Drawing.Rectangle.Intersect(clipRectangle, dragHandle.Bounds).IsEmpty)
				{
					if (themePainter != null)
					{
						themePainter.DrawPressedButtonBorder(graphics, dragHandle);
					}
					else if (visualStyle == VisualStyle.Standard)
					{
						System.Drawing.Rectangle handleBounds = dragHandle.Bounds;
						handleBounds.Inflate(-1, -1);
						
						if (dragHandle.c() || dragHandle.d())
						{
							graphics.FillRectangle(SystemBrushes.ActiveCaption, handleBounds);
						}
						else
						{
							graphics.FillRectangle(SystemBrushes.InactiveCaption, handleBounds);
						}
					}
					else
					{
						UIFormatStyle handleStyle;
						
						if (visualStyle == VisualStyle.Office2003 && !dragHandle.c() && !dragHandle.d())
						{
							handleStyle = new UIFormatStyle(popupSettings.ImageAreaFormatStyle);
							if (!handleStyle.BackColorGradient.IsEmpty)
							{
								handleStyle.BackColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.87f);
								handleStyle.BackgroundGradientMode = BackgroundGradientMode.Solid;
							}
						}
						else
						{
							handleStyle = a(dragHandle, popupSettings.ImageAreaFormatStyle);
						}
						
						a(graphics, dragHandle, handleStyle, false);
						
						handleStyle.DisposeInternal();
					}
				}
			}
			
			if (expandButton != null)
			{
				if (!System.Drawing.Rectangle.Intersect(clipRectangle, expandButton.Bounds).IsEmpty)
				{
					if (themePainter != null)
					{
						System.Drawing.Rectangle expandBounds = expandButton.Bounds;
						expandBounds.Inflate(-1, -1);
						
						Brush expandBrush = themePainter.GetMenuBrush(true, expandButton.d(), expandButton.c());
						if (expandBrush != null)
						{
							graphics.FillRectangle(expandBrush, expandBounds);
							expandBrush.Dispose();
							expandBrush = null;
						}
						
						if (expandButton.d() || expandButton.c())
						{
							DrawingHelper.a(graphics, themePainter.GetSelectedOutlinePen, expandBounds);
						}
						
						Image expandImage = DrawingHelper.a(global::b.a("ᒬᓑᓎᓟᓛᓘᓗᒭᓘᓠᓗᓁᒹᒗᓋᓖᓙ"));
						
						expandBounds.Inflate(0, -1);
						
						this.a(graphics, expandBounds, false, expandImage);
					}
					else
					{
						UIFormatStyle expandStyle = a(expandButton, baseStyle);
						if (visualStyle == VisualStyle.Standard)
						{
							expandStyle = expandStyle.a(popupSettings.InfrequentItemsFormatStyle);
						}
						
						this.a(graphics, expandButton, expandStyle, imageAreaPainted);
						expandStyle.DisposeInternal();
					}
				}
			}
			
			if (byp != null)
			{
				if (!System.Drawing.Rectangle.Intersect(clipRectangle, byp.Bounds).IsEmpty)
				{
					this.a(graphics, byp, (Brush) null, baseStyle.BackColor, System.Drawing.Color.Empty, baseStyle.ForeColor, imageAreaPainted);
				}
			}
			
			if (byo != null)
			{
				if (!System.Drawing.Rectangle.Intersect(clipRectangle, byo.Bounds).IsEmpty)
				{
					this.a(graphics, byo, (Brush) null, baseStyle.BackColor, System.Drawing.Color.Empty, baseStyle.ForeColor, imageAreaPainted);
				}
			}
			
			popupSettings.ImageAreaFormatStyle.DisposeInternal();
			infrequentStyle.DisposeInternal();
		}
		
		/// <summary>
		/// Paints rows for the themed Standard look: rows reporting c() or d() are filled with the
		/// system highlight and drawn in highlight text, and other rows use their layered style.
		/// </summary>
		private void b(Graphics graphics, UIFormatStyle baseStyle, System.Drawing.StringFormat format, System.Drawing.Rectangle clipRectangle)
		{
			UIFormatStyle itemStyle = null;
			UIFormatStyle highlightStyle = new UIFormatStyle(baseStyle);
			
			highlightStyle.ForeColor = System.Drawing.SystemColors.HighlightText;
			highlightStyle.BackColor = System.Drawing.SystemColors.Highlight;
			
			foreach (CommandItem item in items)
			{
				if (((ControlItem) item).a())
				{
					if (!byx || !item.Command.IsInfrequent)
					{
						if (!System.Drawing.Rectangle.Intersect(clipRectangle, item.Bounds).IsEmpty)
						{
							if (item.Command.S())
							{
								itemStyle = a(item, baseStyle, false, false, false, false, true);
								a(graphics, item);
							}
							else if (item.c() || item.d())
							{
								System.Drawing.Rectangle bounds = item.Bounds;
								graphics.FillRectangle(System.Drawing.SystemBrushes.Highlight, bounds);
								
								this.b(graphics, item, format, highlightStyle, highlightStyle);
							}
							else
							{
								itemStyle = a(item, baseStyle, item.d(), item.c(), item.Command.IsInfrequent, item.Command.IsChecked, true);
								
								this.b(graphics, item, format, itemStyle, baseStyle);
							}
							if (itemStyle != null)
							{
								itemStyle.DisposeInternal();
							}
						}
					}
				}
			}
			
			if (expandButton != null)
			{
				if (!System.Drawing.Rectangle.Intersect(clipRectangle, expandButton.Bounds).IsEmpty)
				{
					if (expandButton.c())
					{
						a(graphics, expandButton, highlightStyle, false);
					}
					else
					{
						a(graphics, expandButton, baseStyle, false);
					}
				}
			}
			
			if (byp != null)
			{
				if (!System.Drawing.Rectangle.Intersect(clipRectangle, byp.Bounds).IsEmpty)
				{
					a(graphics, byp, (Brush) null, baseStyle.BackColor, System.Drawing.Color.Empty, baseStyle.ForeColor, false);
				}
			}
			
			if (byo != null)
			{
				if (!System.Drawing.Rectangle.Intersect(clipRectangle, byo.Bounds).IsEmpty)
				{
					a(graphics, byo, (Brush) null, baseStyle.BackColor, System.Drawing.Color.Empty, baseStyle.ForeColor, false);
				}
			}
			
			if (dragHandle != null)
			{
				System.Drawing.Rectangle handleBounds = dragHandle.Bounds;
				handleBounds.Inflate((40 - dragHandle.Bounds.Width) / 2, -1);
				handleBounds.Height -= 1;
				
				if (dragHandle.c() || dragHandle.d())
				{
					graphics.FillRectangle(System.Drawing.SystemBrushes.Highlight, dragHandle.Bounds);
				}
				
				JNSCX.a(graphics, handleBounds, false);
			}
			highlightStyle.DisposeInternal();
		}
		
		/// <summary>
		/// Customize frame: a 2-pixel black rectangle around the selected row, spanning the menu's
		/// inner width.
		/// </summary>
		private void b(Graphics graphics, System.Drawing.Rectangle bounds)
		{
			bounds.X = bzd.Left + borderSize.Width;
			bounds.Width = bzd.Width - borderSize.Width * 2;
			
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
			DrawingHelper.a(graphics, pen, bounds);
			pen.Dispose();
			pen = null;
		}
		
		/// <summary>
		/// Draws the insertion mark with reversible lines in screen coordinates: a bar across the
		/// menu with short ends. Before a row it sits at the row's top; after a row it sits at the
		/// next row's top, or 6 pixels above the row's bottom when there is no next row or that row
		/// reports S(); with no rows it sits below the drag handle. Drawing it again erases it.
		/// </summary>
		private void b(Graphics graphics)
		{
			int y = 0;
			CommandItem item = null;
			
			if (items.Count == 0)
			{
				if (dragHandle != null)
				{
					y += dragHandle.Bounds.Height;
				}
			}
			else if (cai >= items.Count)
			{
				item = (CommandItem) items.a(items.Count - 1);
			}
			else
			{
				item = (CommandItem) items.a(cai);
			}
			
			CommandItem nextItem;
			if (item != null)
			{
				if (cah)
				{
					if (cai < items.Count - 1)
					{
						nextItem = (CommandItem) items.a(cai + 1);
						
						if (!nextItem.Command.S())
						{
							y = nextItem.Bounds.Top;
						}
						else
						{
							y = item.Bounds.Bottom - 6;
						}
					}
					else
					{
						y = item.Bounds.Bottom - 6;
					}
				}
				else
				{
					y = item.Bounds.Top;
				}
			}
			
			int x = base.ClientRectangle.Left + 1;
			int width = base.ClientRectangle.Width - 3;
			
			Point screenPoint = PointToScreen(new Point(x, y));
			
			x = screenPoint.X;
			y = screenPoint.Y;
			
			ControlPaint.DrawReversibleLine(new System.Drawing.Point(x, y), new System.Drawing.Point(x, y + 5), SystemColors.Window);
			ControlPaint.DrawReversibleLine(new System.Drawing.Point(x + 1, y + 1), new System.Drawing.Point(x + 1, y + 4), SystemColors.Window);
			ControlPaint.DrawReversibleLine(new System.Drawing.Point(x + 2, y + 2), new System.Drawing.Point(x + width, y + 2), SystemColors.Window);
			
			ControlPaint.DrawReversibleLine(new System.Drawing.Point(x + 2, y + 3), new System.Drawing.Point(x + width, y + 3), SystemColors.Window);
			ControlPaint.DrawReversibleLine(new System.Drawing.Point(x + width, y), new System.Drawing.Point(x + width, y + 5), SystemColors.Window);
			ControlPaint.DrawReversibleLine(new System.Drawing.Point(x + width - 1, y + 1), new System.Drawing.Point(x + width - 1, y + 4), SystemColors.Window);
		}
		
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// A repaint wipes the reversible insertion mark, so the index is reset instead of
			// being erased later.
			cai = -1;
			
			System.Drawing.StringFormat format = new StringFormat();
			format.FormatFlags |= StringFormatFlags.NoWrap;
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			
			// After N(), the rows are laid out again and the hot command is looked up again among
			// the new rows.
			if (byd)
			{
				UICommand hotCommand = null;
				if (F() != null && F().Command != null)
				{
					hotCommand = hotItem.Command;
				}
				
				a(e.Graphics, format);
				
				if (hotCommand != null)
				{
					b(items.a(hotCommand));
				}
			}
			
			UIFormatStyle style = null;
			// Themed Standard paints with the menu and control-text colours; other themed looks
			// use the theme painter, made here and released at the end of the paint.
			if (useThemes)
			{
				if (isStandardStyle)
				{
					style = new UIFormatStyle();
					style.BackColor = System.Drawing.SystemColors.Menu;
					style.ForeColor = SystemColors.ControlText;
				}
				else
				{
					if (themePainter == null)
					{
						themePainter = new JNSCX(global::b.a("ᒶᓎᓗᓞ"), true);
					}
					style = new UIFormatStyle(popupSettings.StateStyles.FormatStyle);
				}
			}
			else
			{
				style = new UIFormatStyle(popupSettings.StateStyles.FormatStyle);
			}
			
			if (themePainter == null)
			{
				DrawingHelper.a(e.Graphics, style, e.ClipRectangle, bzd);
			}
			else
			{
				themePainter.a(e.Graphics, bzd);
			}
			
			if (!bzb.IsEmpty)
			{
				UIFormatStyle sidebarStyle = new UIFormatStyle(popupSettings.SidebarFormatStyle);
				DrawingHelper.a(e.Graphics, sidebarStyle, bzd, bzb);
				sidebarStyle.DisposeInternal();
			}
			
			// Non-classic looks paint the rows and then the border; the themed Standard look
			// paints the rows and a one-pixel ControlDark frame.
			if (!useThemes || !isStandardStyle)
			{
				a(e.Graphics, style, format, e.ClipRectangle);
				a(e.Graphics, style);
			}
			else
			{
				b(e.Graphics, style, format, e.ClipRectangle);
				
				DrawingHelper.a(e.Graphics, System.Drawing.SystemPens.ControlDark, bzd);
			}
			
			// Overflow rows are painted by the bar they came from.
			if (bzp && cal != null && cal.Count > 0)
			{
				foreach (CommandItem item in cal)
				{
					item.bon.a(e.Graphics, themePainter, item, item.bon.O(), format, e.ClipRectangle);
				}
			}
			
			if (o() != null)
			{
				b(e.Graphics, o().Bounds);
			}
			
			if (themePainter != null)
			{
				themePainter.ReleaseTheme();
				themePainter = null;
			}
			
			style.DisposeInternal();
			
			popupSettings.cqh();
			
			format.Dispose();
			format = null;
		}
		
		/// <summary>
		/// Border. Outside Standard: a one-pixel outline, then, for a bar owner, a line in the
		/// background colour over the edge facing the bar item (bzv), top or bottom for drop-downs
		/// and left or right for side menus, so the menu and the item join; a submenu of an
		/// OfficeXP menu with bzp does the same against its row. Standard draws a two-pixel 3D
		/// frame.
		/// </summary>
		private void a(System.Drawing.Graphics graphics, UIFormatStyle style)
		{
			System.Drawing.Color backColor = style.BackColor;
			
			if (backColor.IsEmpty)
			{
				backColor = SystemColors.Control;
			}
			
			bool disposePen = true;
			if (visualStyle != VisualStyle.Standard)
			{
				System.Drawing.Pen pen = null;
				
				if (themePainter != null && RealStyle == VisualStyle.Office2003)
				{
					backColor = themePainter.u;
					pen = themePainter.GetSelectedOutlinePen;
					disposePen = false;
				}
				else
				{
					pen = new System.Drawing.Pen(ControlPaint.Dark(backColor, 0.4f));
				}
				
				DrawingHelper.a(graphics, pen, bzd);
				
				if (disposePen)
				{
					pen.Dispose();
					pen = null;
				}
				
				if (owner is UICommandBar)
				{
					if (RealStyle != VisualStyle.Office2003 || !bzp)
					{
						if (themePainter != null)
						{
							pen = new System.Drawing.Pen(backColor);
						}
						else
						{
							pen = new System.Drawing.Pen(style.GetRenderingBackColor());
						}
						System.Drawing.Point ownerLocation = bzv.Location;
						ownerLocation = base.PointToClient(ownerLocation);
						
						if (byh)
						{
							if (!byv)
							{
								graphics.DrawLine(pen, ownerLocation.X + 1, bzd.Y, ownerLocation.X + bzv.Width - 2, bzd.Y);
							}
							else
							{
								graphics.DrawLine(pen, ownerLocation.X + 1, bzd.Bottom - 1, ownerLocation.X + bzv.Width - 2, bzd.Bottom - 1);
							}
						}
						else if (!byv)
						{
							graphics.DrawLine(pen, bzd.X, ownerLocation.Y + 1, bzd.X, ownerLocation.Y + bzv.Height - 2);
						}
						else
						{
							graphics.DrawLine(pen, bzd.Right - 1, ownerLocation.Y + 1, bzd.Right - 1, ownerLocation.Y + bzv.Height - 2);
						}
						pen.Dispose();
						pen = null;
					}
				}
				else if (owner is PopupMenuControl && RealStyle == VisualStyle.OfficeXP && ((PopupMenuControl) owner).bzp && !parentItem.IsOverflowItem)
				{
					pen = new System.Drawing.Pen(popupSettings.ImageAreaFormatStyle.GetRenderingBackColor());
					
					System.Drawing.Point ownerLocation = byw.Location;
					
					ownerLocation = base.PointToClient(ownerLocation);
					
					if (!byv)
					{
						graphics.DrawLine(pen, bzd.X, ownerLocation.Y + 1, bzd.X, ownerLocation.Y + byw.Height - 6);
					}
					else
					{
						graphics.DrawLine(pen, bzd.Right - 1, ownerLocation.Y + 1, bzd.Right - 1, ownerLocation.Y + byw.Height - 6);
					}
					
					pen.Dispose();
					pen = null;
				}
			}
			else
			{
				System.Drawing.Rectangle bounds = bzd;
				
				System.Drawing.Pen pen = new Pen(backColor);
				
				graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
				graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
				
				pen.Dispose();
				pen = null;
				
				pen = new Pen(ControlPaint.DarkDark(backColor));
				
				graphics.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
				graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
				
				pen.Dispose();
				pen = null;
				
				bounds.Inflate(-1, -1);
				
				pen = new Pen(ControlPaint.LightLight(backColor));
				
				graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
				graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
				
				pen.Dispose();
				pen = null;
				
				pen = new System.Drawing.Pen(ControlPaint.Dark(backColor, 0));
				
				graphics.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
				graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
				
				pen.Dispose();
				pen = null;
			}
		}
		
		/// <summary>
		/// Default rows are drawn bold when enabled; the style passed in is changed in place.
		/// </summary>
		private void b(System.Drawing.Graphics graphics, CommandItem item, System.Drawing.StringFormat format, UIFormatStyle itemStyle, UIFormatStyle baseStyle)
		{
			if (item.Command.RuntimeDefaultItem && item.Command.IsEnabled)
			{
				itemStyle.FontBold = TriState.True;
			}
			
			a(graphics, item, format, itemStyle.ctx(Font), itemStyle.GetForegroundBrush(), baseStyle, itemStyle.BackColor, itemStyle.ForeColor);
		}
		
		/// <summary>
		/// Check background. Outside Standard: a themed border, or a frame in the checked style. In
		/// Standard: a shadow fill, except for rows that report c() without d(), inside a sunken
		/// frame.
		/// </summary>
		private void a(System.Drawing.Graphics graphics, CommandItem item, System.Drawing.Rectangle bounds, UIFormatStyle style, System.Drawing.Color backColor)
		{
			UIFormatStyle checkStyle = null;
			if (visualStyle != VisualStyle.Standard)
			{
				if (themePainter != null)
				{
					themePainter.DrawDisabledButtonBorder(graphics, bounds, item);
				}
				else
				{
					if (!useThemes || !isStandardStyle)
					{
						checkStyle = a(item, style, true, item.c(), item.Command.IsInfrequent, true, false);
					}
					DrawingHelper.a(graphics, bounds, checkStyle, useThemes && isStandardStyle, item.c(), ((ControlItem)item).b());
				}
			}
			else
			{
				if (((ControlItem)item).b())
				{
					if (!item.c() || item.d())
					{
						Brush brush = DrawingHelper.CreateShadowBrush(System.Drawing.SystemColors.Control);
						
						if (brush != null)
						{
							graphics.FillRectangle(brush, bounds);
							brush.Dispose();
							brush = null;
						}
					}
				}
				
				DrawingHelper.a(graphics, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, bounds, BorderStyle.SunkenLight3D);
			}
			
			if (checkStyle != null)
			{
				checkStyle.DisposeInternal();
			}
		}
		
		/// <summary>
		/// Draws a row's image, text, shortcut, submenu arrow and check mark. The image is centred
		/// in the boi cell; unless car is set, a checked row with an image gets the check
		/// background behind the image and no separate mark. Colour pickers remap m() to
		/// ControlValue. Errors are swallowed, so one bad row does not stop the paint.
		/// </summary>
		private void a(System.Drawing.Graphics graphics, CommandItem item, System.Drawing.StringFormat format, System.Drawing.Font font, System.Drawing.Brush textBrush, UIFormatStyle style, System.Drawing.Color backColor, System.Drawing.Color foreColor)
		{
			try
			{
				System.Drawing.Rectangle imageBounds = item.boi;
				if (item.bop)
				{
					{
						imageBounds.Y += 1;
						imageBounds.Height -= 1;
					}
				}
				
				System.Drawing.Size imageSize = Size.Empty;
				bool isChecked = item.Command.IsChecked;
				
				if (backColor.IsEmpty)
				{
					backColor = SystemColors.Control;
				}
				
				Color pickerColor;
				
				if (item.Command.p() != null)
				{
					imageSize = a(v(), item.Command);
					imageBounds.X += (imageBounds.Width - imageSize.Width) / 2;
					imageBounds.Y += (imageBounds.Height - imageSize.Height) / 2;
					imageBounds.Size = imageSize;
					
					if (isChecked && !car)
					{
						a(graphics, item, imageBounds, style, backColor);
						isChecked = false;
					}
					
					pickerColor = item.Command.m();
					
					if (!(pickerColor.Equals(Color.Empty)) && item.Command.CommandType == CommandType.ColorPickerCommand)
					{
						System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
						System.Drawing.Imaging.ColorMap colorMap = new System.Drawing.Imaging.ColorMap();
						colorMap.NewColor = (Color) item.Command.ControlValue;
						colorMap.OldColor = item.Command.m();
						attributes.SetRemapTable(new System.Drawing.Imaging.ColorMap[] {colorMap},  System.Drawing.Imaging.ColorAdjustType.Bitmap);
						
						DrawingHelper.a(graphics, item.Command.p(), (Image) null, -1, (ImageList) null, imageBounds, ((ControlItem)item).b(), item.c() || item.d(), false, backColor, visualStyle, useThemes, attributes);
						
						attributes.Dispose();
					}
					else
					{
						DrawingHelper.a(graphics, item.Command.p(), (Image) null, -1, (ImageList) null, imageBounds, ((ControlItem)item).b(), item.c() || item.d(), false, backColor, visualStyle, useThemes, (System.Drawing.Imaging.ImageAttributes) null);
					}
				}
				else
				{
					View view = v();
					if (view == View.LargeIcons && bzy)
					{
						view = View.SmallIcons;
					}
					
					ImageList imageList = ImageList(item.Command);
					Image image = DrawingHelper.csg(imageList, item, view);
					int imageIndex = DrawingHelper.a(imageList, item, view);
					
					if (image != null)
					{
						imageSize = a(v(), item.Command);
						imageBounds.X += (imageBounds.Width - imageSize.Width) / 2;
						imageBounds.Y += (imageBounds.Height - imageSize.Height) / 2;
						imageBounds.Size = imageSize;
						
						if (isChecked && !car)
						{
							System.Drawing.Rectangle checkBounds = imageBounds;
							if (!useThemes && visualStyle == VisualStyle.Standard)
							{
								checkBounds.Inflate(2, 2);
							}
							
							a(graphics, item, checkBounds, style, backColor);
							isChecked = false;
						}
						else if (!useThemes && item.c() && visualStyle == VisualStyle.Standard)
						{
							System.Drawing.Rectangle hotBounds = imageBounds;
							hotBounds.Inflate(2, 2);
							
							DrawingHelper.a(graphics, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, hotBounds, BorderStyle.RaisedLight3D);
						}
						
						pickerColor = item.Command.m();
						if (!(pickerColor.Equals(Color.Empty)) && item.Command.CommandType == CommandType.ColorPickerCommand)
						{
							System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
							System.Drawing.Imaging.ColorMap colorMap = new System.Drawing.Imaging.ColorMap();
							colorMap.NewColor = (Color) item.Command.ControlValue;
							colorMap.OldColor = item.Command.m();
							attributes.SetRemapTable(new System.Drawing.Imaging.ColorMap[] {colorMap},  System.Drawing.Imaging.ColorAdjustType.Bitmap);
							
							DrawingHelper.a(graphics, (System.Drawing.Icon) null, image, imageIndex, imageList, imageBounds, ((ControlItem)item).b(), item.c() || item.d(), false, backColor, visualStyle, useThemes, attributes);
							
							attributes.Dispose();
						}
						else
						{
							DrawingHelper.a(graphics, (System.Drawing.Icon) null, image, imageIndex, imageList, imageBounds, ((ControlItem)item).b(), item.c() || item.d(), false, backColor, visualStyle, useThemes, (System.Drawing.Imaging.ImageAttributes) null);
						}
					}
				}
				
				// In Standard, rows whose b() is false are drawn in gray when they report c() or
				// d() and etched otherwise; the shortcut is drawn right-aligned in the same cell
				// and the alignment is put back.
				if (!((ControlItem)item).b() && visualStyle == VisualStyle.Standard)
				{
					if (item.c() || item.d())
					{
						System.Drawing.SolidBrush grayBrush = new SolidBrush( System.Drawing.SystemColors.GrayText);
						graphics.DrawString(item.bok, font, grayBrush,  item.boj,  format);
						
						if (item.theShortcut !=  "")
						{
							format.Alignment = StringAlignment.Far;
							graphics.DrawString(item.theShortcut, font, grayBrush, item.boj, format);
							format.Alignment = StringAlignment.Near;
						}
						
						grayBrush.Dispose();
						grayBrush = null;
					}
					else
					{
						ControlPaint.DrawStringDisabled(graphics, item.bok, font, backColor, item.boj, format);
						
						if (item.theShortcut !=  "")
						{
							format.Alignment = StringAlignment.Far;
							ControlPaint.DrawStringDisabled(graphics, item.theShortcut, font, backColor, item.boj, format);
							format.Alignment = StringAlignment.Near;
						}
					}
				}
				else if (textBrush != null)
				{
					System.Drawing.Rectangle textBounds = item.boj;
					if (item.bop)
					{
						{
							textBounds.Y += 1;
							textBounds.Height -= 1;
						}
					}
					
					graphics.DrawString(item.bok, font, textBrush, textBounds, format);
					
					if (item.theShortcut !=  "")
					{
						format.Alignment = StringAlignment.Far;
						graphics.DrawString(item.theShortcut, font, textBrush, textBounds, format);
						format.Alignment = StringAlignment.Near;
					}
				}
				
				// Parent rows get an arrow in a 17-pixel cell at the right, 2 pixels further in
				// outside themed Standard, drawn as a 10-pixel triangle with bzp and with
				// DrawingHelper.a at 17 otherwise.
				if (item.Command.IsParent)
				{
					if (bzp)
					{
						if (foreColor == Color.Empty)
						{
							if (!((ControlItem)item).b())
							{
								foreColor = SystemColors.ControlDark;
							}
							else
							{
								foreColor = SystemColors.ControlText;
							}
						}
						
						System.Drawing.Rectangle arrowBounds;
						if (!useThemes || !isStandardStyle)
						{
							arrowBounds = new System.Drawing.Rectangle(item.Bounds.Right - 19, item.Bounds.Y, 17, item.Bounds.Height);
						}
						else
						{
							arrowBounds = new System.Drawing.Rectangle(item.Bounds.Right - 17, item.Bounds.Y, 17, item.Bounds.Height);
						}
						
						if (!((ControlItem)item).b() && visualStyle == VisualStyle.Standard)
						{
							if (item.c() || item.d() || useThemes)
							{
								System.Drawing.Pen grayPen = new System.Drawing.Pen(SystemColors.GrayText);
								DrawingHelper.DrawTriangle(graphics, 10, arrowBounds, 1, grayPen);
								grayPen.Dispose();
								grayPen = null;
							}
							else
							{
								DrawingHelper.DrawTriangle3D(graphics, 10, arrowBounds, 1, backColor);
							}
						}
						else
						{
							System.Drawing.Pen arrowPen = new System.Drawing.Pen(foreColor);
							DrawingHelper.DrawTriangle(graphics, 10, arrowBounds, 1, arrowPen);
							arrowPen.Dispose();
							arrowPen = null;
						}
					}
					else
					{
						System.Drawing.Rectangle arrowBounds;
						if (!useThemes || !isStandardStyle)
						{
							arrowBounds = new System.Drawing.Rectangle(item.Bounds.Right - 19, item.Bounds.Y, 17, item.Bounds.Height);
						}
						else
						{
							arrowBounds = new System.Drawing.Rectangle(item.Bounds.Right - 17, item.Bounds.Y, 17, item.Bounds.Height);
						}
						
						if (!((ControlItem)item).b() && visualStyle == VisualStyle.Standard)
						{
							if (item.c() || item.d() || useThemes)
							{
								System.Drawing.Pen grayPen = new System.Drawing.Pen(SystemColors.GrayText);
								DrawingHelper.a(graphics, 17, arrowBounds, 1, grayPen);
								grayPen.Dispose();
								grayPen = null;
							}
							else
							{
								DrawingHelper.a(graphics, 17, arrowBounds, 1, backColor);
							}
							
						}
						else
						{
							System.Drawing.Pen arrowPen = new System.Drawing.Pen(foreColor);
							DrawingHelper.a(graphics, 17, arrowBounds, 1, arrowPen);
							arrowPen.Dispose();
							arrowPen = null;
						}
					}
				}
				
				// Check mark size: 16, or 20 in unthemed Standard; in large icons it is the cell
				// height, minus 8 outside unthemed Standard. The mark is centred in the image
				// cell, or in bot when car is set.
				if (isChecked)
				{
					imageSize = new Size(16, 16);
					if (!useThemes && visualStyle == VisualStyle.Standard)
					{
						imageSize = new Size(20, 20);
					}
					
					if (v() == View.LargeIcons)
					{
						imageSize = new Size(imageBounds.Size.Height, imageBounds.Size.Height);
						
						if (useThemes || visualStyle != VisualStyle.Standard)
						{
							imageSize.Height -= 8;
							imageSize.Width -= 8;
						}
					}
					
					if (car)
					{
						imageBounds = item.bot;
					}
					
					imageBounds.X += (imageBounds.Width - imageSize.Width) / 2;
					imageBounds.Y += (imageBounds.Height - imageSize.Height) / 2;
					imageBounds.Size = imageSize;
					
					if (!useThemes || !isStandardStyle)
					{
						a(graphics, item, imageBounds, style, SystemColors.Control);
					}
					
					System.Drawing.Image checkImage = DrawingHelper.a(global::b.a("ᒬᓑᓎᓌᓔᒗᓋᓖᓙ"));
					
					if (checkImage != null)
					{
						DrawingHelper.a(graphics, checkImage, imageBounds, foreColor);
					}
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Fills a button from the style, using ControlText when the style has no fore colour.
		/// </summary>
		private void a(Graphics graphics, ControlItem button, UIFormatStyle style, bool imageAreaPainted)
		{
			Brush backBrush = style.a(button.Bounds);
			if (style.ForeColor.IsEmpty)
			{
				style.ForeColor = SystemColors.ControlText;
			}
			a(graphics, button, backBrush, style.BackColor, style.a(button.c() || button.d(), false), style.ForeColor, imageAreaPainted);
		}
		
		/// <summary>
		/// Button painting. The fill covers the whole button for buttons reporting c() or d(), or
		/// outside Standard when the image column was not painted; otherwise, unthemed non-Standard
		/// buttons are filled only to the right of the image column. The glyph that follows depends
		/// on the button's bok text.
		/// </summary>
		private void a(System.Drawing.Graphics graphics, ControlItem button, Brush backBrush, Color backColor, Color borderColor, Color foreColor, bool imageAreaPainted)
		{
			System.Drawing.Rectangle bounds = button.Bounds;
			
			if (backBrush != null)
			{
				if (!imageAreaPainted && visualStyle != VisualStyle.Standard || (button.c() || button.d()))
				{
					bounds.Inflate(-1, -1);
					graphics.FillRectangle(backBrush, bounds);
					
					if (visualStyle != VisualStyle.Standard && (button.c() || button.d()) && !byx)
					{
						System.Drawing.Pen borderPen = new System.Drawing.Pen(borderColor);
						DrawingHelper.a(graphics, borderPen, bounds);
						borderPen.Dispose();
						borderPen = null;
					}
				}
				else if (visualStyle != VisualStyle.Standard && !this.useThemes)
				{
					bounds.Width -= bza.Width;
					bounds.X += bza.Width;
					bounds.Inflate(-1, -1);
					
					graphics.FillRectangle(backBrush, bounds);
				}
			}
			
			if (button.bok == global::b.a("ᒯᓕᓘᓊᓝᓒᓗᓐᒫᓊᓛ"))
			{
				int lineCount = 3;
				int lineY = bounds.Y + 1;
				
				System.Drawing.Pen linePen;
				if (button.c() || button.d())
				{
					linePen = new Pen(SystemColors.Highlight);
					
					lineCount = 2;
					lineY += 1;
				}
				else
				{
					Brush lineBrush = new System.Drawing.SolidBrush(DrawingHelper.a(foreColor, backColor, 0.2f));
					linePen = new Pen(lineBrush);
					lineBrush.Dispose();
					lineBrush = null;
				}
				
				int lineX = bounds.X + (bounds.Width - 33) / 2;
				if (lineX < 0)
				{
					lineX = 0;
				}
				
				for (int line = 0; line < lineCount; line++)
				{
					graphics.DrawLine(linePen, lineX, lineY, lineX + 33, lineY);
					lineY += 2;
				}
			}
			
			Image image = null;
			
			if (button.bok == global::b.a("ᒲᓗᓏᓛᓎᓚᓞᓎᓗᓝᒲᓝᓎᓖᓜᒫᓊᓛ"))
			{
				if (visualStyle == VisualStyle.Standard && button.c() && button.c())
				{
					DrawingHelper.a(graphics, SystemColors.Control, SystemColors.ControlDark, bounds, BorderStyle.RaisedLight3D);
				}
				
				image = DrawingHelper.a(global::b.a("ᒬᓑᓎᓟᓛᓘᓗᒭᓘᓠᓗᓁᒹᒗᓋᓖᓙ"));
				
				// In Office2003 this button is drawn as a round glyph through a(Graphics,
				// Rectangle, bool, Image) and nothing else.
				if (visualStyle == VisualStyle.Office2003)
				{
					System.Drawing.Rectangle circleBounds = button.Bounds;
					circleBounds.Inflate(0, -2);
					a(graphics, circleBounds, button.c(), image);
					return;
				}
			}
			else if (button.bok == global::b.a("ᒫᓘᓝᓝᓘᓖᒻᓎᓋᓊᓛ"))
			{
				image = DrawingHelper.a(global::b.a("ᒭᓘᓠᓗᒪᓛᓛᓘᓠᒗᓋᓖᓙ"));
			}
			else if (button.bok == global::b.a("ᒽᓘᓙᒻᓎᓋᓊᓛ"))
			{
				image = DrawingHelper.a(global::b.a("ᒾᓙᒪᓛᓛᓘᓠᒗᓋᓖᓙ"));
			}
			
			if (image != null)
			{
				bounds = button.Bounds;
				
				DrawingHelper.a(graphics, image, bounds, foreColor);
			}
		}
		
		/// <summary>
		/// Round glyph. Example with bounds of 20×14: the height becomes 13, X moves in by 3 and
		/// the width becomes 13; the path uses the circle grown to 15, while the fill and outline
		/// use the 13-pixel circle, white at the top-left corner fading to the surround colour. The
		/// image is centred in the circle offset by one pixel, then moved 1 pixel left, and the
		/// smoothing mode is restored.
		/// </summary>
		public void a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, System.Drawing.Image image)
		{
			bounds.Height -= 1;
			bounds.X += (bounds.Width - bounds.Height) / 2;
			bounds.Width = bounds.Height;
			
			System.Drawing.Drawing2D.PathGradientBrush gradientBrush;
			
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			
			bounds.Inflate(1, 1);
			path.AddEllipse(bounds);
			
			System.Drawing.Drawing2D.SmoothingMode oldSmoothingMode = graphics.SmoothingMode;
			
			Color surroundColor;
			if (themePainter == null)
			{
				surroundColor = DrawingHelper.a(popupSettings.ImageAreaFormatStyle.GetRenderingBackColor(), popupSettings.ImageAreaFormatStyle.GetRenderingBackColorGradient(), 0.5f);
			}
			else
			{
				surroundColor = DrawingHelper.a(themePainter.LightSelectedGradientLight, themePainter.LightSelectedGradientDark, 0.5f);
			}
			
			gradientBrush = new System.Drawing.Drawing2D.PathGradientBrush(path);
			gradientBrush.CenterPoint = new PointF(bounds.X, bounds.Y);
			gradientBrush.SurroundColors = new Color[] {surroundColor};
			gradientBrush.CenterColor = Color.White;
			
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			
			bounds.Inflate(-1, -1);
			
			graphics.FillEllipse(gradientBrush, bounds);
			
			Pen pen = new Pen(gradientBrush);
			graphics.DrawEllipse(pen, bounds);
			
			graphics.SmoothingMode = oldSmoothingMode;
			
			pen.Dispose();
			pen = null;
			path.Dispose();
			path = null;
			gradientBrush.Dispose();
			gradientBrush = null;
			
			bounds.Offset(1, 1);
			
			if (image != null)
			{
				Rectangle imageBounds = 
					new Rectangle(bounds.Left + (bounds.Width - image.Width) / 2, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);
				
				imageBounds.Offset(-1, 0);
				
				graphics.DrawImage(image, imageBounds, 0, 0, image.Width, 
					image.Height, GraphicsUnit.Pixel);
			}
		}
		
		/// <summary>
		/// Starts the hover timer. Its interval is fixed when it is first made: 600 ms if the hot
		/// row is an overflow row, 400 ms otherwise; later calls reuse the same timer.
		/// </summary>
		private void z()
		{
			if (byi == null)
			{
				byi = new System.Windows.Forms.Timer();
				
				if (cal != null && cal.csi((ControlItem)hotItem))
				{
					byi.Interval = 600;
				}
				else
				{
					byi.Interval = 400;
				}
				
				byi.Tick += new System.EventHandler(g);
			}
			
			byi.Start();
		}
		
		/// <summary>
		/// Starts the close timer only when none exists; its tick disposes it, so it fires once.
		/// </summary>
		private void c(int interval)
		{
			if (byl == null)
			{
				byl = new System.Windows.Forms.Timer();
				byl.Tick += new System.EventHandler(f);
				byl.Interval = interval;
				byl.Start();
			}
		}
		
		/// <summary>
		/// Restarts the button timer with the new interval, creating it on first use.
		/// </summary>
		private void d(int interval)
		{
			if (byk == null)
			{
				byk = new System.Windows.Forms.Timer();
				byk.Tick += new System.EventHandler(e);
			}
			else
			{
				byk.Stop();
			}
			
			byk.Interval = interval;
			byk.Start();
		}
		
		/// <summary>
		/// The field is cleared before the timer is stopped and disposed, so a later call or tick
		/// sees no timer; errors are ignored. B(), C() and D() do the same for the other timers.
		/// </summary>
		private void A()
		{
			try
			{
				if (byl != null)
				{
					System.Windows.Forms.Timer timer = byl;
					
					byl = null;
					
					timer.Stop();
					
					if (timer != null)
					{
						timer.Tick -= new System.EventHandler(f);
						if (timer != null)
						{
							timer.Dispose();
							timer = null;
						}
					}
				}
			}
			catch
			{
			}
		}
		
		private void B()
		{
			try
			{
				if (byi != null)
				{
					System.Windows.Forms.Timer timer = byi;
					
					byi = null;
					
					timer.Stop();
					
					if (timer != null)
					{
						timer.Tick -= new System.EventHandler(g);
						if (timer != null)
						{
							timer.Dispose();
							timer = null;
						}
					}
				}
			}
			catch
			{
			}
		}
		
		private void C()
		{
			if (byj != null)
			{
				try
				{
					System.Windows.Forms.Timer timer = byj;
					byj = null;
					timer.Stop();
					timer.Tick -= new System.EventHandler(d);
					
					if (timer != null)
					{
						timer.Dispose();
						timer = null;
					}
				}
				catch
				{
				}
			}
		}
		
		private void D()
		{
			if (byk != null)
			{
				try
				{
					System.Windows.Forms.Timer timer = byk;
					
					byk = null;
					
					timer.Stop();
					
					timer.Tick -= new System.EventHandler(e);
					
					if (timer != null)
					{
						timer.Dispose();
						timer = null;
					}
				}
				catch
				{
				}
			}
		}
		
		public System.Windows.Forms.ImageList ImageList(UICommand cmd)
		{
			return owner.ImageList(cmd);
		}
		
		public bool CanUseThemes
		{
			get
			{
				return useThemes;
			}
		}
		
		public DropDownAnimation RealAnimation
		{
			get
			{
				return animation;
			}
		}
		
		public VisualStyle RealStyle
		{
			get
			{
				return visualStyle;
			}
		}
		
		public UICommand SelectedCommand
		{
			get
			{
				if (E() != null)
				{
					return E().Command;
				}
				return null;
			}
			set
			{
				a(items.a(value));
			}
		}
		
		public CommandItem E()
		{
			return caw;
		}
		
		/// <summary>
		/// Changes the selected row: d(false) on the old one and d(true) on the new one; selecting
		/// a row stops the hover timer.
		/// </summary>
		public void a(CommandItem item)
		{
			if (caw != item)
			{
				if (caw != null)
				{
					caw.d(false);
				}
				
				caw = item;
				
				if (caw != null)
				{
					B();
					
					caw.d(true);
				}
			}
		}
		
		internal CommandItem F()
		{
			return hotItem;
		}
		
		// The command bar finds the item under a point of the menu under this name.
		internal CommandItem GetCommandElementAt(int x, int y)
		{
			return this.a(x, y);
		}
		
		// The command bar reads the item the menu opened from under this name.
		internal CommandItem aml
		{
			get { return parentItem; }
		}
		
		/// <summary>
		/// Changes the hot row. The old row loses c() and gets OnMouseLeave, unless its control
		/// holds focus. For a new row whose command is not IsEnabled, hotItem is set and OnHover is
		/// raised, but c(true) is not called. Otherwise the row's tooltip shows, a child for
		/// another command is closed after 400 ms, the selection follows only to a row whose
		/// submenu is open, and accessibility clients get a focus event with the row index.
		/// </summary>
		internal void b(CommandItem item)
		{
			if (hotItem != item)
			{
				if (bzm)
				{
					D();
					H();
					bzm = false;
				}
				
				if (bzo)
				{
					D();
					d(bzn);
				}
				
				if (hotItem != null)
				{
					H();
					
					// Returning here keeps the hot row on a focused control, so hovering another
					// row does not move it away.
					if (hotItem.Command.Control != null && hotItem.Command.Control.ContainsFocus)
					{
						return;
					}
					
					hotItem.c(false);
					
					if (item != null)
					{
						B();
					}
					hotItem.Command.OnMouseLeave();
				}
				
				hotItem = item;
				
				if (hotItem != null)
				{
					if (hotItem.Command != null && !hotItem.Command.IsEnabled)
					{
						hotItem.Command.OnHover();
						return;
					}
					
					if (hotItem.Command.ToolTipText.Length > 0)
					{
						a(hotItem.Command.ToolTipText);
					}
					
					if (ChildMenu != null && item != null)
					{
						if (ChildMenu.parentItem != item)
						{
							if (childMenu.parentItem != null && childMenu.parentItem.Command != item.Command)
							{
								c(400);
							}
							else
							{
								A();
							}
						}
						else
						{
							A();
						}
					}
					
					if (hotItem != E())
					{
						if (ChildMenu != null && childMenu.parentItem == hotItem)
						{
							a(hotItem);
						}
						else
						{
							a((CommandItem) null);
						}
					}
					
					if (hotItem.Command != null)
					{
						hotItem.Command.OnHover();
					}
					
					hotItem.c(true);
					hotItem.a(AccessibleRole.MenuItem);
					
					try
					{
						AccessibilityNotifyClients(AccessibleEvents.Focus, hotItem.bog);
					}
					catch
					{
					}
				}
			}
		}
		
		private bool G()
		{
			return owner != null && owner.ShowToolTips;
		}
		
		internal void H()
		{
			if (cay != null)
			{
				cay.o();
				cay = null;
			}
			
			if (caz != null)
			{
				caz.Dispose();
				caz = null;
			}
		}
		
		internal void I()
		{
			if (G())
			{
				string text = u().BuiltInTexts[CommandsBuiltInText.ExpandToolTipText];
				
				a(text);
			}
		}
		
		/// <summary>
		/// Tooltips use CustomToolTip when ThemeSupport.c() is true, reusing it for new text, and a
		/// standard ToolTip otherwise; nothing shows unless the owner enables tooltips.
		/// </summary>
		internal void a(string text)
		{
			if (G())
			{
				if (ThemeSupport.c())
				{
					if (cay == null)
					{
						cay = new CustomToolTip(Font);
						cay.a(text, this);
					}
					else
					{
						cay.a(text);
					}
				}
				else
				{
					if (caz == null)
					{
						caz = new ToolTip();
						caz.ShowAlways = true;
					}
					
					caz.SetToolTip(this, text);
				}
			}
		}
		
		private ControlItem J()
		{
			return cba;
		}
		
		/// <summary>
		/// Changes the button under the pointer. The old button gets c(false), its timer stops and
		/// the tooltip hides. A button whose bok matches the value that draws lines in the button
		/// painter only gets c(true); other buttons start the button timer after 100 ms, or the
		/// expand button after 750 ms with its tooltip, and no timer starts when bzn is zero or
		/// less.
		/// </summary>
		private void a(ControlItem button)
		{
			if (cba != button)
			{
				if (cba != null)
				{
					cba.c(false);
					D();
					
					H();
				}
				
				cba = button;
				
				if (cba != null)
				{
					bzo = false;
					
					if (cba.bok != global::b.a("ᒯᓕᓘᓊᓝᓒᓗᓐᒫᓊᓛ"))
					{
						int delay = 100;
						
						if (cba == expandButton)
						{
							I();
							delay = 750;
							
							cba.c(true);
							
							if (bzn <= 0)
							{
								delay = 0;
							}
						}
						
						if (delay > 0)
						{
							this.d(delay);
						}
					}
					else
					{
						cba.c(true);
					}
				}
			}
		}
		
		/// <summary>
		/// Popups intercept two messages: one closes the whole chain through p() unless byb is set,
		/// and the other is answered with 3 instead of the default handling.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if (!isPopup)
			{
				base.WndProc(ref m);
				return;
			}
			
			switch (m.Msg)
			{
				case 0x001C:
					if (!byb)
					{
						this.p();
					}
					break;
				
				case 0x0021:
					m.Result = (System.IntPtr) 3;
					break;
				
				default:
					base.WndProc(ref m);
					break;
			}
		}
		
		/// <summary>
		/// Expansion tick: the first tick, at interval 25, sets the step to 4 and speeds the timer
		/// to 5 ms; later ticks triple the step. Starting from bys 1, this gives 5, 17, 53, 161.
		/// </summary>
		private void d(object sender, System.EventArgs e)
		{
			if (byj.Interval == 25)
			{
				bzg = 4;
				byj.Interval = 5;
			}
			else
			{
				bzg *= 3;
			}
			
			bys += bzg;
			N();
		}
		
		/// <summary>
		/// Button tick: acts for the button under the pointer by its bok text, revealing the rows
		/// or scrolling one step with K() or L(), again on each tick. With no button under the
		/// pointer, it expands for bzm, or for a pending bzo it expands when bzx is set and
		/// otherwise marks the expand button.
		/// </summary>
		private void e(object sender, System.EventArgs e)
		{
			if (cba != null)
			{
				if (cba.bok == global::b.a("ᒲᓗᓏᓛᓎᓚᓞᓎᓗᓝᒲᓝᓎᓖᓜᒫᓊᓛ"))
				{
					M();
					return;
				}
				else if (cba.bok == global::b.a("ᒫᓘᓝᓝᓘᓖᒻᓎᓋᓊᓛ"))
				{
					K();
					return;
				}
				else if (cba.bok == global::b.a("ᒽᓘᓙᒻᓎᓋᓊᓛ"))
				{
					L();
					return;
				}
			}
			else
			{
				if (bzm)
				{
					M();
					return;
				}
				if (bzo)
				{
					if (bzx)
					{
						M();
					}
					else if (expandButton !=  null)
					{
						expandButton.c(true);
					}
					bzo = false;
				}
			}
		}
		
		/// <summary>
		/// Close tick, which fires once: the child closes unless the pointer is over it.
		/// </summary>
		private void f(object sender, System.EventArgs e)
		{
			this.A();
			if (childMenu != null)
			{
				System.Drawing.Point clientPoint = childMenu.PointToClient(System.Windows.Forms.Cursor.Position);
				if (!childMenu.ClientRectangle.Contains(clientPoint))
				{
					ChildMenu = null;
				}
			}
		}
		
		/// <summary>
		/// Hover tick, which fires once: opens the hot parent row's submenu with selectFirst false,
		/// or closes any child.
		/// </summary>
		private void g(object sender, System.EventArgs e)
		{
			B();
			if (hotItem != null && hotItem.Command.IsParent)
			{
				a(hotItem, false);
				return;
			}
			ChildMenu = null;
		}
		
		/// <summary>
		/// Opens the submenu of a row unless one for the same command is already open. The child
		/// gets combined popup settings, opens beside the row (byh false, byv false), replaces the
		/// old child through ChildMenu, and is shown at the row's screen location with selectFirst
		/// in byc.
		/// </summary>
		internal void a(CommandItem item, bool selectFirst)
		{
			if (ChildMenu == null || ChildMenu.parentItem.Command != item.Command)
			{
				UIPopupSettings popupSettings = this.popupSettings.Combine(item.Command.RuntimePopupSettings, (UIStateStyles) null);
				
				PopupMenuControl childMenu = new PopupMenuControl(item.Command.Commands, item, this, popupSettings, isPopup);
				
				childMenu.byh = false;
				childMenu.byv = false;
				
				ChildMenu = childMenu;
				
				childMenu.byc = selectFirst;
				childMenu.b(PointToScreen(item.Bounds.Location));
			}
		}
		
		/// <summary>
		/// Opens menus down to a given command. This menu is shown first with isPopup cleared; then
		/// the submenu of the matching row, or of the row whose command tree holds the command's
		/// key, is opened the same way, one level per call.
		/// </summary>
		internal void a(UICommand command, System.Drawing.Point screenPoint)
		{
			isPopup = false;
			
			this.b(screenPoint);
			CommandItem item = items.a(command);
			
			if (item != null)
			{
				isPopup = true;
				a(item, true);
				return;
			}
			
			foreach (CommandItem candidate in items)
			{
				if (!candidate.Command.S() && this.a(command.Key, candidate.Command))
				{
					item = candidate;
					break;
				}
			}
			
			if (item != null)
			{
				UIPopupSettings popupSettings = this.popupSettings.Combine(item.Command.RuntimePopupSettings, (UIStateStyles) null);
				
				PopupMenuControl childMenu = new PopupMenuControl(item.Command.Commands, item, this, popupSettings, isPopup);
				childMenu.byh = false;
				
				ChildMenu = childMenu;
				childMenu.byc = true;
				childMenu.a(command, PointToScreen(item.Bounds.Location));
			}
		}
		
		/// <summary>
		/// Depth-first search of parent's command tree for a key, case-insensitive under the
		/// invariant culture.
		/// </summary>
		internal bool a(string key, UICommand parent)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;
			
			foreach (UICommand child in parent.Commands)
			{
				if (string.Compare(key, child.Key, true, culture) == 0)
				{
					return true;
				}
				else if (this.a(key, child))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Scrolls down one row while byy is set.
		/// </summary>
		private void K()
		{
			if (byy)
			{
				bzj = false;
				
				byt++;
				
				N();
			}
		}
		
		private void L()
		{
			if (byt > 0)
			{
				bzj = true;
				
				byt--;
				
				N();
			}
		}
		
		/// <summary>
		/// Reveals the infrequent rows when the owner hides them, closing any child first. With bzl
		/// set, the animation starts (byx set, a 25 ms timer, bys 1); otherwise the rows appear at
		/// once with bys -1, and a hot row whose control has focus is set aside in bzi.
		/// </summary>
		private void M()
		{
			if (owner !=  null && !owner.ShowInfrequentItems)
			{
				if (ChildMenu !=  null)
				{
					this.ChildMenu = null;
				}
				if (bzl)
				{
					byx = true;
					byj = new System.Windows.Forms.Timer();
					byj.Interval = 25;
					byj.Tick += new EventHandler(this.d);
					if (owner !=  null)
					{
						owner.ShowInfrequentItems = true;
					}
					bys = 1;
					byj.Enabled = true;
					N();
				}
				else
				{
					if (hotItem !=  null && hotItem.Command.Control != null && hotItem.Command.Control.ContainsFocus)
					{
						bzi = hotItem.Command;
						hotItem = null;
					}
					
					if (owner != null)
					{
						owner.ShowInfrequentItems = true;
					}
					
					bys = -1;
					N();
				}
			}
		}
		
		/// <summary>
		/// Marks the layout for rebuilding on the next paint and repaints this menu, its controls
		/// and each open child down the chain.
		/// </summary>
		internal void N()
		{
			byd = true;
			base.Invalidate(true);
			
			if (ChildMenu != null)
			{
				ChildMenu.N();
			}
		}
	}
}
