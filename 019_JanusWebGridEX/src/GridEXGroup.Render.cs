using System;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System.ComponentModel.Design;
using Janus.Web.GridEX.Design;
using System.Drawing.Design;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
    public partial class GridEXGroup
    {
        internal static string PostBackScript(GridEXGroup group)
        {
            // The postback argument is "GridName;Index". Example: grid "grid1" and group 2 give
            // "grid1;2".
            return group.GridEX.Page.ClientScript.GetPostBackClientHyperlink(group.GridEX, 
                            String.Format("{0};{1}", group.Table.GridName, group.Index));
        }

        /// <summary>
        /// Writes one td cell for the group-by box. It holds a caption span, with an optional
        /// collapse anchor and column image, and a span with the sort-order image. Attributes are
        /// added before each RenderBeginTag so that they land on that tag.
        /// </summary>
        internal void Render(HtmlTextWriter writer)
        {
            GridEXColumn col = Column;

            // With HeaderStyle or WrapHeaders set, styling comes from the scheme or its CSS class.
            // Otherwise it comes from the table's FormatTable with the column's HeaderStyle merged
            // in.
            bool updateStyle = GridEX.HeaderStyle || GridEX.WrapHeaders;
            GridEXFormatStyle style = null;
            if (updateStyle)
            {
                style = new GridEXFormatStyle();
                style.Appearance = Appearance.Custom;

                if (GridEX.WrapHeaders)
                    GridEX.Scheme.OverrideBarScheme(style, GridEXSchemeElement.GroupHeader);
                else if (GridEX.ShouldRenderSchemeCssClass())
                    writer.AddAttribute(HtmlTextWriterAttribute.Class,GridEX.SchemeItems[GridEXSchemeItem.GroupHeader]);
                else
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, GridEX.Scheme.GetCssClass(GridEXSchemeElement.GroupHeader));
                
                Table.Formats.FormatTable.AddTableAttributesToRender(writer);
            }
            else
            {
                style = Table.Formats.FormatTable;
                if (col != null)
                    style.MergeWith(col.HeaderStyle);
                style.Cursor = GridEXInteractionMode.MoveColumns.ToString().ToLowerInvariant();
            }
			
            // The cell carries the group index as its name and the column's ClientID as its id.
            // When the column belongs to another table in the hierarchy, it also carries that
            // table's GridName in a "hierachy" attribute.
            writer.AddAttribute(HtmlTextWriterAttribute.Name,Index.ToString());
            if(col!=null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Id, col.ClientID);
                if(col.Table!=this.Table)
                    writer.AddAttribute("hierachy",col.Table.GridName);
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Type,"group");
            StyleHelper.Prepare(style);
            // In the scheme path, the style's attributes are written only when WrapHeaders applied
            // the group-header scheme to it. Otherwise the class attribute added above styles the
            // cell.
            if (!updateStyle || GridEX.WrapHeaders)
                style.AddAttributesToRender(writer);
            // The scheme path keeps the table's own height, if one is set, on the cell.
            if (updateStyle)
            {
                Unit height = Table.Formats.FormatTable.Height;
                if (!height.IsEmpty)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, height.ToString());
            }

            if (GridEX.GroupTotalAbove)
            {
                writer.AddStyleAttribute("font-weight","bold");
            }

            // The caption is clipped to one line. The ellipsis is left out when vertical grid
            // lines are drawn or group totals sit above.
            if (!GridEX.HeaderStyle || GridEX.ShouldRenderSchemeCssClass())
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow,"hidden");
                if (GridEX.GridLines!=GridLines.Vertical && !GridEX.GroupTotalAbove)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow,"ellipsis");
                writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace,"nowrap");
            }

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            GridEXFormatStyle itemStyle = new GridEXFormatStyle();
            itemStyle.Cursor = GridEXInteractionMode.MoveColumns.ToString().ToLowerInvariant();
            // The scheme path draws the inner span raised. The other path copies the outer
            // appearance but clears the border, so that it is not drawn twice.
            if (updateStyle)
            {
                itemStyle.Appearance = Appearance.RaisedLight;
            }
            else
            {
                itemStyle.Appearance = style.Appearance;
                itemStyle.BorderStyle = BorderStyle.NotSet;
                itemStyle.BorderWidth = Unit.Empty;
                itemStyle.VerticalAlign = "middle";
            } 
            StyleHelper.Prepare(itemStyle, col, false, GridEX.VisualStyle != VisualStyle.Standard);
            itemStyle.SetStyleAttribute(HtmlTextWriterStyle.WhiteSpace,"nowrap");
            
			itemStyle.AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Span); // Start Span


            // Without a visible group-by box, a down-arrow anchor is drawn. Clicking it posts back
            // with this group's index through PostBackScript.
            if (!GridEX.GroupByBoxVisible)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor, GridEX.UncollapsedHandPointer);
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, GridEXGroup.PostBackScript(this));
                writer.RenderBeginTag(HtmlTextWriterTag.A); // Start Anchor 
                writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Src, GridEXColumn.ArrowDownImage);
                writer.RenderBeginTag(HtmlTextWriterTag.Img); // Start Image
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            string imagesrc;
            if (col != null)
            {
                imagesrc= col.HeaderImageSrc;
                if (!String.IsNullOrEmpty(imagesrc))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, imagesrc);
                    writer.AddAttribute(HtmlTextWriterAttribute.Align, col.HeaderImageAlignment);
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                    writer.Write(' ');
                }
            }

            // HeaderCaption has already fallen back to the custom group or column caption. The
            // literal "group" appears only when both the caption and the column are empty.
            if (String.IsNullOrEmpty(HeaderCaption))
            {
                if (col != null)
                    writer.Write(col.Caption);
                else
                    writer.Write("group");
            }
            else
                writer.Write(HeaderCaption);
            writer.RenderEndTag();

            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Direction, "ltr");
            // The sort-image span floats right unless the grid is right-to-left.
            if (!GridEX.RightToLeft)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Float, "right");
            writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
            writer.RenderBeginTag(HtmlTextWriterTag.Span); // Start Span

            // The image is drawn when there is no column, or when the column's SortIndicator is
            // not None.
            if (col != null && col.SortIndicator != SortIndicator.None || col == null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                imagesrc = string.Empty;
                // With no column, or with Automatic, the group's own order picks the image.
                // Ascending shows the up image, and Descending or Unsorted shows the down image. A
                // fixed Ascending or Descending indicator always shows its own image. Any other
                // indicator value leaves the source empty.
                if(col==null)
                {
                    if(SortOrder==SortOrder.Ascending)
                        imagesrc = GridEX.SortUpImage;
                    else
                        imagesrc = GridEX.SortDownImage;
                }
                else
                if (col.SortIndicator == SortIndicator.Automatic)
                {
                    if (SortOrder == SortOrder.Ascending)
                        imagesrc = GridEX.SortUpImage;
                    else
                        imagesrc = GridEX.SortDownImage;
                }
                else
                if (col.SortIndicator == SortIndicator.Ascending)
                    imagesrc = GridEX.SortUpImage;
                else if (col.SortIndicator == SortIndicator.Descending)
                    imagesrc = GridEX.SortDownImage;

                writer.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
                writer.AddAttribute(HtmlTextWriterAttribute.VSpace,"1");
                writer.AddAttribute(HtmlTextWriterAttribute.Src, imagesrc);
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
            writer.RenderEndTag(); // End Span
            // This end tag closes the td cell opened earlier, since the caption span was already
            // closed before the sort span began.
            writer.RenderEndTag(); // End Span
        }

        internal string ClientID
        {
            get
            {
				// Built from the table's GridName and the group's index. Example: GridName "grid1"
				// and Index 2 give "g_grid1_2".
				return String.Format("g_{0}_{1}",Table.GridName,this.Index.ToString());
            }
        }

    }
}
