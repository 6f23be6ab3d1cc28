// ArrangeLinesByCommands of UIRebar (UIRebar.cs) as the first commit holds it: it asks each row whether its
// ArrangeBars moved a bar, while the kept row (RebarRow) arranges without answering; nothing calls it. The project
// leaves this file out of the build.

namespace Janus.Windows.UI.CommandBars
{
	public partial class UIRebar
	{
		internal bool ArrangeLinesByCommands()
		{
			foreach (RebarRow rebarUi in this.Rows)
			{
				if (rebarUi.ArrangeBars())
				{
					this.LayoutRows();
					return true;
				}
			}
			return false;
		}
	}
}
