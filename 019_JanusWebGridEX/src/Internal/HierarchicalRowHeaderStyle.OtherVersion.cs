using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.Internal
{
	internal partial class HierarchicalRowHeaderStyle
	{
		public void RenderHierarchicalExpandButton(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute("cursor", "default");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "18px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, indent.ToString());
			if (base.grid.TreeLines)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, string.Format("url({0})", base.grid.GetResourceWebUrl("Group0Minus.gif")));
				writer.AddStyleAttribute("background-position", "-6px 2px");
				writer.AddStyleAttribute("background-repeat", "no-repeat");
			}
			if (!base.grid.BackColor.IsEmpty)
				writer.AddStyleAttribute("background-color" ,ColorTranslator.ToHtml(base.grid.BackColor));
			writer.AddStyleAttribute("width","12px");
			writer.AddStyleAttribute("font-size","1px");
			writer.AddStyleAttribute("overflow","hidden");
		}

		public void RenderHierarchicalHeader(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, indent.ToString());
			if (base.grid.AllowRowSizing)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, base.grid.Currentheight.Height.ToString());
			}
			if ((base.grid == null) || !base.grid.IsPrinting)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(backcolor));
			}
			writer.AddStyleAttribute("font-size","1px");
			writer.AddStyleAttribute("vertical-align", "middle");
			if (base.grid.IsMonthGroup)
			{
				writer.AddStyleAttribute("cursor", "default");
			}
		}

		public void RenderHierarchicalHeaderExpandButton(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute("cursor", "default");
			writer.AddStyleAttribute("vertical-align", "middle");
			writer.AddStyleAttribute("width", Unit.Percentage(25.0).ToString());
			if (base.grid.IsRightToLeft)
			{
				writer.AddStyleAttribute("height", Unit.Percentage(25.0).ToString());
			}
			else
			{
				writer.AddStyleAttribute("margin-top", Unit.Percentage(25.0).ToString());
			}
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(10).ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, FontUnit.Point(1).ToString());
		}

		public void RenderHierarchicalHeaderExpandButtonHalfTop(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute("cursor", "default");
			writer.AddStyleAttribute("vertical-align", "middle");
			if (!base.grid.IsRightToLeft)
			{
				writer.AddStyleAttribute("margin-top", Unit.Percentage(50.0).ToString());
			}
			else
			{
				writer.AddStyleAttribute("margin-top", Unit.Percentage(0.0).ToString());
			}
			writer.AddStyleAttribute("width", Unit.Percentage(50.0).ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(1).ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(50.0).ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, string.Format("url({0})", base.grid.GetResourceWebUrl("Group0HDotSegment.gif")));
			writer.AddStyleAttribute("background-position", "0px 0px");
			writer.AddStyleAttribute("background-repeat", "repeat-x");
			writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, FontUnit.Point(1).ToString());
		}
	}
}
