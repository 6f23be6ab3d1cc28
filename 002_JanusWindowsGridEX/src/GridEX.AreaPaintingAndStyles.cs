/*
 * Paints grid layout areas and computes the layered format styles behind them. OnPaintGridArea
 * draws one layout context at a time. It picks a style for the item type, fills a translucent
 * background, gives the DrawGridArea event a chance to take over, lets the painter draw
 * background, foreground, adornments and gridlines, records tooltip bounds for text that may be
 * cut off, and then recurses into the child contexts. GetRowStyle builds a row's style from
 * table-level styles and the row's own styles; GetRowFormatStyle and GetCellFormatStyle add to
 * that style and then flatten its font into explicit members. The file also exposes the inline
 * edit text box, the built-in texts and the filtering flag. GridEXVisualStyleAreas holds per-area
 * VisualStyle values, writes them to and reads them from layouts, and notifies its owner of
 * changes until OnDispose clears the owner.
 */
using System.Drawing;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// The GridEX.
	/// </summary>
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
	{
        #region Painting

        /// <summary>
        /// Always returns true. Nothing is drawn for this context, and no child is visited, when
        /// ShouldDrawContext is false. When no painter exists for the context, the item itself is
        /// skipped but its children are still painted. The inheritStyle passed in may be replaced
        /// for some item types, and the replaced style is what the children inherit.
        /// </summary>
        internal bool OnPaintGridArea(Graphics graphics, JNSCK context, GridEXFormatStyle inheritStyle, Rectangle displayRectangle)
        {
            // The early return comes before the child loop at the end, so a hidden context also
            // hides its whole subtree.
            if (!context.ShouldDrawContext)
                return true;
            // Runs before the painter lookup and the selection and alternate-row tests below, so
            // those work on the refreshed context state.
            UpdateContextState(context);
            // The painter is chosen per context by the current paint manager. Every later drawing
            // step goes through it, so a null painter skips all of them, including the tooltip
            // bookkeeping.
            JNSBJ buildInElem = GridEXPaintManager.GetCurrent().GetPainter(context);
            if (buildInElem != null)
            {
                // Computed once here and reused for the grouping style, the event arguments and
                // each painter call, so they all agree on the selection state.
                bool selected = IsRowSelected(context);

                // The alternate-row test takes no context argument. Its result is only passed on
                // to the event and to the painter.
                bool alternateRow = IsMatchingAlternateRowCriteria();
                // Only row headers, separators and group indents get a freshly resolved style.
                // Every other item type keeps the style inherited from its parent context.
                switch (context.ItemType)
                {
                    case LayoutItemType.RowHeader:
                    case LayoutItemType.NewRowSeparator:
                    case LayoutItemType.TotalRowSeparator:
                        // Row headers and the new-row and total-row separators take the style
                        // resolved from the row context, not the one handed down by the parent.
                        inheritStyle = ResolveStyle(context.AsRowContext());
                        break;
                    case LayoutItemType.GroupIndent:
                        // Group indents use the layered grouping style, which depends on the
                        // selection state computed above.
                        inheritStyle = GetGroupingStyle(context, selected);
                        break;
                    // Moves a preview row that is scrolled partly out of view back into the client
                    // area, keeping its width, so its text starts at the visible edge. For
                    // example, left to right with client X = 0 and a rectangle at X = -40 and
                    // width 300, X becomes 0 and the right edge moves from 260 to 300. Right to
                    // left with client right 500 and a rectangle at X = 250 and width 300 (right
                    // edge 550), X becomes 200.
                    case LayoutItemType.PreviewRow:
                        // code to display the entire contents, even if truncated previously
                        if (RightToLeft == RightToLeft.Yes)
                        {
                            if (displayRectangle.Right > ClientRectangle.Right)
                                displayRectangle.X = ClientRectangle.Right - displayRectangle.Width;
                        }
                        else
                        {

                            if (displayRectangle.X < ClientRectangle.X)
                                displayRectangle.X = ClientRectangle.X;
                        }
                        break;
                    // Connectors keep the inherited style and the rectangle unchanged.
                    case LayoutItemType.Connector:
                        break;
                    case LayoutItemType.GroupByBoxConnector:
                        break;
                }

                // The background fill runs only for partly transparent back colors. Opaque styles
                // cover the area themselves, and an Empty alpha mode paints no back color, so both
                // skip it.
                if (ShouldFillContextBackground(context) &&
                    (inheritStyle.BackColorAlphaMode != AlphaMode.Opaque) &&
                    inheritStyle.BackColorAlphaMode != AlphaMode.Empty)
                {
                    // The fill is given the whole client rectangle, so clipping to
                    // displayRectangle limits it to this item. The caller's clip is saved first
                    // and restored after, so later painting and sibling contexts are not clipped
                    // to this item.
                    Region savedClip = graphics.Clip;
                    Region newClip = new Region(displayRectangle);

                    // set the new region for the background fill.
                    graphics.Clip = newClip;
                    FillBackground(graphics,
                        ClientRectangle, displayRectangle, false, true);
                    // reset the graphics to the original region
                    graphics.Clip = savedClip;
                    // The temporary region is disposed only after the saved clip has been put
                    // back.
                    newClip.Dispose();
                }
                // One flag serves both painting stages: a handled event suppresses the built-in
                // background and foreground, and new-record cells set it again further down.
                bool handled = false;

                if (ShouldFireDrawAreaEvent(context))
                {
                    // The font is cloned, so the event handler gets its own Font instance rather
                    // than the one the painter returns.
                    Font font = (Font)buildInElem.GetFont(inheritStyle).Clone();
                    // The event arguments carry the same graphics, rectangle, style and string
                    // format the built-in painter would use, so a handler can draw in place of the
                    // built-in painting.
                    DrawGridAreaEventArgs e = new DrawGridAreaEventArgs(graphics, displayRectangle, font, inheritStyle, buildInElem.GetStringFormat(context, inheritStyle), context, this);
                    e.builtInText = buildInElem;
                    e.selected = selected;
                    e.alternateRow = alternateRow;
                    OnDrawGridArea(e);

                    // Handled only replaces the built-in background and foreground; adornments and
                    // gridlines are still painted after the handler.
                    if (e.Handled)
                        handled = true;
                    font.Dispose();
                }

                if (!handled)
                    buildInElem.PaintBackground(graphics, context, inheritStyle, displayRectangle, selected, alternateRow);

                Rectangle contentRectangle;
                // The foreground rectangle comes from the painter using the possibly shifted
                // displayRectangle, so preview rows measure and draw inside the visible area.
                contentRectangle = buildInElem.GetForegroundRect(displayRectangle, context, inheritStyle);
                // Cells of a NewRecord row get no foreground unless that row is azy, even when no
                // event handler ran.
                if (context.ItemType == LayoutItemType.Cell || context.ItemType == LayoutItemType.CardCell)
                {
                    if (context.RowItem.GridEXRow != null && context.RowItem.GridEXRow.RowType == RowType.NewRecord && context.RowItem.GridEXRow != this.azy)
                        handled = true;
                }

                if (!handled)
                    buildInElem.PaintForeground(graphics, context, inheritStyle, contentRectangle, selected, alternateRow);

                // Adornments are painted whether or not the event was handled.
                buildInElem.PaintAddornments(graphics, context, inheritStyle, displayRectangle);

                // Indent is set after adornments and before gridlines, so it takes effect for the
                // gridline pass.
                buildInElem.Indent = GridEXPaintManager.GetCurrent().GetIndent();

                // Gridlines use the full display rectangle, not the foreground rectangle.
                buildInElem.PaintGridlines(graphics, context, displayRectangle);

                // Heading contexts skip this block entirely and keep whatever ToolTipBounds they
                // already had.
                if (!context.IsHeading)
                {
                    switch (context.ItemType)
                    {
                        case LayoutItemType.PreviewRow:
                            // Preview rows are measured with wrapping on. The XOR runs only when
                            // NoWrap is set, so it can only clear the flag and never set it.
                            StringFormat stringFormat = context.GetStringFormat(inheritStyle);
                            //force Word wrap for PreviewRow

                            if (((StringFormatFlags.NoWrap & stringFormat.FormatFlags)) != 0)
                                stringFormat.FormatFlags ^= StringFormatFlags.NoWrap;
                            // Preview text is measured with no column and no image. When the
                            // tooltip mode is not TruncatedText, ToolTipBounds is left as it was.
                            if (context.ImageAndTextCell.ToolTip == CellToolTip.TruncatedText
                                )
                            {
                                context.ToolTipBounds = JNSBA.GetPaintedBoundsForToolTip(graphics, null, context.GetText(), null, contentRectangle, inheritStyle.ImageHorizontalAlignment, inheritStyle.ImageVerticalAlignment, stringFormat, inheritStyle.ResolveFont(Font), RightToLeft == RightToLeft.Yes);
                            }
                            break;
                        case LayoutItemType.Cell:
                        case LayoutItemType.TotalRowCell:
                        case LayoutItemType.GroupTotalCell:
                        case LayoutItemType.CardCell:
                        case LayoutItemType.FilterRowCell:
                            // Tooltip bounds are measured only for text, image-and-text and link
                            // columns whose tooltip mode is TruncatedText. For other column types
                            // on these items, ToolTipBounds is left unchanged.
                            if (context.ColumnItem.ToolTip == CellToolTip.TruncatedText && (context.ColumnItem.ColumnType == ColumnType.Text
                                                                       || context.ColumnItem.ColumnType == ColumnType.ImageAndText
                                                                       || context.ColumnItem.ColumnType == ColumnType.Link))
                            {

                                stringFormat = context.GetStringFormat(inheritStyle);
                                // Total and group-total cells are measured as a single line. The
                                // OR runs only when NoWrap is missing, so a format that already
                                // has it is untouched.
                                if (context.ItemType == LayoutItemType.GroupTotalCell ||
                                    context.ItemType == LayoutItemType.TotalRowCell)
                                { // set no wrap to calculate the correct bounds.
                                    if (((StringFormatFlags.NoWrap & stringFormat.FormatFlags)) == 0)
                                        stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
                                }

                                // The cell's own image wins. Otherwise the control's image list is
                                // used, but only for an index inside its range. With three images,
                                // index 2 is used, while -1 or 3 leaves cellImage null and the
                                // text is measured without an image.
                                Image cellImage = context.GetCellImage((ImageList)null);

                                if (cellImage == null && GetImageList() != null && context.GetImageIndex() >= 0
                                    && context.GetImageIndex() < GetImageList().Images.Count)
                                {
                                    cellImage = GetImageList().Images[context.GetImageIndex()];
                                }

                                // The measured size accounts for the image, the image alignment,
                                // the string format and the font resolved against the control's
                                // Font, mirrored for right-to-left layouts.
                                context.ToolTipBounds = JNSBA.GetPaintedBoundsForToolTip(graphics, context.ColumnItem, context.GetText(), cellImage, contentRectangle, inheritStyle.ImageHorizontalAlignment, inheritStyle.ImageVerticalAlignment, stringFormat, inheritStyle.ResolveFont(Font), RightToLeft == RightToLeft.Yes);
                            }
                            break;
                        default:
                            // Every other non-heading item type gets an empty size, which clears
                            // any bounds left from an earlier paint.
                            context.ToolTipBounds = new Size(0, 0);
                            break;
                    }
                }


            }
            // Children are visited from last to first, each inheriting the style chosen above,
            // whether or not this context had a painter.
            if (context.ChildItems != null)
            {
                for (int index = context.ChildItems.Length - 1; index >= 0; index--)
                    OnPaintGridArea(graphics, context.ChildItems[index], inheritStyle);
            }

            return true;
        }

        /// <summary>
        /// Builds a group indent style in layers, each later layer overriding the earlier ones: the
        /// table style, the group column's GroupRowStyle, the group row's RowStyle and then its
        /// FormatStyle when a row exists, and finally the highlight style. The PlainGroupIndent
        /// setting short-circuits to the bare table style.
        /// </summary>
        private GridEXFormatStyle GetGroupingStyle(JNSCK context, bool selected)
        {
            if (GridEXPaintManager.GetCurrent().GetSettings().PlainGroupIndent)
                return GetStyle(context.SortableItem.Table);

            GridEXFormatStyle groupingStyle = GetStyle(context.SortableItem.Table);

            GridEXFormatStyle groupIndentStyle = groupingStyle.OverrideStyle(context.SortableItem.Column.GroupRowStyle);
            GridEXRow row;
            // GetRow can return null for the group context. In that case the row-level layers are
            // skipped and the column's group style is the result.
            groupIndentStyle = (row = GetRow(context.AsGroupContext())) != null ? groupIndentStyle.OverrideStyle(row.RowStyle).OverrideStyle(row.FormatStyle) : groupIndentStyle;

            // The highlight style is layered on only when all three hold: the caller reports a
            // selection, the item type is GroupExpandBox, and the context's row is itself
            // selected.
            GridEXFormatStyle winningStyle = (selected && (context.ItemType == LayoutItemType.GroupExpandBox && context.RowItem.GridEXRow.Selected)) ? groupIndentStyle.OverrideStyle(GetHighlightStyle()) : groupIndentStyle;


            return winningStyle;
        }
        #region TextBox
        /// <summary>
        /// Gets the text box control in editing.
        /// </summary>
        /// <value>The text box control.</value>
        /// <remarks>
        /// This property returns the <see cref="TextBox"/> control used in editing if the <see cref="EditMode"/> for the GridEX control
        /// has been set to SystemOnly.<br/>
        /// If the EditMode is not set in such way, or the edit control is not in editing, the value of this property will return null.<br/>
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextBox EditTextBox
        {
            get
            {
                // Returns null unless EditMode is SystemOnly and bae is set. Callers must handle
                // null whenever no system edit box is active.
                return EditMode == EditMode.SystemOnly && bae != null ? bae.TextBoxControl : null;
            }
        }
        /// <summary>
        /// Forwards to EditTextBox, so the interface sees the same null rules as the public
        /// property.
        /// </summary>
        TextBox ITextBoxOwner.TextBoxControl
        {
            get
            {
                return this.EditTextBox;
            }
        }
        bool ITextBoxOwner.UseDefaultMenu
        {
            get { return bgq; }
            // Acts only when the value changes. If an edit box exists at that moment, its menu is
            // switched at once; otherwise only bgq is stored.
            set
            {
                if (bgq != value)
                {
                    bgq = value;
                    if (EditTextBox != null)
                    {
                        // An empty ContextMenu replaces the text box's standard edit menu with one
                        // that has no items, while null restores the standard Windows edit menu.
                        if (!bgq)
                            EditTextBox.ContextMenu = new ContextMenu();
                        else
                            EditTextBox.ContextMenu = null;
                    }
                }
            }
        } 
        #endregion

        #endregion

        #region VisualStyle

        [DefaultValue(GroupRowVisualStyle.Standard)]
        public GroupRowVisualStyle GroupRowVisualStyle
        {
            get
            {
                return this.bgr;
            }
            // An undefined enum value throws before anything changes. A real change notifies that
            // a visual style area changed and repaints the grid, while assigning the current value
            // does nothing.
            set
            {
                if (!Enum.IsDefined(typeof(GroupRowVisualStyle), value))
                    throw new InvalidEnumArgumentException();

                if (this.bgr != value)
                {
                    this.bgr = value;
                    OnVisualStyleAreaChanged();
                    InvalidateGrid();
                }
            }
        }

        #endregion

        #region Built-in texts

        /// <summary>
        /// Gets the built in texts used by the GridEX.
        /// </summary>
        /// <value>A <see cref="Janus.Windows.GridEX.GridEXBuiltInTextList"/> object that holds the built in texts used by the GridEX.</value>
        /// <remarks>
        /// The returned object allows the customization of the built in texts, which are displayed in different parts
        /// of the control such as:  <see cref="Janus.Windows.GridEX.TextPosition.EmptyFilterRowMessage"/>, 
        /// <see cref="Janus.Windows.GridEX.TextPosition.EmptyDataMessage"/>.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(true)]
        public GridEXBuiltInTextList BuiltInTexts
        {
            // Always the same list instance; edits made to it change what the control displays,
            // and the property has no setter.
            get { return bgs; }
        }
        #endregion

        #region Built-in texts serialization
        /// <summary>
        /// Exposes the built-in texts as one string for the designer and localization: the getter
        /// packs them with GetData and the setter hands the string to SetData.
        /// </summary>
        [Browsable(false), Localizable(true)]
        public string BuiltInTextsData
        {
            get { return BuiltInTexts.GetData(); }
            set { BuiltInTexts.SetData(value); }
        }
        /// <summary>
        /// Follows the designer's ShouldSerialize convention: the data string is written only when
        /// axq is null and at least one built-in text has been modified.
        /// </summary>
        public bool ShouldSerializeBuiltInTextsData()
        {
            return this.axq == null && this.BuiltInTexts.IsModified();
        }
        /// <summary>
        /// The designer's Reset convention: restores the built-in texts through the list's own
        /// Reset.
        /// </summary>
        public void ResetBuiltInTextsData()
        {
            this.BuiltInTexts.Reset();
        }

        #endregion

        #region Filtering

        /// <summary>
        /// If true the result is filtered as you type, otherwise you must press Enter key to apply the filter.
        /// </summary>
        [DefaultValue(false)]
        public bool DynamicFiltering
        {
            get { return bgt; }
            // Only stores the flag. The setter triggers no repaint and no refiltering.
            set { bgt = value; }
        }
        #endregion

        /// <summary>
        /// Chooses a base style from the row type, then always layers the row's RowStyle and then
        /// its FormatStyle on top, so per-row settings override the table-level choice.
        /// </summary>
        private GridEXFormatStyle GetRowStyle(GridEXRow row)
        {
            GridEXFormatStyle winningRowStyle = null;

           switch (row.RowType)
            {
                case RowType.FilterRow:
                    // Filter rows take the table's filter row style as their base.
                    winningRowStyle = GetFilterRowStyle(row.Table);
                    break;
                case RowType.GroupFooter:
                    // Group footers start from the table's alternate style rather than the plain
                    // table style, with the grouping column's GroupRowStyle layered over it.
                    winningRowStyle = GetAlternateStyle(row.Table);
                    winningRowStyle = winningRowStyle.OverrideStyle(row.Group.Column.GroupRowStyle);
                    break;
                case RowType.Record:
                    // Records take a style chosen by the table and the row's ListIndex.
                    winningRowStyle = GetRecordStyle(row.Table, row.ListIndex);
                    break;
                case RowType.NewRecord:
                    // A new row shown at the top uses the preliminary row style. Any other new-row
                    // position uses the record style for its ListIndex, overridden first by bdj
                    // and then by the table's NewRowFormatStyle when one is set.
                    if (row.Table.NewRowPosition == Janus.Windows.GridEX.NewRowPosition.TopRow)
                    {
                        winningRowStyle = GetPreliminaryRowStyle(row.Table);
                    }
                    else
                    {
                        winningRowStyle = GetRecordStyle(row.Table, row.ListIndex);
                        winningRowStyle = winningRowStyle.OverrideStyle(bdj);
                        if (row.Table != null && row.Table.NewRowFormatStyle != null) // Else Use default newformatstyle
                            winningRowStyle = winningRowStyle.OverrideStyle(row.Table.NewRowFormatStyle);
                    }

                    break;
                case RowType.GroupHeader:
                    // Group headers start from the plain table style with the grouping column's
                    // GroupRowStyle over it, unlike group footers, which start from the alternate
                    // style.
                    winningRowStyle = GetStyle(row.Table);
                    winningRowStyle = winningRowStyle.OverrideStyle(row.Group.Column.GroupRowStyle);
                    break;


                case RowType.TotalRow:
                    // Total rows take the table's total row style as their base.
                    winningRowStyle = GetTotalRowStyle(row.Table);
                    break;

            }


            winningRowStyle = winningRowStyle.OverrideStyle(row.RowStyle);
            winningRowStyle = winningRowStyle.OverrideStyle(row.FormatStyle);

            return winningRowStyle;
        }

        /// <summary>
        /// Clears the style's Font object and copies each attribute into explicit members, so the
        /// result no longer depends on a shared Font instance. Every TriState member gets True or
        /// False. For example, a 9-point bold italic font gives FontSize 9, FontBold True,
        /// FontItalic True, and FontStrikeout and FontUnderline False.
        /// </summary>
        private void AssignFontMembers(GridEXFormatStyle formatStyle, Font font)
        {
            formatStyle.Font = null;
            formatStyle.FontBold = font.Bold ? TriState.True : TriState.False;
            formatStyle.FontItalic = font.Italic ? TriState.True : TriState.False;
            formatStyle.FontName = font.Name;
            formatStyle.FontSize = font.Size;
            formatStyle.FontStrikeout = font.Strikeout ? TriState.True : TriState.False;

            if (font.Underline)
                formatStyle.FontUnderline = TriState.True;
            else
                formatStyle.FontUnderline = TriState.False;

        }
        /// <summary>
        /// Gets the row format style computing the inheritance for the <see cref="GridEXRow"/>.
        /// </summary>
        public GridEXFormatStyle GetRowFormatStyle(GridEXRow row)
        {
            // Starts from the same layered style the painting code uses for this row.
            GridEXFormatStyle winningStyle = GetRowStyle(row);

            // Resolves the font against the control's Font before flattening, so members the style
            // left unset come out as concrete values.
            AssignFontMembers(winningStyle, winningStyle.ResolveFont(Font));

            winningStyle.IsAutoGenerated = true;

            return winningStyle;
        }

        /// <summary>
        /// Gets the cell format style computing the inheritance for the <see cref="GridEXCell"/>.
        /// </summary>
        public GridEXFormatStyle GetCellFormatStyle(GridEXCell cell)
        {
            GridEXFormatStyle winningStyle;

            // Group footer cells skip the column's CellStyle and keep the row-level style alone;
            // every other row type has the column's CellStyle layered over the row style.
            if (cell.Row.RowType != RowType.GroupFooter)
            {
                winningStyle = GetRowStyle(cell.Row).OverrideStyle(cell.Column.CellStyle);
            }
            else
            {
                winningStyle = GetRowStyle(cell.Row);
            }


            // The cell's own FormatStyle is applied only to Record rows. Cells of new, filter,
            // group and total rows ignore it.
            if (cell.Row.RowType == RowType.Record)
                winningStyle = winningStyle.OverrideStyle(cell.FormatStyle);


            // The font is resolved and flattened only after all layers are applied, so the
            // explicit font members reflect the final combined style.
            AssignFontMembers(winningStyle, winningStyle.ResolveFont(Font));

            winningStyle.IsAutoGenerated = true;

            return winningStyle;
        }

        /// <summary>
        /// Each event key is a distinct object, so keys are told apart by reference, never by
        /// value.
        /// </summary>
        private static readonly object EventKey0 = new object();
        /// <summary>
        /// alphaEmpty and newTopRowPosition both equal -1, so a bare -1 cannot tell them apart.
        /// filterRowPosition (-2) and emptyCurrentRow (-3) are the distinct values.
        /// </summary>
        public static readonly int alphaEmpty = -1;
        public static readonly int filterRowPosition = -2;
        public static readonly int newTopRowPosition = -1;
        public static readonly int emptyCurrentRow = -3;
        private static readonly object EventKey1 = new object();
        private static readonly object EventKey2 = new object();
        private static readonly object EventKey3 = new object();
        private static readonly object EventKey4 = new object();
        private static readonly object EventKey5 = new object();
        private static readonly object EventKey6 = new object();
        private static readonly object EventKey7 = new object();
        private static readonly object EventKey8 = new object();
        private static readonly object EventKey9 = new object();
        private static readonly object EventKey10 = new object();
        private static readonly object EventKey11 = new object();
        private static readonly object EventKey12 = new object();
        private static readonly object EventKey13 = new object();
        private static readonly object EventKey14 = new object();
        private static readonly object EventKey15 = new object();
        private static readonly object EventKey16 = new object();
        private static readonly object EventKey17 = new object();
        private static readonly object EventKey18 = new object();
        private static readonly object EventKey19 = new object();
        private static readonly object EventKey20 = new object();
        private static readonly object EventKey21 = new object();
        private static readonly object EventKey22 = new object();
        private static readonly object EventKey23 = new object();
        private static readonly object EventKey24 = new object();
        private static readonly object EventKey25 = new object();
        private static readonly object EventKey26 = new object();
        private static readonly object EventKey27 = new object();
        private static readonly object EventKey28 = new object();
        private static readonly object EventKey29 = new object();
        private static readonly object EventKey30 = new object();
        private static readonly object EventKey31 = new object();
        private static readonly object EventKey32 = new object();
        private static readonly object EventKey33 = new object();
        private static readonly object EventKey34 = new object();
        private static readonly object EventKey35 = new object();
        private static readonly object EventKey36 = new object();
        private static readonly object EventKey37 = new object();
        private static readonly object EventKey38 = new object();
        private static readonly object EventKey39 = new object();
        private static readonly object EventKey40 = new object();
        private static readonly object EventKey41 = new object();
        private static readonly object EventKey42 = new object();
        private static readonly object EventKey43 = new object();
        private static readonly object EventKey44 = new object();
        private static readonly object EventKey45 = new object();
        private static readonly object EventKey46 = new object();
        private static readonly object EventKey47 = new object();
        private static readonly object EventKey48 = new object();
        private static readonly object EventKey49 = new object();
        private static readonly object EventKey50 = new object();
        private static readonly object EventKey51 = new object();
        private static readonly object EventKey52 = new object();
        private static readonly object EventKey53 = new object();
        private static readonly object EventKey54 = new object();
        private static readonly object EventKey55 = new object();
        private static readonly object EventKey56 = new object();
        private static readonly object EventKey57 = new object();
        private static readonly object EventKey58 = new object();
        private static readonly object EventKey59 = new object();
        private static readonly object EventKey60 = new object();
        private static readonly object EventKey61 = new object();
        private static readonly object EventKey62 = new object();
        private static readonly object EventKey63 = new object();
        private static readonly object EventKey64 = new object();
        private static readonly object EventKey65 = new object();
	}

        #region VisualStyleAreas

        /// <summary>
        /// The expandable converter lets a property grid show each area's VisualStyle as a nested
        /// property. Changes are reported to the owning control through OnChanged.
        /// </summary>
        [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
        public class GridEXVisualStyleAreas : IJanusXmlLayoutsSupport
        {
            #region IJanusXmlLayoutsSupport

            string IJanusXmlLayoutsSupport.Identifier
            {
                // A null identifier and IsCollection false mark this as a single unnamed object in
                // the layout.
                get 
                {
                    return null;
                }
            }
            bool IJanusXmlLayoutsSupport.IsCollection
            {
                get { return false; }
            }

            /// <summary>
            /// Each area is read from its named property, and a missing property falls back to
            /// Default. Values are assigned straight to the fields, so loading a layout raises no
            /// OnChanged notification to the owner.
            /// </summary>
            void IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader info)
            {
                // Enum.ToObject turns the value returned by the reader back into a VisualStyle
                // before it is stored.
                headers = (VisualStyle)Enum.ToObject(typeof(VisualStyle), JanusLayoutReader.GetPropertyValue(info, "HeadersStyle", typeof(VisualStyle), VisualStyle.Default));
                controlBorder = (VisualStyle)Enum.ToObject(typeof(VisualStyle), JanusLayoutReader.GetPropertyValue(info, "ControlBorderStyle", typeof(VisualStyle), VisualStyle.Default));
                groupByBox = (VisualStyle)Enum.ToObject(typeof(VisualStyle), JanusLayoutReader.GetPropertyValue(info, "GroupByBoxStyle", typeof(VisualStyle), VisualStyle.Default));
                groupRows = (VisualStyle)Enum.ToObject(typeof(VisualStyle), JanusLayoutReader.GetPropertyValue(info, "GroupRowsStyle", typeof(VisualStyle), VisualStyle.Default));
                cards = (VisualStyle)Enum.ToObject(typeof(VisualStyle), JanusLayoutReader.GetPropertyValue(info, "CardsStyle", typeof(VisualStyle), VisualStyle.Default));
                treeGliphs = (VisualStyle)Enum.ToObject(typeof(VisualStyle), JanusLayoutReader.GetPropertyValue(info, "TreeGliphsStyle", typeof(VisualStyle), VisualStyle.Default));
                editControls = (VisualStyle)Enum.ToObject(typeof(VisualStyle), JanusLayoutReader.GetPropertyValue(info, "EditControlsStyle", typeof(VisualStyle), VisualStyle.Default));
                scrollBars = (VisualStyle)Enum.ToObject(typeof(VisualStyle), JanusLayoutReader.GetPropertyValue(info, "ScrollBarsStyle", typeof(VisualStyle), VisualStyle.Default));
                checkbox = (VisualStyle)Enum.ToObject(typeof(VisualStyle), JanusLayoutReader.GetPropertyValue(info, "CheckBoxStyle", typeof(VisualStyle), VisualStyle.Default));
            }

            /// <summary>
            /// Only areas that differ from Default are written. A fully default object writes
            /// nothing, and reading that layout back restores Default through the reader's fallback
            /// values.
            /// </summary>
            void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
            {
                if (this.cards != VisualStyle.Default)
                    info.AddValue("CardsStyle", this.cards);
                if (this.controlBorder != VisualStyle.Default)
                    info.AddValue("ControlBorderStyle", this.controlBorder);
                if (this.groupByBox != VisualStyle.Default)
                    info.AddValue("GroupByBoxStyle", this.groupByBox);
                if (this.groupRows != VisualStyle.Default)
                    info.AddValue("GroupRowsStyle", this.groupRows);
                if (this.headers != VisualStyle.Default)
                    info.AddValue("HeadersStyle", this.headers);
                if (this.treeGliphs != VisualStyle.Default)
                    info.AddValue("TreeGliphsStyle", this.treeGliphs);
                if (this.editControls != VisualStyle.Default)
                    info.AddValue("EditControlsStyle", this.editControls);
                if (this.scrollBars != VisualStyle.Default)
                    info.AddValue("ScrollBarsStyle", this.scrollBars);
                if (this.checkbox != VisualStyle.Default)
                    info.AddValue("CheckBoxStyle", this.checkbox);
            }


            #endregion

            /// <summary>
            /// Every area starts at Default, which is the value IsDirty and Serialize treat as
            /// unset.
            /// </summary>
            private VisualStyle headers = VisualStyle.Default;
            private VisualStyle controlBorder = VisualStyle.Default;
            private VisualStyle groupByBox = VisualStyle.Default;
            private VisualStyle groupRows = VisualStyle.Default;
            private VisualStyle cards = VisualStyle.Default;
            private VisualStyle treeGliphs = VisualStyle.Default;
            private VisualStyle editControls = VisualStyle.Default;
            private VisualStyle scrollBars = VisualStyle.Default;
            private VisualStyle checkbox = VisualStyle.Default;
            /// <summary>
            /// The owner receives change notifications. It stays null after OnDispose, which turns
            /// later notifications into no-ops.
            /// </summary>
            private ScrollableBase owner = null;
            internal GridEXVisualStyleAreas(ScrollableBase owner)
            {
                this.owner = owner;
            }
            /// <summary>
            /// Returns true as soon as any of the nine areas, CheckBoxStyle included, differs from
            /// Default; it returns false only when all nine are Default.
            /// </summary>
            internal bool IsDirty()
            {
                if (this.headers != VisualStyle.Default)
                    return true;
                if (this.controlBorder != VisualStyle.Default)
                    return true;
                if (this.groupByBox != VisualStyle.Default)
                    return true;
                if (this.groupRows != VisualStyle.Default)
                    return true;
                if (this.cards != VisualStyle.Default)
                    return true;
                if (this.treeGliphs != VisualStyle.Default)
                    return true;
                if (this.editControls != VisualStyle.Default)
                    return true;
                if (this.scrollBars != VisualStyle.Default)
                    return true;
                if (this.checkbox != VisualStyle.Default)
                    return true;
                return false;
            }
            /// <summary>
            /// Puts all nine areas back to Default by writing the fields directly, so the owner is
            /// not notified.
            /// </summary>
            internal void Reset()
            {
                headers = VisualStyle.Default;
                controlBorder = VisualStyle.Default;
                groupByBox = VisualStyle.Default;
                groupRows = VisualStyle.Default;
                cards = VisualStyle.Default;
                treeGliphs = VisualStyle.Default;
                editControls = VisualStyle.Default;
                scrollBars = VisualStyle.Default;
                checkbox = VisualStyle.Default;
            }
            /// <summary>
            /// Specifies the visual style for cards in the GridEX control.
            /// </summary>
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the visual style for cards in the GridEX control.")]
            public VisualStyle CardsStyle
            {
                get
                {
                    return this.cards;
                }
                set
                {
                    // All setters in this class follow one rule: an undefined enum value throws
                    // InvalidEnumArgumentException before any field changes, and OnChanged runs
                    // only when the new value differs. Assigning the current value never notifies
                    // the owner.
                    if (!Enum.IsDefined(typeof(VisualStyle), value))
                        throw new InvalidEnumArgumentException();

                    if (cards != value)
                    {
                        cards = value;
                        OnChanged();
                    }
                }
            }
            /// <summary>
            /// Specifies the visual style for the check boxes in the GridEX control.
            /// </summary>
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the visual style for the check boxes in the GridEX control.")]
            public VisualStyle CheckBoxStyle
            {
                get
                {
                    return this.checkbox;
                }
                set
                {
                    // Validated and reported the same way as the other areas; IsDirty and Reset
                    // cover this area too.
                    if (!Enum.IsDefined(typeof(VisualStyle), value))
                        throw new InvalidEnumArgumentException();

                    if (checkbox != value)
                    {
                        checkbox = value;
                        OnChanged();
                    }
                }
            }
            /// <summary>
            /// Specifies the visual style for the scrollbars and record navigator in the GridEX control.
            /// </summary>
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the visual style for the scrollbars and record navigator in the GridEX control.")]
            public VisualStyle ScrollBarsStyle
            {
                get
                {
                    return this.scrollBars;
                }
                set
                {
                    // Same validation and change rule; this area also covers the record navigator.
                    if (!Enum.IsDefined(typeof(VisualStyle), value))
                        throw new InvalidEnumArgumentException();

                    if (scrollBars != value)
                    {
                        scrollBars = value;
                        OnChanged();
                    }
                }
            }
            /// <summary>
            /// Specifies the visual style for the edit controls used in the GridEX. 
            /// </summary>
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the visual style for the edit controls used in the GridEX.")]
            public VisualStyle EditControlsStyle
            {
                get
                {
                    return this.editControls;
                }
                set
                {
                    // Same validation and change rule as the other area setters.
                    if (!Enum.IsDefined(typeof(VisualStyle), value))
                        throw new InvalidEnumArgumentException();

                    if (editControls != value)
                    {
                        editControls = value;
                        OnChanged();
                    }
                }
            }
            /// <summary>
            /// Specifies the visual style for the border of the GridEX control.
            /// </summary>
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the visual style for the border of the GridEX control.")]
            public VisualStyle ControlBorderStyle
            {
                get
                {
                    return this.controlBorder;
                }
                set
                {
                    // Same validation and change rule as the other area setters.
                    if (!Enum.IsDefined(typeof(VisualStyle), value))
                        throw new InvalidEnumArgumentException();

                    if (controlBorder != value)
                    {
                        controlBorder = value;
                        OnChanged();
                    }
                }
            }
            /// <summary>
            /// Specifies the visual style for the 'Group By Box' area of the GridEX control.
            /// </summary>
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the visual style for the 'Group By Box' area of the GridEX control.")]
            public VisualStyle GroupByBoxStyle
            {
                get
                {
                    return this.groupByBox;
                }
                set
                {
                    // Same validation and change rule as the other area setters.
                    if (!Enum.IsDefined(typeof(VisualStyle), value))
                        throw new InvalidEnumArgumentException();

                    if (groupByBox != value)
                    {
                        groupByBox = value;
                        OnChanged();
                    }
                }
            }
            /// <summary>
            /// Specifies the visual style for group rows in a GridEX control.
            /// </summary>
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the visual style for group rows in a GridEX control.")]
            public VisualStyle GroupRowsStyle
            {
                get
                {
                    return this.groupRows;
                }
                set
                {
                    // Same validation and change rule as the other area setters.
                    if (!Enum.IsDefined(typeof(VisualStyle), value))
                        throw new InvalidEnumArgumentException();

                    if (groupRows != value)
                    {
                        groupRows = value;
                        OnChanged();
                    }
                }
            }
            /// <summary>
            /// Specifies the visual style for the headers in the GridEX control.
            /// </summary>
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the visual style for the headers in the GridEX control.")]
            public VisualStyle HeadersStyle
            {
                get
                {
                    return this.headers;
                }
                set
                {
                    // Same validation and change rule as the other area setters.
                    if (!Enum.IsDefined(typeof(VisualStyle), value))
                        throw new InvalidEnumArgumentException();

                    if (headers != value)
                    {
                        headers = value;
                        OnChanged();
                    }
                }
            }
            /// <summary>
            /// Specifies the visual style for Expand/Collapse gliphs in the GridEX control.
            /// </summary>
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the visual style for Expand/Collapse gliphs in the GridEX control.")]
            public VisualStyle TreeGliphsStyle
            {
                get
                {
                    return this.treeGliphs;
                }
                set
                {
                    // Same validation and change rule as the other area setters.
                    if (!Enum.IsDefined(typeof(VisualStyle), value))
                        throw new InvalidEnumArgumentException();

                    if (treeGliphs != value)
                    {
                        treeGliphs = value;
                        OnChanged();
                    }
                }
            }

            /// <summary>
            /// Notifies the owner, unless there is none because the object was built with a null
            /// owner or OnDispose already ran.
            /// </summary>
            internal void OnChanged()
            {
                if (owner != null)
                   owner.NotifyVisualStyleAreaChanged();
            }
            /// <summary>
            /// Drops the owner reference. Values set afterwards are still stored, but no owner
            /// hears about them.
            /// </summary>
            internal void OnDispose()
            {
                owner = null;
            }
        }
        #endregion
}
