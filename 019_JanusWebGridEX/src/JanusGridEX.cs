namespace Janus.Web.GridEX
{
	/// <summary>
	/// The values a table's properties take when a layout leaves them out: the table's layout writer omits a
	/// property that holds one of them and its reader gives it back (GridEXTable.LayoutProperties.cs, GridEXTable.XmlProperties.cs).
	/// They are the properties' own defaults.
	/// </summary>
	internal static class JanusGridEX
	{
		internal const string GroupCountInfoText = "(|Items)";
		internal const string GroupRangeInfoText = "(Items:|to|of|)";

		internal static class Images
		{
			internal const string ExpandButton = "jsprevright.gif";
			internal static readonly string CollapseButton = global::a.asl("ᓓᓜᓙᓛᓎᓟᓍᓘᓠᓗᒗᓐᓒᓏ");
		}
	}
}
