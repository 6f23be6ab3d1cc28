// The column's text for a value under the name its cells call (GetFormattedValue), whether its template fills a kind
// of cells, and the layout of its header's style that its table works out for a rendering.
namespace Janus.Web.GridEX
{
	public partial class GridEXColumn
	{
		/// <summary>
		/// The CSS class of the column's cells in the record, new-record, total and filter rows (the cell style
		/// class ColumnCellStyle's name).
		/// </summary>
		internal string ColumnIDFS
		{
			get { return GridEXHelper.EscapeClientName(string.Format("gridEXCell_{0}_{1}", this.Table.Key, ((Janus.Data.JanusCollectionElement)this).Index)); }
		}

		/// <summary>
		/// The layout of the header's style (its class or attributes), set when the table prepares its styles.
		/// </summary>
		internal Janus.Web.GridEX.StyleLayout.ColumnHeaderStyleLayout HeaderStyleLayout;

		/// <summary>
		/// Whether the column's template fills the cells of the given rows (TemplateCells).
		/// </summary>
		internal bool WantsTemplateCell(TemplateCells cells)
		{
			return (this.TemplateCells & cells) == cells;
		}

		internal string GetFormattedText(object value, bool characterCasing)
		{
			return this.GetFormattedValue(value, characterCasing);
		}

		internal string GetFormattedText(object value)
		{
			return this.GetFormattedValue(value, false);
		}
	}
}
