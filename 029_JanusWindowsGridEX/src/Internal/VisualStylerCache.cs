/*
 * Caches, for one ControlStyle, the DrawingStyle of each grid area and one Painter for each kind
 * of visual, creating each on first request. VisualStyler maps a LayoutItem's type, and for cells
 * its column's type and settings, to a private getter. Each getter owns a fixed slot in a
 * 23-element array, so all items mapped to a slot share one painter. Reset drops the area styles
 * and disposes the painters so they are rebuilt from the current styles. Release does the same and
 * also drops the owner and the array. The public fields groupRowBounds, checkBoxAlignment,
 * buttonControlStyle and the tree colours are read only when a painter is built, so changes to
 * them apply after the next Reset or ClearStylers.
 */
using System.Drawing;
using Janus.Windows.GridEX.Design;
using Janus.Data;

namespace Janus.Windows.GridEX.Internal
{
    internal class VisualStylerCache
    {
        private DrawingStyle groupByBoxStyle;
        private DrawingStyle gridLinesStyle;
        private DrawingStyle groupRowsStyle;
        private DrawingStyle checkBoxesStyle;
        private DrawingStyle headersStyle;
        private DrawingStyle editControlsStyle;
        private DrawingStyle borderStyle;
        private DrawingStyle cardsStyle;
        private DrawingStyle treeGlyphsStyle;
        /// <summary>
        /// One slot per painter kind, with a fixed index chosen by its getter, for example 0 for
        /// plain cells, 10 for check boxes, 14 for buttons and 22 for group-by-box header cells.
        /// </summary>
        private Painter[] stylers;
        private ControlStyle controlStyle;
        /// <summary>
        /// Built lazily by GridLinesPen and discarded by ClearStylers through its cln method.
        /// </summary>
        private GridLinesPainter gridLinesPen;
        /// <summary>
        /// Rectangle is a struct, so the group row painters receive a copy when they are built.
        /// Later changes to this field do not reach existing painters.
        /// </summary>
        internal Rectangle groupRowBounds;
        internal TextAlignment checkBoxAlignment;
        /// <summary>
        /// When set before Button or UpDown3DBox first runs, those painters use this style in place
        /// of the owner.
        /// </summary>
        internal ControlStyle buttonControlStyle;
        internal Color treeBackColor;
        internal bool useTreeBackColor;

        /// <summary>
        /// The defaults are the Control colour behind tree glyphs, a 100 by 100 group row rectangle
        /// and centred check boxes, all applied when the matching painter is first built.
        /// </summary>
        internal VisualStylerCache(ControlStyle owner)
        {
            this.treeBackColor = SystemColors.Control;
            this.useTreeBackColor = true;
            this.groupRowBounds = new Rectangle(0, 0, 100, 100);
            this.checkBoxAlignment = TextAlignment.Center;
            this.controlStyle = owner;
            this.stylers = new Painter[23];
        }

        /// <summary>
        /// ClearStylers walks the array to dispose the painters, so it has to run before stylers is
        /// set to null. After this, any getter that reaches the owner or the array finds null.
        /// </summary>
        internal void Release()
        {
            this.ClearStylers();
            this.headersStyle = null;
            this.cardsStyle = null;
            this.borderStyle = null;
            this.editControlsStyle = null;
            this.buttonControlStyle = null;
            this.gridLinesStyle = null;
            this.groupByBoxStyle = null;
            this.groupRowsStyle = null;
            this.checkBoxesStyle = null;
            this.treeGlyphsStyle = null;
            this.controlStyle = null;
            this.stylers = null;
        }

