/*
 * Measures and places a single caption or tab entry for a panel: it holds the panel, the text, the
 * orientation, the spacing values and the rectangle the entry occupies. CalculateSize measures the
 * text in the style's border font, adds a gripper size taken from the panel manager and lays both
 * out along the orientation axis. JNSBM calls it for each entry and then sets Position and
 * RectSize.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class JNSBK
	{
		private UIPanelBase _panel;
		private ItemOrientation _orientation;

		private int _extraSpace;

		private int _gapWidth;
		private JNSCI _cornerButtons;

		private Point _pos;
		private string _text;

		internal bool DrawGripperFading;
		internal bool DrawTextFading;
		private bool _showGripper;
		private bool _showText;

		private Size _rectSize;

		/// <summary>
		/// The text starts as the panel's text; the two 4-pixel values are the gaps CalculateSize
		/// adds after the gripper and after the text.
		/// </summary>
		public JNSBK(UIPanelBase panel)
		{
			_panel = panel;
			_text = panel.Text;
			ShowGripper = panel.AutoHideText;

			_orientation = ItemOrientation.Horizontal;
			_pos = Point.Empty;
			_extraSpace = 4;
			_gapWidth = 4;
			_showGripper = true;
			_showText = true;
		}

		public UIPanelBase Panel
		{
			get { return _panel; }
		}
		public Point Position
		{
			get { return _pos; }
			set { _pos = value; }
		}
		public string Text
		{
			get { return _text; }
			// Null falls back to the panel's current text.
			set 
			{
				if (value == null)
					_text = _panel.Text;
				else
					_text = value; 
			}
		}
		public JNSCI CornerButtons
		{
			get { return _cornerButtons; }
			set { _cornerButtons = value; }
		}

		public int GapWidth
		{
			get { return _gapWidth; }
			set { _gapWidth = value; }
		}
		public int ExtraSpace
		{
			get { return _extraSpace; }
			set { _extraSpace = value; }
		}

		public ItemOrientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		public bool ShowGripper
		{
			get { return _showGripper; }
			set { _showGripper = value; }
		}
		public bool ShowText
		{
			get { return _showText; }
			set { _showText = value; }
		}

		/// <summary>
		/// Also stores the orientation it was given. Any exception during measuring returns
		/// Size.Empty. Text is measured only when shown and non-empty, on one line with trailing
		/// spaces counted and vertical direction for vertical entries; each measured dimension is
		/// truncated and then increased by 1.
		/// </summary>
		public Size CalculateSize(Graphics g, UIFormatStyle style, Font font, Int32 gripGripperSize, ItemOrientation orientation)
		{
			try
			{
				_orientation = orientation;
				Font borderFont = style.BorderFont(font);

				bool drawCaptions = _showText && _text != null && _text.Length > 0;
				Size textSize = Size.Empty;
				if (drawCaptions)
				{

					using (StringFormat sf = new StringFormat())
					{
					sf.LineAlignment = StringAlignment.Center;
					sf.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces;
					if (orientation == ItemOrientation.Vertical)
						sf.FormatFlags |= StringFormatFlags.DirectionVertical;
					
					SizeF textF = g.MeasureString(_text, borderFont, 0, sf);
					textSize = new Size((int) textF.Width + 1, (int) textF.Height + 1);
					}
				}
				// Without a panel manager there is no gripper. A panel that is not auto-hidden
				// uses the caption grip size; an auto-hidden one uses the tool tab grip size, and
				// only when it has no text.
				Size gripSize = Size.Empty;
				if (_showGripper && Panel.PanelManager != null)
				{
					if (! this.Panel.AutoHideState)
						gripSize = _panel.PanelManager.CaptionGripSize(this.Panel);	
					else if (! drawCaptions)
						gripSize = _panel.PanelManager.ToolTabGripSize();
				}
				Size result;
				// Example with a 10x8 gripper, 50x14 text and both gaps 4: width 10 + 4 + 50 + 4 +
				// 4 = 72, height max(14, 8) + 4 = 18. With the gripper only, width is 10 + 4 + 4 =
				// 18; with the text only, it is 50 + 4 + 4 = 58.
				if (_orientation == ItemOrientation.Horizontal)
				{
					int width = 0;
					int gap = 0;
					width += gripSize.Width;
					if (gripSize.Width > 0)
					{
						width += _gapWidth;
						if (textSize.Width == 0)
							gap = _gapWidth;
					}
					width += textSize.Width;
					if (textSize.Width > 0)
					{
						width += _extraSpace;
						gap = _extraSpace;
					}
					width += gap;

					int height = textSize.Height;
					if (height < gripSize.Height)
						height = gripSize.Height;
					
					height += 4;		// extra for vertical margin
					result = new Size(width, height);
				}
				else
				{
					int height = 0;
					int gap = 0;
					height += gripSize.Height;
					if (gripSize.Height > 0)
					{
						height += _gapWidth;
						if (textSize.Height == 0)
							gap = _gapWidth;
					}
					height += textSize.Height;
					if (textSize.Height > 0)
					{
						height += _extraSpace;
						gap = _extraSpace;
					}
					height += gap;

					int width = textSize.Width;
					if (width < gripSize.Width)
						width = gripSize.Width;
					
					width += 4;		// extra for horizontal margin
					result = new Size(width, height);
				}

				return result;
			}
			catch
			{
				return Size.Empty;
			}
		}

		public Size RectSize
		{
			get { return _rectSize; }
			set { _rectSize = value; }
		}

		/// <summary>
		/// Combines Position and RectSize, both of which JNSBM.Calculate sets.
		/// </summary>
		public Rectangle Rectangle
		{
			get { return new Rectangle(_pos, _rectSize); }
		}
	}
}
