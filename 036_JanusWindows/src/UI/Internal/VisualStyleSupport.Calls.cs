// The visual-style checks under the names the button, progress bar, command bar and status bar call; each
// hands on to the check of the same job.
namespace Janus.Windows.UI.Internal
{
    internal partial class VisualStyleSupport
    {
        // Whether the window theme draws; with checkForBlueSilver, only its blue, olive or silver colours.
        internal static bool a(bool checkForBlueSilver)
        {
            return VisualStyleAvailable(checkForBlueSilver);
        }

        internal static bool IsValidOfficeRenderer(bool checkForBlueSilver)
        {
            return VisualStyleAvailable(checkForBlueSilver);
        }

        internal static bool a()
        {
            return VisualStyles();
        }

        internal static bool IsVisualStyleEnabled()
        {
            return VisualStyles();
        }

        // Whether layered windows (balloon tool tips, shadows) can be shown.
        internal static bool c()
        {
            return UseVistaComposite();
        }
    }
}
