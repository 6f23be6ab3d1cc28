/*
 * Custom group kinds, conditional group rows (1) or composite columns (2).
 */
namespace Janus.Web.GridEX
{
	public enum CustomGroupType
	{
		ConditionalGroupRows = 0x00000001,
		CompositeColumns = 0x00000002
	}
}
