/*
 * Public enum naming the integer up-down control's container, button area, up and down buttons,
 * and editor.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Janus.Web.GridEX.EditControls.Internal;

namespace Janus.Web.GridEX.EditControls
{
	#region IntegerUpDownSchemeItem
	public enum IntegerUpDownSchemeItem
	{
		Container = 0,
		Buttons = 1,
		UpButton = 2,
		DownButton = 3,
		Editor = 4,
	}
	#endregion
}
