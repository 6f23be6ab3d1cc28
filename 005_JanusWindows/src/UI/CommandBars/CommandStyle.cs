/*
 * Command display styles choosing image, text or both; Default is zero.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum CommandStyle
    {
        Default,
        Image,
        TextImage,
        Text
    }
}
