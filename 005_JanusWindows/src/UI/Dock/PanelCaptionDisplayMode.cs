/*
 * Caption content modes; UseDefault is zero, the value unset fields hold.
 */
namespace Janus.Windows.UI.Dock
{
    public enum PanelCaptionDisplayMode
    {
        UseDefault,
        Image,
        ImageAndText,
        Text
    }
}
