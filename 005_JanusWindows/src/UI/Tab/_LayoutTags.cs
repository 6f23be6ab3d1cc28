namespace Janus.Windows.UI.Tab
{
	// The names a tab control's layout gives its entries; the pages are written as TabPage0, TabPage1...
	internal static class _LayoutTags
	{
		internal const string TabPage = "TabPage";
	}
}
