/*
 * Collects JNSBK entries and lays them out in a row or a column. Calculate measures each entry,
 * places the entries one after another starting at FirstInsetSpace, and then gives all entries the
 * largest cross-axis size so they line up.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class JNSBM : IEnumerable
	{
		private ArrayList _items;
		private ItemOrientation _orientation;
		private int _firstInsetSpace;

		public JNSBM()
		{
			_firstInsetSpace = 4;
			_items = new ArrayList();
		}

		public void Add(JNSBK jnParam)
		{
			_items.Add(jnParam);
		}

		public void Clear()
		{
			_items.Clear();
		}

		public int Count
		{
			get { return _items.Count; }
		}
		public ItemOrientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		/// <summary>
		/// Each entry's CornerButtons must be set, since its normal-state format style is read for
		/// measuring. Horizontal example: inset 4, widths 30 and 40, heights 18 and 20 place the
		/// entries at x = 4 and 34, make both 20 high and return (78, 20), the inset being added
		/// again at the end.
		/// </summary>
		public Size Calculate(Graphics g, Font captionFont, Int32 gripSize)
		{
			if (_orientation == ItemOrientation.Horizontal)
			{
				int place = _firstInsetSpace;
				int height = 0;
				foreach (JNSBK param in _items)
				{
					param.Position = new Point(place, 0);
					param.RectSize = param.CalculateSize(g, param.CornerButtons.GetFormatStyle(ButtonState.Normal), captionFont, gripSize, _orientation);
					
					Size sz = param.RectSize;
					if (sz.Height > height)
					{
						sz = param.RectSize;
						height = sz.Height;
					}
					
					int pl = place;
					sz = param.RectSize;
					place = pl + sz.Width ;
				}
				foreach (JNSBK param2 in _items)
				{
					Size sz2 = param2.RectSize;
					if (sz2.Height != height)
					{
						JNSBK param3 = param2;
						sz2 = param2.RectSize;
						param3.RectSize = new Size(sz2.Width, height);
					}
				}
				place += _firstInsetSpace;
				return new Size(place, height);
			}
			else
			{
				// In the vertical layout no trailing inset is added: the result is the widest
				// entry by the inset plus the sum of the heights.
				int place = _firstInsetSpace;
				int width = 0;
				foreach (JNSBK param in _items)
				{
					param.Position = new Point(0, place);
					param.RectSize = param.CalculateSize(g, param.CornerButtons.GetFormatStyle(ButtonState.Normal), captionFont, gripSize, this._orientation);
					
					Size sz = param.RectSize;
					if (sz.Width > width)
					{
						sz = param.RectSize;
						width = sz.Width;
					}
					int pl = place;
					sz = param.RectSize;
					place = pl+ sz.Height;
				}
				foreach (JNSBK param2 in _items)
				{
					Size sz2 = param2.RectSize;
					if (sz2.Width != width)
					{
						JNSBK param3 = param2;
						int num2 = width;
						sz2 = param2.RectSize;
						param3.RectSize = new Size(num2, sz2.Height);
					}
				}
				return new Size(width, place);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		public JNSBK this[int index]
		{
			get
			{
				return (JNSBK) _items[index];
			}
		}

		public int FirstInsetSpace
		{
			get { return _firstInsetSpace; }
			set { _firstInsetSpace = value; }
		}

		/// <summary>
		/// Only stored here; Calculate does not set it.
		/// </summary>
		public Rectangle Rectangle
		{
			get { return _rectangle; }
			set { _rectangle = value; }
		}
		private Rectangle _rectangle;
	}

}
