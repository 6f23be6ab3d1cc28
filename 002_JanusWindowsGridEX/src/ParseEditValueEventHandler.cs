/*
 * Delegate for the parse-edit-value event, receiving ParseEditValueEventArgs.
 */
namespace Janus.Windows.GridEX
{
	public delegate void ParseEditValueEventHandler(object sender, ParseEditValueEventArgs e);
}
