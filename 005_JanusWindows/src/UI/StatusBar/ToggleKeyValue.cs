/*
 * Toggle keys listed as NumLock, which is zero, then CapsLock, Insert and ScrollLock.
 */
namespace Janus.Windows.UI.StatusBar
{
    public enum ToggleKeyValue
    {
        NumLock,
        CapsLock,
        Insert,
        ScrollLock
    }
}
