/*
 * Casing choices, with Normal (2) between Lower (1) and Upper (3).
 */
namespace Janus.Web.GridEX
{
	public enum CharacterCasing
	{
		Lower = 0x00000001,
		Normal = 0x00000002,
		Upper = 0x00000003
	}
}
