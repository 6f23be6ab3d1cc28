/*
 * Renders the next-page cell of a grid page navigator as a table cell holding a link with optional
 * text and an image, and keeps five customizable strings (three image URLs, a tooltip and the link
 * text) in ViewState. Each setter stores null when the value equals its default ignoring case, so
 * the getter falls back to the default constant and only non-default values stay in state.
 * SerializePanel writes only non-default values, and DeserializePanel reads them back with the
 * defaults as fallbacks. The Effective image properties turn a default image into a web resource
 * URL of the owning control and resolve any other value as a client URL. Render passes those URLs
 * to client script mouse handlers, or emits a plain href postback link when the owner is
 * down-level.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	public class GridEXPageNavigatorNextPagePanel : GridEXPageNavigatorPanel
	{
		public GridEXPageNavigatorNextPagePanel()
		{
			Align = "left";
			// Marks this panel as the next-page kind and aligns its cell to the left.
			panelValue = PageNavigatorPanel.NextPage;
		}
		[DefaultValue("jsNextPageBlue.gif")]
		[Description("Gets or sets a value containing the image to use in the next page link.")]
		[Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
		public string NextPageImage
		{
			get
			{
				string sImage = (string)ViewState["_sNextPageImage"];

				// An empty stored string counts as unset: assigning "" stores "" because it
				// differs from the default, yet the getter still returns the default.
				return !String.IsNullOrEmpty(sImage) ? sImage : Const.NextPagePanelDefaultImageUrl;
			}
			set
			{
				// String.Compare treats null as less than any string, so assigning null also
				// stores null and the getter returns the default.
				if(String.Compare(Const.NextPagePanelDefaultImageUrl, value, true) == 0)
					ViewState["_sNextPageImage"] = null;
				else
					ViewState["_sNextPageImage"] = value;
			}
		}
		internal string NextPageEffectiveImage
		{
			get
			{
				// The getter is compared rather than the raw state entry, so a cleared entry maps
				// to the embedded web resource and any custom value goes through
				// TryResolveClientUrl.
				if(String.Compare(NextPageImage, Const.NextPagePanelDefaultImageUrl, true) == 0)
					return OwnerControl.GetWebResourceUrl(NextPageImage);

				return OwnerControl.TryResolveClientUrl(NextPageImage);
			}
		}
		[Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
		[Description("")]
		[DefaultValue("jsNextPageHot.gif")]
		public string NextPageHotImage
		{
			get
			{
				string sImage = (string)ViewState["_sNextPageHotImage"];

				return !String.IsNullOrEmpty(sImage) ? sImage : Const.NextPagePanelHotImageUrl;
			}
			set
			{
				if(String.Compare(Const.NextPagePanelHotImageUrl, value, true) == 0)
					ViewState["_sNextPageHotImage"] = null;
				else
					ViewState["_sNextPageHotImage"] = value; 
			}
		}
		internal string NextPageEffectiveHotImage
		{
			get
			{
				// Same resource-or-client-URL choice as NextPageEffectiveImage, applied to the
				// hover image.
				if(String.Compare(NextPageHotImage, Const.NextPagePanelHotImageUrl, true) == 0)
					return OwnerControl.GetWebResourceUrl(NextPageHotImage);

				return OwnerControl.TryResolveClientUrl(NextPageHotImage);
			}
		}
		[DefaultValue("jsNextPagePressed.gif")]
		[Description("")]
		[Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
		public string NextPagePressedImage
		{
			get
			{
				string sImage = (string)ViewState["_sNextPagePressedImage"];

				return !String.IsNullOrEmpty(sImage) ? sImage : Const.NextPagePanelPressedImageUrl;
			}
			set
			{
				if(String.Compare(Const.NextPagePanelPressedImageUrl, value, true) == 0)
					ViewState["_sNextPagePressedImage"] = null;
				else
					ViewState["_sNextPagePressedImage"] = value; 
			}
		}
		internal string NextPageEffectivePressedImage
		{
			get
			{
				// Same resource-or-client-URL choice as NextPageEffectiveImage, applied to the
				// pressed image.
				if(String.Compare(NextPagePressedImage, Const.NextPagePanelPressedImageUrl, true) == 0)
					return OwnerControl.GetWebResourceUrl(NextPagePressedImage);

				return OwnerControl.TryResolveClientUrl(NextPagePressedImage);
			}
		}
		[Description("Gets or sets a value containing the tooltip to use in the next page link.")]
		[DefaultValue("Show Next Page")]
		public string NextPageToolTip
		{
			get
			{
				string sToolTip = (string)ViewState["_sNextPageToolTip"];

				return !String.IsNullOrEmpty(sToolTip) ? sToolTip : Const.NextPagePanelDefaultToolTip;
			}
			set 
			{
				if(String.Compare(Const.NextPagePanelDefaultToolTip, value, true) == 0)
					ViewState["_sNextPageToolTip"] = null;
				else
					ViewState["_sNextPageToolTip"] = value; 
			}
		}
		[Localizable(true)]
		[Description("Gets or sets a value containing the text to use in the next page link.")]
		[DefaultValue("Next Page")]
		public string NextPageText
		{
			get
			{
				string sText = (string)ViewState["_sNextPageText"];

				return !String.IsNullOrEmpty(sText) ? sText : Const.NextPagePanelDefaultText;
			}
			set
			{
				if(String.Compare(Const.NextPagePanelDefaultText, value, true) == 0)
					ViewState["_sNextPageText"] = null;
				else
					ViewState["_sNextPageText"] = value;
			}
		}
		private string GetImageOnMouseOut(bool isDown)
		{
			// Builds a call to nav_HandleImageNetscape in which the isDown flag, as the text true
			// or false, fills the placeholder inside the quoted first argument, and the normal,
			// hot and pressed URLs follow exactly as returned.
			return String.Format("nav_HandleImageNetscape(\"Btn_GEXPN_{0}_1_0\", {1}, {2}, {3});", isDown ? "true" : "false", NextPageEffectiveImage, NextPageEffectiveHotImage, NextPageEffectivePressedImage);
		}
		private string GetImageOnMouseOver(bool isDown)
		{
			// Passes one image: the pressed URL when isDown is true, as onMouseDown uses it, and
			// the hot URL otherwise, as onMouseOver uses it.
			return String.Format("nav_HandleImageNetscape(\"Btn_GEXPN_{0}_1_0\", {1});", isDown ? "true" : "false", isDown ? NextPageEffectivePressedImage : NextPageEffectiveHotImage);
		}
		protected override void Render(System.Web.UI.HtmlTextWriter output, GridEXFormatStyle style)
		{
			// Nothing is written unless CurrentPageIndex + 1 <= PageCount; with 3 pages, index 2
			// gives 3 <= 3 and renders, while index 3 gives 4 and writes nothing.
			if(PageNavigatorSettings.CurrentPageIndex + 1 <= OwnerControl.PageCount)
			{
				// Attributes queued before a RenderBeginTag land on that tag, so these go on the
				// td and the Title and link attributes that follow go on the A.
				AddAttributesToRender(output);
				output.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);
				output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Title, NextPageToolTip);

				// Down-level output gets an href postback; otherwise the A gets a pointer cursor,
				// the pressed image on mouse down, the hot image on mouse over, the normal image
				// on mouse up and out, and an onclick postback.
				if(OwnerControl.DownLevel)
					output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Href, GetEventReference("_sNextPageToolTip"));
				else
				{
					output.AddStyleAttribute("cursor", "pointer");
					output.AddAttribute("onMouseDown", GetImageOnMouseOver(true));
					output.AddAttribute("onMouseUp", GetImageOnMouseOut(false));
					output.AddAttribute("onMouseOver", GetImageOnMouseOver(false));
					output.AddAttribute("onMouseOut", GetImageOnMouseOut(false));
					output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Onclick, GetEventReference("_sNextPageToolTip"));
				}

				output.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.A);

				// Text is written only when it is non-empty and differs, ignoring case, from
				// Const.EmptyString.
				if(NextPageText.Length > 0 && string.Compare(NextPageText, Const.EmptyString, true) != 0)
					output.Write(NextPageText);

				// These are queued after the A has opened, so they apply to the img; the closes
				// then end img, then A, write Const.EmptyString, and end the td.
				output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "AbsMiddle");
				output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, NextPageEffectiveImage);
				output.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Img);
				output.RenderEndTag();
				output.RenderEndTag();
				output.Write(Const.EmptyString);
				output.RenderEndTag();
			}
		}
		protected override void SerializePanel(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
		{
			// The keys written match the ViewState keys and are read back under the same names by
			// DeserializePanel.
			base.SerializePanel(writer);

			if(string.Compare(NextPageHotImage, Const.NextPagePanelHotImageUrl, true) != 0)
				writer.AddValue("_sNextPageHotImage", NextPageHotImage);

			if(string.Compare(NextPageImage, Const.NextPagePanelDefaultImageUrl, true) != 0)
				writer.AddValue("_sNextPageImage", NextPageImage);

			if(string.Compare(NextPagePressedImage, Const.NextPagePanelPressedImageUrl, true) != 0)
				writer.AddValue("_sNextPagePressedImage", NextPagePressedImage);

			if(string.Compare(NextPageText, Const.NextPagePanelDefaultText, true) != 0)
				writer.AddValue("_sNextPageText", NextPageText);

			if(string.Compare(NextPageToolTip, Const.NextPagePanelDefaultToolTip, true) != 0)
				writer.AddValue("_sNextPageToolTip", NextPageToolTip);
		}
		protected override void DeserializePanel(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
		{
			base.DeserializePanel(reader);

			// Assigning through the setters means a missing value, read as its default, clears the
			// state entry.
			NextPageHotImage = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "_sNextPageHotImage", typeof(string), Const.NextPagePanelHotImageUrl);
			NextPageImage = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "_sNextPageImage", typeof(string), Const.NextPagePanelDefaultImageUrl);
			NextPagePressedImage = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "_sNextPagePressedImage", typeof(string), Const.NextPagePanelPressedImageUrl);
			NextPageText = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "_sNextPageText", typeof(string), Const.NextPagePanelDefaultText);
			NextPageToolTip = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "_sNextPageToolTip", typeof(string), Const.NextPagePanelDefaultToolTip);
		}
	}
}
