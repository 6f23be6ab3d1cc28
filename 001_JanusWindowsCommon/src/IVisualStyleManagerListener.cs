/*
 * A single callback that implementers receive when default settings change.
 */
namespace Janus.Windows.Common
{
    public interface IVisualStyleManagerListener
    {
        void OnDefaultSettingsChanged();
    }
}
