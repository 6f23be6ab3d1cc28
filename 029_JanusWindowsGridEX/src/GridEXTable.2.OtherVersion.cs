using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Janus.Data;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public partial class GridEXTable
	{
        // Draw.
        internal bool LayoutNeeded
        {
            get
            {
                if (ShouldDisplayHeaderColumns)
                    return true;

                if (this.IsNewTable)
                    return true;

                if (this.CellLayoutMode == CellLayoutMode.UseColumnSets && (this == GridEX.RootTable || this.GridEX.RootTables.Contains(this)))
                    return true;

                return false;
            }
        }

        internal Janus.Windows.GridEX.Internal.LayoutRowInfo BuildLayout(System.Drawing.Graphics g, JanusRow parentRow, JanusRow row, GridEXFormatStyle initialStyle, int rowIndex, bool fillFreeSpace)
        {
            // Build design layout.
            Janus.Windows.GridEX.Internal.LayoutRowInfo ROW = null;
            
            if (this.ajz == CellLayoutMode.UseColumnSets)
            {
                ROW = BuildColumnSetLayout(g, parentRow, row, initialStyle, rowIndex, fillFreeSpace);
            }
            else
            {
                #region OnColumn Design Layout
                bool headerWidth = ShouldDisplayHeaderColumns ? true : fillFreeSpace;
                Font f = GridEX.Font;
                int extraWidth = 0; // Store extra width in case is necessary.
                int starX = 0;
                // DESIGN Layout.
                ROW = new Janus.Windows.GridEX.Internal.LayoutRowInfo(Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader, this);
                Janus.Windows.GridEX.Internal.LayoutItem barBase;
                int rowHeaderWidth;
                int colHeaderHeight;
                rowHeaderWidth = GetTableWidth(g,initialStyle,false);
                colHeaderHeight = GetHeaderHeight(g);

                if (headerWidth)
                {
                    ROW.Height = rowHeaderWidth;
                }

                if ((parentRow == null || row == null) && this.HasParent)
                {
                    // DESIGN COLUMNS: Child Level!
                    ROW.Top = colHeaderHeight;
                    extraWidth = GetGroupIndent(true);

                    if (ShouldDisplayRowHeaders && headerWidth)
                    {
                        extraWidth += this.RowHeaderWidth;

                        barBase = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.RowHeader, ROW, null,
                                                        new Rectangle(ROW.Left, ROW.Top, extraWidth, ROW.Height)
                                                        );
                        if (HasPreview)
                        {
                            barBase.Borders |= BorderFlags.ConnectorTop;
                        }

                        ROW.Items.Add(barBase);
                        barBase.Far = (rowIndex == 0);

                        ROW.Left += extraWidth;

                        extraWidth = 0;
                    }
                    // END DESIGN COLUMNS: Child Level
                }
                else
                {
                    // DESIGN LAYOUT: Parent Level.
                    ROW.Height += colHeaderHeight;
                    extraWidth = this.AddIndentItems(ROW, parentRow, false, true);
                    foreach (Janus.Windows.GridEX.Internal.LayoutItem i in ROW.Items)
                    {
                        i.Far = rowIndex == 0;
                    }
                    starX = ROW.Left;
                    ROW.Top += colHeaderHeight;

                    ROW.Height = rowHeaderWidth;

                    if (this.ShouldDisplayRowHeaders && headerWidth)
                    {
                        extraWidth += this.RowHeaderWidth;

                        barBase = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.RowHeader, ROW, null,
                                                        new Rectangle(ROW.Left, ROW.Top, extraWidth, ROW.Height)
                                                        );
                        barBase.Far = (rowIndex == 0);
                        if (HasPreview)
                        {
                            barBase.Borders |= BorderFlags.ConnectorTop;
                        }
                        ROW.Items.Add(barBase);

                        ROW.Left += extraWidth;

                        extraWidth = 0;
                    }
                }

                Janus.Windows.GridEX.Internal.LayoutItem[] columnArray = new Janus.Windows.GridEX.Internal.LayoutItem[Columns.Count];
                {
                    // Store columns by position to avoid sorting.
                    for (int j = 0; j < this.Columns.Count; j++)
                    {
                        GridEXColumn column = Columns[j];
                        int position = column.Position;
                        columnArray[position] = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.ColumnHeader, ROW, column);
                    }
                }

                int firstVisibleIndex = -1;
                int lastVisibleIndex = -1;

                {
                    for (int k = 0; k < columnArray.Length; k++)
                    {
                        if (columnArray[k].Column.Visible)
                        {
                            if (firstVisibleIndex == -1)
                                firstVisibleIndex = k;
                            lastVisibleIndex = k;
                        }
                    }
                }

                bool BarRightFar = !HasPreview;

                if (headerWidth)
                {
                    // Store as many bars as columns.                        
                    for (int k = 0; k < columnArray.Length; k++)
                    {
                        if (columnArray[k].Column.Visible)
                        {
                            int currentWidth = columnArray[k].Column.Width + extraWidth;
                            Rectangle headerRect = new Rectangle(ROW.Left, ROW.Top, currentWidth, ROW.Height);
                            barBase = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.ColumnHeader, ROW, columnArray[k].Column, headerRect);

                            if (k != firstVisibleIndex || this.ShouldDisplayRowHeaders)
                                barBase.Borders |= BorderFlags.ConnectorLeft;

                            // Connector.TOP
                            if (!BarRightFar)
                            {
                                barBase.Borders |= BorderFlags.ConnectorTop;
                            }

                            if (k == lastVisibleIndex)
                            {
                                barBase.Borders |= BorderFlags.Right;
                            }
                            else
                            {
                                barBase.Borders |= BorderFlags.ConnectorRight;
                            }

                            barBase.Borders |= BorderFlags.Bottom;

                            if (columnArray[k].Column.ActAsSelector && barBase.Column.UseHeaderSelector)
                            {
                                barBase.BoundRow = parentRow;
                            }

                            if (barBase.Column.Position < rowIndex)
                                barBase.Far = false;

                            ROW.Left += barBase.Bounds.Width;
                            barBase.Start = 1;
                            barBase.Stop = 1;
                            barBase.Spacing = 1;

                            if (extraWidth != 0)
                            {
                                barBase.Start += extraWidth;
                                extraWidth = 0;
                            }

                            ROW.Items.Add(barBase);
                        }
                    }
                }

                // Adding a TableHeader
                if (HasPreview)
                {
                    int dataWidth = GetTableWidth(true);
                    if (HasParent)
                        dataWidth -= starX;
                    Rectangle headerRect = new Rectangle(starX, 0, dataWidth, colHeaderHeight);
                    barBase = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.TableHeader, ROW, null, headerRect);
                    barBase.Far = (rowIndex == 0);
                    barBase.Borders = (BorderFlags.Right | BorderFlags.Bottom);
                    ROW.Items.Add(barBase);
                }

                // Final settings.
                ROW.OffsetY = 0;
                ROW.Left = starX;
                if (headerWidth)
                    ROW.Height += ROW.Top;
                else
                    ROW.Height = colHeaderHeight;

                ROW.Location = new Point(0, 0);
                #endregion
            }
            return ROW;
        }

        internal Janus.Windows.GridEX.Internal.LayoutRowInfo BuildLayout(System.Drawing.Graphics g, GridEXFormatStyle initialStyle)
        {
            InheritableBoolean oldTableHeader = this.aka;
            this.aka = InheritableBoolean.True;
            Janus.Windows.GridEX.Internal.LayoutRowInfo ROW = BuildColumnSetLayout(g, null, null, initialStyle, 0, false);
            this.aka = oldTableHeader;
            return ROW;
        }
	}
}
