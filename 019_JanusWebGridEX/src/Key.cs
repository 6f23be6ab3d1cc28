namespace Janus.Web.GridEX
{
	/// <summary>
	/// Keys of the values the controls keep in their view state, and style attribute names they read and set.
	/// </summary>
	internal static class Key
	{
		internal const string VerticalAlign = "vertical-align";
		internal const string ValueItemDataMember = "ValueItemDataMember";
		internal const string ButtonOKText = "ButtonOKText";
		internal const string ButtonCancelText = "ButtonCancelText";
		internal const string DropDownButtonsVisible = "DropDownButtonsVisible";
	}
}
