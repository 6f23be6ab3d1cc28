// View-state keys of the column's layout properties (GridEXColumn.LayoutProperties): the other parts of the
// column read Caption, Key, BoundMode, CompareIgnoreCase, GroupEmptyString and HasValueList under the same keys.
namespace Janus.Web.GridEX
{
	internal static class Layout
	{
		internal const string ActAsSelectorColumn = "ActAsSelectorColumn";
		internal const string Aggregatefunction = "Aggregatefunction";
		internal const string AllowDrag = "AllowDrag";
		internal const string AllowSelect = "AllowSelect";
		internal const string BoundMode = "BoundMode";
		internal const string Caption = "Caption";
		internal const string ColSpanColumn = "ColSpanColumn";
		internal const string ColumnHeaderStyleLayout = "ColumnHeaderStyleLayout";
		internal const string ColumnImage = "ColumnImage";
		internal const string ColumnImageField = "ColumnImageField";
		internal const string ColumnSetColumn = "ColumnSetColumn";
		internal const string ColumnSetRow = "ColumnSetRow";
		internal const string CompareIgnoreCase = "CompareIgnoreCase";
		internal const string FilterEditTemplate = "FilterEditTemplate";
		internal const string GroupEmptyString = "GroupEmptyString";
		internal const string HasValueList = "HasValueList";
		internal const string HeaderImage = "HeaderImage";
		internal const string HeaderImageAlign = "HeaderImageAlign";
		internal const string HeaderTextAlign = "HeaderTextAlign";
		internal const string ImageFormatString = "ImageFormatString";
		internal const string Key = "Key";
		internal const string RowSpan = "RowSpan";
	}
}
