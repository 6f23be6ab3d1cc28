/*
 * Internal visual states of an element, with Normal as the zero value.
 */
namespace Janus.Windows.UI
{
    internal enum StateStyle
    {
        Normal,
        Hot,
        Selected,
        Pressed,
        Disabled
    }
}