        /// <summary>
        /// The colour is chosen once: the themed gridline colour when the gridlines style uses
        /// themes, otherwise the GridLineColor of an owning grid or of a print document's grid,
        /// otherwise Color.Empty. The pen is reused until ClearStylers.
        /// </summary>
        internal GridLinesPainter GridLinesPen
        {
            get
            {
                if (this.gridLinesPen == null)
                {
                    Color color = Color.Empty;
                    if (this.GridLines.UseThemes)
                    {
                        color = this.GridLines.ColorTable.GetColor(GridColors.Gridline);
                    }
                    else if (this.controlStyle.Owner is GridEX)
                    {
                        color = ((GridEX)this.controlStyle.Owner).GridLineColor;
                    }
                    else if (this.controlStyle.Owner is GridEXPrintDocument)
                    {
                        color = ((GridEXPrintDocument)this.controlStyle.Owner).GridEX.GridLineColor;
                    }
                    this.gridLinesPen = new GridLinesPainter(color, this.controlStyle);
                }
                return this.gridLinesPen;
            }
        }

        /// <summary>
        /// Each area style below is fetched from the owner once and kept until Reset or Release.
        /// This one is not used by any painter in this class.
        /// </summary>
        internal DrawingStyle BorderStyle
        {
            get
            {
                if (this.borderStyle == null)
                {
                    this.borderStyle = this.controlStyle.GetStyle(GridStyleArea.ControlBorder);
                }
                return this.borderStyle;
            }
        }

        /// <summary>
        /// Used by ExpandBox, which draws the expand boxes of hierarchical and self-referencing
        /// rows.
        /// </summary>
        internal DrawingStyle TreeGlyphs
        {
            get
            {
                if (this.treeGlyphsStyle == null)
                {
                    this.treeGlyphsStyle = this.controlStyle.GetStyle(GridStyleArea.TreeGliphs);
                }
                return this.treeGlyphsStyle;
            }
        }

        /// <summary>
        /// Shared by GroupHeaderRow, GroupRow and GroupExpandBox.
        /// </summary>
        internal DrawingStyle GroupRows
        {
            get
            {
                if (this.groupRowsStyle == null)
                {
                    this.groupRowsStyle = this.controlStyle.GetStyle(GridStyleArea.GroupRows);
                }
                return this.groupRowsStyle;
            }
        }

        internal DrawingStyle EditControls
        {
            get
            {
                if (this.editControlsStyle == null)
                {
                    this.editControlsStyle = this.controlStyle.GetStyle(GridStyleArea.EditControls);
                }
                return this.editControlsStyle;
            }
        }

        /// <summary>
        /// Used by EmptyHeader, ColumnHeader, RowHeader, GroupByBoxHeaderCell and CheckBoxHeader.
        /// </summary>
        internal DrawingStyle Headers
        {
            get
            {
                if (this.headersStyle == null)
                {
                    this.headersStyle = this.controlStyle.GetStyle(GridStyleArea.Headers);
                }
                return this.headersStyle;
            }
        }

        internal DrawingStyle Cards
        {
            get
            {
                if (this.cardsStyle == null)
                {
                    this.cardsStyle = this.controlStyle.GetStyle(GridStyleArea.Cards);
                }
                return this.cardsStyle;
            }
        }

        internal DrawingStyle CheckBoxes
        {
            get
            {
                if (this.checkBoxesStyle == null)
                {
                    this.checkBoxesStyle = this.controlStyle.GetStyle(GridStyleArea.CheckBoxes);
                }
                return this.checkBoxesStyle;
            }
        }

        internal DrawingStyle GroupByBox
        {
            get
            {
                if (this.groupByBoxStyle == null)
                {
                    this.groupByBoxStyle = this.controlStyle.GetStyle(GridStyleArea.GroupByBox);
                }
                return this.groupByBoxStyle;
            }
        }

        /// <summary>
        /// Also decides the colour of GridLinesPen when themes are on.
        /// </summary>
        internal DrawingStyle GridLines
        {
            get
            {
                if (this.gridLinesStyle == null)
                {
                    this.gridLinesStyle = this.controlStyle.GetStyle(GridStyleArea.Gridlines);
                }
                return this.gridLinesStyle;
            }
        }

        /// <summary>
        /// Unlike Release, this keeps the owner and the array, so every getter rebuilds from the
        /// owner's current styles on its next use.
        /// </summary>
        internal void Reset()
        {
            this.groupByBoxStyle = null;
            this.gridLinesStyle = null;
            this.groupRowsStyle = null;
            this.checkBoxesStyle = null;
            this.headersStyle = null;
            this.editControlsStyle = null;
            this.borderStyle = null;
            this.cardsStyle = null;
            this.treeGlyphsStyle = null;
            this.ClearStylers();
        }

