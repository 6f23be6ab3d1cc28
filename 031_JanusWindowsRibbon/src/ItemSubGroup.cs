/*
 * Manages one group of ribbon items that share a command type, for two jobs: shrinking the group
 * and moving keyboard focus within it. To shrink, a caller asks ResizeToNextSize whether another
 * step is possible and then calls PerformNextResize, which changes the items and sets
 * VisibilityIsUndefined. Once that flag reads true, ResizeToNextSize offers no further steps. The
 * Select methods walk the items list from a given item, skip separators, hand off to nested ILayoutNavigator
 * items, and otherwise set owner.ActiveInputItem. ComputeLayout then spreads the trailing items
 * that don't fill a whole MaxItemRows set down the available height.
 */
using System.Collections.Generic;
using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.Ribbon
{
	internal class ItemSubGroup
	{
		public IList<LayoutItem> items;
		private int groupTitleRealWidth;
		private ICommandHost owner;
		public CommandType commandsType;
		private bool visibilityIsUndefined;
		private int groupTitleAlpha;

		public ItemSubGroup(ICommandHost owner, CommandType commandsType)
		{
			items = new List<LayoutItem>();
			this.owner = owner;
			this.commandsType = commandsType;
		}

		// The width of the column the group element (RibbonGroupItem) measures for these items while it
		// splits its commands into sub groups.
		public int Width { get; set; }

		public int GroupTitleAlpha
        {
            get { return groupTitleAlpha; }
            set { groupTitleAlpha = value; }
        }

		public int GroupTitleRealWidth
        {
            get { return groupTitleRealWidth; }
            set { groupTitleRealWidth = value; }
        }

        public bool VisibilityIsUndefined
		{
			get
			{
				// For large buttons the stored flag can be overridden. The last Count/3*3 items
				// are checked from the end (for 7 items, indexes 6 down to 1). Any small one among
				// them with both drawsImage and drawsText set makes this read false, so another resize step is
				// still offered.
				if (commandsType == CommandType.LargeButton && visibilityIsUndefined && items.Count > 1)
				{
					for (int count = items.Count / 3 * 3, offset = 1; offset <= count; offset++)
					{
						ButtonItem button = (ButtonItem)items[items.Count - offset];

						if (button.SizeStyle == CommandSizeStyle.Small && button.drawsImage && button.drawsText)
						{
							return false;
						}
					}
				}
				return visibilityIsUndefined;
			}

			set
			{
				visibilityIsUndefined = value;
			}
		}

		/// <summary>
		/// Unions the areaBounds rectangles of all items by tracking their extreme edges; an empty group
		/// gives Rectangle.Empty.
		/// </summary>
		public Rectangle GetBounds()
		{
			if (items.Count > 0)
			{
				LayoutItem item = items[0];

				int left = item.areaBounds.Left;
				int top = item.areaBounds.Top;
				int right = item.areaBounds.Right;
				int bottom = item.areaBounds.Bottom;

				for (int i = 1; i < items.Count; i++)
				{
					item = items[i];

					Rectangle ml = item.areaBounds;

					if (ml.Top < top)
					{
						top = ml.Top;
					}

					if (ml.Left < left)
					{
						left = ml.Left;
					}

					if (ml.Bottom > bottom)
					{
						bottom = ml.Bottom;
					}

					if (ml.Right > right)
					{
						right = ml.Right;
					}
				}

				return new Rectangle(left, top, right - left, bottom - top);
			}
			return Rectangle.Empty;
		}

		public IList<LayoutItem> GetItems()
		{
			return items;
		}

		public bool Contains(CommandBase command)
		{
			foreach (LayoutItem item in items)
			{
				if (item.Command == command)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only answers whether PerformNextResize can shrink the group further and changes nothing;
		/// a group whose VisibilityIsUndefined reads true counts as fully shrunk.
		/// </summary>
		public bool ResizeToNextSize(bool considerGroupSize)
		{
			if (VisibilityIsUndefined)
			{
				return false;
			}
			switch (commandsType)
			{

				case CommandType.ButtonGroup:
					return false;

				case CommandType.SmallButton:
					// Small buttons can lose their text only when no item is a container control
					// and every item has both drawsImage and drawsText set.
					foreach (LayoutItem item in items)
					{
						if (item.CommandType == CommandType.ContainerControl)
						{
							return false;
						}

						if (!item.drawsImage || !item.drawsText)
						{
							return false;
						}
					}

					return true;

				case CommandType.LargeButton:
					if (items.Count > 1)
					{
						return true;
					}
					return false;

				case CommandType.Box:
					return ((CommandBoxItem)items[0]).AllowAutoSizeItems();

				case CommandType.Gallery:
					return ((GalleryLayoutItem)items[0]).ResizeToNextSize(considerGroupSize);

				case CommandType.ContainerControl:
					return false;

				default:
					return false;

			}
		}

		/// <summary>
		/// Applies one shrink step for the group's type, then sets VisibilityIsUndefined so
		/// ResizeToNextSize stops offering steps. Call it only after ResizeToNextSize returned
		/// true, because the SmallButton and LargeButton cases cast every affected item to ButtonItem.
		/// </summary>
		public void PerformNextResize()
		{
			switch (commandsType)
			{
				case CommandType.SmallButton:
					foreach (ButtonItem item in items)
					{
						item.ShowText = false;
					}
					break;

				case CommandType.LargeButton:
					// Covers the same range as the VisibilityIsUndefined check. Large buttons
					// become small first, and buttons that are already small lose their text, so
					// two steps take a large button to small without text.
					for (int count = items.Count / 3 * 3, offset = 1; offset <= count; offset++)
					{
						ButtonItem button = (ButtonItem)items[items.Count - offset];

						if (button.SizeStyle == CommandSizeStyle.Large)
						{
							button.SizeStyle = CommandSizeStyle.Small;
						}
						else
						{
							button.ShowText = false;
						}
					}
					break;

				case CommandType.Gallery:
					{
						GalleryLayoutItem gallery = items[0] as GalleryLayoutItem;

						if (gallery != null)
						{
							// Each call drops one column and sets columnsShrunk. The flag follows
							// IsAtMinimumSize here, and the early return skips the unconditional
							// assignment below.
							gallery.Columns--;
							gallery.columnsShrunk = true;
							VisibilityIsUndefined = gallery.IsAtMinimumSize();
							return;
						}
						break;
					}
			}

			VisibilityIsUndefined = true;
		}

		/// <summary>
		/// All four directional methods follow one pattern: start next to current, or at index 0
		/// when current is null, and skip separators. A chosen ILayoutNavigator picks its own inner item from
		/// a null start; any other chosen item becomes active. False means nothing was chosen and
		/// the active item is unchanged.
		/// </summary>
		internal bool SelectPreviousDown(LayoutItem current)
		{
			int startIndex = 0;

			if (current != null)
			{
				startIndex = items.IndexOf(current) - 1;
			}

			LayoutItem target = null;

			for (int i = startIndex; i >= 0; i--)
			{
				LayoutItem candidate = items[i];

				if (candidate.Command is SeparatorCommand)
				{
					continue;
				}

				if (current == null && candidate is ILayoutNavigator)
				{
					return ((ILayoutNavigator)candidate).MovePrevious(current);
				}

				target = candidate;
				break;
			}

			if (target != null)
			{
				if (target is ILayoutNavigator)
				{
					return ((ILayoutNavigator)target).MovePrevious(null);
				}

				owner.ActiveInputItem = target;
				return true;
			}
			return false;
		}

		internal bool SelectNextDown(LayoutItem current)
		{
			int startIndex = 0;

			if (current != null)
			{
				startIndex = items.IndexOf(current) + 1;
			}

			LayoutItem target = null;

			for (int i = startIndex; i < items.Count; i++)
			{
				LayoutItem candidate = items[i];

				if (candidate.Command is SeparatorCommand)
				{
					continue;
				}

				if (current == null && candidate is ILayoutNavigator)
				{
					return ((ILayoutNavigator)candidate).MoveNext(current);
				}

				target = candidate;
				break;
			}

			if (target != null)
			{
				if (target is ILayoutNavigator)
				{
					return ((ILayoutNavigator)target).MoveNext(null);
				}

				owner.ActiveInputItem = target;
				return true;
			}
			return false;
		}

		internal bool SelectNextRight(LayoutItem current)
		{
			int startIndex = 0;

			if (current != null)
			{
				startIndex = items.IndexOf(current) + 1;
			}

			LayoutItem target = null;

			for (int i = startIndex; i < items.Count; i++)
			{
				LayoutItem candidate = items[i];

				if (candidate.Command is SeparatorCommand)
				{
					continue;
				}

				if (current == null)
				{
					if (candidate is ILayoutNavigator)
					{
						return ((ILayoutNavigator)candidate).MoveRight(current);
					}

					target = candidate;
					break;
				}

				// Only items to the right of current count. One with the same nc is taken at once.
				// Otherwise a candidate with a lower nc than current replaces the target, and
				// among the others the lowest nc wins. Example with current at nc 1: A (nc 2) is
				// kept, then B (nc 0) replaces it, then a later C (nc 1) ends the scan.
				if (candidate.areaBounds.X > current.areaBounds.X)
				{
					if (current.rowIndex == candidate.rowIndex)
					{
						target = candidate;
						break;
					}

					if (candidate.rowIndex < current.rowIndex)
					{
						target = candidate;
						continue;
					}
					if (target == null || target.rowIndex > candidate.rowIndex)
					{
						target = candidate;
						continue;
					}
				}
			}

			if (target != null)
			{
				if (target is ILayoutNavigator)
				{
					return ((ILayoutNavigator)target).MoveRight(null);
				}

				owner.ActiveInputItem = target;
				return true;
			}
			return false;
		}

		internal bool SelectNextLeft(LayoutItem current)
		{
			int startIndex = 0;

			if (current != null)
			{
				startIndex = items.IndexOf(current) - 1;
			}

			LayoutItem target = null;

			for (int i = startIndex; i >= 0; i--)
			{
				LayoutItem candidate = items[i];

				if (candidate.Command is SeparatorCommand)
				{
					continue;
				}

				if (current == null)
				{
					if (candidate is ILayoutNavigator)
					{
						return ((ILayoutNavigator)candidate).MoveLeft(current);
					}

					target = candidate;
					break;
				}

				// Scanning leftwards, an item with the same nc ends the scan. Any other item to
				// the left replaces the target, so the last one met (lowest index) wins.
				if (candidate.areaBounds.X < current.areaBounds.X)
				{
					if (current.rowIndex == candidate.rowIndex)
					{
						target = candidate;
						break;
					}

					if (candidate.rowIndex < current.rowIndex)
					{
						target = candidate;
					}
					target = candidate;
				}
			}

			if (target != null)
			{
				if (target is ILayoutNavigator)
				{
					return ((ILayoutNavigator)target).MoveLeft(null);
				}

				owner.ActiveInputItem = target;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves forward only while items have a larger nc than current, and activates the first
		/// non-separator. A ILayoutNavigator is asked to select its first item and becomes active itself if it
		/// declines.
		/// </summary>
		internal bool SelectFirstUp(LayoutItem current)
		{
			int startIndex = 0;

			if (current != null)
			{
				startIndex = items.IndexOf(current) + 1;
			}

			for (int i = startIndex; i < items.Count; i++)
			{
				LayoutItem item = items[i];

				if (current != null && current.rowIndex >= item.rowIndex)
				{
					break;
				}

				if (item.Command is SeparatorCommand)
				{
					continue;
				}

				if (item is ILayoutNavigator && ((ILayoutNavigator)item).SelectFirstItem())
				{
					return true;
				}

				owner.ActiveInputItem = item;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Mirrors SelectFirstUp: it walks back from just before current, or from the last item,
		/// while items have a smaller nc than current.
		/// </summary>
		internal bool SelectLastDown(LayoutItem current)
		{
			for (int startIndex = ((current != null) ? (items.IndexOf(current) - 1) : (items.Count - 1)), i = startIndex; i >= 0; i--)
			{
				LayoutItem item = items[i];

				if (current != null && current.rowIndex <= item.rowIndex)
				{
					break;
				}

				if (item.Command is SeparatorCommand)
				{
					continue;
				}

				if (item is ILayoutNavigator && ((ILayoutNavigator)item).SelectLastItem())
				{
					return true;
				}

				owner.ActiveInputItem = item;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Stacks item heights into columns no taller than maxHeight and starts a new column when
		/// the next item would overflow, so usedHeight ends as the height of the last column.
		/// </summary>
		public void ComputeLayout(int maxHeight, int commandHeight)
		{
			int usedHeight = 0;
			for (int i = 0; i < items.Count; i++)
			{
				LayoutItem item = items[i];

				if (usedHeight + item.areaBounds.Height > maxHeight)
				{
					usedHeight = item.areaBounds.Height;
					continue;
				}
				usedHeight += item.areaBounds.Height;
			}

			// Example: 4 items of height 22, maxHeight 66 and MaxItemRows 3 give usedHeight 22 and
			// lastRowStart 3. maxHeight stays 66, spacing is (66 - 22) / 2 = 22, and item 3 moves
			// down 22. When the count divides evenly, the loop below does nothing.
			int lastRowStart = items.Count - items.Count % owner.MaxItemRows;

			if (usedHeight >= maxHeight)
			{
				return;
			}

			maxHeight -= (items.Count - lastRowStart - 1) * commandHeight;

			int spacing = (maxHeight - usedHeight) / (items.Count - lastRowStart + 1);
			for (int j = lastRowStart; j < items.Count; j++)
			{
				LayoutItem item = items[j];

				item.MoveY(item.areaBounds.Y + spacing * (j - lastRowStart + 1));
			}
		}
	}
}
