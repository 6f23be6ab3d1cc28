// Adds to a callback response document the rendered
// HTML of the controls to update, one "control" element (client id, HTML as CDATA) each, under "controlsToUpdate".
using System.IO;
using System.Text;
using System.Web.UI;
using System.Xml;

namespace Janus.Web.Common
{
	public static class JanusCallBack
	{
		public static void UpdateControls(ControlsToUpdate controls, XmlDocument document)
		{
			if (controls == null || controls.Count == 0 || document.DocumentElement == null)
			{
				return;
			}
			XmlElement list = document.CreateElement("controlsToUpdate");
			document.DocumentElement.AppendChild(list);
			foreach (Control control in controls)
			{
				StringBuilder html = new StringBuilder();
				using (HtmlTextWriter writer = new HtmlTextWriter(new StringWriter(html)))
				{
					control.RenderControl(writer);
				}
				XmlElement element = document.CreateElement("control");
				element.SetAttribute("id", control.ClientID);
				element.AppendChild(document.CreateCDataSection(html.ToString()));
				list.AppendChild(element);
			}
		}
	}
}
