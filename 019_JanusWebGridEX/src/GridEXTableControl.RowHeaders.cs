using System;
using System.Web.UI;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Drawing.Design;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Internal;
#pragma warning disable 1591

namespace Janus.Web.GridEX
{
    internal partial class GridEXTableControl : WebControl, INamingContainer
    {
        /// <summary>
        /// Everything queued before the Td begin tag lands on the cell. Attributes queued after it
        /// land on the inner spans or images. The caller's vstStyle is only read here and by
        /// AddRowHeaderBorders, and it may be replaced first.
        /// </summary>
        private void RenderRowHeader(HtmlTextWriter vbtWriter, GridEXFormatStyle vstStyle, bool vbFilter, RowHeaderType vrwkType, GridEXRow vrwRow)
        {
            // Stays null in the Office2003 and XP layouts. The later child-style block that reads
            // it is guarded by the same use flag, so it is only dereferenced when it was assigned.
            RowHeaderStyle ss = null;
            // The grid's visual styles take their look from the grid's scheme styles instead of
            // the table's row header class.
            bool use = this.Grid.HasVisualStyleVersion || this.Grid.HasDownLevelVisualStyle;
            if (use)
            {
                // Group footers skip the scheme styling entirely and only pick up the back colour
                // stored for them.
                if (vrwkType != RowHeaderType.GroupFooter)
                {
                    // The fresh style has Appearance.Custom, which matches no case in
                    // AddRowHeaderBorders. So in these layouts the passed-in style's border
                    // colours are never written.
                    vstStyle = new GridEXFormatStyle();
                    vstStyle.Appearance = Appearance.Custom;
                    if (this.Grid.HasSchemeItems)
                    {
                        // With the scheme manager, the cell's look comes only from the class name
                        // the scheme supplies for row headers.
                        vbtWriter.AddAttribute(HtmlTextWriterAttribute.Class, this.Grid.SchemeItems[GridEXSchemeItem.RowHeader]);
                    }
                    else if (this.Grid.HasDownLevelVisualStyle)
                    {
                        // In a down-level visual style without scheme items, the theme fills the new
                        // style, and its values are then emitted as inline attributes on the cell.
                        this.Grid.ResourceManager().a(vstStyle, GridEXSchemeElement.RowHeader);

                        vstStyle.AddAttributesToRender(vbtWriter);
                    }
                    else
                    {
                        // Otherwise the theme gives a class name instead of filling a style object.
                        vbtWriter.AddAttribute(HtmlTextWriterAttribute.Class, this.Grid.ResourceManager().a(GridEXSchemeElement.RowHeader));
                    }
                }
                else
                {
                    // The group total rows' back colour, when their style sets one.
                    System.Drawing.Color groupFooterBackColor = this.Grid.GroupTotalRowFormatStyle.BackColor;
                    if (!groupFooterBackColor.IsEmpty)
                    {
                        vbtWriter.AddStyleAttribute("background-color", System.Drawing.ColorTranslator.ToHtml(groupFooterBackColor));
                    }
                }
            }
            else
            {
                // The table's row header class, registered while the table's styles are prepared.
                ss = (RowHeaderStyle)this.Parent.StyleClasses.GetFirst(StyleType.RowHeader);
                // When style caching is on, the row header's design style attributes are inlined
                // on the cell. Group footers get nothing here in that mode.
                if (this.Grid.IsDesignMode() || (!this.Grid.AllowRegisterOnClick() && !this.Grid.AllowRegisterServerOnClick()))
                {
                    if (vrwkType != RowHeaderType.GroupFooter)
                    {
                        ss.AddDesignStyleAttributes(vbtWriter);
                    }
                }
                else if (vrwkType == RowHeaderType.GroupFooter)
                {
                    // Without caching, a group footer header uses its own row's format style
                    // class. A null row or a null style leaves the cell without a class.
                    if (vrwRow != null)
                    {
                        InternalStyleBase rowClass = ((IStyleClassOwner)vrwRow).StyleClass;
                        if (rowClass != null)
                        {
                            vbtWriter.AddAttribute(HtmlTextWriterAttribute.Class, rowClass.ClassName);
                        }
                    }
                }
                else
                {
                    // Any other kind of row header without caching uses the shared row header
                    // class name.
                    vbtWriter.AddAttribute(HtmlTextWriterAttribute.Class, ss.ClassName);
                }
            }
            vbtWriter.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");

            AddRowHeaderCellAttributes(vbtWriter, vrwkType);
            // Queues the cell's width and border colours. It runs before the Td begin tag so that
            // they apply to the cell.
            AddRowHeaderBorders(vbtWriter, vstStyle, vbFilter, vrwkType, vrwRow);
            AddRowHeaderWidth(vbtWriter, vrwkType, vrwRow);
            // Preview rows and rows carrying a preview are taller, so their header content is
            // pinned to the top rather than centred.
            if (vrwkType == RowHeaderType.RowWithPreview)
            {
                vbtWriter.AddStyleAttribute("vertical-align", "top");
            }
            if (vrwkType == RowHeaderType.RowPreview)
            {
                vbtWriter.AddStyleAttribute("vertical-align", "top");
            }
            // Only header rows of a grouped grid shift their background.
            if (vrwkType == RowHeaderType.ColumnHeader ||
                vrwkType == RowHeaderType.ColumnSetHeader)
            {
                if (this.Parent.Groups.Count > 0)
                {
                    // The offset equals the number of groups, for example 3 groups gives "3px".
                    // The Outlook2003 style uses one less, so 3 groups gives "2px".
                    if (this.Parent.GroupRowVisualStyle == GroupRowVisualStyle.Standard)
                    {
                        vbtWriter.AddStyleAttribute("background-position", Unit.Pixel(this.Parent.Groups.Count).ToString());
                    }
                    else
                    {
                        vbtWriter.AddAttribute("background-position", Unit.Pixel(this.Parent.Groups.Count - 1).ToString());
                    }
                }
            }
            // Opens the cell, which consumes every attribute queued above.
            vbtWriter.RenderBeginTag(HtmlTextWriterTag.Td);
            // A missing row leaves the text empty, which later hides the inner element and skips
            // the text span.
            string str = string.Empty;
            if (vrwRow != null)
            {
                str = vrwRow.RowHeaderText;
            }
            // True only when there is text and the grid lays cells out in at least one column set.
            // In that case the text and any icon share a single span written further down.
            // Otherwise the text gets its own span here, followed by a separate 18-pixel element.
            bool vhvset = !string.IsNullOrEmpty(str) && (this.Parent.CellLayoutMode == CellLayoutMode.UseColumnSets &&
                this.Parent.ColumnSets.Count > 0);
            if (!string.IsNullOrEmpty(str))
            {
                // The value is -1 when no row header width is set.
                int vW = GetRowHeaderWidth(vrwkType, vrwRow);
                if (vhvset)
                {
                    // With column sets, the width and the inline display are not consumed here.
                    // They stay queued and land on the single span opened near the end, together
                    // with its icon and class attributes.
                    vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(vW).ToString());
                }
                else
                {
                    // Reserves 18 pixels for the following icon or filler element. For example, a
                    // width of 60 gives a 42px text span. A width of 18 or less, or -1, sets no
                    // width.
                    if ((vW - 18) > 0)
                    {
                        vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(vW - 18).ToString());
                    }
                }
                vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
                if (!vhvset)
                {
                    vbtWriter.RenderBeginTag(HtmlTextWriterTag.Span);
                    // Column header rows keep an empty span, so the text is written only for the
                    // other row kinds.
                    switch (vrwkType)
                    {
                        case RowHeaderType.ColumnHeader:
                            {
                                break;
                            }
                        case RowHeaderType.ColumnSetHeader:
                            {
                                break;
                            }
                        default:
                            vbtWriter.Write(str);
                            break;
                    }
                    vbtWriter.RenderEndTag();
                }
            }

