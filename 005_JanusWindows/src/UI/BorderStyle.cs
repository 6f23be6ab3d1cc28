/*
 * Border styles from None to Sunken; None holds value zero.
 */
namespace Janus.Windows.UI
{
    public enum BorderStyle
    {
        None,
        Flat,
        RaisedLight3D,
        Raised,
        SunkenLight3D,
        Sunken
    }
}
