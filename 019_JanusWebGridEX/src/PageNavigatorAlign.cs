/*
 * Navigator alignment, Left, Center or Right, valued 1 to 3.
 */
namespace Janus.Web.GridEX
{
	public enum PageNavigatorAlign
	{
		Left = 0x00000001,
		Center = 0x00000002,
		Right = 0x00000003
	}
}
