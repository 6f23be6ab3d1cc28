/*
 * Default is zero, True is 1 and False is 2, so the values do not follow bool ordering.
 */
namespace Janus.Windows.UI
{
    public enum InheritableBoolean
    {
        Default,
        True,
        False
    }
}
