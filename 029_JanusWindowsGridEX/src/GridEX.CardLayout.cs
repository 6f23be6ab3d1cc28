/*
 * Computes the card view's layout. PerformCalcCardsSize walks rows from index firstRowIndex and builds each
 * card with CreateRowDrawing. It stacks the cards top to bottom and starts a new column when the
 * next card would pass the client bottom. PerformCalcRowSize instead lays out only the row at firstRowIndex,
 * as one card as wide as the client area. Both passes collect drawings in cardLayouts, store the tallest
 * card height in maxCardHeight and set scroll ranges from it, and SetVerticalScrolling later clamps offsets
 * against that same maxCardHeight. CreatePrintRowDrawing reuses the measuring code with a width taken from
 * the page's card columns.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;

using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public partial class GridEX : ScrollableBase, ISupportInitialize, Internal.IFormatStyleOwner, IJanusXmlLayoutsSupport, Janus.Windows.Common.ITextBoxOwner, Internal.IGridEXHost, Internal.IJanusContainer, Janus.Data.ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
	{
		/// <summary>
		/// Must run before maxCardHeight is read. It sets layoutCurrent and refills cardLayouts from the row at firstRowIndex onward,
		/// stopping once a new column would start past the client's right edge, so only cards that
		/// begin on screen are built.
		/// </summary>
		private void PerformCalcCardsSize(Graphics g)
		{
			layoutCurrent = true;

            if (cardLayouts == null)
                cardLayouts = new Janus.Windows.GridEX.Internal.CardLayoutInfoCollection();
            cardLayouts.clw();

			// The extra gap is 5 pixels only when the Cards style lookup is non-null and cardBorders is
			// set, and 0 otherwise. It widens both the column step and the vertical gap between
			// cards.
			int spacing = 0;
            if (controlStyle.GetStyle(GridStyleArea.Cards).GetOffice2007Renderer() != null && cardBorders)
                spacing = 5;
            AdjustVirtualVerticalScroll(CardWidth + spacing);

		    // This check comes after cardLayouts is cleared and the separator array is rebuilt, so a grid
		    // with no root table still ends with an empty layout.
		    if (RootTable == null)
			    return;

		    Rectangle clientRectangle = ClientRectangle;

			rowMap.a(currentGridEXRow);

			int width = 0;
			int p = 0;
			// tNoFirst is the zero-based column index of the card being placed; p counts the cards
			// in the first column.
			int tNoFirst = 0;

		    GridEXFormatStyle ci = GetCardCaptionFormatStyle();
            Janus.Data.JanusRowManager rowManager = aR();
            Point pLocation = new Point(cardSpacingValue, cardSpacingValue);

			int line = firstRowIndex;

			Janus.Data.JanusRow current = null;
			if (line >= 0 && line < rowManager.Count)
				current = rowManager[line];

			while (current != null)
			{
				GridEXRow gRow = this.GetGridEXRow(current);

				this.PrepareRow(gRow, false);
				gRow.layoutDirty = false;

				GridEXFormatStyle formatStyle = GetCardColumnHeaderFormatStyle(gRow.Table);
				GridEXFormatStyle cFormatStyle = this.GetRowFormatStyle(RootTable, gRow.GetJanusRow());

				Internal.CardLayoutInfo drawing = CreateRowDrawing(g, false, gRow, ci, formatStyle, cFormatStyle);

                cFormatStyle.Dispose();
                formatStyle.Dispose();

				// The first card of a column is placed without the overflow check, so a card
				// taller than the client still takes the top slot instead of being pushed on to
				// the next column without end.
				if (pLocation.Y == cardSpacingValue)
					drawing.location = pLocation;
				else
				{
					// Example with cardSpacingValue 10, spacing 0, card height 100 and client bottom 350: cards
					// sit at Y 10, 120 and 230. The next Y is 340, and 340 + 100 > 350, so that
					// card moves right by CardWidth + cardSpacingValue into column 1 at Y 10.
					if ((pLocation.Y - spacing) + drawing.c() > clientRectangle.Bottom)
					{
						pLocation.X = pLocation.X + CardWidth + cardSpacingValue + spacing;
						if (pLocation.X > clientRectangle.Right)
							break;
						tNoFirst = tNoFirst + 1;
						pLocation.Y = cardSpacingValue;
					}
					drawing.location = pLocation;
				}

				// width counts the cards taken as fully visible and is later used as the
				// horizontal scroll page.
				if (pLocation.X == CardSpacing || pLocation.X + drawing.d() < clientRectangle.Right)
					width = width + 1;

				drawing.cardColumn = tNoFirst;

				if (tNoFirst == 0)
					p = p + 1;

				cardLayouts.a(drawing);
				// The next Y adds the card height plus cardSpacingValue and the extra gap, matching the
				// subtraction of spacing in the overflow test above.
				pLocation.Y = pLocation.Y + drawing.c() + cardSpacingValue + spacing;

				line = line + 1;

				if (line >= 0 && line < rowManager.Count)
					current = rowManager[line];
				else
					current = null;
			}

			cardLayouts.SetFullyShownCount(width);

			rowMap.c();

			// maxCardHeight becomes the tallest card whose left edge lies left of the right bound. The
			// vertical scrollbar width is removed from that bound when base.IsVerticalScrollBarVisible is false.
			maxCardHeight = 0;
			foreach (Internal.CardLayoutInfo de in cardLayouts)
			{
				Rectangle r = de.GetBounds();
				Rectangle rc = ClientRectangle;
				int right = rc.Right;
				if (!base.IsVerticalScrollBarVisible)
					right = right - SystemInformation.VerticalScrollBarWidth;
				if (r.X < right)
				{
					if (de.c() > maxCardHeight)
						maxCardHeight = de.c();
				}
			}

			// The range passed is maxCardHeight + 2 * cardSpacingValue, the same bound SetVerticalScrolling clamps to. When the
			// tallest card fits, verticalDisplacement is reset so no stale offset remains.
			if (maxCardHeight + cardSpacingValue > ClientRectangle.Height)
			{
				base.ShowVerticalScrollBar(true);
				SetVerticalScrollRange(0, maxCardHeight + cardSpacingValue * 2, ClientRectangle.Height, verticalDisplacement);
				base.VerticalScrollBar.SmallChange = 4;
			}
			else
			{
				verticalDisplacement = 0;
				base.ShowVerticalScrollBar(false);
			}

			// Horizontal scrolling is enabled only when fewer cards than RowCount are fully
			// visible; firstRowIndex is passed as the current position.
			if (width < RowCount)
			{
				base.SetHorizontalScrollRange(0, RowCount - 1, width, firstRowIndex);
				base.HorizontalScrollBar.SmallChange = p;
				base.ShowHorizontalScrollBar(true);
			}
			else
				base.ShowHorizontalScrollBar(false);
		}

		/// <summary>
		/// Builds a single card for the row at firstRowIndex, stretched to the client width minus cardSpacingValue on both
		/// sides and the extra gap. It never enables horizontal scrolling.
		/// </summary>
		private void PerformCalcRowSize(Graphics g)
		{
			layoutCurrent = true;

			if (RootTable == null)
				return;

			if (cardLayouts == null)
				this.cardLayouts = new Janus.Windows.GridEX.Internal.CardLayoutInfoCollection();

            int spacing = 0;
            if (controlStyle.GetStyle(GridStyleArea.Cards).GetOffice2007Renderer() != null && cardBorders)
                spacing = 5;

			cardLayouts.clw();

			Rectangle clientRectangle = ClientRectangle;

			rowMap.a(currentGridEXRow);

			int width = 0;
			int p = 0;
            int height = 0;

			GridEXFormatStyle ci = GetCardCaptionFormatStyle();
			Janus.Data.JanusRowManager rowManager = this.aR();
			Point pLocation = new Point(cardSpacingValue, cardSpacingValue);

			// SetRowAndSelect(FirstRow) is called whenever FirstRow differs from Row, before firstRowIndex is read.
			if (FirstRow != Row)
				SetRowAndSelect(FirstRow);

			int line = firstRowIndex;

			Janus.Data.JanusRow current = null;
			if (line >= 0 && line < rowManager.Count)
				current = rowManager[line];

            Internal.CardLayoutInfo last = null;

			if (current != null)
			{
				GridEXRow gRow = this.GetGridEXRow(current);

				this.PrepareRow(gRow, false);
				gRow.layoutDirty = false;

				GridEXFormatStyle formatStyle = GetCardColumnHeaderFormatStyle(gRow.Table);
				GridEXFormatStyle cFormatStyle = this.GetRowFormatStyle(RootTable, gRow.GetJanusRow());

				last = CreateRowDrawing(g, false, gRow, ci, formatStyle, cFormatStyle, ClientRectangle.Width - cardSpacingValue * 2 - spacing);
                
                cFormatStyle.Dispose();
                formatStyle.Dispose();

                if (pLocation.Y == cardSpacingValue)
					last.location = pLocation;
				else
				{
					if (pLocation.Y + last.c() > clientRectangle.Bottom)
					{
						pLocation.X = pLocation.X + CardWidth + cardSpacingValue;
						p = p + 1;
						pLocation.Y = cardSpacingValue;
					}
					last.location = pLocation;
				}

				if (pLocation.X == CardSpacing || pLocation.X + last.d() < clientRectangle.Right)
				{
					width = width + 1;
				}

				last.cardColumn = p;

				if (p == 0)
					height = height + 1;

				cardLayouts.a(last);
				pLocation.Y = pLocation.Y + last.c() + cardSpacingValue;
			}

			// cardLayouts.a always receives 1 here, because at most one card is built.
			cardLayouts.SetFullyShownCount(1);

			rowMap.c();

			maxCardHeight = 0;
			foreach (Internal.CardLayoutInfo de in cardLayouts)
				if (de.c() > maxCardHeight)
					maxCardHeight = de.c();

			// The extra gap is included in both the overflow test and the scroll range. In this
			// single-card pass it is added once rather than per card.
			if (maxCardHeight + cardSpacingValue + spacing > ClientRectangle.Height)
			{
				base.ShowVerticalScrollBar(true);
				base.SetVerticalScrollRange(0, maxCardHeight + cardSpacingValue * 2 + spacing, ClientRectangle.Height, verticalDisplacement);
				base.VerticalScrollBar.SmallChange = 4;
			}
			else
			{
				if (last != null)
				{
					// When the card fits with room to spare and centerSingleCard is set, it is centred
					// vertically. Example: client height 400 and card height 100 give Y = 150.
					if (maxCardHeight + this.CardSpacing * 2 < ClientRectangle.Height && centerSingleCard)
						last.location = new Point(cardSpacingValue, (ClientRectangle.Height - last.c()) / 2);
				}
				verticalDisplacement = 0;
				base.ShowVerticalScrollBar(false);
			}

			base.ShowHorizontalScrollBar(false);
		}

		/// <summary>
		/// Returns verticalDisplacement, the vertical offset set by SetVerticalScrolling and reset to 0 when the layout
		/// fits.
		/// </summary>
		private int VerticalDisplacement
		{
			get
			{
				return verticalDisplacement;
			}
		}

		/// <summary>
		/// Clamps the requested offset to the range 0 through maxCardHeight + 2 * cardSpacingValue minus the client height.
		/// Example: maxCardHeight 600, cardSpacingValue 10 and height 400 turn a request of 300 into 220, and any negative
		/// result becomes 0.
		/// </summary>
		private void SetVerticalScrolling(int offset)
		{
			// layoutCurrent is set by both layout passes; while it is false, t() is called first, before maxCardHeight is
			// used as the limit.
			if (!layoutCurrent)
				t();

			int maxOffset = maxCardHeight + cardSpacingValue * 2;
			if (offset + ClientRectangle.Height > maxOffset)
				offset = maxOffset - ClientRectangle.Height;
			if (offset < 0)
				offset = 0;

			// An unchanged offset does nothing: no repaint and no Scroll event.
			// As when the top row moves in table view, an open cell editor is ended first, and placed
			// again over its cell afterwards when it stays open.
			if (offset != verticalDisplacement)
			{
				tryEndEdit(false);
				verticalDisplacement = offset;
				base.VerticalScrollBar.Value = verticalDisplacement;
				Invalidate();
				updateEditControl(true);
				OnScroll(EventArgs.Empty);
			}
		}

        /// <summary>
        /// Rebuilds cardSeparatorLines with one slot per whole card step that fits in the client width. It fills
        /// the slots with 2-pixel-wide rectangles only when allowCardSizing is set.
        /// </summary>
        private void AdjustVirtualVerticalScroll(int width)
        {
            int count;
            Rectangle clientRect = ClientRectangle;
            count = clientRect.Width / width;
            cardSeparatorLines = new Rectangle[count];
            if (allowCardSizing && count > 0)
            {
                int line = 0;
                int pos = CardSpacing / 2;
                while (true)
                {
                    // Example with width 105, CardSpacing 10 and client right 500: pos starts at 5
                    // and then takes 120, 235, 350 and 465, filling four slots before 580 ends the
                    // loop.
                    pos += width + CardSpacing;
                    if (pos >= ClientRectangle.Right)
                        break;
                    cardSeparatorLines[line] = new Rectangle(pos, CardSpacing, 2, ClientRectangle.Height - CardSpacing);
                    line = line + 1;
                }
            }
        }

		/// <summary>
		/// Divides the page width evenly among the card columns, using integer division, and
		/// subtracts cardSpacingValue. Example: 800 / 3 - 10 = 256. The card is measured with designMode true, so
		/// its fields are always laid out.
		/// </summary>
		internal Janus.Windows.GridEX.Internal.CardLayoutInfo CreatePrintRowDrawing(Graphics g, GridEXPrintDocument doc, GridEXRow row, Rectangle availableRectangle, GridEXFormatStyle gridStyle, GridEXFormatStyle columnHeaderStyle, GridEXFormatStyle cc)
		{
			int cardWidth = availableRectangle.Width / doc.CardColumnsPerPage - cardSpacingValue;

			return CreateRowDrawing(g, true, row, gridStyle, columnHeaderStyle, cc, cardWidth);
		}

		/// <summary>
		/// Uses cardWidthValue as the card width.
		/// </summary>
		private Janus.Windows.GridEX.Internal.CardLayoutInfo CreateRowDrawing(Graphics g, bool designMode, GridEXRow row, GridEXFormatStyle gridStyle, GridEXFormatStyle columnHeaderStyle, GridEXFormatStyle cc)
		{
			return CreateRowDrawing(g, designMode, row, gridStyle, columnHeaderStyle, cc, cardWidthValue);
		}

		private Janus.Windows.GridEX.Internal.CardLayoutInfo CreateRowDrawing(Graphics g, bool designMode, GridEXRow row, GridEXFormatStyle gridStyle, GridEXFormatStyle columnHeaderStyle, GridEXFormatStyle cc, int cardWidth)
		{
            if (RootTable.CellLayoutMode == CellLayoutMode.UseColumnSets)
                return CreateColumnSetCard(g, designMode, row, gridStyle, columnHeaderStyle, cc, cardWidth);
            return CreateRowDrawing(g, designMode, row, gridStyle, columnHeaderStyle, cc, cardWidth, null);
		}

		/// <summary>
		/// The card of a table that uses column sets: the fields of its visible sets, set by set in their order of
		/// position, each set's columns row by row.
		/// </summary>
		private Janus.Windows.GridEX.Internal.CardLayoutInfo CreateColumnSetCard(Graphics g, bool designMode, GridEXRow row, GridEXFormatStyle gridStyle, GridEXFormatStyle columnHeaderStyle, GridEXFormatStyle cc, int cardWidth)
		{
			ArrayList sets = new ArrayList(RootTable.ColumnSets);
			sets.Sort(new GridEXColumnSetCollection.PositionComparer());
			ArrayList fields = new ArrayList();
			foreach (GridEXColumnSet set in sets)
			{
				if (!set.Visible)
					continue;
				for (int setRow = 0; setRow < RootTable.ColumnSetRowCount; setRow++)
				{
					for (int setColumn = 0; setColumn < set.ColumnCount; setColumn++)
					{
						GridEXColumn column = set[setRow, setColumn];
						if (column != null && !fields.Contains(column))
							fields.Add(column);
					}
				}
			}
			return CreateRowDrawing(g, designMode, row, gridStyle, columnHeaderStyle, cc, cardWidth, (GridEXColumn[])fields.ToArray(typeof(GridEXColumn)));
		}

		/// <summary>
		/// Returns a drawing whose avy items are the caption, optional expand box and selector,
		/// then a header and a cell for each shown field (the table's columns by position, or the given fields).
		/// Its cardSize size is the card width by the summed height.
		/// </summary>
		private Janus.Windows.GridEX.Internal.CardLayoutInfo CreateRowDrawing(Graphics g, bool designMode, GridEXRow row, GridEXFormatStyle gridStyle, GridEXFormatStyle columnHeaderStyle, GridEXFormatStyle cc, int cardWidth, GridEXColumn[] fields)
		{
		    int captionHeight = 0;

            // The height of the image size also serves as the minimum height for ImageAndText fields and as
            // the default height for Image fields without an image.
            Size imageSize = ImageSize;

            captionHeight = imageSize.Height;

            Janus.Windows.GridEX.Internal.CardLayoutInfo renderer = new Janus.Windows.GridEX.Internal.CardLayoutInfo(Janus.Windows.GridEX.Internal.LayoutRowType.DataRow, RootTable);
			renderer.gridEXRowValue = row;

			int caption_0001 = 0;

            if (cardHeaders)
            {
                if (row.CardCaptionText.Length > 0 && row.Table.Columns.CardCaptionColumn != null)
                {
                    Janus.Windows.GridEX.Internal.TextFormat ftext = Internal.JNSCK.GetStringFormatter(gridStyle, !UseCompatibleTextRendering);
                    // The caption is measured at cardWidth - 4 within the caption column's
                    // MinLines and MaxLines, plus 8 pixels. Without caption text, or without a caption column,
                    // it is a single font line plus 8; for example, a font height of 15.4 gives
                    // 23.
                    caption_0001 = Janus.Windows.GridEX.Internal.JNSCK.GetBestHeight(g, gridStyle.GetFont(this.Font), row.CardCaptionText, ftext, cardWidth - 4, RootTable.Columns.CardCaptionColumn.MinLines, RootTable.Columns.CardCaptionColumn.MaxLines) + 8;
                    ftext.Dispose();
                }
                else
                {
                    caption_0001 = (int)gridStyle.GetFont(this.Font).GetHeight(g) + 8;
                }

                renderer.captionHeight = caption_0001;

                Janus.Windows.GridEX.Internal.LayoutItem item = new Janus.Windows.GridEX.Internal.LayoutItem(Janus.Windows.GridEX.Internal.LayoutItemType.CardCaption, renderer, null, new Rectangle(0, 0, cardWidth + 1, caption_0001));
                Janus.Windows.GridEX.Internal.LayoutItem captionItem = item;
                item.LeftMargin = 2;

                if (RootTable.Columns.CardCaptionColumn != null)
                    item.CaptionImage = row.Cells[RootTable.Columns.CardCaptionColumn.Index].GetImage(GetImageList());

                if (this.showErrors && HasRowError(row))
                    item.CaptionImage = this.GetErrorImage();

                renderer.itemsValue.Add(item);

                if (expandableCards)
                {
                    // The expand box is a square as tall as the caption and sits at the right end.
                    // captionItem.bay is set to that size plus 4.
                    item = new Janus.Windows.GridEX.Internal.LayoutItem(Janus.Windows.GridEX.Internal.LayoutItemType.CardExpandBox, renderer, null, new Rectangle(cardWidth - caption_0001 - 2, 0, caption_0001, caption_0001));
                    captionItem.RightMargin = caption_0001 + 4;
                    renderer.itemsValue.Add(item);
                }

                bool isSelectorVisible = false;
                GridEXColumn selectorColumn = null;

                // Only the first column with ActAsSelector is considered, and its Visible flag
                // decides whether the selector is shown.
                foreach (GridEXColumn column in RootTable.Columns)
                {
                    if (column.ActAsSelector)
                    {
                        isSelectorVisible = column.Visible;
                        selectorColumn = column;
                        break;
                    }
                }

                if (isSelectorVisible)
                {
                    // The selector is a square, as tall as the caption, at X = 2. The caption's
                    // baw grows from 2 to that height plus 4.
                    captionItem.LeftMargin = captionItem.Bounds.Height + 4;
                    Rectangle r = captionItem.Bounds;
                    r.Width = r.Height;
                    r.X = 2;

                    item = new Janus.Windows.GridEX.Internal.LayoutItem(Janus.Windows.GridEX.Internal.LayoutItemType.CardSelector, renderer, selectorColumn, r);
                    renderer.itemsValue.Add(item);
                    renderer.selectorItem = item;
                }
            }

			int dist = caption_0001;

			// Fields are laid out whenever expandableCards is off or the card is measured for design or print.
			// Otherwise they are laid out only when JanusRowHelper reports b() for the row.
			if ((designMode || Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(row.GetJanusRow()).IsCardExpanded() || !expandableCards))
			{
				dist += cardInnerSpacing;

				int maxCaptionWidth = 0;

				GridEXColumn[] columns = new GridEXColumn[RootTable.Columns.Count];

				foreach (GridEXColumn column in RootTable.Columns)
				{
					// The columns are placed by their bcs value, so the second loop visits fields
					// in bcs order rather than collection order.
					columns[column.Position] = column;
                    int hCaptionWidth = 0;

					if (column.Visible && column.Caption.Length > 0 && column.CardViewCaptionVisible && !column.ActAsSelector)
					{
						Image im = column.HeaderImage;
                        if (im == null)
                        {
                            im = this.GetImage(column.HeaderImageIndex);
                            if (im == null)
                                im = this.GetImage(column.HeaderImageKey);
                        }

						GridEXFormatStyle sc = columnHeaderStyle.Merge(column.HeaderStyle);
					    Janus.Windows.GridEX.Internal.TextFormat ftext = column.GetStringFormat(sc, !UseCompatibleTextRendering);
						hCaptionWidth = this.GetTextWidth(g, column.Caption, sc, ftext, im, column);
                        ftext.Dispose();
						// A derived style has cjq called only when it is a different object from
						// the style it was derived from. This pattern repeats below and leaves the
						// shared base styles untouched.
						if (sc != columnHeaderStyle)
							sc.Dispose();
					}

					if (hCaptionWidth > maxCaptionWidth)
						maxCaptionWidth = hCaptionWidth;
				}

				if (fields != null)
					columns = fields;

				// The label column is capped at cardWidth - 4, so very long header text cannot
				// take the whole card.
				if (maxCaptionWidth > cardWidth - 4)
					maxCaptionWidth = cardWidth - 4;

				GridEXFormatStyle nc = cc.Merge(row.RowStyle);

				GridEXFormatStyle nc2 = nc.WithConditionStyle(row.GetJanusRow());
				Font font = nc2.GetFont(this.Font);
				int lineHeight = Internal.JNSCK.RoundToInt(font.GetHeight(g)) + 2;

				foreach (GridEXColumn column in columns)
				{
					if (column.Visible && !column.ActAsSelector)
					{
						int columnHeight = lineHeight;

						// A BoundImage field takes its height from the cell's ImageSize, then the
						// column's BoundImageSize, then the value's own image, plus margins. With
						// none of these it keeps lineHeight.
						if (column.ColumnType == ColumnType.BoundImage)
						{
                            Size imSize = row.Cells[column.Index].ImageSize;
                            if (imSize.IsEmpty)
                            {
                                if (column.BoundImageSize != Size.Empty)
                                {
                                    Size size = column.BoundImageSize;
                                    columnHeight = size.Height + column.TopMargin + column.BottomMargin;
                                }
                                else
                                {
                                    Image image = row.Cells[column.Index].Value as Image;
                                    if (image != null)
                                    {
                                        Size size = image.Size;
                                        columnHeight = size.Height + column.TopMargin + column.BottomMargin;
                                    }
                                }
                            }
                            else
                                columnHeight = row.Cells[column.Index].ImageSize.Height + column.TopMargin + column.BottomMargin;
						}
						else if (column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText)
						{
							GridEXFormatStyle nc3 = nc2.Merge(column.CellStyle);
							GridEXFormatStyle nc4 = nc3.Merge(row.Cells[column.Index].GetCellStyle());
							GridEXFormatStyle nc5 = nc4.Merge(row.Cells[column.Index].FormatStyle);
							Font fontColumn = nc5.GetFont(this.Font);

							// Text is measured only when its font differs from the row font or it
							// wraps; otherwise it keeps lineHeight. The measuring width is the
							// space left after the label column and the margins.
							if (fontColumn != font || column.WordWrap)
							{
								Janus.Windows.GridEX.Internal.TextFormat ftext = column.GetStringFormat(nc5, !UseCompatibleTextRendering);
								columnHeight = Internal.JNSCK.GetBestHeight(g, fontColumn, row.Cells[column.Index].Text, ftext, cardWidth - maxCaptionWidth - column.LeftMargin - column.RightMargin - 2, column.MinLines, column.MaxLines) - 2;
                                ftext.Dispose();
							}

							if (column.ColumnType == ColumnType.ImageAndText && columnHeight < captionHeight)
								columnHeight = captionHeight;

							columnHeight += column.TopMargin + column.BottomMargin;

							if (nc5 != nc4)
								nc5.Dispose();
							if (nc4 != nc3)
								nc4.Dispose();
							if (nc3 != nc2)
								nc3.Dispose();
						}
						else if (column.ColumnType == ColumnType.Image)
						{
							int y = captionHeight;
							Image im = row.Cells[column.Index].Image;

							if (im != null)
								y = im.Height;

							columnHeight = y + column.TopMargin + column.BottomMargin;
						}
						else if (column.ColumnType == ColumnType.CheckBox)
						{
							// A check box has a fixed height. Example: margins of 2 and 2 give 18,
							// then 19 after the +1 below, and 20 with horizontal gridlines.
							columnHeight = 10 + 4 + column.TopMargin + column.BottomMargin;
						}

						columnHeight += 1;

						if (this.cardViewGridlines == CardViewGridlines.Both || this.cardViewGridlines == CardViewGridlines.Horizontal || this.CardViewGridlines == CardViewGridlines.FieldsOnly)
							columnHeight += 1;

						// A field with empty text is skipped unless showEmptyFields is set, and skipped fields
						// add no height.
						if (showEmptyFields || row.Cells[column.Index].Text.Length > 0)
						{
							int columnStart = cardInnerSpacing;
							int captionWidth = 0;

							if (column.CardViewCaptionVisible)
							{
								captionWidth = maxCaptionWidth;

								Janus.Windows.GridEX.Internal.LayoutItem item2 = new Janus.Windows.GridEX.Internal.LayoutItem(Janus.Windows.GridEX.Internal.LayoutItemType.CardHeader, renderer, column);
								item2.Bounds = new Rectangle(columnStart, dist, captionWidth, columnHeight);

								// With FieldsOnly gridlines and a non-zero cardInnerSpacing, the header starts 1
								// pixel higher and is 1 pixel taller.
								if (cardInnerSpacing > 0 && cardViewGridlines == CardViewGridlines.FieldsOnly)
									item2.Bounds = new Rectangle(columnStart, dist - 1, captionWidth, columnHeight + 1);

								switch (cardViewGridlines)
								{
									case CardViewGridlines.FieldsOnly:
										if (cardInnerSpacing == 0)
											item2.Borders = BorderFlags.Right;
										break;
									case CardViewGridlines.Horizontal:
										item2.Borders = BorderFlags.Bottom;
										if (cardInnerSpacing > 0)
											item2.Borders |= BorderFlags.Top;
										break;
									case CardViewGridlines.Vertical:
										item2.Borders = BorderFlags.Right;
										if (cardInnerSpacing > 0)
											item2.Borders |= BorderFlags.Left;
										break;
									case CardViewGridlines.Both:
										item2.Borders = BorderFlags.Right | BorderFlags.Bottom;
										if (cardInnerSpacing > 0)
											item2.Borders |= BorderFlags.Left | BorderFlags.Top;
										break;
								}

								renderer.itemsValue.Add(item2);

								columnStart += maxCaptionWidth + cardInnerSpacing;
							}

							if (cardWidth > captionWidth)
							{
								Janus.Windows.GridEX.Internal.LayoutItem item2 = new Janus.Windows.GridEX.Internal.LayoutItem(Janus.Windows.GridEX.Internal.LayoutItemType.CardCell, renderer, column);
								item2.SetMargins(column);

								switch (cardViewGridlines)
								{
									case CardViewGridlines.Both:
									case CardViewGridlines.FieldsOnly:
										item2.Borders = BorderFlags.Bottom;
										if (cardInnerSpacing > 0)
										{
                                            item2.Borders |= BorderFlags.Left | BorderFlags.Top | BorderFlags.Right;
										}
										break;
									case CardViewGridlines.Horizontal:
										item2.Borders = BorderFlags.Bottom;
										if (cardInnerSpacing > 0)
											item2.Borders |= BorderFlags.Top;
										break;
									case CardViewGridlines.Vertical:
										if (cardSpacingValue > 0)
											item2.Borders = BorderFlags.Left | BorderFlags.Right;
										break;
									default:
										break;
								}

								// The cell ends cardInnerSpacing before the card's right edge whether or not
								// there is a label. Example: cardWidth 200, caption 60 and cardInnerSpacing 4
								// give X 68 and width 128, ending at 196.
								if (captionWidth > 0)
									item2.Bounds = new Rectangle(columnStart, dist, cardWidth - captionWidth - cardInnerSpacing * 3, columnHeight);
								else
									item2.Bounds = new Rectangle(columnStart, dist, cardWidth - cardInnerSpacing * 2, columnHeight);

								renderer.itemsValue.Add(item2);
							}

							dist += columnHeight + cardInnerSpacing;
						}
					}
				}

				if (nc2 != nc)
					nc2.Dispose();
				if (nc != cc)
					nc.Dispose();
			}

			// When horizontal lines are drawn and fields were laid out, one pixel is taken back so
			// the total height does not count the pixel added to the last field for its line.
			if (this.cardViewGridlines == CardViewGridlines.Both || this.cardViewGridlines == CardViewGridlines.Horizontal || this.CardViewGridlines == CardViewGridlines.FieldsOnly)
			{
				if (designMode || Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(row.GetJanusRow()).IsCardExpanded() || !expandableCards)
				{
					dist -= 1;
				}
			}

			renderer.cardSize = new Size(cardWidth, dist);

			return renderer;
		}
	}
}
