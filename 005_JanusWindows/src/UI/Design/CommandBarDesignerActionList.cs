using System.ComponentModel.Design;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// The smart-tag panel of a command bar in the designer; Reset has the designer's action service show the
	/// panel again for the bar, which the bar's designer asks for when the selection changes.
	/// </summary>
	internal class CommandBarDesignerActionList : DesignerActionList
	{
		internal CommandBarDesignerActionList(UICommandBar bar) : base(bar)
		{
		}

		internal void Reset()
		{
			DesignerActionUIService service = this.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
			if (service != null)
				service.Refresh(this.Component);
		}
	}
}
