/*
 * Arranges the panels of the group vp as a stack of clickable buttons, showing one current panel,
 * the one x() returns, at panelBounds and hiding closed ones. Buttons are Janusm objects whose
 * kind string from h() picks how they are drawn and handled: plain panel buttons (empty kind),
 * Resize, Grab, Chevron, MoreItems and Semi. The mouse down, move and up handlers drive the
 * pressed and hot buttons through setters that move a flag from the old button to the new one.
 * Releasing over a pressed panel button passes its panel to j(). The resize drag and the chevron
 * menu both change vp.VisibleOutlookButtons, and the menu also toggles panels' Closed flags.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.UI.Dock
{
	internal partial class Januse : Janusd, Janus.Windows.UI.Dock.Internal.Janusp
	{
		/// <summary>
		/// When true, the Janusp.a callback skips repainting button rectangles.
		/// </summary>
		private bool suspendInvalidate;
		/// <summary>
		/// The pressed, hot and selected buttons change only through their Set methods, which clear
		/// the flag on the old button before setting it on the new one.
		/// </summary>
		private Internal.Janusm pressedButton = null;
		private Internal.Janusm hotButton;
		private Internal.Janusm selectedButton;
		/// <summary>
		/// Buttons in drawing order; hit tests walk it backwards, so the last-added button wins
		/// where rectangles overlap.
		/// </summary>
		private ArrayList buttons;
		/// <summary>
		/// Compared by reference in the move handler and the cursor lookup to tell a resize drag
		/// apart from the other kinds.
		/// </summary>
		private Internal.Janusm resizeButton;
		/// <summary>
		/// Every panel in vp.Panels receives this rectangle in b().
		/// </summary>
		private Rectangle panelBounds;
		private ArrayList extraItems;
		/// <summary>
		/// Height of one button row; used for the minimum size, the resize dead zone and for
		/// turning drag distance into a button count.
		/// </summary>
		private int buttonHeight;

		internal Januse(UIPanelGroup parent)
			: base(parent)
		{
			buttons = new ArrayList();
			extraItems = new ArrayList();
		}

		internal override void b()
		{
			// Keeps x() usable: if it is null, closed or in another group, the first entry of t()
			// is passed to j().
			if (t().Count > 0)
			{
				if (x() == null || x().Closed || x().ParentGroup != vp)
				{
					j(((UIPanelBase)t()[0]));
				}
			}
			else if ((x() != null) && vp.ContainsPanel(x()))
			{
				// With t() empty, a current panel still held by vp is only made visible; with no
				// current panel at all, the first of vp.Panels is passed to j().
				x().Visible = true;
			}
			else if ((x() == null) && vp.Panels.Count > 0)
			{
				j(vp.Panels[0]);
			}
			// With no current panel, b() returns here and the panels keep their old bounds.
			if (x() != null)
			{
				x().BringToFront();
			}
			else
			{
				if (buttons != null)
				{
					buttons = new ArrayList();
				}
				return;
			}
			o();
			// Every panel gets the same bounds; closed ones are hidden, except the current one,
			// which stays visible.
			foreach (UIPanelBase panel in vp.Panels)
			{
				panel.Bounds = panelBounds;
				if (panel.Closed && panel != x())
				{
					panel.Visible = false;
				}
			}
		}

		/// <summary>
		/// Repaints only the given button's rectangle, skipped while suspendInvalidate is set or
		/// when vp is null.
		/// </summary>
		void Janus.Windows.UI.Dock.Internal.Janusp.a(Janus.Windows.UI.Dock.Internal.Janusm button)
		{
			if (!suspendInvalidate && vp != null)
			{
				vp.Invalidate(button.i());
			}
		}

		private Internal.Janusm GetPressedButton()
		{
			return pressedButton;
		}
		private void SetPressedButton(Internal.Janusm value)
		{
			if (pressedButton != value)
			{
				if (pressedButton != null)
				{
					pressedButton.c(false);
				}
				pressedButton = value;
				if (pressedButton != null)
				{
					pressedButton.c(true);
				}
			}
		}
		private Internal.Janusm GetHotButton()
		{
			return hotButton;
		}
		/// <summary>
		/// Besides moving the hot flag, passes text to vp's a(): the panel's Text when the new hot
		/// button is of kind Semi, and the empty str otherwise, including when the hot button
		/// becomes null.
		/// </summary>
		private void SetHotButton(Internal.Janusm value)
		{
			if (hotButton != value)
			{
				if (hotButton != null)
				{
					hotButton.b(false);
				}
				hotButton = value;
				string str = "";
				if (hotButton != null)
				{
					hotButton.b(true);
					if (hotButton.h() == "Semi")
					{
						str = hotButton.g().Text;
					}
				}
				((UIPanelBase)vp).a(str);
			}
		}
		private Internal.Janusm GetSelectedButton()
		{
			return selectedButton;
		}
		private void SetSelectedButton(Internal.Janusm value)
		{
			if (selectedButton != value)
			{
				if (selectedButton != null)
				{
					selectedButton.a(false);
				}
				selectedButton = value;
				if (selectedButton != null)
				{
					selectedButton.a(true);
				}
			}
		}
		/// <summary>
		/// Matches only buttons whose kind string is empty, so a Semi or Grab button for the same
		/// panel is never returned.
		/// </summary>
		private Internal.Janusm FindPanelButton(UIPanelBase panel)
		{
			foreach (Internal.Janusm button in buttons)
			{
				if ((button.g() == panel) && (button.h().Length == 0))
				{
					return button;
				}
			}
			return null;
		}

		internal override bool l()
		{
			return true;
		}
		/// <summary>
		/// A value of -1 in VisibleOutlookButtons means all buttons show; with 5 panels, -1 and 7
		/// both give 5.
		/// </summary>
		private int GetVisibleButtonCount()
		{
			if ((vp.VisibleOutlookButtons == -1) || (vp.VisibleOutlookButtons > t().Count))
			{
				return t().Count;
			}
			return vp.VisibleOutlookButtons;
		}
		/// <summary>
		/// A count that reaches the panel count is stored as -1, e.g. 5 of 5 becomes -1, so showing
		/// all buttons has a single encoding.
		/// </summary>
		private void SetVisibleButtonCount(int value)
		{
			if (value >= t().Count)
			{
				value = -1;
			}
			if (vp.VisibleOutlookButtons != value)
			{
				vp.VisibleOutlookButtons = value;
			}
		}

		/// <summary>
		/// Font height is raised to at least 24 and then padded by 8: a 16-pixel font gives 32, a
		/// 30-pixel font gives 38.
		/// </summary>
		private int CalculateButtonHeight()
		{
			Font font = GetButtonFont();
			int height = (int)font.GetHeight();
			int minimumHeight = 24;
			if (height < minimumHeight)
			{
				height = minimumHeight;
			}
			height += 8;
			return height;
		}

		private Font GetButtonFont()
		{
			return vp.Font;
		}

		internal override void a(System.Windows.Forms.PaintEventArgs args)
		{
			if (buttons != null)
			{
				Janusa renderer = vp.PanelManager.au();
				foreach (Internal.Janusm button in buttons)
				{
					DrawButton(args.Graphics, renderer, button);
				}
			}
		}

		/// <summary>
		/// The kind string picks the renderer call; any unmatched kind, including the empty kind of
		/// plain panel buttons, falls through to the full call after the switch.
		/// </summary>
		private void DrawButton(Graphics graphics, Janusa renderer, Internal.Janusm button)
		{
			UIFormatStyle style = null;
			switch (button.h())
			{
				case "Resize":
					renderer.f(graphics, vp, button.i());
					return;

				case "MoreItems":
					style = GetButtonFormatStyle(button);
					renderer.a(graphics, button.g(), button.i(), ButtonState.Normal, style);
					renderer.a(graphics, vp, button.i(), ButtonState.Normal);
					return;

				case "Grab":
					renderer.b(graphics, button.i());
					return;

				case "Chevron":
					style = GetButtonFormatStyle(button);
					renderer.b(graphics, null, button.i(), button.a(), style);
					renderer.a(graphics, button.i(), button.a(), style);
					return;

				case "Semi":
					style = GetButtonFormatStyle(button);
					renderer.a(graphics, button.g(), button.i(), button.a(), button.d(), style);
					return;
			}
			style = GetButtonFormatStyle(button);
			renderer.a(graphics, button.g(), button.i(), button.a(), button.d(), button.c(), style, button.g().a(style));
		}
		/// <summary>
		/// Buttons without a panel take their style from the panel manager, keyed by the button's
		/// a() value.
		/// </summary>
		private UIFormatStyle GetButtonFormatStyle(Internal.Janusm button)
		{
			if (button.g() == null)
			{
				return vp.PanelManager.a(button.a());
			}
			return button.g().a(button.a());
		}

		/// <summary>
		/// Width is the widest panel minimum; height is the current panel's minimum plus button
		/// rows plus 7. With 4 panels, 32-pixel rows and a minimum of 100 this gives 235, or 139
		/// when rows are resizable and only one row is reserved.
		/// </summary>
		internal override Size a()
		{
			int width = -1;
			int height = -1;
			foreach (UIPanelBase panel in t())
			{
				Size size = panel.GetMinimumSize();
				if (width < size.Width)
				{
					width = size.Width;
				}
			}
			if (x() != null)
			{
				height = x().GetMinimumSize().Height;
			}
			if (!vp.AllowOutlookButtonsResize)
			{
				height += (buttonHeight * t().Count) + 7;
			}
			else
			{
				height += buttonHeight + 7;
			}
			return new Size(width, height);
		}
		/// <summary>
		/// Takes the smallest maximum over t(). Because 0 doubles as unset, a panel reporting 0 is
		/// replaced by the next panel's value, and an empty t() yields 0 by 0.
		/// </summary>
		internal override Size c()
		{
			int width = 0;
			int height = 0;
			foreach (UIPanelBase panel in t())
			{
				Size size = panel.GetMaximumSize();
				if ((height > size.Height) || (height == 0))
				{
					height = size.Height;
				}
				if ((width > size.Width) || (width == 0))
				{
					width = size.Width;
				}
			}
			return new Size(width, height);
		}

		/// <summary>
		/// Refreshes the current panel and brings it forward; when there is none, it picks the
		/// first entry of t(). vp is then refreshed before the base handling runs.
		/// </summary>
		internal override void d()
		{
			if (x() != null)
			{
				x().aa();
				x().BringToFront();
			}
			else if (t().Count > 0)
			{
				if ((x() == null) || x().Closed)
				{
					j(((UIPanelBase)t()[0]));
				}
			}
			vp.aa();
			vp.Update();
			base.d();
		}

		internal override bool e()
		{
			return true;
		}
		/// <summary>
		/// A floating group closes as a whole and reports the request as handled; a docked group
		/// returns false.
		/// </summary>
		internal override bool a(UIPanelBase panel)
		{
			if (vp.IsFloating)
			{
				vp.Closed = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// When the group and the panel share the same AutoHide value, the group's flag flips;
		/// otherwise the panel's flag flips, which brings it back in line with the group.
		/// </summary>
		internal override bool b(UIPanelBase panel)
		{
			if (vp.AutoHide == panel.AutoHide)
			{
				vp.AutoHide = !vp.AutoHide;
			}
			else
			{
				panel.AutoHide = !panel.AutoHide;
			}
			if (vp.PanelManager != null)
			{
				vp.PanelManager.av();
			}
			vp.SelectedPanel = panel;
			vp.aa();
			// Only a panel that is not auto-hidden is activated.
			if (!panel.AutoHide)
			{
				panel.Activate();
			}
			return true;
		}

		internal override Janus.Windows.UI.Dock.Internal.Janusd a(UIPanelBase panel, System.Drawing.Point point)
		{
			return base.a(panel, point);
		}

		/// <summary>
		/// Panels that are not auto-hidden get the combined Janusg.b, c and d flags; auto-hidden
		/// panels defer to the base class.
		/// </summary>
		internal override Janusg d(UIPanelBase panel)
		{
			if (!panel.IsAutoHide)
			{
				return Janusg.b | Janusg.c | Janusg.d;
			}
			return base.d(panel);
		}
		private Internal.Janusm HitTest(int pointX, int pointY)
		{
			return HitTest(pointX, pointY, true);
		}
		/// <summary>
		/// Walks from last to first, so the topmost button wins; with visibleOnly set, buttons
		/// whose bbo is false are skipped.
		/// </summary>
		private Internal.Janusm HitTest(int pointX, int pointY, bool visibleOnly)
		{
			if (buttons != null)
			{
				for (int index = buttons.Count - 1; index >= 0; index--)
				{
					Internal.Janusm button = (Internal.Janusm)buttons[index];
					if ((!visibleOnly || button.bbo) && button.i().Contains(pointX, pointY))
					{
						return button;
					}
				}
			}
			return null;
		}

		internal override bool a(System.Windows.Forms.MouseEventArgs args)
		{
			if (args.Button == System.Windows.Forms.MouseButtons.Left)
			{
				SetHotButton(null);
				// This hit test also includes buttons whose bbo is false.
				Internal.Janusm button = HitTest(args.X, args.Y, false);
				// A chevron opens its menu instead of becoming pressed, and the handler then
				// returns false rather than true.
				if ((button != null) && (button.h() == "Chevron"))
				{
					ShowChevronMenu(button);
					return false;
				}
				// MoreItems buttons and empty space never become pressed.
				if ((button == null) || (button.h() == "MoreItems"))
				{
					SetPressedButton(null);
				}
				else
				{
					SetPressedButton(button);
				}
			}
			return true;
		}
		/// <summary>
		/// Builds a fresh command manager and context menu on each call; any command whose built-in
		/// text is empty is left out.
		/// </summary>
		private void ShowChevronMenu(Internal.Janusm chevron)
		{
			string text;
			Janus.Windows.UI.CommandBars.UICommandManager manager = new Janus.Windows.UI.CommandBars.UICommandManager();
			Janus.Windows.UI.CommandBars.UIContextMenu menu = new Janus.Windows.UI.CommandBars.UIContextMenu();
			manager.ContextMenus.Add(menu);
			manager.SmallImageSize = vp.PanelManager.a9();
			Janus.Windows.UI.CommandBars.UICommand command;
			// More and Fewer appear only when rows are resizable; More is disabled when every
			// button already shows, and Fewer when none do.
			if (vp.AllowOutlookButtonsResize)
			{
				text = vp.PanelManager.BuiltInTexts[PanelsBuiltInText.ShowMoreButtons];
				if (text.Length > 0)
				{
					command = new Janus.Windows.UI.CommandBars.UICommand("More", text);
					command.Image = Janus.Windows.UI.Janusf.a("OutPanelUpArrow.bmp");
					if ((GetVisibleButtonCount() == -1) || (GetVisibleButtonCount() == t().Count))
					{
						command.Enabled = InheritableBoolean.False;
					}
					menu.Commands.Add(command);
				}
				text = vp.PanelManager.BuiltInTexts[PanelsBuiltInText.ShowFewerButtons];
				if (text.Length > 0)
				{
					command = new Janus.Windows.UI.CommandBars.UICommand("Fewer", text);
					command.Image = Janus.Windows.UI.Janusf.a("OutPanelDownArrow.bmp");
					if (GetVisibleButtonCount() == 0)
					{
						command.Enabled = InheritableBoolean.False;
					}
					menu.Commands.Add(command);
				}
			}
			text = vp.PanelManager.BuiltInTexts[PanelsBuiltInText.AddOrRemoveButtons];
			if (text.Length > 0)
			{
				command = new Janus.Windows.UI.CommandBars.UICommand("AddOrRemove", text);
				Janus.Windows.UI.CommandBars.UICommand panelCommand;
				// Adds one entry per panel, keyed Panel plus its index and tagged with the panel
				// so the click handler can toggle it; an entry is checked when its panel is not
				// closed.
				for (int index = 0; index < vp.Panels.Count; index++)
				{
					panelCommand = new Janus.Windows.UI.CommandBars.UICommand("Panel" + index, vp.Panels[index].Text);
					Janus.Windows.UI.Internal.Janush imageInfo = vp.Panels[index].am();
					// Icon wins over Image, which wins over an image-list index; each index
					// fallback assigns the manager's ImageList, so the last such panel's list is
					// the one used.
					if (imageInfo.d != null)
					{
						panelCommand.Icon = imageInfo.d;
					}
					else if (imageInfo.c != null)
					{
						panelCommand.Image = imageInfo.c;
					}
					else
					{
						panelCommand.ImageIndex = imageInfo.agh;
						manager.ImageList = imageInfo.agg;
					}
					if (!vp.Panels[index].Closed)
					{
						panelCommand.Checked = InheritableBoolean.True;
					}
					panelCommand.Tag = vp.Panels[index];
					command.Commands.Add(panelCommand);
				}
				menu.Commands.Add(command);
			}
			if (vp.PanelManager.UseThemes)
			{
				menu.UseThemes = InheritableBoolean.True;
			}
			else
			{
				menu.UseThemes = InheritableBoolean.False;
			}
			if (vp.PanelManager.VisualStyle == PanelVisualStyle.Office2003)
			{
				menu.VisualStyle = VisualStyle.Office2003;
			}
			else
			{
				menu.VisualStyle = VisualStyle.OfficeXP;
			}
			// The menu is shown only if some command was added, anchored at the chevron's right
			// edge and vertical middle.
			if (menu.Commands.Count > 0)
			{
				menu.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(ChevronMenu_CommandClick);
				menu.Show(vp, new Point(chevron.i().Right, chevron.i().Y + (chevron.i().Height / 2)));
			}
		}
		/// <summary>
		/// More raises the count unless all buttons already show; with 5 panels, 4 becomes 5, which
		/// SetVisibleButtonCount stores as -1. Fewer from -1 goes to 4, then steps down to 0 but
		/// never below.
		/// </summary>
		private void ChevronMenu_CommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs args)
		{
			switch (args.Command.Key)
			{
				case "More":
					if (GetVisibleButtonCount() != -1)
					{
						SetVisibleButtonCount(GetVisibleButtonCount() + 1);
					}
					return;

				case "Fewer":
					if (GetVisibleButtonCount() == -1)
					{
						SetVisibleButtonCount(t().Count - 1);
						return;
					}
					if (GetVisibleButtonCount() > 0)
					{
						SetVisibleButtonCount(GetVisibleButtonCount() - 1);
					}
					return;
			}
			// Any other command tagged with a panel toggles that panel's Closed flag.
			if (args.Command.Tag is UIPanelBase)
			{
				((UIPanelBase)args.Command.Tag).Closed = !((UIPanelBase)args.Command.Tag).Closed;
			}
		}

		/// <summary>
		/// Toggles between docked and floating for the panel of a Grab button under the cursor,
		/// when that panel's caption double-click action is ToggleDockState; returns false in every
		/// case.
		/// </summary>
		internal override bool f()
		{
			System.Drawing.Point clientPoint = vp.PointToClient(System.Windows.Forms.Cursor.Position);
			Internal.Janusm button = HitTest(clientPoint.X, clientPoint.Y, false);
			if (((button != null) && (button.g() != null)) && ((button.h() == "Grab") && (button.g().RealCaptionDoubleClickAction == CaptionDoubleClickAction.ToggleDockState)))
			{
				if (button.g().IsFloating)
				{
					button.g().DockPanel();
				}
				else
				{
					button.g().UndockPanel();
				}
			}
			return false;
		}

		internal override bool b(System.Windows.Forms.MouseEventArgs args)
		{
			// With no mouse button down, only the hot button is tracked, and only visible buttons
			// count.
			if (args.Button == System.Windows.Forms.MouseButtons.None)
			{
				SetHotButton(HitTest(args.X, args.Y));
			}
			else if (vp.Capture && (pressedButton != null))
			{
				// While dragging the resize button, moves within one row height above or below it
				// change nothing.
				if (pressedButton == resizeButton)
				{
					int y = args.Y;
					if ((args.Y > (resizeButton.i().Top - buttonHeight)) && (args.Y < (resizeButton.i().Bottom + buttonHeight)))
					{
						return true;
					}
					// y is clamped to the current panel's minimum height, and the space below it
					// is cut into rows: a 400-pixel area, y of 200 and 32-pixel rows give 6, or 5
					// when the pointer is above the resize button.
					if (y < x().GetMinimumSize().Height)
					{
						y = x().GetMinimumSize().Height;
					}
					int availableHeight = v().Height - y;
					int count = availableHeight / buttonHeight;
					if (args.Y < resizeButton.i().Bottom)
					{
						count--;
					}
					if (count >= 0)
					{
						SetVisibleButtonCount(count);
						SetPressedButton(resizeButton);
					}
				}
				else if ((pressedButton.h() == "Grab") && !pressedButton.i().Contains(args.X, args.Y))
				{
					// Once the pointer leaves a pressed Grab button, its panel is passed to
					// PanelManager.a with offsets 0, 0.
					pressedButton.g().PanelManager.a(pressedButton.g(), 0, 0);
				}
				// The pressed flag follows whether the pointer is still over the button.
				pressedButton.c(pressedButton.i().Contains(args.X, args.Y));
			}
			return true;
		}

		/// <summary>
		/// Releasing over the pressed button passes its panel to j(); the pressed and hot buttons
		/// are cleared either way.
		/// </summary>
		internal override bool c(System.Windows.Forms.MouseEventArgs args)
		{
			if (pressedButton != null)
			{
				if (pressedButton.i().Contains(args.X, args.Y) && (pressedButton.g() != null))
				{
					j(pressedButton.g());
				}
				SetPressedButton(null);
			}
			SetHotButton(null);
			return true;
		}

		/// <summary>
		/// Visibility is ignored here: the loop's match, when found, takes precedence over the
		/// HitTest result. Resize gives SizeNS, Grab gives SizeAll, any other kind except MoreItems
		/// gives Hand, and everything else gives null.
		/// </summary>
		internal override System.Windows.Forms.Cursor a(System.Drawing.Point point)
		{
			Internal.Janusm button = HitTest(point.X, point.Y);
			if (buttons != null)
			{
				for (int index = buttons.Count - 1; index >= 0; index--)
				{
					Internal.Janusm candidate = (Internal.Janusm)buttons[index];
					if (candidate.i().Contains(point))
					{
						button = candidate;
						break;
					}
				}
			}
			if (button != null)
			{
				if (button == resizeButton)
				{
					return System.Windows.Forms.Cursors.SizeNS;
				}
				if (button.h() == "Grab")
				{
					return System.Windows.Forms.Cursors.SizeAll;
				}
				if (button.h() != "MoreItems")
				{
					return System.Windows.Forms.Cursors.Hand;
				}
			}
			return null;
		}
	}
}
