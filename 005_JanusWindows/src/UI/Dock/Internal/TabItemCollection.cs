// The tabs of a tab group's strip (HorizTabGroupLayout): measured together, then laid side by side
// from the strip's left indent; tab bounds are relative to the strip.
using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class TabItemCollection : IEnumerable
	{
		private const int Indent = 2;

		private ArrayList _tabs = new ArrayList();
		private Rectangle _bounds;
		private int _spacing;

		internal int Count
		{
			get { return _tabs.Count; }
		}

		internal TabItem this[int index]
		{
			get { return (TabItem)_tabs[index]; }
		}

		/// <summary>
		/// The strip's bounds in the group's client coordinates.
		/// </summary>
		internal Rectangle Bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		/// <summary>
		/// Where the first tab starts in the strip.
		/// </summary>
		internal int XOffset
		{
			get { return Indent; }
		}

		internal void Add(TabItem tab)
		{
			_tabs.Add(tab);
		}

		public IEnumerator GetEnumerator()
		{
			return _tabs.GetEnumerator();
		}

		/// <summary>
		/// Measures each tab in its panel's style and returns the room of the row: the tabs' widths
		/// with spacing between them, and the tallest tab (or height when that is larger).
		/// </summary>
		internal Size GetSize(Graphics g, Font font, int spacing, int height)
		{
			_spacing = spacing;
			int width = Indent;
			int rowHeight = height;
			foreach (TabItem tab in _tabs)
			{
				UIFormatStyle style = tab.Panel.GetFormatStyle(ButtonState.Normal);
				tab.Size = tab.GetSize(g, style, font, height, ItemOrientation.Horizontal);
				width += tab.Size.Width + spacing;
				if (tab.Size.Height > rowHeight)
					rowHeight = tab.Size.Height;
			}
			return new Size(width, rowHeight);
		}

		/// <summary>
		/// Places the tabs in a row of the measured height; when the row is wider than the strip,
		/// every tab gives up the same share of its width.
		/// </summary>
		internal void PerformLayout(Size size, Size available)
		{
			if (_tabs.Count == 0)
				return;
			int excess = size.Width - available.Width;
			int cut = excess > 0 ? (excess + _tabs.Count - 1) / _tabs.Count : 0;
			int x = Indent;
			foreach (TabItem tab in _tabs)
			{
				int width = Math.Max(tab.Size.Width - cut, 8);
				tab.Size = new Size(width, size.Height);
				tab.Location = new Point(x, 0);
				x += width + _spacing;
			}
		}
	}
}
