/*
 * Appearance choices numbered 1 to 7, so the zero default names no member.
 */
namespace Janus.Web.GridEX
{
	public enum Appearance
	{
		Empty = 0x00000001,
		Flat = 0x00000002,
		Sunken = 0x00000003,
		SunkenLight = 0x00000004,
		Raised = 0x00000005,
		RaisedLight = 0x00000006,
		Custom = 0x00000007
	}
}