        /// <summary>
        /// Disposes each painter that was built and empties its slot. Empty slots are skipped, so
        /// repeated calls do nothing more.
        /// </summary>
        internal void ClearStylers()
        {
            for (int i = 0; i < this.stylers.Length; i++)
            {
                if (this.stylers[i] != null)
                {
                    this.stylers[i].Dispose();
                    this.stylers[i] = null;
                }
            }
            if (this.gridLinesPen != null)
            {
                this.gridLinesPen.cln();
                this.gridLinesPen = null;
            }
        }

        /// <summary>
        /// Returns null for item types not listed. For cells a check-box column wins over
        /// BoundImage, and both win over MultipleValues.
        /// </summary>
        internal Painter VisualStyler(LayoutItem item)
        {
            switch (item.ItemType)
            {
                case LayoutItemType.Cell:
                case LayoutItemType.CardCell:
                    if (item.Column != null)
                    {
                        if (item.Column.ColumnType == ColumnType.CheckBox)
                        {
                            return this.CheckBox();
                        }
                        if (item.Column.ColumnType == ColumnType.BoundImage)
                        {
                            return this.BoundImage();
                        }
                        if (item.Column.MultipleValues)
                        {
                            return this.Multiline();
                        }
                    }
                    return this.Cell();
                case LayoutItemType.PreviewRow:
                    return this.PreviewRow();
                case LayoutItemType.CellColumnButton:
                case LayoutItemType.CellDropDownButton:
                case LayoutItemType.FilterClearButton:
                case LayoutItemType.FilterRowDropDown:
                case LayoutItemType.FreeButton:
                    return this.Button();
                case LayoutItemType.CellUpButton:
                case LayoutItemType.CellDownButton:
                case LayoutItemType.CellUpDownBackground:
                    return this.UpDown3DBox();
                case LayoutItemType.GroupByBoxBackground:
                    return this.GroupbyBoxBorder3D();
                case LayoutItemType.CardSelector:
                    return this.CheckBox();
                case LayoutItemType.GroupByBoxInfo:
                case LayoutItemType.GroupByBoxTableHeader:
                    return this.GroupByBoxHeader();
                case LayoutItemType.FilterRowCell:
                    if (item.Column != null)
                    {
                        if (item.Column.ColumnType == ColumnType.CheckBox)
                        {
                            // && binds tighter than ||, so the test reads as: edit type CheckBox
                            // with filter type SameAsEditType, or filter type CheckBox, and in
                            // either case a non-null value. A check-box column that fails the test
                            // falls to the plain cell painter, never to Multiline.
                            if ((item.Column.EditType == EditType.CheckBox && item.Column.FilterEditType == FilterEditType.SameAsEditType || item.Column.FilterEditType == FilterEditType.CheckBox) && !JNSCK.IsNull(item.Value))
                            {
                                return this.CheckBox();
                            }
                        }
                        else if (item.Column.MultipleValues)
                        {
                            return this.Multiline();
                        }
                    }
                    return this.Cell();
                case LayoutItemType.GroupHeaderCell:
                    return this.GroupHeaderCell();
                case LayoutItemType.TotalRowCell:
                case LayoutItemType.CardHeader:
                    return this.Cell();
                case LayoutItemType.EmptyCell:
                    // An empty cell in a group footer row is drawn with the group row painter; any
                    // other empty cell uses the plain cell painter.
                    if (item.LayoutRow.GridEXRow != null && item.LayoutRow.GridEXRow.RowType == RowType.GroupFooter)
                    {
                        return this.GroupRow();
                    }
                    return this.Cell();
                case LayoutItemType.CardCaption:
                    return this.CardCaption();
                case LayoutItemType.GroupHeaderRow:
                    return this.GroupHeaderRow();
                case LayoutItemType.GroupTotalCell:
                case LayoutItemType.GroupIndent:
                    return this.GroupRow();
                case LayoutItemType.GroupExpandBox:
                    return this.GroupExpandBox(item);
                case LayoutItemType.NewRowSeparator:
                case LayoutItemType.TotalRowSeparator:
                // These items, including the column-set rows of the field chooser, share the plain
                // header painter in slot 5.
                case LayoutItemType.ColumnSetHeader:
                case LayoutItemType.EmptyHeader:
                case LayoutItemType.TableHeader:
                    return this.EmptyHeader();
                case LayoutItemType.RowHeader:
                    return this.RowHeader();
                case LayoutItemType.ColumnHeader:
                    if (item.Column != null)
                    {
                        // A selector column with a header selector gets the painter that takes
                        // both the header and check-box styles.
                        if (item.Column.ActAsSelector && item.Column.UseHeaderSelector)
                        {
                            return this.CheckBoxHeader();
                        }
                    }
                    return this.ColumnHeader();
                case LayoutItemType.GroupByBoxHeader:
                    return this.GroupByBoxHeaderCell();
                case LayoutItemType.ExpandBox:
                case LayoutItemType.SelfReferencingExpandBox:
                    return this.ExpandBox();
                case LayoutItemType.CardExpandBox:
                    return this.CardExpandBox();
                case LayoutItemType.Connector:
                    return this.Connector();
                case LayoutItemType.RowSelector:
                    return this.RowSelector();
            }
            return null;
        }

