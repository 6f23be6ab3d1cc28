// The column's text for a value under the name its cells call (GetFormattedValue).
namespace Janus.Web.GridEX
{
	public partial class GridEXColumn
	{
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
