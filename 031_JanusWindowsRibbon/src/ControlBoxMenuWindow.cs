/*
 * Lays out, paints and drives keyboard and design-time interaction for a drop-down menu with up to
 * three command panels: left, right and bottom. ComputeMenuBounds builds each panel from the
 * menu's command collections, sizes the window from them and then calls ComputeLayout, which
 * places the panels inside the margins and picks the first focus. BuildItemList flattens the
 * panels into allItems, which fixes the order used by SelectNext, SelectPrevious, key tips and
 * design-time selection. OnPaint re-runs measuring or layout when the shared requiresRemeasure and
 * requiresRecalculate flags are set, then paints the panels, the border and the bottom panel on
 * top of it.
 */
namespace Janus.Windows.Ribbon
{



	/// <summary>
	/// Popup window whose content is split into left, right and bottom panels instead of a single
	/// column of items.
	/// </summary>
	internal class ControlBoxMenuWindow : PopupMenuWindow
	{
		/// <summary>
		/// Menu whose LeftCommands, RightCommands and BottomCommands feed the three panels and
		/// receive design-time drops.
		/// </summary>
		ControlBoxMenu menu;
		/// <summary>
		/// Each panel is rebuilt on every ComputeMenuBounds and stays null when its collection is
		/// empty (outside design mode) or it measures to zero width.
		/// </summary>
		ControlBoxPanelItem leftPanel;
		ControlBoxPanelItem rightPanel;
		ControlBoxPanelItem bottomPanel;
		/// <summary>
		/// Height of the band under the left and right panels that holds the bottom panel; reset at
		/// the start of each ComputeMenuBounds.
		/// </summary>
		int bottomAreaHeight;
		/// <summary>
		/// Created in ComputeLayout only in the BackstageMenu or ControlBoxTab modes, and painted
		/// in the Office 2010 header strip.
		/// </summary>
		BackstageMenuTabItem backstageItem;
		/// <summary>
		/// Flattened navigation order: left items, right items, then bottom items in reverse.
		/// </summary>
		System.Collections.Generic.IList<LayoutItem> allItems;


		/// <summary>
		/// The base receives only the ribbon; margins 12x24 and spacing 18 are defaults that
		/// ComputeMenuBounds replaces for each visual style.
		/// </summary>
		public ControlBoxMenuWindow(ControlBoxMenu controlBoxMenu)
			: base(controlBoxMenu.Ribbon, null, null, null)
		{
			menu = controlBoxMenu;
			ownerRibbon = controlBoxMenu.Ribbon;
			menuMargins = new System.Drawing.Size(12, 24);
			verticalLineSpacing = 18;
		}

		/// <summary>
		/// Disposes the panels it created, drops every reference so a disposed window holds none,
		/// then lets the base release the window.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			ownerRibbon = null; 
			if (leftPanel != null)
			{
				leftPanel.Dispose();
			}
			if (rightPanel != null)
			{
				rightPanel.Dispose();
			}
			if (bottomPanel != null)
			{
				bottomPanel.Dispose();
			}
			leftPanel = null;
			rightPanel = null;
			bottomPanel = null;
			menu = null;
			allItems = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Called from ComputeMenuBounds after the panels are rebuilt, so allItems must never be
		/// used before the first measure.
		/// </summary>
		void BuildItemList()
		{
			allItems = new System.Collections.Generic.List < LayoutItem >();
			if (leftPanel != null)
			{
				foreach (LayoutItem  item in leftPanel.items)
				{
					allItems.Add(item);
				}
			}
			if (rightPanel != null)
			{
				foreach (LayoutItem  item in rightPanel.items)
				{
					allItems.Add(item);
				}
			}
			if (bottomPanel != null)
			{
				// Bottom items are added last to first, so moving Down past the last right item
				// reaches the last bottom item first.
				for (int i = bottomPanel.items.Count - 1; i >= 0; i--)
				{
					allItems.Add(bottomPanel.items[i]);
				}
			}
		}

		/// <summary>
		/// When the command sits deeper than this menu's own drop-down, the call first recurses to
		/// drop its parent, then hands the command to the child menu that call opened.
		/// </summary>
		public override void DropCommand(DropDownCommand cmd)
		{
			if (cmd.ParentCommand is DropDownCommand && cmd.ParentCommand != DropDownItem)
			{
				DropCommand(cmd.ParentCommand as DropDownCommand);
				if (ChildMenu != null)
				{
					ChildMenu.DropCommand(cmd);
				}
				return;
			}
			// flat holds panels rather than single items, so the search goes into each panel's
			// items and opens the first match that has children.
			foreach (LayoutItem  entry in flat)
			{
				if (entry is ControlBoxPanelItem)
				{
					ControlBoxPanelItem panel = (ControlBoxPanelItem)entry;
					foreach (LayoutItem child in panel.items)
					{
						if (child.Command == cmd && child.HasChildren)
						{
							ShowChildMenu(child, true);
							return;
						}
					}
				}
				else if (entry.Command == cmd && entry.HasChildren)
				{
					ShowChildMenu(entry, true);
					return;
				}
			}
		}

