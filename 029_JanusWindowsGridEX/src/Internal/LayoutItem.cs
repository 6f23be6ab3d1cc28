/*
 * Describes one rectangle in a grid row's layout, such as a cell, header, separator or button, and
 * answers the questions painting and hit testing ask about it. The constructor stores the item's
 * kind, owning row, column and bounds and gives header types their default header borders.
 * CreateButtons then builds the child items once, carving their space from the right of the bounds
 * and widening LeftMargin for selectors and indent. The border properties read the table's
 * grid-line setting, and GetTextRect subtracts borders, margins and child widths to find the area
 * left for text. Value, Text and the image lookups read their data through LayoutRow.GridEXRow and
 * Column, and Release drops those references.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;

namespace Janus.Windows.GridEX.Internal
{
/// <summary>
/// Most state sits in internal fields that layout code sets directly. Only the button style, bound
/// row, custom size and the child-creation flag go through members of this class.
/// </summary>
internal class LayoutItem
    {
        internal object Tag;
        /// <summary>
        /// Style set through ButtonStyle. The getter returns it for every item except a
        /// CellColumnButton that has a column, which reports the column's style instead.
        /// </summary>
        private ButtonStyle itemButtonStyle;
        /// <summary>
        /// Built by CreateButtons and left null when the item gets no children. The array is filled
        /// from its last slot down, so index 0 holds the last child created, which is the row
        /// selector when there is one.
        /// </summary>
        internal LayoutItem[] ChildItems;
        /// <summary>
        /// Set on the first CreateButtons call, so the children are built at most once per item.
        /// </summary>
        private bool childItemsCreated;
        /// <summary>
        /// Set only on a ButtonCell button and points at the cell that created it. GetImageKey,
        /// GetImageIndex, GetImage and GetOwnImage then answer from that cell. Text also answers
        /// from the cell unless the column has button text of its own.
        /// </summary>
        internal LayoutItem ButtonOwner;
        /// <summary>
        /// Set together with customSize by the CustomSize setter, so a default Size never counts as
        /// custom until one is assigned.
        /// </summary>
        private bool hasCustomSize;
        private Size customSize;
        /// <summary>
        /// Hot and pressed states of the item's check box, passed to the themed drawing in
        /// DrawCheckBox.
        /// </summary>
        internal bool CheckBoxHot;
        internal bool CheckBoxPressed;
        internal int ItemIndex;
        /// <summary>
        /// Read by Text for a GroupByBoxHeader caption, by IsRightToLeft for a GroupHeaderRow and
        /// by CanSelect for a GroupIndent.
        /// </summary>
        internal GridEXGroup Group;
        /// <summary>
        /// Copied into the selector, the expand box and each child made by CreateButton, so it must
        /// be set before CreateButtons runs. The up and down halves are built directly and keep the
        /// default true.
        /// </summary>
        internal bool Enabled = true;
        /// <summary>
        /// Flags set by the layout. Card items read them for every side. Group indents, group
        /// totals, expand boxes, empty cells and space rows use them as a gate before the grid-line
        /// checks.
        /// </summary>
        internal BorderFlags Borders;
        /// <summary>
        /// Default header borders chosen by the constructor for header-like item types.
        /// </summary>
        internal BorderFlags HeaderBorders;
        /// <summary>
        /// Null for Empty items and after Release. GetBounds and Table fall back to other sources
        /// when it is null.
        /// </summary>
        internal ILayoutRow LayoutRow;
        /// <summary>
        /// Null for the row selectors and expand boxes the CreateButtons helpers make.
        /// CreateButtons assigns the column to the expand box afterwards.
        /// </summary>
        internal GridEXColumn Column;
        internal bool Visible = true;
        /// <summary>
        /// GetBounds passes this through LayoutRow.GetItemRect to get the rectangle used for border
        /// tests. HasTopBorder compares its Y with 0.
        /// </summary>
        internal System.Drawing.Rectangle Bounds;
        /// <summary>
        /// Insets inside Bounds that GetTextRect subtracts. CreateButtons adds 16 for a row
        /// selector and the indent for a self-referencing expand column. A Connector gets
        /// RightMargin -1, which turns off its right border.
        /// </summary>
        internal int LeftMargin;
        internal int TopMargin;
        internal int RightMargin;
        internal int BottomMargin;
        internal bool Selected;
        internal bool Focused;
        /// <summary>
        /// Returned by OwnImage only for CardCaption items.
        /// </summary>
        internal Image CaptionImage;
        internal LayoutItemType ItemType;
        private JanusRow boundRow;
        internal bool Selectable = true;
        /// <summary>
        /// Supplies the caption, string format and header image of a ColumnSetHeader item.
        /// </summary>
        internal GridEXColumnSet ColumnSet;
        internal bool Resizable = true;
        /// <summary>
        /// When false, Cell, PreviewRow, TotalRowCell, GroupHeaderRow and FilterRowCell items
        /// report no bottom border, whatever the grid lines are.
        /// </summary>
        internal bool DrawBottomBorder = true;
        // Hot and pressed states of a button or header item (the check box has its own).
        internal bool Hot;
        internal bool Pressed;
        // False for items fixed at the left (frozen columns, row headers): they do not move with the horizontal scroll.
        internal bool Scrollable = true;
        // The row within its column set that a header, total or cell item stands in, the column set or page
        // the table's layout puts it in, and whether a row header belongs to the first row of the layout.
        internal int RowIndex;
        internal int ColumnPage;
        internal bool Far;

        internal bool Disabled
        {
            get { return !this.Enabled; }
        }

        /// <summary>
        /// Builds an item with empty bounds, as Empty does. GetBounds then returns that empty
        /// Bounds as it is instead of mapping it through the row.
        /// </summary>
        internal LayoutItem(LayoutItemType type, ILayoutRow owner, GridEXColumn column) : this(type, owner, column, Rectangle.Empty)
        {
        }

        /// <summary>
        /// Column, row and bounds are stored as given, without checks. Header, separator and
        /// table-header types get their default HeaderBorders here, and every other type leaves
        /// them None. A Connector gets RightMargin -1, which HasRightBorder reads as no right
        /// border.
        /// </summary>
        internal LayoutItem(LayoutItemType type, ILayoutRow owner, GridEXColumn column, Rectangle rect)
        {
            this.Column = column;
            this.LayoutRow = owner;
            this.Bounds = rect;
            this.ItemType = type;
            switch (type)
            {
                case LayoutItemType.ColumnHeader:
                case LayoutItemType.EmptyHeader:
                case LayoutItemType.ColumnSetHeader:
                    this.HeaderBorders = BorderFlags.Bottom | BorderFlags.ConnectorRight;
                    break;

                case LayoutItemType.RowHeader:
                    this.HeaderBorders = BorderFlags.Right | BorderFlags.Bottom;
                    break;

                case LayoutItemType.NewRowSeparator:
                case LayoutItemType.TotalRowSeparator:
                    this.HeaderBorders = BorderFlags.Right | BorderFlags.Bottom | BorderFlags.ConnectorTop;
                    break;

                case LayoutItemType.TableHeader:
                    this.HeaderBorders = BorderFlags.Right | BorderFlags.Bottom;
                    break;

                case LayoutItemType.Connector:
                    this.RightMargin = -1;
                    break;
            }
        }

        /// <summary>
        /// A CellColumnButton with a column reads the column's style on every call, so it always
        /// matches the column's current setting. The setter only affects the other items.
        /// </summary>
        internal ButtonStyle ButtonStyle
        {
            get
            {
                if ((this.Column != null) && (this.ItemType == LayoutItemType.CellColumnButton))
                {
                    return this.Column.ButtonStyle;
                }
                return this.itemButtonStyle;
            }
            set
            {
                this.itemButtonStyle = value;
            }
        }

        /// <summary>
        /// Returns the first CellDropDownButton child. It gives null when ChildItems is null or
        /// holds none of that type. CreateButtons makes at most one per item.
        /// </summary>
        internal LayoutItem GetDropDownButton()
        {
            LayoutItem dropDownButton = null;
            if (this.ChildItems != null)
            {
                foreach (LayoutItem childItem in this.ChildItems)
                {
                    if (childItem.ItemType == LayoutItemType.CellDropDownButton)
                    {
                        dropDownButton = childItem;
                        break;
                    }
                }
            }
            return dropDownButton;
        }

        /// <summary>
        /// Maps a filter operator to the caption of the filter row's operator button; Text uses it
        /// for FilterRowDropDown items. Most operators return a fixed string. Only IsEmpty and
        /// NotIsEmpty read texts from gridEX.BuiltInTexts, so gridEX is dereferenced only for those
        /// two. An operator without a case returns "?".
        /// </summary>
        internal static string GetConditionOperatorText(GridEX gridEX, ConditionOperator conditionOperator)
        {
            switch (conditionOperator)
            {
                case ConditionOperator.BeginsWith:
                    return @"Å";

                case ConditionOperator.Contains:
                    return @"ÅÄ";

                case ConditionOperator.EndsWith:
                    return @"ÄÅ";

                case ConditionOperator.Equal:
                    return @"Æ";

                case ConditionOperator.GreaterThan:
                    return @"Ç";

                case ConditionOperator.GreaterThanOrEqualTo:
                    return @"ÆÇ";

                case ConditionOperator.IsEmpty:
                    return gridEX.BuiltInTexts[GridEXBuiltInText.FilterRowConditionIsEmpty];

                case ConditionOperator.LessThan:
                    return @"È";

                case ConditionOperator.LessThanOrEqualTo:
                    return @"ÆÈ";

                case ConditionOperator.NotContains:
                    return @"ÇÄÅÄÆ";

                case ConditionOperator.NotEqual:
                    return @"ÈÇ";

                case ConditionOperator.NotIsEmpty:
                    return gridEX.BuiltInTexts[GridEXBuiltInText.FilterRowConditionNotIsEmpty];
            }
            return "?";
        }

        /// <summary>
        /// Picks the resource image shown on a filter row's ConditionOperatorDropDown button and
        /// passes it, with Magenta, to JNSCK.FillImageBackground. NotContains, IsEmpty and
        /// NotIsEmpty share one image. An operator without a case gives null.
        /// </summary>
        internal static Image GetConditionOperatorImage(ConditionOperator conditionOperator)
        {
            Image image = null;
            switch (conditionOperator)
            {
                case ConditionOperator.BeginsWith:
                    // These two cases return at once while the rest assign and break; either way
                    // the result is the same.
                    return image = JNSCK.FillImageBackground(GridImageResources.Image34, Color.Magenta);

                case ConditionOperator.Contains:
                    return image = JNSCK.FillImageBackground(GridImageResources.Image36, Color.Magenta);

                case ConditionOperator.EndsWith:
                    image = JNSCK.FillImageBackground(GridImageResources.Image37, Color.Magenta);
                    break;

                case ConditionOperator.Equal:
                    image = JNSCK.FillImageBackground(GridImageResources.Image38, Color.Magenta);
                    break;

                case ConditionOperator.GreaterThan:
                    image = JNSCK.FillImageBackground(GridImageResources.Image39, Color.Magenta);
                    break;

                case ConditionOperator.GreaterThanOrEqualTo:
                    image = JNSCK.FillImageBackground(GridImageResources.Image40, Color.Magenta);
                    break;

                case ConditionOperator.LessThan:
                    image = JNSCK.FillImageBackground(GridImageResources.Image41, Color.Magenta);
                    break;

                case ConditionOperator.LessThanOrEqualTo:
                    image = JNSCK.FillImageBackground(GridImageResources.Image42, Color.Magenta);
                    break;

                case ConditionOperator.NotEqual:
                    image = JNSCK.FillImageBackground(GridImageResources.Image43, Color.Magenta);
                    break;

                case ConditionOperator.NotContains:
                case ConditionOperator.IsEmpty:
                case ConditionOperator.NotIsEmpty:
                    image = JNSCK.FillImageBackground(GridImageResources.Image44, Color.Magenta);
                    break;
            }
            return image;
        }

        /// <summary>
        /// Decides from the item type and column which children are needed, sizes ChildItems and
        /// creates the children. A ColumnHeader can get a header selector. A Cell, CardCell or
        /// FilterRowCell can get an indent with an expand box, a row selector, a column or filter
        /// button, a drop-down arrow and up/down buttons. Buttons are created from the right edge
        /// leftward, each CreateButton call shrinking the working rectangle so the next child lands
        /// to its left. Any other item type gets no children.
        /// </summary>
        internal void CreateButtons(DrawingStyle painter, bool recalculate, Graphics graphics, Font font, bool rightToLeft)
        {
            if (!this.childItemsCreated)
            {
                // Set before any work, so a second call returns at once even if this one fails
                // partway.
                this.childItemsCreated = true;
                // Defaults for items that are neither cells nor filter cells. With every flag
                // false, count stays 0 and no array is built. The ColumnHeader selector is the
                // exception and is built in its own branch.
                ButtonStyle buttonStyle = ButtonStyle.Ellipsis;
                Image image = null;
                string text = "";
                bool hasButton = false;
                bool hasDropDown = false;
                bool hasUpDown = false;
                bool hasRowSelector = false;
                bool hasExpandBox = false;
                int indent = 0;
                if (this.ItemType == LayoutItemType.ColumnHeader)
                {
                    // A header of a column that shows a row selector and uses a header selector
                    // gets one child, a check-box selector placed inside the current left margin.
                    // LeftMargin then grows by 16 so the text starts past it: 15 pixels of
                    // selector plus the 1-pixel offset CreateRowSelector adds.
                    if (this.Column.ShowRowSelector && this.Column.UseHeaderSelector)
                    {
                        this.ChildItems = new LayoutItem[1];
                        var selectorBounds = Bounds;
                        selectorBounds.X=selectorBounds.X+this.LeftMargin;
                        this.ChildItems[0] = this.CreateRowSelector(ref selectorBounds);
                        this.LeftMargin += 0x10;
                    }
                }
                else if ((this.ItemType == LayoutItemType.Cell) || (this.ItemType == LayoutItemType.CardCell))
                {
                    // Only the table's self-referencing expand column is indented, by (level + 1)
                    // times the group indent width. A row at level 1 with an indent width of 16
                    // gets 2 × 16 = 32 extra pixels of LeftMargin. This path needs a Column and a
                    // LayoutRow with a GridEXRow, since both are read directly.
                    if (this.Column == this.Column.Table.SelfReferencingExpandColumn)
                    {
                        indent = Janus.Windows.GridEX.Data.JanusRowHelper.GetSelfReferencingLevel(this.LayoutRow.GridEXRow.GetJanusRow()) + 1;
                        indent *= this.Column.Table.GetGroupIndentWidth();
                        this.LeftMargin += indent;
                        // The expand box is created only when the row has visible self-referencing
                        // children.
                        hasExpandBox = Janus.Windows.GridEX.Data.JanusRowHelper.HasVisibleSelfReferencingChildren(this.LayoutRow.GridEXRow.GetJanusRow());
                    }
                    // The selector is left out only when the row's Janus row is a JNSO. It is
                    // added when LayoutRow or its GridEXRow is null as well, and 16 pixels are
                    // reserved at the left for it.
                    if (this.Column.ShowRowSelector)
                    {
                        bool isNewRow = false;
                        if (this.LayoutRow != null)
                        {
                            GridEXRow row = this.LayoutRow.GridEXRow;
                            if (row != null)
                            {
                                isNewRow = row.GetJanusRow() is Janus.Windows.GridEX.Data.JNSO;
                            }
                        }
                        if (!isNewRow)
                        {
                            this.LeftMargin += 0x10;
                            hasRowSelector = true;
                        }
                    }
                    // A cell gets a column button for any style except NoButton, taking the image,
                    // text and style from the column.
                    hasButton = this.Column.ButtonStyle != ButtonStyle.NoButton;
                    image = this.Column.ButtonImage;
                    text = this.Column.ButtonText;
                    buttonStyle = this.Column.ButtonStyle;
                    // Combo, drop-down and calendar edit types add a drop-down arrow. The up/down
                    // edit types add the three-part up/down control.
                    switch (this.Column.EditType)
                    {
                        case EditType.MultiColumnCombo:
                        case EditType.MultiColumnDropDown:
                        case EditType.Combo:
                        case EditType.DropDownList:
                        case EditType.CalendarCombo:
                        case EditType.CalendarDropDown:
                            hasDropDown = true;
                            break;

                        case EditType.IntegerUpDown:
                        case EditType.ValueListUpDown:
                        case EditType.IntegerUpDownCombo:
                        case EditType.ValueListUpDownCombo:
                            hasUpDown = true;
                            break;
                    }
                    // A ButtonCell button spans the cell, so it suppresses the drop-down and
                    // up/down parts even when the edit type asks for them.
                    if (this.Column.ButtonStyle == ButtonStyle.ButtonCell)
                    {
                        hasDropDown = false;
                        hasUpDown = false;
                    }
                }
                else if (this.ItemType == LayoutItemType.FilterRowCell)
                {
                    // Filter cells resolve their own edit type. SameAsEditType borrows the
                    // column's edit type and the other listed values map to the matching EditType.
                    // Any other filter type leaves NoEdit, which adds no arrows.
                    FilterEditType filterEditType = this.Column.FilterEditType;
                    EditType editType = EditType.NoEdit;
                    switch (filterEditType)
                    {
                        case FilterEditType.SameAsEditType:
                            editType = this.Column.EditType;
                            break;

                        case FilterEditType.TextBox:
                            editType = EditType.TextBox;
                            break;

                        case FilterEditType.Combo:
                            editType = EditType.Combo;
                            break;

                        case FilterEditType.DropDownList:
                            editType = EditType.DropDownList;
                            break;

                        case FilterEditType.CalendarCombo:
                            editType = EditType.CalendarCombo;
                            break;

                        case FilterEditType.CalendarDropDown:
                            editType = EditType.CalendarDropDown;
                            break;

                        case FilterEditType.CheckBox:
                            editType = EditType.CheckBox;
                            break;
                    }
                    // The filter button is either a clear button with a fixed image or the
                    // operator picker showing the image for the column's current
                    // FilterRowComparison. Both use ButtonStyle.Image, so CreateButton sizes them
                    // to the image width plus 4. Any other style leaves hasButton false.
                    switch (this.Column.GetFilterRowButtonStyle())
                    {
                        case FilterRowButtonStyle.None:
                            hasButton = false;
                            break;

                        case FilterRowButtonStyle.ClearButton:
                            hasButton = true;
                            buttonStyle = ButtonStyle.Image;
                            image = JNSCK.FillImageBackground(GridImageResources.Image29, Color.Magenta);
                            break;

                        case FilterRowButtonStyle.ConditionOperatorDropDown:
                            hasButton = true;
                            buttonStyle = ButtonStyle.Image;
                            image = GetConditionOperatorImage(this.Column.FilterRowComparison);
                            break;
                    }
                    // A selector column's filter cell gets neither a button nor arrows.
                    if (this.Column.ActAsSelector)
                    {
                        hasButton = false;
                        editType = EditType.NoEdit;
                    }
                    switch (editType)
                    {
                        case EditType.MultiColumnCombo:
                        case EditType.MultiColumnDropDown:
                        case EditType.Combo:
                        case EditType.DropDownList:
                        case EditType.CalendarCombo:
                        case EditType.CalendarDropDown:
                            hasDropDown = true;
                            break;

                        case EditType.IntegerUpDown:
                        case EditType.ValueListUpDown:
                        case EditType.IntegerUpDownCombo:
                        case EditType.ValueListUpDownCombo:
                            hasUpDown = true;
                            break;
                    }
                }
                // Counts the slots: one each for the button, drop-down, expand box and row
                // selector, and three for up/down (a background plus up and down halves). A
                // DropDownList cell with an ellipsis button and a row selector needs 1 + 1 + 1 =
                // 3.
                int count = 0;
                if (hasButton)
                {
                    count++;
                }
                if (hasDropDown)
                {
                    count++;
                }
                if (hasUpDown)
                {
                    count += 3;
                }
                if (hasExpandBox)
                {
                    count++;
                }
                if (hasRowSelector)
                {
                    count++;
                }
                if (count != 0)
                {
                    this.ChildItems = new LayoutItem[count];
                    // count becomes the last index. Each child is stored at count, which is then
                    // decremented, so the slots fill from the end toward 0.
                    count--;
                    // The working rectangle is the cell bounds with the indent taken off the left,
                    // and 1 more pixel off the right when a right grid line is drawn.
                    var buttonBounds = Bounds;
                    buttonBounds.X=buttonBounds.X+indent;
                    buttonBounds.Width=buttonBounds.Width-indent;
                    if (this.HasRightBorder)
                    {
                        buttonBounds.Width=buttonBounds.Width-1;
                    }
                    if (hasButton)
                    {
                        // The button is made first, so it sits at the far right of the cell.
                        LayoutItem button = this.CreateButton(ref buttonBounds, painter, buttonStyle, image, text, font, graphics, rightToLeft);
                        // One child serves three roles: FilterClearButton or FilterRowDropDown in
                        // filter cells, and CellColumnButton in data cells.
                        if (this.ItemType == LayoutItemType.FilterRowCell)
                        {
                            if (this.Column.GetFilterRowButtonStyle() == FilterRowButtonStyle.ClearButton)
                            {
                                button.ItemType = LayoutItemType.FilterClearButton;
                            }
                            else
                            {
                                button.ItemType = LayoutItemType.FilterRowDropDown;
                                // For IsEmpty and NotIsEmpty the operator button takes the whole
                                // cell bounds. The working width drops to 0, so any later
                                // CreateButton child gets zero width.
                                if ((this.Column.FilterRowComparison == ConditionOperator.IsEmpty) || (this.Column.FilterRowComparison == ConditionOperator.NotIsEmpty))
                                {
                                    button.Bounds = this.Bounds;
                                    buttonBounds.Width=0;
                                }
                            }
                        }
                        else
                        {
                            button.ItemType = LayoutItemType.CellColumnButton;
                        }
                        this.ChildItems[count] = button;
                        count--;
                    }
                    if (hasDropDown)
                    {
                        // The drop-down arrow comes next, to the left of any button, with no image
                        // or text. Its width is 13 under themes or the system vertical scroll-bar
                        // width otherwise, capped at the room left.
                        LayoutItem button = this.CreateButton(ref buttonBounds, painter, ButtonStyle.DownArrow, null, "", font, graphics, rightToLeft);
                        button.ItemType = LayoutItemType.CellDropDownButton;
                        this.ChildItems[count] = button;
                        count--;
                    }
                    if (hasUpDown)
                    {
                        // The background gets the plain button width and is then split. The up
                        // half is the top half rounded down and the down half covers the rest, so
                        // a 17-pixel background gives an 8-pixel up button and a 9-pixel down
                        // button.
                        LayoutItem background = this.CreateButton(ref buttonBounds, painter, ButtonStyle.Ellipsis, null, "", font, graphics, rightToLeft);
                        background.ItemType = LayoutItemType.CellUpDownBackground;
                        this.ChildItems[count] = background;
                        count--;
                        var halfBounds = background.Bounds;
                        halfBounds.Height=background.Bounds.Height/2;
                        LayoutItem button = new LayoutItem(LayoutItemType.CellUpButton, this.LayoutRow, this.Column, halfBounds);
                        this.ChildItems[count] = button;
                        count--;
                        halfBounds = Rectangle.FromLTRB(background.Bounds.X, halfBounds.Bottom, background.Bounds.Right, background.Bounds.Bottom);
                        button = new LayoutItem(LayoutItemType.CellDownButton, this.LayoutRow, this.Column, halfBounds);
                        this.ChildItems[count] = button;
                        count--;
                    }
                    if (hasExpandBox)
                    {
                        // The column is set here because CreateExpandBox builds the box with none.
                        // The box lies in the indent, to the left of the working rectangle's X.
                        LayoutItem button = this.CreateExpandBox(ref buttonBounds);
                        button.Column = this.Column;
                        this.ChildItems[count] = button;
                        count--;
                    }
                    if (hasRowSelector)
                    {
                        // Made last, so it lands in slot 0. It is placed from the working
                        // rectangle's X, which is already past the indent.
                        LayoutItem button = this.CreateRowSelector(ref buttonBounds);
                        this.ChildItems[count] = button;
                        count--;
                    }
                }
            }
        }

        /// <summary>
        /// Makes a 15-pixel-wide selector 1 pixel in from the given left edge, with the given top
        /// and height and no column. Unlike CreateButton, it leaves the by-ref bounds unchanged.
        /// </summary>
        private LayoutItem CreateRowSelector(ref System.Drawing.Rectangle bounds)
        {
            var selectorBounds = bounds;
            selectorBounds.X=selectorBounds.X+1;
            selectorBounds.Width=15;
            var selector = new LayoutItem(LayoutItemType.RowSelector, this.LayoutRow, null, selectorBounds);
            selector.Enabled = this.Enabled;
            return selector;
        }

        /// <summary>
        /// Places a box one group indent wide that ends at the given X, the right end of the
        /// indent. A cell at X 100 with a 32-pixel indent gives a working X of 132, and with an
        /// indent width of 16 the box spans 116 to 132.
        /// </summary>
        private LayoutItem CreateExpandBox(ref System.Drawing.Rectangle bounds)
        {
            var expandBounds = bounds;
            expandBounds.X=expandBounds.X-this.Column.Table.GetGroupIndentWidth();
            expandBounds.Width=this.Column.Table.GetGroupIndentWidth();
            var expandBox = new LayoutItem(LayoutItemType.SelfReferencingExpandBox, this.LayoutRow, null, expandBounds);
            expandBox.Enabled = this.Enabled;
            return expandBox;
        }

        /// <summary>
        /// Chooses a width, caps it at the width still free and places the button flush right,
        /// inset 1 pixel at the right, top and bottom. It then takes that width off bounds so the
        /// next button sits directly to its left. For a 100-pixel rect at X 0 and a 17-pixel
        /// button, the button spans 82 to 99 and bounds shrinks to 83, so the next button ends at
        /// 82.
        /// </summary>
        private LayoutItem CreateButton(ref Rectangle bounds, DrawingStyle painter, ButtonStyle buttonStyle, Image image, string text, Font font, Graphics graphics, bool rightToLeft)
        {
            int width = SystemInformation.VerticalScrollBarWidth;
            if (buttonStyle == ButtonStyle.ButtonCell)
            {
                // ButtonCell spans the whole width except 1 pixel on each side.
                width = bounds.Width - 2;
            }
            else if ((buttonStyle == ButtonStyle.Image) && (image != null))
            {
                width = image.Width + 4;
            }
            else if (((buttonStyle == ButtonStyle.TextButton) && (text.Length > 0)) && ((graphics != null) && (font != null)))
            {
                // Text buttons are measured text plus 6. The TextFormat is disposed as soon as the
                // width is known.
                var stringAlignment = new TextFormat(rightToLeft);
                stringAlignment.Alignment = StringAlignment.Center;
                stringAlignment.LineAlignment = StringAlignment.Center;
                width = (int) stringAlignment.MeasureString(graphics, text, font, 0).Width;
                stringAlignment.Dispose();
                width += 6;
            }
            else if (painter.UseThemes)
            {
                width = 13;
            }
            int x = bounds.Width;
            // A narrow cell caps the button at the room left, so a non-negative bounds.Width can
            // reach 0 but not go below it.
            if (width > x)
            {
                width = x;
            }
            Rectangle buttonBounds = new Rectangle(bounds.Right - width - 1, bounds.Y + 1, width, bounds.Height - 2);
            // One pixel shorter when the owner draws a bottom grid line, which keeps the button
            // above that line.
            if (this.HasBottomBorder)
            {
                buttonBounds.Height--;
            }
            bounds.Width -= width;
            var buttonItem = new LayoutItem(LayoutItemType.CellColumnButton, this.LayoutRow, this.Column, buttonBounds);
            buttonItem.Enabled = this.Enabled;
            // Only a ButtonCell button gets an owner, so only its text and images come from the
            // cell.
            if (buttonStyle == ButtonStyle.ButtonCell)
            {
                buttonItem.ButtonOwner = this;
            }
            return buttonItem;
        }

        internal bool HasCustomSize
        {
            get
            {
                return this.hasCustomSize;
            }
        }

        /// <summary>
        /// Assigning any size, even Size.Empty, marks the item as custom-sized, and nothing in this
        /// class clears the flag.
        /// </summary>
        internal Size CustomSize
        {
            get
            {
                return this.customSize;
            }
            set
            {
                this.customSize = value;
                this.hasCustomSize = true;
            }
        }

        /// <summary>
        /// Returns a new EmptyItem on each call, with no row, column or bounds, so one caller's
        /// changes never reach another.
        /// </summary>
        internal static LayoutItem Empty
        {
            get
            {
                return new LayoutItem(LayoutItemType.EmptyItem, null, null);
            }
        }

        /// <summary>
        /// Narrower than IsHeader: row headers, separators, empty headers and table headers are
        /// excluded.
        /// </summary>
        internal bool IsColumnHeader
        {
            get
            {
                switch (this.ItemType)
                {
                    case LayoutItemType.ColumnHeader:
                    case LayoutItemType.GroupByBoxHeader:
                    case LayoutItemType.ColumnSetHeader:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reads Value and compares it first with the column's true value, then with its null
        /// value; a match with neither draws unchecked. Without stretching, a 13 × 13 box sits 1
        /// pixel from the left and is centred vertically. In a 20-pixel-high rect at top 40, its
        /// top is 40 + (20 − 13) / 2 = 43. Needs a Column, and returns the result of
        /// JNSAC.DrawThemedCheckBox.
        /// </summary>
        internal bool DrawCheckBox(Graphics graphics, Rectangle rect, bool stretchToBounds)
        {
            bool isChecked = false;
            bool isIndeterminate = false;
            if (Janus.Windows.GridEX.EditControls.CellCheckBox.AreEqual(this.Column.CheckBoxTrueValue, this.Value))
            {
                isChecked = true;
            }
            else if (Janus.Windows.GridEX.EditControls.CellCheckBox.AreEqual(this.Column.CheckBoxNullValue, this.Value))
            {
                isIndeterminate = true;
            }
            if (!stretchToBounds)
            {
                int width = 13;
                int height = 13;
                rect = new Rectangle(rect.Left + 1, rect.Top + ((rect.Height - height) / 2), width, height);
            }
            return JNSAC.DrawThemedCheckBox(graphics, rect, this.CheckBoxHot, this.CheckBoxPressed, isIndeterminate, isChecked);
        }

        /// <summary>
        /// Buttons and card expand boxes always track. Headers and group expand boxes track only
        /// with themed or Office-style headers, and selectors only with themed check boxes. Cells
        /// track only under themed or Office-style headers and only for CheckBox or Link columns.
        /// Every other type never tracks.
        /// </summary>
        internal bool IsHotTrackable(VisualStylerCache hotTracking)
        {
            if (this.IsButton)
            {
                return true;
            }
            switch (this.ItemType)
            {
                case LayoutItemType.GroupExpandBox:
                case LayoutItemType.ColumnHeader:
                case LayoutItemType.GroupByBoxHeader:
                case LayoutItemType.ColumnSetHeader:
                    return hotTracking.Headers.IsThemed || hotTracking.Headers.IsOfficeStyle;

                case LayoutItemType.CardSelector:
                case LayoutItemType.RowSelector:
                    return hotTracking.CheckBoxes.IsThemed;

                case LayoutItemType.CardExpandBox:
                    return true;

                case LayoutItemType.CardCell:
                case LayoutItemType.Cell:
                    if (!hotTracking.Headers.IsThemed && !hotTracking.Headers.IsOfficeStyle)
                    {
                        return false;
                    }
                    if (this.Column != null)
                    {
                        if (!((this.Column.ColumnType != ColumnType.CheckBox) && (this.Column.ColumnType != ColumnType.Link)))
                        {
                            return true;
                        }
                    }
                    return false;
            }
            return false;
        }

        /// <summary>
        /// When set, a column-header selector reads its check state from this row's table row. When
        /// it is null, the state comes from the root row.
        /// </summary>
        public JanusRow BoundRow
        {
            get
            {
                return this.boundRow;
            }
            set
            {
                if (this.boundRow != value)
                {
                    this.boundRow = value;
                }
            }
        }

        /// <summary>
        /// Copies all four margins from the column and overwrites any indent or selector space
        /// CreateButtons added, so it has to run before CreateButtons.
        /// </summary>
        internal void SetMargins(GridEXColumn gridEXColumn)
        {
            this.LeftMargin = gridEXColumn.LeftMargin;
            this.TopMargin = gridEXColumn.TopMargin;
            this.RightMargin = gridEXColumn.RightMargin;
            this.BottomMargin = gridEXColumn.BottomMargin;
        }

        /// <summary>
        /// The edit controls inside a cell. Unlike IsButton, this leaves out the column button and
        /// the up/down background.
        /// </summary>
        internal bool IsEditButton
        {
            get
            {
                switch (this.ItemType)
                {
                    case LayoutItemType.CellDropDownButton:
                    case LayoutItemType.CellUpButton:
                    case LayoutItemType.CellDownButton:
                    case LayoutItemType.FilterClearButton:
                    case LayoutItemType.FilterRowDropDown:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Every child type made by CreateButton or the up/down split; the expand box and row
        /// selector are not included. IsHotTrackable treats all of these as hot-trackable.
        /// </summary>
        internal bool IsButton
        {
            get
            {
                switch (this.ItemType)
                {
                    case LayoutItemType.CellColumnButton:
                    case LayoutItemType.CellDropDownButton:
                    case LayoutItemType.CellUpButton:
                    case LayoutItemType.CellDownButton:
                    case LayoutItemType.CellUpDownBackground:
                    case LayoutItemType.FilterClearButton:
                    case LayoutItemType.FilterRowDropDown:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Data cells, group-by-box headers and column headers use the column's own format and fall
        /// through to the default when there is no column. A card header needs a Column and uses
        /// its header format. Column-set headers use the set's header format. Group-by-box table
        /// headers get a single-line format, near-aligned and centred vertically. Preview rows get
        /// a wrapping format aligned to the top.
        /// </summary>
        internal TextFormat GetStringFormat(GridEXFormatStyle formatStyle, bool rightToLeft)
        {
            TextFormat stringFormat;
            switch (this.ItemType)
            {
                case LayoutItemType.Cell:
                case LayoutItemType.TotalRowCell:
                case LayoutItemType.GroupTotalCell:
                case LayoutItemType.CardCell:
                    if (this.Column == null)
                    {
                        break;
                    }
                    return this.Column.GetStringFormat(formatStyle, rightToLeft);

                case LayoutItemType.GroupByBoxHeader:
                    if (this.Column == null)
                    {
                        break;
                    }
                    return this.Column.GetStringFormat(formatStyle, rightToLeft);

                case LayoutItemType.ColumnHeader:
                    if (this.Column == null)
                    {
                        break;
                    }
                    return this.Column.GetStringFormat(formatStyle, rightToLeft);

                case LayoutItemType.CardHeader:
                    stringFormat = this.Column.GetHeaderFormat(formatStyle, this.Column.HeaderAlignment, rightToLeft);
                    if (!this.Column.WordWrap && (this.Column.ColumnType != ColumnType.BoundImage))
                    {
                        return stringFormat;
                    }
                    // A card header that wraps words or shows a bound image moves to the top only
                    // when the style's line alignment is Near.
                    if (formatStyle.LineAlignment == TextAlignment.Near)
                    {
                        stringFormat.LineAlignment = StringAlignment.Near;
                    }
                    return stringFormat;

                case LayoutItemType.ColumnSetHeader:
                    if (this.ColumnSet == null)
                    {
                        break;
                    }
                    return this.ColumnSet.GetHeaderFormat(formatStyle, rightToLeft);

                case LayoutItemType.GroupByBoxTableHeader:
                    stringFormat = Janus.Windows.GridEX.Internal.JNSCK.GetStringFormatter(formatStyle, rightToLeft);
                    stringFormat.WordWrap = false;
                    stringFormat.Alignment = StringAlignment.Near;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    return stringFormat;

                case LayoutItemType.PreviewRow:
                    stringFormat = Janus.Windows.GridEX.Internal.JNSCK.GetStringFormatter(formatStyle, rightToLeft);
                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.WordWrap = true;
                    return stringFormat;
            }
            // Every other type, and the cases with no column or column set, use the style's
            // default formatter.
            return Janus.Windows.GridEX.Internal.JNSCK.GetStringFormatter(formatStyle, rightToLeft);
        }

        /// <summary>
        /// Maps Bounds through the layout row only when Bounds is not empty and a row exists;
        /// otherwise it returns Bounds as it is. The border properties compare this result with the
        /// row's own GetBounds.
        /// </summary>
        internal Rectangle GetBounds()
        {
            if ((!this.Bounds.IsEmpty && (this.LayoutRow != null))) { return this.LayoutRow.GetItemRect(this.Bounds); }
            return this.Bounds;
        }

        /// <summary>
        /// Content and text share one rectangle.
        /// </summary>
        internal Rectangle GetContentRect(Rectangle rect, bool rightToLeft)
        {
            return this.GetTextRect(rect, rightToLeft);
        }

        /// <summary>
        /// Trims 1 pixel for a right grid line and 1 for a bottom one. In right-to-left mode X also
        /// moves in by 1, so a 100-pixel rect at X 10 becomes X 11 and width 99.
        /// </summary>
        internal Rectangle ExcludeGridLines(Rectangle rect, bool rightToLeft)
        {
            if (this.HasRightBorder)
            {
                if (rightToLeft)
                {
                    rect.X++;
                }
                rect.Width--;
            }
            if (this.HasBottomBorder)
            {
                rect.Height--;
            }
            return rect;
        }

        /// <summary>
        /// A GroupHeaderRow simply shrinks by 1 pixel on each side. Other items subtract their four
        /// margins, which include any selector and indent space CreateButtons added. In
        /// right-to-left mode the right margin is applied at the left edge.
        /// </summary>
        internal Rectangle GetTextRect(Rectangle rect, bool rightToLeft)
        {
            Rectangle rectangle = new Rectangle();
            if (this.ItemType == LayoutItemType.GroupHeaderRow)
            {
                rectangle = Rectangle.Inflate(rect, -1, -1);
            }
            else
            {
                int left = this.LeftMargin;
                int top = this.TopMargin;
                int right = this.RightMargin;
                int bottom = this.BottomMargin;
                if ((this.ItemType == LayoutItemType.Cell) || (this.ItemType == LayoutItemType.CardCell) ||
                    (this.ItemType == LayoutItemType.FilterRowCell))
                {
                    // Cells, card cells and filter cells first drop their grid lines and a 1-pixel
                    // inset, and take 1 off each nonzero margin to make up for the inset. For a
                    // 100 × 20 cell at (0,0) with margins 2, right and bottom lines and a 17-pixel
                    // drop-down, the result is (2,2) with width 97 − 1 − 18 = 78 and height 15.
                    if (this.HasRightBorder)
                    {
                        if (rightToLeft)
                        {
                            rect.X++;
                        }
                        rect.Width--;
                    }
                    if (this.HasBottomBorder)
                    {
                        rect.Height--;
                    }
                    rect.Inflate(-1, -1);
                    if (left != 0)
                    {
                        left--;
                    }
                    if (top != 0)
                    {
                        top--;
                    }
                    if (right != 0)
                    {
                        right--;
                    }
                    if (bottom != 0)
                    {
                        bottom--;
                    }
                    // Visible children add their widths to the right margin. Selectors and expand
                    // boxes are skipped, and so are the up/down halves, whose background already
                    // counts. An operator button stretched over the whole cell therefore leaves no
                    // text area.
                    if (this.ChildItems != null)
                    {
                        int buttonsWidth = 0;
                        foreach (LayoutItem childItem in this.ChildItems)
                        {
                            if ((childItem.Visible &&
                                 (((childItem.ItemType != LayoutItemType.SelfReferencingExpandBox) &&
                                   (childItem.ItemType != LayoutItemType.RowSelector)) &&
                                  ((childItem.ItemType != LayoutItemType.CellUpButton) && (childItem.ItemType != LayoutItemType.CellDownButton)))))
                            {
                                buttonsWidth += childItem.Bounds.Width;
                            }
                        }
                        right += buttonsWidth;
                    }
                }
                if (rightToLeft)
                {
                    rectangle = new Rectangle(rect.X + right, rect.Y + top,
                                               (rect.Width - left) - right, (rect.Height - top) - bottom);
                }
                else
                {
                    rectangle = new Rectangle(rect.X + left, rect.Y + top, 
                                              (rect.Width - left) - right, (rect.Height - top) - bottom);
                }
            }
            // Both dimensions are zeroed together, even when only one was negative.
            if ((rectangle.Width < 0) || (rectangle.Height < 0))
            {
                rectangle.Width = 0;
                rectangle.Height = 0;
            }
            return rectangle;
        }

        /// <summary>
        /// The value the item displays: a check state for selectors, a cell value for cells, or the
        /// preview text for preview rows. Every other type gives null.
        /// </summary>
        internal object Value
        {
            get
            {
                switch (this.ItemType)
                {
                    case LayoutItemType.RowSelector:
                    {
                        // A selector in a column-header row shows a check state converted by
                        // DataEnumConverter. It comes from the RootRow reached through gridEX.aS()
                        // when BoundRow is null, or from BoundRow's table row otherwise. Without a
                        // grid, or with no root row, it is false.
                        LayoutRowInfo layoutRow = this.LayoutRow as LayoutRowInfo;
                        if (layoutRow != null && layoutRow.rowType == LayoutRowType.ColumnHeader)
                        {
                            if (this.LayoutRow != null && this.LayoutRow.Table != null && this.LayoutRow.Table.GridEX != null)
                            {
                                GridEX gridEX = this.LayoutRow.Table.GridEX;
                                if (this.BoundRow == null)
                                {
                                    if (gridEX.aS().RootRow != null)
                                    {
                                        return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(gridEX.aS().RootRow.CheckedState);
                                    }
                                }
                                else
                                {
                                    JanusTableRow janusTableRow = Janus.Windows.GridEX.Data.JanusRowHelper.GetTableRow(this.boundRow);
                                    return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(janusTableRow.CheckedState);
                                }
                            }
                            return false;
                        }
                        // A selector in a data row returns the row's CheckState, or Unchecked when
                        // no Janus row lies behind it.
                        if (this.LayoutRow.GridEXRow != null && this.LayoutRow.GridEXRow.GetJanusRow() != null)
                        {
                            return this.LayoutRow.GridEXRow.CheckState;
                        }
                        return RowCheckState.Unchecked;
                    }

                    case LayoutItemType.Cell:
                        if (this.LayoutRow.GridEXRow != null && this.Column != null)
                        {
                            // A selector column shows CheckState when the grid's check state
                            // depends on children, and IsChecked otherwise. With no grid it falls
                            // through to null.
                            if (this.Column.ActAsSelector)
                            {
                                if (this.Column.GridEX != null)
                                {
                                    if (this.Column.GridEX.RowCheckStateBehavior == RowCheckStateBehavior.CheckStateDependsOnChild)
                                    {
                                        return this.LayoutRow.GridEXRow.CheckState;
                                    }
                                    return this.LayoutRow.GridEXRow.IsChecked;
                                }
                            }
                            else
                            {
                                return this.LayoutRow.GridEXRow.Cells[this.Column.Index].Value;
                            }
                        }
                        return null;

                    // Totals, card cells, filter cells and card selectors read the cell value
                    // directly, with no selector handling.
                    case LayoutItemType.TotalRowCell:
                    case LayoutItemType.GroupTotalCell:
                    case LayoutItemType.CardCell:
                    case LayoutItemType.FilterRowCell:
                    case LayoutItemType.CardSelector:
                        if (this.LayoutRow.GridEXRow != null && this.Column != null)
                        {
                            return this.LayoutRow.GridEXRow.Cells[this.Column.Index].Value;
                        }
                        return null;

                    case LayoutItemType.PreviewRow:
                        if (this.LayoutRow.GridEXRow != null)
                        {
                            return this.LayoutRow.GridEXRow.PreviewRowText;
                        }
                        return null;

                    case LayoutItemType.ColumnHeader:
                        // Only a selector column with a header selector has a value, worked out
                        // the same way as the header-row selector above.
                        if (this.Column != null && this.Column.ActAsSelector && this.Column.UseHeaderSelector)
                        {
                            if (this.LayoutRow != null && this.LayoutRow.Table != null && this.LayoutRow.Table.GridEX != null)
                            {
                                GridEX gridEX = this.LayoutRow.Table.GridEX;
                                if (this.BoundRow == null)
                                {
                                    if (gridEX.aS().RootRow != null)
                                    {
                                        return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(gridEX.aS().RootRow.CheckedState);
                                    }
                                }
                                else
                                {
                                    JanusTableRow janusTableRow = Janus.Windows.GridEX.Data.JanusRowHelper.GetTableRow(this.boundRow);
                                    return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(janusTableRow.CheckedState);
                                }
                            }
                            return false;
                        }
                        return null;
                }
                return null;
            }
        }

        /// <summary>
        /// A button defers to its owner. Headers use the column's header key, column-set headers
        /// the set's, and table headers the table's. Row headers use the row's header key, and
        /// other row items use their cell's key, only for a visible column and never for a record
        /// row without a DataRow. Anything missing gives an empty string, which GetImage treats as
        /// no key.
        /// </summary>
        internal string GetImageKey()
        {
            if (this.ButtonOwner != null)
            {
                return this.ButtonOwner.GetImageKey();
            }
            GridEXRow gridEXRow;
            if (((this.ItemType == LayoutItemType.ColumnHeader) || (this.ItemType == LayoutItemType.CardHeader)) ||
                (this.ItemType == LayoutItemType.GroupByBoxHeader))
            {
                if (this.Column != null)
                {
                    return this.Column.HeaderImageKey;
                }
                return "";
            }
            if (this.ItemType == LayoutItemType.ColumnSetHeader)
            {
                return this.ColumnSet.HeaderImageKey;
            }
            if ((this.ItemType != LayoutItemType.TableHeader) && (this.ItemType != LayoutItemType.GroupByBoxTableHeader))
            {
                if (this.LayoutRow.GridEXRow == null)
                {
                    return "";
                }
                if (this.ItemType == LayoutItemType.RowHeader)
                {
                    return this.LayoutRow.GridEXRow.RowHeaderImageKey;
                }
                gridEXRow = this.LayoutRow.GridEXRow;
                if (((gridEXRow.RowType == RowType.Record) && (gridEXRow.DataRow == null)) || (this.Column == null))
                {
                    return "";
                }
                if (this.Column.Visible)
                {
                    return this.LayoutRow.GridEXRow.Cells[this.Column.Index].ImageKey;
                }
                return "";
            }
            return this.Table.ImageKey;
        }

        /// <summary>
        /// Follows the same order as GetImageKey and returns -1 wherever that returns an empty
        /// string. GetImage falls back to it when the key is empty or not in the list.
        /// </summary>
        public int GetImageIndex()
        {
            GridEXRow gridEXRow;
            if (this.ButtonOwner != null)
            {
                return this.ButtonOwner.GetImageIndex();
            }
            if (((this.ItemType == LayoutItemType.ColumnHeader) || (this.ItemType == LayoutItemType.CardHeader)) ||
                (this.ItemType == LayoutItemType.GroupByBoxHeader))
            {
                if (this.Column != null)
                {
                    return this.Column.HeaderImageIndex;
                }
                return -1;
            }
            if (this.ItemType == LayoutItemType.ColumnSetHeader)
            {
                return this.ColumnSet.HeaderImageIndex;
            }
            if ((this.ItemType != LayoutItemType.TableHeader) && (this.ItemType != LayoutItemType.GroupByBoxTableHeader))
            {
                if (this.LayoutRow.GridEXRow == null)
                {
                    return -1;
                }
                if (this.ItemType == LayoutItemType.RowHeader)
                {
                    return this.LayoutRow.GridEXRow.RowHeaderImageIndex;
                }
                gridEXRow = this.LayoutRow.GridEXRow;
                if ((((gridEXRow.RowType == RowType.Record) && (gridEXRow.DataRow == null)) || (this.Column == null)))
                {
                    return -1;
                }
                if (this.Column.Visible)
                {
                    return this.LayoutRow.GridEXRow.Cells[this.Column.Index].ImageIndex;
                }
                return -1;
            }
            return this.Table.ImageIndex;
        }

        /// <summary>
        /// Null when there is no grid row or column. LayoutRow itself must be set.
        /// </summary>
        internal GridEXCell Cell
        {
            get
            {
                if ((this.LayoutRow.GridEXRow != null) && (this.Column != null))
                {
                    return this.LayoutRow.GridEXRow.Cells[this.Column.Index];
                }
                return null;
            }
        }

        internal string Text
        {
            get
            {
                // Three checks run before the per-type switch. A filter operator button shows its
                // operator caption, and a ButtonCell column button with button text shows that
                // text. Any other owned button shows its owner's text.
                if (this.ItemType == LayoutItemType.FilterRowDropDown)
                {
                    return GetConditionOperatorText(this.Column.GridEX, this.Column.FilterRowComparison);
                }
                if ((((this.ItemType == LayoutItemType.CellColumnButton) && (this.Column != null)) &&
                     ((this.Column.ButtonStyle == ButtonStyle.ButtonCell) && (this.Column.ButtonText.Length > 0))))
                {
                    return this.Column.ButtonText;
                }
                if (this.ButtonOwner != null)
                {
                    return this.ButtonOwner.Text;
                }
                switch (this.ItemType)
                {
                    case LayoutItemType.GroupHeaderCell:
                        if (this.LayoutRow.GridEXRow != null && this.Column != null)
                        {
                            return this.LayoutRow.GridEXRow.Cells[this.Column.Index].Text;
                        }
                        return "";

                    case LayoutItemType.RowHeader:
                        if (this.LayoutRow != null && this.LayoutRow.GridEXRow != null)
                        {
                            return this.LayoutRow.GridEXRow.RowHeaderText;
                        }
                        return "";

                    case LayoutItemType.TableHeader:
                    case LayoutItemType.GroupByBoxTableHeader:
                        return this.Table.Caption;

                    case LayoutItemType.Cell:
                    case LayoutItemType.TotalRowCell:
                    case LayoutItemType.GroupTotalCell:
                    case LayoutItemType.CardCell:
                    case LayoutItemType.FilterRowCell:
                    {
                        // Cells of a row whose rowType is EmptyRow show no text, and neither do
                        // cells of Image columns.
                        if (this.LayoutRow is LayoutRowInfo)
                        {
                            LayoutRowInfo layoutRow = (LayoutRowInfo) this.LayoutRow;
                            if (layoutRow.rowType == LayoutRowType.EmptyRow)
                            {
                                return "";
                            }
                        }
                        GridEXCell cell = this.Cell;
                        if (cell != null && this.Column.ColumnType != ColumnType.Image)
                        {
                            return cell.Text;
                        }
                        break;
                    }

                    case LayoutItemType.GroupByBoxHeader:
                        if (this.Group != null)
                        {
                            return this.Group.HeaderCaption;
                        }
                        break;

                    case LayoutItemType.PreviewRow:
                        if (this.LayoutRow.GridEXRow != null)
                        {
                            return this.LayoutRow.GridEXRow.PreviewRowText;
                        }
                        break;

                    case LayoutItemType.ColumnHeader:
                    case LayoutItemType.CardHeader:
                        if (this.Column != null)
                        {
                            // A selector column's header selector replaces the caption, so the
                            // header shows no text.
                            if (this.Column.ActAsSelector && this.Column.UseHeaderSelector)
                            {
                                return "";
                            }
                            return this.Column.Caption;
                        }
                        break;

                    case LayoutItemType.ColumnSetHeader:
                        if (this.ColumnSet != null)
                        {
                            return this.ColumnSet.Caption;
                        }
                        break;

                    case LayoutItemType.GroupHeaderRow:
                        return this.LayoutRow.GridEXRow.GroupCaption;

                    case LayoutItemType.CardCaption:
                        if (this.LayoutRow.GridEXRow != null)
                        {
                            return this.LayoutRow.GridEXRow.CardCaptionText;
                        }
                        break;

                    case LayoutItemType.CellColumnButton:
                        if (this.Column != null)
                        {
                            return this.Column.ButtonText;
                        }
                        return "";

                    // Reads the grid's built-in info text through the row's table.
                    case LayoutItemType.GroupByBoxInfo:
                        if (this.LayoutRow != null)
                        {
                            return this.LayoutRow.Table.GridEX.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo];
                        }
                        break;
                }
                return "";
            }
        }

        /// <summary>
        /// Only images held directly by the cell, column header or card caption. Lookups in an
        /// image list by key or index happen in GetImage.
        /// </summary>
        private Image OwnImage
        {
            get
            {
                switch (this.ItemType)
                {
                    case LayoutItemType.Cell:
                    case LayoutItemType.TotalRowCell:
                    case LayoutItemType.GroupTotalCell:
                    case LayoutItemType.CardCell:
                    case LayoutItemType.FilterRowCell:
                        if ((this.LayoutRow.GridEXRow != null) && (this.Column != null))
                        {
                            return this.LayoutRow.GridEXRow.Cells[this.Column.Index].Image;
                        }
                        return null;

                    case LayoutItemType.GroupByBoxHeader:
                    case LayoutItemType.ColumnHeader:
                    case LayoutItemType.CardHeader:
                        if (this.Column != null)
                        {
                            return this.Column.HeaderImage;
                        }
                        return null;

                    case LayoutItemType.CardCaption:
                        return this.CaptionImage;
                }
                return null;
            }
        }

        /// <summary>
        /// Only card cells and card headers can have a left border, and it is taken from Borders.
        /// </summary>
        internal bool HasLeftBorder
        {
            get
            {
                if (this.ItemType != LayoutItemType.CardCell)
                {
                    return (this.ItemType == LayoutItemType.CardHeader) && ((this.Borders & BorderFlags.Left) != BorderFlags.None);
                }
                return ((this.Borders & BorderFlags.Left) != BorderFlags.None);
            }
        }

        /// <summary>
        /// In a LayoutRowInfo row, an item gets a top border only when the row follows a spacer and
        /// the item starts at Y 0. Then cells draw it under RowOutline or when they have a bottom
        /// border, group items under Both or Horizontal, and header-like items always. Card items
        /// outside such rows use Borders, and anything else has none.
        /// </summary>
        internal bool HasTopBorder
        {
            get
            {
                if (this.LayoutRow is LayoutRowInfo)
                {
                    LayoutRowInfo layoutRow = (LayoutRowInfo) this.LayoutRow;
                    if (!layoutRow.followsSpacer || this.Bounds.Y != 0)
                    {
                        return false;
                    }
                    switch (this.ItemType)
                    {
                        case LayoutItemType.Cell:
                        case LayoutItemType.EmptyCell:
                            if (this.Table.GetDefaultOrGridEXGridLines() == GridLines.RowOutline)
                            {
                                return true;
                            }
                            return this.HasBottomBorder;

                        case LayoutItemType.GroupHeaderRow:
                        case LayoutItemType.GroupTotalCell:
                        case LayoutItemType.GroupExpandBox:
                            return ((this.Table.GetDefaultOrGridEXGridLines() == GridLines.Both) || (this.Table.GetDefaultOrGridEXGridLines() == GridLines.Horizontal));

                        case LayoutItemType.ColumnHeader:
                        case LayoutItemType.RowHeader:
                        case LayoutItemType.TotalRowSeparator:
                        case LayoutItemType.ColumnSetHeader:
                        case LayoutItemType.EmptyHeader:
                        case LayoutItemType.TableHeader:
                            return true;
                    }
                    return false;
                }
                if ((this.ItemType == LayoutItemType.CardCell) || (this.ItemType == LayoutItemType.CardHeader))
                {
                    return (this.Borders & BorderFlags.Top) != BorderFlags.None;
                }
                return false;
            }
        }

        /// <summary>
        /// Most types follow the table's grid lines. Both and Horizontal draw a bottom line on
        /// every item. RowOutline draws it only on items whose mapped bottom equals the row's
        /// bottom, giving one outline per row. Cells and row items can switch it off with
        /// DrawBottomBorder, and indents, totals, expand boxes, empty cells and space rows with
        /// Borders. Card items use Borders alone.
        /// </summary>
        internal bool HasBottomBorder
        {
            get
            {
                LayoutRowInfo layoutRow;
                switch (ItemType)
                {
                    case LayoutItemType.Cell:
                    {
                        if (!DrawBottomBorder)
                        {
                            return false;
                        }
                        GridLines gridLines = this.Table.GetDefaultOrGridEXGridLines();
                        if (gridLines == GridLines.RowOutline)
                        {
                            layoutRow = this.LayoutRow as LayoutRowInfo;
                            if (layoutRow != null)
                            {
                                // With RowOutline, in a two-line row whose bounds end at 40, a
                                // cell on the first line ending at 20 gets no bottom border and
                                // one on the second line ending at 40 gets one.
                                Rectangle bounds = GetBounds();
                                if (bounds.Bottom == layoutRow.GetBounds().Bottom)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        else
                        {
                            return gridLines == GridLines.Both || gridLines == GridLines.Horizontal;
                        }
                    }
                    case LayoutItemType.PreviewRow:
                    case LayoutItemType.TotalRowCell:
                    case LayoutItemType.GroupHeaderRow:
                    case LayoutItemType.FilterRowCell:
                    {
                        if (!DrawBottomBorder)
                        {
                            return false;
                        }
                        GridLines gridLines = this.Table.GetDefaultOrGridEXGridLines();
                        if (gridLines == GridLines.RowOutline)
                        {
                            layoutRow = this.LayoutRow as LayoutRowInfo;
                            if (layoutRow != null)
                            {
                                Rectangle bounds = GetBounds();
                                if (bounds.Bottom == layoutRow.GetBounds().Bottom)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        else
                        {
                            return gridLines == GridLines.Both || gridLines == GridLines.Horizontal;
                        }
                    }
                    case LayoutItemType.GroupExpandBox:
                    {
                        // An expanded group's box has no bottom line. Collapsed, it draws one
                        // under Both, Horizontal or RowOutline.
                        if (this.LayoutRow.GridEXRow.Expanded)
                        {
                            return false;
                        }
                        GridLines gridLines = this.Table.GetDefaultOrGridEXGridLines();
                        return (gridLines == GridLines.Both || gridLines == GridLines.Horizontal) || gridLines == GridLines.RowOutline;
                    }
                    case LayoutItemType.GroupIndent:
                    case LayoutItemType.GroupTotalCell:
                    case LayoutItemType.ExpandBox:
                    case LayoutItemType.EmptyCell:
                    case LayoutItemType.SpaceRow:
                    {
                        if ((this.Borders & BorderFlags.Bottom) == BorderFlags.None)
                        {
                            return false;
                        }
                        GridLines gridLines = this.Table.GetDefaultOrGridEXGridLines();
                        if (gridLines == GridLines.RowOutline)
                        {
                            layoutRow = this.LayoutRow as LayoutRowInfo;
                            if (layoutRow != null)
                            {
                                Rectangle bounds = GetBounds();
                                if (bounds.Bottom == layoutRow.GetBounds().Bottom)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        else
                        {
                            return gridLines == GridLines.Both || gridLines == GridLines.Horizontal;
                        }
                    }
                    case LayoutItemType.CardHeader:
                    case LayoutItemType.CardCell:
                        return (this.Borders & BorderFlags.Bottom) != BorderFlags.None;
                }
                return false;
            }
        }

        /// <summary>
        /// Mirrors HasBottomBorder for vertical lines. Both and Vertical draw right lines, and
        /// RowOutline draws them only at the row's right edge, except that preview rows and expand
        /// boxes always get one under RowOutline. Group totals, indents and empty cells are gated
        /// by Borders, and card items use Borders alone.
        /// </summary>
        internal bool HasRightBorder
        {
            get
            {
                switch (this.ItemType)
                {
                    case LayoutItemType.GroupTotalCell:
                    case LayoutItemType.GroupIndent:
                    case LayoutItemType.EmptyCell:
                    {
                        if ((this.Borders & BorderFlags.Right) == BorderFlags.None)
                        {
                            return false;
                        }
                        GridLines gridLines = this.Table.GetDefaultOrGridEXGridLines();
                        if (gridLines == GridLines.RowOutline)
                        {
                            var layoutRow = this.LayoutRow as LayoutRowInfo;
                            if (layoutRow != null)
                            {
                                Rectangle bounds = GetBounds();
                                if (bounds.Right == layoutRow.GetBounds().Right)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        else
                        {
                            return gridLines == GridLines.Both || gridLines == GridLines.Vertical;
                        }
                    }
                    case LayoutItemType.Cell:
                    case LayoutItemType.PreviewRow:
                    case LayoutItemType.TotalRowCell:
                    case LayoutItemType.GroupHeaderRow:
                    case LayoutItemType.ExpandBox:
                    case LayoutItemType.FilterRowCell:
                    {
                        GridLines gridLines = this.Table.GetDefaultOrGridEXGridLines();
                        if (gridLines == GridLines.RowOutline)
                        {
                            if ((this.ItemType != LayoutItemType.PreviewRow) && (this.ItemType != LayoutItemType.ExpandBox))
                            {
                                var layoutRow = this.LayoutRow as LayoutRowInfo;
                                if (layoutRow != null)
                                {
                                    Rectangle bounds = GetBounds();
                                    if (bounds.Right == layoutRow.GetBounds().Right)
                                    {
                                        return true;
                                    }
                                }
                                return false;
                            }
                            return true;
                        }
                        else
                        {
                            return gridLines == GridLines.Both || gridLines == GridLines.Vertical;
                        }
                    }
                    case LayoutItemType.CardHeader:
                    case LayoutItemType.CardCell:
                        return (this.Borders & BorderFlags.Right) != BorderFlags.None;
                    case LayoutItemType.Connector:
                        // A Connector has a right line under Both, Vertical or RowOutline unless
                        // its RightMargin is the -1 the constructor gives it.
                        return RightMargin != -1
                            ? (this.Table.GetDefaultOrGridEXGridLines() == GridLines.Both || this.Table.GetDefaultOrGridEXGridLines() == GridLines.Vertical
                               || this.Table.GetDefaultOrGridEXGridLines() == GridLines.RowOutline)
                            : false;
                }
                return false;
            }
        }

        /// <summary>
        /// An owned button returns only its owner's direct image, never one from the list.
        /// Otherwise a direct image wins. Failing that, the list is searched by key, then by index
        /// when the key is empty or absent. An index outside the list gives null, and any exception
        /// while reading the entry leaves the result null.
        /// </summary>
        internal Image GetImage(ImageList imageList)
        {
            if (ButtonOwner != null)
                return ButtonOwner.GetOwnImage(imageList);
            Image img = this.OwnImage;
            if (img == null && imageList != null)
            {
                string key = this.GetImageKey();
                int index = -1;
                if (key.Length > 0)
                    index = imageList.Images.IndexOfKey(key);
                if (index == -1)
                    index = this.GetImageIndex();
                if (index >= 0 && index < imageList.Images.Count)
                {
                    try
                    {
                        img = imageList.Images[index];
                    }
                    catch
                    {
                    }
                }
            }
            return img;
        }

        /// <summary>
        /// Follows ButtonOwner links to the first item without an owner and returns that item's
        /// direct image.
        /// </summary>
        internal Image GetOwnImage(ImageList imageList)
        {
            if (this.ButtonOwner != null)
            {
                return this.ButtonOwner.GetOwnImage(imageList);
            }
            Image image = this.OwnImage;
            return image;
        }

        // The table of the item's layout row; an item held apart from a row, or in a row of no table (the header a
        // drag carries), takes its column's table.
        internal GridEXTable Table
        {
            get
            {
                GridEXTable table = this.LayoutRow != null ? this.LayoutRow.Table : null;
                if (table == null && this.Column != null)
                    table = this.Column.Table;
                return table;
            }
        }

        /// <summary>
        /// Cells follow their column's RightToLeft, and group header rows follow the grouped
        /// column's, unless that setting is Inherit. Then, and for every other type, the passed
        /// default applies.
        /// </summary>
        internal bool IsRightToLeft(bool defaultRightToLeft)
        {
            switch (this.ItemType)
            {
                case LayoutItemType.Cell:
                case LayoutItemType.TotalRowCell:
                case LayoutItemType.GroupTotalCell:
                case LayoutItemType.CardCell:
                case LayoutItemType.FilterRowCell:
                case LayoutItemType.GroupHeaderCell:
                    return this.Column != null && this.Column.RightToLeft != RightToLeft.Inherit ? this.Column.RightToLeft == RightToLeft.Yes : defaultRightToLeft;
                case LayoutItemType.GroupHeaderRow:
                    return this.Group != null && this.Group.Column != null && this.Group.Column.RightToLeft != RightToLeft.Inherit ? this.Group.Column.RightToLeft == RightToLeft.Yes : defaultRightToLeft;
                default:
                    return defaultRightToLeft;
            }
        }

        /// <summary>
        /// Row headers are selectable except in rows whose rowType is EmptyRow or ColumnHeader.
        /// Cells and empty cells are selectable except in EmptyRow rows. Expand boxes are
        /// selectable only when the grid's SelectOnExpand is set, and a group indent only when its
        /// group belongs to this item's table. The listed card, total, filter, selector and button
        /// types always are, and anything else never is.
        /// </summary>
        internal bool CanSelect(GridEX gridEX)
        {
            switch (this.ItemType)
            {
                case LayoutItemType.RowHeader:
                {
                    if (LayoutRow is LayoutRowInfo)
                    {
                        LayoutRowType thisRowType = ((LayoutRowInfo)LayoutRow).rowType;
                        if (thisRowType == LayoutRowType.EmptyRow || thisRowType == LayoutRowType.ColumnHeader)
                            return false;
                    }
                    return true;
                }
                case LayoutItemType.Cell:
                case LayoutItemType.EmptyCell:
                {
                    if (this.LayoutRow is LayoutRowInfo)
                    {
                        if (((LayoutRowInfo)this.LayoutRow).rowType == LayoutRowType.EmptyRow)
                            return false;
                    }
                    return true;
                }
                case LayoutItemType.ExpandBox:
                case LayoutItemType.GroupExpandBox:
                case LayoutItemType.SelfReferencingExpandBox:
                {
                    return gridEX.SelectOnExpand;
                }
                case LayoutItemType.PreviewRow:
                case LayoutItemType.TotalRowCell:
                case LayoutItemType.GroupHeaderRow:
                case LayoutItemType.GroupTotalCell:
                case LayoutItemType.CardCaption:
                case LayoutItemType.CardHeader:
                case LayoutItemType.CardCell:
                case LayoutItemType.CardExpandBox:
                case LayoutItemType.FilterRowCell:
                case LayoutItemType.CardSelector:
                case LayoutItemType.CellColumnButton:
                case LayoutItemType.CellDropDownButton:
                case LayoutItemType.CellUpButton:
                case LayoutItemType.CellDownButton:
                case LayoutItemType.FilterClearButton:
                case LayoutItemType.FilterRowDropDown:
                case LayoutItemType.RowSelector:
                    return true;
                case LayoutItemType.GroupIndent:
                {
                    if (Group != null && Group.Table == Table)
                        return true;
                    return false;
                }
                default:
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Every type the constructor gives HeaderBorders to, plus the group-by-box header.
        /// </summary>
        internal bool IsHeader
        {
            get
            {
                switch (this.ItemType)
                {
                    case LayoutItemType.ColumnHeader:
                    case LayoutItemType.GroupByBoxHeader:
                    case LayoutItemType.RowHeader:
                    case LayoutItemType.NewRowSeparator:
                    case LayoutItemType.TotalRowSeparator:
                    case LayoutItemType.ColumnSetHeader:
                    case LayoutItemType.EmptyHeader:
                    case LayoutItemType.TableHeader:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Counts card headers and card selectors as cells, but not preview rows, group header
        /// cells or buttons.
        /// </summary>
        internal bool IsCell
        {
            get
            {
                switch (this.ItemType)
                {
                    case LayoutItemType.Cell:
                    case LayoutItemType.TotalRowCell:
                    case LayoutItemType.GroupTotalCell:
                    case LayoutItemType.CardHeader:
                    case LayoutItemType.CardCell:
                    case LayoutItemType.FilterRowCell:
                    case LayoutItemType.CardSelector:
                        return true;
                }
                return false;
            }
        }

        // A copy of the item that keeps its row, column, group and column set when the layout it came from is laid
        // out again (which releases the layout's items): what a dragged header carries.
        internal LayoutItem Copy()
        {
            // MemberwiseClone makes a shallow copy, so the copy shares the ChildItems array and
            // the row, column and group objects with the source.
            return (LayoutItem)this.MemberwiseClone();
        }

        /// <summary>
        /// Clears the group, column, column set, bound row and layout row references, after which
        /// Table returns null. Bounds, margins and ChildItems stay, and a Copy made earlier keeps
        /// its own references.
        /// </summary>
        public void Release()
        {
            this.Group = null;
            this.Column = null;
            this.ColumnSet = null;
            this.BoundRow = null;
            this.LayoutRow = null;
        }
    }
}
