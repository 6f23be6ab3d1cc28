/*
 * Declares four alpha modes: Empty, Opaque, Transparent and UseAlpha.
 */
namespace Janus.Windows.TimeLine
{
	public enum AlphaMode
	{
		Empty,
		Opaque,
		Transparent,
		UseAlpha
	}
}
