/*
 * Three-state value where Empty is zero, False is 1 and True is 2.
 */
namespace Janus.Windows.UI
{
    public enum TriState
    {
        Empty,
        False,
        True
    }
}
