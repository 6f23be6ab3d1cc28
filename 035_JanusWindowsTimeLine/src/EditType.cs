/*
 * Internal enum that names five edit kinds, from Add to None.
 */
namespace Janus.Windows.TimeLine
{
	internal enum EditType
	{
		Add,
		Remove,
		Change,
		Clear,
		None
	}
}
