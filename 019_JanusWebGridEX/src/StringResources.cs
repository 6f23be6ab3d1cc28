namespace Janus.Web.GridEX
{
	/// <summary>
	/// Names and texts the controls write into their HTML: style properties, attributes and client events,
	/// the suffixes of the hidden fields a combo posts back, and the page navigator's texts.
	/// </summary>
	internal static class StringResources
	{
		// Style properties and their values.
		internal const string BackgroundPosition = "background-position";
		internal const string BackgroundRepeat = "background-repeat";
		internal const string BorderTop = "border-top";
		internal const string Cursor = "cursor";
		internal const string Overflow = "overflow";
		internal const string Position = "position";
		internal const string TextDecoration = "text-decoration";
		internal const string TextIndent = "text-indent";
		internal const string WhiteSpaceLine = "white-space";
		internal const string ComboTableDisplay = "display";
		internal const string CollapseName = "collapse";
		internal const string HtmlBold = "bold";
		internal const string PageNavigatorTemplateAlignCenter = "center";

		// Markup.
		internal const string HtmlSpace = "&nbsp;";
		internal const string NBSP = "&nbsp;";

		// Attributes and client events.
		internal const string ReadOnlyUnselectable = "unselectable";
		internal const string OnDblclick = "ondblclick";
		internal const string OnKeyDown = "onkeydown";
		internal const string OnKeyPress = "onkeypress";
		internal const string OnKeyUp = "onkeyup";
		internal const string OnMouseout = "onmouseout";
		internal const string OnMouseover = "onmouseover";
		internal const string OnWheel = "onmousewheel";
		internal const string CmbEditDropTriggeringEvent = "onComboDropDownButtonClick";
		internal const string OnEdItemAreaWheelScrollTriggeringEvent = "onComboItemAreaWheelScroll";

		// Suffixes of the hidden fields a combo posts back, after its ClientID.
		internal const string ComboBoxComposedValueKeySufix = "_ComposedValue";
		internal const string ComboBoxTextKeySufix = "_Text";
		internal const string ComboBoxAjaxClientStateKeySufix = "_AjaxClientState";

		// The page navigator's template panel: the key of its items text and the default text, whose parts
		// around '|' stand before the row range and before the row count.
		internal const string GridEXPageNavigatorPanelItemsText = "ItemsText";
		internal const string ItemCountGridEXPageNavigatorPanelItemsText = "Items|of";
		internal const string GridEXPageNavigatorPanelTemplate = "Template";
	}
}
