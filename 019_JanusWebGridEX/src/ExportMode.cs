/*
 * Export row sets where AllRows is 0, so it is the unset default.
 */
namespace Janus.Web.GridEX
{
	public enum ExportMode
	{
		AllRows = 0x00000000,
		SelectedRows = 0x00000001,
		CheckedRows = 0x00000002
	}
}
