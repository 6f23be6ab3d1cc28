/*
 * Declares three internal interfaces, each exposing only a read-only WebControl through its
 * Control property.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.EditControls.Internal
{
	internal interface IEditValueControl { WebControl Control { get; } }

	internal interface IEditItemControl { WebControl Control { get; }	}

	internal interface IEditListControl { WebControl Control { get; } }
}
