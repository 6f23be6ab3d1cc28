/*
 * Shows the ribbon's backstage view as a child window that covers the area below the tab strip.
 * The left column is a painted list of commands, and the right is a panel that shows the selected
 * tab's page. TryShow or ShowPopup stores the tab rectangle, sizes the window from it, lays out
 * the items panel and the tab page, and then shows and focuses the window. Mouse input is routed
 * by hand to the items panel or the scroll bars, and keys move or invoke the selected command. As
 * an ICommandHost it forwards most queries to the ribbon, but it keeps its own focus and selected
 * item, so selecting a tab item swaps the page shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Janus.Windows.UI;

namespace Janus.Windows.Ribbon
{
	internal class BackstagePopup : ScrollableBase, ICommandHost
	{
		private BackstageMenu backstageMenu;
		private Ribbon ribbon;
		private nint ownerHandle = IntPtr.Zero;
		internal BackstageItemsPanel itemsPanel;
		/// <summary>
		/// The ribbon viewed as a command host; most ICommandHost members below forward to it.
		/// </summary>
		private ICommandHost parentHost;
		/// <summary>
		/// Tab whose page sits in tabPagePanel; changed only through SelectedTab so the page swap
		/// happens with it.
		/// </summary>
		private BackstageTab selectedTab;
		/// <summary>
		/// Item the host reports as selected; written through SelectedItemCore, which also switches
		/// tabs for tab items.
		/// </summary>
		private LayoutItem selectedItem;
		/// <summary>
		/// Rectangle passed to TryShow or ShowPopup. Its Bottom + 1 becomes the popup's top, and
		/// its X, Right and Width place the tab-wide line drawn in OnPaint.
		/// </summary>
		internal Rectangle tabBounds;
		/// <summary>
		/// Right-hand container that SelectedTab keeps filled with the selected tab's page,
		/// removing the previous page first.
		/// </summary>
		internal System.Windows.Forms.Panel tabPagePanel;
		/// <summary>
		/// Cleared while message 522 is forwarded to the tab page, so a re-entrant 522 falls
		/// through to the default handler instead of being forwarded again.
		/// </summary>
		private bool forwardMouseWheel = true;

		/// <summary>
		/// Copies the ribbon's colour scheme, custom colour, visual style and scroll bar style so
		/// the popup matches it. The 400 by 300 minimum size feeds LayoutContent.
		/// </summary>
		public BackstagePopup(Ribbon ribbon, BackstageMenu backStageMenu)
		{
			this.ribbon = ribbon;
			parentHost = ribbon;
			backstageMenu = backStageMenu;
			itemsPanel = new BackstageItemsPanel(backStageMenu, this);
			tabPagePanel = new System.Windows.Forms.Panel();
			Controls.Add(tabPagePanel);
			SetStyle(System.Windows.Forms.ControlStyles.UserPaint, value: true);
			SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, value: true);
			SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, value: true);
			SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, value: true);
			SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, value: true);
			// Selectable together with TabStop lets keyboard focus land on this window, which
			// RibbonUtilities.SetFocus relies on after showing it.
			SetStyle(System.Windows.Forms.ControlStyles.Selectable, value: true);
			BackColor = Color.FromArgb(254, 254, 254);
			TabStop = true;
			OfficeColorScheme = this.ribbon.EffectiveOfficeColorScheme;
			OfficeCustomColor = this.ribbon.EffectiveOfficeCustomColor;
			VisualStyle = this.ribbon.VisualStyle;
			OfficeScrollBarStyle = this.ribbon.OfficeScrollBarStyle;
			MinSize = new Size(400, 300);
		}

		public BackstageMenu OwnerMenu
		{
			get
			{
				return backstageMenu;
			}
		}

		public BackstageTab SelectedTab
		{
			get
			{
				return selectedTab;
			}
			set
			{
				// Setting the same tab again does nothing. Otherwise the old tab is unselected and
				// its page removed before the new tab is selected and its page added. Null just
				// leaves the panel empty.
				if (selectedTab != value)
				{
					if (selectedTab != null)
					{
						selectedTab.Selected = false;
						if (tabPagePanel.Controls.Contains(selectedTab.TabPage))
						{
							tabPagePanel.Controls.Remove(selectedTab.TabPage);
						}
					}
					selectedTab = value;
					if (selectedTab != null)
					{
						selectedTab.Selected = true;
						if (!tabPagePanel.Controls.Contains(selectedTab.TabPage))
						{
							tabPagePanel.Controls.Add(selectedTab.TabPage);
						}
					}
				}
			}
		}

		/// <summary>
		/// Selects the items panel's first command item when nothing in it is selected. With no
		/// command items, it sets itemsPanel.nm to true instead.
		/// </summary>
		internal void EnsureFocusItem()
		{
			if (itemsPanel != null && ((ContainerItem)(object)itemsPanel).GetSelectedChild() == null)
			{
				if (itemsPanel.CommandLayoutItems.Count > 0)
				{
					((ContainerItem)(object)itemsPanel).SetSelectedChild(itemsPanel.CommandLayoutItems[0]);
				}
				else
				{
					itemsPanel.nm = true;
				}
			}
		}

		private LayoutItem SelectedItemCore
		{
			get
			{
				return selectedItem;
			}
			set
			{
				if (selectedItem != value)
				{
					// An item's Selected reads this host's SelectedItem (LayoutItem), so as PopupMenuWindow does the old and
					// the new item only repaint.
					if (selectedItem != null)
					{
						selectedItem.Invalidate();
					}
					selectedItem = value;
					if (selectedItem != null)
					{
						selectedItem.Invalidate();
					}
					// Selecting a tab item also selects its tab, which puts that tab's page into
					// tabPagePanel; other items leave the current page in place.
					if (value is BackstageTabItem)
					{
						SelectedTab = ((BackstageTabItem)(object)value).Tab;
					}
				}
			}
		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				System.Windows.Forms.CreateParams result = base.CreateParams;
				// Both the window style and the extended style are replaced outright with fixed
				// values, not combined with the base ones.
				result.Style = 1107296256;
				result.ExStyle = 134217728;
				return result;
			}
		}

		internal Ribbon OwnerRibbon
		{
			get
			{
				return ribbon;
			}
		}

		/// <summary>
		/// Clearing the ribbon reference first makes the ribbon null checks in layout, bounds and
		/// capture handling skip their work during and after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			ribbon = null;
			Controls.Clear();
			base.Dispose(disposing);
		}

		/// <summary>
		/// While the popup is visible, any capture change re-runs TryShow with the stored tab
		/// rectangle. That re-parents, resizes and refocuses the popup.
		/// </summary>
		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			base.OnMouseCaptureChanged(e);
			if (ribbon != null && Visible)
			{
				TryShow(tabBounds);
			}
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
		protected override void WndProc(ref System.Windows.Forms.Message msg)
		{
			// Message 33 gets the default handling, but its result is then overwritten with 3.
			if (msg.Msg == 33)
			{
				base.WndProc(ref msg);
				msg.Result = (IntPtr)3;
			}
			else if (msg.Msg == 522 && forwardMouseWheel)
			{
				// Message 522 is sent to the selected tab page's window rather than handled here;
				// when there is no page it is dropped.
				if (SelectedTab != null && SelectedTab.TabPage != null)
				{
					forwardMouseWheel = false;
					Win32NativeMethods.SendMessage(SelectedTab.TabPage.Handle, 522, msg.WParam, msg.LParam);
					forwardMouseWheel = true;
				}
			}
			else
			{
				base.WndProc(ref msg);
			}
		}

		/// <summary>
		/// After the base layout, lays out the items panel and the page again using a temporary
		/// Graphics. This step is skipped once the ribbon reference is gone.
		/// </summary>
		protected override void ComputeLayout()
		{
			base.ComputeLayout();
			if (ribbon != null)
			{
				Graphics graphics = CreateGraphics();
				RibbonTextRenderer textRenderer = new RibbonTextRenderer(!ribbon.UseCompatibleTextRendering);
				LayoutContent(graphics, textRenderer);
				graphics.Dispose();
			}
		}

		/// <summary>
		/// Places the popup one pixel below the tab rectangle and fills the rest of the ribbon's
		/// parent client area, or of the ribbon itself when it has no parent. Example: parent
		/// client 800x600 and tabBounds.Bottom 120 give Location (0,121) and Size 800x479.
		/// </summary>
		internal void UpdatePopupBounds()
		{
			if (ribbon != null)
			{
				Point point = new Point(0, tabBounds.Bottom + 1);
				Graphics graphics = CreateGraphics();
				RibbonTextRenderer textRenderer = new RibbonTextRenderer(!ribbon.UseCompatibleTextRendering);
				itemsPanel.CalculateFullItemWidth(graphics, textRenderer, ribbon.Font);
				// The items panel's width is measured just above; a zero width gives the popup an
				// empty size, which TryShow treats as a reason not to show it.
				if (itemsPanel.Width > 0)
				{
					Location = point;
					if (ribbon.Parent != null)
					{
						Size size = ribbon.Parent.ClientRectangle.Size;
						size.Height -= tabBounds.Bottom + 1;
						Size = size;
						BringToFront();
					}
					else
					{
						Size size2 = ribbon.Size;
						size2.Height -= tabBounds.Bottom + 1;
						Size = size2;
					}
					LayoutContent(graphics, textRenderer);
				}
				else
				{
					Size = Size.Empty;
				}
				graphics.Dispose();
			}
			Invalidate(invalidateChildren: true);
		}

		/// <summary>
		/// Hides any super tip, joins the ribbon's parent (or the ribbon) and sizes itself. It
		/// returns false and stays hidden when the size came out empty; otherwise it shows, focuses
		/// and reveals tabPagePanel. It needs a live ribbon reference.
		/// </summary>
		internal bool TryShow(Rectangle o)
		{
			tabBounds = o;
			ribbon.HideSuperTip();
			if (ribbon.Parent != null)
			{
				Parent = ribbon.Parent;
			}
			else
			{
				Parent = ribbon;
			}
			UpdatePopupBounds();
			if (!Size.IsEmpty)
			{
				Show();
				RibbonUtilities.SetFocus(this);
				tabPagePanel.Show();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Client area in screen coordinates, or an empty rectangle when there is no items panel.
		/// </summary>
		internal Rectangle GetScreenBounds()
		{
			if (itemsPanel != null)
			{
				return new Rectangle(PointToScreen(Point.Empty), ClientRectangle.Size);
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// Unlike TryShow, this shows the window even if UpdatePopupBounds left it empty and lays
		/// out a second time. It reveals tabPagePanel only in design mode. Without a ribbon it just
		/// stores tabBounds.
		/// </summary>
		public void ShowPopup(Rectangle o)
		{
			tabBounds = o;
			if (ribbon != null)
			{
				UpdatePopupBounds();
				Graphics graphics = CreateGraphics();
				RibbonTextRenderer textRenderer = new RibbonTextRenderer(!ribbon.UseCompatibleTextRendering);
				LayoutContent(graphics, textRenderer);
				graphics.Dispose();
				Show();
				RibbonUtilities.SetFocus(this);
				Win32NativeMethods.ShowWindow(Handle, 4);
				if (ribbon.IsInDesignMode)
				{
					tabPagePanel.Show();
				}
			}
		}

		/// <summary>
		/// Lays out the items panel down the left at the current scroll offset, then fits
		/// tabPagePanel beside it and the selected tab's page inside that. The layout height is at
		/// least MinSize.Height, so a short window scrolls rather than shrinking its content.
		/// </summary>
		private void LayoutContent(Graphics o, RibbonTextRenderer p)
		{
			if (ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
			{
				return;
			}
			int num = Math.Max(MinSize.Height, ClientRectangle.Height);
			itemsPanel.ComputeLayout(o, p, -ScrollPosition.X, -ScrollPosition.Y, itemsPanel.Width, num);
			// If a tab is flagged SelectedCore but its item isn't the selected item, that item is
			// selected, which also switches the page shown. Only the first such item is taken.
			foreach (LayoutItem item in itemsPanel.CommandLayoutItems)
			{
				if (item is BackstageTabItem && ((BackstageTabItem)(object)item).Tab != null && ((BackstageTabItem)(object)item).Tab.SelectedCore && SelectedItemCore != item)
				{
					SelectedItemCore = item;
					break;
				}
			}
			// Example: client 900x500, items panel 250 wide, no scroll. Layout height is 500, so
			// the page is 498 high and max(400, 900-250) = 650 wide, and tabPagePanel sits at
			// (250,2) with size 650x498. With a 500-wide client, the page is 400 wide inside a
			// 250-wide tabPagePanel.
			int height = num - 2;
			int num2 = Math.Max(ClientRectangle.Width, MinSize.Width) - itemsPanel.Width;
			int width = Math.Max(MinSize.Width, num2);
			int left = itemsPanel.Width - ScrollPosition.X;
			tabPagePanel.Bounds = new Rectangle(left, 2, ClientRectangle.Width - itemsPanel.Width + ScrollPosition.X, ClientRectangle.Height - 2);
			if (selectedItem != null && selectedItem is BackstageTabItem)
			{
				BackstageTab backstageTab = ((BackstageTabItem)(object)selectedItem).Tab;
				if (backstageTab != null)
				{
					// Vertical scrolling moves the page up inside tabPagePanel, while horizontal
					// scrolling shifts tabPagePanel itself through its left edge.
					backstageTab.TabPage.Bounds = new Rectangle(0, -ScrollPosition.Y, width, height);
				}
			}
			Invalidate(invalidateChildren: true);
		}

		/// <summary>
		/// Draws two one-pixel rows along the top, each fading from a blended menu colour to
		/// transparent from left to right. It then paints the items panel clipped to its column
		/// below those rows and restores the previous clip afterwards.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Color color = RibbonUtilities.BlendColors(backstageMenu.RightColor, Color.White, 0.85f);
			System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(Bounds, color, Color.FromArgb(0, color), System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			using (Pen pen = new Pen(linearGradientBrush))
			{
				e.Graphics.DrawLine(pen, 0, 0, Right - 1, 0);
			}
			linearGradientBrush.Dispose();
			color = RibbonUtilities.BlendColors(backstageMenu.BackColor, backstageMenu.RightColor, 0.3f);
			linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(Bounds, color, Color.FromArgb(0, color), System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			using (Pen pen2 = new Pen(linearGradientBrush))
			{
				// Over the tab's span, row 0 is redrawn in the second colour. With composition it
				// runs from x 0 across the tab's width; otherwise it runs from one pixel inside
				// each tab edge.
				if (!tabBounds.IsEmpty)
				{
					if (ribbon.IsCompositionEnabled)
					{
						e.Graphics.DrawLine(pen2, 0, 0, tabBounds.Width - 1, 0);
					}
					else
					{
						e.Graphics.DrawLine(pen2, tabBounds.X + 1, 0, tabBounds.Right - 2, 0);
					}
				}
				e.Graphics.DrawLine(pen2, 0, 1, Right - 1, 1);
			}
			linearGradientBrush.Dispose();
			RibbonTextRenderer p = new RibbonTextRenderer(!ribbon.UseCompatibleTextRendering);
			if (itemsPanel != null)
			{
				// The column width shrinks by the horizontal scroll offset, matching the left edge
				// that LayoutContent gives tabPagePanel.
				Rectangle rectangle = new Rectangle(0, 2, itemsPanel.Width - ScrollPosition.X, ClientRectangle.Height);
				Region clip = e.Graphics.Clip;
				Region region = new Region(rectangle);
				e.Graphics.Clip = region;
				itemsPanel.Paint(e.Graphics, p, ribbon.bes, ribbon.Font, ribbon.ForeColorDark, rectangle);
				e.Graphics.Clip = clip;
				region.Dispose();
			}
		}

		/// <summary>
		/// Each mouse override lets the base class raise its event first, then routes the event
		/// through the matching Handle method below.
		/// </summary>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			HandleMouseMove(e);
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
			HandleMouseDown(e);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
			HandleMouseUp(e);
		}

		internal void SelectPreviousItem()
		{
			if (itemsPanel != null)
			{
				itemsPanel.SelectPrevious();
			}
		}

		internal void SelectNextItem()
		{
			if (itemsPanel != null)
			{
				itemsPanel.SelectNext();
			}
		}

		/// <summary>
		/// Down and Up move the selection and are always consumed. Space or Return clicks the
		/// selected command only when it is a SmallButton, yet any selected item consumes the key;
		/// with nothing selected, or for other keys, the base class decides.
		/// </summary>
		protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			System.Windows.Forms.Keys keys = keyData;
			if (keys == System.Windows.Forms.Keys.Down)
			{
				SelectNextItem();
				return true;
			}
			if (keys != System.Windows.Forms.Keys.Space && keys != System.Windows.Forms.Keys.Return)
			{
				if (keys == System.Windows.Forms.Keys.Up)
				{
					SelectPreviousItem();
					return true;
				}
				return base.ProcessDialogKey(keyData);
			}
			if (itemsPanel != null && ((ContainerItem)(object)itemsPanel).GetSelectedChild() != null)
			{
				if (((ContainerItem)(object)itemsPanel).GetSelectedChild().CommandType == CommandType.SmallButton)
				{
					((ContainerItem)(object)itemsPanel).GetSelectedChild().Command.InvokeOnClick();
				}
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Leaving the window clears the items panel's selection and hides the super tip. This
		/// assumes itemsPanel is set.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			((ContainerItem)(object)itemsPanel).SetSelectedChild((LayoutItem)null);
			if (ribbon != null)
			{
				ribbon.ShowSuperTip(null);
			}
		}

		/// <summary>
		/// Activates the ribbon's hook form and focuses the popup. It then gives the event to the
		/// first region hit, in order: items panel, vertical scroll bar, horizontal scroll bar. It
		/// returns whether any region took it.
		/// </summary>
		internal bool HandleMouseDown(System.Windows.Forms.MouseEventArgs o)
		{
			if (ribbon != null && ribbon.GetHookForm() != null)
			{
				ribbon.GetHookForm().Activate();
			}
			RibbonUtilities.SetFocus(this);
			if (itemsPanel.areaBounds.Contains(o.X, o.Y))
			{
				itemsPanel.OnMouseDown(o);
				return true;
			}
			// The vertical bar is tested in this control's coordinates, and the horizontal bar in
			// its own client coordinates after a screen round trip. Each bar receives the event
			// rebased to its own client coordinates.
			if (VerticalScrollBar != null)
			{
				Rectangle bounds = VerticalScrollBar.Bounds;
				if (bounds.Contains(o.X, o.Y))
				{
					Point point = VerticalScrollBar.PointToClient(PointToScreen(new Point(o.X, o.Y)));
					System.Windows.Forms.MouseEventArgs e = new System.Windows.Forms.MouseEventArgs(o.Button, o.Clicks, point.X, point.Y, o.Delta);
					VerticalScrollBar.c(e);
					return true;
				}
			}
			if (HorizontalScrollBar != null)
			{
				Point point2 = HorizontalScrollBar.PointToClient(PointToScreen(new Point(o.X, o.Y)));
				if (HorizontalScrollBar.Bounds.Contains(point2.X, point2.Y))
				{
					System.Windows.Forms.MouseEventArgs e2 = new System.Windows.Forms.MouseEventArgs(o.Button, o.Clicks, point2.X, point2.Y, o.Delta);
					HorizontalScrollBar.c(e2);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Uses the same routing and coordinate handling as HandleMouseDown, without the activation
		/// and focus step.
		/// </summary>
		internal bool HandleMouseMove(System.Windows.Forms.MouseEventArgs o)
		{
			if (itemsPanel.areaBounds.Contains(o.X, o.Y))
			{
				itemsPanel.OnMouseMove(o);
				return true;
			}
			if (VerticalScrollBar != null)
			{
				Rectangle bounds = VerticalScrollBar.Bounds;
				if (bounds.Contains(o.X, o.Y))
				{
					Point point = VerticalScrollBar.PointToClient(PointToScreen(new Point(o.X, o.Y)));
					System.Windows.Forms.MouseEventArgs e = new System.Windows.Forms.MouseEventArgs(o.Button, o.Clicks, point.X, point.Y, o.Delta);
					VerticalScrollBar.b(e);
					return true;
				}
			}
			if (HorizontalScrollBar != null)
			{
				Point point2 = HorizontalScrollBar.PointToClient(PointToScreen(new Point(o.X, o.Y)));
				if (HorizontalScrollBar.Bounds.Contains(point2.X, point2.Y))
				{
					System.Windows.Forms.MouseEventArgs e2 = new System.Windows.Forms.MouseEventArgs(o.Button, o.Clicks, point2.X, point2.Y, o.Delta);
					HorizontalScrollBar.b(e2);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Uses the same routing as HandleMouseDown for button release, again without activation or
		/// focus.
		/// </summary>
		internal bool HandleMouseUp(System.Windows.Forms.MouseEventArgs o)
		{
			if (itemsPanel.areaBounds.Contains(o.X, o.Y))
			{
				itemsPanel.OnMouseUp(o);
				return true;
			}
			if (VerticalScrollBar != null)
			{
				Rectangle bounds = VerticalScrollBar.Bounds;
				if (bounds.Contains(o.X, o.Y))
				{
					Point point = VerticalScrollBar.PointToClient(PointToScreen(new Point(o.X, o.Y)));
					System.Windows.Forms.MouseEventArgs e = new System.Windows.Forms.MouseEventArgs(o.Button, o.Clicks, point.X, point.Y, o.Delta);
					VerticalScrollBar.a(e);
					return true;
				}
			}
			if (HorizontalScrollBar != null)
			{
				Point point2 = HorizontalScrollBar.PointToClient(PointToScreen(new Point(o.X, o.Y)));
				if (HorizontalScrollBar.Bounds.Contains(point2.X, point2.Y))
				{
					System.Windows.Forms.MouseEventArgs e2 = new System.Windows.Forms.MouseEventArgs(o.Button, o.Clicks, point2.X, point2.Y, o.Delta);
					HorizontalScrollBar.a(e2);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns 3 over the vertical scroll bar, 4 over the horizontal one, 2 over the items
		/// panel area, 1 over tabPagePanel, else 0. Tests run in that order, so the scroll bars win
		/// wherever regions overlap.
		/// </summary>
		internal int HitTest(Point o)
		{
			if (VerticalScrollBar != null && VerticalScrollBar.Bounds.Contains(o))
			{
				return 3;
			}
			Point point = PointToScreen(o);
			if (HorizontalScrollBar != null && HorizontalScrollBar.Bounds.Contains(HorizontalScrollBar.PointToClient(point)))
			{
				return 4;
			}
			if (ClientRectangle.Contains(o))
			{
				if (itemsPanel.areaBounds.Contains(o))
				{
					return 2;
				}
				if (tabPagePanel.Bounds.Contains(o))
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Creates and shows a persistent key tip window for each command item that has a key tip,
		/// and returns them all. Disabled commands still get a tip, marked not enabled. The list is
		/// empty once the ribbon reference is gone.
		/// </summary>
		internal virtual System.Collections.Generic.IList<KeyTipItem> GetKeyTips(Graphics g, RibbonTextRenderer textRenderer)
		{
			System.Collections.Generic.IList<KeyTipItem> list = new System.Collections.Generic.List<KeyTipItem>();
			if (ribbon != null)
			{
				// The key tips shown are the backstage menu's level (Ribbon.KeyTipsBack goes from it
				// back to the top level tips).
				ribbon.keyTipLevel = OwnerMenu;
				foreach (LayoutItem item in itemsPanel.CommandLayoutItems)
				{
					if (item.Command is IKeyTipProvider)
					{
						IKeyTipProvider command = (IKeyTipProvider)(object)item.Command;
						if (!command.HasKeyTip)
						{
							continue;
						}
						Point keyTipLocation = item.GetKeyTipLocation(g, textRenderer, Font, command.KeyTip);
						// Tips whose point has scrolled above the client area, or lies at or below
						// its bottom, are skipped.
						if (keyTipLocation.Y >= ClientRectangle.Bottom || keyTipLocation.Y < ClientRectangle.Top)
						{
							continue;
						}
						System.Windows.Forms.Control parentControl = parentHost.ParentControl;
						// The tip is positioned in screen coordinates but shown against the
						// ribbon's ParentControl rather than this popup.
						Point screenPoint = PointToScreen(keyTipLocation);
						bool isEnabled = item.Command.IsEnabled;
						KeyTipWindow keyTipView = new KeyTipWindow(Font, parentHost.UseCompatibleTextRendering, command.KeyTip, VisualStyle, ribbon.bes);
						keyTipView.CenterText = true;
						keyTipView.IsEnabled = isEnabled;
						keyTipView.Persistent = true;
						keyTipView.Show(parentControl, screenPoint);
						KeyTipItem keyTip = new KeyTipItem(command.KeyTip, item.Command, item, keyTipView, isEnabled);
						list.Add(keyTip);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// The popup answers focus, selection, commands, visual style and screen mapping itself;
		/// most other host members are delegated to the ribbon through parentHost.
		/// </summary>
		System.Windows.Forms.AccessibleObject ICommandHost.AccessibilityObject => AccessibilityObject;

		System.Windows.Forms.Control ICommandHost.ParentControl => this;

		int ICommandHost.SmallItemHeight => parentHost.SmallItemHeight;

		Size ICommandHost.SmallImageSize => parentHost.SmallImageSize;

		Size ICommandHost.LargeImageSize => parentHost.LargeImageSize;

		Font ICommandHost.Font => parentHost.Font;

		RibbonColors ICommandHost.ColorScheme => parentHost.ColorScheme;

		System.Windows.Forms.ImageList ICommandHost.GetImageList(CommandBase command)
		{
			return parentHost.GetImageList(command);
		}

		System.Windows.Forms.ImageList ICommandHost.GetLargeImageList(CommandBase command)
		{
			return parentHost.GetLargeImageList(command);
		}

		int ICommandHost.MaxItemRows => parentHost.MaxItemRows;

		VisualStyle ICommandHost.VisualStyle => VisualStyle;

		/// <summary>
		/// Focus is the items panel's selected child; OnMouseLeave clears it and EnsureFocusItem
		/// fills it.
		/// </summary>
		LayoutItem ICommandHost.FocusItem
		{
			get
			{
				return ((ContainerItem)(object)itemsPanel).GetSelectedChild();
			}
			set
			{
				((ContainerItem)(object)itemsPanel).SetSelectedChild(value);
			}
		}

		LayoutItem ICommandHost.MouseDownItem
		{
			get
			{
				if (parentHost != null)
				{
					return parentHost.MouseDownItem;
				}
				return null;
			}
			set
			{
				parentHost.MouseDownItem = value;
			}
		}

		LayoutItem ICommandHost.ActiveInputItem
		{
			get
			{
				return parentHost.ActiveInputItem;
			}
			set
			{
				parentHost.ActiveInputItem = value;
			}
		}

		System.ComponentModel.ISite ICommandHost.Site => parentHost.Site;

		Point ICommandHost.PointToScreen(Point clientPoint) => PointToScreen(clientPoint);

		bool ICommandHost.UseCompatibleTextRendering => parentHost.UseCompatibleTextRendering;

		System.Windows.Forms.RightToLeft ICommandHost.RightToLeft => parentHost.RightToLeft;

		bool ICommandHost.IsInDesignMode => parentHost.IsInDesignMode;

		/// <summary>
		/// The setter hands the menu to the ribbon's ReplaceOpenMenu instead of storing it here,
		/// and the getter reads it back from the ribbon.
		/// </summary>
		PopupMenuWindow ICommandHost.ChildMenu
		{
			get
			{
				return ribbon.ChildMenu;
			}
			set
			{
				ribbon.ReplaceOpenMenu(value);
			}
		}

		CommandCollection ICommandHost.Commands => backstageMenu.Commands;

		System.Windows.Forms.Form ICommandHost.ParentForm => parentHost.ParentForm;

		/// <summary>
		/// The setter goes through SelectedItemCore, so assigning a tab item also switches the page
		/// shown.
		/// </summary>
		LayoutItem ICommandHost.SelectedItem
		{
			get
			{
				return SelectedItemCore;
			}
			set
			{
				SelectedItemCore = value;
			}
		}

		bool ICommandHost.ShowToolTips => parentHost.ShowToolTips;

		void ICommandHost.ShowQuickCustomizeMenu(CommandBase command)
		{
			ribbon.ShowQuickCustomizeMenu(command);
		}

		Janus.Windows.Ribbon.Ribbon ICommandHost.Ribbon => ribbon;
	}
}
