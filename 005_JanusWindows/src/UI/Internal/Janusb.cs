/*
 * Implements a borderless, topmost popup menu control that turns a command collection into items,
 * measures and lays them out, and paints them in Standard, OfficeXP, Office2003 or themed
 * system-menu styles. It also handles mouse, keyboard and designer drag-and-drop input. Menus form
 * a chain: each menu has an owner (a command bar, a context menu or a parent menu) and at most one
 * ChildMenu. Replacing ChildMenu disposes the old child, so closing any level closes every level
 * below it. Most state changes end in y(), which sets needsLayout and invalidates this menu and
 * all its children; OnPaint then reruns layout before drawing. Timers drive delayed submenu
 * opening, repeated scrolling, the infrequent-items reveal and its animation.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using System.Collections.Generic;
using View = Janus.Windows.UI.CommandBars.View;

namespace Janus.Windows.UI.Internal
{
	/// <summary>
	/// Summary description for UICommandMenu.
	/// </summary>
	internal partial class Janusb : Control, Janusf, Janus.Windows.UI.CommandBars.Janusf
	{
		/// <summary>
		/// When false, an application activation change (WM_ACTIVATEAPP in WndProc) closes the
		/// whole menu chain; when true, the chain stays open.
		/// </summary>
		internal bool agz;
		/// <summary>
		/// Takes the focusFirst argument when this menu is opened as a child, and is also set when
		/// keyboard navigation steps past the last item onto the infrequent-items expander.
		/// </summary>
		internal bool aha;
		/// <summary>
		/// Set by y(); while true, OnPaint runs the layout pass before drawing, so layout changes
		/// are batched into the next paint.
		/// </summary>
		private bool needsLayout;
		private Size menuSize;
		/// <summary>
		/// Screen position used to place the drop shadow when the control resizes.
		/// </summary>
		private Point menuLocation;
		/// <summary>
		/// The owner compares this with its own items to tell which item this menu was opened from;
		/// for example, ChildMenu.ahe.b is the command whose submenu is currently open.
		/// </summary>
		internal Janusl ahe = null;
		/// <summary>
		/// True places the menu below or above popupBounds (see CalculateLocation); child menus
		/// opened from items clear it so they open to the side of the item.
		/// </summary>
		internal bool ahf = true;
		/// <summary>
		/// One-shot 400 ms delay before the highlighted parent item opens its submenu; it is
		/// created on demand and disposed when stopped.
		/// </summary>
		private Timer expandTimer = null;
		/// <summary>
		/// Drives the infrequent-items reveal animation; each tick advances animationOffset and
		/// relays out the menu.
		/// </summary>
		private Timer animationTimer = null;
		/// <summary>
		/// Shared by the hot scroll buttons, the expander and the pending auto-expand or
		/// auto-remove actions; OnFunctionTick decides which action runs.
		/// </summary>
		private Timer functionTimer = null;
		private IContainer components;
		private Janusp items;
		/// <summary>
		/// The scroll buttons, the infrequent-items expander and the floating-bar handle are
		/// hit-tested by GetButtonAt, and DrawButton and OnFunctionTick recognise them by their ago
		/// text.
		/// </summary>
		private Januso firstScrollItem = null;
		private Januso secondScrollItem = null;
		private Januso expandItem = null;
		private Januso floatingBarItem = null;
		/// <summary>
		/// Starts at 1 for an animated reveal and at -1 for an immediate one; each animation tick
		/// adds the growing animationIncrement.
		/// </summary>
		private int animationOffset = 0;
		/// <summary>
		/// Index of the first item scrolled into view; ScrollUp never takes it below 0, and
		/// ScrollDown only advances it while canScrollDown is set.
		/// </summary>
		private int scrollIndex = 0;
		private int maxHeight = 0;
		/// <summary>
		/// Set by CalculateLocation when the menu is flipped: above its parent for vertical
		/// placement, or to the left for side placement. DrawBorder uses it to pick the edge that
		/// touches the owner.
		/// </summary>
		internal bool ahs = false;
		/// <summary>
		/// Copy of popupBounds made in CalculateLocation; for side menus the X may be nudged by 3
		/// pixels so the menu overlaps its parent.
		/// </summary>
		private Rectangle parentBounds = Rectangle.Empty;
		private bool animating = false;
		private bool canScrollDown = false;
		/// <summary>
		/// Popup settings that supply every format style used in painting; a child menu receives
		/// settings merged from these and the command's RealPopupSettings.
		/// </summary>
		internal Janus.Windows.UI.CommandBars.UIPopupSettings ahw;
		private Rectangle imageAreaBounds = Rectangle.Empty;
		private Rectangle sidebarBounds = Rectangle.Empty;
		/// <summary>
		/// OnMouseUp executes a command only while this is set, so a release that follows a press
		/// elsewhere does nothing.
		/// </summary>
		private bool mouseDownOnMenu = false;
		private Rectangle menuBounds = Rectangle.Empty;
		private Janusv shadow;
		/// <summary>
		/// Border thickness subtracted from maxHeight whenever the available height is computed.
		/// </summary>
		private Size borderSize = Size.Empty;
		private int animationIncrement = 0;
		/// <summary>
		/// Set to the start index when keyboard navigation reaches an item that is not currently
		/// laid out (k() false), instead of highlighting that item.
		/// </summary>
		private int focusIndex = -1;
		/// <summary>
		/// Remembers the command whose hosted control had focus when the infrequent items were
		/// revealed without animation.
		/// </summary>
		private UICommand focusedCommand;
		private bool scrollingUp = false;
		/// <summary>
		/// Number of infrequent items; SelectPrevious uses it to find where the frequent items end.
		/// </summary>
		private int infrequentCount = 0;
		/// <summary>
		/// Chooses the animated reveal in ShowInfrequentItems; the rebar-row layout clears it when
		/// it places a hosted control.
		/// </summary>
		private bool animateExpand;
		/// <summary>
		/// While set, the next function-timer tick reveals the infrequent items; moving the
		/// highlight to another item cancels it.
		/// </summary>
		private bool autoExpandPending = false;
		private int expandDelay = 0;
		/// <summary>
		/// While set, each highlight change restarts the function timer with expandDelay, and the
		/// next tick reveals the infrequent items or marks the expander.
		/// </summary>
		private bool autoRemovePending = false;
		/// <summary>
		/// Horizontal mode: items are painted by DrawHorizontalItem, Up and Down open parent items,
		/// keys get a trailing space when measured, and the a5 grid takes part in hit testing.
		/// </summary>
		internal bool an = false;
		/// <summary>
		/// WndProc passes every message straight to the base class until this is set.
		/// </summary>
		private bool isShown = false;
		/// <summary>
		/// Press position for dragging off the floating-bar handle; OnMouseUp resets it to
		/// Point.Empty, which means no drag is in progress.
		/// </summary>
		private Point dragStart;
		/// <summary>
		/// Combined with canUseThemes, selects the classic system look (DrawClassicItems, smaller
		/// rows, different separators).
		/// </summary>
		private bool systemMenuStyle;
		private bool hasImages;
		internal bool @as = false;
		/// <summary>
		/// Bounds of the owning command-bar button; DrawBorder converts them to client coordinates
		/// to erase the border segment that touches the button.
		/// </summary>
		private Rectangle ownerBounds;
		/// <summary>
		/// Screen rectangle the menu is positioned against; CalculateLocation copies it into
		/// parentBounds.
		/// </summary>
		private Rectangle popupBounds;
		private bool autoExpandInfrequent;
		private bool smallImagesOnly;
		internal int ax;
		private bool isClosed;
		private bool extraState;
		private UICommand[] savedCommands;
		private bool dropAfter;
		/// <summary>
		/// Index of the item at which the reversible drop marker is drawn, or -1 when no marker is
		/// shown.
		/// </summary>
		private int dropIndex;
		/// <summary>
		/// Command selected in the designer; the focus frame is painted around its item.
		/// </summary>
		private UICommand designerCommand = null;
		internal bool a4;
		/// <summary>
		/// Items of hidden command-bar commands laid out as a grid at the top of the menu by the
		/// rebar-row layout; they are painted by their own bars.
		/// </summary>
		internal Janusp a5 = null;
		private UICommandCollection commands;
		private bool dragging = false;
		/// <summary>
		/// Root of all forwarded queries: manager, sizes, form, themes and closing all go through
		/// this reference.
		/// </summary>
		private Janusf owner;
		private Janusb childMenu;
		private bool checkAreaVisible;
		private bool checkColumn;
		/// <summary>
		/// Created lazily at the start of each paint and released at the end, so it is only
		/// non-null while painting.
		/// </summary>
		private Janust theme;
		private ImageList imageList;
		private bool canUseThemes;
		private DropDownAnimation animation;
		private VisualStyle visualStyle;
		/// <summary>
		/// Item shown as pressed because its submenu is open; kept in step with the highlighted
		/// item in b(Janusl).
		/// </summary>
		private Janusl selectedItem;
		private Janusl highlightedItem;
		private Janusg balloonToolTip;
		private ToolTip toolTip;
		private Januso hotButton;

		/// <summary>
		/// Attaches all command events.
		/// </summary>
		private void AttachCommandEvents()
		{
			// Every command's InvalidateCommand is routed to e, which calls y(), so any command
			// change relays out this menu and its children. DetachCommandEvents must run on
			// disposal; otherwise the commands keep calling into a closed menu.
			foreach (UICommand c in commands)
				c.InvalidateCommand += new EventHandler(e);
		}

		/// <summary>
		/// Detaches all command events.
		/// </summary>
		private void DetachCommandEvents()
		{
			// A newly created delegate removes the earlier subscription because delegates to the
			// same method on the same target compare equal.
			foreach (UICommand c in commands)
				c.InvalidateCommand -= new EventHandler(e);
		}

		Point Janusf.a()
		{
			// The Janusf members below forward to the owner, so every menu in a chain reports the
			// values of the command bar or context menu at its root. The members that check for
			// null fall back to Size.Empty, or to true for the bool query, when there is no owner.
			return owner.a();
		}

		void Janusf.a(Point value)
		{
			owner.a(value);
		}

		Size Janusf.b()
		{
			if (owner != null)
				return owner.b();
			return Size.Empty;
		}

		Size Janusf.a()
		{
			if (owner != null)
				return owner.a();
			return Size.Empty;
		}

		bool Janusf.a()
		{
			return owner == null || owner.a();
		}

		Form Janusf.a()
		{
			return owner.a();
		}

		UICommandManager Janusf.a()
		{
			return ag();
		}

		/// <summary>
		/// Gets a reference to the parent control.
		/// </summary>
		Control Janus.Windows.UI.CommandBars.Janusf.a()
		{
			// The hosting control for command-bar operations is the popup itself.
			return this;
		}

		Janusp Janus.Windows.UI.CommandBars.Janusf.a()
		{
			return items;
		}

		UICommand Janus.Windows.UI.CommandBars.Janusf.a()
		{
			return ab();
		}

		void Janus.Windows.UI.CommandBars.Janusf.a(UICommand value)
		{
			b(value);
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Tooltips are released first. Unless the manager's att flag is set, the command this
			// menu was opened from then gets ad().
			aa();
			if (ahe != null && ahe.b != null && ag() != null && !ag().att)
				ahe.b.ad();

			// Removes the Resize and MouseMove handlers that the layout attached to hosted
			// controls, before Controls.Clear detaches those controls.
			foreach (Control m in Controls)
			{
				m.Resize -= new EventHandler(OnControlResize);
				m.MouseMove -= new MouseEventHandler(OnControlMouseMove);
			}

			// Returns keyboard focus to the parent form when a hosted control inside the menu had
			// it, so focus does not stay on a control that is about to be removed.
			if (ContainsFocus && ag() != null && ag().ParentForm != null)
				ag().ParentForm.Focus();

			Controls.Clear();

			if (shadow != null)
			{
				shadow.DestroyHandle();
				shadow = null;
			}

			// Clears the owner's reference back to this menu: a parent menu loses its selected
			// item, an owner whose selected command is this menu's command drops it, and a command
			// bar's floating bar drops its button.
			if (owner is Janusb)
				((Janusb)owner).a((Janusl)null);
			else if (ahe != null && owner.a() == ahe.b)
				owner.a((UICommand)null);
			else if (owner is UICommandBar && am().FloatingBar != null)
				am().FloatingBar.a((Januso)null);

			// Marks the menu closed, unhooks command events and releases the timers so that no
			// tick can reach the disposed control.
			isClosed = true;
			DetachCommandEvents();
			StopExpandTimer();
			StopFunctionTimer();
			StopAnimationTimer();

			// Setting ChildMenu to null disposes the child, which repeats this method one level
			// down, so disposing one menu tears down every menu below it.
			if (ChildMenu != null)
				ChildMenu = null;

			if (disposing && components != null)
				components.Dispose();

			// Update makes the owner's control repaint right away.
			if (owner != null && owner.a() != null)
				owner.a().Update();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns the image of the specified command.
		/// </summary>
		private Image GetImage(UICommand c)
		{
			// Prefers the command's own Image. Otherwise it reads the ImageList, using ImageIndex
			// in small-icon view or when smallImagesOnly is set, and LargeImageIndex otherwise. An
			// out-of-range index such as -1, or a failed read, yields null.
			if (c.Image != null)
				return c.Image;
			else if (ImageList != null)
			{
				if (af() == View.SmallIcons || smallImagesOnly)
				{
					if (c.ImageIndex >= 0 && c.ImageIndex < ImageList.Images.Count)
						try
						{
							return ImageList.Images[c.ImageIndex];
						}
						catch { return null; }
				}
				else
				{
					if (c.LargeImageIndex >= 0 && c.LargeImageIndex < ImageList.Images.Count)
						try
						{
							return ImageList.Images[c.LargeImageIndex];
						}
						catch { return null; }
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the UIFormatStyle for a specified button.
		/// </summary>
		private UIFormatStyle GetButtonFormatStyle(Januso o, UIFormatStyle f)
		{
			// Copies f and overlays one state style: pressed when both l() and m() hold, selected
			// for l() alone, hot for m() alone. With neither, the plain copy is returned. Callers
			// release the result with ab() after drawing.
			UIFormatStyle s = new UIFormatStyle(f);

			if (o.l() && o.m())
				s = s.a(ahw.StateStyles.PressedFormatStyle);
			else if (o.l())
				s = s.a(ahw.StateStyles.SelectedFormatStyle);
			else if (o.m())
				s = s.a(ahw.StateStyles.HotFormatStyle);

			return s;
		}

		/// <summary>
		/// Returns the UIFormatStyle for a specified item.
		/// </summary>
		internal UIFormatStyle a(Janusl o, UIFormatStyle f, bool over, bool focus, bool infrequent, bool checkedState, bool menu)
		{
			// Builds the style in layers on a copy of f: the infrequent overlay first, then the
			// command's own style, then at most one state overlay. The flag passed with each
			// overlay is the menu argument, except for the infrequent overlay, which also gets
			// true outside Standard style.
			UIFormatStyle s = new UIFormatStyle(f);

			bool ok;

			if (infrequent)
			{
				ok = false;
				if (visualStyle != VisualStyle.Standard || menu)
					ok = true;

				s = s.a(ahw.InfrequentItemsFormatStyle, ok);
			}

			if (!o.b.RealStateStyles.FormatStyle.IsEmpty)
				s = s.a(o.b.RealStateStyles.FormatStyle, menu);

			// An item counts as disabled when n() is false. The exception is Standard style
			// without themes: there the disabled overlay is never applied, and DrawItemContent
			// draws disabled text itself.
			bool highlight = o.n() || !canUseThemes && visualStyle == VisualStyle.Standard;

			if (!highlight)
			{
				s = s.a(ahw.StateStyles.DisabledFormatStyle, menu);
				if (!o.b.RealStateStyles.DisabledFormatStyle.IsEmpty)
					s = s.a(o.b.RealStateStyles.DisabledFormatStyle, menu);
			}
			else if (checkedState)
			{
				// Checked items use the pressed style while focused or selected, and the selected
				// style otherwise.
				if (focus || o == selectedItem)
				{
					s = s.a(ahw.StateStyles.PressedFormatStyle, menu);
					if (!o.b.RealStateStyles.PressedFormatStyle.IsEmpty)
						s = s.a(o.b.RealStateStyles.PressedFormatStyle, menu);
				}
				else
				{
					s = s.a(ahw.StateStyles.SelectedFormatStyle, menu);
					if (!o.b.RealStateStyles.SelectedFormatStyle.IsEmpty)
						s = s.a(o.b.RealStateStyles.SelectedFormatStyle, menu);
				}
			}
			else if (!animating)
			{
				// Hot styling is suppressed while the reveal animation runs, so items sliding into
				// view do not flash as hot.
				if (over || focus)
				{
					s = s.a(ahw.StateStyles.HotFormatStyle, menu);
					if (!o.b.RealStateStyles.HotFormatStyle.IsEmpty)
						s = s.a(o.b.RealStateStyles.HotFormatStyle, menu);
				}
			}

			return s;
		}

		/// <summary>
		/// Gets the size of the icon.
		/// </summary>
		internal Size a(View view, UICommand c)
		{
			if (view == View.SmallIcons)
			{
				// For small icons the lookup order is: the owner's non-empty size, the command's
				// Icon, its Image, the ImageList size, and finally 16x16. Every other view takes
				// the owner's large size unconditionally.
				if (!owner.a().IsEmpty)
					return owner.a();
				else if (c.Icon != null)
					return c.Icon.Size;
				else if (c.Image != null)
					return c.Image.Size;
				else if (ImageList != null)
					return ImageList.ImageSize;
				else
					return new Size(16, 16);
			}
			return owner.b();
		}

		/// <summary>
		/// Returns the minimum size of a specific command.
		/// </summary>
		private Size MeasureItem(Graphics pGraphics, string key, UICommand c, StringFormat sf, UIFormatStyle fs, ref int mis)
		{
			// Separator heights are fixed and match the offsets DrawSeparator uses: 8 for the
			// themed system style, 10 for Standard, 3 otherwise.
			if (c.Separator)
			{
				if (canUseThemes && systemMenuStyle)
					return new Size(0, 8);
				else if (visualStyle == VisualStyle.Standard)
					return new Size(0, 10);
				return new Size(0, 3);
			}

			// In horizontal mode a trailing space is added before measuring; the caller's format
			// counts trailing spaces, so the space widens the item.
			if (an && key.Length > 0) key += " ";

			int size = 0;
			// Example: Standard style without themes, 13-pixel font and a 16x16 image gives height
			// 13+2=15. The image raises it to 18, adding 4 makes 22, and the 24 minimum gives 24;
			// the width gains 16+6=22 for the image column.
			if (key.Length > 0)
				size = (int)(pGraphics.MeasureString(key, Font, 0, sf).Width) + 4;

			int height = (int)Font.GetHeight(pGraphics);
			if (!canUseThemes || !systemMenuStyle)
			{
				if (visualStyle == VisualStyle.Standard)
					height += 2;
				else
					height += 7;
			}

			int rightoffset = 8;
			if (visualStyle == VisualStyle.Standard) rightoffset = 6;
			int imgsize = 0;

			// An icon or image reserves its width plus a right gap (6 in Standard, 8 otherwise)
			// and lifts the row to the image height plus 2.
			if (c.Icon != null)
			{
				hasImages = true;
				Size iconsize = a(af(), c);
				imgsize = iconsize.Width + rightoffset;
				size += imgsize;
				if (iconsize.Height + 2 > height)
					height = iconsize.Height + 2;
			}
			else
			{
				Image i = GetImage(c);
				if (i != null)
				{
					Size imagesize = a(af(), c);
					hasImages = true;
					imgsize = imagesize.Width + rightoffset;
					size += imgsize;
					if (imagesize.Height + 2 > height)
						height = imagesize.Height + 2;
				}
				else
					size += mis;
			}

			// Hosted controls add their width plus 4 and may raise the row height; popup and
			// colour-picker commands are not measured this way. Combo controls first take this
			// menu's theme and style and get a(pGraphics), so their size is current when it is
			// read.
			if (c.Control != null && c.CommandType != CommandType.ControlPopup && c.CommandType != CommandType.ColorPickerCommand)
			{
				if (c.Control is Janus.Windows.EditControls.UIComboBase)
				{
					Janus.Windows.EditControls.UIComboBase cb = (Janus.Windows.EditControls.UIComboBase)c.Control;
					cb.UseThemes = canUseThemes;
					cb.VisualStyle = visualStyle;

					cb.a(pGraphics);
				}

				if (c.Control.Height + 2 > height)
					height = c.Control.Height + 2;

				size += c.Control.Width + 4;
			}

			// Raises the shared image-column width for the rows measured after this one.
			if (mis < imgsize)
				mis = imgsize;

			height += 4;
			size += 4;

			// Odd heights are rounded up to the next even number.
			if (height % 2 != 0)
				height++;

			// Minimum heights: the themed system style subtracts 2 and then enforces 20; other
			// system styles enforce 20; everything else enforces 24.
			if (canUseThemes && systemMenuStyle)
			{
				height -= 2;
				if (height < 20)
					height = 20;
			}
			else if (height < 24)
			{
				if (!systemMenuStyle)
					height = 24;
				else if (height < 20)
					height = 20;
			}

			return new Size(size, height);
		}

		/// <summary>
		/// Calculates the maximum height of the menu.
		/// </summary>
		private void CalculateMaxHeight()
		{
			// Vertically placed menus may use the larger of the space below and above
			// parentBounds; side menus may use the whole working-area height. Example: work area
			// 0–1000 with a parent at 700–720 gives 280 below and 700 above, so maxHeight is 700
			// minus the border height.
			Rectangle screen = Screen.GetWorkingArea(parentBounds);

			if (ahf)
			{
				if (screen.Bottom - parentBounds.Bottom < parentBounds.Top - screen.Top)
					maxHeight = parentBounds.Top - screen.Top;
				else
					maxHeight = screen.Bottom - parentBounds.Bottom;

				maxHeight -= borderSize.Height;
				return;
			}

			maxHeight = screen.Height;
			maxHeight -= borderSize.Height;
		}

		/// <summary>
		/// Calculates the value of the menu location property.
		/// </summary>
		private Point CalculateLocation(Size menusize)
		{
			// Save popup location on the parent menu
			parentBounds = popupBounds;

			// Get the screen size
			Rectangle screen = Screen.GetWorkingArea(parentBounds);

			// Calculate the menu position
			Point menupos = parentBounds.Location;

			// A flipped side menu starts one parent width further left, so it ends where the
			// parent begins.
			if (ahs && !ahf)
				menupos.X -= parentBounds.Width;

			// A vertical menu dropped from a horizontal menu aligns its right edge with the
			// parent's right edge, clamped to the work-area left.
			if (an && ahf)
			{
				menupos.X = parentBounds.Right - menusize.Width;
				if (menupos.X < screen.X)
					menupos.X = screen.X;
			}

			if (ahf)
			{
				// ahs is re-evaluated only when not animating, so the reveal animation keeps the
				// side chosen when the menu first opened.
				if (!animating)
				{
					ahs = false;
					// Flips above only when the menu overruns the bottom and there is more room
					// above. Example: work area bottom 1000, parent 900–920, menu 300 high:
					// 900+300+20 > 1000 and 80 < 900, so the menu opens at Y 600.
					if (menupos.Y + menusize.Height + parentBounds.Height > screen.Bottom && screen.Bottom - parentBounds.Bottom < parentBounds.Top - screen.Top)
						ahs = true;
				}

				if (!ahs)
				{
					// Arrange the menu just below the item.
					menupos.Y = parentBounds.Bottom;

					// Save max height
					maxHeight = screen.Bottom - parentBounds.Bottom;

					// Top-level menus (no ahe) move up 3 pixels when below in non-Standard styles
					// and down 3 pixels when above in Standard.
					if (ahe == null && visualStyle != VisualStyle.Standard)
						menupos.Y -= 3;
				}
				else
				{
					// Arrange the menu just above the item.
					menupos.Y = parentBounds.Top - menusize.Height;
					if (ahe == null && visualStyle == VisualStyle.Standard)
						menupos.Y += 3;
					if (menupos.Y < screen.Top)
						menupos.Y = screen.Top;
					// Save max height
					maxHeight = parentBounds.Top - screen.Top;
				}

				// On right overflow, a context-menu popup moves to the left of parentBounds; other
				// popups align with the work-area right edge.
				if (parentBounds.Left + menusize.Width > screen.Right)
				{
					if (owner is UIContextMenu)
						menupos.X = parentBounds.X - menusize.Width;
					else
						menupos.X = screen.Right - menusize.Width;
				}

				// Calculate max height
				maxHeight -= borderSize.Height;
			}
			else
			{
				// Side menus flip left only when the right side overflows and there is more room
				// on the left; the flip is not re-evaluated during animation.
				if (!animating && menupos.X + menusize.Width + parentBounds.Width > screen.Right && screen.Right - parentBounds.Right < parentBounds.X - screen.X)
					ahs = true;

				if (!ahs)
				{
					// The themed system style and children of horizontal menus shift parentBounds
					// 3 pixels toward the parent, so the two menus overlap. The shift persists in
					// the field and DrawBorder uses it later.
					if (canUseThemes && systemMenuStyle)
						parentBounds.X -= 3;
					else if (owner is Janusb)
					{
						Janusb oi = (Janusb)owner;

						if (oi.an)
							parentBounds.X -= 3;
					}
					// Arrange the menu just after the item.
					menupos.X = parentBounds.Right;
				}
				else
				{
					if (canUseThemes && systemMenuStyle)
						parentBounds.X += 3;
					else if (owner is Janusb)
					{
						Janusb oi = (Janusb)owner;
						if (oi.an)
							parentBounds.X += 3;
					}

					// Arrange the menu just before the item.
					menupos.X = parentBounds.Left - menusize.Width;
					if (menupos.X < screen.Left)
						menupos.X = screen.Left;
				}

				// A side menu that overruns the bottom moves up so its bottom meets the work area,
				// and it is then clamped to the top.
				if (parentBounds.Top + menusize.Height > screen.Bottom)
					menupos.Y = screen.Bottom - menusize.Height;

				// Save max height
				maxHeight = screen.Height;

				// Check if exceeding the screen's size
				if (menupos.Y < screen.Top)
					menupos.Y = screen.Top;

				// Calculate max height
				maxHeight -= borderSize.Height;
			}

			return menupos;
		}

		/// <summary>
		/// Overrides the CreateParams property.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				// With no parent window the popup floats over other windows and is not clipped by
				// them. The style and extended style come from the flags named on each line.
				CreateParams p = base.CreateParams;
				p.Parent = IntPtr.Zero;
				p.Style = unchecked((int)2147483648);
				p.Style |= 0x04000000; // WS_CLIPSIBLINGS
				p.Style |= 0x02000000; // WS_CLIPCHILDREN
				p.ExStyle += (int)0x08; // WS_EX_TOPMOST
				p.ExStyle += (int)0x00000080; // WS_EX_TOOLWINDOW
				p.ExStyle += 0x08000000; // WS_EX_NOACTIVATE
				return p;
			}
		}

		/// <summary>
		/// Checks whether the specified point lies on this menu or on one of its parent menus.
		/// </summary>
		private bool IsInside(Janus.Windows.UI.BRARORA.d point)
		{
			Rectangle bounds = Bounds;
			// Before any press on the menu, and while it animates, the hit area extends 13 pixels
			// downward.
			if (!mouseDownOnMenu && animating)
				bounds.Height += 13;

			if (bounds.Contains(point.a, point.b))
				return true;

			// A point on any parent menu also counts as inside, checked recursively up the chain.
			return owner is Janusb && ((Janusb)owner).IsInside(point);
		}

		/// <summary>
		/// Recursively gets a reference to the menu at the specified screen point.
		/// </summary>
		internal Janusb b(Point p)
		{
			// Returns this menu when the screen point is in its client area, otherwise asks the
			// open child recursively. Returns null when no menu from here down the chain contains
			// the point; parents are not searched.
			Rectangle rc = ClientRectangle;
			Point pt = PointToClient(p);

			if (rc.Contains(pt))
				return this;
			else if (ChildMenu != null)
				return ChildMenu.b(p);

			return null;
		}

		/// <summary>
		/// Processes the VK_LEFT key.
		/// </summary>
		private bool ProcessLeftKey()
		{
			// Remove VK_LEFT message.
			Janus.Windows.UI.BRARORA.b m = default(Janus.Windows.UI.BRARORA.b);
			Janus.Windows.UI.BRARORA.GetMessage(ref m, IntPtr.Zero, 0u, 0u);

			// With a hidden-command grid, Left moves backwards through the items. Under a command
			// bar it closes this menu and calls the bar's a(ahe, false, DockHorizontal). Under a
			// parent menu it closes only this level, which disposes this menu, so nothing may
			// touch it afterwards. The key always counts as handled.
			if (a5 != null && a5.Count > 0)
			{
				SelectPrevious();
				return true;
			}
			else if (owner is UICommandBar)
			{
				UICommandBar cmdBar = am();
				cmdBar.ChildMenu = null;
				if (cmdBar.DockHorizontal)
					cmdBar.a(ahe, false, true);
				else
					cmdBar.a(ahe, false, false);
			}
			else if (owner is Janusb)
				((Janusb)owner).ChildMenu = null;

			return true;
		}

		/// <summary>
		/// Expands the highlighted parent command or selects the previous menu item.
		/// </summary>
		private bool ProcessUpKey()
		{
			// In horizontal mode, Up on an enabled highlighted parent opens its submenu with the
			// first item focused instead of moving the highlight.
			if (an && highlightedItem != null && highlightedItem.b.IsParent && highlightedItem.n())
			{
				Janus.Windows.UI.BRARORA.b m = default(Janus.Windows.UI.BRARORA.b);
				Janus.Windows.UI.BRARORA.GetMessage(ref m, IntPtr.Zero, 0u, 0u);

				// Auto-expand the current parent command.
				a(highlightedItem, true);
				return true;
			}

			return SelectPrevious();
		}

		/// <summary>
		/// Selects the previous menu item.
		/// </summary>
		private bool SelectPrevious()
		{
			// Starts one above the highlighted item (g is its index) and wraps from the first item
			// to the last; with nothing highlighted it starts at index 0. Separators are skipped.
			// Returns false for an empty list or when only separators are found.
			int index = 0;
			if (highlightedItem != null)
				index = ((Januso)highlightedItem).g - 1;

			if (items.Count == 0)
				return false;

			if (index < 0)
				index = items.Count - 1;

			// Index of the last frequent item. Example: 10 items with 3 infrequent gives 6;
			// reaching index 8 sets scrollIndex to 7, the first infrequent item.
			int infrequentIndex = items.Count - 1 - infrequentCount;
			for (int i = index; i >= 0; i--)
			{
				Janusl io = (Janusl)items.b(i);

				if (io.b.Separator)
					continue;
				else if (!io.k())
				{
					b((Janusl)null);

					focusIndex = index;
					if (index < scrollIndex)
						ScrollUp();
					else
					{
						scrollingUp = false;
						if (index <= infrequentIndex)
							scrollIndex = index;
						else
							scrollIndex = infrequentIndex + 1;

						y();
					}

					return true;
				}
				else
				{
					b(io);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Selects the next menu item.
		/// </summary>
		private bool SelectNext()
		{
			// Starts one below the highlighted item, or at 0 with nothing highlighted, and wraps
			// to 0 past the end. A trailing separator is not counted.
			int index = 0;
			if (highlightedItem != null)
				index = ((Januso)highlightedItem).g + 1;

			bool infrequent = false;

			int count = items.Count;

			if (count <= 0) return false;

			Janusl last = (Janusl)items.b(count - 1);
			if (last.b.Separator) count--;

			// When an expander exists, count gains one virtual slot past the real items. Example:
			// 5 items ending in a separator give 4, then 5 with the expander, and index 4 triggers
			// the reveal.
			if (expandItem != null)
			{
				count++;
				infrequent = true;
			}

			if (index > count - 1)
				index = 0;

			for (int i = index; i < count; i++)
			{
				if (index == count - 1)
				{
					// Reaching the virtual slot clears the highlight, sets aha, turns on the bar's
					// ShowInfrequentItems and relays out, instead of highlighting an item.
					if (infrequent)
					{
						highlightedItem = null;
						aha = true;

						if (am() != null)
							am().ShowInfrequentItems = true;

						y();
						return true;
					}
				}

				Janusl io = (Janusl)items.b(i);
				if (io.b.Separator)
					continue;

				// Items that are not laid out are scrolled into view rather than highlighted; an
				// item above scrollIndex makes that index the new top.
				if (!io.k())
				{
					b((Janusl)null);
					focusIndex = index;
					if (index < scrollIndex)
					{
						scrollingUp = true;
						scrollIndex = index;
						y();
					}
					else
						ScrollDown();
				}
				else
					b(io);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Expands the highlighted parent command or selects the next menu item.
		/// </summary>
		private bool ProcessDownKey()
		{
			// Mirrors ProcessUpKey: in horizontal mode Down opens an enabled highlighted parent's
			// submenu with focus on its first item.
			if (an && highlightedItem != null && highlightedItem.b.IsParent && highlightedItem.n())
			{
				Janus.Windows.UI.BRARORA.b m = default(Janus.Windows.UI.BRARORA.b);
				Janus.Windows.UI.BRARORA.GetMessage(ref m, IntPtr.Zero, 0u, 0u);

				a(highlightedItem, true);
				return true;
			}

			return SelectNext();
		}

		/// <summary>
		/// Processes the VK_RIGHT key.
		/// </summary>
		private bool ProcessRightKey()
		{
			// Acts only while no child menu is open; with an open child it returns false so the
			// child's own handling applies.
			if (ChildMenu == null)
			{
				// Remove VK_RIGHT message.
				Janus.Windows.UI.BRARORA.b m = default(Janus.Windows.UI.BRARORA.b);
				Janus.Windows.UI.BRARORA.GetMessage(ref m, IntPtr.Zero, 0u, 0u);

				// Order of precedence: step through the hidden-command grid, then open the
				// highlighted enabled parent's submenu, then let a horizontally docked bar close
				// this menu and call a(ahe, true, false). A vertically docked bar returns false.
				if (a5 != null && a5.Count > 0)
				{
					SelectNext();
					return true;
				}
				else if (w() != null && highlightedItem.b.IsParent && highlightedItem.n())
				{
					a(highlightedItem, true);
					return true;
				}
				else
				{
					UICommandBar cmdBar = am();
					if (cmdBar != null)
					{
						if (cmdBar.DockHorizontal)
						{
							cmdBar.ChildMenu = null;
							cmdBar.a(ahe, true, false);
						}
						else
							return false;
					}

					return true;
				}
			}
			else
				return false;
		}

		/// <summary>
		/// Finds the editable command that hosts the specified control.
		/// </summary>
		private UICommand FindEditCommand(Control control, ref bool isEditHandle)
		{
			// Finds the editable command whose control is the given control or contains it as a
			// child window. For Janus.Windows.EditControls.Janusb controls, the handle from a()
			// and its children are matched too; only an exact match on that handle sets
			// isEditHandle. The first match in item order wins, otherwise the result is null.
			foreach (Janusl item in items)
			{
				UICommand command = item.b;
				if (command != null && command.RealIsEditableControl && command.Control != null)
				{
					if (command.Control == control)
						return command;

					if (Janus.Windows.UI.BRARORA.IsChild(command.Control.Handle, control.Handle))
						return command;

					if (command.Control is Janus.Windows.EditControls.Janusb)
					{
						Janus.Windows.EditControls.Janusb edit = (Janus.Windows.EditControls.Janusb)command.Control;
						if (edit.a() == control.Handle)
						{
							isEditHandle = true;
							return command;
						}

						if (Janus.Windows.UI.BRARORA.IsChild(edit.a(), control.Handle))
							return command;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Checks whether the specified handle belongs to one of the parent menus.
		/// </summary>
		private bool IsParentMenuHandle(IntPtr c)
		{
			// Walks the owner chain upwards and stops at the first owner that is not a menu, so
			// only menu handles are compared.
			if (owner is Janusb)
			{
				Janusb p = (Janusb)owner;
				while (p != null)
				{
					if (p.Handle == c)
						return true;
					else if (p.owner is Janusb)
						p = (Janusb)p.owner;
					else
						p = null;
				}
			}

			return false;
		}

		/// <summary>
		/// Executes the menu item that matches the specified mnemonic.
		/// </summary>
		private void ProcessMnemonic(char mnemonic)
		{
			// Both sides are lower-cased, so matching ignores case. It runs only while no child is
			// open, so a key goes to the deepest open menu.
			mnemonic = char.ToLower(mnemonic);

			if (ChildMenu == null)
			{
				for (int i = 0; i < items.Count; i++)
				{
					UICommand c = ((Janusl)items.b(i)).b;

					// Items of a disabled menu never match. The first enabled, visible,
					// non-separator match wins: a parent opens its submenu with focus on the first
					// item, while any other command runs after the expand timer is stopped.
					if (c.IsEnabled && c.RealVisible && Enabled && c.CommandType != CommandType.Separator)
					{
						char key = char.ToLower(c.Mnemonic);
						if (mnemonic == key)
						{
							b(items.a(c));

							if (c.IsParent)
							{
								a(w(), true);
								return;
							}

							StopExpandTimer();
							c.@as();
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the index of the drop position.
		/// </summary>
		internal int ae()
		{
			return dropIndex;
		}

		/// <summary>
		/// Sets the index of the drop position.
		/// </summary>
		internal void c(int value)
		{
			// The marker is drawn with reversible lines, so drawing it twice at the same place
			// erases it. The old marker is therefore redrawn before dropIndex changes and the new
			// one after, and nothing happens when the index is unchanged; -1 means no marker.
			if (dropIndex != value)
			{
				Graphics pGraphics = CreateGraphics();

				if (dropIndex >= 0)
					DrawDropMarker(pGraphics);

				dropIndex = value;

				if (dropIndex >= 0)
					DrawDropMarker(pGraphics);

				pGraphics.Dispose();
				pGraphics = null;
			}
		}

		/// <summary>
		/// Drops a command on the menu.
		/// </summary>
		internal void b(UICommand value, Point pt, UICommandCollection collection, bool clone)
		{
			// Completes a designer drop at screen point pt. The item under the pointer gives the
			// index, and top becomes true when the point lies in that item's lower half.
			Point p = PointToClient(pt);

			Janusl io = GetItemAtY(p.Y);

			int index = -1;
			bool top = false;
			if (io != null)
			{
				if (p.Y > io.agp.Top + io.agp.Height / 2)
					top = true;
				else
					top = false;

				// A separator is never a drop target: the drop is retried at the item just below
				// its bottom or just above its top.
				if (io.b.Separator)
				{
					if (top)
					{
						p = PointToScreen(new Point(io.agp.X, io.agp.Bottom + 1));
						b(value, p, collection, clone);
					}
					else
					{
						p = PointToScreen(new Point(io.agp.X, io.agp.Top - 1));
						b(value, p, collection, clone);
					}

					return;
				}

				index = ((Januso)io).g;
			}
			else if (floatingBarItem != null && floatingBarItem.agp.Contains(p.X, p.Y))
			{
				index = 0;
				top = false;
			}

			UICommand command = value;
			// A cloned command that came from a merge becomes an added command in this menu.
			if (clone)
			{
				command = value.Clone();
				if (value.IsMergedCommand)
					command.amb = CommandMergeType.Add;
			}

			bool same = false;
			// same is computed only when a source collection is given, and tells whether the
			// dragged command already belongs to this menu.
			if (collection != null)
				same = Commands.Contains(value);

			int previousIndex = -1;

			bool contains = false;

			// When a command is moved off its own command bar, the bar's menu is closed at the
			// end.
			if (!clone && am() != null && am().Commands.Contains(value))
				contains = true;

			if (same && !clone)
			{
				Janusl current = items.a(value);
				if (current != null)
				{
					// A move that would not change the order is ignored. Example: the item at
					// index 3 dropped on itself, on the lower half of item 2, or on the upper half
					// of item 4 only clears the marker.
					if (((Januso)current).g == index || (((Januso)current).g - 1 == index && top) || (((Januso)current).g + 1 == index && !top))
					{
						c(-1);
						ChildMenu = null;
						return;
					}
					else
						previousIndex = ((Januso)current).g;
				}
			}

			if (collection != null && !clone)
			{
				// A merged command moved within this menu at a position after the first is
				// reordered with commands.e. Otherwise it is replaced by an added clone, and the
				// original is hidden while the clone keeps the original's ank visibility.
				if (value.IsMergedCommand)
				{
					if (collection == commands && index > 0)
						commands.e(value);
					else
					{
						command = value.Clone();
						command.amb = CommandMergeType.Add;

						InheritableBoolean vis = value.ank;

						value.Visible = InheritableBoolean.False;

						command.ank = vis;

						command.ReplacedCommand = null;
					}
				}

				collection.Remove(value);
			}

			if (index >= 0)
			{
				// Lower-half drops insert after the item.
				if (top) index++;

				// Moving down within the same list subtracts 1, because removing the original
				// shifted later items up. Example: item 1 dropped below item 4 gives index 5, then
				// 4, which is right after the old item 4.
				if (previousIndex >= 0 && previousIndex < index) index--;

				// A command without a base command is copied; a copy that comes from another
				// manager is marked as a merged, added command.
				if (command.BaseCommand == null)
				{
					// Create a new command with the same properties.
					command = new UICommand(value);

					if (value.CommandManager != null && value.CommandManager != ag())
					{
						command.MergeType = CommandMergeType.Add;
						command.IsMergedCommand = true;
					}
				}

				// The new command is inserted, laid out at once with a temporary Graphics, and
				// then selected in the designer.
				Commands.Insert(index, command);
				command.Position = index;

				Graphics pGraphics = CreateGraphics();
				b(pGraphics);
				pGraphics.Dispose();
				pGraphics = null;

				b(command);
			}

			c(-1);
			ChildMenu = null;

			if (contains && am() != null)
				am().ChildMenu = null;
		}

		/// <summary>
		/// Resets the drop position of this menu and its child menus.
		/// </summary>
		internal void al()
		{
			// Clears the drop marker on this menu and, recursively, on every open child.
			c(-1);
			if (ChildMenu != null)
				ChildMenu.al();
		}

		/// <summary>
		/// Shows the drop position while a command is dragged over the menu.
		/// </summary>
		internal void a(UICommand value, Point pt, UICommandCollection collection, bool clone)
		{
			// Called while a command is dragged over the menu. The bar's and the parent's markers
			// are cleared first, so only one menu in the chain shows a marker.
			if (am() != null)
				am().DropIndex = -1;

			if (owner is Janusb)
			{
				Janusb parent = (Janusb)owner;
				parent.c(-1);
			}

			Point p = PointToClient(pt);

			Janusl io = GetItemAtY(p.Y);

			int index = -1;
			bool after = false;
			bool same = false;
			if (collection != null)
				same = Commands.Contains(value);

			if (io != null)
			{
				// The item half under the pointer picks before or after, and separators redirect
				// to their neighbours, exactly as in the drop method.
				if (p.Y > io.agp.Top + io.agp.Height / 2)
					after = true;
				else
					after = false;

				if (io.b.Separator)
				{
					if (after)
					{
						p = PointToScreen(new Point(io.agp.X, io.agp.Bottom + 1));
						a(value, p, collection, clone);
						return;
					}

					p = PointToScreen(new Point(io.agp.X, io.agp.Top - 1));
					a(value, p, collection, clone);
					return;
				}

				index = ((Januso)io).g;
			}
			else if (floatingBarItem != null && floatingBarItem.agp.Contains(p.X, p.Y))
			{
				index = 0;
				after = false;
			}

			// When the side changes, the old marker is erased while dropAfter still has its old
			// value; its position depends on dropAfter, so erasing afterwards would draw in the
			// wrong place.
			if (dropAfter != after)
			{
				if (dropIndex >= 0)
				{
					Graphics pGraphics = CreateGraphics();
					DrawDropMarker(pGraphics);
					dropIndex = -1;
					pGraphics.Dispose();
					pGraphics = null;
				}

				dropAfter = after;
			}

			if (same && !clone)
			{
				Janusl current = items.a(value);
				if (current != null)
				{
					// Positions that would not change the order show no marker, and hovering over
					// the dragged item itself opens no submenu.
					if (((Januso)current).g == index || (((Januso)current).g - 1 == index && after) || (((Januso)current).g + 1 == index && !after))
						index = -1;

					if (current == io)
						io = null;
				}
			}

			c(index);

			// Hovering over a parent opens its submenu so the command can be dropped into a nested
			// menu, unless that parent is the dragged command or shares its base command.
			if (io != null && io.b.IsParent && value != io.b.BaseCommand && value.BaseCommand != io.b.BaseCommand)
			{
				a(io, false);
				return;
			}

			ChildMenu = null;
		}

		/// <summary>
		/// Selects the designer command at the specified screen point.
		/// </summary>
		internal void a(Point pt)
		{
			// Designer selection: the bar's selection is cleared and any child closed, then the
			// command under the point is selected; a submenu opened by that selection is closed
			// again. Separators and empty space select nothing.
			if (am() != null)
				am().SelectedDesignerCommand = null;

			if (ChildMenu != null)
				ChildMenu = null;

			Point p = PointToClient(pt);

			Janusl io = GetItemAtY(p.Y);
			if (io != null && !io.b.Separator)
			{
				b(io.b);

				ChildMenu = null;

				ag().a(Point.Empty, 0);
			}
		}

		/// <summary>
		/// Starts editing the command at the specified screen point.
		/// </summary>
		internal Janusl c(Point pt)
		{
			// Clears the designer selection on the bar, the parent and the child, selects the item
			// under the point, and opens a Janush editor over the item's screen rectangle. Returns
			// the edited item, or null over a separator or empty space.
			if (am() != null)
				am().SelectedDesignerCommand = null;

			if (owner is Janusb)
			{
				Janusb parent = (Janusb)owner;
				parent.b((UICommand)null);
			}

			if (ChildMenu != null)
				childMenu.b((UICommand)null);

			Point p = PointToClient(pt);

			Janusl io = GetItemAtY(p.Y);
			if (io != null && !io.b.Separator)
			{
				b(io.b);

				Rectangle bounds = io.agp;
				bounds.Location = PointToScreen(bounds.Location);

				Janus.Windows.UI.CommandBars.Janush editor = new Janus.Windows.UI.CommandBars.Janush(am().CommandManager, io.b, Commands, bounds);
				editor.b();
				return io;
			}

			return null;
		}

		/// <summary>
		/// Gets the command selected in the designer.
		/// </summary>
		public UICommand ab()
		{
			return designerCommand;
		}

		/// <summary>
		/// Sets the command selected in the designer.
		/// </summary>
		public void b(UICommand value)
		{
			// On a change, the command is stored, this menu becomes the manager's selected
			// designer object, and a parent command opens its submenu unless the menu is disposed;
			// any other command closes the child. The value is also mirrored into the manager's
			// SelectedDesignerCommand.
			if (designerCommand != value)
			{
				designerCommand = value;
				if (designerCommand != null)
				{
					if (am().CommandManager != null)
						am().CommandManager.SelectedDesignerObject = this;

					if (designerCommand.IsParent && !IsDisposed)
						a(v(), false);
					else
						ChildMenu = null;
				}

				ag().SelectedDesignerCommand = value;
				Invalidate();
				return;
			}

			// Selecting the same command again toggles its submenu: an open child closes,
			// otherwise a parent's submenu opens.
			if (designerCommand != null)
			{
				if (childMenu != null)
				{
					ChildMenu = null;
					return;
				}

				if (designerCommand.IsParent)
					a(v(), false);
			}
		}

		/// <summary>
		/// Gets the item of the command selected in the designer.
		/// </summary>
		internal Janusl v()
		{
			if (designerCommand != null)
				return items.a(designerCommand);

			return null;
		}

		public override Cursor Cursor
		{
			get
			{
				// The cursor is worked out from the live mouse position on every query: a move
				// cursor over the floating-bar handle, the item's own cursor, or the base cursor.
				Point p = PointToClient(Cursor.Position);

				if (floatingBarItem != null && floatingBarItem.agp.Contains(p))
					return Cursors.SizeAll;

				Janusl item = GetItemAt(p.X, p.Y);
				if (item != null && item.b != null && item.b.Cursor != null)
					return item.b.Cursor;

				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}

		/// <summary>
		/// Closes the whole chain of menus.
		/// </summary>
		private void CloseMenuChain()
		{
			// Walks up to the root owner and closes from there. The root clearing its menu
			// disposes every level, and a command bar also hides its infrequent items again.
			if (owner is UICommandBar)
			{
				UICommandBar cmdBar = (UICommandBar)owner;
				cmdBar.ChildMenu = null;
				cmdBar.ShowInfrequentItems = false;
				return;
			}

			if (owner is Janusb)
			{
				((Janusb)owner).CloseMenuChain();
				return;
			}

			if (owner is UIContextMenu)
			{
				((UIContextMenu)owner).PopupMenu = null;
				return;
			}

			((UICommandBar)owner).ChildMenu = null;
		}

		private void InitializeComponent()
		{
			components = new Container();
		}

		private void OnControlResize(object sender, EventArgs e)
		{
			// A hosted control that changes size forces the menu to relay out around it.
			y();
		}

		/// <summary>
		/// Arranges the hidden commands of the command bars in the rebar row.
		/// </summary>
		internal int a(Graphics pGraphics, ref int width, int left, int top, StringFormat sf)
		{
			// Lays out the aql items of every bar in the rebar row whose IsFullShown is false (or
			// of this menu's own bar) as a wrapping grid at the top. The items are recorded in a5
			// and inserted at the front of items, and the remaining items move down by the grid
			// height. Returns that height.
			a5 = new Janusp(this);

			ArrayList bars = new ArrayList();
			if (am().RebarRow != null)
				bars = am().RebarRow.h().a(am().RebarRow.d(), false);
			else
				bars.Add(am());

			int rowLeft = left + 1;
			int rowTop = top + 2;
			int rowHeight = 0;
			int totalHeight = 0;
			int maxWidth = width - 2;
			Janusp row = new Janusp(null);
			UIFormatStyle barStyle = null;
			UIFormatStyle itemStyle = null;
			int position = 0;

			foreach (UICommandBar bar in bars)
			{
				if (!bar.IsFullShown)
				{
					barStyle = bar.b9().FormatStyle;
					itemStyle = null;

					for (int i = 0; i < bar.aql.Count; i++)
					{
						Janusl item = bar.aql.a(i);
						item.e(false);
						item.agr = bar;

						itemStyle = barStyle;
						if (!item.b.RealStateStyles.FormatStyle.IsEmpty)
							itemStyle = itemStyle.a(item.b.RealStateStyles.FormatStyle);

						Size size = bar.a(pGraphics, item, rowLeft, rowTop, sf, itemStyle, true);
						// An item wider than the available width raises width to fit and restarts
						// the whole layout, once the items placed so far are taken out of items
						// again; the recursive call rebuilds a5.
						if (size.Width > maxWidth)
						{
							width = size.Width + 2;
							while (position > 0)
								items.RemoveAt(--position);
							return a(pGraphics, ref width, left, top, sf);
						}

						rowLeft += size.Width;
						// Wrapping: with maxWidth 100, an item of 30 at rowLeft 90 reaches 120, so
						// the row is aligned at its height, a new row starts, and i-- retries the
						// same item at the row start.
						if (rowLeft > maxWidth)
						{
							UICommandBar.b(rowHeight, (ICollection)row, TextAlign.Right);
							row.Clear();
							rowTop += rowHeight;
							rowLeft = left + 1;
							totalHeight += rowHeight;
							rowHeight = 0;
							i--;
						}
						else
						{
							if (size.Height > rowHeight)
								rowHeight = size.Height;

							item.a(item.b.IsParent);

							// Hosted controls are centred in their item, enabled according to n(),
							// and given the menu font. Handlers are attached only the first time a
							// control is added, matching the removal in Dispose.
							if (item.b.Control != null && !item.i())
							{
								Control control = item.b.Control;
								int controlX = item.agp.X + (item.agp.Width - control.Width) / 2;
								int controlY = item.agp.Y + (item.agp.Height - control.Height) / 2;
								Rectangle bounds = new Rectangle(controlX, controlY, control.Width, control.Height);

								control.Enabled = item.n();
								control.Font = Font;

								if (!Controls.Contains(control))
								{
									control.Resize += new EventHandler(OnControlResize);
									control.MouseMove += new MouseEventHandler(OnControlMouseMove);
									Controls.Add(control);
								}

								if (control is Janus.Windows.EditControls.UIFontPicker)
									((Janus.Windows.EditControls.UIFontPicker)control).UseFontInFontNames = ag().UseFontInFontNames;

								animateExpand = false;
								control.Bounds = bounds;
							}

							row.c(item);
							// f marks grid items: DrawItems skips them, and the menu's other items
							// are shifted below the grid.
							item.f = true;
							a5.c(item);
							items.a(position, (Januso)item);
							position++;
						}
					}
				}
			}

			totalHeight += rowHeight;
			UICommandBar.b(rowHeight, (ICollection)row, TextAlign.Right);

			// The 5-pixel gap below the grid is added only when the grid is not empty.
			if (totalHeight > 0)
				totalHeight += 5;

			foreach (Janusl item in items)
			{
				if (!item.f)
				{
					item.agp.Y += totalHeight;
					item.agn.Y += totalHeight;
					item.agm.Y += totalHeight;
				}
			}

			return totalHeight;
		}

		private void OnMdiCommandClick(object sender, CommandEventArgs args)
		{
			// Activates the form held in the clicked command's Tag and marks the menu closed.
			if (args.Command.Tag != null && args.Command.Tag is Form)
			{
				Form form = args.Command.Tag as Form;
				form.Activate();
			}

			isClosed = true;
		}

		/// <summary>
		/// Recalculates the layout of the menu.
		/// </summary>
		internal void b(Graphics pGraphics)
		{
			// Uses the same string format as OnPaint, so this explicit layout measures text
			// exactly as the paint pass does.
			StringFormat stringFormat = new StringFormat();
			stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

			a(pGraphics, stringFormat);
			stringFormat.Dispose();
			stringFormat = null;
		}

		public UICommandCollection Commands
		{
			get
			{
				return commands;
			}
		}

		UICommandCollection Janusf.a()
		{
			return Commands;
		}

		UICommandCollection Janus.Windows.UI.CommandBars.Janusf.a()
		{
			return Commands;
		}

		internal bool aj()
		{
			return dragging;
		}

		internal void b(bool value)
		{
			dragging = value;
		}

		public Janusf z()
		{
			return owner;
		}

		public void a(Janusf value)
		{
			owner = value;
		}

		public UICommandBar am()
		{
			// Finds the root command bar through any number of parent menus; returns null when the
			// chain ends at a context menu.
			if (owner is UICommandBar)
				return (UICommandBar)owner;

			if (owner is Janusb)
				return ((Janusb)owner).am();

			return null;
		}

		public UICommandManager ag()
		{
			return owner.a();
		}

		internal View af()
		{
			// View priority: the command bar's popup view, then the context menu's view, otherwise
			// small icons.
			if (am() != null)
				return am().RealPopupView;

			if (owner is UIContextMenu)
				return ((UIContextMenu)owner).RealView;

			return View.SmallIcons;
		}

		public Janusb ChildMenu
		{
			get
			{
				return childMenu;
			}
			set
			{
				// Assigning a new child disposes the previous one, and with it that child's own
				// children. It also clears the drop index and any pending auto-remove and
				// repaints; assigning the current child does nothing.
				if (childMenu != value)
				{
					dropIndex = -1;
					if (childMenu != null)
						childMenu.Dispose();

					childMenu = value;
					autoRemovePending = false;
					Invalidate();
				}
			}
		}

		Janusb Janusf.a()
		{
			return ChildMenu;
		}

		void Janusf.a(Janusb value)
		{
			ChildMenu = value;
		}

		/// <summary>
		/// Gets a value indicating whether the checked button area is visible.
		/// </summary>
		public bool ad()
		{
			return checkAreaVisible;
		}

		/// <summary>
		/// Sets a value indicating whether the checked button area is visible.
		/// </summary>
		public void a(bool value)
		{
			checkAreaVisible = value;
		}

		/// <summary>
		/// Invalidates the menu when a command changes.
		/// </summary>
		internal void e(object sender, EventArgs args)
		{
			y();
		}

		/// <summary>
		/// Returns the item at the specified X and Y coordinate.
		/// </summary>
		private Janusl GetItemAt(int x, int y)
		{
			// Only items that are laid out can be hit. The hidden-command grid is checked only in
			// horizontal mode, after the regular items.
			foreach (Janusl o in items)
				if (o.k() && o.agp.Contains(x, y))
					return o;

			if (an && a5 != null && a5.Count > 0)
			{
				foreach (Janusl o in a5)
					if (o.agp.Contains(x, y))
						return o;
			}

			return null;
		}

		/// <summary>
		/// Returns the item at the specified Y coordinate.
		/// </summary>
		private Janusl GetItemAtY(int y)
		{
			// Tests only the vertical position, using the item's own X, so the drag-and-drop code
			// finds a row wherever the pointer is horizontally.
			foreach (Janusl o in items)
				if (o.k() && o.agp.Contains(o.agp.X, y))
					return o;

			return null;
		}

		/// <summary>
		/// Returns the menu button at the specified point.
		/// </summary>
		private Januso GetButtonAt(int x, int y)
		{
			// Buttons are checked in a fixed order: expander, the two scroll buttons, then the
			// floating-bar handle.
			if (expandItem != null && expandItem.agp.Contains(x, y))
				return expandItem;
			else if (firstScrollItem != null && firstScrollItem.agp.Contains(x, y))
				return firstScrollItem;
			else if (secondScrollItem != null && secondScrollItem.agp.Contains(x, y))
				return secondScrollItem;
			else if (floatingBarItem != null && floatingBarItem.agp.Contains(x, y))
				return floatingBarItem;

			return null;
		}

		internal bool ah()
		{
			return checkColumn;
		}

		internal void d(bool value)
		{
			checkColumn = value;
		}

		protected override void OnResize(EventArgs e)
		{
			// The shadow is 4 pixels larger in each direction than the menu.
			if (shadow != null)
				shadow.a(new Rectangle(menuLocation, new Size(Bounds.Width + 4, Bounds.Height + 4)));

			base.OnResize(e);
		}

		/// <summary>
		/// Forwards the MouseMove event of a hosted control.
		/// </summary>
		private void OnControlMouseMove(object sender, MouseEventArgs e)
		{
			// Mouse moves over hosted controls are converted to menu coordinates and handled as
			// menu moves, so highlighting keeps working over them.
			OnMouseMove(Janus.Windows.UI.Janusf.a((Control)sender, this, e));
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Hiding destroys the shadow. It is recreated only after the menu has been shown, only
			// in themed or non-Standard styles, and only when ThemeSupport.c() holds.
			if (!Visible)
			{
				if (shadow != null)
				{
					shadow.DestroyHandle();
					shadow = null;
				}
			}
			else if (shadow == null && isShown)
			{
				if (canUseThemes || visualStyle != VisualStyle.Standard)
				{
					if (ThemeSupport.c())
					{
						shadow = new Janusv();
						shadow.a(new Rectangle(Location, new Size(Bounds.Width + 4, Bounds.Height + 4)), canUseThemes, visualStyle);
					}
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Moves are ignored when the bar's bd() is false, during animation, and when the
			// manager's att is set.
			if (am() != null && !am().bd())
				return;

			if (animating) return;

			if (am() != null && ag().att) return;

			// A left drag that began on the floating-bar handle starts dragging the bar once the
			// pointer leaves the handle inflated by 10 pixels.
			if (e.Button == MouseButtons.Left && !dragStart.IsEmpty)
			{
				// Start dragging the commandbar.
				if (c(e.X, e.Y))
				{
					b(true);

					// Process the dragging mouse event.
					i();
				}

				return;
			}

			// The owner is given this menu's command through a(), the same call Dispose makes with
			// null.
			if (ahe != null)
				owner.a(ahe.b);

			// A hot button takes precedence and clears both highlight and selection.
			Januso button = GetButtonAt(e.X, e.Y);

			HotButton = button;

			if (button != null)
			{
				b((Janusl)null);
				a((Janusl)null);

				return;
			}

			// Gets the menu item at the specified point.
			Janusl o = GetItemAt(e.X, e.Y);

			// Items that cannot be highlighted behave like empty space. A newly highlighted item
			// starts the 400 ms expand timer unless its submenu is already open.
			if (o != null && !o.b.CanBeHighligted)
				o = null;

			// Exit, if the mouse is already over the menu item.
			if (o != w())
			{
				b(o);

				if (o != null)
				{
					// Check if child menu is open.
					if (ChildMenu == null || ChildMenu.ahe != o)
						StartExpandTimer();
				}
			}
		}

		/// <summary>
		/// Handles the double-click event.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			// Double-clicking an enabled parent runs every enabled, visible child marked as
			// default item, not just the first one.
			Point mp = PointToClient(Cursor.Position);

			Janusl ia = GetItemAt(mp.X, mp.Y);
			if (ia != null && ia.n() && ia.b.IsParent)
			{
				UICommandCollection cs = ia.b.Commands;

				foreach (UICommand c in cs)
				{
					if (c.IsEnabled && c.IsVisible && c.DefaultItem == InheritableBoolean.True)
					{
						StopExpandTimer();

						c.@as();
					}
				}
			}
		}

		/// <summary>
		/// Handles the MouseUp event.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragStart = Point.Empty;

			// Only a left release after a press on the menu runs a command; parents and items that
			// cannot be highlighted are ignored.
			if (e.Button == MouseButtons.Left && mouseDownOnMenu)
			{
				Janusl io = GetItemAt(e.X, e.Y);
				if (io != null && io.b.CanBeHighligted && !io.b.IsParent)
				{
					if (io.b.CommandManager != null)
					{
						// Deactivate the active commandbar.
						if (am() != null)
						{
							am().aqt = true;
							am().CommandManager.ActiveBar = null;
						}
					}
					else if (ahe != null && ahe.b.CommandType == CommandType.MdiList && am() != null)
					{
						// Deactivate the active commandbar.
						am().CommandManager.ActiveBar = null;
					}

					StopExpandTimer();

					// Execute the command the user selected.
					io.b.@as();

					if (am() != null)
						am().aqt = false;
				}
			}
		}

		/// <summary>
		/// Checks whether the specified point is far enough from the floating bar handle to start dragging.
		/// </summary>
		internal bool c(int x, int y)
		{
			// Returns true once the point leaves the handle inflated by 10 pixels per side.
			// Example: a handle at (2,2) sized 40x8 becomes (-8,-8) sized 60x28, so a point at
			// (30,25) is outside and starts the drag.
			Rectangle r = floatingBarItem.agp;
			r.Inflate(10, 10);
			if (!r.Contains(x, y))
				return true;

			return false;
		}

		/// <summary>
		/// Occurs when the mouse is leaving the control.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// The hot button survives leaving the menu while dragging, but the highlight is always
			// cleared unless its hosted control has focus.
			if (HotButton != null && dragging == false)
				HotButton = null;

			b((Janusl)null);
		}

		/// <summary>
		/// Gets a temporary blend brush.
		/// </summary>
		private Brush CreateBlendBrush(Color c1, Color c2, float blend)
		{
			return Janus.Windows.UI.Janusf.a(Janus.Windows.UI.Janusf.a(c2, c1, blend), 255, AlphaMode.Opaque);
		}

		/// <summary>
		/// Paints the list separator.
		/// </summary>
		private void DrawSeparator(Graphics pGraphics, Janusl o)
		{
			if (!canUseThemes || !systemMenuStyle)
			{
				if (visualStyle == VisualStyle.Standard)
				{
					pGraphics.DrawLine(SystemPens.ControlDark, o.agp.X + 13, o.agp.Y + 5, o.agp.Right - 13, o.agp.Y + 5);
					pGraphics.DrawLine(SystemPens.ControlLightLight, o.agp.X + 13, o.agp.Y + 6, o.agp.Right - 13, o.agp.Y + 6);
				}
				else
				{
					Pen p = null;
					if (canUseThemes)
						p = new Pen(theme.bt);
					else
						p = new Pen(Janus.Windows.UI.Janusf.a(SystemColors.ControlDark, SystemColors.Window, .7f));

					pGraphics.DrawLine(p, o.agp.X + o.agm.Width + 8, o.agp.Y + 1, o.agp.Right, o.agp.Y + 1);
					p.Dispose(); p = null;
				}
				return;
			}

			Pen pen = new Pen(Janus.Windows.UI.Janusf.a(SystemColors.ControlDark, SystemColors.Window, .7f));
			pGraphics.DrawLine(pen, o.agp.X + 1, o.agp.Y + 3, o.agp.Right - 2, o.agp.Y + 3);
			pen.Dispose(); pen = null;
		}

		/// <summary>
		/// Paints an item of a horizontal menu.
		/// </summary>
		private void DrawHorizontalItem(Graphics pGraphics, Janusl o, StringFormat sf, UIFormatStyle fs, UIFormatStyle fs2)
		{
			UIFormatStyle bs = null;
			Rectangle r = o.agp;
			// OfficeXP and Office2003 fill the item shrunk by 2 pixels, with the image-area style
			// while a child menu is open. Standard draws a sunken frame when the item is hot or
			// its child is open.
			r.Inflate(-2, -2);

			Brush b = null;
			Color c = Color.Empty;
			if (RealStyle == VisualStyle.OfficeXP)
			{
				if (childMenu != null)
					bs = new UIFormatStyle(ahw.ImageAreaFormatStyle);
				else
					bs = a(o, fs, false, false, o.m(), false, false);

				c = ControlPaint.Dark(bs.BackColor, .4f);
				b = bs.a(r);
			}
			else if (RealStyle == VisualStyle.Office2003)
			{
				if (theme != null)
				{
					c = theme.ax;
					if (childMenu != null)
					{
						Color bc = Janus.Windows.UI.Janusf.a(theme.bk, theme.bl, .8f);
						b = new SolidBrush(bc);
					}
					else
					{
						// The themed Office2003 brush shows the hot state when the item is hot or
						// selected.
						bool et = o == selectedItem || o.m();
						b = theme.a(o.n(), et, et);
					}
				}
				else
				{
					if (childMenu != null)
					{
						bs = new UIFormatStyle(ahw.ImageAreaFormatStyle);
						bs.BackColor = bs.RealBackColorGradient;
						bs.BackgroundGradientMode = BackgroundGradientMode.Solid;
						bs.Blend = -1f;
					}
					else
						bs = a(o, fs, false, o.m(), false, false, false);

					c = ControlPaint.Dark(ahw.StateStyles.FormatStyle.BackColor, .4f);
					b = bs.a(r);
				}
			}
			else
			{
				bs = fs2;

				r.Inflate(2, 2);

				if (o.m() || childMenu != null)
				{
					Color bc = fs2.BackColor;
					Janus.Windows.UI.Janusf.a(pGraphics, bc, ControlPaint.Dark(bc, 0f), r, BorderStyle.SunkenLight3D);
				}
			}

			if (b != null)
			{
				pGraphics.FillRectangle(b, r);
				if (RealStyle == VisualStyle.Office2003 && theme != null)
				{
					b.Dispose();
					b = null;
				}
			}

			// Selected or hot items get an outline in every style except Standard.
			if (o == selectedItem || o.m())
			{
				if (RealStyle != VisualStyle.Standard)
				{
					Pen pen = new Pen(c);
					Janus.Windows.UI.Janusf.a(pGraphics, pen, r);
					pen.Dispose(); pen = null;
				}
			}

			if (visualStyle != VisualStyle.Standard)
				DrawItem(pGraphics, o, sf, fs, fs);
			else
				DrawItem(pGraphics, o, sf, fs2, fs2);

			if (bs != null)
				bs.ab();
		}

		/// <summary>
		/// Paints the background of a menu item.
		/// </summary>
		private void DrawItemBackground(Graphics pGraphics, Janusl o, UIFormatStyle fs, bool imageAreaPainted, UIFormatStyle infrequentStyle)
		{
			// The whole row is painted when the image column was not pre-painted or the item is
			// hot or selected. Otherwise only the area right of the image column is filled, and
			// infrequent items get their own image-cell background.
			if (!imageAreaPainted || o.m() || o.l())
			{
				Rectangle r = o.agp;
				Pen pen;
				// A top-edge line separates groups: dark for infrequent items, light otherwise.
				// The line row is then excluded from the fill.
				if (o.c)
				{
					if (o.b.RealInfrequent)
						pen = SystemPens.ControlDark;
					else
						pen = SystemPens.ControlLightLight;

					pGraphics.DrawLine(pen, r.X, r.Y, r.Right - 1, r.Y);
					r.Y++;
					r.Height--;
				}

				if (visualStyle != VisualStyle.Standard)
					r.Inflate(-1, -1);
				else
				{
					r.Inflate(-1, 0);
					// In Standard style the hot fill starts after the image, or after the check
					// cell for checked items, so it does not cover them.
					if (o.m() || o.l())
					{
						View iview = af();
						if (iview == View.LargeIcons && smallImagesOnly)
							iview = View.SmallIcons;

						Image img = Janus.Windows.UI.Janusf.a(ImageList, o, iview);
						if (img != null)
						{
							r.X += imageAreaBounds.Width - 1;
							r.Width -= imageAreaBounds.Width - 1;
						}
						else if (o.b.IsChecked)
						{
							int checkWidth = 0;
							if (checkColumn)
								checkWidth = o.j.Width;
							else
								checkWidth = o.agm.Width;

							r.X += checkWidth - 1;
							r.Width -= checkWidth - 1;
						}
					}
				}

				Brush b = null;
				Pen border = null;
				bool themed = false;
				if (theme != null)
				{
					border = theme.f();
					b = theme.a(o.n(), false, o == selectedItem || o.m());
					if (b != null)
						pGraphics.FillRectangle(b, r);
					themed = true;
				}
				else
				{
					border = new Pen(fs.a(o.m() || o.l(), false));
					Janus.Windows.UI.Janusf.a(pGraphics, fs, menuBounds, r);
				}

				if (visualStyle != VisualStyle.Standard)
				{
					if (o.m() || o.l())
					{
						if (!animating)
							Janus.Windows.UI.Janusf.a(pGraphics, border, r);
					}
				}

				// The theme's pen belongs to the theme and is disposed only when it was created
				// here.
				if (border != null && theme == null)
				{
					border.Dispose();
					border = null;
				}

				if (themed && b != null)
				{
					b.Dispose();
					b = null;
				}
			}
			else if (theme == null)
			{
				Rectangle r = o.agn;
				r.Width += o.agp.Right - o.agn.Right;
				r.Inflate(-1, -1);
				Janus.Windows.UI.Janusf.a(pGraphics, fs, menuBounds, r);

				if (o.b.RealInfrequent)
				{
					if (imageAreaPainted && visualStyle != VisualStyle.Standard)
						Janus.Windows.UI.Janusf.a(pGraphics, infrequentStyle, menuBounds, o.agm);
				}
			}
			else if (o.b.RealInfrequent)
			{
				if (imageAreaPainted)
				{
					Brush b = theme.a(o.agm);
					if (b != null)
					{
						pGraphics.FillRectangle(b, o.agm);
						b.Dispose();
						b = null;
					}
				}
			}
		}

		/// <summary>
		/// Paints the menu items and buttons.
		/// </summary>
		private void DrawItems(Graphics pGraphics, UIFormatStyle fs, StringFormat sf, Rectangle clip)
		{
			bool imageAreaPainted = false;
			bool disposeBrush = false;
			Brush brush = null;
			UIFormatStyle infrequentStyle = new UIFormatStyle(ahw.InfrequentItemsFormatStyle);
			UIFormatStyle itemStyle;

			// For vertical menus outside Standard style, the image column is painted once for all
			// items before the items are drawn.
			if (!an && imageAreaBounds.Height > 0 && imageAreaBounds.Width > 0 && visualStyle != VisualStyle.Standard)
			{
				if (theme != null)
				{
					brush = theme.b(imageAreaBounds);
					disposeBrush = true;
					if (brush != null)
						pGraphics.FillRectangle(brush, imageAreaBounds);
				}
				else if (visualStyle == VisualStyle.Office2003)
				{
					// Office2003 fills the first 24 pixels with the style's gradient and the rest
					// of a wider column with the gradient colour.
					Rectangle r = imageAreaBounds;
					r.Width = 24;
					brush = ahw.ImageAreaFormatStyle.a(r);
					Janus.Windows.UI.Janusf.a(pGraphics, ahw.ImageAreaFormatStyle, clip, r);

					if (imageAreaBounds.Width > 24)
					{
						Brush gradient = new SolidBrush(ahw.ImageAreaFormatStyle.BackColorGradient);
						if (gradient != null)
						{
							r.X = r.Right;
							r.Width = imageAreaBounds.Right - r.Width;
							pGraphics.FillRectangle(gradient, r);
							gradient.Dispose();
							gradient = null;
						}
					}
				}
				else
				{
					brush = ahw.ImageAreaFormatStyle.a(imageAreaBounds);
					Janus.Windows.UI.Janusf.a(pGraphics, ahw.ImageAreaFormatStyle, clip, imageAreaBounds);
				}

				if (brush != null)
					imageAreaPainted = true;
			}

			// Grid items and items that are not laid out are skipped; infrequent items stay hidden
			// while the reveal animation runs, and only items inside the clip are painted.
			foreach (Janusl o in items)
			{
				if (!o.f && o.k())
				{
					if (!animating || !o.b.RealInfrequent)
					{
						if (!Rectangle.Intersect(clip, o.agp).IsEmpty)
						{
							itemStyle = a(o, fs, o.l(), o.m(), o.b.RealInfrequent, false, false);

							if (an)
								DrawHorizontalItem(pGraphics, o, sf, itemStyle, fs);
							else if (o.b.Separator)
								DrawSeparator(pGraphics, o);
							else
							{
								DrawItemBackground(pGraphics, o, itemStyle, imageAreaPainted, infrequentStyle);
								DrawItem(pGraphics, o, sf, itemStyle, fs);
							}

							// Every style built for an item is released once the item is drawn.
							itemStyle.ab();
						}
					}
				}
			}

			if (floatingBarItem != null)
			{
				if (!Rectangle.Intersect(clip, floatingBarItem.agp).IsEmpty)
				{
					if (theme != null)
						theme.a(pGraphics, floatingBarItem);
					else if (visualStyle == VisualStyle.Standard)
					{
						Rectangle r = floatingBarItem.agp;
						r.Inflate(-1, -1);
						if (floatingBarItem.m() || floatingBarItem.l())
							pGraphics.FillRectangle(SystemBrushes.ActiveCaption, r);
						else
							pGraphics.FillRectangle(SystemBrushes.InactiveCaption, r);
					}
					else
					{
						if (visualStyle == VisualStyle.Office2003 && !floatingBarItem.m() && !floatingBarItem.l())
						{
							itemStyle = new UIFormatStyle(ahw.ImageAreaFormatStyle);
							if (!itemStyle.BackColorGradient.IsEmpty)
							{
								itemStyle.BackColor = Janus.Windows.UI.Janusf.a(SystemColors.Control, SystemColors.Window, .87f);
								itemStyle.BackgroundGradientMode = BackgroundGradientMode.Solid;
							}
						}
						else
							itemStyle = GetButtonFormatStyle(floatingBarItem, ahw.ImageAreaFormatStyle);

						DrawButton(pGraphics, floatingBarItem, itemStyle, false);
						itemStyle.ab();
					}
				}
			}

			if (expandItem != null)
			{
				if (!Rectangle.Intersect(clip, expandItem.agp).IsEmpty)
				{
					// Themed expanders get a state brush, an outline when hot or selected, and the
					// chevron drawn as a round button.
					if (theme != null)
					{
						Rectangle r = expandItem.agp;
						r.Inflate(-1, -1);

						Brush back = theme.a(true, expandItem.l(), expandItem.m());
						if (back != null)
						{
							pGraphics.FillRectangle(back, r);
							back.Dispose();
							back = null;
						}

						if (expandItem.l() || expandItem.m())
							Janus.Windows.UI.Janusf.a(pGraphics, theme.f(), r);

						Image img = Janus.Windows.UI.Janusf.a("ChevronDownXP.bmp");
						r.Inflate(0, -1);
						a(pGraphics, r, false, img);
					}
					else
					{
						itemStyle = GetButtonFormatStyle(expandItem, fs);
						if (visualStyle == VisualStyle.Standard)
							itemStyle = itemStyle.a(ahw.InfrequentItemsFormatStyle);

						DrawButton(pGraphics, expandItem, itemStyle, imageAreaPainted);
						itemStyle.ab();
					}
				}
			}

			if (secondScrollItem != null)
			{
				if (!Rectangle.Intersect(clip, secondScrollItem.agp).IsEmpty)
					DrawButton(pGraphics, secondScrollItem, null, fs.BackColor, Color.Empty, fs.ForeColor, imageAreaPainted);
			}

			if (firstScrollItem != null)
			{
				if (!Rectangle.Intersect(clip, firstScrollItem.agp).IsEmpty)
					DrawButton(pGraphics, firstScrollItem, null, fs.BackColor, Color.Empty, fs.ForeColor, imageAreaPainted);
			}

			if (disposeBrush)
			{
				brush.Dispose();
				brush = null;
			}

			ahw.ImageAreaFormatStyle.ab();
			infrequentStyle.ab();
		}

		/// <summary>
		/// Paints the menu items in the classic system menu style.
		/// </summary>
		private void DrawClassicItems(Graphics pGraphics, UIFormatStyle fs, StringFormat sf, Rectangle clip)
		{
			// Hot or selected rows are filled with the system highlight colour and drawn with the
			// highlight text colour; other rows use the layered item style.
			UIFormatStyle itemStyle = null;
			UIFormatStyle highlightStyle = new UIFormatStyle(fs);
			highlightStyle.ForeColor = SystemColors.HighlightText;
			highlightStyle.BackColor = SystemColors.Highlight;

			foreach (Janusl o in items)
			{
				if (o.k())
				{
					if (!animating || !o.b.RealInfrequent)
					{
						if (!Rectangle.Intersect(clip, o.agp).IsEmpty)
						{
							if (o.b.Separator)
							{
								itemStyle = a(o, fs, false, false, false, false, true);
								DrawSeparator(pGraphics, o);
							}
							else if (o.m() || o.l())
							{
								Rectangle r = o.agp;
								pGraphics.FillRectangle(SystemBrushes.Highlight, r);
								DrawItem(pGraphics, o, sf, highlightStyle, highlightStyle);
							}
							else
							{
								itemStyle = a(o, fs, o.l(), o.m(), o.b.RealInfrequent, o.b.IsChecked, true);
								DrawItem(pGraphics, o, sf, itemStyle, fs);
							}

							if (itemStyle != null)
								itemStyle.ab();
						}
					}
				}
			}

			if (expandItem != null)
			{
				if (!Rectangle.Intersect(clip, expandItem.agp).IsEmpty)
				{
					if (expandItem.m())
						DrawButton(pGraphics, expandItem, highlightStyle, false);
					else
						DrawButton(pGraphics, expandItem, fs, false);
				}
			}

			if (secondScrollItem != null)
			{
				if (!Rectangle.Intersect(clip, secondScrollItem.agp).IsEmpty)
					DrawButton(pGraphics, secondScrollItem, null, fs.BackColor, Color.Empty, fs.ForeColor, false);
			}

			if (firstScrollItem != null)
			{
				if (!Rectangle.Intersect(clip, firstScrollItem.agp).IsEmpty)
					DrawButton(pGraphics, firstScrollItem, null, fs.BackColor, Color.Empty, fs.ForeColor, false);
			}

			if (floatingBarItem != null)
			{
				Rectangle r = floatingBarItem.agp;
				// The grip is widened to 40 pixels around its centre; for example, a 30-pixel
				// handle is inflated by 5 on each side.
				r.Inflate((40 - floatingBarItem.agp.Width) / 2, -1);
				r.Height--;

				if (floatingBarItem.m() || floatingBarItem.l())
					pGraphics.FillRectangle(SystemBrushes.Highlight, floatingBarItem.agp);

				Janust.c(pGraphics, r, false);
			}

			highlightStyle.ab();
		}

		/// <summary>
		/// Paints the frame of the item selected in the designer.
		/// </summary>
		private void DrawDesignerFocus(Graphics pGraphics, Rectangle r)
		{
			// The focus frame spans the menu width inside the borders, whatever the item's own X
			// and width are.
			r.X = menuBounds.Left + borderSize.Width;
			r.Width = menuBounds.Width - borderSize.Width * 2;

			Pen p = new Pen(Color.Black, 2f);
			Janus.Windows.UI.Janusf.a(pGraphics, p, r);
			p.Dispose();
			p = null;
		}

		/// <summary>
		/// Paints the marker that indicates the drop position.
		/// </summary>
		private void DrawDropMarker(Graphics pGraphics)
		{
			int dotTop = 0;

			// If there are no items, the marker appears only at the top of the control
			Janusl pPreviousOne = null;
			// An empty menu shows the marker just below the floating-bar handle.
			if (items.Count == 0)
			{
				if (floatingBarItem != null)
					dotTop += floatingBarItem.agp.Height;
			}
			// If the user is trying to place it beyond the last item
			// Select the last item
			else
			{
				// An index past the end falls back to the last item.
				if (dropIndex >= items.Count)
					pPreviousOne = (Janusl)items.b(items.Count - 1);
				else
					pPreviousOne = (Janusl)items.b(dropIndex);
			}

			if (pPreviousOne != null)
			{
				// After-drops sit at the next item's top. Before a separator, or after the last
				// item, they sit 6 pixels above the item's bottom. Example: dropIndex 2 with
				// dropAfter and a normal item 3 puts the marker at item 3's top.
				if (dropAfter)
				{
					if (dropIndex < items.Count - 1)
					{
						Janusl pCurrent = (Janusl)items.b(dropIndex + 1);

						if (!pCurrent.b.Separator)
							dotTop = pCurrent.agp.Top;
						else
							dotTop = pPreviousOne.agp.Bottom - 6;
					}
					else
						dotTop = pPreviousOne.agp.Bottom - 6;
				}
				else
					dotTop = pPreviousOne.agp.Top;
			}

			// The marker spans the client width: two short end ticks joined by a 2-pixel bar,
			// drawn in screen coordinates as reversible lines.
			int dotLeft = ClientRectangle.Left + 1;
			int dotWidth = ClientRectangle.Width - 3;

			Point pt = PointToScreen(new Point(dotLeft, dotTop));
			dotLeft = pt.X;
			dotTop = pt.Y;

			ControlPaint.DrawReversibleLine(new Point(dotLeft, dotTop), new Point(dotLeft, dotTop + 5), SystemColors.Window);
			ControlPaint.DrawReversibleLine(new Point(dotLeft + 1, dotTop + 1), new Point(dotLeft + 1, dotTop + 4), SystemColors.Window);
			ControlPaint.DrawReversibleLine(new Point(dotLeft + 2, dotTop + 2), new Point(dotLeft + dotWidth, dotTop + 2), SystemColors.Window);
			ControlPaint.DrawReversibleLine(new Point(dotLeft + 2, dotTop + 3), new Point(dotLeft + dotWidth, dotTop + 3), SystemColors.Window);
			ControlPaint.DrawReversibleLine(new Point(dotLeft + dotWidth, dotTop), new Point(dotLeft + dotWidth, dotTop + 5), SystemColors.Window);
			ControlPaint.DrawReversibleLine(new Point(dotLeft + dotWidth - 1, dotTop + 1), new Point(dotLeft + dotWidth - 1, dotTop + 4), SystemColors.Window);
		}

		/// <summary>
		/// Paints the menu.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Reset the drop index.
			dropIndex = -1;

			// The format flags match those used for measuring, so painted text fits the measured
			// widths.
			StringFormat sf = new StringFormat();
			sf.FormatFlags |= StringFormatFlags.NoWrap;
			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;
			sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

			// After layout the highlight is looked up again by command, so the same command stays
			// highlighted.
			if (needsLayout)
			{
				UICommand command = null;

				if (w() != null && w().b != null)
					command = highlightedItem.b;

				a(pe.Graphics, sf);

				if (command != null)
					b(items.a(command));
			}

			UIFormatStyle fs = null;
			// The themed system style uses menu system colours. Other themed menus create the
			// theme for this paint only and release it at the end; unthemed menus use the popup
			// settings' style.
			if (canUseThemes)
			{
				if (systemMenuStyle)
				{
					fs = new UIFormatStyle();
					fs.BackColor = SystemColors.Menu;
					fs.ForeColor = SystemColors.ControlText;
				}
				else
				{
					if (theme == null)
						theme = new Janust("Menu", true);

					fs = new UIFormatStyle(ahw.StateStyles.FormatStyle);
				}
			}
			else
				fs = new UIFormatStyle(ahw.StateStyles.FormatStyle);

			if (theme == null)
				Janus.Windows.UI.Janusf.a(pe.Graphics, fs, pe.ClipRectangle, menuBounds);
			else
				theme.f(pe.Graphics, menuBounds);

			// Check if sidebar is enabled.
			if (!sidebarBounds.IsEmpty)
			{
				// Paint the sidebar.
				UIFormatStyle sfs = new UIFormatStyle(ahw.SidebarFormatStyle);
				Janus.Windows.UI.Janusf.a(pe.Graphics, sfs, menuBounds, sidebarBounds);
				sfs.ab();
			}

			if (!canUseThemes || !systemMenuStyle)
			{
				DrawItems(pe.Graphics, fs, sf, pe.ClipRectangle);
				DrawBorder(pe.Graphics, fs);
			}
			else
			{
				DrawClassicItems(pe.Graphics, fs, sf, pe.ClipRectangle);
				Janus.Windows.UI.Janusf.a(pe.Graphics, SystemPens.ControlDark, menuBounds);
			}

			// Hidden-command grid items are painted by the bars they belong to.
			if (an && a5 != null && a5.Count > 0)
			{
				foreach (Janusl o in a5)
					o.agr.a(pe.Graphics, theme, o, o.agr.b9(), sf, pe.ClipRectangle);
			}

			if (v() != null)
				DrawDesignerFocus(pe.Graphics, v().agp);

			if (theme != null)
			{
				theme.e();
				theme = null;
			}

			fs.ab();
			// The per-paint styles and the theme are released once the paint is done.
			ahw.g();
			sf.Dispose();
			sf = null;
		}

		/// <summary>
		/// Draws the popup border.
		/// </summary>
		private void DrawBorder(Graphics pGraphics, UIFormatStyle fs)
		{
			// An empty fill colour falls back to the system control colour.
			Color c = fs.BackColor;

			if (c.IsEmpty)
				c = SystemColors.Control;

			bool ok = true;

			if (visualStyle != VisualStyle.Standard)
			{
				Pen p = null;

				// With the themed Office2003 style the pen comes from the theme, so it is not
				// disposed here.
				if (theme != null && RealStyle == VisualStyle.Office2003)
				{
					c = theme.bj;
					p = theme.f();

					ok = false;
				}
				else
					p = new Pen(ControlPaint.Dark(c, .4f));

				Janus.Windows.UI.Janusf.a(pGraphics, p, menuBounds);

				if (ok)
				{
					p.Dispose();
					p = null;
				}

				// For menus opened from a command bar, the border segment facing the owner button
				// is redrawn in the fill colour so menu and button appear joined. Which edge gets
				// it depends on ahf and ahs.
				if (owner is UICommandBar)
				{
					if (RealStyle != VisualStyle.Office2003 || !an)
					{
						if (theme != null)
							p = new Pen(c);
						else
							p = new Pen(fs.RealBackColor);

						Point pt = ownerBounds.Location;
						pt = PointToClient(pt);

						if (ahf)
						{
							if (!ahs)
								pGraphics.DrawLine(p, pt.X + 1, menuBounds.Y, pt.X + ownerBounds.Width - 2, menuBounds.Y);
							else
								pGraphics.DrawLine(p, pt.X + 1, menuBounds.Bottom - 1, pt.X + ownerBounds.Width - 2, menuBounds.Bottom - 1);
						}
						else
						{
							if (!ahs)
								pGraphics.DrawLine(p, menuBounds.X, pt.Y + 1, menuBounds.X, pt.Y + ownerBounds.Height - 2);
							else
								pGraphics.DrawLine(p, menuBounds.Right - 1, pt.Y + 1, menuBounds.Right - 1, pt.Y + ownerBounds.Height - 2);
						}

						p.Dispose();
						p = null;
					}
				}
				else if (owner is Janusb && visualStyle == VisualStyle.OfficeXP && ((Janusb)owner).an && !ahe.f)
				{
					p = new Pen(ahw.ImageAreaFormatStyle.RealBackColor);

					Point pt = parentBounds.Location;
					pt = PointToClient(pt);

					if (!ahs)
						pGraphics.DrawLine(p, menuBounds.X, pt.Y + 1, menuBounds.X, pt.Y + parentBounds.Height - 6);
					else
						pGraphics.DrawLine(p, menuBounds.Right - 1, pt.Y + 1, menuBounds.Right - 1, pt.Y + parentBounds.Height - 6);

					p.Dispose();
					p = null;
				}
			}
			else
			{
				// Standard draws a two-level bevel: light outer top and left, darkest outer bottom
				// and right, then lighter and darker inner lines.
				Rectangle r = menuBounds;
				Pen p = new Pen(c);
				pGraphics.DrawLine(p, r.X, r.Y, r.Right - 1, r.Y);
				pGraphics.DrawLine(p, r.X, r.Y, r.X, r.Bottom - 1);
				p.Dispose();
				p = null;

				p = new Pen(ControlPaint.DarkDark(c));
				pGraphics.DrawLine(p, r.Right - 1, r.Y, r.Right - 1, r.Bottom - 1);
				pGraphics.DrawLine(p, r.X, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
				p.Dispose();
				p = null;

				r.Inflate(-1, -1);
				p = new Pen(ControlPaint.LightLight(c));
				pGraphics.DrawLine(p, r.X, r.Y, r.Right - 1, r.Y);
				pGraphics.DrawLine(p, r.X, r.Y, r.X, r.Bottom - 1);
				p.Dispose();
				p = null;
				p = new Pen(ControlPaint.Dark(c, 0f));
				pGraphics.DrawLine(p, r.Right - 1, r.Y, r.Right - 1, r.Bottom - 1);
				pGraphics.DrawLine(p, r.X, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
				p.Dispose();
				p = null;
			}
		}

		/// <summary>
		/// Draws the item.
		/// </summary>
		private void DrawItem(Graphics pGraphics, Janusl o, StringFormat sf, UIFormatStyle fs, UIFormatStyle fs2)
		{
			// Enabled default items are drawn bold; the caller's style object is changed for this
			// draw.
			if (o.b.DefaultItem == InheritableBoolean.True && o.b.IsEnabled)
				fs.FontBold = TriState.True;

			DrawItemContent(pGraphics, o, sf, fs.b(Font), fs.ForeBrush, fs2, fs.BackColor, fs.ForeColor);
		}

		/// <summary>
		/// Draws the background of the check mark.
		/// </summary>
		private void DrawCheckBackground(Graphics pGraphics, Janusl o, Rectangle r, UIFormatStyle fs, Color borderColor)
		{
			UIFormatStyle fs2 = null;

			// Themes draw the check background themselves. Unthemed Office styles build a checked
			// item style and release it afterwards; Standard fills enabled, non-hot items and
			// draws a sunken frame.
			if (visualStyle != VisualStyle.Standard)
			{
				if (theme != null)
				{
					theme.a(pGraphics, r, o);
				}
				else
				{
					if (!canUseThemes || !systemMenuStyle)
						fs2 = a(o, fs, true, o.m(), o.b.RealInfrequent, true, false);

					Janus.Windows.UI.Janusf.a(pGraphics, r, fs2, canUseThemes && systemMenuStyle, o.m(), o.n());
				}
			}
			else
			{
				if (o.n())
				{
					if (!o.m() || o.l())
					{
						Brush b = Janus.Windows.UI.Janusf.a(SystemColors.Control);
						if (b != null)
						{
							pGraphics.FillRectangle(b, r);
							b.Dispose();
							b = null;
						}
					}
				}

				Janus.Windows.UI.Janusf.a(pGraphics, SystemColors.Control, SystemColors.ControlDark, r, BorderStyle.SunkenLight3D);
			}

			if (fs2 != null)
				fs2.ab();
		}

		/// <summary>
		/// Draws the image, text, arrow and check mark of the item.
		/// </summary>
		private void DrawItemContent(Graphics pGraphics, Janusl o, StringFormat sf, Font font, Brush foreBrush, UIFormatStyle fs, Color backColor, Color foreColor)
		{
			Rectangle r = o.agm;
			// The image cell skips the group line at the top when the item has one.
			if (o.c)
			{
				r.Y++;
				r.Height--;
			}

			Size iconSize = Size.Empty;
			bool isChecked = o.b.IsChecked;

			if (backColor.IsEmpty)
				backColor = SystemColors.Control;

			// Images are centred in agm. A checked item without a check column draws the check
			// background under its image and then draws no separate check mark.
			if (o.b.Icon != null)
			{
				iconSize = a(af(), o.b);

				r.X += (r.Width - iconSize.Width) / 2;
				r.Y += (r.Height - iconSize.Height) / 2;
				r.Size = iconSize;

				if (isChecked && !checkColumn)
				{
					DrawCheckBackground(pGraphics, o, r, fs, backColor);
					isChecked = false;
				}

				Janus.Windows.UI.Janusf.a(pGraphics, o.b.Icon, null, -1, null, r, o.n(), o.m() || o.l(), false, backColor, visualStyle, canUseThemes, null);
			}
			else
			{
				View iview = af();
				if (iview == View.LargeIcons && smallImagesOnly)
					iview = View.SmallIcons;
				Image img = Janus.Windows.UI.Janusf.a(ImageList, o, iview);

				int transColor = Janus.Windows.UI.Janusf.b(ImageList, o, iview);

				if (img != null)
				{
					iconSize = a(af(), o.b);

					r.X += (r.Width - iconSize.Width) / 2;
					r.Y += (r.Height - iconSize.Height) / 2;
					r.Size = iconSize;

					if (isChecked && !checkColumn)
					{
						Rectangle aligner = r;
						// Standard style without themes widens the check frame by 2 pixels around
						// the image.
						if (!canUseThemes && visualStyle == VisualStyle.Standard)
						{
							aligner.Inflate(2, 2);
						}

						DrawCheckBackground(pGraphics, o, aligner, fs, backColor);
						isChecked = false;
					}
					else
					{
						if (!canUseThemes)
						{
							if (visualStyle == VisualStyle.Standard)
							{
								if (o.m())
								{
									Rectangle aligner = r;
									aligner.Inflate(2, 2);
									Janus.Windows.UI.Janusf.a(pGraphics, SystemColors.Control, SystemColors.ControlDark, aligner, BorderStyle.RaisedLight3D);
								}
							}
						}
					}

					Janus.Windows.UI.Janusf.a(pGraphics, o.b.Icon, img, transColor, ImageList, r, o.n(), (o.m() || o.l()), false, backColor, visualStyle, canUseThemes, null);
				}
			}

			// In Standard style, disabled items are drawn in grey text when hot or selected, and
			// etched otherwise.
			if (!(o.n()) && visualStyle == VisualStyle.Standard)
			{
				if (o.m() || o.l())
				{
					Brush brush = new SolidBrush(SystemColors.GrayText);
					pGraphics.DrawString(o.ago, font, brush, o.agn, sf);
					// The shortcut text is right-aligned in the same rectangle by switching the
					// format's Alignment and restoring it afterwards, because the format is shared
					// by all items.
					if (o.h() != "")
					{
						sf.Alignment = StringAlignment.Far;
						pGraphics.DrawString(o.h(), font, brush, o.agn, sf);
						sf.Alignment = StringAlignment.Near;
					}
					brush.Dispose();
					brush = null;
				}
				else
				{
					ControlPaint.DrawStringDisabled(pGraphics, o.ago, font, backColor, o.agn, sf);
					if (o.h() != "")
					{
						sf.Alignment = StringAlignment.Far;
						ControlPaint.DrawStringDisabled(pGraphics, o.h(), font, backColor, o.agn, sf);
						sf.Alignment = StringAlignment.Near;
					}
				}
			}
			else
			{
				if (foreBrush != null)
				{
					Rectangle rr = o.agn;
					if (o.c)
					{
						rr.Y++;
						rr.Height--;
					}
					pGraphics.DrawString(o.ago, font, foreBrush, rr, sf);
					if (o.h() != "")
					{
						sf.Alignment = StringAlignment.Far;
						pGraphics.DrawString(o.h(), font, foreBrush, rr, sf);
						sf.Alignment = StringAlignment.Near;
					}
				}
			}

			// Parent items get an arrow in a 17-pixel cell at the right edge (19 pixels in from
			// the edge unless themed system style), drawn in grey or etched when disabled in
			// Standard.
			if (o.b.IsParent)
			{
				if (an)
				{
					if (foreColor == Color.Empty)
					{
						if (!o.n()) foreColor = SystemColors.ControlDark;
						else foreColor = SystemColors.ControlText;
					}

					Rectangle rr;
					if (!canUseThemes || !systemMenuStyle)
						rr = new Rectangle(o.agp.Right - 19, o.agp.Y, 17, o.agp.Height);
					else
						rr = new Rectangle(o.agp.Right - 17, o.agp.Y, 17, o.agp.Height);

					if (!o.n() && visualStyle == VisualStyle.Standard)
					{
						if (o.m() || o.l() || canUseThemes)
						{
							Pen p = new Pen(SystemColors.GrayText);
							Janus.Windows.UI.Janusf.a(pGraphics, 10, rr, 1, p);
							p.Dispose();
							p = null;
						}
						else
							Janus.Windows.UI.Janusf.a(pGraphics, 10, rr, 1, backColor);
					}
					else
					{
						Pen p = new Pen(foreColor);
						Janus.Windows.UI.Janusf.a(pGraphics, 10, rr, 1, p);
						p.Dispose();
						p = null;
					}
				}
				else
				{
					Rectangle rr;
					if (!canUseThemes || !systemMenuStyle)
						rr = new Rectangle(o.agp.Right - 19, o.agp.Y, 17, o.agp.Height);
					else
						rr = new Rectangle(o.agp.Right - 17, o.agp.Y, 17, o.agp.Height);

					if (!o.n() && visualStyle == VisualStyle.Standard)
					{
						if (o.m() || o.l() || canUseThemes)
						{
							Pen p = new Pen(SystemColors.GrayText);
							Janus.Windows.UI.Janusf.b(pGraphics, 17, rr, 1, p);
							p.Dispose();
							p = null;
						}
						else
							Janus.Windows.UI.Janusf.b(pGraphics, 17, rr, 1, backColor);
					}
					else
					{
						Pen p = new Pen(foreColor);
						Janus.Windows.UI.Janusf.b(pGraphics, 17, rr, 1, p);
						p.Dispose();
						p = null;
					}
				}
			}

			// The check mark is 16 pixels, or 20 in Standard without themes. Large-icon view uses
			// the row image height, minus 8 unless it is Standard without themes.
			if (isChecked)
			{
				iconSize = new Size(16, 16);

				if (!canUseThemes && visualStyle == VisualStyle.Standard)
					iconSize = new Size(20, 20);

				if (af() == View.LargeIcons)
				{
					iconSize = new Size(r.Size.Height, r.Size.Height);
					if (canUseThemes || visualStyle != VisualStyle.Standard)
					{
						iconSize.Height -= 8;
						iconSize.Width -= 8;
					}
				}

				if (checkColumn)
					r = o.j;

				// Centred in the image or check cell; for example, a 24x24 cell with a 16x16 mark
				// is offset by 4 on each axis.
				r.X += (r.Width - iconSize.Width) / 2;
				r.Y += (r.Height - iconSize.Height) / 2;

				r.Size = iconSize;

				if (!canUseThemes || !systemMenuStyle)
					DrawCheckBackground(pGraphics, o, r, fs, SystemColors.Control);

				Image img = Janus.Windows.UI.Janusf.a("Check.bmp");

				if (img != null)
					Janus.Windows.UI.Janusf.a(pGraphics, img, r, foreColor);
			}
		}

		/// <summary>
		/// Draws a menu button with the specified format style.
		/// </summary>
		private void DrawButton(Graphics pGraphics, Januso o, UIFormatStyle fs, bool backgroundPainted)
		{
			// A missing fore colour defaults to the control text colour; the outline colour
			// depends on the hot or selected state.
			Brush brush = fs.a(o.agp);
			if (fs.ForeColor.IsEmpty)
				fs.ForeColor = SystemColors.ControlText;

			DrawButton(pGraphics, o, brush, fs.BackColor, fs.a(o.m() || o.l(), false), fs.ForeColor, backgroundPainted);
		}

		/// <summary>
		/// Draws a menu button.
		/// </summary>
		private void DrawButton(Graphics pGraphics, Januso o, Brush b, Color ba, Color shadowColor, Color foreColor, bool backgroundPainted)
		{
			Rectangle c = o.agp;
			if (b != null)
			{
				// Outside Standard the button is filled when the background was not pre-painted;
				// in every style it is filled when hot or selected. Otherwise unthemed Office
				// styles fill only the part right of the image column.
				if ((!backgroundPainted && visualStyle != VisualStyle.Standard) || (o.m() || o.l()))
				{
					c.Inflate(-1, -1);
					pGraphics.FillRectangle(b, c);

					if (visualStyle != VisualStyle.Standard && (o.m() || o.l()) && !animating)
					{
						Pen p = new Pen(shadowColor);
						Janus.Windows.UI.Janusf.a(pGraphics, p, c);
						p.Dispose();
						p = null;
					}
				}
				else if (visualStyle != VisualStyle.Standard && !canUseThemes)
				{
					c.Width -= imageAreaBounds.Width;
					c.X += imageAreaBounds.Width;
					c.Inflate(-1, -1);
					pGraphics.FillRectangle(b, c);
				}
			}

			if (o.ago == "FloatingBar")
			{
				int x = 3, y = c.Y + 1, ii;

				Pen p;
				if (o.m() || o.l())
				{
					p = new Pen(SystemColors.Highlight);
					x = 2; y++;
				}
				else
				{
					Brush br = new SolidBrush(Janus.Windows.UI.Janusf.a(foreColor, ba, 0.2f));
					p = new Pen(br);
					br.Dispose(); br = null;
				}

				ii = c.X + (c.Width - 33) / 2;
				if (ii < 0)
					ii = 0;

				for (int i = 0; i < x; i++)
				{
					pGraphics.DrawLine(p, ii, y, ii + 33, y);
					y += 2;
				}
			}

			Image img = null;
			if (o.ago == "InfrequentItemsBar")
			{
				if (visualStyle == VisualStyle.Standard && (o.m() && o.m()))
				{
					Janus.Windows.UI.Janusf.a(pGraphics, SystemColors.Control, SystemColors.ControlDark, c, BorderStyle.RaisedLight3D);
				}
				img = Janus.Windows.UI.Janusf.a("ChevronDownXP.bmp");
				// Office2003 draws the expander chevron as a round button and returns early.
				if (visualStyle == VisualStyle.Office2003)
				{
					Rectangle r = o.agp;
					r.Inflate(0, -2);
					a(pGraphics, r, o.m(), img);
					return;
				}
			}
			else if (o.ago == "BottomRebar")
				img = Janus.Windows.UI.Janusf.a("DownArrow.bmp");
			else if (o.ago == "TopRebar")
				img = Janus.Windows.UI.Janusf.a("UpArrow.bmp");

			if (img != null)
			{
				c = o.agp;
				Janus.Windows.UI.Janusf.a(pGraphics, img, c, foreColor);
			}
		}

		/// <summary>
		/// Renders a round button with the specified image.
		/// </summary>
		public void a(System.Drawing.Graphics pGraphics, System.Drawing.Rectangle r, bool over, Image img)
		{
			// Draws a circle the size of the reduced height, centred horizontally, filled with a
			// path gradient from white at the top-left toward a colour blended from the image-area
			// or theme colours. The smoothing mode is restored afterwards.
			r.Height--;

			r.X += (r.Width - r.Height) / 2;
			r.Width = r.Height;

			GraphicsPath path = new GraphicsPath();
			r.Inflate(1, 1);
			path.AddEllipse(r);

			SmoothingMode sm = pGraphics.SmoothingMode;

			Color c;
			if (theme == null)
				c = Janus.Windows.UI.Janusf.a(ahw.ImageAreaFormatStyle.RealBackColor, ahw.ImageAreaFormatStyle.RealBackColorGradient, .5f);
			else
				c = Janus.Windows.UI.Janusf.a(theme.bk, theme.bl, .5f);

			PathGradientBrush b = new PathGradientBrush(path);
			b.CenterPoint = new Point(r.X, r.Y);
			b.SurroundColors = new Color[] { c };
			b.CenterColor = Color.White;

			pGraphics.SmoothingMode = SmoothingMode.AntiAlias;

			r.Inflate(-1, -1);

			pGraphics.FillEllipse(b, r);

			Pen p = new Pen(b);
			pGraphics.DrawEllipse(p, r);
			pGraphics.SmoothingMode = sm;
			p.Dispose(); p = null;
			path.Dispose(); path = null;
			b.Dispose(); b = null;

			r.Offset(1, 1);

			// Only if the image is not empty.
			if (img != null)
			{
				// The image is centred in the circle and moved one pixel left.
				Rectangle r2 = new Rectangle(r.Left + (r.Width - img.Width) / 2, r.Top + (r.Height - img.Height) / 2, img.Width, img.Height);
				r2.Offset(-1, 0);
				pGraphics.DrawImage(img, r2, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Starts the expand timer.
		/// </summary>
		private void StartExpandTimer()
		{
			if (expandTimer == null)
			{
				// The timer is created on first use and runs until OnExpandTick or StopExpandTimer
				// disposes it.
				expandTimer = new Timer();
				expandTimer.Interval = 400;
				expandTimer.Tick += new EventHandler(OnExpandTick);
			}

			expandTimer.Start();
		}

		/// <summary>
		/// Starts the function timer.
		/// </summary>
		private void StartFunctionTimer(int value)
		{
			if (functionTimer == null)
			{
				functionTimer = new Timer();
				functionTimer.Tick += new EventHandler(OnFunctionTick);
			}
			else
				functionTimer.Stop();

			functionTimer.Interval = value;
			functionTimer.Start();
		}

		/// <summary>
		/// Stops and releases the expand timer.
		/// </summary>
		private void StopExpandTimer()
		{
			if (expandTimer != null)
			{
				// The timer is disposed, not paused; the next start creates a new one.
				expandTimer.Stop();
				expandTimer.Tick -= new EventHandler(OnExpandTick);
				expandTimer.Dispose();
				expandTimer = null;
			}
		}

		/// <summary>
		/// Stops and releases the animation timer.
		/// </summary>
		private void StopAnimationTimer()
		{
			if (animationTimer != null)
			{
				// Failures while releasing the timer are ignored, so disposing the menu always
				// continues.
				try
				{
					animationTimer.Stop();
					animationTimer.Tick -= new EventHandler(OnAnimationTick);
					animationTimer.Dispose();
					animationTimer = null;
				}
				catch { }
			}
		}

		/// <summary>
		/// Stops and releases the function timer.
		/// </summary>
		private void StopFunctionTimer()
		{
			if (functionTimer != null)
			{
				try
				{
					functionTimer.Stop();
					functionTimer.Tick -= new EventHandler(OnFunctionTick);
					functionTimer.Dispose();
					functionTimer = null;
				}
				catch { }
			}
		}

		/// <summary>
		/// Gets a reference to the ImageList component.
		/// </summary>
		public System.Windows.Forms.ImageList ImageList
		{
			get
			{
				return imageList;
			}
		}

		System.Windows.Forms.ImageList Janusf.a()
		{
			return ImageList;
		}

		public void a(System.Windows.Forms.ImageList value)
		{
			imageList = value;
		}

		public bool CanUseThemes
		{
			get
			{
				return canUseThemes;
			}
		}

		bool Janusf.b()
		{
			return CanUseThemes;
		}

		/// <summary>
		/// Gets the animation style.
		/// </summary>
		public DropDownAnimation RealAnimation
		{
			get
			{
				return animation;
			}
		}

		DropDownAnimation Janusf.a()
		{
			return RealAnimation;
		}

		public VisualStyle RealStyle
		{
			get
			{
				return visualStyle;
			}
		}

		VisualStyle Janusf.a()
		{
			return RealStyle;
		}

		/// <summary>
		/// Gets/sets the selected command.
		/// </summary>
		public UICommand SelectedCommand
		{
			get
			{
				if (x() != null)
					return x().b;

				return null;
			}
			set
			{
				// A command that is not in this menu gives no item, which clears the selection.
				a(items.a(value));
			}
		}

		UICommand Janusf.a()
		{
			return SelectedCommand;
		}

		void Janusf.a(UICommand value)
		{
			SelectedCommand = value;
		}

		/// <summary>
		/// Gets the selected item.
		/// </summary>
		public Janusl x()
		{
			return selectedItem;
		}

		/// <summary>
		/// Sets the selected item.
		/// </summary>
		public void a(Janusl value)
		{
			// Switches the state flag from the old item to the new one and stops the expand timer
			// whenever an item becomes selected.
			if (selectedItem != value)
			{
				if (selectedItem != null)
					selectedItem.f(false);

				selectedItem = value;

				if (selectedItem != null)
				{
					StopExpandTimer();
					selectedItem.f(true);
				}
			}
		}

		/// <summary>
		/// Gets the highlighted item.
		/// </summary>
		internal Janusl w()
		{
			return highlightedItem;
		}

		/// <summary>
		/// Sets the highlighted item.
		/// </summary>
		internal void b(Janusl value)
		{
			// Moving the highlight cancels a pending auto-expand and restarts the auto-remove
			// countdown.
			if (highlightedItem != value)
			{
				// Kill auto-popup timer if user is moving between menu items.
				if (autoExpandPending)
				{
					StopFunctionTimer();
					autoExpandPending = false;
				}

				// Restart auto-remove timer if user is moving between menu items.
				if (autoRemovePending)
				{
					StopFunctionTimer();
					StartFunctionTimer(expandDelay);
				}

				if (highlightedItem != null)
				{
					// A highlighted item whose hosted control has focus keeps the highlight; the
					// call returns after the timers were already adjusted.
					if (highlightedItem.b.Control != null && highlightedItem.b.Control.ContainsFocus)
						return;

					highlightedItem.e(false);

					if (value != null)
						StopExpandTimer();
				}

				highlightedItem = value;
				if (highlightedItem != null)
				{
					// The selection follows the highlight only onto the item whose submenu is
					// open; highlighting any other item clears the selection.
					if (highlightedItem != x())
					{
						if (ChildMenu != null && childMenu.ahe == highlightedItem)
							a(highlightedItem);
						else
							a((Janusl)null);
					}

					if (highlightedItem.b != null)
						highlightedItem.b.w();

					highlightedItem.e(true);
				}
			}
		}

		internal void aa()
		{
			// Releases the tooltip objects that ac creates; HotButton and Dispose call it.
			if (balloonToolTip != null)
			{
				balloonToolTip.r();
				balloonToolTip = null;
			}

			if (toolTip != null)
			{
				toolTip.Dispose();
				toolTip = null;
			}
		}

		internal void ac()
		{
			// Shows the manager's built-in expand tooltip text when the bar shows tooltips: a
			// balloon when ThemeSupport.b() holds, otherwise a standard ToolTip.
			if (am() == null)
				return;

			if (am().RealShowToolTips)
			{
				string tooltip = ag().BuiltInTexts[CommandsBuiltInText.ExpandToolTipText];

				if (ThemeSupport.b())
				{
					if (balloonToolTip == null)
					{
						balloonToolTip = new Janusg();
						balloonToolTip.a(tooltip, this);
					}
					else
						balloonToolTip.a(tooltip);
				}
				else
				{
					if (toolTip == null)
					{
						toolTip = new ToolTip();
						toolTip.ShowAlways = true;
					}

					toolTip.SetToolTip(this, tooltip);
				}
			}
		}

		private Januso HotButton
		{
			get
			{
				return hotButton;
			}
			set
			{
				// Leaving a button cancels its timer and tooltips. Entering the floating-bar
				// handle only marks it hot. Scroll buttons repeat every 100 ms while hot, because
				// the function timer keeps ticking. The expander waits 750 ms, or starts no timer
				// at all when expandDelay is 0 or less.
				if (hotButton != value)
				{
					if (hotButton != null)
					{
						hotButton.e(false);

						// Kill auto-popup timer if user is moving between menu items.
						StopFunctionTimer();

						aa();
					}

					hotButton = value;
					if (hotButton != null)
					{
						autoRemovePending = false;

						if (hotButton.ago != "FloatingBar")
						{
							int delay = 100;
							if (hotButton == expandItem)
							{
								ac();
								delay = 750;
								hotButton.e(true);

								if (expandDelay <= 0)
									delay = 0;
							}

							if (delay > 0)
								StartFunctionTimer(delay);
						}
						else
							hotButton.e(true);
					}
				}
			}
		}

		protected override void WndProc(ref Message m)
		{
			// Until the menu is shown, every message goes to the base class.
			if (!isShown)
			{
				base.WndProc(ref m);
				return;
			}

			switch (m.Msg)
			{
				case 0x1c: // WM_ACTIVATEAPP
					if (agz == false)
						CloseMenuChain();

					break;
				case 0x21: // WM_MOUSEACTIVATE
					// The message is answered here and not passed to the base class.
					m.Result = (IntPtr)3;
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		private void OnAnimationTick(object sender, EventArgs e)
		{
			// The first tick switches from 25 ms to 5 ms with a step of 4, then the step triples:
			// offsets go 1, 5, 17, 53, 161, and the menu relays out each time.
			if (animationTimer.Interval == 25)
			{
				animationIncrement = 4;
				animationTimer.Interval = 5;
			}
			else
				animationIncrement *= 3;

			animationOffset += animationIncrement;
			y();
		}

		private void OnFunctionTick(object sender, EventArgs e)
		{
			// A hot button decides the action: reveal the infrequent items or scroll. With no hot
			// button, a pending auto-expand reveals, and a pending auto-remove reveals or marks
			// the expander, then clears itself.
			if (hotButton != null)
			{
				if (hotButton.ago == "InfrequentItemsBar")
					ShowInfrequentItems();
				else if (hotButton.ago == "BottomRebar")
					ScrollDown();
				else if (hotButton.ago == "TopRebar")
					ScrollUp();
			}
			else
			{
				if (autoExpandPending)
					ShowInfrequentItems();
				else if (autoRemovePending)
				{
					if (autoExpandInfrequent)
						ShowInfrequentItems();
					else if (expandItem != null)
						expandItem.e(true);

					autoRemovePending = false;
				}
			}
		}

		private void OnExpandTick(object sender, EventArgs e)
		{
			// One-shot timer: it is disposed first, then the highlighted parent opens its submenu;
			// any other item closes the open child.
			StopExpandTimer();

			if (highlightedItem != null && highlightedItem.b.IsParent)
			{
				// Show the child menu.
				a(highlightedItem, false);
			}
			else
				ChildMenu = null;
		}

		/// <summary>
		/// Opens the child menu of the specified item.
		/// </summary>
		internal void a(Janusl item, bool focusFirst)
		{
			// Opens a child unless the open child already belongs to the same command. The child
			// gets merged settings, opens to the side (ahf false) and is placed at the item's
			// top-left in screen coordinates. Assigning ChildMenu disposes the previous child.
			if (ChildMenu == null || ChildMenu.ahe.b != item.b)
			{
				UIPopupSettings s = ahw.a(item.b.RealPopupSettings, null);

				// Display the child menu.
				Janusb cm = new Janusb(item.b.Commands, item, this, s, isShown);
				cm.ahf = false;
				cm.ahs = false;
				ChildMenu = cm;
				cm.aha = focusFirst;
				// Arrange the menu next to the item.
				cm.d(PointToScreen(item.agp.Location));
			}
		}

		// Shows the child menu that contains the specified command.
		internal void a(UICommand command, Point pt)
		{
			// Shows this menu at pt and opens the path to command. A direct item opens its submenu
			// with focus; otherwise the first item whose subtree holds the key opens a child,
			// which repeats this search one level down.
			isShown = false;

			d(pt);

			Janusl io = items.a(command);
			if (io != null)
			{
				isShown = true;
				a(io, true);
				return;
			}

			foreach (Janusl o in items)
			{
				if (o.b.Separator == false && a(command.Key, o.b))
				{
					io = o;
					break;
				}
			}

			if (io != null)
			{
				UIPopupSettings s = ahw.a(io.b.RealPopupSettings, null);

				// Display the child menu.
				Janusb cm = new Janusb(io.b.Commands, io, this, s, isShown);
				cm.ahf = false;
				ChildMenu = cm;
				cm.aha = true;
				// Arrange the menu next to the item.
				cm.a(command, PointToScreen(io.agp.Location));
			}
		}

		// Checks whether the command contains a child command with the specified key.
		internal bool a(string key, UICommand command)
		{
			// Depth-first search of the whole subtree, comparing keys case-insensitively with the
			// invariant culture.
			foreach (UICommand c in command.Commands)
			{
				if (string.Compare(key, c.Key, true, CultureInfo.InvariantCulture) == 0)
				{
					return true;
				}
				else if (a(key, c))
					return true;
			}

			return false;
		}

		// Scrolls the menu list down.
		private void ScrollDown()
		{
			// canScrollDown is the only bound here; each step relays out the menu and its
			// children.
			if (canScrollDown)
			{
				scrollingUp = false;
				scrollIndex++;
				y();
			}
		}

		// Scrolls the menu list up.
		private void ScrollUp()
		{
			if (scrollIndex > 0)
			{
				scrollingUp = true;
				scrollIndex--;
				y();
			}
		}

		// Turns on the display of the infrequent items.
		private void ShowInfrequentItems()
		{
			// Runs only while the bar hides the infrequent items, and any open child closes first.
			// The animated path starts the 25 ms timer at offset 1. The immediate path sets offset
			// -1 and lets go of a highlighted item whose hosted control has focus, without
			// unhighlighting it.
			if (am() != null && !am().ShowInfrequentItems)
			{
				if (ChildMenu != null)
					ChildMenu = null;

				if (animateExpand)
				{
					// Smooth transition.
					animating = true;
					animationTimer = new Timer();
					animationTimer.Interval = 25;
					animationTimer.Tick += new EventHandler(OnAnimationTick);
					if (am() != null)
						am().ShowInfrequentItems = true;
					animationOffset = 1;
					animationTimer.Enabled = true;
					y();
				}
				else
				{
					if (highlightedItem != null && highlightedItem.b.Control != null && highlightedItem.b.Control.ContainsFocus)
					{
						focusedCommand = highlightedItem.b;
						highlightedItem = null;
					}

					if (am() != null)
						am().ShowInfrequentItems = true;
					animationOffset = -1;
					y();
				}
			}
		}

		// Invalidates the control.
		internal void y()
		{
			// Recurses into the child menus, so each open menu below this one also relays out on
			// its next paint.
			needsLayout = true;
			Invalidate(true);

			if (ChildMenu != null)
				ChildMenu.y();
		}
	}
}
