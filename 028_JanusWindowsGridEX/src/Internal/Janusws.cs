/*
 * Declares paint event data (a Graphics, the bounds to draw in and a Handled flag a handler can
 * set) and an ordered collection of ChildControlInfo items. Extent is a value that callers set and
 * read, not computed here.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
	internal class PaintItemEventArgs : EventArgs
	{
		private Graphics graphics;
		private Rectangle bounds;
		private bool handled;

		public Graphics Graphics { get { return this.graphics; } }
		public Rectangle Bounds { get { return this.bounds; } }
		public bool Handled { get { return this.handled; } set { this.handled = value; } }
	}

	internal class ChildControlInfoCollection : IEnumerable
	{
		private ArrayList list;
		private int extent;
		internal int Count { get { return list.Count; } }
		internal ChildControlInfo this[int index] { get { return (ChildControlInfo)list[index]; } }
		internal void Add(ChildControlInfo item)
		{
			this.list.Add(item);
		}
		internal void AddFirst(ChildControlInfo item)
		{
			this.Insert(0, item);
		}
		internal void Insert(int index, ChildControlInfo item)
		{
			this.list.Insert(index, item);
		}
		/// <summary>
		/// Each item's child grid is disposed and its reference cleared before the list is emptied.
		/// </summary>
		internal void Clear()
		{
			foreach (ChildControlInfo childControlScreenInformation in this.list)
			{
				childControlScreenInformation.DisposeChildGrid();
			}
			this.list.Clear();
		}
		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}
		internal int Extent { get { return this.extent; } set { this.extent = value; } }
	}
}
