using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// A window that hosts items (the floating bar's window with its drop-down and close buttons): it
	/// performs an item's default action, repaints an item's area and hears of an item's accessible
	/// state changing.
	/// </summary>
	internal interface IControlItemHost
	{
		Control ParentControl { get; }
		void DoDefaultAction(ControlItem item);
		void Invalidate(Rectangle rect);
		void AccessibleStateChanged(ControlItem item);
	}
}
