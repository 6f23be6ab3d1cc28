// The styles a table's rows are drawn with: the grid's style of the kind with the table's own over it.
namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		// A table's rows: the grid's row style with the table's.
		internal GridEXFormatStyle GetDefaultFormatStyle(GridEXTable table)
		{
			return this.RowFormatStyle.Merge(table.RowFormatStyle);
		}

		// A table's filter row: its rows' style with the grid's filter row style over it.
		internal GridEXFormatStyle GetFilterRowFormatStyle(GridEXTable table)
		{
			return this.GetDefaultFormatStyle(table).Merge(this.FilterRowFormatStyle);
		}

		// A table's group rows: the grid's group row style with the table's.
		internal GridEXFormatStyle GetGroupRowFormatStyle(GridEXTable table)
		{
			return this.GroupRowFormatStyle.Merge(table.GroupRowFormatStyle);
		}

		// A table's record at a row position: its rows' style, with the alternating row styles over every
		// second row while the grid alternates colours.
		internal GridEXFormatStyle GetRowFormatStyle(GridEXTable table, int rowPosition)
		{
			GridEXFormatStyle style = this.GetDefaultFormatStyle(table);
			if (this.AlternatingColors && rowPosition % 2 == 1)
				style = style.Merge(this.AlternatingRowFormatStyle).Merge(table.AlternatingRowFormatStyle);
			return style;
		}

		internal GridEXFormatStyle GetRowFormatStyle(GridEXTable table, Janus.Data.JanusRow row)
		{
			return this.GetRowFormatStyle(table, row == null ? 0 : row.RowManagerPosition);
		}

		internal GridEXFormatStyle GetHeaderFormatStyle(GridEXTable table)
		{
			return this.HeaderFormatStyle.Merge(table.HeaderFormatStyle);
		}

		internal GridEXFormatStyle GetTableHeaderFormatStyle(GridEXTable table)
		{
			return this.TableHeaderFormatStyle.Merge(table.TableHeaderFormatStyle);
		}

		// A table's total row and group footers: its rows' style with the total styles over it.
		internal GridEXFormatStyle GetTotalRowFormatStyle(GridEXTable table)
		{
			return this.GetDefaultFormatStyle(table).Merge(this.TotalRowFormatStyle).Merge(table.TotalRowFormatStyle);
		}

		internal GridEXFormatStyle GetGroupTotalRowFormatStyle(GridEXTable table)
		{
			return this.GetDefaultFormatStyle(table).Merge(this.GroupTotalRowFormatStyle).Merge(table.GroupTotalRowFormatStyle);
		}

		// A card's caption: the root table's rows' style with the grid's card caption style over it.
		internal GridEXFormatStyle GetCardCaptionFormatStyle()
		{
			return this.GetDefaultFormatStyle(this.RootTable).Merge(this.CardCaptionFormatStyle);
		}

		// The headers of a card's fields: the table's header style with the grid's card column header style over it.
		internal GridEXFormatStyle GetCardColumnHeaderFormatStyle(GridEXTable table)
		{
			return this.GetHeaderFormatStyle(table).Merge(this.CardColumnHeaderFormatStyle);
		}

		// The group-by box's information text and table headers: the grid's style with the table's.
		internal GridEXFormatStyle GetGroupByBoxInfoFormatStyle(GridEXTable table)
		{
			return this.GroupByBoxInfoFormatStyle.Merge(table.GroupByBoxInfoFormatStyle);
		}

		// A table's new row at the top: its rows' style with the new row styles over it.
		internal GridEXFormatStyle GetNewRowFormatStyle(GridEXTable table)
		{
			return this.GetDefaultFormatStyle(table).Merge(this.NewRowFormatStyle).Merge(table.NewRowFormatStyle);
		}
	}
}
