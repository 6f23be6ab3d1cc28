/*
 * Keeps an ordered list of LayoutItem objects for one control and holds each item's Owner and
 * Index in step with its place in the list. Items call Invalidate to repaint part of the control.
 * Lookups find an item by command, by tab page or by stored Index.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Internal
{
	[global::System.Reflection.DefaultMember("Item")]
	internal class LayoutItemCollection : CollectionBase
	{
		private Control owner;

		// The control that holds the items and repaints where one changes.
		internal LayoutItemCollection(Control owner)
		{
			this.owner = owner;
		}

		internal void Invalidate(Rectangle bounds)
		{
			// The true argument makes Control.Invalidate repaint child controls inside the
			// rectangle too.
			this.owner.Invalidate(bounds, true);
		}

		public void Add(LayoutItem item)
		{
			item.Owner = this;
			// Appending needs no renumbering. The new item's Index is the count before the add, so
			// it is 3 in a list of three.
			item.Index = base.List.Count;
			base.List.Add(item);
		}

		public void Insert(int index, LayoutItem item)
		{
			// An index past the end is clamped so the item is appended. A negative index is passed
			// on unchanged.
			if (index > base.List.Count)
			{
				index = base.List.Count;
			}
			item.Owner = this;
			base.List.Insert(index, item);
			this.Renumber();
		}

		public int IndexOf(LayoutItem item)
		{
			return base.List.IndexOf(item);
		}

		public void Remove(LayoutItem item)
		{
			if (base.List.Contains(item))
			{
				item.Owner = null;
				item.Index = -1;
				base.List.Remove(item);
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			// Runs after any removal through the base list, RemoveAt included. It numbers the
			// remaining items again from 0.
			this.Renumber();
		}

		private void Renumber()
		{
			for (int i = 0; i < base.Count; i++)
			{
				((LayoutItem)base.InnerList[i]).Index = i;
			}
		}

		public CommandLayoutItem GetCommandItem(int index)
		{
			return (CommandLayoutItem)base.List[index];
		}

		/// <summary>
		/// Casts every item to CommandLayoutItem, so the list must hold only command items; the
		/// tab-page overload needs only tab items in the same way.
		/// </summary>
		public CommandLayoutItem Find(UICommand command)
		{
			IEnumerator enumerator = base.List.GetEnumerator();
			while (enumerator.MoveNext())
			{
				CommandLayoutItem commandItem = (CommandLayoutItem)enumerator.Current;
				if (commandItem.Command.Equals(command))
				{
					return commandItem;
				}
			}
			return null;
		}

		public TabLayoutItem Find(UITabPage tabPage)
		{
			IEnumerator enumerator = base.List.GetEnumerator();
			while (enumerator.MoveNext())
			{
				TabLayoutItem tabItem = (TabLayoutItem)enumerator.Current;
				if (tabItem.TabPage.Equals(tabPage))
				{
					return tabItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Looks for an item whose stored Index matches. If none does, it falls back to the list
		/// position, which throws when index is out of range.
		/// </summary>
		public LayoutItem GetItemByIndex(int index)
		{
			IEnumerator enumerator = base.List.GetEnumerator();
			while (enumerator.MoveNext())
			{
				LayoutItem item = (LayoutItem)enumerator.Current;
				if (item.Index == index)
				{
					return item;
				}
			}
			return (LayoutItem)base.List[index];
		}

		public bool Contains(LayoutItem item)
		{
			return base.List.Contains(item);
		}
	}
}
