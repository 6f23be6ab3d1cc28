/*
 * Alpha handling modes; Empty is zero, the value an unset field holds.
 */
namespace Janus.Windows.UI
{
    public enum AlphaMode
    {
        Empty,
        Opaque,
        Transparent,
        UseAlpha
    }
}
