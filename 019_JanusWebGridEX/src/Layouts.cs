namespace Janus.Web.GridEX
{
	// Names under which the grid's layout collections write their items (Layout0, Layout1 ...), as the other
	// controls' layout collections do.
	internal static class Layouts
	{
		internal const string Layout = "Layout";
	}
}
