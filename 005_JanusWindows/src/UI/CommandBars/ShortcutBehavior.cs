/*
 * Shortcut handling modes: Always, which is zero, or only OnToolbarCommands.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum ShortcutBehavior
    {
        Always,
        OnToolbarCommands
    }
}
