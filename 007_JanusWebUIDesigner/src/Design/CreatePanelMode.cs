/*
 * Chooses how a new panel is created: the default way, or as the root panel.
 */
namespace Janus.Web.UI.Designer.Design
{
    internal enum CreatePanelMode
    {
        Default,
        SetRootPanel
    }
}
