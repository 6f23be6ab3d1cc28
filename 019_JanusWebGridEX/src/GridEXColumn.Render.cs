// The column's text for a value under the name its cells call (GetFormattedValue), and the layout of its header's
// style that its table works out for a rendering.
namespace Janus.Web.GridEX
{
	public partial class GridEXColumn
	{
		/// <summary>
		/// The layout of the header's style (its class or attributes), set when the table prepares its styles.
		/// </summary>
		internal Janus.Web.GridEX.StyleLayout.ColumnHeaderStyleLayout ks;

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
