// EndInit of UIPopupSettings (UIPopupSettings.cs) as the first commit holds it: it ends the initialization of
// format and state styles that have no EndInit in any part, and nothing calls it. The project leaves this file out
// of the build.
namespace Janus.Windows.UI.CommandBars
{
    public partial class UIPopupSettings
    {
        /// <summary>
        /// Only styles that have already been created are forwarded, so this never creates defaults
        /// as a side effect.
        /// </summary>
        internal void EndInit()
        {
            if (this.imageAreaFormatStyle != null)
                imageAreaFormatStyle.EndInit();
            if (this.infrequentItemsFormatStyle != null)
                infrequentItemsFormatStyle.EndInit();
            if (sidebarFormatStyle != null)
                sidebarFormatStyle.EndInit();
            if (stateStyles != null)
                stateStyles.EndInit();
        }
    }
}
