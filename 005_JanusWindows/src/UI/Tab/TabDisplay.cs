/*
 * Tab content modes; ImageAndText is zero, the field default.
 */
namespace Janus.Windows.UI.Tab
{
    public enum TabDisplay
    {
        ImageAndText,
        Text,
        Image,
        ImageAndTextOnSelected
    }
}
