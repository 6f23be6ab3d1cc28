/*
 * Page border choices: All, which is zero, StripLine or None.
 */
namespace Janus.Windows.UI.Tab
{
    public enum PageBorder
    {
        All,
        StripLine,
        None
    }
}
