/*
 * Button look options for edit controls, with Regular as the zero value.
 */
namespace Janus.Windows.EditControls
{
    public enum ButtonAppearance
    {
        Regular,
        Light3D,
        Flat,
        FlatBorderless,
        PopUp
    }
}
