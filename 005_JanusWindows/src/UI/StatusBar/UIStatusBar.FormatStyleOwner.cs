/*
 * Lets format styles owned by this control repaint it when a property changes, and reach it
 * through Owner.
 */
namespace Janus.Windows.UI.StatusBar
{
	using System.Windows.Forms;
	using System.Security.Permissions;
	
	/// <summary>
	/// Represents a container for panels that display information.
	/// </summary>
	public partial class UIStatusBar : System.Windows.Forms.Control, Janus.Windows.UI.Internal.IFormatStyleOwner, System.Windows.Forms.IMessageFilter
	{
		void Janus.Windows.UI.Internal.IFormatStyleOwner.PropertyChange()
		{
			// Goes through InvalidatePanel, so a style change also sets licensed.
			InvalidatePanel();
		}

        Control Janus.Windows.UI.Internal.IFormatStyleOwner.Owner
        {
            get { return this; }
        }
	}
}
