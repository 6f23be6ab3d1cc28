/*
 * An ASP.NET control builder subclass holding one string field that starts empty.
 */
namespace Janus.Web.GridEX.Design
{
	internal class JNSBT : System.Web.UI.ControlBuilder
	{
		public JNSBT()
		{
		}

		private string hierarchicalGroupingTags = string.Empty;
	}
}
