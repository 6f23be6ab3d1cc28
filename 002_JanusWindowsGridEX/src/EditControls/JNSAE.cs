/*
 * Hosts one editor control at a time over a GridEX cell, either to edit a cell value or to enter a
 * filter value. One of the two Init overloads works out an EditType from the column and builds a
 * matching editor in a Setup method, or adopts a caller's control for Custom. It then wires the
 * editor's events to this host and sizes the editor; UnInit or the next Init detaches it again.
 * Focus, key, mouse and click events from the editor are raised again as this host's own events,
 * and editor-specific signals come out as Changed, Cancelled, DroppingList and DroppingListCancel.
 * SetExternalBounds places the host, clipped to a visible area, and offsets the editor so that its
 * visible part stays lined up with the cell.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;
using Janus.Windows.GridEX.EditControls.Calendar;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
    /// <summary>
    /// editControl is the single hosted editor, and most members below dispatch on its runtime
    /// type. Most of them fall back to null or false when it is null or of a type they don't test
    /// for.
    /// </summary>
    internal class JNSAE : Control
    {
        #region Fields
        /// <summary>
        /// Backs HasVisualStyle. Each Init recomputes it from the grid's themed areas, and the
        /// property setter pushes later changes to the editor.
        /// </summary>
        private bool isText = true;
        /// <summary>
        /// Editor rectangle in this host's coordinates. UpdateSize copies it from shiftedBounds,
        /// and it is the only area OnPaint fills.
        /// </summary>
        private Rectangle bounds;
        /// <summary>
        /// The filter Init clears this and the cell Init takes it from the caller. The Setup
        /// methods then hand it to the editor they build.
        /// </summary>
        private Image cellImage;
        /// <summary>
        /// Read again each time the drop-down list opens, so the list reflects the column's value
        /// list or drop-down at that moment.
        /// </summary>
        internal GridEXColumn column;
        /// <summary>
        /// Both Init overloads set this together with column. UnSubscribeEditControl does nothing
        /// while it is null, so no unsubscribing happens before the first Init.
        /// </summary>
        private GridEXColumn editColumn;
        /// <summary>
        /// Value passed to Init. GetValue returns it for a Custom column whose control matches none
        /// of the built-in editor types.
        /// </summary>
        private object value;
        /// <summary>
        /// True after the filter Init and false after the cell Init. It decides the check box null
        /// state and how DroppingListHandler refills value lists.
        /// </summary>
        private bool isEditTypeFilterMode;
        /// <summary>
        /// Edit type actually in use. In filter mode it can differ from column.EditType because of
        /// column.FilterEditType.
        /// </summary>
        private EditType editType;
        private GridEX grid;
        /// <summary>
        /// Editor rectangle relative to this host, computed by SetExternalBounds. Its X or Y goes
        /// negative when the cell is clipped on the left or top.
        /// </summary>
        private Rectangle shiftedBounds;
        /// <summary>
        /// Set only while OnGotFocus forwards focus to the editor, so that GotFocusHandler does not
        /// raise GotFocus a second time for the same focus change.
        /// </summary>
        private bool wasInFocus = false;
        /// <summary>
        /// Accent style handed to editors through SetAccentStart. It is stored by
        /// SetStyle(ControlStyle) and read through GetStyle.
        /// </summary>
        private ControlStyle cs = null;
        /// <summary>
        /// Parent that a Custom editor had before it was adopted. UnInit hands the control back to
        /// it, or just removes the control when this is null.
        /// </summary>
        private Control parentControl = null;
        private Control editControl = null;
        #endregion

        public JNSAE()
        {
            // Double buffering with all painting done in WM_PAINT avoids a separate background
            // erase before OnPaint. With CausesValidation false, moving focus into this host
            // raises no Validating on the control that loses focus.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            CausesValidation = false;
        }

        /// <summary>
        /// Unsubscribes first, while editControl and editColumn are still set, so the editor keeps
        /// no handlers pointing into this host. Because UnSubscribeEditControl also takes the
        /// editor out of Controls, the editor is not disposed together with this host's children.
        /// base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnSubscribeEditControl();
                cs = null;
                editControl = null;
                grid = null;
                parentControl = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Delete on a NoEdit column deletes through the column's GridEX. base.OnKeyDown runs
        /// afterwards, so KeyDown subscribers still receive the key. Keys typed in the editor
        /// arrive here too, through KeyDownHandler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && column != null &&
                column.EditType == EditType.NoEdit && column.GridEX != null)
            {
                column.GridEX.Delete();
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Applies shiftedBounds to the editor and repaints. A width of zero or less means none of
        /// the cell is visible, so the editor is hidden instead of shown.
        /// </summary>
        private void UpdateSize()
        {
            bounds = shiftedBounds;
            if (editControl != null)
            {
                editControl.Bounds = bounds;
                if (bounds.Width > 0)
                    editControl.Visible = true;
                else
                {
                    // editControl is cleared during the focus call so that OnGotFocus, which
                    // forwards focus to editControl, does not push focus straight back into the
                    // editor about to be hidden. The editor is restored afterwards.
                    Control e = editControl;
                    editControl = null;
                    GridEXUtilities.Focus(this);
                    editControl = e;
                    editControl.Visible = false;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Only JNSAG and JNSAO editors get their text selected here; any other editor is left
        /// unchanged.
        /// </summary>
        internal void ParentControlSelectText()
        {
            if (editControl is JNSAG)
                ((JNSAG)editControl).SelectText();
            else if (editControl is JNSAO)
                ((JNSAO)editControl).SelectText();
        }

        /// <summary>
        /// Reads the current value from the editor, and the first matching type test wins. JNSW
        /// returns its Text rather than a typed value. For a Custom column with an unrecognised
        /// control, the value given to Init is returned. The setter has no Custom branch, so
        /// setting a value on such an editor changes nothing.
        /// </summary>
        public object GetValue
        {
            get
            {
                if (editControl is Calendar.JNSW)
                    return ((Janus.Windows.GridEX.EditControls.Calendar.JNSW)editControl).Text;
                else if (editControl is JNSAG)
                    return ((JNSAG)editControl).Value;
                else if (editControl is JNSAF)
                    return ((JNSAF)editControl).GetValue();
                else if (editControl is JNSAO)
                    return ((JNSAO)editControl).GetValue();
                else if (editControl is IntegerUpDown)
                    return ((IntegerUpDown)editControl).BindableValue;
                else if (editControl is ValueListUpDown)
                    return ((ValueListUpDown)editControl).Value;
                else if (column.EditType == EditType.Custom)
                    return value;
                return null;
            }
            set
            {

                if (editControl is Calendar.JNSW)
                    ((Janus.Windows.GridEX.EditControls.Calendar.JNSW)editControl).SetValue(value);
                else if (editControl is JNSAG)
                    ((JNSAG)editControl).SetValue(value);
                else if (editControl is JNSAF)
                    ((JNSAF)editControl).SetValue(value);
                else if (editControl is JNSAO)
                    ((JNSAO)editControl).SetValue(value);
                else if (editControl is IntegerUpDown)
                    ((IntegerUpDown)editControl).BindableValue = value;
                else if (editControl is ValueListUpDown)
                    ((ValueListUpDown)editControl).Value = value;
            }
        }

        /// <summary>
        /// Dispatches to the editor, and one branch covers any UpDownBase editor. The getter
        /// returns false for no editor or an unknown type, and the setter ignores such editors. The
        /// cell Init resets this to false after building its editor.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                if (editControl is Calendar.JNSW)
                    return ((Janus.Windows.GridEX.EditControls.Calendar.JNSW)editControl).GetIsReadOnly();
                else if (editControl is JNSAG)
                    return ((JNSAG)editControl).GetIsReadOnly();
                else if (editControl is JNSAF)
                    return ((JNSAF)editControl).GetIsReadOnly();
                else if (editControl is JNSAO)
                    return ((JNSAO)editControl).GetIsReadOnly();
                else if ((editControl is UpDownBase))
                    return ((UpDownBase)editControl).GetIsReadOnly();

                return false;
            }
            set
            {
                if (editControl is Calendar.JNSW)
                    ((Janus.Windows.GridEX.EditControls.Calendar.JNSW)editControl).SetIsReadOnly(value);
                else if (editControl is JNSAG)
                    ((JNSAG)editControl).SetIsReadOnly(value);
                else if (editControl is JNSAF)
                    ((JNSAF)editControl).SetIsReadOnly(value);
                else if (editControl is JNSAO)
                    ((JNSAO)editControl).SetIsReadOnly(value);
                else if ((editControl is UpDownBase))
                    ((UpDownBase)editControl).SetIsReadOnly(value);
            }
        }

        /// <summary>
        /// Returns isText. The setter acts only on a real change. It passes the flag to a JNSV or
        /// JNSAF editor, or maps it to all or no themed areas on an UpDownBase editor, and then
        /// repaints.
        /// </summary>
        internal bool HasVisualStyle
        {
            get
            { return isText; }
            set
            {
                if (isText != value)
                {
                    isText = value;

                    if (editControl is JNSV)
                    {
                        ((JNSV)editControl).SetVisualStyles(isText);
                    }
                    else if (editControl is JNSAF)
                    {
                        ((JNSAF)editControl).SetVisualStyles(isText);
                    }
                    else if (editControl is UpDownBase)
                    {
                        if (isText)
                            ((UpDownBase)editControl).ControlThemedAreas = ControlThemedAreas.All;
                        else
                            ((UpDownBase)editControl).ControlThemedAreas = ControlThemedAreas.None;
                    }

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Fills only the editor rectangle with BackColor. Because base.OnPaint is not called, the
        /// Paint event is not raised for this host.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Brush brush = new SolidBrush(BackColor);
            e.Graphics.FillRectangle(brush, bounds);
            brush.Dispose();
        }

        /// <summary>
        /// After raising MouseDown, moves focus into the editor, or into this host when there is
        /// none, unless focus is already inside.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (!ContainsFocus)
                InSetFocus();
        }

        /// <summary>
        /// Returns the value from the last Init, not the editor's current value; GetValue reads the
        /// editor instead.
        /// </summary>
        internal object GetColumnValue()
        {
            return value;
        }

        internal EditType GetEditType()
        {
            return editType;
        }

        /// <summary>
        /// Sets up the editor for a filter cell. UnSubscribeEditControl runs before the new column
        /// is stored, so the previous editor is detached under its old setup. SubscribeEditControl
        /// runs only after a Setup method has assigned editControl. No cell image is shown in
        /// filter mode.
        /// </summary>
        public void Init(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, FilterMode filterMode, bool alternate, Control editControl)
        {
            // True only when the grid's ThemedAreas is not None and includes the EditControls
            // flag.
            isText = !(grid.ThemedAreas == ThemedArea.None || (grid.ThemedAreas & ThemedArea.EditControls) == 0);

            UnSubscribeEditControl();
            this.grid = grid;
            this.isEditTypeFilterMode = true;
            this.value = value;
            this.column = column;
            this.editColumn = column;
            this.cellImage = null;
            // Text shows the initial value formatted by GridEXUtilities.FormatValue, or an empty
            // string for null.
            if (value != null)
                this.Text = GridEXUtilities.FormatValue(value);
            else
                this.Text = "";

            // SameAsEditType keeps the column's edit type, and the other three values force a text
            // box, combo or drop-down list. For example, a CheckBox column with
            // FilterEditType.Combo is filtered through a combo edit field built by SetupEditField.
            FilterEditType filterEditType = column.FilterEditType;
            switch (filterEditType)
            {
                case FilterEditType.SameAsEditType:
                    this.editType = column.EditType;
                    break;
                case FilterEditType.TextBox:
                    this.editType = EditType.TextBox;
                    break;
                case FilterEditType.Combo:
                    this.editType = EditType.Combo;
                    break;
                case FilterEditType.DropDownList:
                    this.editType = EditType.DropDownList;
                    break;
            }

            // In filter mode only the text, combo, drop-down, check box, calendar, multi-column
            // and Custom types build an editor; the up-down types are handled by the cell Init
            // alone.
            switch (this.editType)
            {
                case EditType.TextBox:
                case EditType.Combo:
                case EditType.DropDownList:
                    SetupEditField(grid, column, style, value);
                    break;
                case EditType.CheckBox:
                    SetupCheck(grid, column, style, value, alternate);
                    break;
                case EditType.CalendarDropDown:
                case EditType.CalendarCombo:
                    SetupCalendarCombo(grid, column, style, value);
                    break;
                case EditType.MultiColumnCombo:
                case EditType.MultiColumnDropDown:
                    SetupMultiColumnCombo(grid, column, style, value);
                    break;
                case EditType.Custom:
                    // A caller-supplied control is adopted: its current parent is recorded so
                    // UnInit can give it back, then it is added here and shown.
                    if (editControl != null)
                    {
                        this.parentControl = GridEXUtilities.GetParent(editControl);
                        this.editControl = editControl;
                        this.Controls.Add(editControl);
                        this.editControl = editControl;
                        editControl.Visible = true;
                    }
                    else
                        this.editControl = null;
                    break;
            }

            // Subscribing after setup attaches the handlers to the editor just built or adopted,
            // rather than to the one detached above.
            SubscribeEditControl();
            this.UpdateSize();
        }

        /// <summary>
        /// Detaches the editor. If focus is inside, editControl is cleared before InSetFocus, so
        /// focus lands on this host instead of on the editor being removed. A Custom control goes
        /// back to its former parent; adding it there also takes it out of this host's Controls in
        /// WinForms. Exceptions during this are swallowed.
        /// </summary>
        public void UnInit()
        {
            if (editControl != null)
            {
                try
                {
                    bool inFocus = this.ContainsFocus;

                    UnSubscribeEditControl();

                    Control c = editControl;
                    if (inFocus)
                    {
                        this.editControl = null;
                        InSetFocus();
                    }
                    c.Visible = false;
                    if (this.parentControl != null)
                        this.parentControl.Controls.Add(c);
                    else
                        this.Controls.Remove(c);
                    this.parentControl = null;
                    this.editControl = null;
                }
                catch { }
            }
        }

        /// <summary>
        /// Only a JNSV editor supplies a MaskEdit; every other case returns null.
        /// </summary>
        internal MaskEdit GetMaskEdit()
        {
            if (editControl is JNSV)
                return ((JNSV)editControl).GetMaskEdit();
            else
                return null;
        }

        /// <summary>
        /// Sets up the editor for editing a cell. Unlike the filter Init, the edit type always
        /// comes from column.EditType and the caller's cell image is shown. The integer and
        /// value-list up-down types are also built, and the editor is made writable after
        /// subscribing.
        /// </summary>
        public void Init(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, Image cellImage, bool alternate, Control editControl)
        {
            isText = !(grid.ThemedAreas == ThemedArea.None || (grid.ThemedAreas & ThemedArea.EditControls) == 0);
            this.isEditTypeFilterMode = false;
            UnSubscribeEditControl();
            this.grid = grid;
            this.value = value;
            this.column = column;
            this.editColumn = column;
            this.cellImage = cellImage;
            if (value != null)
                this.Text = GridEXUtilities.FormatValue(value);
            else
                this.Text = "";

            this.editType = column.EditType;

            switch (this.editType)
            {
                case EditType.TextBox:
                case EditType.Combo:
                case EditType.DropDownList:
                    SetupEditField(grid, column, style, value);
                    break;
                case EditType.CheckBox:
                    SetupCheck(grid, column, style, value, alternate);
                    break;
                case EditType.CalendarDropDown:
                case EditType.CalendarCombo:
                    SetupCalendarCombo(grid, column, style, value);
                    break;
                case EditType.MultiColumnCombo:
                case EditType.MultiColumnDropDown:
                    SetupMultiColumnCombo(grid, column, style, value);
                    break;
                case EditType.Custom:
                    if (editControl != null)
                    {
                        this.parentControl = GridEXUtilities.GetParent(editControl);
                        this.editControl = editControl;
                        this.Controls.Add(editControl);
                        this.editControl = editControl;
                        editControl.Visible = true;
                    }
                    else
                        this.editControl = null;
                    break;
                case EditType.IntegerUpDown:
                case EditType.IntegerUpDownCombo:
                    SetupUpDown(grid, column, style, value);
                    break;

                case EditType.ValueListUpDown:

                case EditType.ValueListUpDownCombo:
                    SetupValueListUpDown(grid, column, style, value);
                    break;

            }

            SubscribeEditControl();

            // Written through IsReadOnly to the editor just built; with no editor or an unknown
            // type the write is ignored.
            this.IsReadOnly = false;
            this.UpdateSize();
        }

        internal UpDownBase GetUpDownControl()
        {
            if (editControl is UpDownBase)
                return (UpDownBase)editControl;
            return null;
        }

        /// <summary>
        /// Always builds a new JNSAF for the column. In filter mode the null state is passed as
        /// null instead of the column's CheckBoxNullValue. The show mode flag is true only in table
        /// view. The true and false values and the tri-state flag are set before SetChecked
        /// receives the value.
        /// </summary>
        public void SetupCheck(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, bool alternate)
        {
            JNSAF check = new JNSAF(column);

            check.BackColor = GetBackColor(grid, style);
            check.ForeColor = GetForeColor(grid, style);
            check.SetShowMode(grid.View == View.TableView);
            check.SetAccentStart(GetStyle());
            if (this.isEditTypeFilterMode)
                check.SetRequireFilterNullState(null);
            else
                check.SetRequireFilterNullState(column.CheckBoxNullValue);
            check.SetAllowTriState(column.CheckBoxTriState);
            check.SetTrueValue(column.CheckBoxTrueValue);
            check.SetFalseValue(column.CheckBoxFalseValue);
            check.SetChecked(value);
            check.SetVisualStyles(this.HasVisualStyle);

            this.Controls.Add(check);
            this.editControl = check;
        }

        /// <summary>
        /// Forwards only to a JNSAF editor, and only when the resolved edit type is not NoEdit.
        /// </summary>
        internal void SetNotFirst()
        {
            if (this.editControl is JNSAF && editType != EditType.NoEdit)
                ((JNSAF)this.editControl).SetNotFirst();
        }

        /// <summary>
        /// Configures a JNSAG edit field, reusing the current editor if it already is one. The edit
        /// style follows editType, and NoEdit gives EditStyle.None. The column's alignment wins
        /// unless it is Near, in which case the format style's alignment applies: a Near column in
        /// a Far-aligned style ends up Far.
        /// </summary>
        public void SetupEditField(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            JNSAG g;
            if (!(this.editControl is JNSAG))
                g = new JNSAG();
            else
                g = (JNSAG)this.editControl;

            switch (this.editType)
            {
                case EditType.NoEdit:
                    g.SetEditStyle(EditStyle.None);
                    break;
                case EditType.TextBox:
                    g.SetEditStyle(EditStyle.Text);
                    break;
                case EditType.Combo:
                    g.SetEditStyle(EditStyle.Combo);
                    break;
                case EditType.DropDownList:
                    g.SetEditStyle(EditStyle.DropDownList);
                    break;
            }

            g.SetPasswordChar(column.PasswordChar);

            if (column.TextAlignment != TextAlignment.Near)
                g.SetAlignment(column.TextAlignment);
            else
                g.SetAlignment(style.TextAlignment);

            // Right-to-left rendering adds DirectionRightToLeft to the column's StringFormat
            // before the editor receives it.
            System.Drawing.StringFormat formatter = column.GetTextFormatFlags(style);
            if (this.RenderRightToLeft)
                formatter.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            g.SetTextFormat(formatter);
            g.SetImageAlignment(style.ImageHorizontalAlignment);
            g.SetImageVerticalAlignment(style.ImageVerticalAlignment);

            // The selected style is built from the grid's selected style. Its empty back or fore
            // colours are then filled from the row style, so selected text gets explicit colours
            // whenever the row style has them.
            GridEXFormatStyle selectedStyle = new GridEXFormatStyle(grid.SelectedFormatStyle);
            if (selectedStyle.BackColor.IsEmpty)
                selectedStyle.BackColor = grid.RowFormatStyle.BackColor;
            if (selectedStyle.ForeColor.IsEmpty)
                selectedStyle.ForeColor = grid.RowFormatStyle.ForeColor;
            g.SelectedStyle = selectedStyle;
            g.SetAccentStart(GetStyle());
            g.SetMask(column.InputMask);
            g.SetMaskPrompt(column.MaskPrompt);
            g.SetIncludeMaskLiteral(column.IncludeLiterals);
            g.SetImage(this.cellImage);
            g.SetImageList(grid.ImageList);
            // A value list is set only when the column has one, with EditValueList preferred over
            // ValueList. Otherwise null is passed, which also clears any list left on a reused
            // editor.
            if (column.HasValueList)
            {
                if (column.EditValueList != null)
                    g.SetValueList(column.EditValueList);
                else if (column.ValueList != null)
                    g.SetValueList(column.ValueList);
            }
            else
                g.SetValueList(null);

            // Image and ImageAndText columns show an image, and Text, ImageAndText and Link
            // columns show text, so an ImageAndText column shows both.
            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                g.SetHasImage(true);
            else
                g.SetHasImage(false);

            g.SetHasText(
                column.ColumnType == ColumnType.Text ||
                column.ColumnType == ColumnType.ImageAndText ||
                column.ColumnType == ColumnType.Link);

            g.SetMultiline(column.WordWrap);
            g.SetVerticalAlignment(column.LineAlignment);
            g.SetMargins(
                column.LeftMargin,
                column.TopMargin,
                column.RightMargin,
                column.BottomMargin);
            g.BackColor = GetBackColor(grid, style);
            g.ForeColor = GetForeColor(grid, style);
            g.Font = GetFont(grid, style);
            g.SetControlFont(grid.Font);
            g.SetMaxCharLenghth(column.MaxLength);
            g.SetVisualStyles(grid.IsThemed(ThemedArea.EditControls));
            g.SetCharacterCasing(column.CharacterCasing);
            g.SetMultipleColumns(this.column.Type);
            g.SetValue(value);

            // Added back to Controls even when reused, because UnSubscribeEditControl took the old
            // editor out of Controls during Init.
            this.Controls.Add(g);
            this.editControl = g;
        }

        /// <summary>
        /// Builds a new borderless IntegerUpDown without horizontal scrolling. IntegerUpDown gives
        /// a list-style spinner and IntegerUpDownCombo a combo-style one.
        /// </summary>
        public void SetupUpDown(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            IntegerUpDown upDown = new IntegerUpDown();
            upDown.AutoSize = false;
            upDown.SetHorizontalScroll(false);
            upDown.SetIsMultiline(false);
            upDown.AutoSize = false;
            upDown.BorderStyle = BorderStyle.None;

            // Theming is turned off only when HasVisualStyle is false; otherwise the control keeps
            // its own setting.
            if (!this.HasVisualStyle)
                upDown.ControlThemedAreas = ControlThemedAreas.None;


            switch (this.editType)
            {
                case EditType.IntegerUpDown:
                    upDown.UpDownStyle = UpDownStyle.UpDownList;
                    break;
                case EditType.IntegerUpDownCombo:
                    upDown.UpDownStyle = UpDownStyle.UpDownCombo;
                    break;
            }

            if (column.TextAlignment != TextAlignment.Near)
                upDown.TextAlignment = column.TextAlignment;
            else
                upDown.TextAlignment = style.TextAlignment;

            // The order keeps the minimum from passing the maximum between the two assignments.
            // With a current range of 0..100 and a new one of 200..300, Maximum 100 < 200, so
            // Maximum becomes 300 before Minimum becomes 200. For a new range of -50..-10, Minimum
            // goes to -50 first, then Maximum to -10.
            if (upDown.Maximum < column.UpDownMinimum)
            {
                upDown.Maximum = column.UpDownMaximum;
                upDown.Minimum = column.UpDownMinimum;
            }
            else
            {
                upDown.Minimum = column.UpDownMinimum;
                upDown.Maximum = column.UpDownMaximum;
            }

            upDown.Increment = column.UpDownIncrement;
            // Lets the editor hold a null value as well as a number.
            upDown.NullBehavior = NumericEditNullBehavior.AllowNull;

            upDown.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
            upDown.ImageVerticalAlignment = style.ImageVerticalAlignment;
            upDown.Image = this.cellImage;
            upDown.ImageList = grid.ImageList;
            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                upDown.HasImage = true;
            else
                upDown.HasImage = false;

            upDown.HasText =
                column.ColumnType == ColumnType.Text ||
                column.ColumnType == ColumnType.ImageAndText ||
                column.ColumnType == ColumnType.Link;
            // Any exception from SetValue is swallowed so that colours, font and length are still
            // applied.
            try
            {
                upDown.SetValue(value);
            }
            catch { }
            upDown.BackColor = GetBackColor(grid, style);
            upDown.ForeColor = GetForeColor(grid, style);
            upDown.Font = GetFont(grid, style);
            upDown.MaxLength = column.MaxLength;

            this.Controls.Add(upDown);
            this.editControl = upDown;
        }

        /// <summary>
        /// Builds a new borderless ValueListUpDown. Here theming follows grid.IsThemed for edit
        /// controls, and the list comes from EditValueList, else ValueList. When the column has
        /// neither, no list is set.
        /// </summary>
        public void SetupValueListUpDown(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            ValueListUpDown upDown = new ValueListUpDown();
            upDown.AutoSize = false;
            upDown.SetHorizontalScroll(false);
            upDown.SetIsMultiline(false);
            upDown.AutoSize = false;
            upDown.BorderStyle = BorderStyle.None;

            if (!grid.IsThemed(ThemedArea.EditControls))
                upDown.ControlThemedAreas = ControlThemedAreas.None;


            switch (this.editType)
            {
                case EditType.ValueListUpDown:
                    upDown.UpDownStyle = UpDownStyle.UpDownList;
                    break;
                case EditType.ValueListUpDownCombo:
                    upDown.UpDownStyle = UpDownStyle.UpDownCombo;
                    break;
            }

            if (column.TextAlignment != TextAlignment.Near)
                upDown.TextAlignment = column.TextAlignment;
            else
                upDown.TextAlignment = style.TextAlignment;

            upDown.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
            upDown.ImageVerticalAlignment = style.ImageVerticalAlignment;
            upDown.Image = this.cellImage;
            upDown.ImageList = grid.ImageList;

            if (column.EditValueList != null)
                upDown.SetValueList(column.EditValueList);
            else if (column.ValueList != null)
                upDown.SetValueList(column.ValueList);

            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                upDown.HasImage = true;
            else
                upDown.HasImage = false;

            upDown.HasText =
                column.ColumnType == ColumnType.Text ||
                column.ColumnType == ColumnType.ImageAndText ||
                column.ColumnType == ColumnType.Link;
            // SetBindableExceptionEnabled(false) runs only if assigning Value did not throw, since
            // an exception jumps straight to the empty catch.
            try
            {
                upDown.Value = value;
                upDown.SetBindableExceptionEnabled(false);
            }
            catch
            {
            }
            upDown.BackColor = GetBackColor(grid, style);
            upDown.ForeColor = GetForeColor(grid, style);
            upDown.Font = GetFont(grid, style);
            upDown.MaxLength = column.MaxLength;
            upDown.CharacterCasing = column.CharacterCasing;

            this.Controls.Add(upDown);
            this.editControl = upDown;
        }

        /// <summary>
        /// Routes the editor's focus, key, mouse and click events to handlers that raise them again
        /// from this host, and attaches the type-specific handlers. It must be paired with
        /// UnSubscribeEditControl before the editor changes; subscribing twice to one editor would
        /// deliver each event twice.
        /// </summary>
        private void SubscribeEditControl()
        {
            if (editControl != null)
            {
                // With CausesValidation false on the editor, focus moving into it raises no
                // Validating on the control that loses focus.
                editControl.CausesValidation = false;

                editControl.GotFocus += new EventHandler(GotFocusHandler);
                editControl.LostFocus += new EventHandler(LostFocusHandler);
                editControl.MouseWheel += new MouseEventHandler(MouseWheelHandler);
                editControl.KeyPress += new KeyPressEventHandler(KeyPressHandler);
                editControl.KeyDown += new KeyEventHandler(KeyDownHandler);
                editControl.KeyUp += new KeyEventHandler(KeyUpHandler);

                editControl.MouseDown += new MouseEventHandler(MouseDownHandler);
                editControl.MouseMove += new MouseEventHandler(MouseMoveHandler);
                editControl.MouseUp += new MouseEventHandler(MouseUpHandler);
                editControl.Click += new EventHandler(ClickHandler);
                editControl.DoubleClick += new EventHandler(DoubleClickHandler);

                // JNSV editors report drop-down opening and cancelling, Escape and changes. JNSAF
                // and IntegerUpDown report changes only, and no other editor raises Changed
                // through this host.
                if (editControl is JNSV)
                {
                    JNSV jnsv = (JNSV)editControl;
                    jnsv.SetDroppingListHandler(new JNSAN(JNSAE_DroppingListCancel));
                    jnsv.SetEscapeHandler(new EventHandler(EscapeHandler));
                    jnsv.SetChangeHandler(new EventHandler(ChangedHandler));
                    jnsv.SetListHandler(new EventHandler(DroppingListHandler));
                }
                else if (editControl is JNSAF)
                    ((JNSAF)editControl).SetChangeHandler(new EventHandler(ChangedHandler));
                else if(editControl is IntegerUpDown)
                    ((IntegerUpDown)editControl).BindableValueChanged += new EventHandler(ChangedHandler);
            }
        }

        /// <summary>
        /// Builds a new JNSAO over the column's DropDown, with a combo or drop-down list style
        /// chosen by editType. Top and bottom margins are reduced by one each: margins 2,3,2,3
        /// become 2,2,2,2.
        /// </summary>
        public void SetupMultiColumnCombo(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            JNSAO g = new JNSAO(column.DropDown);

            switch (this.editType)
            {
                case EditType.MultiColumnCombo:
                    g.SetEditStyle(EditStyle.Combo);
                    break;
                case EditType.MultiColumnDropDown:
                    g.SetEditStyle(EditStyle.DropDownList);
                    break;
            }

            if (column.TextAlignment != TextAlignment.Near)
                g.SetAlignment(column.TextAlignment);
            else
                g.SetAlignment(style.TextAlignment);

            g.SetMask(column.InputMask);
            g.SetAccentStart(GetStyle());
            g.SetMaskPrompt(column.MaskPrompt);
            g.SetIncludeMaskLiteral(column.IncludeLiterals);
            g.SetImage(this.cellImage);
            g.SetImageList(grid.ImageList);
            g.SetTextFormat(column.GetTextFormatFlags(style));
            g.SetImageAlignment(style.ImageHorizontalAlignment);
            g.SetImageVerticalAlignment(style.ImageVerticalAlignment);
            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                g.SetHasImage(true);
            else
                g.SetHasImage(false);
            g.SetHasText(column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText
                || column.ColumnType == ColumnType.Link);

            g.SetMultiline(column.WordWrap);
            g.SetVerticalAlignment(column.LineAlignment);
            g.SetMargins(
                column.LeftMargin,
                column.TopMargin - 1,
                column.RightMargin,
                column.BottomMargin - 1);
            g.SetValue(value);
            g.BackColor = GetBackColor(grid, style);
            g.ForeColor = GetForeColor(grid, style);
            g.Font = GetFont(grid, style);
            g.SetMaxCharLenghth(column.MaxLength);
            g.SetVisualStyles(this.HasVisualStyle);
            g.SetCharacterCasing(column.CharacterCasing);
            this.Controls.Add(g);
            this.editControl = g;
        }

        /// <summary>
        /// Builds a new JNSW editor; CalendarCombo gives a combo style and CalendarDropDown a
        /// drop-down list. The Today and None captions come from the grid's built-in texts, and the
        /// column's FormatString is passed on. Top and bottom margins drop by one as in
        /// SetupMultiColumnCombo.
        /// </summary>
        public void SetupCalendarCombo(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            JNSW g = new JNSW();

            switch (this.editType)
            {
                case EditType.CalendarCombo:
                    g.SetEditStyle(EditStyle.Combo);
                    break;
                case EditType.CalendarDropDown:
                    g.SetEditStyle(EditStyle.DropDownList);
                    break;
            }

            if (column.TextAlignment != TextAlignment.Near)
                g.SetAlignment(column.TextAlignment);
            else
                g.SetAlignment(style.TextAlignment);

            g.SetTextFormat(column.GetTextFormatFlags(style));
            g.SetImageAlignment(style.ImageHorizontalAlignment);
            g.SetImageVerticalAlignment(style.ImageVerticalAlignment);
            // The grid's selected style is assigned directly, without the colour fallbacks
            // SetupEditField applies.
            g.SelectedStyle = grid.SelectedFormatStyle;
            g.TodayButtonText = grid.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton];
            g.NoneButtonText = grid.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton];
            g.SetMask(column.InputMask);
            g.SetMaskPrompt(column.MaskPrompt);
            g.SetIncludeMaskLiteral(column.IncludeLiterals);
            g.SetImage(this.cellImage);
            g.SetImageList(grid.ImageList);
            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                g.SetHasImage(true);
            else
                g.SetHasImage(false);
            g.SetFormatString(column.FormatString);
            g.SetHasText(column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText
                || column.ColumnType == ColumnType.Link);
            g.SetAccentStart(cs);
            g.SetMultiline(column.WordWrap);
            g.SetVerticalAlignment(column.LineAlignment);
            g.SetMargins(
                column.LeftMargin,
                column.TopMargin - 1,
                column.RightMargin,
                column.BottomMargin - 1);
            g.SetValue(value);
            g.BackColor = GetBackColor(grid, style);
            g.ForeColor = GetForeColor(grid, style);
            g.Font = GetFont(grid, style);
            g.SetMaxCharLenghth(column.MaxLength);
            g.SetVisualStyles(this.HasVisualStyle);
            g.SetCharacterCasing(column.CharacterCasing);

            this.Controls.Add(g);
            this.editControl = g;
        }

        /// <summary>
        /// True when focus is anywhere inside, including the hosted editor, so the host counts as
        /// focused while the user types in its editor.
        /// </summary>
        public override bool Focused
        {
            get
            {
                return ContainsFocus;
            }
        }

        /// <summary>
        /// Focus loss in the editor is raised as this host's LostFocus, and wheel movement in the
        /// editor as its MouseWheel.
        /// </summary>
        private void LostFocusHandler(object sender, EventArgs e)
        {
            base.OnLostFocus(e);
        }

        private void MouseWheelHandler(object sender, MouseEventArgs e)
        {
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Raises GotFocus for the editor's focus unless OnGotFocus is forwarding it. When a click
        /// focuses the host, OnGotFocus raises GotFocus once, and the forwarded focus on the editor
        /// adds no second event.
        /// </summary>
        private void GotFocusHandler(object sender, EventArgs e)
        {
            if (!wasInFocus)
            {
                base.OnGotFocus(e);
            }
        }

        /// <summary>
        /// Focuses the editor, through JNSV's own InSetFocus for those, or this host when there is
        /// no editor. Any exception yields false instead of propagating.
        /// </summary>
        [UIPermission(SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
        public bool InSetFocus()
        {
            try
            {
                if (editControl != null)
                {
                    if (editControl is JNSV)
                        return ((JNSV)editControl).InSetFocus();
                    else
                        return editControl.Focus();
                }
                else
                    return Focus();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// rectangle is the cell area and sizeBounds the area the host may occupy. When the cell
        /// sticks out, the host takes only the intersection and the editor is shifted by the
        /// clipped amount. With rectangle X=10, Width=100 and sizeBounds Left=30, shiftedBounds
        /// gets X=-20 and Width 100. The host Bounds get X=30 and Width 80, so the editor keeps its
        /// screen position.
        /// </summary>
        internal void SetExternalBounds(Rectangle rectangle, Rectangle sizeBounds)
        {
            if (sizeBounds.Left > rectangle.Left ||
                sizeBounds.Right < rectangle.Right || sizeBounds.Bottom < rectangle.Bottom || sizeBounds.Top > rectangle.Top)
            {
                shiftedBounds = rectangle;

                // Clipping only on the right or bottom leaves the editor unshifted, with X or Y at
                // 0.
                if (sizeBounds.Left > rectangle.Left)
                    shiftedBounds.X -= sizeBounds.Left;
                else
                    shiftedBounds.X = 0;

                if (sizeBounds.Top > rectangle.Top)
                    shiftedBounds.Y -= sizeBounds.Top;
                else
                    shiftedBounds.Y = 0;

                rectangle = Rectangle.Intersect(sizeBounds, rectangle);

                Bounds = rectangle;
                UpdateSize();
            }
            else
            {
                // The cell lies fully inside, so the editor fills the host from its origin at the
                // cell's full size.
                shiftedBounds = rectangle;
                shiftedBounds.Location = new Point(0, 0);
                Bounds = rectangle;
                UpdateSize();
            }
        }

        /// <summary>
        /// Change notifications from the subscribed editor types all come out as this host's
        /// Changed event.
        /// </summary>
        private void ChangedHandler(object sender, EventArgs e)
        {
            OnChange(e);
        }

        /// <summary>
        /// Escape reported by a JNSV editor becomes the Cancelled event.
        /// </summary>
        private void EscapeHandler(object sender, EventArgs e)
        {
            OnEscapeKey(e);
        }

        /// <summary>
        /// Key down and up go through this host's overrides, so the Delete handling in OnKeyDown
        /// also sees keys typed in the editor. KeyPress, mouse and click events go straight to the
        /// base raisers.
        /// </summary>
        private void KeyDownHandler(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        private void KeyUpHandler(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        private void KeyPressHandler(object sender, KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Mouse arguments are passed through GridEXUtilities.GetEventArgs with the sending control
        /// and this host before being raised.
        /// </summary>
        private void MouseDownHandler(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(GridEXUtilities.GetEventArgs((Control)sender, this, e));
        }

        private void MouseUpHandler(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(GridEXUtilities.GetEventArgs((Control)sender, this, e));
        }

        private void MouseMoveHandler(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(GridEXUtilities.GetEventArgs((Control)sender, this, e));
        }

        private void ClickHandler(object sender, EventArgs e)
        {
            base.OnClick(e);
        }

        private void DoubleClickHandler(object sender, EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// When the host itself gets focus, it passes focus on to the editor unless the editor
        /// already holds it. wasInFocus is set around the call so that GotFocusHandler and a
        /// re-entrant OnGotFocus skip their work, and then it is cleared.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (editControl != null && !wasInFocus && !editControl.ContainsFocus)
            {
                wasInFocus = true;
                GridEXUtilities.Focus(editControl);
                wasInFocus = false;
            }
        }

        /// <summary>
        /// An empty BackColorInternal on the format style falls back to the grid's back colour;
        /// GetForeColor does the same with ForeColor.
        /// </summary>
        private Color GetBackColor(GridEX grid, GridEXFormatStyle fs)
        {
            if (fs.BackColorInternal == Color.Empty)
                return grid.BackColor;
            else
                return fs.BackColorInternal;
        }

        private Color GetForeColor(GridEX grid, GridEXFormatStyle fs)
        {
            if (fs.ForeColor == Color.Empty)
                return grid.ForeColor;
            else
                return fs.ForeColor;
        }

        /// <summary>
        /// Returns a clone, so each editor gets its own Font instance, separate from the one the
        /// format style returns.
        /// </summary>
        private Font GetFont(GridEX grid, GridEXFormatStyle fs)
        {
            return (Font)fs.GetFont(grid.Font).Clone();
        }

        /// <summary>
        /// Removes the handlers SubscribeEditControl added. Removing a new delegate instance works
        /// because delegate removal compares target and method. The editor is then taken out of
        /// Controls, but editControl stays set, which is what lets SetupEditField reuse a JNSAG.
        /// </summary>
        internal void UnSubscribeEditControl()
        {
            if (editControl != null && editColumn != null)
            {
                editControl.GotFocus -= new EventHandler(GotFocusHandler);
                editControl.LostFocus -= new EventHandler(LostFocusHandler);
                editControl.MouseWheel -= new MouseEventHandler(MouseWheelHandler);
                editControl.KeyPress -= new KeyPressEventHandler(KeyPressHandler);
                editControl.KeyDown -= new KeyEventHandler(KeyDownHandler);
                editControl.KeyUp -= new KeyEventHandler(KeyUpHandler);

                editControl.MouseDown -= new MouseEventHandler(MouseDownHandler);
                editControl.MouseMove -= new MouseEventHandler(MouseMoveHandler);
                editControl.MouseUp -= new MouseEventHandler(MouseUpHandler);
                editControl.Click -= new EventHandler(ClickHandler);
                editControl.DoubleClick -= new EventHandler(DoubleClickHandler);

                if (editControl is JNSV)
                {
                    JNSV jnsv = (JNSV)editControl;
                    jnsv.RemoveDroppingListHandler(new JNSAN(JNSAE_DroppingListCancel));
                    jnsv.RemoveEscapeHandler(new EventHandler(EscapeHandler));
                    jnsv.RemoveChangeHandler(new EventHandler(ChangedHandler));
                    jnsv.RemoveListHandler(new EventHandler(DroppingListHandler));
                }
                else if (editControl is JNSAF)
                    ((JNSAF)editControl).RemoveChangeHandler(new EventHandler(ChangedHandler));
                else if(editControl is IntegerUpDown)
                    ((IntegerUpDown)editControl).BindableValueChanged -= new EventHandler(ChangedHandler);

                if (editControl != null && this.Controls.Contains(editControl))
                    this.Controls.Remove(editControl);
            }
        }

        internal ControlStyle GetStyle()
        {
            return this.cs;
        }

        /// <summary>
        /// Overload beside Control.SetStyle(ControlStyles, bool) that only stores the accent style.
        /// The Setup methods read it while building, so it must be set before Init to reach that
        /// editor.
        /// </summary>
        internal void SetStyle(ControlStyle style)
        {
            this.cs = style;
        }

        public Control GetEditControl()
        {
            return editControl;
        }

        internal event EventHandler DroppingList;

        protected virtual void OnDroppingList(EventArgs e)
        {
            if (DroppingList != null)
                DroppingList(this, e);
        }

        /// <summary>
        /// Runs when a JNSV editor is about to show its list, and DroppingList subscribers run
        /// first. In filter mode with FilterEditType Combo or DropDownList, the JNSAG gets
        /// EditValueList or else the column's distinct values. In cell mode a JNSAG gets
        /// EditValueList or ValueList, and a JNSAO gets the column's DropDown.
        /// </summary>
        private void DroppingListHandler(object sender, EventArgs e)
        {
            OnDroppingList(e);
            if (this.isEditTypeFilterMode)
            {
                if (this.column.FilterEditType == FilterEditType.Combo ||
                    this.column.FilterEditType == FilterEditType.DropDownList)
                {
                    // The cast holds because Combo and DropDownList filters map to edit types that
                    // the filter Init builds with SetupEditField, which creates a JNSAG.
                    if (this.column.EditValueList != null)
                    {
                        ((JNSAG)this.editControl).SetValueList(this.column.EditValueList);
                    }
                    else
                    {
                        ((JNSAG)this.editControl).SetValueList(this.column.GetValueListDistinct());
                    }
                }
            }
            else if (this.editControl is JNSAG)
            {
                if (this.column.EditValueList != null)
                    ((JNSAG)this.editControl).SetValueList(this.column.EditValueList);
                else
                    ((JNSAG)this.editControl).SetValueList(this.column.ValueList);
            }
            else if (this.editControl is JNSAO)
                ((JNSAO)this.editControl).DropDown = this.column.DropDown;
        }

        /// <summary>
        /// A cancelled drop-down from a JNSV editor is raised as DroppingListCancel through
        /// OnDropDownHide.
        /// </summary>
        private void JNSAE_DroppingListCancel(object sender, JNSAM e)
        {
            this.OnDropDownHide(e);
        }

        public event JNSAN DroppingListCancel;

        protected virtual void OnDropDownHide(JNSAM e)
        {
            if (DroppingListCancel != null)
                DroppingListCancel(this, e);
        }

        public event EventHandler Changed;

        protected virtual void OnChange(EventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }


        internal event EventHandler Cancelled;

        protected virtual void OnEscapeKey(EventArgs e)
        {
            if (Cancelled != null)
                Cancelled(this, e);
        }

        /// <summary>
        /// Opens the drop control of a JNSV editor; any other editor is left as it is.
        /// </summary>
        internal void ShowDropDown()
        {
            if (editControl != null && editControl is JNSV)
                ((JNSV)editControl).ShowDropControl(true);
        }

        /// <summary>
        /// Returns false for editors other than JNSAG and JNSAO, and also when no editor is
        /// attached.
        /// </summary>
        public bool IsDropDownClosed()
        {
            if (editControl is JNSAG)
                return ((JNSAG)editControl).IsDropDownClosed();
            else if (editControl is JNSAO)
                return ((JNSAO)editControl).IsDropDownClosed();
            else
                return false;
        }

        /// <summary>
        /// Passes a character to the editor, with the first matching type test winning. Editors of
        /// other types ignore it.
        /// </summary>
        public void KeyPress(char c)
        {
            if (editControl is Janus.Windows.GridEX.EditControls.Calendar.JNSW)
                ((Janus.Windows.GridEX.EditControls.Calendar.JNSW)editControl).KeyPress(c);
            else if (editControl is JNSAG)
                ((JNSAG)editControl).KeyPress(c);
            else if (editControl is JNSAF)
                ((JNSAF)editControl).KeyPress(c);
            else if (editControl is JNSAO)
                ((JNSAO)editControl).KeyPress(c);
            else if (editControl is IntegerUpDown)
                ((IntegerUpDown)editControl).KeyPress(c);
            else if (editControl is ValueListUpDown)
                ((ValueListUpDown)editControl).KeyPress(c);

        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Hiding the host also closes a JNSV editor's drop control, so the popup does not stay
            // open on its own.
            if (!this.Visible && editControl is JNSV)
                ((JNSV)editControl).ShowDropControl(false);
        }

        internal bool IsDroppedDown()
        {
            return editControl is JNSV && ((JNSV)editControl).IsDroppedDown();
        }

        /// <summary>
        /// Unlike ShowDropDown(), which calls ShowDropControl(true) to open the list, this only
        /// passes the flag to SetShowPopup.
        /// </summary>
        internal void ShowDropDown(bool p)
        {
            if (editControl is JNSV)
                ((JNSV)editControl).SetShowPopup(p);
        }

        /// <summary>
        /// Null for any editor that is not a JNSV.
        /// </summary>
        internal Control GetDropControl()
        {
            if (editControl is JNSV)
                return ((JNSV)editControl).GetDropControl();
            return null;
        }

        internal void GotoDate(int p)
        {
        }

        /// <summary>
        /// Selects all text in the inner text box of a JNSV or UpDownBase editor when it has one.
        /// Other editors are left untouched.
        /// </summary>
        internal void SelectAll()
        {
            if (editControl is JNSV)
            {
                JNSV jnsvEditControl = (JNSV)editControl;
                if (jnsvEditControl.InnerTextBox != null)
                    jnsvEditControl.InnerTextBox.SelectAll();
            }
            else if (editControl is UpDownBase)
            {
                UpDownBase upDown = (UpDownBase)editControl;
                if (upDown.TextBox != null)
                    upDown.TextBox.SelectAll();
            }
        }

        /// <summary>
        /// Resets the mask buffer of a JNSV editor; other editors are unaffected.
        /// </summary>
        internal void RefreshMask()
        {
            if (editControl is JNSV)
            {
                JNSV jnsvEditControl = (JNSV)editControl;
                jnsvEditControl.ResetMaskBuffer();
            }
        }

        /// <summary>
        /// Stores the width in a JNSV editor's rectWidth field; for other editors the call does
        /// nothing.
        /// </summary>
        internal void SetRectangle(int width)
        {
            if (editControl is JNSV)
            {
                JNSV jnsvEditControl = (JNSV)editControl;
                jnsvEditControl.rectWidth = width;
            }
        }

        /// <summary>
        /// Returns the inner text box of the text-based editors. It returns null for the JNSAF
        /// built by SetupCheck, for Custom controls and when there is no editor.
        /// </summary>
        internal TextBox GetTextBox()
        {
            if (editControl is Calendar.JNSW)
                return ((Calendar.JNSW)editControl).InnerTextBox;
            else if (editControl is JNSAG)
                return ((JNSAG)editControl).InnerTextBox;
            else if (editControl is JNSAO)
                return ((JNSAO)editControl).InnerTextBox;
            else if (editControl is IntegerUpDown)
                return ((IntegerUpDown)editControl).TextBox;
            else if (editControl is ValueListUpDown)
                return ((ValueListUpDown)editControl).TextBox;
            return null;
        }
    }
}