        private Painter GroupByBoxHeader()
        {
            // Each getter below builds its painter on the first call and returns the same instance
            // until ClearStylers empties the slot.
            if (this.stylers[1] == null)
                this.stylers[1] = new GroupByBoxInfoPainter(this.controlStyle, this.GroupByBox);
            return this.stylers[1];
        }

        private Painter Cell()
        {
            if (this.stylers[0] == null)
                this.stylers[0] = new Painter(this.controlStyle, this.GridLines);
            return this.stylers[0];
        }

        private Painter GroupHeaderRow()
        {
            if (this.stylers[2] == null)
            {
                // Built with gradientBounds copied from groupRowBounds at creation.
                GroupRowPainter styler = new GroupRowPainter(this.controlStyle, this.GroupRows);
                styler.gradientBounds = this.groupRowBounds;
                this.stylers[2] = styler;
            }
            return this.stylers[2];
        }

        private Painter GroupRow()
        {
            if (this.stylers[3] == null)
            {
                ThemedGroupRowPainter styler = new ThemedGroupRowPainter(this.controlStyle, this.GroupRows);
                styler.a = this.groupRowBounds;
                this.stylers[3] = styler;
            }
            return this.stylers[3];
        }

        private Painter GroupExpandBox(LayoutItem item)
        {
            // Slot 4 holds its own instance, built the same way as slot 3's but separate from it.
            if (this.stylers[4] == null)
            {
                ThemedGroupRowPainter styler = new ThemedGroupRowPainter(this.controlStyle, this.GroupRows);
                styler.a = this.groupRowBounds;
                this.stylers[4] = styler;
            }
            return this.stylers[4];
        }

        private Painter EmptyHeader()
        {
            if (this.stylers[5] == null)
                this.stylers[5] = new HeaderItemPainter(this.controlStyle, this.Headers);
            return this.stylers[5];
        }

        private Painter ColumnHeader()
        {
            if (this.stylers[6] == null)
                this.stylers[6] = new ColumnHeaderItemPainter(this.controlStyle, this.Headers);
            return this.stylers[6];
        }

        private Painter GroupByBoxHeaderCell()
        {
            if (this.stylers[22] == null)
                this.stylers[22] = new SortHeaderPainter(this.controlStyle, this.Headers);
            return this.stylers[22];
        }

        private Painter RowHeader()
        {
            if (this.stylers[7] == null)
                this.stylers[7] = new RowHeaderItemPainter(this.controlStyle, this.Headers);
            return this.stylers[7];
        }

        private Painter Connector()
        {
            // Takes the gridlines style plus the tree background colour and flag as they stand
            // when it is built.
            if (this.stylers[9] == null)
                this.stylers[9] = new ConnectorPainter(this.controlStyle, this.GridLines, this.treeBackColor, this.useTreeBackColor);
            return this.stylers[9];
        }

