using System.Web;
using System.Text;
using System.Web.UI;

using Janus.Web.GridEX.Internal;
using Janus.Web.GridEX.StyleLayout;
#if EMBEDDER
#endif


namespace Janus.Web.GridEX.StyleLayout
{
	internal class ColumnHeaderStyleLayout : IStyleLayout
	{
		private GridEXColumn column;
        private ColumnHeaderStyleOwner styleOwner;

        public ColumnHeaderStyleLayout(GridEXColumn column, ColumnHeaderStyleOwner styleOwner) : base()
		{
            this.column = column;
            this.styleOwner = styleOwner;
		}

        void IStyleLayout.ApplyStyle(HtmlTextWriter writer)
        {
            if (((column.GridEX.IsDesignMode() && !styleOwner.IsCustomStyle) && !(((IStyleLayout)this).IsSchemeLayout)) || column.GridEX.HasDownLevelVisualStyle)
            {
                if (column.GridEX.HasSchemeItems)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, styleOwner.CssName);
                }
                else
                {
                    GridEXFormatStyle style = new GridEXFormatStyle(styleOwner.FormatStyle);
                    if (column.GridEX.HasDownLevelVisualStyle)
                    {
                        column.GridEX.a().a(style, GridEXSchemeElement.ColumnHeader);
                    }
                    else if (style.Appearance != Appearance.Custom)
                    {
                        style.ApplyAppearanceStyleAttributes();
                    }
                    if ((!column.GridEX.WantsWordWrap()) && (!column.GridEX.WantsColumnWordWrap()))
                    {
                        style.SetStyleAttribute("text-overflow", "ellipsis");
                    }
                    style.SetStyleAttribute("white-space", "nowrap");
                    style.AddAttributesToRender(writer);
                }
            }
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, styleOwner.CssName);
            }
        }

        bool IStyleLayout.IsDefaultLayout
        {
            get
            {
                return false;
            }
        }

        bool IStyleLayout.IsSchemeLayout
        {
            get
            {
                return false;
            }
        }

        StyleOwner IStyleLayout.StyleOwner
        {
            get
            {
                return styleOwner;
            }
        }
	

		void IStyleLayout.ApplyChildStyle(HtmlTextWriter writer)
		{
            if ((column.GridEX.IsDesignMode() && !(((IStyleLayout)this).IsSchemeLayout)) || column.GridEX.HasDownLevelVisualStyle)
            {
                GridEXFormatStyle style = new GridEXFormatStyle(styleOwner.FormatStyle);
                if (!column.GridEX.HasDownLevelVisualStyle)
                {
                    style.Appearance = styleOwner.FormatStyle.Appearance;
                }
                ColumnHeaderCellStyle.GetColumnHeaderStyleAttributes(style, column, false, column.GridEX.VisualStyle != VisualStyle.Standard);
                style.c(writer, !column.GridEX.HasDownLevelVisualStyle);
            }
            else
            {
                if (column.ku)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ColumnHeaderCellStyle.GetColumnHeaderWidth(column).ToString());
                }
                if (!(styleOwner.FormatStyle.Z()))
                {
                    if (column.ActAsSelector || column.ShowRowSelector)
                    {
                        if (!(column.ShowRowSelector))
                        {
                            if ((column.GridEX != null) && ((column.GridEX.WantsWordWrap() || column.GridEX.WantsColumnWordWrap())))
                            {
                            }
                            else
                            {
                                writer.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow, "clip");
                            }
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                        }
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px");
                    }
                }
                if (!(styleOwner.FormatStyle.Z()))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, styleOwner.ChildCssName);
                }
            }
		}
        private string GetMZStyleDefinition(GridEXFormatStyle style)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("padding:0;");
            sb.Append("margin:0;");
            sb.Append("background-image:none;");
            System.Web.UI.WebControls.Unit width = style.Width;
            if (!width.IsEmpty)
            {
                sb.AppendFormat("width:{0};", style.Width.ToString());
            }
            GridEXColumn column = this.column;
            if ((column != null) && (column.GridEX != null))
            {
                if (column.GridEX.IsMozila || column.GridEX.IsChrome)
                {
                    if (column.Trimming == Trimming.Ellipsis)
                    {
                        sb.Append("overflow:hidden;");
                        sb.Append("white-space:nowrap;");
                    }
                }
            }
            sb.Append("text-overflow:clip;");
            return sb.ToString();
        }


        void IStyleLayout.AppendStyleDefinition(StringBuilder builder)
        {
            StyleOwner owner = styleOwner;
            if (!(owner.FormatStyle.Z()) && !(owner.DefinitionApplied))
            {
                bool flag = column.GridEX.HasVisualStyleVersion;
                if (!flag)
                {
                    if (!column.GridEX.ColumnAutoResize && !column.GridEX.IsIE)
                    {
                        ColumnHeaderCellStyle.SetDefaultCustomStyles(owner.FormatStyle, column);
                    }
                    else
                    {
                        ColumnHeaderCellStyle.SetDefaultCustomStyles(owner.FormatStyle);
                    }
                }
                owner.FormatStyle.SetStyleAttribute("white-space", "nowrap");
                if ((!column.GridEX.WantsWordWrap()) && (!column.GridEX.WantsColumnWordWrap()))
                {
                    owner.FormatStyle.SetStyleAttribute("text-overflow", "ellipsis");
                }
                string alignment;
                if (flag)
                {
                    alignment = owner.FormatStyle.GetDownLevelCssText();
                    if (!(column.GridEX.HasSchemeItems) || !(alignment == "left"))
                    {
                        builder.AppendFormat(".{0} {{{1}}}", owner.CoreCssName, alignment);
                    }
                }
                else
                {
                    builder.AppendFormat(".{0} {{{1}}}", owner.CoreCssName, owner.FormatStyle.ac());
                }
                GridEXFormatStyle style2 = new GridEXFormatStyle();
                style2.Cursor = owner.FormatStyle.Cursor;
                style2.VerticalAlign = owner.FormatStyle.VerticalAlign;
                if (flag)
                {
                    style2.Appearance = Appearance.RaisedLight;
                }
                else
                {
                    style2.Appearance = owner.FormatStyle.Appearance;
                }
                ColumnHeaderCellStyle.GetColumnHeaderStyleAttributes(style2, column, false, column.GridEX.VisualStyle != VisualStyle.Standard);
                if (!(column.GridEX.IsIE))
                {
                    builder.AppendFormat(".{0} {{{1}}}", owner.CssNameMZ, this.GetMZStyleDefinition(style2));
                }
                string childCssName = owner.ChildCssName;
                if (!(column.GridEX.WantsStandardAppearance()))
                {
                    childCssName = GridEXHelper.ToClientName(childCssName);
                }
                builder.AppendFormat(".{0} {{{1}}}", childCssName, style2.ac());
                owner.DefinitionApplied = true;
            }
        }
	}
}
