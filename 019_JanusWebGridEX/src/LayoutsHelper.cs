// Layout property names of a column: the reader in GridEXColumn.LayoutAndParsing.cs reads back under these the values that
// GridEXColumn.Serialization.cs writes; Bound, DataType, FilterRowComparison and Width are read only (older layouts).
namespace Janus.Web.GridEX
{
	internal static class LayoutsHelper
	{
		internal const string ActAsSelector = "ActAsSelector";
		internal const string AggregateFunction = "AggregateFunction";
		internal const string AllowDrag = "AllowDrag";
		internal const string AllowGroup = "AllowGroup";
		internal const string AllowSize = "AllowSize";
		internal const string AllowSort = "AllowSort";
		internal const string Bound = "Bound";
		internal const string BoundMode = "BoundMode";
		internal const string ButtonText = "ButtonText";
		internal const string Caption = "Caption";
		internal const string CellTemplate = "CellTemplate";
		internal const string CellToolTip = "CellToolTip";
		internal const string CellToolTipText = "CellToolTipText";
		internal const string CharacterCasing = "CharacterCasing";
		internal const string CheckBoxFalseValue = "CheckBoxFalseValue";
		internal const string CheckBoxTrueValue = "CheckBoxTrueValue";
		internal const string ColumnType = "ColumnType";
		internal const string CompareIgnoreCase = "CompareIgnoreCase";
		internal const string CompareTarget = "CompareTarget";
		internal const string DataMember = "DataMember";
		internal const string DataType = "DataType";
		internal const string DataTypeCodeName = "DataTypeCode";
		internal const string DefaultFilterRowComparison = "DefaultFilterRowComparison";
		internal const string DefaultGroupFormatMode = "DefaultGroupFormatMode";
		internal const string DefaultGroupFormatString = "DefaultGroupFormatString";
		internal const string DefaultGroupInterval = "DefaultGroupInterval";
		internal const string DefaultGroupPrefix = "DefaultGroupPrefix";
		internal const string DefaultValue = "DefaultValue";
		internal const string DropDownIndex = "DropDown";
		internal const string EditTarget = "EditTarget";
		internal const string EditType = "EditType";
		internal const string EmptyStringValue = "EmptyStringValue";
		internal const string EmptyStringValueType = "EmptyStringValueTypeName";
		internal const string FilterEditType = "FilterEditType";
		internal const string FilterRowButtonStyle = "FilterRowButtonStyle";
		internal const string FilterRowComparison = "FilterRowComparison";
		internal const string FormatMode = "FormatMode";
		internal const string FormatString = "FormatString";
		internal const string GroupEmptyString = "GroupEmptyString";
		internal const string HasValueList = "HasValueList";
		internal const string HeaderAlignment = "HeaderAlignment";
		internal const string HeaderImage = "HeaderImage";
		internal const string HeaderImageAlignment = "HeaderImageAlignment";
		internal const string HeaderToolTip = "HeaderToolTip";
		internal const string Image = "Image";
		internal const string ImageDataMember = "ImageDataMember";
		internal const string ImageFormatString = "ImageFormatString";
		internal const string InputMask = "InputMask";
		internal const string InvalidValueAction = "InvalidValueAction";
		internal const string InvalidValueMessage = "InvalidValueMessage";
		internal const string Key = "Key";
		internal const string LimitToList = "LimitToList";
		internal const string Link = "Link";
		internal const string LinkDataMember = "LinkDataMember";
		internal const string LinkFormatString = "LinkFormatString";
		internal const string LinkTarget = "LinkTarget";
		internal const string MaxHeight = "MaxHeight";
		internal const string MaxLength = "MaxLength";
		internal const string MultipleValueDataMember = "MultipleValueDataMember";
		internal const string MultipleValues = "MultipleValues";
		internal const string NullText = "NullText";
		internal const string PasswordChar = "PasswordChar";
		internal const string ScrollBars = "ScrollBars";
		internal const string Selectable = "Selectable";
		internal const string ShowRowSelector = "ShowRowSelector";
		internal const string SortIndicator = "SortIndicator";
		internal const string TemplateCells = "TemplateCells";
		internal const string TotalFormatMode = "TotalFormatMode";
		internal const string TotalFormatString = "TotalFormatString";
		internal const string Trimming = "Trimming";
		internal const string ValueList = "ValueList";
		internal const string Visible = "Visible";
		internal const string Width = "Width";
		internal const string WordWrap = "WordWrap";
	}
}
