/*
 * Boolean setting with a third Default value besides True and False.
 */
namespace Janus.Windows.GridEX
{
	public enum InheritableBoolean
	{
		Default,
		True,
		False
	}
}
