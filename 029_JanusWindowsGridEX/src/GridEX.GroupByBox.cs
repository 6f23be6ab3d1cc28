using System.Collections;
using System.Drawing;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		private const int GroupByBoxMargin = 8;

		/// <summary>
		/// Lays the group-by box out at top and adds its row to layoutRows: the info text while no table shown in it
		/// has groups, else a header for each group of the table, each set lower than the one before and joined to it
		/// by a connector. With allTables the child tables that have groups follow, each on a line of its own led by
		/// a header of the table. Returns the height of the box.
		/// </summary>
		private int LayoutGroupByBox(LayoutRowInfoCollection layoutRows, Graphics graphics, GridEXTable table, bool allTables, int top)
		{
			LayoutRowInfo row = new LayoutRowInfo(LayoutRowType.GroupByBox, table);
			row.Location = new Point(this.ClientRectangle.Left, top);
			ArrayList tables = new ArrayList();
			tables.Add(table);
			if (allTables)
				this.AddChildTables(table, tables);
			Font font = this.GroupByBoxInfoFormatStyle.GetFont(this.Font);
			int itemHeight = JNSCK.RoundToInt(font.GetHeight(graphics)) + 8;
			int y = GroupByBoxMargin;
			int bottom = y;
			foreach (GridEXTable lineTable in tables)
			{
				if (lineTable.Groups.Count == 0)
					continue;
				LayoutRowInfo owner = row;
				if (lineTable != table)
				{
					owner = new LayoutRowInfo(LayoutRowType.GroupByBox, lineTable);
					owner.Location = row.Location;
				}
				int x = GroupByBoxMargin;
				if (tables.Count > 1)
				{
					LayoutItem tableHeader = this.AddGroupByBoxItem(row, owner, LayoutItemType.GroupByBoxTableHeader, null, graphics, font, lineTable.Caption, x, y, itemHeight);
					x = tableHeader.Bounds.Right + 4;
				}
				LayoutItem previous = null;
				int lineY = y;
				foreach (GridEXGroup group in lineTable.Groups)
				{
					LayoutItem header = this.AddGroupByBoxItem(row, owner, LayoutItemType.GroupByBoxHeader, group, graphics, font, group.HeaderCaption, x, lineY, itemHeight);
					if (previous != null)
						this.AddGroupByBoxConnector(row, owner, previous, header);
					previous = header;
					x = header.Bounds.Right + 4;
					lineY += itemHeight * 2 / 3;
					bottom = header.Bounds.Bottom;
				}
				y = bottom + GroupByBoxMargin / 2;
			}
			if (row.Items.Count == 0)
			{
				string text = this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo];
				LayoutItem info = this.AddGroupByBoxItem(row, row, LayoutItemType.GroupByBoxInfo, null, graphics, font, text, GroupByBoxMargin, y, itemHeight);
				bottom = info.Bounds.Bottom;
			}
			row.Height = bottom + GroupByBoxMargin;
			layoutRows.Add(row);
			return row.Height;
		}

		private void AddChildTables(GridEXTable table, ArrayList tables)
		{
			foreach (GridEXTable childTable in table.ChildTables)
			{
				tables.Add(childTable);
				this.AddChildTables(childTable, tables);
			}
		}

		// A text item of the box as wide as its text, with room for a header's sort glyph.
		private LayoutItem AddGroupByBoxItem(LayoutRowInfo row, LayoutRowInfo owner, LayoutItemType type, GridEXGroup group, Graphics graphics, Font font, string text, int x, int y, int height)
		{
			int width = (int)graphics.MeasureString(text, font).Width + 12;
			if (type == LayoutItemType.GroupByBoxHeader)
				width += 16;
			LayoutItem item = new LayoutItem(type, owner, group == null ? null : group.Column, new Rectangle(x, y, width, height));
			item.Group = group;
			item.Scrollable = false;
			item.LeftMargin = 4;
			item.RightMargin = 4;
			if (type != LayoutItemType.GroupByBoxInfo)
				item.Borders = BorderFlags.Left | BorderFlags.Top | BorderFlags.Right | BorderFlags.Bottom;
			row.Items.Add(item);
			return item;
		}

		// The line from under a group's header to the left of the next group's header.
		private void AddGroupByBoxConnector(LayoutRowInfo row, LayoutRowInfo owner, LayoutItem previous, LayoutItem next)
		{
			int centerX = previous.Bounds.Right - 10;
			int centerY = next.Bounds.Top + next.Bounds.Height / 2;
			int halfWidth = next.Bounds.Left - centerX;
			int halfHeight = centerY - previous.Bounds.Bottom;
			if (halfWidth <= 0 || halfHeight <= 0)
				return;
			LayoutItem connector = new LayoutItem(LayoutItemType.GroupByBoxConnector, owner, null,
				new Rectangle(centerX - halfWidth, previous.Bounds.Bottom, halfWidth * 2, halfHeight * 2));
			connector.Borders = BorderFlags.ConnectorTop | BorderFlags.ConnectorRight;
			connector.Scrollable = false;
			row.Items.Add(connector);
		}
	}
}
