/*
 * Writes the grid's row-headers area as a div, and caches whether the current request is an AJAX
 * callback. The div holds either the configured row-headers image or, when none is set, a small
 * black marker built from nested spans. Every attribute and style added to the writer waits until
 * the next RenderBeginTag, which applies them to that tag and clears them, so each tag's
 * attributes must be added just before it is opened.
 */
namespace Janus.Web.GridEX
{
	using System;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	
	using Janus.Web.Common;
	using Janus.Data;
	using Janus.Web.GridEX.Data;
	using Janus.Web.GridEX.Design;
	
	using Microsoft.Win32;
	
	/// <summary>
	/// Represents a highly customizable grid used to display hierarchical data.
	/// </summary>
	public partial class GridEX : System.Web.UI.WebControls.DataBoundControl, IGridEXOwner
	{
		
		protected internal void RenderRowHeaders(System.Web.UI.HtmlTextWriter output)
		{
			// Starts the row-headers markup on a fresh line of the output.
			output.WriteLine();

			// Create the div that represents the row headers area.
			output.AddAttribute(HtmlTextWriterAttribute.Id, $"{this.ClientID}_RowHeaders");
			// The standard property plus the WebKit, Mozilla and Microsoft prefixed forms block
			// text selection in the header area across browser engines.
			output.AddStyleAttribute("user-select", "none");
			output.AddStyleAttribute("-webkit-user-select", "none");
			output.AddStyleAttribute("-moz-user-select", "-moz-none");
			output.AddStyleAttribute("-ms-user-select", "none");
			
			if (this.RightToLeft) output.AddAttribute("dir", "rtl");

			// Opens the container div and applies the id, the selection styles and, in
			// right-to-left mode, the dir attribute queued above.
			output.RenderBeginTag(HtmlTextWriterTag.Div);

			// Check if we should render a picture.
			if (this.RowHeadersImage.Length > 0)
			{
				// Render the image that represents the row headers icon.
				output.AddAttribute("show_layout_heading", "0");
				// An empty RowHeadersImage selects the drawn marker instead, so any non-empty path
				// is written straight into src.
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Align, "top");
				output.AddAttribute(HtmlTextWriterAttribute.Src, this.RowHeadersImage);
				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag();
			}
			else
			{
				// Create the black border.
				output.AddStyleAttribute("show_layout_heading", "2");
				// The outer span is 9px high and 5px wide, enough room for the five 1px bars drawn
				// inside it.
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(9).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(5).ToString());
				output.AddStyleAttribute("user-select", "none");
				
				// In right-to-left mode the inner bars are offset from the right edge instead of
				// the left, so the marker is drawn in the opposite direction.
				if (this.RightToLeft) output.AddAttribute("dir", "rtl");
				
				output.RenderBeginTag(HtmlTextWriterTag.Span);

				// First bar: 9px high at offset 0. Each following bar is 2px shorter and moved 1px
				// further across and down (9/0, 7/1, 5/2, 3/3, 1/4). Its top stays at the offset
				// and its bottom at 9 minus the offset, so every bar is centred on the first and
				// together they narrow to a point.
				output.AddStyleAttribute("user-select", "none");
				output.AddStyleAttribute("position", "relative");
				if (this.RightToLeft)
				{
					output.AddStyleAttribute("right", "0px");
				}
				else
				{
					output.AddStyleAttribute("left", "0px");
				}
				output.AddStyleAttribute("top", "0px");
				output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Color.Black));
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(9).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(1).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Span);
				output.RenderEndTag();

				// Second bar, 7px high, offset 1px. The bars are self-closing, so each one's
				// styles must be fully queued before its RenderBeginTag.
				output.AddStyleAttribute("padding", "0px 0px 2px 0px");
				output.AddStyleAttribute("position", "relative");
				if (this.RightToLeft)
				{
					output.AddStyleAttribute("right", "1px");
				}
				else
				{
					output.AddStyleAttribute("left", "1px");
				}
				output.AddStyleAttribute("top", "1px");
				output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Color.Black));
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(7).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(1).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Span);
				output.RenderEndTag();

				output.AddStyleAttribute("padding", "0px 0px 2px 0px");
				output.AddStyleAttribute("position", "relative");
				if (this.RightToLeft)
				{
					output.AddStyleAttribute("right", "2px");
				}
				else
				{
					output.AddStyleAttribute("left", "2px");
				}
				output.AddStyleAttribute("top", "2px");
				output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Color.Black));
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(5).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(1).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Span);
				output.RenderEndTag();

				output.AddStyleAttribute("padding", "0px 0px 2px 0px");
				output.AddStyleAttribute("position", "relative");
				if (this.RightToLeft)
				{
					output.AddStyleAttribute("right", "3px");
				}
				else
				{
					output.AddStyleAttribute("left", "3px");
				}
				output.AddStyleAttribute("top", "3px");
				output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Color.Black));
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(3).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(1).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Span);
				output.RenderEndTag();

				output.AddStyleAttribute("padding", "0px 0px 2px 0px");
				output.AddStyleAttribute("position", "relative");
				if (this.RightToLeft)
				{
					output.AddStyleAttribute("right", "4px");
				}
				else
				{
					output.AddStyleAttribute("left", "4px");
				}
				output.AddStyleAttribute("top", "4px");
				output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Color.Black));
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(1).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(1).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Span);
				output.RenderEndTag();

				// Closes the marker's outer span. The last bar was closed just above.
				output.RenderEndTag();
			}

			// Closes the row-headers div opened at the start in both branches, which keeps the
			// open and close tags balanced.
			output.RenderEndTag();
		}
		
		
		
		/// <summary>
		/// Asks JanusCommon only on the first call and stores the answer in _isAjaxCallback, so
		/// later calls during the same request reuse it. A cache that is still empty reads as
		/// false.
		/// </summary>
		internal bool IsAjaxCallback()
		{
			if (this._isAjaxCallback == null)
				this._isAjaxCallback = JanusCommon.IsAJAXCallback(this);

			return this._isAjaxCallback != null && (bool) this._isAjaxCallback;
		}
		
		
		
	}
}
