/*
 * Text alignment choices; Empty is zero, the value an unset field holds.
 */
namespace Janus.Windows.EditControls
{
    public enum TextAlignment
    {
        Empty,
        Near,
        Center,
        Far
    }
}