		/// <summary>
		/// Sizes the window from its panels. Example in Office 2007: left panel 150 wide, right
		/// 300, bottom 200, so the width is 450 plus a margin of 12, giving 462.
		/// </summary>
		public override void ComputeMenuBounds(System.Drawing.Graphics g)
		{
			bottomAreaHeight = 0;
			if (VisualStyle == VisualStyle.Office2007)
			{
				menuMargins = new System.Drawing.Size(12, 24);
			}
			else
			{
				// Outside Office 2007 the top strip follows the ribbon's tab row: a TabRowHeight
				// of 24 gives a spacing of 23 and margins of 2x23.
				if (Ribbon != null)
				{
					verticalLineSpacing = Ribbon.TabRowHeight - 1;
				}
				else
				{
					verticalLineSpacing = 18;
				}
				// Non-2007 styles reserve at least 16 px at the bottom even when there is no
				// bottom panel.
				bottomAreaHeight = 16;
				menuMargins = new System.Drawing.Size(2, verticalLineSpacing);
			}
			int num = 0;
			flat = new System.Collections.ArrayList();
			RibbonTextRenderer textRenderer = new RibbonTextRenderer(!parentMenu.UseCompatibleTextRendering);
			textRenderer.ShowHotkeyPrefix = true;
			int height = menuMargins.Height;
			currentRowsHeight = 0;
			int num2 = 0;
			int num3 = 0;
			// In design mode each panel is built even when empty.
			if (menu.LeftCommands.Count > 0 || designInMenu)
			{
				leftPanel = new ControlBoxPanelItem(menu.LeftCommands, this, this, parentMenu.SmallItemHeight, ControlBoxPanelType.Left);
				leftPanel.CalculateFullItemWidth(g, textRenderer, Font);
				// A fixed LeftPanelWidth overrides the measured width only when the panel actually
				// has items.
				if ((menu.LeftPanelWidth > 0) && (leftPanel.items.Count > 0))
				{
					leftPanel.Width = menu.LeftPanelWidth;
				}
				if (leftPanel.Width > 0)
				{
					flat.Add(leftPanel);
					num = num + leftPanel.Width;
					num2 = leftPanel.GetContentHeight(parentMenu.SmallItemHeight);
				}
				else
				{
					leftPanel = null;
				}
			}
			else
			{
				leftPanel = null;
			}
			if (menu.RightCommands.Count > 0 || designInMenu)
			{
				rightPanel = new ControlBoxPanelItem(menu.RightCommands, this, this, parentMenu.SmallItemHeight, ControlBoxPanelType.Right);
				rightPanel.CalculateFullItemWidth(g, textRenderer, Font);
				if ((menu.RightPanelWidth > 0) && (rightPanel.items.Count > 0))
				{
					rightPanel.Width = menu.RightPanelWidth;
				}
				if (rightPanel.Width > 0)
				{
					flat.Add(rightPanel);
					num = num + rightPanel.Width;
					num3 = rightPanel.GetContentHeight(parentMenu.SmallItemHeight);
				}
				else
				{
					rightPanel = null;
				}
			}
			else
			{
				rightPanel = null;
			}
			if (menu.BottomCommands.Count > 0 || designInMenu)
			{
				bottomPanel = new ControlBoxPanelItem(menu.BottomCommands, this, this, parentMenu.SmallItemHeight, ControlBoxPanelType.Bottom);
				bottomPanel.CalculateFullItemWidth(g, textRenderer, Font);
				if (bottomPanel.Width > 0)
				{
					flat.Add(bottomPanel);
					// The bottom band is the panel's content height plus 1, plus 3 more for Office
					// 2010. For example, content of 22 gives 26, which beats the 16 px minimum.
					int val = bottomPanel.GetContentHeight(parentMenu.SmallItemHeight) + 1;
					if (VisualStyle == VisualStyle.Office2010)
					{
						val = val + 3;
					}
					bottomAreaHeight = System.Math.Max(bottomAreaHeight, val);
					// The window is as wide as the two side panels together or the bottom panel,
					// whichever is wider.
					if (bottomPanel.Width > num)
					{
						num = bottomPanel.Width;
					}
				}
				else
				{
					bottomPanel = null;
				}
			}
			else
			{
				bottomPanel = null;
			}
			// Side panels sit next to each other, so only the taller one adds to the height.
			if (num3 > num2)
			{
				height = height + num3;
			}
			else
			{
				height = height + num2;
			}
			BuildItemList();
			height = height + bottomAreaHeight;
			num += menuMargins.Width;
			// If this window already scrolls and is still too tall, the scroll bar width is
			// reserved before the window is positioned.
			if (ownsVerticalScroll && height > mostHeightFreeSpace)
			{
				num += System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
			}
			System.Drawing.Size size = new System.Drawing.Size(num, height);
			System.Drawing.Point position = GetPosition(size);
			// When the height exceeds the free screen space, it is clamped and the window becomes
			// scrollable. The scroll bar width is added only if it was not reserved above, and the
			// position is computed again for the clamped size.
			if (size.Height > mostHeightFreeSpace)
			{
				size.Height = mostHeightFreeSpace;
				if (!ownsVerticalScroll)
				{
					size.Width += System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
				}
				position = GetPosition(size);
				ownsVerticalScroll = true;
			}
			else
			{
				ownsVerticalScroll = false;
			}
			// currentRowsHeight is the full unscrolled content height that ComputeLayout passes to
			// AdjustVerticalScroll.
			currentRowsHeight = System.Math.Max(num2, num3);
			Bounds = new System.Drawing.Rectangle(position, size);
			ComputeLayout(g, textRenderer);
			requiresRemeasure = false;
		}

