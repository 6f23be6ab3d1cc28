/*
 * A three-state flag whose zero value, and so the enum's default, is Default, followed by True and
 * False.
 */
namespace Janus.Data
{
    public enum InheritableBoolean
    {
        Default,
        True,
        False
    }
}
