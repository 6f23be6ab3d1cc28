namespace Janus.Web.GridEX
{
	/// <summary>
	/// Defaults of the page navigator's next page panel, and the text written into a panel cell left empty.
	/// </summary>
	internal static class Const
	{
		internal const string EmptyString = "&nbsp;";
		internal const string NextPagePanelDefaultImage = "jsNextPageBlue.gif";
		internal const string NextPagePanelDefaultImageUrl = "jsNextPageBlue.gif";
		internal const string NextPagePanelHotImageUrl = "jsNextPageHot.gif";
		internal const string NextPagePanelPressedImageUrl = "jsNextPagePressed.gif";
		internal const string NextPagePanelDefaultText = "Next Page";
		internal const string NextPagePanelDefaultToolTip = "Show Next Page";
	}
}
