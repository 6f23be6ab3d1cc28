using System;
using Janus.Windows.GridEX.Internal;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Encapsulates the event data for custom draw events on the <see cref="T:Janus.Windows.GridEX.GridEX"/>.
	/// </summary>
	public class DrawGridAreaEventArgs : EventArgs
	{
		private GridEX gridEX;
		private JNSBR item;
		private Graphics graphics;
		private bool handled;
		private OwnerDrawnArea area;
		private Rectangle bounds;
		private Font font;
		private GridEXFormatStyle style;
		private StringFormat stringFormat;

		internal DrawGridAreaEventArgs(Graphics graphics, Rectangle bounds, Font font, GridEXFormatStyle style, StringFormat stringFormat, JNSBR item, GridEX gridEX)
		{
			switch (item.type)
			{
                case Internal.LayoutItemType.Cell:
                case Internal.LayoutItemType.CardCell:
					if (item.cell.GridEXRow.RowType == RowType.NewRecord)
						if (gridEX.View == View.TableView)
							this.area = OwnerDrawnArea.NewRowCell;
						else
							this.area = OwnerDrawnArea.NewCardCell;
					else if (gridEX.View == View.TableView)
						this.area = OwnerDrawnArea.Cell;
					else
						this.area = OwnerDrawnArea.CardCell;
					break;
				case Internal.LayoutItemType.GroupTotalCell:
					this.area = OwnerDrawnArea.GroupTotalCell;
					break;
                case Internal.LayoutItemType.TotalRowCell:
					this.area = OwnerDrawnArea.TotalRowCell;
					break;
                case Internal.LayoutItemType.GroupByBoxInfo:
					this.area = OwnerDrawnArea.GroupByBoxInfoText;
					break;
                case Internal.LayoutItemType.PreviewRow:
					this.area = OwnerDrawnArea.PreviewRow;
					break;
                case Internal.LayoutItemType.ColumnHeader:
					this.area = OwnerDrawnArea.ColumnHeader;
					break;
                case Internal.LayoutItemType.CardHeader:
					this.area = OwnerDrawnArea.CardColumnHeader;
					break;
                case Internal.LayoutItemType.CardCaption:
					this.area = OwnerDrawnArea.CardCaption;
					break;
                case Internal.LayoutItemType.GroupHeaderRow:
					this.area = OwnerDrawnArea.GroupRow;
					break;
                case Internal.LayoutItemType.RowHeader:
					this.area = OwnerDrawnArea.RowHeader;
					break;
			}

			this.item = item;
			this.graphics = graphics;
			this.bounds = bounds;
			this.font = font;
			this.style = style;
			this.stringFormat = stringFormat;
			this.gridEX = gridEX;
		}

		internal DrawGridAreaEventArgs(Graphics graphics, Rectangle bounds, GridEXFormatStyle style, GridEX gridEX, OwnerDrawnArea area)
		{
			this.area = area;
			this.graphics = graphics;
			this.bounds = bounds;
			this.style = style;
			this.gridEX = gridEX;
		}

		/// <summary>
		/// Gets the table being drawn. 
		/// </summary>
		public GridEXTable Table
		{
			get
			{
				if (item == null) return null;
				return item.Table;
			}
		}

		/// <summary>
		/// Gets the column for the current area being drawn. If the current area is not a column this value is null.
		/// </summary>
		public GridEXColumn Column
		{
			get
			{
				if (item == null) return null;
				return item.column;
			}
		}

		/// <summary>
		/// Gets the row for the current area being drawn. If the current area is not a row this value is null.
		/// </summary>
		public GridEXRow Row
		{
			get
			{
				if (item == null) return null;
				return item.cell.GridEXRow;
			}
		}

		/// <summary>
		/// Gets the Graphics object to draw with.
		/// </summary>
		public Graphics Graphics
		{
			get
			{
				return graphics;
			}
		}

		/// <summary>
		/// Gets a value indicating if the call handles the drawing of the area.
		/// </summary>
		public bool Handled
		{
			get
			{
				return handled;
			}
			set
			{
				handled = value;
			}
		}

		/// <summary>
		/// Gets the area to be painted. 
		/// </summary>
		public OwnerDrawnArea GridArea
		{
			get
			{
				return area;
			}
		}

		/// <summary>
		/// Gets the bounding rectangle of the element being drawn.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				return bounds;
			}
		}

		/// <summary>
		/// Gets the font to draw with.
		/// </summary>
		public Font Font
		{
			get
			{
				return font;
			}
		}

		/// <summary>
		/// Gets the back color to paint with.
		/// </summary>
		public Color BackColor
		{
			get
			{
				if (style != null)
				{
					return style.BackColor;
				}
				return gridEX.BackColor;
			}
		}

		/// <summary>
		/// Gets the brush used to paint the background color. 
		/// </summary>
		public Brush BackBrush
		{
			get
			{
				if (style != null)
				{
					Brush brush = style.GetBackBrush(bounds);
					return brush == null ? new SolidBrush(Color.Transparent) : brush;
				}
				return new SolidBrush(gridEX.BackColor);
			}
		}

		/// <summary>
		/// Gets the foreground color to paint with.
		/// </summary>
		public Color ForeColor
		{
			get
			{
				if (style != null)
				{
					return style.ForeColor;
				}
				return Color.Empty;
			}
		}

		/// <summary>
		/// Gets the brush used to paint the foreground color. 
		/// </summary>
		public Brush ForeBrush
		{
			get
			{
				if (style != null)
				{
					return style.GetForeBrush();
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the StringFormat to draw with. 
		/// </summary>
		public StringFormat StringFormat
		{
			get
			{
				return stringFormat;
			}
		}

		/// <summary>
		/// Paints the background of the current area.
		/// </summary>
		public void PaintBackground()
		{
			switch (area)
			{
				case OwnerDrawnArea.GroupByBoxBackground:
					gridEX.DrawGroupByArea(graphics, true);
					break;
				case OwnerDrawnArea.ControlBackground:
					gridEX.DrawGridArea(graphics, bounds, bounds, true, true);
					break;
				default:
					gridEX.DrawGridAreaElement(graphics, item, style, bounds, false, true);
					break;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for the event:
	/// <list type="bullet">
	/// <item><description><see cref="P:Janus.Windows.GridEX.GridEX.GroupsChanged"/>.</description> </item>
	/// </list>
	/// </summary>
	public class GroupsChangedEventArgs : EventArgs
	{
		private GridEXTable table;

		internal GroupsChangedEventArgs(GridEXTable table)
		{
			this.table = table;
		}

		/// <summary>
		/// Gets the table associated with the event. 
		/// </summary>
		public GridEXTable Table
		{
			get
			{
				return table;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for events dealing with groups inside the <see cref="T:Janus.Windows.GridEX.GridEX"/> of a <c>GridEXGroup</c>.
	/// </summary>
	public class GroupActionEventArgs : EventArgs
	{
		private GridEXGroup group;

		internal GroupActionEventArgs(GridEXGroup group)
		{
			this.group = group;
		}

		/// <summary>
		/// Gets the group that raised the event.
		/// </summary>
		public GridEXGroup Group
		{
			get
			{
				return group;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for events dealing with rows inside the <see cref="T:Janus.Windows.GridEX.GridEX"/>.
	/// </summary>
	public class RowActionEventArgs : EventArgs
	{
		private GridEXRow row;

		internal RowActionEventArgs(GridEXRow row)
		{
			this.row = row;
		}

		/// <summary>Gets the row that raised the event.</summary>
		public GridEXRow Row
		{
			get
			{
				return row;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for the event <see cref="E:Janus.Windows.GridEX.GridEXDataSource.GetNewRow"/>.
	/// </summary>
	public class GetNewRowEventArgs : EventArgs
	{
		private object newRow;

		internal GetNewRowEventArgs()
		{
		}

		/// <summary>
		/// Represents the new row to be set in the data source.
		/// </summary>
		public object NewRow
		{
			get { return newRow; }
			set { newRow = value; }
		}
	}

}
