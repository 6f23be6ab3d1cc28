using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// A command bar or popup menu that holds commands as items and takes commands dragged onto it.
	/// The command manager keeps the one the pointer is over while a command is dragged.
	/// </summary>
	internal interface ICommandDropTarget
	{
		Control Control { get; }
		UICommand SelectedCommand { get; set; }

		/// <summary>True once the pointer has left the drag box around the point where the press began.</summary>
		bool b(int x, int y);
		/// <summary>Follows a command dragged to a screen point, moving the drop index.</summary>
		void a(UICommand command, Point screen, UICommandCollection newParent, bool duplicate);
		/// <summary>Drops the command at the drop index: it leaves its old collection and joins this one.</summary>
		void b(UICommand command, Point screen, UICommandCollection newParent, bool duplicate);
		/// <summary>Ends the drag feedback at a screen point.</summary>
		void f(Point screen);
		/// <summary>The item under a screen point where a drag starts.</summary>
		CommandItem g(Point screen);
	}
}
