using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Web.UI;
using Janus.Web.GridEX.Design;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Defines the panel of the GridEX PageNavigator that links to the previous page.
	/// </summary>
	public class GridEXPageNavigatorPreviousPagePanel : GridEXPageNavigatorPanel
	{
		public GridEXPageNavigatorPreviousPagePanel()
		{
			Align = "left";
			panelValue = PageNavigatorPanel.PreviousPage;
		}

		[DefaultValue("jsPreviousPageBlue.gif")]
		[Description("Gets or sets a value containing the image to use in the previous page link.")]
		[Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
		public string PreviousPageImage
		{
			get
			{
				string sImage = (string)ViewState["_sPreviousPageImage"];
				return !String.IsNullOrEmpty(sImage) ? sImage : "jsPreviousPageBlue.gif";
			}
			set
			{
				if (String.Compare("jsPreviousPageBlue.gif", value, true) == 0)
					ViewState["_sPreviousPageImage"] = null;
				else
					ViewState["_sPreviousPageImage"] = value;
			}
		}

		internal string PreviousPageEffectiveImage
		{
			get
			{
				if (String.Compare(PreviousPageImage, "jsPreviousPageBlue.gif", true) == 0)
					return OwnerControl.GetWebResourceUrl(PreviousPageImage);
				return OwnerControl.TryResolveClientUrl(PreviousPageImage);
			}
		}

		[Description("Gets or sets a value containing the tooltip to use in the previous page link.")]
		[DefaultValue("Show Previous Page")]
		public string PreviousPageToolTip
		{
			get
			{
				string sToolTip = (string)ViewState["_sPreviousPageToolTip"];
				return !String.IsNullOrEmpty(sToolTip) ? sToolTip : "Show Previous Page";
			}
			set
			{
				if (String.Compare("Show Previous Page", value, true) == 0)
					ViewState["_sPreviousPageToolTip"] = null;
				else
					ViewState["_sPreviousPageToolTip"] = value;
			}
		}

		[Localizable(true)]
		[Description("Gets or sets a value containing the text to use in the previous page link.")]
		[DefaultValue("Previous Page")]
		public string PreviousPageText
		{
			get
			{
				string sText = (string)ViewState["_sPreviousPageText"];
				return !String.IsNullOrEmpty(sText) ? sText : "Previous Page";
			}
			set
			{
				if (String.Compare("Previous Page", value, true) == 0)
					ViewState["_sPreviousPageText"] = null;
				else
					ViewState["_sPreviousPageText"] = value;
			}
		}

		protected override void Render(HtmlTextWriter output, GridEXFormatStyle style)
		{
			if (PageNavigatorSettings.CurrentPageIndex > 1)
			{
				AddAttributesToRender(output);
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.AddAttribute(HtmlTextWriterAttribute.Title, PreviousPageToolTip);
				if (OwnerControl.DownLevel)
					output.AddAttribute(HtmlTextWriterAttribute.Href, GetEventReference(GridEXPageNavigatorDefaultBehaviors.PreviousPage));
				else
				{
					output.AddStyleAttribute("cursor", "pointer");
					output.AddAttribute(HtmlTextWriterAttribute.Onclick, GetEventReference(GridEXPageNavigatorDefaultBehaviors.PreviousPage));
				}
				output.RenderBeginTag(HtmlTextWriterTag.A);
				output.AddAttribute(HtmlTextWriterAttribute.Align, "AbsMiddle");
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Src, PreviousPageEffectiveImage);
				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag();
				if (PreviousPageText.Length > 0 && string.Compare(PreviousPageText, Const.EmptyString, true) != 0)
					output.Write(PreviousPageText);
				output.RenderEndTag();
				output.Write(Const.EmptyString);
				output.RenderEndTag();
			}
		}

		protected override void SerializePanel(JanusLayoutWriter writer)
		{
			base.SerializePanel(writer);
			if (string.Compare(PreviousPageImage, "jsPreviousPageBlue.gif", true) != 0)
				writer.AddValue("_sPreviousPageImage", PreviousPageImage);
			if (string.Compare(PreviousPageText, "Previous Page", true) != 0)
				writer.AddValue("_sPreviousPageText", PreviousPageText);
			if (string.Compare(PreviousPageToolTip, "Show Previous Page", true) != 0)
				writer.AddValue("_sPreviousPageToolTip", PreviousPageToolTip);
		}

		protected override void DeserializePanel(JanusLayoutReader reader)
		{
			base.DeserializePanel(reader);
			PreviousPageImage = (string)JanusLayoutReader.GetPropertyValue(reader, "_sPreviousPageImage", typeof(string), "jsPreviousPageBlue.gif");
			PreviousPageText = (string)JanusLayoutReader.GetPropertyValue(reader, "_sPreviousPageText", typeof(string), "Previous Page");
			PreviousPageToolTip = (string)JanusLayoutReader.GetPropertyValue(reader, "_sPreviousPageToolTip", typeof(string), "Show Previous Page");
		}
	}
}
