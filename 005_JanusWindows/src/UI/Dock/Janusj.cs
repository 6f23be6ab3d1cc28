/*
 * Stacks the panels of vp in one area with a strip of tabs along the bottom when there are two or
 * more. b() rebuilds the strip from t() on each call and sizes every panel to the area above it;
 * the paint, hit-test, size and drop methods all read that strip. Clicking a tab passes its panel
 * to j(), and in non-static groups, moving off the pressed tab hands that panel to the panel
 * manager. a(panel, screenPoint) turns a pointer over the strip into a Janusd that carries an
 * insertion index and a highlight rectangle in screen coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
	internal class Janusj : Janusd
	{
		/// <summary>
		/// Rebuilt by b() whenever more than one panel is present and set to null otherwise; when
		/// null, the drop, hover, double-click and size methods behave as if there were no tabs.
		/// </summary>
		private Internal.Janusf tabs;
		/// <summary>
		/// The tab pressed with the left button, recorded only in non-static groups;
		/// pressedTabBounds holds its rectangle in client coordinates.
		/// </summary>
		private Internal.Janusi pressedTab;
		private Rectangle pressedTabBounds;
		/// <summary>
		/// Panel whose tab is under the pointer; copied into each rebuilt tab's bcx flag, which
		/// DrawTab reads.
		/// </summary>
		private UIPanelBase hotPanel;

		internal Janusj(UIPanelGroup parent)
			: base(parent)
		{
		}

		internal override void b()
		{
			int tabsHeight = 0;
			if (t().Count > 0)
			{
				if ((x() == null) || x().Closed || (x().ParentGroup != vp))
				{
					j(((UIPanelBase)t()[0]));
				}
			}
			if (x() != null)
			{
				x().BringToFront();
			}
			if (t().Count > 1)
			{
				// Tabs are recreated from t(), with bcx set for the hot panel and bcy for the
				// selected panel.
				tabs = new Internal.Janusf();
				for (int num = 0; num < t().Count; num++)
				{
					Internal.Janusi tab = new Internal.Janusi(((UIPanelBase)t()[num]));
					if (tab.h() == hotPanel)
					{
						tab.bcx = true;
					}
					if (tab.h() == vp.SelectedPanel)
					{
						tab.bcy = true;
					}
					tabs.a(tab);
				}
				// Measures with a temporary Graphics and docks the strip at the bottom of v(): a
				// measured height of 22 in a 300-high area at Y 0 gives a 23-high strip at Y 277
				// and panels 277 high.
				Graphics graphics = vp.CreateGraphics();
				Size tabsSize = this.tabs.a(graphics, vp.Font, 1);
				graphics.Dispose();
				tabsHeight = tabsSize.Height + 1;
				Rectangle tabsBounds = v();
				tabsBounds.Y = tabsBounds.Bottom - tabsHeight;
				tabsBounds.Height = tabsHeight;
				this.tabs.a(tabsBounds);
				this.tabs.a(tabsSize, tabsBounds.Size);
			}
			else
			{
				this.tabs = null;
			}
			Rectangle panelBounds = v();
			panelBounds.Height -= tabsHeight;
			foreach (UIPanelBase panel in t())
			{
				panel.Bounds = panelBounds;
			}
		}
		/// <summary>
		/// Panels that are not auto-hidden get Janusg.a when the group has a border, the base
		/// result when there are no tabs, and otherwise Janusg.b, c and d.
		/// </summary>
		internal override Janusg d(UIPanelBase panel)
		{
			if (!panel.AutoHide)
			{
				if (vp.HasBorder)
				{
					return Janusg.a;
				}
				if (tabs == null)
				{
					return base.d(panel);
				}
				return Janusg.b | Janusg.c | Janusg.d;
			}
			return base.d(panel);
		}
		/// <summary>
		/// Tab rectangles are relative to tabs.c() and are shifted by its location before testing.
		/// </summary>
		private Internal.Janusi TabFromPoint(int pointX, int pointY)
		{
			if (tabs != null)
			{
				foreach (Internal.Janusi tab in tabs)
				{
					Rectangle bounds = tab.k();
					bounds.Offset(tabs.c().Location);
					if (bounds.Contains(pointX, pointY))
					{
						return tab;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Takes the largest minimum width and height over the panels, plus the strip height when
		/// tabs exist.
		/// </summary>
		internal override Size a()
		{
			int width = -1;
			int height = -1;
			foreach (UIPanelBase panel in t())
			{
				Size size = panel.GetMinimumSize();
				if (height < size.Height)
				{
					height = size.Height;
				}
				if (width < size.Width)
				{
					width = size.Width;
				}
			}
			if (tabs != null)
			{
				height += this.tabs.c().Height;
			}
			return new Size(width, height);
		}
		/// <summary>
		/// Takes the smallest maximum, with 0 meaning unset; the strip height is added only when a
		/// nonzero height was found.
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
			if ((height > 0) && (tabs != null))
			{
				height += this.tabs.c().Height;
			}
			return new Size(width, height);
		}

		internal override Janus.Windows.UI.Dock.Internal.Janusd a(UIPanelBase panel, Point screenPoint)
		{
			if (tabs == null)
			{
				return null;
			}
			Point clientPoint = vp.PointToClient(screenPoint);
			if (tabs.c().Contains(clientPoint))
			{
				Internal.Janusd dropInfo = new Internal.Janusd();
				dropInfo.g = false;
				dropInfo.b = vp;
				dropInfo.c = x().Bounds;
				dropInfo.c.Location = vp.PointToScreen(dropInfo.c.Location);
				dropInfo.h = Rectangle.Empty;
				// A point left of tabs.b() targets index 0 and highlights the first tab.
				if (clientPoint.X <= tabs.b())
				{
					dropInfo.f = 0;
					dropInfo.h = tabs.b(0).k();
				}
				else
				{
					Internal.Janusi tab = TabFromPoint(clientPoint.X, clientPoint.Y);
					if (tab != null)
					{
						dropInfo.f = tab.h().DockIndex;
						// For a panel already in this group that sits before the target, the index
						// is raised by one: dragging DockIndex 1 onto a tab with DockIndex 3 gives
						// 4.
						if ((panel.ParentGroup == vp) && (panel.DockIndex < dropInfo.f))
						{
							dropInfo.f++;
						}
						dropInfo.h = tab.k();
					}
					else
					{
						// Past the last tab, the panel goes to the end; the highlight is the last
						// tab, moved to its right for panels from another group.
						dropInfo.f = vp.Panels.Count;
						Rectangle lastTab = tabs.b(tabs.d() - 1).k();
						if (panel.ParentGroup != vp)
						{
							lastTab.X = lastTab.Right;
						}
						dropInfo.h = lastTab;
					}
				}
				dropInfo.h.Offset(tabs.c().Location);
				dropInfo.h.Location = vp.PointToScreen(dropInfo.h.Location);
				// After conversion to screen coordinates, the highlight is clamped to the panel
				// bounds: a 120-wide highlight over a 100-wide panel becomes 100 wide, and it is
				// shifted left if its right edge would pass them.
				if (dropInfo.h.Width > dropInfo.c.Width)
				{
					dropInfo.h.Width = dropInfo.c.Width;
				}
				if (dropInfo.h.Right > dropInfo.c.Right)
				{
					dropInfo.h.X = dropInfo.c.Right - dropInfo.h.Width;
				}
				return dropInfo;
			}
			return null;
		}

		/// <summary>
		/// Returns the rectangle just right of the last tab, in screen coordinates; if it would
		/// pass the strip's right edge, its width is halved and it is aligned to that edge.
		/// </summary>
		internal override System.Drawing.Rectangle i()
		{
			System.Drawing.Rectangle bounds = tabs.b(tabs.d() - 1).k();
			bounds.X = bounds.Right;
			if (bounds.Right > tabs.c().Right)
			{
				bounds.Width = bounds.Width / 2;
				bounds.X = tabs.c().Right - bounds.Width;
			}
			bounds.Offset(tabs.c().Location);
			bounds.Location = vp.PointToScreen(bounds.Location);
			return bounds;
		}

		internal override bool a(MouseEventArgs args)
		{
			if (args.Button == MouseButtons.Left)
			{
				Internal.Janusi tab = TabFromPoint(args.X, args.Y);
				if ((tab != null) && (tab.h() != null))
				{
					j(tab.h());
					x().Activate();
					// In a static group, a click still passes the tab's panel to j() and activates
					// it, but never records the tab as pressed.
					if (!vp.StaticGroup)
					{
						pressedTab = tab;
						pressedTabBounds = pressedTab.k();
						pressedTabBounds.Offset(tabs.c().Location);
					}
				}
			}
			return true;
		}

		internal override bool b(MouseEventArgs args)
		{
			// Leaving the pressed tab's rectangle clears it before the panel goes to
			// PanelManager.a, so this happens once per press; with no button down, vp.aa() runs
			// only when the hot panel changes.
			if (pressedTab != null)
			{
				if (!pressedTabBounds.Contains(args.X, args.Y))
				{
					UIPanelBase panel = this.pressedTab.h();
					pressedTab = null;
					vp.PanelManager.a(panel, 0, 0);
				}
			}
			else if (args.Button == MouseButtons.None)
			{
				Internal.Janusi tab = TabFromPoint(args.X, args.Y);
				if (tab == null)
				{
					if (hotPanel != null)
					{
						hotPanel = null;
						vp.aa();
					}
				}
				else if (hotPanel != tab.h())
				{
					hotPanel = tab.h();
					vp.aa();
				}
			}
			return true;
		}

		internal override bool c(MouseEventArgs args)
		{
			pressedTab = null;
			return true;
		}
		/// <summary>
		/// Paints the strip background, then every tab except the current panel's tab, which is
		/// drawn last so it lies over its neighbours.
		/// </summary>
		internal override void a(System.Windows.Forms.PaintEventArgs args)
		{
			if (tabs != null)
			{
				Janusa renderer = vp.PanelManager.au();
				renderer.a(args.Graphics, tabs.c(), vp.PanelManager.bf(), vp.SelectedPanel.bf(), PanelDockStyle.Bottom);
				Internal.Janusi selectedTab = null;
				foreach (Internal.Janusi tab in tabs)
				{
					if (x() == tab.h())
					{
						selectedTab = tab;
						continue;
					}
					DrawTab(args.Graphics, renderer, tab);
				}
				if (selectedTab != null)
				{
					DrawTab(args.Graphics, renderer, selectedTab);
				}
			}
		}
		/// <summary>
		/// State: current and hot gives Pressed, current alone gives Selected, hot alone gives Hot,
		/// and anything else gives Normal.
		/// </summary>
		private void DrawTab(Graphics graphics, Janusa renderer, Internal.Janusi tab)
		{
			Rectangle bounds = tab.k();
			bounds.Offset(tabs.c().Location);
			ButtonState state = ButtonState.Normal;
			if (x() == tab.h())
			{
				if (tab.bcx)
				{
					state = ButtonState.Pressed;
				}
				else
				{
					state = ButtonState.Selected;
				}
			}
			else if (tab.bcx)
			{
				state = ButtonState.Hot;
			}
			UIFormatStyle style = tab.h().c(state);
			renderer.b(graphics, tab.h(), style, state, bounds);
		}

		/// <summary>
		/// Re-runs b() so the tabs and bounds are rebuilt before the base handling.
		/// </summary>
		internal override void d()
		{
			if (this.x() != null)
			{
				x().BringToFront();
			}
			vp.Invalidate();
			b();
			base.d();
		}

		internal override bool e()
		{
			return true;
		}

		/// <summary>
		/// When g is set, any style other than VerticalTiles or Tab becomes an append at index
		/// t().Count with g cleared, and the target group is set to vp.
		/// </summary>
		internal override void a(Internal.Janusd dropInfo)
		{
			if (dropInfo.g)
			{
				if ((dropInfo.e != PanelGroupStyle.VerticalTiles) && (dropInfo.e != PanelGroupStyle.Tab))
				{
					dropInfo.g = false;
					dropInfo.f = t().Count;
				}
				dropInfo.b = vp;
			}
		}

		/// <summary>
		/// Outside static groups, toggles between docked and floating for the tab under the cursor
		/// when its action is ToggleDockState; returns false in every case.
		/// </summary>
		internal override bool f()
		{
			if (!vp.StaticGroup)
			{
				Point clientPoint = vp.PointToClient(Cursor.Position);
				Internal.Janusi tab = TabFromPoint(clientPoint.X, clientPoint.Y);
				if (((tab != null) && (tab.h() != null)) && (tab.h().RealCaptionDoubleClickAction == CaptionDoubleClickAction.ToggleDockState))
				{
					if (tab.h().IsFloating)
					{
						tab.h().DockPanel();
					}
					else
					{
						tab.h().UndockPanel();
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A floating group closes entirely and reports the request as handled.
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
		/// The group's AutoHide flag flips when the group and the panel agree, otherwise the
		/// panel's flag flips; the panel is then selected, and activated only if it is not
		/// auto-hidden.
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
			if (!panel.AutoHide)
			{
				panel.Activate();
			}
			return true;
		}
	}
}
