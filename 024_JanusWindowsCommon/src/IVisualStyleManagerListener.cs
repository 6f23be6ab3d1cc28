/*
 * Contract for objects that receive the parameterless OnDefaultSettingsChanged call.
 */
namespace Janus.Windows.Common
{
    public interface IVisualStyleManagerListener
    {
        void OnDefaultSettingsChanged();
    }
}
