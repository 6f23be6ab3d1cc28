using System.Drawing;
using System.Text;
using System.Web.UI;
using Janus.Web.GridEX.Data;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.Internal
{
	internal class HierarchicalRowHeaderStyle: InternalStyleBase
	{
		private Color backcolor = Color.Empty;
		private bool treelines;
		private string styleHeaderExpandButtonStyle = string.Empty;
		private string styleHeaderNonExpandButtonStyle = string.Empty;
		private string styleLevel1HeaderStyle = string.Empty;
		private string styleRowHeaderStyle = string.Empty;
		private string styleRowHeaderTreeLinesHalfStyle = string.Empty;
		private Unit indent = Unit.Empty;

		public HierarchicalRowHeaderStyle(Color backcolor, bool hierarchical, Unit indent)
		{
			if (hierarchical)
			{
				base.styletype = StyleType.HierarchicalRowHeader;
			}

			this.backcolor = backcolor;
			treelines = hierarchical;
			this.indent = indent;
		}

		public string BalloonWindowTreeLinesWithoutMarkers
		{
			get
			{
				return styleRowHeaderStyle;
			}
		}
		public string ComposedClassExpandLevel1HeaderTreeLinesButtonStyle
		{
			get
			{
				return string.Format("{0}HeaderExpandButtonStyle", this.Level0RowTreeLinesNonExpandHeaderStyle);
			}
		}
		public string HeaderExpandButtonStyle
		{
			get
			{
				return styleHeaderExpandButtonStyle;
			}
		}
		public string Level0RowTreeLinesHeaderStyle
		{
			get
			{
				return styleLevel1HeaderStyle;
			}
		}
		public string Level0RowTreeLinesNonExpandHeaderStyle
		{
			get
			{
				return styleHeaderNonExpandButtonStyle;
			}
		}
		public string Level0RowWithoutTreeLinesHeaderStyle
		{
			get
			{
				return styleRowHeaderTreeLinesHalfStyle;
			}
		}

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
		public override void RegisterStyleSheetDefinition(StringBuilder styledefinition)
		{
			if (treelines)
			{
				if (base.grid.ParentTable == null)
				{
					if ((base.grid.HierarchicalMode == HierarchicalMode.SelfReferencing) || (base.grid.HierarchicalMode == HierarchicalMode.SelfReferencingChildList))
					{
						return;
					}
				}
				StringBuilder builder = new StringBuilder();
				builder.Append("{");
				builder.AppendFormat(" width: {0} !important;", indent.ToString());
				Color color = base.grid.BackColor;
				if (!color.IsEmpty)
				{
					builder.AppendFormat(" background-color: {0} !important;", ColorTranslator.ToHtml(base.grid.BackColor));
				}
				builder.Append(" cursor: default !important;");
				builder.Append(" vertical-align: middle !important;");
				if (base.grid.IsMonthGroup)
				{
					builder.AppendFormat(" zoom: {0} !important;", Unit.Percentage(100.0).ToString());
				}
				builder.Append(" font-size: 1px !important;");
				builder.Append("}");
				this.styleHeaderExpandButtonStyle = CssHelper.GetUnquotedString(base.grid.ID + "_HeaderExpandButtonStyle");
				styledefinition.AppendFormat("#HTDA {0}\n{1}\n", this.styleHeaderExpandButtonStyle, builder.ToString());
				builder.Remove(0, builder.Length);
				builder.Append("{");
				builder.Append(" cursor: default !important;");
				if (base.grid.IsPrintLayout)
				{
					builder.Append(" filter:Chroma(Color=white) !important;");
				}
				else
				{
					builder.AppendFormat(" width: {0} !important;", Unit.Percentage(100.0).ToString());
				}
				builder.AppendFormat(" height: {0} !important;", Unit.Percentage(100.0).ToString());
				if (base.grid.TreeLines)
				{
					builder.AppendFormat(" background-image: url({0}) !important;", base.grid.GetResourceWebUrl("Group0Minus.gif"));
					builder.Append(" background-position: -6px 2px !important;");
					builder.Append(" background-repeat: no-repeat !important;");
				}
				if (base.grid.IsPrintLayout)
				{
					builder.Append(" margin-top: -20px !important;");
				}
				builder.Append(" vertical-align: top !important;");
				if (!base.grid.BackColor.IsEmpty)
				{
					builder.AppendFormat(" background-color: {0} !important;", ColorTranslator.ToHtml(base.grid.BackColor));
				}
				builder.Append("}");
				this.styleHeaderNonExpandButtonStyle = CssHelper.GetUnquotedString(base.grid.ID + "_HeaderNonExpandButtonStyle");
				if (base.grid.IsPrintLayout)
				{
					styledefinition.AppendFormat("#HTDA {0}\nFILTER TO BE REMOVED BY Janus.Web.GridEX {1}\n", this.styleHeaderNonExpandButtonStyle, builder.ToString());
					builder.Remove(0, builder.Length);
					builder.Append("{ width: 100% !important;}");
					styledefinition.AppendFormat("#HTD {0}\n{1}\n", this.styleHeaderNonExpandButtonStyle, builder.ToString());
				}
				else
				{
					styledefinition.AppendFormat("#HTDA {0}\n{1}\n", this.styleHeaderNonExpandButtonStyle, builder.ToString());
				}
				builder.Remove(0, builder.Length);
				builder.Append("{");
				builder.Append(" cursor: default !important;");
				builder.Append(" vertical-align: middle !important;");
				builder.Append(" float: left !important;");
				builder.AppendFormat(" width: {0} !important;", Unit.Percentage(25.0).ToString());
				if (base.grid.IsRightToLeft)
				{
					builder.AppendFormat(" height: {0} !important;", Unit.Percentage(25.0).ToString());
				}
				else
				{
					builder.AppendFormat(" margin-top: {0} !important;", Unit.Percentage(25.0).ToString());
				}
				builder.AppendFormat(" width: {0} !important;", Unit.Pixel(9).ToString());
				builder.AppendFormat(" height: {0} !important;", Unit.Pixel(10).ToString());
				builder.Append(" font-size: 1px !important;");
				builder.Append("}");
				this.styleRowHeaderStyle = CssHelper.GetUnquotedString(base.grid.ID + "_RowHeaderStyle");
				styledefinition.AppendFormat("#HTDA {0}\n{1}\n", this.styleRowHeaderStyle, builder.ToString());
				builder.Remove(0, builder.Length);
				builder.Append("{");
				builder.Append("cursor: default !important;");
				builder.Append("vertical-align: middle !important;");
				builder.Append("float: left !important;");
				if (!base.grid.IsRightToLeft)
				{
					builder.AppendFormat("margin-top: {0} !important;", Unit.Percentage(50.0).ToString());
				}
				else
				{
					builder.AppendFormat("margin-top: {0} !important;", Unit.Percentage(0.0).ToString());
				}
				builder.AppendFormat("width: {0} !important;", Unit.Percentage(25.0).ToString());
				builder.AppendFormat(" width: {0} !important;", Unit.Pixel(9).ToString());
				builder.AppendFormat(" height: {0} !important;", Unit.Pixel(10).ToString());
				if (base.grid.TreeLines)
				{
					builder.AppendFormat(" background-image: url({0}) !important;", base.grid.GetResourceWebUrl("Group0HDotSegment.gif"));
					builder.Append(" background-position: -6px 1px !important;");
					builder.Append(" background-repeat: repeat-x !important;");
				}
				builder.Append("font-size: 1px !important;");
				builder.Append("}");
				this.styleLevel1HeaderStyle = CssHelper.GetUnquotedString(base.grid.ID + "_Level1HeaderStyle");
				styledefinition.AppendFormat("#HTDA {0}\n{1}\n", this.styleLevel1HeaderStyle, builder.ToString());
			}
		}
	}
}
