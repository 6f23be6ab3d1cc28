/*
 * Writes one table cell that serves as a grid row's header, for data rows, column headers, new,
 * filter, total and group-footer rows. RenderRowHeader first queues the cell's class or inline
 * style, chosen by layout and style-caching settings, then its borders and width. It opens the
 * cell and writes an optional text span. It then queues a second inner element's style and writes
 * either the text again, an icon image or a filler space into it. All rendering relies on
 * HtmlTextWriter queuing AddAttribute and AddStyleAttribute values until the next RenderBeginTag,
 * so the order of calls decides which element gets each value. GetRowHeaderWidth and
 * GetRowHeaderWidth2 derive the cell width from the configured row header width plus indents for
 * groups, hierarchy and expandable preview rows.
 */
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
        /// Unlike GetRowHeaderWidth2, this returns -1 when no row header width is set, and adds the
        /// grid's Indent in pixels for hierarchy instead of a fixed 18. It also trims one group
        /// level in the Outlook2003 style. Callers treat -1 as having no width to write.
        /// </summary>
        internal int GetRowHeaderWidth(RowHeaderType vrwkType, GridEXRow vrwRow)
        {
            int vW = -1;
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
                            if (vrwRow != null &&
                                (vrwRow.RowType == RowType.GroupHeader ||
                                vrwRow.RowType == RowType.NewRecord))
                            {
                                int vI = 0;
                                if (vrwRow.RowType == RowType.GroupHeader)
                                {
                                    // Outlook2003 drops one level. With 3 groups and a 16px
                                    // indent, a header at group index 1 adds (3 − 1 − 1) × 16 = 16
                                    // in Outlook2003 and (3 − 1) × 16 = 32 in the Standard style.
                                    if (this.Parent.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                                    {
                                        vI = (this.Parent.Groups.Count - 1 -
                                            vrwRow.Group.Index) *
                                            Parent.GroupIndent.ToPixels();
                                    }
                                    else
                                    {
                                        vI = (this.Parent.Groups.Count -
                                            vrwRow.Group.Index) *
                                            Parent.GroupIndent.ToPixels();
                                    }
                                }
                                else
                                    if (this.Parent.Groups.Count > 0)
                                    {
                                        if (this.Parent.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                                        {
                                            vI = (this.Parent.Groups.Count - 1) * Parent.GroupIndent.ToPixels();
                                        }
                                        else
                                        {
                                            vI = ((this.Parent.Groups.Count)) * Parent.GroupIndent.ToPixels();
                                        }
                                    }
                                vW += vI;

                                // A top-level table in child-table mode always reserves the
                                // hierarchy indent. A child table does so only if it has child
                                // tables of its own, and only through the else-if branch.
                                if (this.Parent.Hierarchical &&
                                     this.Parent.ParentTable == null &&
                                     this.Parent.HierarchicalMode == HierarchicalMode.UseChildTables)
                                {
                                    vW += Parent.Indent.ToPixels();
                                }
                                else if (this.Parent.Hierarchical &&
                                       this.Parent.HierarchicalMode == HierarchicalMode.UseChildTables &&
                                       this.Parent.ChildTables.Count > 0)
                                {
                                    // A new record row inside a child table adds a fixed 18
                                    // pixels, and only when the grid is grouped. Other rows add
                                    // the full indent.
                                    if (vrwRow.RowType == RowType.NewRecord &&
                                        vrwRow.ParentRow != null)
                                    {
                                        if (this.Parent.Groups.Count > 0)
                                        {
                                            vW += 18;
                                        }
                                    }
                                    else
                                    {
                                        vW += Parent.Indent.ToPixels();
                                    }
                                }

                                if (this.Parent.PreviewRow &&
                                    this.Parent.ExpandablePreviewRows)
                                {
                                    vW += 18;
                                }
                            }
                            else
                            {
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
                                    // A missing row gets the same group indent. In Outlook2003 it
                                    // also gets one extra pixel once there are two or more groups.
                                    // Example: 3 groups and a 16px indent give 2 × 16 + 1 = 33.
                                    if (vrwRow == null)
                                    {
                                        int vI = 0;
                                        if (this.Parent.Groups.Count > 0)
                                        {
                                            if (this.Parent.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                                            {
                                                vI = (this.Parent.Groups.Count - 1) * Parent.GroupIndent.ToPixels();
                                                if (this.Parent.Groups.Count > 1)
                                                {
                                                    vI++;
                                                }
                                            }
                                            else
                                            {
                                                vI = (this.Parent.Groups.Count) * Parent.GroupIndent.ToPixels();
                                            }
                                        }
                                        vW += vI;
                                        // Unlike the row branch above, a child table with its own
                                        // child tables adds no hierarchy indent here.
                                        if (this.Parent.Hierarchical &&
                                            this.Parent.ParentTable == null &&
                                            this.Parent.HierarchicalMode == HierarchicalMode.UseChildTables)
                                        {
                                            vW += Parent.Indent.ToPixels();
                                        }
                                        if (this.Parent.PreviewRow &&
                                        this.Parent.ExpandablePreviewRows)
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
    }
}
