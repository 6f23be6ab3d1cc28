/*
 * Group row state choices: Default, Expanded, or Collapsed.
 */
namespace Janus.Windows.GridEX
{
	public enum GroupMode
	{
		Default,
		Expanded,
		Collapsed
	}
}
