/*
 * Declares a host contract for adding commands, checking which command types may be added,
 * converting client points to screen, and exposing an image list and control.
 */
namespace Janus.Windows.Ribbon
{
    internal interface ICommandDesignerHost {
        void AddNewCommand(CommandBase command, bool editItem);
        bool CanAddCommand(CommandType commandType);
        System.Windows.Forms.ImageList DesingerImageList { get; }
        System.Drawing.Point PointToScreen(System.Drawing.Point clientPoint);
        System.Windows.Forms.Control Control { get; }
    }
}
