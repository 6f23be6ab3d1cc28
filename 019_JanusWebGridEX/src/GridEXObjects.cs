// Names of the table-wide border settings: the CSS properties that the cells write, and the keys under which a
// table's render control (GridEXTableControl.StyleCollObject) keeps the values that the cells read.
namespace Janus.Web.GridEX
{
	internal static class GridEXObjects
	{
		internal const string BorderColor = "border-color";

		internal const string BottomBorderColor = "border-bottom-color";

		internal const string RightBorderColor = "border-right-color";

		internal const string DividerLineColor = "border-width";

		internal const string ColumnDividerLineColor = "border-style";

		internal const string ColumnSetRowDividerStyle = "border-bottom-style";
	}
}
