/*
 * Lays out and paints one panel of a popup menu's command box. CalculateFullItemWidth builds one
 * layout item per visible command and measures the panel, ComputeLayout then positions the items,
 * and Paint draws them, so that call order is required. Left and Right panels stack their items in
 * rows, and the Bottom panel lines them up right to left in a single row. The owning
 * PopupMenuWindow (menuOwner) supplies the font, the command being edited, the design mode, focus
 * and child menus. Through ICommandLayout the designer adds commands to this panel's collection,
 * and the Bottom panel accepts only small buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using Janus.Windows.Ribbon.Design;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Summary description for ControlBoxPanelItem.
	/// </summary>
	internal class ControlBoxPanelItem : LayoutItem, ICommandLayout
	{
		#region Private Members

		/// <summary>
		/// Rebuilt from scratch by each CalculateFullItemWidth, in command order, with the designer
		/// item last while designing; null until that first call.
		/// </summary>
		internal IList<LayoutItem> items;
		private CommandCollection m_commands;
		private PopupMenuWindow menuOwner;
		/// <summary>
		/// Row height for small items, handed to GetLayoutItemHeight when ComputeLayout stacks
		/// rows.
		/// </summary>
		private int smallItemHeight;
		private ControlBoxPanelType panelType;
		private LayoutItem focusedItem;
		private LayoutItem pressedItem;
		private NewCommandDesignerItem containerLayoutItem;

		#endregion

		#region Constructor

		/// <summary>
		/// The base gets no command and no layout owner; the commands are read at each
		/// CalculateFullItemWidth, not here.
		/// </summary>
		public ControlBoxPanelItem(CommandCollection commands, ICommandHost owner, PopupMenuWindow menuOwner, int smallItemHeight, ControlBoxPanelType panelType)
			: base(null, owner, null)
		{
			m_commands = commands;
			this.menuOwner = menuOwner;
			this.smallItemHeight = smallItemHeight;
			this.panelType = panelType;
		}

		#endregion

		#region IDisposable Members

		public override void Dispose()
		{
			// The panel keeps no hover timers; its pressed and hot items are pressedItem and
			// focusedItem.
			pressedItem = null;
			m_commands = null;
			focusedItem = null;
			menuOwner = null;
			(this as LayoutItem).Owner = null;
			items.Clear();
		}

		#endregion

		#region ICommandLayout Members

		bool ICommandLayout.CanAddCommand(CommandType commandType)
		{
			// The Bottom panel is one small-height row (see GetContentHeight), so only small
			// buttons fit.
			if (panelType == ControlBoxPanelType.Bottom && commandType != CommandType.SmallButton)
			{
				return false;
			}

			return true;
		}

		void ICommandLayout.AddNewCommand(CommandBase command, bool editItem)
		{
			if (menuOwner != null)
			{
				// Passing this panel's collection makes the new command land in this panel; with
				// no menu owner, nothing is added.
				menuOwner.AddDesignCommand(command, m_commands, editItem);
			}
		}

		Point ICommandLayout.PointToScreen(Point clientPoint)
		{
			if (menuOwner != null)
			{
				return menuOwner.PointToScreen(clientPoint);
			}
			// With no menu window to convert through, the point comes back unchanged.
			return clientPoint;
		}

		Control ICommandLayout.Control
		{
			get { return menuOwner; }
		}

		ImageList ICommandLayout.DesingerImageList
		{
			get
			{
				if (menuOwner != null && menuOwner.Ribbon != null)
				{
					return menuOwner.Ribbon.ImageList;
				}
				return null;
			}
		}

		#endregion

		#region Public Members

		public override AccessibleRole AccessibleRole
		{
			get { return AccessibleRole.Grouping; }
		}

		// The designer's new-command item at the end of the panel while the menu is designed.
		public NewCommandDesignerItem ContainerLayoutItem
		{
			get
			{
				if (containerLayoutItem == null)
				{
					// Created lazily on first read, with false as its third argument.
					containerLayoutItem = new NewCommandDesignerItem(this.Owner, this, false);
				}
				return containerLayoutItem;
			}
			set
			{
				// Replacing the item disposes the old one; setting the same instance does nothing,
				// and after setting null the next read creates a fresh item.
				if (containerLayoutItem != value)
				{
					if (containerLayoutItem != null)
					{
						containerLayoutItem.Dispose();
					}
					containerLayoutItem = value;
				}
			}
		}

		internal LayoutItem FocusedItem
		{
			get { return focusedItem; }
			set
			{
				if (focusedItem != value)
				{
					focusedItem = value;
					Invalidate();
				}
			}
		}

		internal LayoutItem PressedItem
		{
			get { return pressedItem; }
			set
			{
				if (pressedItem != value)
				{
					pressedItem = value;
					Invalidate();
				}
			}
		}

		protected LayoutItem CreateLayoutItem(CommandBase command)
		{
			// The command being edited in the designer gets a CommandEditItem, kept in
			// menuOwner.editItem, instead of its normal item; it is large only for a button on the
			// Left panel, where buttons otherwise become LargeMenuItems.
			if (command == menuOwner.editingCommand)
			{
				CommandSizeStyle style = CommandSizeStyle.Small;
				if (command is ButtonCommand && panelType == ControlBoxPanelType.Left)
				{
					style = CommandSizeStyle.Large;
				}
				menuOwner.editItem = new CommandEditItem(command, menuOwner, style);
				return menuOwner.editItem;
			}

			switch (command.CommandType)
			{
				case CommandType.Gallery:
					return new MenuGalleryItem(command as Gallery, this.Owner, -1, menuOwner);

				case CommandType.ContainerControl:
					// The flag passed is false only on the Bottom panel.
					return new MenuContainerControlItem(command as ContainerControlCommand, this.Owner, panelType != ControlBoxPanelType.Bottom);

				case CommandType.Separator:
					MenuSeparatorItem separator = new MenuSeparatorItem(command, this.Owner);
					if (panelType == ControlBoxPanelType.Right)
					{
						// The right panel has no image column: its separators run from the left edge.
						separator.simpleStyle = true;
					}
					return separator;

				default:
					// Buttons differ by panel: Left uses large menu items, Bottom uses compact
					// buttons sized to the host's small image size, and Right uses ordinary menu
					// buttons.
					if (panelType == ControlBoxPanelType.Left)
					{
						return new LargeMenuItem(command as ButtonCommand, this.Owner);
					}
					else if (panelType == ControlBoxPanelType.Bottom)
					{
						return new ControlBoxBottomButtonItem(command as ButtonCommand, this.Owner, ((ICommandHost)menuOwner).SmallImageSize);
					}
					else
					{
						return new MenuButtonItem(command as ButtonCommand, this.Owner);
					}
			}
		}

		/// <summary>
		/// Both GetContentHeight and ComputeLayout use this, so the measured height equals the
		/// laid-out height. For example, a group separator is 2 px, and small buttons and unlisted
		/// types take the default small height.
		/// </summary>
		protected int GetLayoutItemHeight(LayoutItem item, int defaultSmallItemHeight)
		{
			if (item is CommandEditItem)
			{
				// CommandEditItem keeps its row height in imageWidth: the small row height, or a large image
				// plus 12 for a large command.
				return (item as CommandEditItem).imageWidth;
			}
			switch (item.CommandType)
			{
				case CommandType.LargeButton:
					return (item as LargeMenuItem).staticHeight;

				case CommandType.SmallButton:
					return defaultSmallItemHeight;

				case CommandType.Gallery:
					MenuGalleryItem galleryItem = item as MenuGalleryItem;
					return galleryItem.ViewportSize.Height;

				case CommandType.Separator:
					if (item is MenuGroupSeparatorItem)
					{
						return 2;
					}
					return (item as MenuSeparatorItem).GetHeight(menuOwner.Font);

				default:
					return defaultSmallItemHeight;
			}
		}

		public int GetContentHeight(int defaultSmallItemHeight)
		{
			int height = 0;
			
			// The Bottom panel is one row, so its height is one small row whatever the item count,
			// even zero.
			if (panelType == ControlBoxPanelType.Bottom)
			{
				return defaultSmallItemHeight;
			}

			// Sums the row heights; for example, two small rows of 22 and a group separator give
			// 22 + 22 + 2 = 46.
			foreach (LayoutItem child in items)
			{
				height += GetLayoutItemHeight(child, defaultSmallItemHeight);
			}
			return height;
		}

		internal LayoutItem GetLayoutItem(int x, int y)
		{
			// Hit test in list order: the first item whose bounds hold the point wins; null when
			// nothing is hit or items is not built yet.
			if (items != null)
			{
				foreach (LayoutItem item in items)
				{
					if (item.areaBounds.Contains(x, y))
					{
						return item;
					}
				}
			}
			return null;
		}

		internal LayoutItem LastItem
		{
			get
			{
				// Scans from the end, skipping separators; null when the list is empty or holds
				// only separators.
				for (int i = items.Count - 1; i >= 0; i--)
				{
					LayoutItem item = items[i];
					if (item.CommandType != CommandType.Separator)
					{
						return item;
					} 
				}
				return null;
			}
		}

		public bool HandleMnemonic(char mnemonic)
		{
			for (int i = 0; i < items.Count; i++)
			{
				CommandBase command = items[i].Command;

				if (command != null && command.HasMnemonic && command.IsEnabled && command.Visible && command is ButtonCommand)
				{
					// Only the command's mnemonic is lowercased, so the caller's character must
					// already be lowercase to match. The first matching item in list order handles
					// it.
					char cmdMnemonic = Char.ToLower((command as ButtonCommand).Mnemonic);
					if (mnemonic == cmdMnemonic)
					{
						menuOwner.FocusItem = items[i];
						if (menuOwner.FocusItem.HasChildren)
						{
							// An item with children opens its child menu; otherwise the popup
							// closes before the click is invoked.
							menuOwner.ShowChildMenu(menuOwner.FocusItem, true);
						}
						else
						{
							menuOwner.ClosePopup();
							command.InvokeOnClick();
						}

						return true;
					}
				}
			}

			return false;
		}

		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			items = new List<LayoutItem>();

			LayoutItem commandLayoutItem;

			foreach (CommandBase command in m_commands)
			{
                // Null and hidden commands get no item.
                if (command != null && command.Visible)
				{
					commandLayoutItem = CreateLayoutItem(command);
					items.Add(commandLayoutItem);
				}
			}

			if (menuOwner.designInMenu)
			{
				// While designing, the new-command item is appended last, so it is measured and
				// laid out like any other item.
				items.Add(ContainerLayoutItem);
			}

			int maxWidth = 0;
			foreach (LayoutItem item in items)
			{
				item.CalculateFullItemWidth(g, textRenderer, menuOwner.Font);

				if (panelType == ControlBoxPanelType.Bottom)
				{
					// Bottom: the sum of the widths plus 6 per item, e.g. 40 and 30 give 46 + 36 =
					// 82. Left and Right: the widest item.
					maxWidth += item.Width + 6 /*spacing*/;
				}
				else if (item.Width > maxWidth)
				{
					maxWidth = item.Width;
				}
			}

			Width = maxWidth;
		}

		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int panelHeight)
		{
			this.areaBounds = new Rectangle(left, top, width, panelHeight);

			int cy = top;

			if (panelType != ControlBoxPanelType.Bottom)
			{
				for (int i = 0; i < items.Count; i++)
				{
					LayoutItem item = items[i];
					int panelItemHeight = GetLayoutItemHeight(item, smallItemHeight);
					item.ComputeLayout(g, textRenderer, left, cy, width, panelItemHeight);
					// Checked after the item is laid out, against the bounds the caller gave this
					// panel.
					if (item is MenuContainerControlItem)
					{
						if (item.areaBounds.Top < this.areaBounds.Top || item.areaBounds.Bottom > this.areaBounds.Bottom)
						{
							// A container item outside the panel takes its control off the menu.
							(item as MenuContainerControlItem).RemoveControl();
						}
					}
					// For example, with top 10 and rows of 22 and 2, the second row starts at 32
					// and the next at 34.
					cy += panelItemHeight;
				}
			}
			else
			{
				// The walk runs right to left from Right + 2, so the first command is rightmost,
				// with the same 6 px gap CalculateFullItemWidth counted. For example, with Right
				// 200 and widths 40 and 30, the first item spans 162..202 and the second starts at
				// 126.
				int cx = this.areaBounds.Right + 2;
				for (int i = 0; i < items.Count; i++)
				{
					LayoutItem item = items[i];
					int itemHeight = GetLayoutItemHeight(item, smallItemHeight);

					cx -= item.Width;
					// Each item gets its own width, not the panel's, at the panel's top.
					item.ComputeLayout(g, textRenderer, cx, cy, item.Width, itemHeight);
					cx -= 6;
				}
			}
		}

		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			// Fill panel background.
			if (panelType == ControlBoxPanelType.Right)
			{
				// Only the Right panel fills its own background.
				Color backgroundColor = colorScheme.cellBackColor;
				using (Brush backBrush = new SolidBrush(backgroundColor))
				{
					g.FillRectangle(backBrush, this.areaBounds);
				}
			}

			foreach (LayoutItem item in items)
			{
				// Items outside the clip are skipped, and a painted item receives the full clip
				// rectangle, not the intersection.
				Rectangle rc = Rectangle.Intersect(clipRectangle,item.areaBounds);
				if (rc.Width > 0 && rc.Height > 0)
				{
					item.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
				}
				
			}
		}
		#endregion
	}
}