		/// <summary>
		/// Places the panels inside cliprect. Example: a client of 462x347 with margins 12x24, a
		/// bottom band of 23 and spacing 18 gives a cliprect 6 px in from each side, 450 wide, 300
		/// high, starting at Y 18.
		/// </summary>
		public override void ComputeLayout(System.Drawing.Graphics g, RibbonTextRenderer textRenderer)
		{
			SuspendLayout();
			cliprect = ClientRectangle;
			cliprect.Inflate(-menuMargins.Width / 2, 0);
			cliprect.Height -= (menuMargins.Height + bottomAreaHeight);
			cliprect.Y += verticalLineSpacing;
			int x = cliprect.Left;
			int num = cliprect.Top;
			int height = cliprect.Height;
			int left = x;
			if (currentVerticalScrollPos < 0)
			{
				currentVerticalScrollPos = 0;
			}
			// Panels start above cliprect by the scroll offset and are made taller by the same
			// amount, so scrolling slides their content up.
			num = num - currentVerticalScrollPos;
			if ((Ribbon != null && Ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.BackstageMenu) || Ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxTab)
			{
				backstageItem = new BackstageMenuTabItem(Ribbon.BackstageMenu);
				backstageItem.CalculateFullItemWidth(g, textRenderer, Ribbon.Font);
				backstageItem.ComputeLayout(g, textRenderer, 1, 1, backstageItem.Width, verticalLineSpacing - 1);
			}
			if (leftPanel != null)
			{
				leftPanel.ComputeLayout(g, textRenderer, left, num, leftPanel.Width, height + currentVerticalScrollPos);
				left = left + leftPanel.Width;
			}
			if (rightPanel != null)
			{
				rightPanel.ComputeLayout(g, textRenderer, left, num, rightPanel.Width, height + currentVerticalScrollPos);
			}
			if (bottomPanel != null)
			{
				if (VisualStyle == VisualStyle.Office2007)
				{
					// The bottom panel sits below cliprect, 4 px down in Office 2007 and 2 px down
					// and 4 px narrower in the other styles, so it never scrolls.
					bottomPanel.ComputeLayout(g, textRenderer, x, cliprect.Bottom + 4, cliprect.Width, bottomAreaHeight - 1);
				}
				else
				{
					bottomPanel.ComputeLayout(g, textRenderer, x, cliprect.Bottom + 2, cliprect.Width - 4, bottomAreaHeight - 1);
				}
			}
			// The first focus goes to the first clickable non-separator in allItems. A gallery
			// qualifies only if it can select its first entry. The flag is cleared so this happens
			// once.
			if (FocusItem == null && selectFirstAvailable)
			{
				foreach (LayoutItem  item in allItems)
				{
					if (item.clickable && item.CommandType != CommandType.Separator && (item.CommandType != CommandType.Gallery || ((MenuGalleryItem)item).SelectFirstItem()))
					{
						FocusItem = item;
						break;
					}
				}
				selectFirstAvailable = false;
			}
			// Scroll step is one small item height, or the large image height plus 12 when the
			// owning drop-down uses large commands.
			int num3 = parentMenu.SmallItemHeight;
			if ((ownerItem != null) && (ownerItem.Command is DropDownCommand) && (((DropDownCommand)ownerItem.Command).CommandsSizeStyle == CommandSizeStyle.Large))
			{
				num3 = parentMenu.LargeImageSize.Height + 12;
			}
			if (ownsVerticalScroll)
			{
				AdjustVerticalScroll(cliprect, 0, currentRowsHeight - 1, cliprect.Height, currentVerticalScrollPos, num3);
			}
			ResumeLayout();
			requiresRecalculate = false;
		}

		internal override void ShowChildMenu(LayoutItem item, bool selectItem)
		{
			// Does nothing when the open child already belongs to this item's command, or when the
			// current child refuses to close.
			if (ChildMenu == null || ChildMenu.ownerItem.Command != item.Command)
			{
				if (CloseChildMenu(CommandCloseReason.CommandFocused))
				{
					DropDownCommand dropDownCommand = item.Command as DropDownCommand;
					if (dropDownCommand != null && dropDownCommand.MayOpenDropDown())
					{
						PopupMenuWindow jNSAI = new PopupMenuWindow(this, dropDownCommand.Commands, item, item.Command as DropDownCommand);
						// A submenu opened from the left panel is placed at the left panel's
						// top-right corner. It is at least as large as the right panel's area (4
						// px narrower) or the fixed RightPanelWidth, and shows large commands.
						if (leftPanel != null && leftPanel.items.Contains(item))
						{
							if (rightPanel != null)
							{
								jNSAI.minimumMenuSize = new System.Drawing.Size(rightPanel.areaBounds.Width - 4, cliprect.Height);
								jNSAI.globalLocation = PointToScreen(new System.Drawing.Point(leftPanel.areaBounds.Right, leftPanel.areaBounds.Top));
							}
							else if (menu.RightPanelWidth > 0)
							{
								jNSAI.minimumMenuSize = new System.Drawing.Size(menu.RightPanelWidth - 4, cliprect.Height);
								jNSAI.globalLocation = PointToScreen(new System.Drawing.Point(leftPanel.areaBounds.Right, leftPanel.areaBounds.Top));
							}
							jNSAI.defaultSizeStyle = CommandSizeStyle.Large;
						}
						jNSAI.positionBelow = false;
						jNSAI.positionFlipped = false;
						jNSAI.selectFirstAvailable = selectItem;
						jNSAI.ShowMenuInternal(PointToScreen(item.areaBounds.Location));
					}
				}
			}
		}

