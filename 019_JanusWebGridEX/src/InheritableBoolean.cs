/*
 * Three-state flag, Default (1), True (2) and False (3), so zero is not False.
 */
namespace Janus.Web.GridEX
{
	public enum InheritableBoolean
	{
		Default = 0x00000001,
		True = 0x00000002,
		False = 0x00000003
	}
}
