/*
 * Lays out one grid record as a card, made of LayoutItem rectangles held in a LayoutRowInfo.
 * GetRowLayout first builds the caption strip when cardHeaders is set: the caption, an optional expand box
 * when expandableCards is set, and an optional selector square. When the card is open, or expandableCards is off, it then
 * walks each visible column set three times. The first pass finds caption widths, the second finds
 * row heights, and the third places header and cell rectangles left to right and top to bottom.
 * Every record it lays out writes CardRealWidth and CardRealHeight onto the shared GridEXColumn
 * objects. GetColumnHeaderHeight turns a header's text into a pixel height limited by the column's
 * MinLines and MaxLines.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Resources;
using System.ComponentModel.Design.Serialization;
using System.Configuration;
using System.Xml.Serialization;
using System.Security.Permissions;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Design;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using DataColumn = System.Data.DataColumn;
using DataRelation = System.Data.DataRelation;
using DataRow = System.Data.DataRow;
using DataTable = System.Data.DataTable;
using DataView = System.Data.DataView;

namespace Janus.Windows.GridEX
{
    public partial class GridEX : 
        ScrollableBase, 
        System.ComponentModel.ISupportInitialize, 
        IFormatStyleOwner, 
        IJanusXmlLayoutsSupport, 
        ITextBoxOwner, 
        IGridEXHost, 
        IJanusContainer, 
        ISupportFilterEditor, 
        System.Configuration.IPersistComponentSettings, 
        IDropListOwner
    {
        #region Layout methods

        /// <summary>
        /// Returns positioned items for one record, with SizeRowTotal as the card's total size.
        /// Field items are produced only when expanded is true, the root table has an inner group,
        /// or expandableCards is false. Otherwise the result holds just the caption strip. rowWidth is raised by
        /// one while fields are laid out, so the returned width equals the width passed in; without
        /// fields it is one less.
        /// </summary>
        private LayoutRowInfo GetRowLayout( Graphics g, bool expanded, GridEXRow row, GridEXFormatStyle captionStyle, GridEXFormatStyle headerStyle, GridEXFormatStyle rowStyle, int rowWidth )
        {
            // The RowHeightReal height is the fallback height for Image cells and the minimum text
            // height for ImageAndText cells.
            System.Drawing.Size size = this.RowHeightReal;
            int rowHeight = size.Height;
            LayoutRowInfo layoutRow = new LayoutRowInfo( LayoutRowType.DataRow, this.RootTable );
            layoutRow.GridEXRow = row;

            int captionHeight = 0;
            // When cardHeaders is false, captionHeight stays 0 and the fields start cardInnerSpacing pixels from the top.
            if ( this.cardHeaders )
            {
                // The caption is measured only when it has text and a caption configuration
                // exists. The available width is four pixels less than the row, the line count is
                // held between MinLines and MaxLines, and 8 pixels are added.
                if ( row.CardCaptionText.Length > 0 && row.Table.Columns.CardCaptionConfiguration != null )
                {
                    // Calculate required height of caption.
                    TextFormat format2 = JNSCK.GetStringFormatter( captionStyle, !UseCompatibleTextRendering);
                    captionHeight = JNSCK.GetBestHeight( g, captionStyle.GetFont( this.Font ), row.CardCaptionText, format2, rowWidth - 4, this.RootTable.Columns.CardCaptionConfiguration.MinLines, this.RootTable.Columns.CardCaptionConfiguration.MaxLines ) + 8;
                    format2.Dispose();
                }
                else
                {
                    // Without measurable text, the caption is one font line tall plus 8. For
                    // example, a font height of 13.6 truncates to 13, giving 21.
                    captionHeight =  ( int )captionStyle.GetFont( this.Font ).GetHeight( g ) + 8;
                }
                // CardHeight records only the caption strip height, not the height of the fields.
                layoutRow.CardHeight = captionHeight;

                // The caption rectangle is one pixel wider than rowWidth.
                LayoutItem item = new LayoutItem( LayoutItemType.CardCaption, layoutRow, null, new Rectangle( 0, 0, rowWidth + 1, captionHeight ) );
                item.LeftMargin = 2;
                if( this.RootTable.Columns.CardCaptionTextColumn != null )
                {
                    // Text from the caption column's cell replaces the caption text. It is
                    // replaced again below when showErrors is set and this row holds the current cell.
                    item.CardCaptionText = row.Cells[this.RootTable.Columns.CardCaptionTextColumn.Index].Text;
                }
                if ( this.showErrors && this.HasCurrentCell( row))
                {
                    item.CardCaptionText = this.CurrentCellCaptionText;
                }
                layoutRow.items.Add( item );

                if ( expandableCards )
                {
                    // The expand box is a square with the caption's height, set 2 pixels in from
                    // the right edge. For example, rowWidth 200 and captionHeight 21 give X = 177.
                    // TextRight keeps caption text from running under the box.
                    LayoutItem expandItem = new LayoutItem( LayoutItemType.CardExpandBox, layoutRow, null, new Rectangle( rowWidth - captionHeight - 2, 0, captionHeight, captionHeight ) );
                    item.TextRight = captionHeight + 4;
                    layoutRow.items.Add( expandItem );
                }

                bool selectorVisible = false;
                GridEXColumn selectorColumn = null;
                
                // Only the first column with ActAsSelector counts. The loop stops there, so if
                // that column is hidden no selector is drawn.
                foreach( GridEXColumn column in this.RootTable.Columns )
                {
                    if( column.ActAsSelector )
                    {
                        selectorVisible = column.Visible;
                        selectorColumn = column;
                        break;
                    }
                }

                if ( selectorVisible )
                {
                    // The caption text moves right by the selector square plus 2 pixels. The
                    // selector reuses the caption's top and height, is as wide as it is tall, and
                    // sits at X = 2.
                    item.LeftMargin += item.Bounds.Height + 2;
                    Rectangle boundRectangle = item.Bounds;
                    boundRectangle.Width = boundRectangle.Height;
                    boundRectangle.X = 2;
                    item = new LayoutItem( LayoutItemType.CardSelector, layoutRow, selectorColumn, boundRectangle );
                    layoutRow.items.Add( item );
                    layoutRow.CardSelectorItem = item;
                }
            }

            // Fields begin below the caption plus a cardInnerSpacing gap. FieldsOnly adds one more pixel.
            int topOffset = captionHeight + this.cardInnerSpacing;
            if(this.CardViewGridlines == CardViewGridlines.FieldsOnly)
            {
                topOffset++;
            }
            int leftOffset = this.cardInnerSpacing;

            if ( expanded || this.RootTable.Groups.HasInnerGroup || !expandableCards)
            {
                rowWidth++;
                // Iterate through each column and show the columns.
                GridEXFormatStyle rowStyleWithInheritence = rowStyle.Merge( row.RowStyle );
                GridEXFormatStyle CurrentStyle;
                CurrentStyle = rowStyleWithInheritence.Merge(row.RowStyle);
                // Find out the height used.
                Font mainFont = CurrentStyle.GetFont( this.Font );
                int mainFontHeight =  ( int ) mainFont.GetHeight( g );

                // Column sets are placed by their Index so they are walked in Index order. Each
                // Index must be unique and lie in 0..Count-1, or the array access fails or leaves
                // a null entry.
                GridEXColumnSet[] columnSets = new GridEXColumnSet[ this.RootTable.ColumnSets.Count ];
                foreach( GridEXColumnSet cs in this.RootTable.ColumnSets )
                {
                    columnSets[ cs.Index] = cs;
                }

                for( int columnSetCounter = 0; columnSetCounter < columnSets.Length; columnSetCounter++ )
                {
                    GridEXColumnSet columnSet = columnSets[ columnSetCounter ];
                    if( !columnSet.Visible )
                        continue;

                    int setWidth = columnSet.Width;

                    // Both arrays are rebuilt for each column set. One holds a height per set row.
                    // The other holds the widest header per grid column, taken across all rows of
                    // the set.
                    int[] cardMergedColumnSetRowHeight = new int[ this.RootTable.ColumnSetRowCount ];
                    int[] captionRowSize = new int[ columnSet.ColumnCount ];

                    // Calculate required widths for captions.
                    for ( int setRowCounter = 0; setRowCounter < this.RootTable.ColumnSetRowCount; setRowCounter++ )
                    {
                        for ( int setColumnCounter = 0; setColumnCounter < columnSet.ColumnCount; setColumnCounter++ )
                        {
                            GridEXColumn column = columnSet[ setRowCounter, setColumnCounter ];
                            if ( column == null )
                                continue;

                            if( !column.Visible )
                                continue;

                            if (!column.CardViewCaptionVisible)
                                continue;

                            // A column can appear at several grid positions. Requiring its own
                            // ColumnSetColumn and ColumnSetRow means each column is measured once.
                            if ( column.ColumnIndex != setColumnCounter || column.RowIndex != setRowCounter)
                                continue;

                            Image headerImage;
                            // The header image is looked up in order: the explicit HeaderImage,
                            // then the image at HeaderImageIndex, then the image at
                            // HeaderImageKey.
                            headerImage = column.HeaderImage;
                            if ( headerImage == null )
                            {
                                headerImage = this.GetImageCore( column.HeaderImageIndex );
                                if ( headerImage == null )
                                {
                                    headerImage = GetImageFromImageList( column.HeaderImageKey );
                                }
                            }

                            GridEXFormatStyle columnHeaderStyle = headerStyle.Merge( column.HeaderStyle );
                            TextFormat headerStringFormat = JNSCK.GetStringFormatter( columnHeaderStyle, !UseCompatibleTextRendering);
                            // The result is used as the width of the header area for this grid
                            // column.
                            int captionWidth = GetColumnHeaderHeight( g, column.Caption, columnHeaderStyle, headerStringFormat, headerImage, column );
                            headerStringFormat.Dispose();

                            // The inherited style is disposed only when it is a separate object
                            // from headerStyle, so the caller's style is never disposed here.
                            if (columnHeaderStyle != headerStyle)
                                columnHeaderStyle.Dispose();

                            if ( captionWidth > captionRowSize[ setColumnCounter ] )
                                captionRowSize[ setColumnCounter ] = captionWidth;
                        }
                    }

                    // Calculate required heights for cells.
                    for ( int setRowCounter = 0; setRowCounter < this.RootTable.ColumnSetRowCount; setRowCounter++ )
                    {
                        // Every set row starts with one line of the row font as its minimum
                        // height. Cells below can only raise it.
                        cardMergedColumnSetRowHeight[ setRowCounter ] = ( int ) CurrentStyle.GetFont( this.Font ).GetHeight( g );

                        for ( int setColumnCounter = 0; setColumnCounter < columnSet.ColumnCount; setColumnCounter++ )
                        {
                            GridEXColumn column = columnSet[ setRowCounter, setColumnCounter ];
                            if ( column == null )
                                continue;

                            if ( !column.Visible )
                                continue;

                            // Only a column's anchor position is measured, so spanned grid cells
                            // are not counted twice.
                            if (column.RowIndex != setRowCounter ||
                                column.ColumnIndex != setColumnCounter)
                                continue;

                            // Row width is split evenly per grid column and multiplied by ColSpan.
                            // The column that reaches the set's last grid column also gets the
                            // remainder. For example, rowWidth 301 with 3 columns gives 100 each,
                            // and the last one gets 101.
                            int columnSetColumnWidth = rowWidth / columnSet.ColumnCount * column.ColumnSpan;
                            if ( setColumnCounter + column.ColumnSpan == columnSet.ColumnCount )
                                columnSetColumnWidth += rowWidth % columnSet.ColumnCount;

                            // This value is stored on the shared column object, so each record
                            // laid out overwrites it.
                            column.CardRealWidth = columnSetColumnWidth;

                            // This starting minimum is the current row height, or for spanning
                            // columns the sum of this row and the RowSpan-1 rows above it. It
                            // survives only when no type branch below replaces it, such as a
                            // BoundImage with no size available.
                            int rowHeightMinSize = 0;
                            if ( column.RowSpan == 1 )
                            {
                                rowHeightMinSize = cardMergedColumnSetRowHeight[ setRowCounter ];
                            }
                            else
                            {
                                for ( int setRow = setRowCounter ; setRow >= setRowCounter - column.RowSpan  + 1; setRow-- )
                                {
                                    rowHeightMinSize += cardMergedColumnSetRowHeight[ setRow ];
                                }
                            }

                            // A bound image's height comes from the cell's ImageSize if set, else
                            // the column's BoundImageSize, else the image value itself. Top and
                            // bottom margins are added in each case.
                            if (column.ColumnType == ColumnType.BoundImage)
                            {
                                Size size2 = row.Cells[column.Index].ImageSize;
                                if (size2.IsEmpty)
                                {
                                    if (column.BoundImageSize != Size.Empty)
                                    {
                                        Size size3 = column.BoundImageSize;
                                        rowHeightMinSize = (size3.Height + column.TopMargin) + column.BottomMargin;
                                    }
                                    else
                                    {
                                        Image image = row.Cells[column.Index].Value as Image;
                                        if (image != null)
                                        {
                                            Size size4 = image.Size;
                                            rowHeightMinSize = (size4.Height + column.TopMargin) + column.BottomMargin;
                                        }
                                    }
                                }
                                else
                                {
                                    rowHeightMinSize = (row.Cells[column.Index].ImageSize.Height + column.TopMargin) + column.BottomMargin;
                                }
                            }
                            else if (column.ColumnType == ColumnType.Link ||
                                        column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText)
                            {
                                // The cell style chain runs from the row style through the column
                                // CellStyle, the cell's RowStyle, and the cell's FormatStyle.
                                GridEXFormatStyle columnCellRowMergedStyle = CurrentStyle.Merge( column.CellStyle );
                                GridEXFormatStyle columnRowCellStyle = columnCellRowMergedStyle.Merge( row.Cells[ column.Index ].RowStyle );
                                GridEXFormatStyle cellSpecificStyle = columnRowCellStyle.Merge( row.Cells[ column.Index ].FormatStyle );
                                Font font = cellSpecificStyle.GetFont( this.Font );
                                TextFormat format2 = column.GetStringFormat( cellSpecificStyle, !UseCompatibleTextRendering);
                                // Text wraps in the width left after the caption, the margins, and
                                // 2 pixels. For example, a width of 100 with caption 40 and
                                // margins 2 and 2 leaves 54, and the line count is held between
                                // MinLines and MaxLines.
                                rowHeightMinSize = JNSCK.GetBestHeight( g, font, row.Cells[ column.Index ].Text, format2, columnSetColumnWidth - captionRowSize[ setColumnCounter ] - column.LeftMargin - column.RightMargin - 2, column.MinLines, column.MaxLines );
                                format2.Dispose();

                                // An ImageAndText cell is never shorter than RowHeightReal, so its
                                // image fits. This check happens before margins are added.
                                if (column.ColumnType == ColumnType.ImageAndText && rowHeightMinSize < rowHeight)
                                {
                                    rowHeightMinSize = rowHeight;
                                }

                                rowHeightMinSize = rowHeightMinSize + column.TopMargin + column.BottomMargin;

                                // Intermediate styles are disposed from innermost outward. Each is
                                // disposed only when it is a different object from its parent, so
                                // CurrentStyle itself is kept.
                                if ( cellSpecificStyle != columnRowCellStyle )
                                    cellSpecificStyle.Dispose();

                                if ( columnRowCellStyle != columnCellRowMergedStyle )
                                    columnRowCellStyle.Dispose();

                                if ( columnCellRowMergedStyle != CurrentStyle )
                                    columnCellRowMergedStyle.Dispose();
                            }
                            else if ( column.ColumnType == ColumnType.Image )
                            {
                                // An Image cell uses its image's own height, or the default row
                                // height when it has no image.
                                int imageHeight = rowHeight;
                                Image imageFromSource =  row.Cells[ column.Index ].Image;
                                if ( imageFromSource != null )
                                    imageHeight = imageFromSource.Height;
                                rowHeightMinSize = imageHeight + column.TopMargin + column.BottomMargin;
                            }
                            else if ( column.ColumnType == ColumnType.CheckBox )
                            {
                                rowHeightMinSize = 14 + column.TopMargin + column.BottomMargin;  // Checkbox borders make it 14 pixels in height.
                            }

                            // CardRealHeight takes the full content height plus 2, before the
                            // share already covered by other rows is taken off.
                            column.CardRealHeight = rowHeightMinSize + 2;
                            // For a spanning column, the heights of the first RowSpan-1 rows from
                            // its ColumnSetRow are subtracted, so only the rest can raise this
                            // row. For example, RowSpan 2, row 0 at 15, and a need of 40 leave 25.
                            if ( column.RowSpan > 1 )
                            {
                                // Calculate subtractor.
                                int midHeight = 0;
                                for ( int tempRow = column.RowIndex ; tempRow < column.RowIndex + column.RowSpan - 1; tempRow++ )
                                {
                                    midHeight += cardMergedColumnSetRowHeight[ tempRow ];
                                }
                                rowHeightMinSize -= midHeight;
                            }

                            if ( rowHeightMinSize > cardMergedColumnSetRowHeight[ setRowCounter ] )
                                cardMergedColumnSetRowHeight[ setRowCounter ] = rowHeightMinSize;
                        }

                        // Two pixels are added per set row after all its cells are measured.
                        cardMergedColumnSetRowHeight[ setRowCounter ] += 2;
                    }

                    // Once row heights are calculated, re-iterate through columns to set heights.
                    for ( int setRowCounter = 0; setRowCounter < this.RootTable.ColumnSetRowCount; setRowCounter++ )
                    {
                        // Placement restarts at the left edge, cardInnerSpacing pixels in, for every set row.
                        leftOffset = this.cardInnerSpacing;
                        for ( int setColumnCounter = 0; setColumnCounter < columnSet.ColumnCount; setColumnCounter++ )
                        {
                            GridEXColumn column = columnSet[ setRowCounter, setColumnCounter ];
                            if ( column != null && column.Visible && column.ColumnIndex == setColumnCounter && column.RowIndex == setRowCounter )
                            {
                                LayoutItem item;

                                if ( column.RowSpan > 1 )
                                {
                                    // Calculate the total height.
                                    int height = 0;
                                    // A spanning column's height is the sum of its spanned rows
                                    // plus the cardInnerSpacing gaps between them. For example, rows of 20 and
                                    // 25 with cardInnerSpacing 1 give 46. This total only ever raises
                                    // CardRealHeight.
                                    for ( int tempRow = setRowCounter; tempRow < setRowCounter + column.RowSpan; tempRow++ )
                                    {
                                        height += cardMergedColumnSetRowHeight[ tempRow ];
                                    }
                                    height += (this.cardInnerSpacing * (column.RowSpan - 1));
                                    if ( height > column.CardRealHeight )
                                        column.CardRealHeight = height;
                                }
                                
                                // The header is placed only if its caption is visible and the row
                                // still has room at the current leftOffset.
                                if (column.CardViewCaptionVisible && leftOffset < rowWidth)
                                {
                                    // Calculate the caption width of each row.
                                    item = new LayoutItem( LayoutItemType.CardHeader, layoutRow, column );
                                    
                                    // In FieldsOnly mode headers get no borders while cells get
                                    // all four. In other modes Right or Bottom lines are always
                                    // set, and Left or Top lines only when cardInnerSpacing is above zero.
                                    switch(this.CardViewGridlines)
                                    {
                                        case CardViewGridlines.FieldsOnly:
                                            break;
                                        case CardViewGridlines.Both:
                                            item.Borders = BorderFlags.Right | BorderFlags.Bottom;
                                            if(this.cardInnerSpacing > 0)
                                            {
                                                item.Borders |= BorderFlags.Left | BorderFlags.Top;
                                            }
                                            break;
                                        case CardViewGridlines.Vertical:
                                            item.Borders = BorderFlags.Right;
                                            if(this.cardInnerSpacing > 0)
                                            {
                                                item.Borders |= BorderFlags.Left;
                                            }
                                            break;
                                        case CardViewGridlines.Horizontal:
                                            item.Borders = BorderFlags.Bottom;
                                            if(this.cardInnerSpacing > 0)
                                            {
                                                item.Borders |= BorderFlags.Top;
                                            }
                                            break;
                                    }

                                    // The caption is clipped to the width left in the row. If
                                    // nothing is left, no header is added and leftOffset does not
                                    // move.
                                    int captionWidth = captionRowSize[ setColumnCounter ];
                                    if ( leftOffset + captionWidth > rowWidth)
                                        captionWidth = rowWidth - leftOffset;

                                    if (captionWidth > 0)
                                    {
                                        // Spanning columns keep the CardRealHeight worked out
                                        // above, while single-row columns take the row's final
                                        // height.
                                        item.Bounds = new Rectangle( leftOffset, topOffset, captionWidth, column.CardRealHeight );
                                        if ( column.RowSpan == 1 )
                                            item.Bounds.Height = cardMergedColumnSetRowHeight[ setRowCounter ];
                                        layoutRow.items.Add( item );

                                        // Move forward by this block width.
                                        leftOffset += item.Bounds.Width + this.cardInnerSpacing;
                                    }
                                }

                                // Continue and display the cell body.
                                if (leftOffset < rowWidth)
                                {
                                    item = new LayoutItem( LayoutItemType.CardCell, layoutRow, column );

                                    switch(this.CardViewGridlines)
                                    {
                                        case CardViewGridlines.FieldsOnly:
                                            item.Borders = BorderFlags.All;
                                            break;
                                        case CardViewGridlines.Both:
                                            item.Borders = BorderFlags.Right | BorderFlags.Bottom;
                                            if(this.cardInnerSpacing > 0)
                                            {
                                                item.Borders |= BorderFlags.Left | BorderFlags.Top;
                                            }
                                            break;
                                        case CardViewGridlines.Vertical:
                                            item.Borders = BorderFlags.Right;
                                            if(this.cardInnerSpacing > 0)
                                            {
                                                item.Borders |= BorderFlags.Left;
                                            }
                                            break;
                                        case CardViewGridlines.Horizontal:
                                            item.Borders = BorderFlags.Bottom;
                                            if(this.cardInnerSpacing > 0)
                                            {
                                                item.Borders |= BorderFlags.Top;
                                            }
                                            break;
                                    }

                                    // The cell width is the column's share minus the caption width
                                    // and two cardInnerSpacing gaps, less one more gap for the set's last
                                    // column. For example, 101 − 40 − 4 − 2 = 55 when cardInnerSpacing is 2.
                                    int columnSetColumnWidth = column.CardRealWidth;
                                    if (column.CardViewCaptionVisible)
                                    {
                                        columnSetColumnWidth -= captionRowSize[ setColumnCounter ] + this.cardInnerSpacing * 2 ;
                                        if ( column.ColumnIndex + column.ColumnSpan == columnSet.ColumnCount )
                                            columnSetColumnWidth -= this.cardInnerSpacing;
                                    }
                                    else
                                    {
                                        columnSetColumnWidth -= this.cardInnerSpacing * 2 ;
                                    }

                                    // A cell that would reach rowWidth is cut to end one pixel
                                    // before it.
                                    if ( columnSetColumnWidth + leftOffset >= rowWidth )
                                        columnSetColumnWidth = rowWidth - leftOffset - 1;

                                    if ( columnSetColumnWidth > 0 )
                                    {
                                        item.Bounds = new Rectangle( leftOffset, topOffset, columnSetColumnWidth, column.CardRealHeight );
                                        if ( column.RowSpan == 1 )
                                            item.Bounds.Height = cardMergedColumnSetRowHeight[ setRowCounter ];
                                        item.Column = column;
                                        layoutRow.items.Add( item );

                                        // Move forward by this block width.
                                        leftOffset += item.Bounds.Width + this.cardInnerSpacing;
                                    }
                                }
                            }
                            else if ( column == null || !column.Visible || column.RowIndex != setRowCounter)
                            {
                                leftOffset += rowWidth / columnSet.ColumnCount;
                            }
                        }
                        // The next set row starts below this row's height plus a cardInnerSpacing gap.
                        topOffset += cardMergedColumnSetRowHeight[ setRowCounter ] + this.cardInnerSpacing;
                    }
                }
            }
            
            // One pixel is taken back in Both, Horizontal and FieldsOnly modes. Vertical mode
            // keeps it. This applies even when no fields were laid out.
            if(this.CardViewGridlines == CardViewGridlines.Both || this.CardViewGridlines == CardViewGridlines.Horizontal ||
                this.CardViewGridlines == CardViewGridlines.FieldsOnly)
            {
                topOffset--;
            }

            layoutRow.SizeRowTotal = new Size( rowWidth - 1, topOffset);
            return layoutRow;
        }

        /// <summary>
        /// Returns the height of one font line, or when WordWrap is on, the measured height at the
        /// given width. The result is held between MinLines and MaxLines line multiples, and a zero
        /// setting means no limit. For example, with a 13-pixel line, MinLines 2 turns 13 into 26,
        /// and MaxLines 3 turns 52 into 39.
        /// </summary>
        private int GetColumnHeaderHeight( Graphics g, Font font, string text, int width, GridEXColumn column, GridEXFormatStyle style )
        {
            // Text that fails CheckStringIsValid is replaced with ToValidString's result before it
            // is measured.
            if ( !JNSCK.IsTextLengthValid( text ) )
                text = JNSCK.TruncateText( text );

            int x;

            // Create actual caption header which may be multi-lined.
            int oneHeight = ( int ) font.GetHeight( g );
            x = oneHeight;
            if ( column.WordWrap )
            {
                SizeF size;
                TextFormat format2 = column.GetStringFormat( style, !UseCompatibleTextRendering);
                size = format2.MeasureString( g, text, font, width );
                format2.Dispose();

                x = ( int ) size.Height;
                if ( column.MinLines > 0 && ( oneHeight * column.MinLines ) > x )
                    x = oneHeight * column.MinLines;
                if(column.MaxLines > 0 && x > ( oneHeight * column.MaxLines ))
                    x = ( oneHeight * column.MaxLines );
            }
            return x;
        }

        #endregion

        #region Paint methods

        /// <summary>
        /// Forwards to the two-argument overload with false.
        /// </summary>
        private void PaintCaptionRows( Graphics g )
        {
            this.PaintCaptionRows( g, false );
        }

        #endregion
    }
}
