namespace Janus.Web.GridEX.Internal
{
	/// <summary>
	/// The endings that the group-row style class adds to its class names, one for each part of a group row.
	/// </summary>
	internal static class ClassSuffixes
	{
		internal const string ClassNameGroupRow = "_gr";
		internal const string ClassNameGroupRowCollapsed = "_grc";
		internal const string ClassNameGroupText = "_gt";
		internal const string ClassNameControl = "_gc";
		internal const string ClassNameControlExpanded = "_gce";
		internal const string ClassNameJunctionExpanded = "_gje";
		internal const string ClassNameHeaderIndent = "_ghi";
		internal const string ClassNameNormalColumn = "_gnc";
		internal const string ClassNameNormalColumnExpanded = "_gnce";
	}
}
