/*
 * Filter mode choices valued 1 to 3, so the zero default names none.
 */
namespace Janus.Web.GridEX
{
	public enum FilterMode
	{
		None = 0x00000001,
		Manual = 0x00000002,
		Automatic = 0x00000003
	}
}
