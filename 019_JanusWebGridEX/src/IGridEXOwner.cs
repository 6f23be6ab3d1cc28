/*
 * Interface exposing an owning GridEX instance and an associated WebControl.
 */
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
	internal interface IGridEXOwner
	{
		Janus.Web.GridEX.GridEX GridEX
		{
			get;
		}

		WebControl Control
		{
			get;
		}
	}
}
