/*
 * Navigator styles 1 to 5, with Template as the last choice.
 */
namespace Janus.Web.GridEX
{
	public enum PageNavigatorStyle
	{
		Normal = 0x00000001,
		Classic = 0x00000002,
		Modern = 0x00000003,
		Forum = 0x00000004,
		Template = 0x00000005
	}
}