            // Queued for the next tag rendered, which is the inner element written further down.
            // It centres the new-record image as an unrepeated background.
            if (vrwkType == RowHeaderType.NewRecord)
            {
                vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, GridEXHelper.BackgroundImageAddress(this.Grid.RowHeaderNewImageUrl));
                vbtWriter.AddStyleAttribute("background-position", "center center");
                vbtWriter.AddStyleAttribute("background-repeat", "no-repeat");
            }

            if (use)
            {
                // In Office2003, the inner element fills the cell's height, is positioned
                // relatively, drops padding and is vertically centred.
                if (this.Grid.HasDownLevelVisualStyle)
                {
                    vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
                    vbtWriter.AddStyleAttribute("position", "relative");
                    vbtWriter.AddStyleAttribute("padding", "0px 0px 0px 0px");
                    vbtWriter.AddStyleAttribute("vertical-align", "middle");
                }
            }
            else
            {
                // This mirrors the cell styling above but uses the child variants, so the inner
                // element gets the matching child class or child design attributes.
                if (this.Grid.IsDesignMode() || (!this.Grid.AllowRegisterOnClick() && !this.Grid.AllowRegisterServerOnClick()))
                {
                    if (vrwkType != RowHeaderType.GroupFooter)
                    {
                        ss.AddDesignChildStyleAttributes(vbtWriter);
                    }
                }
                else if (vrwkType == RowHeaderType.GroupFooter)
                {
                    if (vrwRow != null)
                    {
                        InternalStyleBase rowClass = ((IStyleClassOwner)vrwRow).StyleClass;
                        if (rowClass != null)
                        {
                            vbtWriter.AddAttribute(HtmlTextWriterAttribute.Class, rowClass.ChildClassName);
                        }
                    }
                }
                else
                {
                    vbtWriter.AddAttribute(HtmlTextWriterAttribute.Class, ss.ChildClassName);
                }
            }
            // Without header text the inner element is hidden, although it is still written.
            if (string.IsNullOrEmpty(str))
            {
                vbtWriter.AddStyleAttribute("display", "none");
            }
            else
            {
                // Gives the icon or filler element the 18 pixels that were subtracted from the
                // text span's width above.
                if (!vhvset)
                {
                    vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
                    vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(18).ToString());
                }
            }
            // With column sets, the total and filter icons become a centred background of the one
            // span that also holds the text.
            if (vhvset)
            {
                if (vrwkType == RowHeaderType.TotalRow)
                {
                    vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, GridEXHelper.BackgroundImageAddress(this.Grid.TotalImageUrl));
                    vbtWriter.AddStyleAttribute("background-position", "center center");
                    vbtWriter.AddStyleAttribute("background-repeat", "no-repeat");

                }
                else if (vrwkType == RowHeaderType.FilterRow)
                {
                    vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, GridEXHelper.BackgroundImageAddress(this.Grid.RowHeaderFilterImageUrl));
                    vbtWriter.AddStyleAttribute("background-position", "center center");
                    vbtWriter.AddStyleAttribute("background-repeat", "no-repeat");
                }
                vbtWriter.RenderBeginTag(HtmlTextWriterTag.Span);
                switch (vrwkType)
                {
                    case RowHeaderType.ColumnHeader:
                        {
                            break;
                        }
                    case RowHeaderType.ColumnSetHeader:
                        {
                            break;
                        }
                    default:
                        vbtWriter.Write(str);
                        break;
                }
                vbtWriter.RenderEndTag();
            }
            else
            {
                // Passes whether the header text is empty, and runs before the span below is
                // opened.
                this.AddRowHeaderInnerAttributes(vbtWriter, vstStyle, vbFilter, vrwkType, vrwRow, string.IsNullOrEmpty(str));
                vbtWriter.RenderBeginTag(HtmlTextWriterTag.Span);

                // Without column sets, total and filter rows show their icon as an image inside
                // the span, aligned to the text's middle, with no border.
                if (vrwkType == RowHeaderType.TotalRow)
                {
                    vbtWriter.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
                    vbtWriter.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                    vbtWriter.AddAttribute(HtmlTextWriterAttribute.Src, this.Grid.TotalImageUrl);
                    vbtWriter.RenderBeginTag(HtmlTextWriterTag.Img);
                    vbtWriter.RenderEndTag();
                }
                else if (vrwkType == RowHeaderType.FilterRow)
                {
                    vbtWriter.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
                    vbtWriter.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                    vbtWriter.AddAttribute(HtmlTextWriterAttribute.Src, this.Grid.RowHeaderFilterImageUrl);
                    vbtWriter.RenderBeginTag(HtmlTextWriterTag.Img);
                    vbtWriter.RenderEndTag();
                }
                else
                {
                    // Other rows get a non-breaking space so the span keeps its size. When text is
                    // present, the space is wrapped in a span that fills the whole area. In design
                    // mode the space is left out.
                    if (!string.IsNullOrEmpty(str))
                    {
                        vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
                        vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                        vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
                        vbtWriter.RenderBeginTag(HtmlTextWriterTag.Span);
                    }
                    if (!this.Grid.IsDesignMode())
                    {
                        vbtWriter.Write("&nbsp;");
                    }
                    if (!string.IsNullOrEmpty(str))
                    {
                        vbtWriter.RenderEndTag();
                    }
                }
                // Closes the outer span that was opened before the icon or filler.
                vbtWriter.RenderEndTag();
            }
            // Closes the cell itself. Every begin tag above has a matching end tag before this
            // point.
            vbtWriter.RenderEndTag();
        }

        /// <summary>
        /// Used only for the cell's own width in AddRowHeaderBorders. It returns 0 when no row
        /// header width is set, and returns the plain configured width for row kinds outside the
        /// five listed. Indents are added in pixels, and hierarchy and expandable preview each add
        /// a fixed 18. Example: a 20px width, 2 groups, a 16px group indent, a new-record row and
        /// the Standard group style give 20 + 2 × 16 = 52.
        /// </summary>
        private int GetRowHeaderWidth2(RowHeaderType vrwkType, GridEXRow vrwRow)
        {
            int vW = 0;
            if (!this.Parent.RowHeaderWidth.IsEmpty)
            {
                vW = Parent.RowHeaderWidth.ToPixels();
                switch (vrwkType)
                {
                    case RowHeaderType.ColumnHeader:
                    case RowHeaderType.ColumnSetHeader:
                    case RowHeaderType.NewRecord:
                    case RowHeaderType.FilterRow:
                    case RowHeaderType.TotalRow:
                        {
                            // Group header and new record rows carry extra width for the grouping
                            // levels to their right, so that their header lines up with data rows.
                            if (vrwRow != null &&
                                (vrwRow.RowType == RowType.GroupHeader ||
                                vrwRow.RowType == RowType.NewRecord))
                            {
                                int vI = 0;
                                if (vrwRow.RowType == RowType.GroupHeader)
                                {
                                    // Deeper groups get less indent. With 3 groups and a 16px
                                    // indent, a header at group index 0 adds 48 and one at index 2
                                    // adds 16.
                                    vI = (this.Parent.Groups.Count -
                                        vrwRow.Group.Index) *
                                        Parent.GroupIndent.ToPixels();
                                }
                                else
                                {
                                    if (this.Parent.Groups.Count > 0)
                                    {
                                        if (this.Parent.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                                        {
                                            vI = (this.Parent.Groups.Count - 1) * Parent.GroupIndent.ToPixels();
                                        }
                                        else
                                        {
                                            vI = this.Parent.Groups.Count * Parent.GroupIndent.ToPixels();
                                        }
                                    }
                                }
                                vW += vI;
                                // The else-if branch is reached only when the first condition
                                // fails, so hierarchy adds at most 18 pixels.
                                if (this.Parent.ParentTable == null &&
                                    this.Parent.Hierarchical &&
                                    this.Parent.HierarchicalMode == HierarchicalMode.UseChildTables)
                                {
                                    vW += 18;
                                }
                                else if (this.Parent.Hierarchical &&
                                    this.Parent.HierarchicalMode == HierarchicalMode.UseChildTables &&
                                    this.Parent.ChildTables.Count > 0)
                                {
                                    vW += 18;
                                }
                                if (this.Parent.PreviewRow &&
                                    this.Parent.ExpandablePreviewRows)
                                {
                                    vW += 18;
                                }
                            }
                            else
                            {
                                // Data rows only widen for the expand button of preview rows.
                                // Other non-null row types keep the base width.
                                if (vrwRow != null && vrwRow.RowType == RowType.Record)
                                {
                                    if (this.Parent.PreviewRow &&
                                        this.Parent.ExpandablePreviewRows)
                                    {
                                        vW += 18;
                                    }
                                }
                                else
                                {
                                    // A missing row covers headers rendered without a row. Here
                                    // every group adds the GroupIndent value, whatever the group
                                    // row style.
                                    if (vrwRow == null)
                                    {
                                        int vI = this.Parent.Groups.Count * (int)this.Parent.GroupIndent.Value;
                                        vW += vI;
                                        if (this.Parent.PreviewRow &&
                                        this.Parent.ExpandablePreviewRows)
                                        {
                                            vW += 18;
                                        }
                                        if (this.Parent.Hierarchical &&
                                            this.Parent.HierarchicalMode == HierarchicalMode.UseChildTables &&
                                            this.Parent.ParentTable == null)
                                        {
                                            vW += 18;
                                        }
                                        else if (this.Parent.Hierarchical &&
                                        this.Parent.HierarchicalMode == HierarchicalMode.UseChildTables &&
                                        this.Parent.ChildTables.Count > 0)
                                        {
                                            vW += 18;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            return vW;
        }

        /// <summary>
        /// Queues the cell's width and border colours on the writer. It must run before the cell's
        /// begin tag. The width is written only when a row header width is configured, and then it
        /// comes from GetRowHeaderWidth2.
        /// </summary>
        private void AddRowHeaderBorders(HtmlTextWriter vbtWriter, GridEXFormatStyle vstStyle, bool vbFilter, RowHeaderType vrwkType, GridEXRow vrwRow)
        {
            // Total and filter row headers let the row's background show through.
            if ((vrwkType == RowHeaderType.TotalRow) || (vrwkType == RowHeaderType.FilterRow))
            {
                vbtWriter.AddStyleAttribute("background-color", "transparent");
            }
            int vW = 0;
            if (!this.Parent.RowHeaderWidth.IsEmpty)
            {
                vW = GetRowHeaderWidth2(vrwkType, vrwRow);
                vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(vW).ToString());
            }
            // Flat, Empty and SunkenLight colour only the right border. Raised, RaisedLight and
            // Sunken also colour the bottom border. Any other appearance, such as Custom, adds no
            // border colour.
            switch (vstStyle.Appearance)
            {
                case Appearance.Flat:
                case Appearance.Empty:
                    {
                        // Rows carrying a preview continue into the preview below, and group
                        // footers have no separators. These kinds skip the right border colour.
                        if (vrwkType != RowHeaderType.RowWithPreview &&
                            vrwkType != RowHeaderType.GroupFooter)
                        {
                            vbtWriter.AddStyleAttribute("border-right-color", System.Drawing.ColorTranslator.ToHtml(vstStyle.BorderColor));
                        }
                        break;
                    }
                case Appearance.Raised:
                    {
                        // The bottom border colour is skipped under preview rows and group
                        // footers, so that a row and its preview read as one block.
                        if (vrwkType != RowHeaderType.RowPreview &&
                            vrwkType != RowHeaderType.GroupFooter)
                        {
                            vbtWriter.AddStyleAttribute("border-bottom-color", System.Drawing.ColorTranslator.ToHtml(vstStyle.BorderColor));
                        }
                        if (vrwkType != RowHeaderType.RowWithPreview &&
                            vrwkType != RowHeaderType.GroupFooter)
                        {
                            vbtWriter.AddStyleAttribute("border-right-color", System.Drawing.ColorTranslator.ToHtml(vstStyle.BorderColor));
                        }
                        break;
                    }
                case Appearance.RaisedLight:
                    {
                        if (vrwkType != RowHeaderType.RowPreview &&
                            vrwkType != RowHeaderType.GroupFooter)
                        {
                            vbtWriter.AddStyleAttribute("border-bottom-color", System.Drawing.ColorTranslator.ToHtml(vstStyle.BorderColor));
                        }
                        if (vrwkType != RowHeaderType.RowWithPreview &&
                            vrwkType != RowHeaderType.GroupFooter)
                        {
                            vbtWriter.AddStyleAttribute("border-right-color", System.Drawing.ColorTranslator.ToHtml(vstStyle.BorderColor));
                        }
                        break;
                    }
                case Appearance.Sunken:
                    {
                        if (vrwkType != RowHeaderType.RowPreview &&
                            vrwkType != RowHeaderType.GroupFooter)
                        {
                            vbtWriter.AddStyleAttribute("border-bottom-color", System.Drawing.ColorTranslator.ToHtml(vstStyle.BorderColor));
                        }
                        if (vrwkType != RowHeaderType.RowWithPreview &&
                            vrwkType != RowHeaderType.GroupFooter)
                        {
                            vbtWriter.AddStyleAttribute("border-right-color", System.Drawing.ColorTranslator.ToHtml(vstStyle.BorderColor));
                        }
                        break;
                    }
                case Appearance.SunkenLight:
                    {
                        if (vrwkType != RowHeaderType.RowWithPreview &&
                            vrwkType != RowHeaderType.GroupFooter)
                        {
                            vbtWriter.AddStyleAttribute("border-right-color", System.Drawing.ColorTranslator.ToHtml(vstStyle.BorderColor));
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Queues the header cell's attributes by the kind of row: a new row's header centres its image.
        /// </summary>
        private void AddRowHeaderCellAttributes(HtmlTextWriter vbtWriter, RowHeaderType vrwkType)
        {
            if (vrwkType == RowHeaderType.NewRecord)
            {
                vbtWriter.AddAttribute(HtmlTextWriterAttribute.Align, "center");
            }
        }

        /// <summary>
        /// Queues the attributes of the header's inner element: the row indicator image, centred, in the header of
        /// the grid's current row. Without header text the element takes the indicator's 18 pixels.
        /// </summary>
        private void AddRowHeaderInnerAttributes(HtmlTextWriter vbtWriter, GridEXFormatStyle vstStyle, bool vbFilter, RowHeaderType vrwkType, GridEXRow vrwRow, bool vbNoText)
        {
            if (vrwRow == null || vrwRow != this.Grid.GetRow() || (vrwkType != RowHeaderType.Row && vrwkType != RowHeaderType.RowWithPreview))
            {
                return;
            }
            vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, GridEXHelper.BackgroundImageAddress(this.Grid.RowHeadersImageUrl));
            vbtWriter.AddStyleAttribute("background-position", "center center");
            vbtWriter.AddStyleAttribute("background-repeat", "no-repeat");
            if (vbNoText)
            {
                vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
                vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(18).ToString());
            }
        }

        /// <summary>
        /// Writes a width only when a row header width is configured, using -1 as the signal to
        /// skip it. The call must come before the begin tag of the element being sized.
        /// </summary>
        private void AddRowHeaderWidth(HtmlTextWriter vbtWriter, RowHeaderType vrwkType, GridEXRow vrw)
        {
            int vW = GetRowHeaderWidth(vrwkType, vrw);
            if (vW != -1)
            {
                vbtWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(vW).ToString());
            }
        }
    }
}
