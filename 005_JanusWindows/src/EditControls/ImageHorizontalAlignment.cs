/*
 * Horizontal image placement; Empty is zero, the value an unset field holds.
 */
namespace Janus.Windows.EditControls
{
    public enum ImageHorizontalAlignment
    {
        Empty,
        Center,
        Near,
        Far,
        BeforeText,
        AfterText
    }
}
