namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents the method that will handle the <b>FormattingGroupRow</b> event of the <see cref="TimeLine"/> object.
	/// </summary>
	public delegate void FormattingGroupRowEventHandler(object sender, FormattingGroupRowEventArgs e);
}
