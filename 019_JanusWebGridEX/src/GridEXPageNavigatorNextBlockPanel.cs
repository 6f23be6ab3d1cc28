/*
 * Renders the pager cell that links to the next block of pages. Its text, tooltip and three images
 * (normal, hot, pressed) are kept in view state against fixed defaults. Render emits the cell only
 * while another block remains. Down-level clients get an href postback, and the others get mouse
 * handlers that swap background images plus an onclick postback. SerializePanel writes only the
 * values that differ from their defaults, and DeserializePanel restores each value with its
 * default.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using System.Drawing.Design;

using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	///<summary>
	///	GridEX class  for Janus.Web.GridEX
	///</summary>
	public class GridEXPageNavigatorNextBlockPanel : GridEXPageNavigatorPanel
	{
		/// <summary>
		/// Creates the new instance of the <see cref="GridEXPageNavigatorNextBlockPanel" /> class.
		/// </summary>
		public GridEXPageNavigatorNextBlockPanel()
			: base()
		{
			// Right-aligns the cell and tags the panel as the next-block kind for the base class.
			Align = "right";
			panelValue = PageNavigatorPanel.NextBlock;
		}

	#region Public Properties
		[Description("Gets or sets a value containing the text to use in the next block link.")]
		[DefaultValue("Next Block")]
		[Localizable(true)]
			public string NextBlockText
		{
			get
			{
				string str = (string)ViewState["NextBlockText"];
				if (!string.IsNullOrEmpty(str))
					return str;
				// A missing or empty stored value falls back to the default text.
				return "Next Block";
			}
			set
			{
				// The comparison ignores case, so assigning "next block" stores null and the
				// getter then returns "Next Block" in its default casing.
				if (string.Compare("Next Block", value, true) == 0)
					ViewState["NextBlockText"] = null;
				else
					ViewState["NextBlockText"] = value;
			}
		}
		
		[DefaultValue("jsNextPageBlockBlue.gif")]	
		[Description("Gets or sets a value containing the image to use in the next block link.")]
			
			[Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
			public string NextBlockImage
		{
			get
			{
				string str = (string)ViewState["NextBlockImage"];
				if (!string.IsNullOrEmpty(str))
					return str;
				return "jsNextPageBlockBlue.gif";
			}
			set
			{
				if (string.Compare("jsNextPageBlockBlue.gif", value, true) == 0)
					ViewState["NextBlockImage"] = null;
				else
					ViewState["NextBlockImage"] = value;
			}
		}
		
		private string NextBlockBlueImageInternalValue
		{
			get
			{
				// An image name equal to the default is served as an embedded web resource of the
				// owner control; any other value goes through TryResolveClientUrl.
				if (string.Compare(NextBlockImage, "jsNextPageBlockBlue.gif", true) == 0)
					return OwnerControl.GetWebResourceUrl(NextBlockImage);
				return OwnerControl.TryResolveClientUrl(NextBlockImage);
			}
		}
		[Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
			[Description("")]
			[DefaultValue("jsNextPageBlockHot.gif")]
			public string NextBlockHotImage
		{
			get
			{
				string str = (string)ViewState["NextBlockHotImage"];
				if (!string.IsNullOrEmpty(str))
					return str;
				return "jsNextPageBlockHot.gif";
			}
			set
			{
				if (string.Compare("jsNextPageBlockHot.gif", value, true) == 0)
					ViewState["NextBlockHotImage"] = null;
				else
					ViewState["NextBlockHotImage"] = value;
			}
		}
		
		/// <summary>
		/// Same default-versus-custom resolution as the normal image, applied to the hot image.
		/// </summary>
		private string NextBlockHotImageInternalValue
		{
			get
			{
				if (string.Compare("jsNextPageBlockHot.gif", NextBlockHotImage, true) == 0)
					return OwnerControl.GetWebResourceUrl(NextBlockHotImage);
				return OwnerControl.TryResolveClientUrl(NextBlockHotImage);
			}
		}
		[Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
			[DefaultValue("jsNextPageBlockPressed.gif")]
			[Description("")]
			public string NextBlockPressedImage
		{
			get
			{
				string str = (string)ViewState["NextBlockPressedImage"];
				if (!string.IsNullOrEmpty(str))
					return str;
				return "jsNextPageBlockPressed.gif";
			}
			set
			{
				if (string.Compare("jsNextPageBlockPressed.gif", value, true) == 0)
					ViewState["NextBlockPressedImage"] = null;
				else
					ViewState["NextBlockPressedImage"] = value;
			}
		}
		
			/// <summary>
			/// Same default-versus-custom resolution, applied to the pressed image.
			/// </summary>
			private string NextBlockPressedImageInternalValue
		{
			get
			{
				if (string.Compare("jsNextPageBlockPressed.gif", NextBlockPressedImage, true) == 0)
					return OwnerControl.GetWebResourceUrl(NextBlockPressedImage);
				return OwnerControl.TryResolveClientUrl(NextBlockPressedImage);
			}
		}
		
		[DefaultValue("Show Next Block")]
		[Description("Gets or sets a value containing the tooltip to use in the next block link.")]
		public string NextBlockToolTip
		{
			get
			{
				string str = (string)ViewState["NextBlockToolTip"];
				if (!string.IsNullOrEmpty(str))
					return str;
				return "Show Next Block";
			}
			set
			{
				if (string.Compare("Show Next Block", value, true) == 0)
					ViewState["NextBlockToolTip"] = null;
				else
					ViewState["NextBlockToolTip"] = value;
			}
		}

	#endregion

	#region Private methods

		/// <summary>
		/// Builds inline script that sets the background image of child {0} inside the first child
		/// of the element receiving the event. Active (mouseover) targets child 1 with the hot
		/// image; inactive (mouseout) targets child 0 with the normal image.
		/// </summary>
		private string JNAHV(bool isActive)
		{
			string script = @"var obj = this.children[0].children[{0}].style;" +
							"obj.backgroundImage = 'url({1})';" +
							"obj.backgroundRepeat = 'no-repeat';" +
							"obj.backgroundPosition = 'center';";
			return String.Format(script,
									(isActive) ? 1 : 0,
									(isActive) ? NextBlockHotImageInternalValue : NextBlockBlueImageInternalValue);
		}

		/// <summary>
		/// Mousedown (active) targets child 1 with the pressed image; mouseup targets child 0 with
		/// the hot image, because the pointer is still over the link.
		/// </summary>
		private string JNMDHV(bool isActive)
		{
			string script = @"var obj = this.children[0].children[{0}].style;" +
							"obj.backgroundImage = 'url({1})';" +
							"obj.backgroundRepeat = 'no-repeat';" +
							"obj.backgroundPosition = 'center';";
			return String.Format(script,
									(isActive) ? 1 : 0,
									(isActive) ? NextBlockPressedImageInternalValue : NextBlockHotImageInternalValue);
		}

		#endregion

		#region Protected Methods

		protected override void Render(HtmlTextWriter output, GridEXFormatStyle style)
		{
			// Despite its name this is the number of blocks. For example, PageCount 23 with
			// PageBlockSize 10 gives ceil(2.3) = 3, so the cell renders for CurrentPageBlock 0, 1
			// and 2.
			int pageBlockSize = (int)Math.Ceiling(Convert.ToDouble(OwnerControl.PageCount) / Convert.ToDouble(PageNavigatorSettings.PageBlockSize));
			if (PageNavigatorSettings.CurrentPageBlock + 1 <= pageBlockSize)
			{
				AddAttributesToRender(output);
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.Write("&nbsp;");
				// HtmlTextWriter holds added attributes until the next RenderBeginTag, so the
				// title and the handlers below land on the anchor, not on the cell.
				output.AddAttribute(HtmlTextWriterAttribute.Title, NextBlockToolTip);
				if (OwnerControl.DownLevel)
					output.AddAttribute(HtmlTextWriterAttribute.Href, GetEventReference("NextBlockToolTip"));
				else
				{
					output.AddStyleAttribute("border-width", "0px");
					output.AddAttribute("onmouseover", JNAHV(true));
					output.AddAttribute("onmouseout", JNAHV(false));
					output.AddAttribute("onmousedown", JNMDHV(true));
					output.AddAttribute("onmouseup", JNMDHV(false));
					output.AddAttribute(HtmlTextWriterAttribute.Onclick, GetEventReference("NextBlockToolTip"));
				}
				
				output.RenderBeginTag(HtmlTextWriterTag.A);
				// The text is skipped when it is empty or is just "&nbsp;", so only the image
				// shows.
				if (NextBlockText.Length > 0 && string.Compare(NextBlockText, "&nbsp;", true) != 0)
					output.Write(NextBlockText);
                
				// The image inside the anchor always starts with the normal image; the mouse
				// handlers change the styling at runtime.
				output.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Src, NextBlockBlueImageInternalValue);
				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag();
				output.RenderEndTag();

				// A non-breaking space is written on each side of the link, and then the cell is
				// closed.
				output.Write("&nbsp;");
				output.RenderEndTag();
			}
		}

		#endregion
		
		protected override void SerializePanel(JanusLayoutWriter writer)
		{
			base.SerializePanel(writer);
			// Each comparison ignores case, matching the setters, so values equal to their
			// defaults are left out of the layout.
			if (string.Compare(NextBlockImage, "jsNextPageBlockBlue.gif", true) != 0)
				writer.AddValue("NextBlockImage", NextBlockImage);
			if (string.Compare(NextBlockHotImage, "jsNextPageBlockHot.gif", true) != 0)
				writer.AddValue("NextBlockHotImage", NextBlockHotImage);
			if (string.Compare(NextBlockPressedImage, "jsNextPageBlockPressed.gif", true) != 0)
				writer.AddValue("NextBlockPressedImage", NextBlockPressedImage);
			if (string.Compare(NextBlockText, "Next Block", true) != 0)
				writer.AddValue("NextBlockText", NextBlockText);
			if (string.Compare(NextBlockToolTip, "Show Next Block", true) != 0)
				writer.AddValue("NextBlockToolTip", NextBlockToolTip);
		}

		protected override void DeserializePanel(JanusLayoutReader reader)
		{
			base.DeserializePanel(reader);
			// Absent keys fall back to their defaults, and the setters turn those defaults back
			// into null view-state entries.
			NextBlockHotImage = (string)JanusLayoutReader.GetPropertyValue(reader, "NextBlockHotImage", typeof(string), "jsNextPageBlockHot.gif");
			NextBlockImage = (string)JanusLayoutReader.GetPropertyValue(reader, "NextBlockImage", typeof(string), "jsNextPageBlockBlue.gif");
			NextBlockPressedImage = (string)JanusLayoutReader.GetPropertyValue(reader, "NextBlockPressedImage", typeof(string), "jsNextPageBlockPressed.gif");
			NextBlockText = (string)JanusLayoutReader.GetPropertyValue(reader, "NextBlockText", typeof(string), "Next Block");
			NextBlockToolTip = (string)JanusLayoutReader.GetPropertyValue(reader, "NextBlockToolTip", typeof(string), "Show Next Block");
		}

	}
}
