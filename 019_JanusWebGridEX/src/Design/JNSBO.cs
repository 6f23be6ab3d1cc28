/*
 * Subclasses ControlBuilder, adding only a private string field that starts empty.
 */
using System.Web.UI;
using System.Web.UI.Design;



namespace Janus.Web.GridEX.Design
{
	internal class JNSBO:System.Web.UI.ControlBuilder
	{
		
		private string mstr = string.Empty;
	}
}
