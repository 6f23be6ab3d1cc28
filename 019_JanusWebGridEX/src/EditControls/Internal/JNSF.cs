// Interface JNSF: the edit controls hand themselves to their scheme helpers (JNSAN) through it.
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.EditControls.Internal
{
	internal interface JNSF
	{
		WebControl Control { get; }
	}
}
