/*
 * Line pattern for grid lines: Default, SmallDots, or Solid.
 */
namespace Janus.Windows.GridEX
{
	public enum GridLineStyle
	{
		Default,
		SmallDots,
		Solid
	}
}