		/// <summary>
		/// Office 2010 frame: gradient strips at the top (verticalLineSpacing high) and bottom
		/// (bottomAreaHeight high), the backstage tab in the top strip, outline and divider lines,
		/// then the application button on top.
		/// </summary>
		void DrawOffice2010Border(System.Drawing.Graphics g)
		{
			System.Drawing.Rectangle clientRectangle = ClientRectangle;
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(clientRectangle.X, clientRectangle.Top, clientRectangle.Width, verticalLineSpacing);
			System.Drawing.Rectangle rect2 = new System.Drawing.Rectangle(clientRectangle.X, clientRectangle.Bottom - bottomAreaHeight, clientRectangle.Width, bottomAreaHeight);
			using (System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, parentMenuColorScheme.dj, parentMenuColorScheme.dl, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
			{
				System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(4);
				blend.Positions = new[] { 0f, 0.2f, 0.8f, 1f };
				blend.Factors = new[] { 0f, 0.3f, 0.35f, 1f };
				linearGradientBrush.Blend = blend;
				g.FillRectangle(linearGradientBrush, rect);
			}
			if (backstageItem != null)
			{
				System.Drawing.Color foreColorDark = Ribbon.ForeColorDark;
				// The backstage tab text uses the dark fore color only while it is selected.
				if (!backstageItem.Selected)
				{
					foreColorDark = Ribbon.ForeColorLight;
				}
				RibbonTextRenderer textRenderer = new RibbonTextRenderer(!parentMenu.UseCompatibleTextRendering);
				backstageItem.Paint(g, textRenderer, Ribbon.bes, Ribbon.Font, foreColorDark, ClientRectangle);
			}
			using (System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush2 = new System.Drawing.Drawing2D.LinearGradientBrush(rect2, parentMenuColorScheme.dj, parentMenuColorScheme.dl, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
			{
				System.Drawing.Drawing2D.Blend blend2 = new System.Drawing.Drawing2D.Blend(4);
				blend2.Positions = new[] { 0f, 0.2f, 0.8f, 1f };
				blend2.Factors = new[] { 0f, 0.3f, 0.35f, 1f };
				linearGradientBrush2.Blend = blend2;
				g.FillRectangle(linearGradientBrush2, rect2);
			}
			using (System.Drawing.Pen pen = new System.Drawing.Pen(parentMenuColorScheme.FileMenuBorder))
			{
				// The rectangle returned by the corner outline is used for the line under the top
				// strip.
				clientRectangle = RibbonUtilities.DrawRectangleCorner(g, pen, clientRectangle);
				g.DrawLine(pen, clientRectangle.X, rect.Bottom - 1, clientRectangle.Right - 1, rect.Bottom - 1);
				g.DrawLine(pen, rect2.X, rect2.Y, rect2.Right - 1, rect2.Y);
			}
			DrawApplicationButton(g);
		}

		/// <summary>
		/// Non-2010 frame: two nested outlines, where each outline's returned rectangle feeds the
		/// next. Then come filled side strips, a top band of 14 px in two gradient halves, a bottom
		/// band, and an inner outline around the content area.
		/// </summary>
		protected override void DrawBorder(System.Drawing.Graphics g)
		{
			if (VisualStyle == VisualStyle.Office2010)
			{
				DrawOffice2010Border(g);
				return;
			}
			System.Drawing.Rectangle clientRectangle = ClientRectangle;
			using (System.Drawing.Pen pen = new System.Drawing.Pen(parentMenuColorScheme.FileMenuBorder))
			{
				clientRectangle = RibbonUtilities.DrawRectangleCorner(g, pen, clientRectangle);
			}
			using (System.Drawing.Pen pen2 = new System.Drawing.Pen(parentMenuColorScheme.FileMenuBorderLight))
			{
				clientRectangle = RibbonUtilities.DrawRectangleCorner(g, pen2, clientRectangle);
			}
			// Side strip width is (margin width minus 8) / 2, so the default margin of 12 gives 2
			// px.
			int val = (menuMargins.Width - 8) / 2;
			int val2 = 14;
			// The bottom band is bottomAreaHeight plus 2. With no bottom area it is 2 px, which is
			// below 4 and so takes the solid fill.
			int val3 = 2 + bottomAreaHeight;
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(clientRectangle.Left, clientRectangle.Top, clientRectangle.Width, val2);
			System.Drawing.Rectangle rect2 = new System.Drawing.Rectangle(clientRectangle.Left, val2, val, clientRectangle.Height - val2 - bottomAreaHeight);
			System.Drawing.Rectangle rect3 = new System.Drawing.Rectangle(clientRectangle.Right - val, val2, val, clientRectangle.Height - val2 - bottomAreaHeight);
			System.Drawing.Rectangle rect4 = new System.Drawing.Rectangle(clientRectangle.Left, clientRectangle.Bottom - val3, clientRectangle.Width, val3);
			using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(parentMenuColorScheme.FileMenuBackground))
			{
				g.FillRectangle(brush, rect2);
				g.FillRectangle(brush, rect3);
			}
			int val4 = rect.Height / 2;
			System.Drawing.Rectangle rect5 = new System.Drawing.Rectangle(rect.X, rect.Y, rect.Width, val4);
			System.Drawing.Rectangle rect6 = new System.Drawing.Rectangle(rect.X, rect5.Bottom, rect.Width, rect.Bottom - rect5.Bottom);
			using (System.Drawing.Brush brush2 = new System.Drawing.Drawing2D.LinearGradientBrush(rect5, parentMenuColorScheme.FileMenuLight, parentMenuColorScheme.FileMenuLightGradient, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
			{
				g.FillRectangle(brush2, rect5);
			}
			using (System.Drawing.Brush brush3 = new System.Drawing.Drawing2D.LinearGradientBrush(rect6, parentMenuColorScheme.FileMenuDark, parentMenuColorScheme.FileMenuDarkGradient, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
			{
				g.FillRectangle(brush3, rect6);
			}
			if (val3 >= 4)
			{
				val4 = val3 / 2;
				rect5 = new System.Drawing.Rectangle(rect4.X, rect4.Y, rect4.Width, val4 - 1);
				rect6 = new System.Drawing.Rectangle(rect4.X, rect5.Bottom, rect4.Width, rect4.Bottom - rect5.Bottom);
				using (System.Drawing.Brush brush4 = new System.Drawing.Drawing2D.LinearGradientBrush(rect5, parentMenuColorScheme.FileMenuBottomLight, parentMenuColorScheme.FileMenuBottomLightGradient, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
				{
					g.FillRectangle(brush4, rect5);
				}
				// The dark brush's gradient is anchored one pixel higher than the area it fills.
				rect6.Y -= 1;
				using (System.Drawing.Brush brush5 = new System.Drawing.Drawing2D.LinearGradientBrush(rect6, parentMenuColorScheme.FileMenuBottomDark, parentMenuColorScheme.FileMenuBottomDarkGradient, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
				{
					rect6.Y += 1;
					g.FillRectangle(brush5, rect6);
				}
			}
			else
			{
				using (System.Drawing.Brush brush6 = new System.Drawing.SolidBrush(parentMenuColorScheme.FileMenuBackground))
				{
					g.FillRectangle(brush6, rect4);
				}
			}
			// Inner frame spanning between the side strips, from the top band down to the bottom
			// band.
			System.Drawing.Rectangle rect7 = new System.Drawing.Rectangle(rect2.Right, rect.Bottom, rect3.X - rect2.Right, rect4.Top - rect.Bottom);
			using (System.Drawing.Pen pen3 = new System.Drawing.Pen(parentMenuColorScheme.FileMenuBorderLight))
			{
				rect7 = RibbonUtilities.DrawRectangleCorner(g, pen3, rect7);
			}
			using (System.Drawing.Pen pen4 = new System.Drawing.Pen(parentMenuColorScheme.FileMenuBorder))
			{
				rect7 = RibbonUtilities.DrawRectangleCorner(g, pen4, rect7);
			}
			DrawApplicationButton(g);
		}

		/// <summary>
		/// Design-time reorder: dropping an item onto another inserts its command at the target's
		/// index in the target panel's collection.
		/// </summary>
		protected override void OnDragDrop(System.Windows.Forms.DragEventArgs e)
		{
			FocusItem = null;
			if (e.Data.GetDataPresent(typeof(DesignerDragData)))
			{
				DesignerDragData jNSCQ = (DesignerDragData)e.Data.GetData(typeof(DesignerDragData));
				System.Drawing.Point point = PointToClient(new System.Drawing.Point(e.X, e.Y));
				LayoutItem jNSW = FindItemFromPoint(point.X, point.Y);
				// Dropping onto empty space or onto the dragged item itself changes nothing.
				if (jNSW != null && jNSW != jNSCQ.LayoutItem)
				{
					int num = 0;
					if (leftPanel != null && leftPanel.items.Contains(jNSW))
					{
						num = leftPanel.items.IndexOf(jNSW);
						// A command already in the target collection is moved with InsertInternal.
						// One from elsewhere is first removed by CleanupCommand and then inserted.
						if (menu.LeftCommands.Contains(jNSCQ.LayoutItem.Command))
						{
							menu.LeftCommands.InsertInternal(num, jNSCQ.LayoutItem.Command);
						}
						else
						{
							menu.CleanupCommand(jNSCQ.LayoutItem.Command);
							menu.LeftCommands.Insert(num, jNSCQ.LayoutItem.Command);
						}
					}
					else if (rightPanel != null && rightPanel.items.Contains(jNSW))
					{
						num = rightPanel.items.IndexOf(jNSW);
						if (menu.RightCommands.Contains(jNSCQ.LayoutItem.Command))
						{
							menu.RightCommands.InsertInternal(num, jNSCQ.LayoutItem.Command);
						}
						else
						{
							menu.CleanupCommand(jNSCQ.LayoutItem.Command);
							menu.RightCommands.Insert(num, jNSCQ.LayoutItem.Command);
						}
					}
					else if (bottomPanel != null && bottomPanel.items.Contains(jNSW))
					{
						num = bottomPanel.items.IndexOf(jNSW);
						if (menu.BottomCommands.Contains(jNSCQ.LayoutItem.Command))
						{
							menu.BottomCommands.InsertInternal(num, jNSCQ.LayoutItem.Command);
						}
						else
						{
							menu.CleanupCommand(jNSCQ.LayoutItem.Command);
							menu.BottomCommands.Insert(num, jNSCQ.LayoutItem.Command);
						}
					}
					// Panels are built from the collections, so the window must be measured again
					// to show the new order.
					RemeasureItems();
				}
			}
			base.OnDragDrop(e);
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Rectangle clientRectangle = ClientRectangle;
			if ((clientRectangle.Width <= 0) || (ClientRectangle.Height <= 0))
			{
				return;
			}
			// The background is filled before the early exit on an empty item list, so an empty
			// menu still shows its border.
			using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(parentMenuColorScheme.p))
			{
				e.Graphics.FillRectangle(brush, ClientRectangle);
			}
			if ((flat != null) && (flat.Count > 0))
			{
				RibbonTextRenderer textRenderer = new RibbonTextRenderer(!parentMenu.UseCompatibleTextRendering);
				textRenderer.ShowHotkeyPrefix = true;
				if (requiresRemeasure)
				{
					ComputeMenuBounds(e.Graphics);
				}
				if (requiresRecalculate)
				{
					ComputeLayout(e.Graphics, textRenderer);
				}
				System.Drawing.Color parentForeColor = ForeColor;
				if (base.Ribbon != null)
				{
					parentForeColor = base.Ribbon.ForeColorDark;
				}
				// The bottom panel is skipped here and painted after DrawBorder, because the
				// border fills the bottom band and would cover it.
				foreach (LayoutItem item in flat)
				{
					if (item != bottomPanel)
					{
						// Only items that intersect the invalidated area are painted.
						System.Drawing.Rectangle rectangle2 = System.Drawing.Rectangle.Intersect(e.ClipRectangle, item.areaBounds);
						if ((rectangle2.Width > 0) && (rectangle2.Height > 0))
						{
							item.Paint(e.Graphics, textRenderer, parentMenu.ColorScheme, Font, parentForeColor, e.ClipRectangle);
						}
					}
				}
				DrawBorder(e.Graphics);
				if (bottomPanel != null)
				{
					bottomPanel.Paint(e.Graphics, textRenderer, parentMenu.ColorScheme, Font, parentForeColor, e.ClipRectangle);
				}
			}
			else
			{
				DrawBorder(e.Graphics);
			}
			// A divider between the side panels is drawn only when both exist, along the left
			// panel's right edge.
			if ((leftPanel != null) && (rightPanel != null))
			{
				if (VisualStyle == VisualStyle.Office2010)
				{
					System.Drawing.Color x = parentMenuColorScheme.RibbonGroupBorderGradient;
					System.Drawing.Rectangle rect = new System.Drawing.Rectangle(leftPanel.areaBounds.Right, leftPanel.areaBounds.Top, 1, leftPanel.areaBounds.Height);
					System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, parentMenuColorScheme.W, x, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
					System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(4);
					blend.Positions = new[] { 0f, 0.33f, 0.85f, 1f };
					blend.Factors = new[] { 0f, 0.6f, 1f, 1f };
					linearGradientBrush.Blend = blend;
					System.Drawing.Pen pen = new System.Drawing.Pen(linearGradientBrush);
					e.Graphics.DrawLine(pen, rect.Right - 2, rect.Top, rect.Right - 2, rect.Bottom - 1);
					System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush2 = new System.Drawing.Drawing2D.LinearGradientBrush(rect, System.Drawing.Color.FromArgb(40, parentMenuColorScheme.I), System.Drawing.Color.FromArgb(128, parentMenuColorScheme.I), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
					linearGradientBrush2.Blend = blend;
					System.Drawing.Pen pen2 = new System.Drawing.Pen(linearGradientBrush2);
					e.Graphics.DrawLine(pen2, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					e.Graphics.DrawLine(pen2, rect.Right - 3, rect.Top, rect.Right - 3, rect.Bottom - 1);
					linearGradientBrush2.Dispose();
					pen2.Dispose();
					pen.Dispose();
					linearGradientBrush.Dispose();
				}
				else
				{
					using (System.Drawing.Pen pen3 = new System.Drawing.Pen(parentMenuColorScheme.r))
					{
						e.Graphics.DrawLine(pen3, leftPanel.areaBounds.Right, leftPanel.areaBounds.Top, leftPanel.areaBounds.Right, leftPanel.areaBounds.Bottom - 1);
					}
				}
			}
			if (designInMenu)
			{
				base.DrawSelectedItem(e.Graphics);
			}
		}

		/// <summary>
		/// Repaints the ribbon's control box button over the menu. On glass its rectangle is
		/// shifted up by Ribbon.bgq.
		/// </summary>
		void DrawApplicationButton(System.Drawing.Graphics g)
		{
			if (Ribbon.controlBoxButton != null)
			{
				System.Drawing.Rectangle bga = Ribbon.bga;
				if (Ribbon.IsFrameOnGlass())
				{
					bga.Y -= Ribbon.bgq;
				}
				if (Ribbon.controlBoxButton.Pushed || Ribbon.controlBoxButton.IsShowPressed())
				{
					RibbonFormPainter.b(g, bga, parentMenuColorScheme);
				}
				else if ((Ribbon.controlBoxButton.Hot || Ribbon.controlBoxButton.Active) || Ribbon.controlBoxButton.glowWithoutMouse)
				{
					// When the glow is not fully opaque, the normal button is painted first so it
					// shows through the glow.
					if (Ribbon.controlBoxButton.glowAlpha != 255)
					{
						RibbonFormPainter.a(g, bga, parentMenuColorScheme);
					}
					RibbonFormPainter.DrawApplicationButtonGlow(g, bga, Ribbon.controlBoxButton.glowAlpha, parentMenuColorScheme);
				}
				else
				{
					RibbonFormPainter.a(g, bga, parentMenuColorScheme);
				}
				if (Ribbon.GetHookForm() != null)
				{
					// The form icon is drawn 6 px in from each edge, moved 1 px right and down.
					System.Drawing.Rectangle rectangle = bga;
					rectangle.Inflate(-6, -6);
					rectangle.X++;
					rectangle.Y++;
					RibbonUtilities.DrawImage(g, Ribbon.GetFormIcon(), rectangle, true, System.Drawing.SystemColors.Window, Ribbon.IsCompositionEnabled);
				}
			}
		}

		/// <summary>
		/// Left and Right both jump between the side panels. The target is the item in the other
		/// panel at the same height, hit-tested 4 px inside its left edge, or that panel's last
		/// item if none is hit.
		/// </summary>
		public override void HandleKeyLeft()
		{
			if (FocusItem != null && ChildMenu == null)
			{
				if (rightPanel != null && rightPanel.items.Contains(FocusItem))
				{
					if (leftPanel != null)
					{
						int x = leftPanel.areaBounds.X + 4;
						int num = FocusItem.areaBounds.Top + FocusItem.areaBounds.Height / 2;
						LayoutItem jNSW = leftPanel.GetLayoutItem(x, num);
						if (jNSW == null)
						{
							FocusItem = leftPanel.LastItem;
						}
						if (jNSW != null)
						{
							FocusItem = jNSW;
						}
					}
					return;
				}
				if (leftPanel != null && leftPanel.items.Contains(FocusItem))
				{
					if (rightPanel != null)
					{
						int x2 = rightPanel.areaBounds.X + 4;
						int num2 = FocusItem.areaBounds.Top + FocusItem.areaBounds.Height / 2;
						LayoutItem jNSW2 = rightPanel.GetLayoutItem(x2, num2);
						if (jNSW2 == null)
						{
							FocusItem = rightPanel.LastItem;
						}
						if (jNSW2 != null)
						{
							FocusItem = jNSW2;
						}
					}
					return;
				}
				// In the bottom panel Left moves to the previous shown item and wraps to the last
				// shown one.
				if (bottomPanel != null && bottomPanel.items.Contains(FocusItem))
				{
					int num3 = bottomPanel.items.IndexOf(FocusItem);
					for (int i = num3 - 1; i >= 0; i--)
					{
						if (bottomPanel.items[i].isShown)
						{
							FocusItem = bottomPanel.items[i];
							return;
						}
					}
					for (int j = bottomPanel.items.Count - 1; j >= 0; j--)
					{
						if (bottomPanel.items[j].isShown)
						{
							FocusItem = bottomPanel.items[j];
							return;
						}
					}
				}
			}
			// Reached with no focus, with a child menu open, or when no shown bottom item was
			// found. A nested popup then closes itself.
			if (parentMenu is PopupMenuWindow)
			{
				CloseMenu(CommandCloseReason.Keyboard);
			}
		}

		public override bool HandleKeyRight(Win32NativeMethods.MSG msg)
		{
			if (FocusItem != null && ChildMenu == null)
			{
				// Before opening the focused item's submenu, one message is taken off the thread's
				// queue with GetMessage. Only this case returns true.
				if (FocusItem.clickable && FocusItem.HasChildren)
				{
					Win32NativeMethods.MSG nmsg = default(Win32NativeMethods.MSG);
					Win32NativeMethods.GetMessage(ref nmsg, System.IntPtr.Zero, 0u, 0u);
					ShowChildMenu(FocusItem, true);
					return true;
				}
				if (leftPanel != null && leftPanel.items.Contains(FocusItem))
				{
					if (rightPanel != null)
					{
						int x = rightPanel.areaBounds.X + 4;
						int num = FocusItem.areaBounds.Top + FocusItem.areaBounds.Height / 2;
						LayoutItem jNSW = rightPanel.GetLayoutItem(x, num);
						if (jNSW == null)
						{
							FocusItem = rightPanel.LastItem;
						}
						if (jNSW != null)
						{
							FocusItem = jNSW;
						}
					}
					return false;
				}
				if (rightPanel != null && rightPanel.items.Contains(FocusItem))
				{
					if (leftPanel != null)
					{
						int x2 = leftPanel.areaBounds.X + 4;
						int num2 = FocusItem.areaBounds.Top + FocusItem.areaBounds.Height / 2;
						LayoutItem jNSW2 = leftPanel.GetLayoutItem(x2, num2);
						if (jNSW2 == null)
						{
							FocusItem = leftPanel.LastItem;
						}
						if (jNSW2 != null)
						{
							FocusItem = jNSW2;
						}
					}
					return false;
				}
				// In the bottom panel Right moves to the next shown item and wraps to the first
				// shown one.
				if (bottomPanel != null && bottomPanel.items.Contains(FocusItem))
				{
					int num3 = bottomPanel.items.IndexOf(FocusItem);
					for (int i = num3 + 1; i < bottomPanel.items.Count; i++)
					{
						if (bottomPanel.items[i].isShown)
						{
							FocusItem = bottomPanel.items[i];
							return false;
						}
					}
					for (int j = 0; j < bottomPanel.items.Count; j++)
					{
						if (bottomPanel.items[j].isShown)
						{
							FocusItem = bottomPanel.items[j];
							return false;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Walks allItems backwards from the item before the focus. No focus, or focus at index 0,
		/// starts from the last item: with 5 items, the start is 4.
		/// </summary>
		public override void SelectPrevious()
		{
			int num = -1;
			if (FocusItem != null)
			{
				num = allItems.IndexOf(FocusItem) - 1;
			}
			int count = allItems.Count;
			if (count <= 0)
			{
				return;
			}
			if (num < 0)
			{
				num = allItems.Count - 1;
			}
			for (int i = num; i >= 0; i--)
			{
				LayoutItem jNSW = allItems[i];
				// Separators are skipped, but if the start index is 0 and that item is a
				// separator, focus goes to the last non-separator instead.
				if (jNSW.CommandType == CommandType.Separator)
				{
					if (num != 0)
					{
						continue;
					}
					jNSW = GetLastNonSeparatorItem();
					if (jNSW == null)
					{
						return;
					}
				}
				else if (jNSW.CommandType == CommandType.Gallery && !((MenuGalleryItem)jNSW).SelectLastItem())
				{
					continue;
				}
				FocusItem = jNSW;
				// Bottom-panel items and items without a command never scroll, because the bottom
				// panel lies outside the scrolled area.
				if (menu == null || jNSW.Command == null || menu.BottomCommands.Contains(jNSW.Command))
				{
					break;
				}
				// The scroll moves by exactly the overshoot: an item whose bottom is 10 px below
				// cliprect scrolls the view down 10 px.
				if (jNSW.areaBounds.Bottom > cliprect.Bottom)
				{
					VerticalScrollPosition = VerticalScrollPosition + (jNSW.areaBounds.Bottom - cliprect.Bottom);
					return;
				}
				if (jNSW.areaBounds.Top >= cliprect.Top)
				{
					break;
				}
				VerticalScrollPosition = VerticalScrollPosition - (cliprect.Top - jNSW.areaBounds.Top);
				return;
			}
		}

		/// <summary>
		/// Walks forward from the item after the focus. A trailing separator is left out of the
		/// range, so with 5 items ending in a separator the range is 0 to 3.
		/// </summary>
		public override void SelectNext()
		{
			int num = 0;
			if (FocusItem != null)
			{
				num = allItems.IndexOf(FocusItem) + 1;
			}
			int num2 = allItems.Count;
			if (num2 <= 0)
			{
				return;
			}
			LayoutItem jNSW = allItems[num2 - 1];
			if (jNSW.CommandType == CommandType.Separator)
			{
				num2--;
			}
			// Past the end it wraps: focus is cleared, the view scrolls back to the top, and the
			// next layout picks the first available item again.
			if (num > num2 - 1)
			{
				FocusItem = null;
				selectFirstAvailable = true;
				VerticalScrollPosition = 0;
				RecalculateItemPositions();
				return;
			}
			for (int i = num; i < num2; i++)
			{
				LayoutItem jNSW2 = allItems[i];
				if (jNSW2.CommandType != CommandType.Separator)
				{
					// A gallery is chosen only if it can select its first entry.
					if (jNSW2.CommandType != CommandType.Gallery || ((MenuGalleryItem)jNSW2).SelectFirstItem())
					{
						FocusItem = jNSW2;
						if (menu == null || jNSW2.Command == null || menu.BottomCommands.Contains(jNSW2.Command) || jNSW2.areaBounds.Bottom <= cliprect.Bottom)
						{
							break;
						}
						VerticalScrollPosition = VerticalScrollPosition + (jNSW2.areaBounds.Bottom - cliprect.Bottom);
						return;
					}
					continue;
				}
				// When the only remaining index is a separator, the focus wraps to the top in the
				// same way.
				if (num == num2 - 1)
				{
					FocusItem = null;
					selectFirstAvailable = true;
					VerticalScrollPosition = 0;
					RecalculateItemPositions();
				}
			}
		}

		/// <summary>
		/// Returns null when allItems is empty or holds only separators.
		/// </summary>
		LayoutItem GetLastNonSeparatorItem()
		{
			int i = allItems.Count - 1;
			while (i >= 0)
			{
				LayoutItem  item = allItems[i];
				if (item.CommandType == CommandType.Separator)
				{
					i--;
				}
				else
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// An open child menu supplies the key tips instead. Otherwise each item whose command has
		/// a key tip gets a persistent tip window, and its enabled state copies the command's.
		/// </summary>
		internal override System.Collections.Generic.IList<KeyTipItem> GetKeyTips(System.Drawing.Graphics g, RibbonTextRenderer textRenderer)
		{
			if (ChildMenu != null)
			{
				return ChildMenu.GetKeyTips(g, textRenderer);
			}
			System.Collections.Generic.IList<KeyTipItem> list = new System.Collections.Generic.List<KeyTipItem>();
			if (base.Ribbon != null)
			{
				foreach (LayoutItem current in allItems)
				{
					if (current.Command is IKeyTipProvider)
					{
						IKeyTipProvider jNSC = (IKeyTipProvider)current.Command;
						if (jNSC.HasKeyTip)
						{
							System.Drawing.Point keyTipLocation = current.GetKeyTipLocation(g, textRenderer, Font, jNSC.KeyTip);
							// Tips whose anchor lies above or below the client area, such as items
							// scrolled out of view, are left out.
							if (keyTipLocation.Y < ClientRectangle.Bottom && keyTipLocation.Y >= ClientRectangle.Top)
							{
								KeyTipWindow jNSDD = new KeyTipWindow(Font, parentMenu.UseCompatibleTextRendering, jNSC.KeyTip, VisualStyle, parentMenuColorScheme);
								jNSDD.CenterText = true;
								jNSDD.IsEnabled = current.Command.IsEnabled;
								jNSDD.Persistent = true;
								jNSDD.Show(parentMenu.ParentControl, PointToScreen(keyTipLocation));
								KeyTipItem item = new KeyTipItem(jNSC.KeyTip, current.Command, current, jNSDD, jNSDD.IsEnabled);
								list.Add(item);
							}
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Maps a design-time selection to this menu. It returns true when the selection belongs
		/// here, and closes the popup when neither this menu nor its child claims it.
		/// </summary>
		internal override bool OnComponentSelected(System.ComponentModel.Design.ISelectionService sS)
		{
			EndItemEdit(false);
			if (sS != null && sS.SelectionCount > 0)
			{
				foreach (System.ComponentModel.Component current in sS.GetSelectedComponents())
				{
					if (current is CommandBase)
					{
						CommandBase commandBase = current as CommandBase;
						// Selecting the command this menu drops from clears the item highlight but
						// keeps the menu open.
						if (DropDownItem == current)
						{
							DesignSelectedItem = null;
							return true;
						}
						// A gallery entry is matched through its parent command, and only clears
						// the highlight.
						bool flag = commandBase is GalleryItem;
						foreach (LayoutItem current2 in allItems)
						{
							if (flag)
							{
								if (current2.Command == commandBase.ParentCommand)
								{
									DesignSelectedItem = null;
									return true;
								}
							}
							else if (current2.Command == commandBase)
							{
								DesignSelectedItem = current2;
								return true;
							}
						}
					}
				}
				DesignSelectedItem = null;
				// The child menu gets the selection next. If it does not claim it either, this
				// popup closes.
				if (ChildMenu != null)
				{
					if (!ChildMenu.OnComponentSelected(sS))
					{
						ClosePopup();
					}
					return false;
				}
				ClosePopup();
				return false;
			}
			// With an empty selection the highlight is cleared and the child is told, but nothing
			// closes.
			DesignSelectedItem = null;
			if (ChildMenu != null)
			{
				ChildMenu.OnComponentSelected(sS);
				return false;
			}
			return false;
		}
	}




}
