/*
 * Tab content modes; UseDefault is zero, the value unset fields hold.
 */
namespace Janus.Windows.UI.Dock
{
    public enum TabDisplayMode
    {
        UseDefault,
        ImageAndTextOnSelected,
        Image,
        Text,
        ImageAndText
    }
}
