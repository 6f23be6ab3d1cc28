namespace Janus.Windows.TimeLine
{
	using System;
	using System.Drawing;

	/// <summary>
	/// Represents the method that handles the <see cref="TimeLine.DrawTimeLineArea"/> event of the
	/// <see cref="TimeLine"/> class.
	/// </summary>
	public class DrawTimeLineAreaEventArgs : EventArgs
	{
		private Brush foreBrush;
		private System.Drawing.Graphics g;
		private object itemDraw;
		private Rectangle rect;
		private DateTime dt;
		private TimeLine timeline;
		
		private Brush backBrush;
		private TimeLineFormatStyle formatStyle;
		private OwnerDrawnArea area;
		private bool handled;
		private Janus.Windows.TimeLine.Internal.LayoutRow _auxInt;
		private Janus.Windows.TimeLine.Internal.LayoutRow previousRow;

		internal DrawTimeLineAreaEventArgs(
			System.Drawing.Graphics g, TimeLine timeline, OwnerDrawnArea area, Rectangle rect, object itemDraw, Brush foreBrush, System.DateTime dt)
		{
			this.g = g;
			this.area = area;
			this.rect = rect;
			this.itemDraw = itemDraw;
			this.timeline = timeline;
			this.foreBrush = foreBrush;
			this.dt = dt;
		}

		/// <summary>
		/// Gets the Graphics object.
		/// </summary>
		public System.Drawing.Graphics Graphics
		{
			get { return g; }
		}

		/// <summary>
		/// Gets the rectangle bounds to be displayed.
		/// </summary>
		public Rectangle Bounds
		{
			get { return rect; }
		}

		/// <summary>
		/// Gets the DateTime value.
		/// </summary>
		public DateTime DateTime
		{
			get
			{
				if (this.Item != null)
					return this.Item.StartTime;
				else
					return dt;
			}
		}

		/// <summary>
		/// Gets the TimeLineItem object.
		/// </summary>
		public TimeLineItem Item
		{
			get
			{
				if (itemDraw is TimeLineItem)
					return itemDraw as TimeLineItem;
				return null;
			}
		}

		internal Janus.Windows.TimeLine.Internal.LayoutRow _AuxInt
		{
			get { return _auxInt; }
			set { _auxInt = value; }
		}

		/// <summary>
		/// The row drawn just before this one; the default group row and row header drawing read it
		/// back to join their borders.
		/// </summary>
		internal void SetPreviousRow(Janus.Windows.TimeLine.Internal.LayoutRow previousRow)
		{
			this.previousRow = previousRow;
		}

		internal Janus.Windows.TimeLine.Internal.LayoutRow GetPreviousRow()
		{
			return previousRow;
		}

		/// <summary>
		/// Gets the TimeLineRow object.
		/// </summary>
		public TimeLineGroupRow GroupRow
		{
			get
			{
				try
				{
					if (itemDraw != null)
					{
						if (this.OwnerDrawnArea == OwnerDrawnArea.GroupRow)
						{
							Janus.Windows.TimeLine.Internal.LayoutRow sharedEntry = itemDraw as Janus.Windows.TimeLine.Internal.LayoutRow;
							if (sharedEntry != null)
								return this.timeline.GetGroupRow(sharedEntry.Node);
						}
						else if (this.OwnerDrawnArea == OwnerDrawnArea.RowHeader)
						{
							Janus.Windows.TimeLine.Internal.LayoutRow sharedEntry = itemDraw as Janus.Windows.TimeLine.Internal.LayoutRow;
							if (sharedEntry != null)
								return sharedEntry.GroupRow;
						}
						else if (this.OwnerDrawnArea == OwnerDrawnArea.Items)
						{
							TimeLineItem item = itemDraw as TimeLineItem;
							if (item != null)
								return item.ParentRow;
						}
					}
					return null;
				}
				catch
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Draws the item background with default fill brush.
		/// </summary>
		public void PaintBackground()
		{
			timeline.DrawAreaDefault(this, itemDraw);
		}

		/// <summary>
		/// Gets the brush to be used to fill the background, using the UI style and the OwnerDrawnArea properties.
		/// </summary>
		public Brush BackBrush
		{
			get
			{
				if (backBrush == null)
					backBrush = timeline.GetAreaBackBrush(this);
				return backBrush;
			}
		}

		/// <summary>
		/// Gets the foreground brush to be used to fill the background, using the UI style and the OwnerDrawnArea properties.
		/// </summary>
		public Brush ForeBrush
		{
			get
			{
				if (foreBrush == null)
					foreBrush = timeline.GetAreaForeBrush(this);
				return foreBrush;
			}
		}

		/// <summary>
		/// Gets the TimeLineFormatStyle object.
		/// </summary>
		public TimeLineFormatStyle FormatStyle
		{
			get
			{
				if (formatStyle == null)
					formatStyle = timeline.GetAreaFormatStyle(this);
				return formatStyle;
			}
		}
		
		/// <summary>
		/// Gets a value defining the drawing area.
		/// </summary>
		public OwnerDrawnArea OwnerDrawnArea
		{
			get { return area; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating if the default operation must be performed.
		/// </summary>
		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}
	}
}