        private Painter ExpandBox()
        {
            // Uses the tree glyph style with the same tree colour settings as the connector.
            if (this.stylers[8] == null)
                this.stylers[8] = new ExpandBoxPainter(this.controlStyle, this.TreeGlyphs, this.treeBackColor, this.useTreeBackColor);
            return this.stylers[8];
        }

        private Painter RowSelector()
        {
            if (this.stylers[21] == null)
                this.stylers[21] = new RowCheckCellPainter(this.controlStyle, this.CheckBoxes);
            return this.stylers[21];
        }

        private Painter CheckBox()
        {
            // Shared by check-box cells, card selectors and check-box filter cells. The alignment
            // is fixed when the painter is built.
            if (this.stylers[10] == null)
            {
                CheckCellsPainter styler = new CheckCellsPainter(this.controlStyle, this.CheckBoxes);
                styler.TextAlignment = this.checkBoxAlignment;
                this.stylers[10] = styler;
            }
            return this.stylers[10];
        }

        private Painter CheckBoxHeader()
        {
            if (this.stylers[11] == null)
                this.stylers[11] = new CheckBoxHeaderPainter(this.controlStyle, this.Headers, this.CheckBoxes);
            return this.stylers[11];
        }

        private Painter CardExpandBox()
        {
            if (this.stylers[12] == null)
                this.stylers[12] = new ExpandCollapseSignPainter(this.controlStyle, this.Cards);
            return this.stylers[12];
        }

        private Painter CardCaption()
        {
            // Card captions use the cards style.
            if (this.stylers[13] == null)
                this.stylers[13] = new JNSAC(this.controlStyle, this.Cards);
            return this.stylers[13];
        }

        /// <summary>
        /// Internal rather than private, so it can be reached without a LayoutItem. The owner style
        /// is used when no button style has been set.
        /// </summary>
        internal Painter Button()
        {
            if (this.stylers[14] == null)
            {
                JNSAV styler = new JNSAV(this.controlStyle, this.EditControls);
                if (this.buttonControlStyle != null)
                {
                    styler.aje = this.buttonControlStyle;
                }
                else
                {
                    styler.aje = this.controlStyle;
                }
                this.stylers[14] = styler;
            }
            return this.stylers[14];
        }

        private Painter BoundImage()
        {
            // BoundImage cells use the gridlines style, like plain cells.
            if (this.stylers[18] == null)
                this.stylers[18] = new ImageCellPainter(this.controlStyle, this.GridLines);
            return this.stylers[18];
        }

        private Painter GroupHeaderCell()
        {
            if (this.stylers[20] == null)
                this.stylers[20] = new GroupHeaderCellPainter(this.controlStyle, this.GridLines);
            return this.stylers[20];
        }

        private Painter Multiline()
        {
            if (this.stylers[19] == null)
                this.stylers[19] = new ListCellPainter(this.controlStyle, this.GridLines);
            return this.stylers[19];
        }

        private Painter UpDown3DBox()
        {
            if (this.stylers[17] == null)
            {
                // Falls back to the owner style in the same way as Button when buttonControlStyle
                // is null.
                UpDownBoxPainter styler = new UpDownBoxPainter(this.controlStyle, this.EditControls);
                if (this.buttonControlStyle != null)
                {
                    styler._UpDownPainter = this.buttonControlStyle;
                }
                else
                {
                    styler._UpDownPainter = this.controlStyle;
                }
                this.stylers[17] = styler;
            }
            return this.stylers[17];
        }

        private Painter GroupbyBoxBorder3D()
        {
            if (this.stylers[15] == null)
                this.stylers[15] = new GroupByBoxBorderPainter(this.controlStyle, this.GroupByBox);
            return this.stylers[15];
        }

        private Painter PreviewRow()
        {
            // Preview rows use the gridlines style.
            if (this.stylers[16] == null)
                this.stylers[16] = new WrappedTextCellPainter(this.controlStyle, this.GridLines);
            return this.stylers[16];
        }
    }
}
