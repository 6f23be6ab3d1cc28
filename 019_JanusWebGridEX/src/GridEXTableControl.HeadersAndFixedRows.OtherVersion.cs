using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	internal partial class GridEXTableControl : WebControl, INamingContainer
	{
		private void g(HtmlTextWriter writer)
		{
			c(writer);
			c(writer, null, true);
			e(writer);
			f(writer);
		}

		internal void k(HtmlTextWriter writer)
		{
			if (this.ChildTable.ParentTable == null && this.ChildTable.ChildTables.Count == 0 || (this.ChildTable.ParentTable == null && !this.Grid.Hierarchical))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, this.GetTable().e());
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				int indent = this.ChildTable.HierarchyLevel * 18 + 4;
				writer.AddStyleAttribute("border-style", string.Format("none solid none solid;padding-{0}px", indent));
				writer.AddStyleAttribute("border-color", "Black;");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.AddStyleAttribute("border-style", "solid");
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				writer.RenderBeginTag(HtmlTextWriterTag.Table);
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				for (int groupCount = this.ChildTable.Groups.Count, index = 0; index < groupCount; index++)
				{
					if (index > 0)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
						writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(8).ToString());
						writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(1).ToString());
						writer.RenderBeginTag(HtmlTextWriterTag.Td);
						writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(1).ToString());
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(8).ToString());
						writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
						writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Color.Black));
						writer.RenderBeginTag(HtmlTextWriterTag.Div);
						writer.RenderEndTag();
						writer.RenderEndTag();
					}
					GridEXGroup group = this.ChildTable.Groups[index];
					group.a(writer);
				}
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			else
			{
				if (this.ChildTable.Groups.Count > 0 || (this.Grid.Hierarchical && this.GetTable().y()))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Id, this.GetTable().e());
					writer.RenderBeginTag(HtmlTextWriterTag.Tr);
					int indent = this.ChildTable.HierarchyLevel * 18 + 4;
					writer.AddStyleAttribute("border-style", string.Format("none solid none solid;padding-{0}px", indent));
					writer.AddStyleAttribute("border-color", "Black;");
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.AddStyleAttribute("border-style", "solid");
					writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
					writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
					writer.RenderBeginTag(HtmlTextWriterTag.Table);
					writer.RenderBeginTag(HtmlTextWriterTag.Tr);
					GridEXFormatStyle headerStyle = null;
					bool useScheme = this.GetTable().GridEX.HasVisualStyleVersion || this.GetTable().GridEX.HasDownLevelVisualStyle;
					if (useScheme)
					{
						headerStyle = new GridEXFormatStyle();
						headerStyle.Appearance = Appearance.Custom;
						if (this.GetTable().GridEX.HasSchemeItems)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Class, this.Grid.SchemeItems[GridEXSchemeItem.GroupHeaderTable]);
						}
						else if (this.GetTable().GridEX.HasDownLevelVisualStyle)
						{
							this.GetTable().GridEX.ResourceManager().a(headerStyle, GridEXSchemeElement.GroupHeaderTable);
						}
						else
						{
							if (!this.GetTable().ResolveTableHeaderFormatStyle().ShouldSerializeBackColor())
							{
								this.GetTable().ResolveTableHeaderFormatStyle().c(writer);
							}
							writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GetTable().GridEX.ResourceManager().a(GridEXSchemeElement.GroupHeaderTable));
						}
					}
					else
					{
						headerStyle = this.GetTable().ResolveTableHeaderFormatStyle();
						headerStyle.ApplyAppearanceStyleAttributes();
					}
					writer.AddAttribute(HtmlTextWriterAttribute.Type, "2");
					headerStyle.VerticalAlign = "top";
					if (!useScheme || this.GetTable().GridEX.HasDownLevelVisualStyle)
					{
						headerStyle.AddAttributesToRender(writer);
					}
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.AddStyleAttribute("border-collapse", "collapse");
					headerStyle.f(writer);
					writer.RenderBeginTag(HtmlTextWriterTag.Span);
					string imageUrl = this.GetTable().GetResolvedImageUrl();
					if (!string.IsNullOrEmpty(imageUrl))
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
						writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
						writer.AddAttribute(HtmlTextWriterAttribute.Src, imageUrl);
						writer.RenderBeginTag(HtmlTextWriterTag.Img);
						writer.RenderEndTag();
						writer.Write("&nbsp;");
					}
					if (useScheme && this.ChildTable.Caption.Length == 0)
					{
						writer.Write("&nbsp;");
					}
					else
					{
						writer.Write(this.ChildTable.Caption);
					}
					writer.RenderEndTag();
					writer.RenderEndTag();
					writer.WriteLine();
					foreach (GridEXGroup group in this.ChildTable.Groups)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
						writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(8).ToString());
						writer.RenderBeginTag(HtmlTextWriterTag.Td);
						writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(1).ToString());
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(8).ToString());
						writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
						writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Color.Black));
						writer.RenderBeginTag(HtmlTextWriterTag.Div);
						writer.RenderEndTag();
						writer.RenderEndTag();
						writer.WriteLine();
						group.a(writer);
						writer.WriteLine();
					}
					writer.RenderEndTag();
					writer.RenderEndTag();
					writer.RenderEndTag();
					writer.RenderEndTag();
				}
				if (this.Grid.Hierarchical)
				{
					foreach (GridEXTable childTable in this.ChildTable.ChildTables)
					{
						childTable.GetTableControl().k(writer);
					}
				}
			}
		}
	}
}
