namespace Janus.Web.GridEX
{
	public partial class GridEXFormatStyle
	{
		// A copy of this style with the values the given style sets laid over it (the style itself is left as it is).
		internal GridEXFormatStyle a(GridEXFormatStyle style)
		{
			GridEXFormatStyle result = new GridEXFormatStyle(this);
			if (style != null)
				result.MergeWith(style);
			return result;
		}

		/// <summary>
		/// Prepares the style's state for persistence: its unset entries are dropped.
		/// </summary>
		internal void Validate()
		{
			GridEXHelper.CompactStateBag(this.ViewState);
		}
	}
}
