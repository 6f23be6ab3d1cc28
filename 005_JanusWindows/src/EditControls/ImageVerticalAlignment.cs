/*
 * Vertical image placement; Empty is zero, the value an unset field holds.
 */
namespace Janus.Windows.EditControls
{
    public enum ImageVerticalAlignment
    {
        Empty,
        Center,
        Near,
        Far,
        TopOfText,
        BottomOfText
    }
}
