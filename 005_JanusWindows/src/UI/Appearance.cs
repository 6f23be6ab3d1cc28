/*
 * Border appearance choices; Empty is zero, the value unset fields hold.
 */
namespace Janus.Windows.UI
{
    public enum Appearance
    {
        Empty,
        Flat,
        Normal,
        Light3D,
        FlatBorderless
    }
}
