using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;
using CalendarEditor = Janus.Windows.GridEX.EditControls.Calendar.Januse;

namespace Janus.Windows.GridEX.EditControls
{
    /// <summary>
	/// Represents the custom editor in GridEX.
	/// </summary>
	internal partial class Janusf : Control
    {
        /// <summary>
        /// The column being edited. EditText, AttachEditor and Editor_EditingStart read it, so
        /// BeginEdit or BeginFilterEdit must set it before they run.
        /// </summary>
        internal GridEXColumn column;
        /// <summary>
        /// Button state shared by painting and mouse handling. Its aaj rectangle is both the
        /// hit-test and the paint area, and ButtonHot and ButtonPressed wrap its c and b flags.
        /// </summary>
        private Internal.Janusb buttonInfo;
        private Rectangle backgroundBounds;
        /// <summary>
        /// True from a left press inside the button rectangle until the mouse is released or
        /// leaves. OnMouseUp raises ButtonClick only while this is set.
        /// </summary>
        private bool buttonCaptured;
        private EventHandler buttonClickHandler;
        /// <summary>
        /// Image of the cell being edited. Only BeginEdit sets it, and it is passed to each editor
        /// that the Create methods build.
        /// </summary>
        private Image cellImage;
        /// <summary>
        /// Set together with column. DetachEditor does nothing while this is still null, so the
        /// first edit skips unhooking.
        /// </summary>
        private GridEXColumn boundColumn;
        /// <summary>
        /// Value the cell held when editing began. EditText returns it for Custom columns instead
        /// of reading the control.
        /// </summary>
        private object initialValue;
        /// <summary>
        /// True between BeginFilterEdit and the next BeginEdit. It changes the checkbox null value,
        /// the button drawing in OnPaint and the list source chosen in Editor_EditingStart.
        /// </summary>
        private bool filterEditing;
        /// <summary>
        /// Edit type in effect for the current cell, which can differ from column.EditType: filter
        /// editing maps it from FilterEditType, and a table that disallows editing forces NoEdit.
        /// </summary>
        private EditType editType;
        private GridEX ownerGrid;
        /// <summary>
        /// Width reserved for the cell button when the cell is not editable.
        /// </summary>
        internal int buttonWidth;
        /// <summary>
        /// Editor rectangle in this host's coordinates, set by SetEditorBounds. It can start at
        /// negative coordinates when the host is clipped.
        /// </summary>
        private Rectangle editBounds;
        /// <summary>
        /// Set around the editControl.Focus call in OnGotFocus so that Editor_GotFocus does not
        /// raise GotFocus a second time for the same focus move.
        /// </summary>
        private bool focusingEditor;
        private ControlStyle controlStyle;
        private EventHandler editingStartHandler;
        private Janusq validatingHandler;
        private EventHandler valueChangeHandler;
        private EventHandler selectionChangedHandler;
        private EventHandler recalculateSizeHandler;
        /// <summary>
        /// Grid HideSelection value saved by Editor_HighlightSelection. When
        /// hideSelectionOverridden is set, OnEditValidating writes it back and clears the flag.
        /// </summary>
        private HideSelection savedHideSelection;
        private ButtonStyle buttonStyle;
        private Image buttonImage;
        private bool useTheme;
        /// <summary>
        /// Parent that a custom editor had before it was borrowed. RestoreCustomControl adds the
        /// control back to it.
        /// </summary>
        private Control customControlParent;
        /// <summary>
        /// Set for NoEdit cells and exposed through IsNoEdit. Both Begin methods reset it to false
        /// before choosing the editor.
        /// </summary>
        private bool noEdit;
        /// <summary>
        /// The single active child editor. DetachEditor removes it from Controls but keeps this
        /// reference, which lets CreateTextEditor reuse an existing Janusg. It also lets a NoEdit
        /// cell still see the previous editor here.
        /// </summary>
        private Control editControl;
        private bool hideSelectionOverridden;

        /// <summary>
        /// Releases the resources used by Janusf.
        /// </summary>
        /// <param name="disposing">Set to true to release both managed and unmanaged resources; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets the Button style
        /// </summary>
        public ButtonStyle ButtonStyle
        {
            get { return this.buttonStyle; }
            set
            {
                if (value != this.buttonStyle)
                {
                    this.buttonStyle = value;
                    // Only a real change calls d(). Assigning the current style again does
                    // nothing.
                    this.d();
                }
            }
        }

        /// <summary>
        /// Processes the keys pressed by the user when he uses the control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Delete in a NoEdit column is passed to the grid's Delete, and the key still goes to
            // base so KeyDown subscribers see it. Editor_KeyDown calls this override, so a Delete
            // pressed inside the child editor takes the same path.
            if (e.KeyCode == Keys.Delete && this.column != null && this.column.EditType == EditType.NoEdit
                && this.column.GridEX != null)
            {
                this.column.GridEX.Delete();
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Gets or sets the Image for the button cell.
        /// </summary>
        public Image ButtonImage
        {
            get { return this.buttonImage; }
            set
            {
                if (this.buttonImage != value)
                {
                    this.buttonImage = value;
                    // Only the Image style paints buttonImage in OnPaint, so the other styles need
                    // no repaint when the image changes.
                    if (this.buttonStyle == ButtonStyle.Image)
                        base.Invalidate();
                }
            }
        }

        internal void FixScroll()
        {
            // Only Janusg and Janusd editors take part. Any other editor type, or no editor, makes
            // this a no-op.
            if (this.editControl is Janusg)
                ((Janusg)this.editControl).g();
            else if (this.editControl is Janusd)
                ((Janusd)this.editControl).c();
        }

        /// <summary>
        /// Gets or sets the value of the embedded cell.
        /// </summary>
        public object EditText
        {
            get
            {
                // Reads the value from whichever editor type is active. A Custom column with any
                // other control, or with no control, returns the value captured at the start of
                // editing rather than reading the control. Every other case yields null. column
                // must already be set, because it is read when no editor type matches.
                if (this.editControl is CalendarEditor)
                    return ((CalendarEditor)this.editControl).e();
                if (this.editControl is Janusg)
                    return ((Janusg)this.editControl).i();
                if (this.editControl is Janust)
                    return ((Janust)this.editControl).j();
                if (this.editControl is Janusd)
                    return ((Janusd)this.editControl).d();
                if (this.editControl is IntegerUpDown)
                    return ((IntegerUpDown)this.editControl).BindableValue;
                if (this.editControl is ValueListUpDown)
                    return ((ValueListUpDown)this.editControl).Value;
                if (this.column.EditType == EditType.Custom)
                    return this.initialValue;
                return null;
            }
            set
            {
                // Writes to the same editor types the getter reads. With a custom control or no
                // editor the value is dropped, and initialValue is left unchanged.
                if (this.editControl is CalendarEditor)
                    ((CalendarEditor)this.editControl).b(value);
                else if (this.editControl is Janusg)
                    ((Janusg)this.editControl).b(value);
                else if (this.editControl is Janust)
                    ((Janust)this.editControl).f(value);
                else if (this.editControl is Janusd)
                    ((Janusd)this.editControl).b(value);
                else if (this.editControl is IntegerUpDown)
                    ((IntegerUpDown)this.editControl).BindableValue = value;
                else if (this.editControl is ValueListUpDown)
                    ((ValueListUpDown)this.editControl).Value = value;
            }
        }

        /// <summary>
        /// Indicates whether the value of the cell has changed.
        /// </summary>
        public bool EditTextChanged
        {
            get
            {
                // UpDownBase covers both IntegerUpDown and ValueListUpDown, whose DataChanged flag
                // is reported. A custom control or no editor reports false.
                if (this.editControl is CalendarEditor)
                    return ((CalendarEditor)this.editControl).l();
                if (this.editControl is Janusg)
                    return ((Janusg)this.editControl).l();
                if (this.editControl is Janust)
                    return ((Janust)this.editControl).l();
                if (this.editControl is Janusd)
                    return ((Janusd)this.editControl).f();
                if (this.editControl is UpDownBase)
                    return ((UpDownBase)this.editControl).DataChanged;
                return false;
            }
            set
            {
                // Clears or sets the change flag on the same editor types. Controls that match
                // none of them ignore the assignment.
                if (this.editControl is CalendarEditor)
                    ((CalendarEditor)this.editControl).a(value);
                else if (this.editControl is Janusg)
                    ((Janusg)this.editControl).a(value);
                else if (this.editControl is Janust)
                    ((Janust)this.editControl).d(value);
                else if (this.editControl is Janusd)
                    ((Janusd)this.editControl).d(value);
                else if (this.editControl is UpDownBase)
                    ((UpDownBase)this.editControl).DataChanged = value;
            }
        }

        /// <summary>
        /// Tries the themed drawing of the button rectangle with the hot (c) and pressed (b) flags
        /// and reports whether it succeeded. OnPaint falls back to controlStyle.a when this returns
        /// false. For Ellipsis, a successful themed face is followed by Style.b drawing over it
        /// with buttonInfo.e also passed. Any other style uses the same themed face call without
        /// the extra step.
        /// </summary>
        private bool DrawThemedButton(Graphics graphics)
        {
            if (this.buttonStyle == ButtonStyle.DownArrow)
            {
                return Internal.Janusc.k(graphics, this.buttonInfo.aaj, this.buttonInfo.c, this.buttonInfo.b, true);
            }
            if (this.buttonStyle == ButtonStyle.Ellipsis)
            {
                if (Internal.Janusc.a(graphics, this.buttonInfo.aaj, this.Font, "", this.buttonInfo.c, this.buttonInfo.b,
                    TextAlignment.Far, TextAlignment.Center, false))
                {
                    this.Style.b(graphics, this.buttonInfo.aaj, this.buttonInfo.b,
                        this.buttonInfo.c, this.buttonInfo.e);
                    return true;
                }
                return false;
            }
            return Internal.Janusc.a(graphics, this.buttonInfo.aaj, this.Font, "", this.buttonInfo.c, this.buttonInfo.b,
                TextAlignment.Far, TextAlignment.Center, false);
        }

        /// <summary>
        /// Gets or sets whether themes are used for drawing the control when applicable.
        /// </summary>
        internal bool UseTheme
        {
            get { return this.useTheme; }
            set
            {
                // The new setting is pushed to the child by type, because each editor family takes
                // its own theme setting: Januss through h, Janust through f, and up-down editors
                // through All or None themed areas. This control is then repainted for its button.
                if (this.useTheme != value)
                {
                    this.useTheme = value;
                    if (this.editControl is Januss)
                        ((Januss)this.editControl).h(this.useTheme);
                    else if (this.editControl is Janust)
                        ((Janust)this.editControl).f(this.useTheme);
                    else if (this.editControl is UpDownBase)
                        ((UpDownBase)this.editControl).ThemedAreas =
                             this.useTheme ? UpDownThemedArea.All : UpDownThemedArea.None;
                    base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Occurs when the control is painted.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Clears backgroundBounds with BackColor before the button is drawn. The brush is
            // disposed right after use.
            Brush brush = new SolidBrush(this.BackColor);
            pe.Graphics.FillRectangle(brush, this.backgroundBounds);
            brush.Dispose();

            // Nothing beyond the background is drawn unless buttonInfo.d is set.
            if (this.buttonInfo.d)
            {
                // Themed drawing needs both useTheme and Internal.Janusc.b() to be true. Otherwise
                // the button face comes from controlStyle.a.
                if (this.useTheme && Internal.Janusc.b())
                {
                    // In filter editing, the themed button comes from a Janush built on the owning
                    // grid. The method returns early, so the glyph switch below is skipped.
                    if (this.filterEditing)
                    {
                        Internal.Janush themedButton = new Internal.Janush((GridEX)this.Style.hd);
                        themedButton.a(pe.Graphics, this.buttonInfo.aaj, 14, this.buttonInfo.c, this.buttonInfo.b, !this.buttonInfo.e);
                        return;
                    }
                    if (!this.DrawThemedButton(pe.Graphics))
                        this.controlStyle.a(pe.Graphics, this.buttonInfo.aaj, this.buttonInfo.c, this.buttonInfo.b);
                }
                else
                    this.controlStyle.a(pe.Graphics, this.buttonInfo.aaj, this.buttonInfo.c, this.buttonInfo.b);

                // Draws the glyph over the button face according to buttonStyle. Styles not listed
                // here get only the face.
                switch (this.buttonStyle)
                {
                    case ButtonStyle.DownArrow:
                        this.controlStyle.a(pe.Graphics, this.buttonInfo.aaj, 1, this.buttonInfo.b, this.buttonInfo.c, this.buttonInfo.e);
                        break;
                    case ButtonStyle.Ellipsis:
                        this.controlStyle.b(pe.Graphics, this.buttonInfo.aaj, this.buttonInfo.b, this.buttonInfo.c, this.buttonInfo.e);
                        break;
                    case ButtonStyle.Image:
                        // Centres the image with integer division. For example, a 17-wide button
                        // at Left 80 with an 11-wide image puts the image at x = 80 + (17 - 11) /
                        // 2 = 83. The same arithmetic applies vertically.
                        if (this.buttonImage != null)
                            pe.Graphics.DrawImage(this.buttonImage,
                                this.buttonInfo.aaj.Left + (this.buttonInfo.aaj.Width - this.buttonImage.Width) / 2,
                                this.buttonInfo.aaj.Top + (this.buttonInfo.aaj.Height - this.buttonImage.Height) / 2);
                        break;
                }
            }
        }

        private bool ButtonHot
        {
            // Hot state lives in buttonInfo.c.
            get { return this.buttonInfo.c; }
            set
            {
                // A change repaints the button rectangle only when controlStyle.a returns true.
                // That call is given whether themed drawing is active, and otherwise the new hot
                // state waits for the next full paint.
                if (value != this.buttonInfo.c)
                {
                    this.buttonInfo.c = value;
                    if (this.controlStyle.a(this.useTheme && Internal.Janusc.b()))
                        base.Invalidate(this.buttonInfo.aaj);
                }
            }
        }

        private bool ButtonPressed
        {
            get { return this.buttonInfo.b; }
            set
            {
                // Every real change of the pressed flag repaints just the button rectangle, so
                // dragging in and out of the button redraws only that area.
                if (value != this.buttonInfo.b)
                {
                    this.buttonInfo.b = value;
                    base.Invalidate(this.buttonInfo.aaj);
                }
            }
        }

        /// <summary>
        /// Processes mouse down events.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Clicking the host area outside the child moves focus into the editor first. A left
            // press clears the hot look. Inside a shown button, it also starts capture, so later
            // moves and the release are judged against the button.
            base.OnMouseDown(e);
            if (!base.ContainsFocus)
                this.FocusEditor();
            if (e.Button == MouseButtons.Left)
            {
                this.ButtonHot = false;
                if (this.buttonInfo.d && this.buttonInfo.aaj.Contains(e.X, e.Y))
                {
                    this.buttonCaptured = true;
                    this.ButtonPressed = true;
                }
            }
        }

        /// <summary>
        /// Processes mouse move events.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While captured, the button looks pressed only while the pointer is inside it, so
            // dragging out and back toggles it. Without capture and with no mouse button held,
            // moves only update the hot state.
            base.OnMouseMove(e);
            if (this.buttonCaptured)
                this.ButtonPressed = this.buttonInfo.aaj.Contains(e.X, e.Y);
            else if (e.Button == MouseButtons.None)
            {
                if (this.buttonInfo.d)
                    this.ButtonHot = this.buttonInfo.aaj.Contains(e.X, e.Y);
            }
        }

        /// <summary>
        /// Processes mouse up events.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // ButtonClick fires only when the press began on the button and the release is also
            // inside it. Capture and the pressed state are cleared on every release.
            base.OnMouseUp(e);
            if (this.buttonCaptured && this.buttonInfo.d && this.buttonInfo.aaj.Contains(e.X, e.Y))
                this.OnButtonClick(e);
            this.buttonCaptured = false;
            this.ButtonPressed = false;
        }

        /// <summary>
        /// Processes mouse leave events.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving drops capture, so a release after leaving never raises ButtonClick.
            base.OnMouseLeave(e);
            this.buttonCaptured = false;
            this.ButtonPressed = false;
            this.ButtonHot = false;
        }

        /// <summary>
        /// Occurs when the cell button is clicked.
        /// </summary>
        public event EventHandler ButtonClick
        {
            add { this.buttonClickHandler = (EventHandler)System.Delegate.Combine(this.buttonClickHandler, value); }
            remove { this.buttonClickHandler = (EventHandler)System.Delegate.Remove(this.buttonClickHandler, value); }
        }

        /// <summary>
        /// Rises the ButtonClick event.
        /// </summary>
        protected virtual void OnButtonClick(EventArgs e)
        {
            if (this.buttonClickHandler != null)
                this.buttonClickHandler(this, e);
        }

        internal object InitialValue
        {
            get { return this.initialValue; }
        }

        internal EditType CurrentEditType
        {
            get { return this.editType; }
        }

        /// <summary>
        /// Prepares the host for editing a filter cell. Unlike BeginEdit, the button always uses
        /// the Image style with the grid's cr() image. The edit type comes from the column's
        /// FilterEditType, where SameAsEditType reuses the column's EditType. The previous editor
        /// is detached before any state changes, and the new one is hooked only after it is built.
        /// </summary>
        public void BeginFilterEdit(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style,
            object editText, FilterMode filterMode, bool filterEditingFirstTime,
            Control customControl)
        {
            // Theming is read from the grid's EditControls flag on every call, so a change of
            // ThemedAreas takes effect on the next edit.
            bool themedEditControl = (gridEX.ThemedAreas & ThemedArea.EditControls) != 0;

            // Assigned to the field rather than UseTheme, so the editor built below picks it up
            // while it is constructed and the old editor is not updated or repainted.
            this.useTheme = themedEditControl;

            this.DetachEditor();

            this.ownerGrid = gridEX;
            this.filterEditing = true;
            this.initialValue = editText;
            this.column = column;
            this.buttonStyle = ButtonStyle.Image;
            this.buttonImage = gridEX.cr();
            this.boundColumn = column;
            if (editText != null)
                this.Text = Internal.Janusp.c(editText);
            else
                this.Text = "";

            this.noEdit = false;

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

            switch (this.editType)
            {
                case EditType.TextBox:
                case EditType.Combo:
                case EditType.DropDownList:
                    this.CreateTextEditor(gridEX, column, style, editText);
                    break;

                case EditType.CheckBox:
                    this.CreateCheckBoxEditor(gridEX, column, style, editText, filterEditingFirstTime);
                    break;

                case EditType.CalendarDropDown:
                case EditType.CalendarCombo:
                    this.CreateCalendarEditor(gridEX, column, style, editText);
                    break;

                case EditType.MultiColumnCombo:
                case EditType.MultiColumnDropDown:
                    this.CreateMultiColumnEditor(gridEX, column, style, editText);
                    break;

                // The caller's control is moved into this host, and its old parent is remembered
                // so RestoreCustomControl can return it. Without a control, editControl becomes
                // null and EditText falls back to initialValue.
                case EditType.Custom:
                    if (customControl != null)
                    {
                        this.customControlParent = customControl.Parent;
                        this.editControl = customControl;
                        this.Controls.Add(customControl);

                        this.editControl = customControl;
                        customControl.Visible = true;
                    }
                    else
                        this.editControl = null;
                    break;

                // buttonStyle was set to Image above, so in filter editing this branch always
                // marks the cell NoEdit and narrows the host to the system vertical scroll bar
                // width.
                case EditType.NoEdit:
                    if (this.buttonStyle != ButtonStyle.None)
                    {
                        this.noEdit = true;
                        this.Width = SystemInformation.VerticalScrollBarWidth;
                    }
                    break;
            }

            // AttachEditor must follow the Create call so that it hooks the new control rather
            // than the old one. d() runs once the editor is in place.
            this.AttachEditor();
            this.d();
        }

        /// <summary>
        /// Returns a borrowed editor to where it came from. If focus is inside it, editControl is
        /// cleared first so FocusEditor falls back to base.Focus and focus lands on this host, not
        /// on a control about to be hidden. The control is then hidden and added back to its former
        /// parent, or simply removed when it had none. Any exception from these steps is swallowed,
        /// and editControl is left null on success.
        /// </summary>
        public void RestoreCustomControl()
        {
            if (this.editControl != null)
            {
                try
                {
                    bool containsFocus = this.ContainsFocus;
                    this.DetachEditor();

                    Control control = this.editControl;
                    if (containsFocus)
                    {
                        this.editControl = null;
                        this.FocusEditor();
                    }
                    control.Visible = false;
                    if (this.customControlParent != null)
                        this.customControlParent.Controls.Add(control);
                    else
                        this.Controls.Remove(control);
                    this.editControl = null;
                }
                catch { }
            }
        }

        /// <summary>
        /// Only Januss-based editors expose a MaskEdit. Any other editor, or none, yields null.
        /// </summary>
        internal MaskEdit GetMaskEdit()
        {
            if (this.editControl is Januss)
                return ((Januss)this.editControl).s();
            return null;
        }

        /// <summary>
        /// Prepares the host for editing a regular cell. It clears filter mode, detaches the
        /// previous editor, copies the column's button style, button image and the cell image, and
        /// picks the editor from the column's EditType. It then hooks the editor up and calls d().
        /// A table that disallows editing forces NoEdit, so only the button, if any, remains.
        /// </summary>
        public void BeginEdit(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style,
            object editText, Image image, bool filterEditingFirstTime, Control customControl)
        {
            bool themedEditControl = (gridEX.ThemedAreas & ThemedArea.EditControls) != 0;

            this.useTheme = themedEditControl;

            // filterEditing must be false before the Create methods run, because
            // CreateCheckBoxEditor reads it to choose the null value.
            this.filterEditing = false;
            this.DetachEditor();

            this.ownerGrid = gridEX;
            this.initialValue = editText;
            this.column = column;
            this.buttonStyle = column.ButtonStyle;
            this.buttonImage = column.ButtonImage;
            this.boundColumn = column;
            this.cellImage = image;
            if (editText != null)
                this.Text = Internal.Janusp.c(editText);
            else
                this.Text = "";
            this.noEdit = false;

            this.editType = column.EditType;
            if (!column.Table.BoolAllowEdit)
                this.editType = EditType.NoEdit;

            switch (this.editType)
            {
                case EditType.TextBox:
                case EditType.Combo:
                case EditType.DropDownList:
                    this.CreateTextEditor(gridEX, column, style, editText);
                    break;
                case EditType.CheckBox:
                    this.CreateCheckBoxEditor(gridEX, column, style, editText, filterEditingFirstTime);
                    break;
                case EditType.CalendarDropDown:
                case EditType.CalendarCombo:
                    this.CreateCalendarEditor(gridEX, column, style, editText);
                    break;
                case EditType.MultiColumnCombo:
                case EditType.MultiColumnDropDown:
                    this.CreateMultiColumnEditor(gridEX, column, style, editText);
                    break;
                case EditType.Custom:
                    if (customControl != null)
                    {
                        this.customControlParent = customControl.Parent;
                        this.editControl = customControl;
                        this.Controls.Add(customControl);

                        this.editControl = customControl;
                        customControl.Visible = true;
                    }
                    else
                        this.editControl = null;
                    break;
                case EditType.IntegerUpDown:
                case EditType.IntegerUpDownCombo:
                    this.CreateIntegerUpDownEditor(gridEX, column, style, editText);
                    break;
                case EditType.ValueListUpDown:
                case EditType.ValueListUpDownCombo:
                    this.CreateValueListUpDownEditor(gridEX, column, style, editText);
                    break;
                // NoEdit builds no editor. With a button, the host shrinks to the system vertical
                // scroll bar width and buttonWidth records the same value. Without one, the width
                // and buttonWidth are both 0.
                case EditType.NoEdit:
                    if (this.buttonStyle != ButtonStyle.None)
                    {
                        this.noEdit = true;
                        this.Width = SystemInformation.VerticalScrollBarWidth;
                        this.buttonWidth = this.Width;
                    }
                    else
                    {
                        this.noEdit = true;
                        this.Width = 0;
                        this.buttonWidth = 0;
                    }
                    break;
            }

            this.AttachEditor();
            this.d();
        }

        internal bool IsNoEdit
        {
            get { return this.noEdit; }
        }

        /// <summary>
        /// Builds a new Janust for checkbox cells; unlike the text editor it is never reused.
        /// Colours come from the format style with the grid as fallback. The column's null, true
        /// and false values and its tri-state flag are copied, except that filter editing passes
        /// null in place of CheckBoxNullValue. The value is applied after those settings, and
        /// theming follows useTheme.
        /// </summary>
        public void CreateCheckBoxEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value,
            bool filterEditingFirstTime)
        {
            Janust checkBox = new Janust();

            ((Control)checkBox).BackColor = this.GetBackColor(gridEX, style);
            ((Control)checkBox).ForeColor = this.GetForeColor(gridEX, style);
            // Passes whether the grid is showing TableView.
            checkBox.e(gridEX.View == View.TableView);
            checkBox.a(this.Style);
            if (this.filterEditing)
                checkBox.d((object)null);
            else
                checkBox.d(column.CheckBoxNullValue);
            checkBox.c(column.CheckBoxTriState);
            checkBox.g(column.CheckBoxTrueValue);
            checkBox.h(column.CheckBoxFalseValue);
            checkBox.e(value);
            checkBox.f(this.useTheme);
            this.Controls.Add(checkBox);
            this.editControl = checkBox;
        }

        internal void PerformCheckBoxAction()
        {
            // editControl can still refer to an earlier checkbox after a NoEdit BeginEdit, because
            // DetachEditor keeps the reference. The edit type is checked as well so a NoEdit cell
            // is never toggled.
            if (this.editControl is Janust && this.CurrentEditType != EditType.NoEdit)
                ((Janust)this.editControl).n();
        }

        /// <summary>
        /// Configures a Janusg for TextBox, Combo and DropDownList cells, in both normal and filter
        /// editing. An existing Janusg left in editControl by DetachEditor is reused instead of
        /// creating a new one. Every setting below is therefore reapplied, so the previous cell's
        /// values are overwritten.
        /// </summary>
        public void CreateTextEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            Janusg textEditor;
            if (!(this.editControl is Janusg))
                textEditor = new Janusg();
            else
                textEditor = (Janusg)this.editControl;

            // Selects the editor mode through the Janusm value that matches editType. A type not
            // listed leaves a reused editor's mode unchanged.
            switch (this.editType)
            {
                case EditType.NoEdit:
                    ((Januss)textEditor).a(Janusm.d);
                    break;
                case EditType.TextBox:
                    ((Januss)textEditor).a(Janusm.a);
                    break;
                case EditType.Combo:
                    ((Januss)textEditor).a(Janusm.b);
                    break;
                case EditType.DropDownList:
                    ((Januss)textEditor).a(Janusm.c);
                    break;
            }

            textEditor.e(column.PasswordChar);

            // The column's alignment wins unless it is Default, in which case the format style's
            // alignment is used. The other Create methods follow the same rule.
            if (column.TextAlignment != TextAlignment.Default)
                ((Januss)textEditor).b(column.TextAlignment);
            else
                ((Januss)textEditor).b(style.TextAlignment);

            StringFormat sf = column.d(style);

            if (this.RightToLeft == RightToLeft.Yes)
                sf.FormatFlags = sf.FormatFlags | StringFormatFlags.DirectionRightToLeft;

            ((Januss)textEditor).a(column.d(style));
            ((Januss)textEditor).a(style.ImageHorizontalAlignment);
            ((Januss)textEditor).a(style.ImageVerticalAlignment);
            textEditor.amk = gridEX.SelectedFormatStyle;
            ((Januss)textEditor).a(this.Style);
            textEditor.e(column.InputMask);
            ((Januss)textEditor).b(column.MaskPrompt);
            textEditor.l(column.IncludeLiterals);
            ((Januss)textEditor).a(this.cellImage);
            ((Januss)textEditor).a(gridEX.br());
            // A column with a value list prefers EditValueList over ValueList. A column without
            // one passes null, so a reused editor does not keep the previous column's list.
            if (column.HasValueList)
            {
                if (column.EditValueList != null)
                    textEditor.a(column.EditValueList);
                else if (column.ValueList != null)
                    textEditor.a(column.ValueList);
            }
            else
                textEditor.a((GridEXValueListItemCollection) null);

            // The image flag is on for Image and ImageAndText columns. The text flag below is on
            // for Text, ImageAndText and Link columns.
            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                textEditor.i(true);
            else
                textEditor.i(false);

            textEditor.m(column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText
                || column.ColumnType == ColumnType.Link);
            textEditor.k(column.WordWrap);
            ((Januss)textEditor).a(column.LineAlignment);
            textEditor.a(column.LeftMargin, column.TopMargin, column.RightMargin, column.BottomMargin);
            ((Control)textEditor).BackColor = this.GetBackColor(gridEX, style);
            ((Control)textEditor).ForeColor = this.GetForeColor(gridEX, style);
            // GetFont returns a clone, so the editor holds its own Font instance. The grid's Font
            // is passed separately on the next line.
            textEditor.Font = this.GetFont(gridEX, style);
            textEditor.a(gridEX.Font);
            ((Januss)textEditor).c(column.MaxLength);
            textEditor.h(((ScrollableBase)gridEX).a(ThemedArea.EditControls));
            ((Januss)textEditor).a(column.CharacterCasing);
            // The value is applied after the mask, list, alignment and casing settings are in
            // place.
            textEditor.a(value);
            // A reused editor was taken out of Controls by DetachEditor, so it is added back here.
            this.Controls.Add(textEditor);
            this.editControl = textEditor;
        }

        /// <summary>
        /// Builds a new borderless IntegerUpDown each time. It takes List or Combo up-down style
        /// from editType, range and increment from the column, and allows null values. Theming is
        /// switched off when useTheme is false; otherwise the control's default themed areas stay.
        /// </summary>
        public void CreateIntegerUpDownEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            IntegerUpDown up = new IntegerUpDown(false);
            ((UpDownBase)up).a(((ScrollableBase)gridEX).s);
            up.AutoSize = false;
            up.BorderStyle = BorderStyle.None;
            if (this.useTheme == false)
                up.ThemedAreas = UpDownThemedArea.None;

            switch (this.editType)
            {
                case EditType.IntegerUpDown:
                    up.UpDownStyle = UpDownStyle.UpDownList;
                    break;
                case EditType.IntegerUpDownCombo:
                    up.UpDownStyle = UpDownStyle.UpDownCombo;
                    break;
            }

            if (column.TextAlignment != TextAlignment.Default)
                up.TextAlignment = column.TextAlignment;
            else
                up.TextAlignment = style.TextAlignment;

            // The order of the two assignments keeps Minimum from ever exceeding Maximum. For
            // example, with the control's Maximum at 100 and a column range of 200 to 500, Maximum
            // is raised to 500 before Minimum becomes 200. With a range of 0 to 50, Minimum is set
            // first and then Maximum is lowered to 50.
            if (up.Maximum < column.UpDownMinimum)
            {
                up.Maximum = column.UpDownMaximum;
                up.Minimum = column.UpDownMinimum;
            }
            else
            {
                up.Minimum = column.UpDownMinimum;
                up.Maximum = column.UpDownMaximum;
            }

            up.Increment = column.UpDownIncrement;
            up.NullBehavior = NumericEditNullBehavior.AllowNull;
            up.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
            up.ImageVerticalAlignment = style.ImageVerticalAlignment;
            up.Image = this.cellImage;
            up.ImageList = gridEX.br();
            if (column.ColumnType == ColumnType.Image
                || column.ColumnType == ColumnType.ImageAndText)
                up.HasImage = true;
            else
                up.HasImage = false;

            up.HasText = column.ColumnType == ColumnType.Text
                || column.ColumnType == ColumnType.ImageAndText
                || column.ColumnType == ColumnType.Link;
            // Any exception while loading the value is swallowed, leaving the control with its own
            // default value.
            try
            {
                up.a(value);
            }
            catch { }
            ((Control)up).BackColor = this.GetBackColor(gridEX, style);
            ((Control)up).ForeColor = this.GetForeColor(gridEX, style);
            up.Font = this.GetFont(gridEX, style);
            ((UpDownBase)up).MaxLengh = column.MaxLength;
            up.CharacterCasing = column.CharacterCasing;
            this.Controls.Add(up);
            this.editControl = up;
        }

        /// <summary>
        /// Builds a new borderless ValueListUpDown over the column's EditValueList, or else its
        /// ValueList. Theming is switched off when
        /// ((ScrollableBase)gridEX).a(ThemedArea.EditControls) returns false, rather than being
        /// based on useTheme. Alignment, image and colour rules match the integer up-down.
        /// </summary>
        public void CreateValueListUpDownEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            ValueListUpDown up = new ValueListUpDown();
            up.a(((ScrollableBase)gridEX).s);
            up.AutoSize = false;
            up.BorderStyle = BorderStyle.None;
            if (((ScrollableBase)gridEX).a(ThemedArea.EditControls) == false)
                up.ThemedAreas = UpDownThemedArea.None;

            switch (this.editType)
            {
                case EditType.ValueListUpDown:
                    up.UpDownStyle = UpDownStyle.UpDownList;
                    break;
                case EditType.ValueListUpDownCombo:
                    up.UpDownStyle = UpDownStyle.UpDownCombo;
                    break;
            }

            if (column.TextAlignment != TextAlignment.Default)
                up.TextAlignment = column.TextAlignment;
            else
                up.TextAlignment = style.TextAlignment;
            up.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
            up.ImageVerticalAlignment = style.ImageVerticalAlignment;
            up.Image = this.cellImage;
            up.ImageList = gridEX.br();
            if (column.EditValueList != null)
                up.InternalValueList = column.EditValueList;
            else if (column.ValueList != null)
                up.InternalValueList = column.ValueList;

            if (column.ColumnType == ColumnType.Image
                || column.ColumnType == ColumnType.ImageAndText)
                up.HasImage = true;
            else
                up.HasImage = false;

            up.HasText = column.ColumnType == ColumnType.Text
                || column.ColumnType == ColumnType.ImageAndText
                || column.ColumnType == ColumnType.Link;
            // DataChanged is cleared after the initial value is loaded, so EditTextChanged reports
            // only later changes. If setting Value throws, both steps are skipped and the error is
            // ignored.
            try
            {
                up.Value = value;
                up.DataChanged = false;
            }
            catch { }
            ((Control)up).BackColor = this.GetBackColor(gridEX, style);
            ((Control)up).ForeColor = this.GetForeColor(gridEX, style);
            up.Font = this.GetFont(gridEX, style);
            ((UpDownBase)up).MaxLengh = column.MaxLength;
            up.CharacterCasing = column.CharacterCasing;
            this.Controls.Add(up);
            this.editControl = up;
        }

        /// <summary>
        /// Subscribes to the standard focus, wheel, key, mouse and click events of editControl so
        /// they come out as this host's events. It then gives each editor family its extra
        /// handlers: Januss editors get validation, selection, size, value, highlight and
        /// edit-start handlers and the column's Type; Janust gets selection and value handlers;
        /// IntegerUpDown gets only value changes. Every subscription has a matching removal in
        /// DetachEditor, and the two lists must stay in step.
        /// </summary>
        private void AttachEditor()
        {
            if (this.editControl != null)
            {
                this.editControl.GotFocus += new EventHandler(this.Editor_GotFocus);
                this.editControl.LostFocus += new EventHandler(this.Editor_LostFocus);
                this.editControl.MouseWheel += new MouseEventHandler(this.Editor_MouseWheel);
                this.editControl.KeyPress += new KeyPressEventHandler(this.Editor_KeyPress);
                this.editControl.KeyDown += new KeyEventHandler(this.Editor_KeyDown);
                this.editControl.KeyUp += new KeyEventHandler(this.Editor_KeyUp);
                this.editControl.MouseDown += new MouseEventHandler(this.Editor_MouseDown);
                this.editControl.MouseMove += new MouseEventHandler(this.Editor_MouseMove);
                this.editControl.MouseUp += new MouseEventHandler(this.Editor_MouseUp);
                this.editControl.Click += new EventHandler(this.Editor_Click);
                this.editControl.DoubleClick += new EventHandler(this.Editor_DoubleClick);

                if (this.editControl is Januss)
                {
                    Januss editor = (Januss)this.editControl;
                    editor.b(new Janusq(this.Editor_Validating));
                    editor.k(new EventHandler(this.Editor_SelectionChanged));
                    editor.g(new EventHandler(this.Editor_RecalculateSize));
                    editor.h(new EventHandler(this.Editor_ValueChanged));
                    editor.i(new EventHandler(this.Editor_HighlightSelection));
                    editor.e(new EventHandler(this.Editor_EditingStart));
                    // Needs column to be set, which both Begin methods do before calling this.
                    editor.a(this.column.Type);
                }
                else if (this.editControl is Janust)
                {
                    ((Janust)this.editControl).b(new EventHandler(this.Editor_SelectionChanged));
                    ((Janust)this.editControl).c(new EventHandler(this.Editor_ValueChanged));
                }
                else if (this.editControl is IntegerUpDown)
                {
                    ((IntegerUpDown)this.editControl).ValueChanged += 
                        new EventHandler(this.Editor_ValueChanged);
                }
            }
        }

        /// <summary>
        /// Builds a new Janusd over the column's DropDown, in Combo or DropDown mode. The settings
        /// mirror CreateTextEditor, with three differences: the top and bottom margins are reduced
        /// by one, the value is applied before colours and font, and theming comes from useTheme.
        /// </summary>
        public void CreateMultiColumnEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            Janusd multiColumnComboDropDown = new Janusd(column.DropDown);
            switch (this.editType)
            {
                case EditType.MultiColumnCombo:
                    ((Januss)multiColumnComboDropDown).a(Janusm.b);
                    break;
                case EditType.MultiColumnDropDown:
                    ((Januss)multiColumnComboDropDown).a(Janusm.c);
                    break;
            }

            if (column.TextAlignment != TextAlignment.Default)
                ((Januss)multiColumnComboDropDown).b(column.TextAlignment);
            else
                ((Januss)multiColumnComboDropDown).b(style.TextAlignment);

            multiColumnComboDropDown.e(column.InputMask);
            ((Januss)multiColumnComboDropDown).a(this.Style);
            ((Januss)multiColumnComboDropDown).b(column.MaskPrompt);
            multiColumnComboDropDown.l(column.IncludeLiterals);
            ((Januss)multiColumnComboDropDown).a(this.cellImage);
            ((Januss)multiColumnComboDropDown).a(gridEX.br());

            ((Januss)multiColumnComboDropDown).a(column.d(style));
            ((Januss)multiColumnComboDropDown).a(style.ImageHorizontalAlignment);
            ((Januss)multiColumnComboDropDown).a(style.ImageVerticalAlignment);
            if (column.ColumnType == ColumnType.Image ||
                column.ColumnType == ColumnType.ImageAndText)
                multiColumnComboDropDown.i(true);
            else
                multiColumnComboDropDown.i(false);
            multiColumnComboDropDown.m(column.ColumnType == ColumnType.Text ||
                column.ColumnType == ColumnType.ImageAndText ||
                column.ColumnType == ColumnType.Link);

            multiColumnComboDropDown.k(column.WordWrap);
            ((Januss)multiColumnComboDropDown).a(column.LineAlignment);
            // The top and bottom margins are one less than the column's. For example, TopMargin 2
            // and BottomMargin 2 become 1 and 1, while the left and right margins pass unchanged.
            multiColumnComboDropDown.a(column.LeftMargin, column.TopMargin - 1,
                column.RightMargin, column.BottomMargin - 1);
            multiColumnComboDropDown.a(value);
            ((Control)multiColumnComboDropDown).BackColor = this.GetBackColor(gridEX, style);
            ((Control)multiColumnComboDropDown).ForeColor = this.GetForeColor(gridEX, style);
            multiColumnComboDropDown.Font = this.GetFont(gridEX, style);
            ((Januss)multiColumnComboDropDown).c(column.MaxLength);
            multiColumnComboDropDown.h(this.useTheme);
            ((Januss)multiColumnComboDropDown).a(column.CharacterCasing);
            this.Controls.Add(multiColumnComboDropDown);
            this.editControl = multiColumnComboDropDown;
        }

        /// <summary>
        /// Builds a new calendar editor in Combo or DropDown mode. It copies the grid's selected
        /// style and calendar texts, the column's mask, format string and layout settings, and this
        /// host's ControlStyle. As in the multi-column editor, the top and bottom margins are
        /// reduced by one.
        /// </summary>
        public void CreateCalendarEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            CalendarEditor calendarComboDropDown = new CalendarEditor();
            switch (this.editType)
            {
                case EditType.CalendarCombo:
                    ((Januss)calendarComboDropDown).a(Janusm.b);
                    break;
                case EditType.CalendarDropDown:
                    ((Januss)calendarComboDropDown).a(Janusm.c);
                    break;
            }

            if (column.TextAlignment != TextAlignment.Default)
                ((Januss)calendarComboDropDown).b(column.TextAlignment);
            else
                ((Januss)calendarComboDropDown).b(style.TextAlignment);

            ((Januss)calendarComboDropDown).a(column.d(style));
            ((Januss)calendarComboDropDown).a(style.ImageHorizontalAlignment);
            ((Januss)calendarComboDropDown).a(style.ImageVerticalAlignment);
            ((Januss)calendarComboDropDown).amk = gridEX.SelectedFormatStyle;
            calendarComboDropDown.d(gridEX.CalendarTodayText);
            calendarComboDropDown.a(gridEX.CalendarNoneText);
            calendarComboDropDown.e(column.InputMask);
            ((Januss)calendarComboDropDown).b(column.MaskPrompt);
            calendarComboDropDown.l(column.IncludeLiterals);
            ((Januss)calendarComboDropDown).a(this.cellImage);
            ((Januss)calendarComboDropDown).a(gridEX.br());

            if (column.ColumnType == ColumnType.Image ||
                column.ColumnType == ColumnType.ImageAndText)
                calendarComboDropDown.i(true);
            else
                calendarComboDropDown.i(false);
            calendarComboDropDown.c(column.FormatString);
            calendarComboDropDown.m(column.ColumnType == ColumnType.Text ||
                column.ColumnType == ColumnType.ImageAndText ||
                column.ColumnType == ColumnType.Link);
            ((Januss)calendarComboDropDown).a(this.controlStyle);
            calendarComboDropDown.k(column.WordWrap);
            ((Januss)calendarComboDropDown).a(column.LineAlignment);
            calendarComboDropDown.a(column.LeftMargin, column.TopMargin - 1,
                column.RightMargin, column.BottomMargin - 1);
            calendarComboDropDown.a(value);
            calendarComboDropDown.BackColor = this.GetBackColor(gridEX, style);
            calendarComboDropDown.ForeColor = this.GetForeColor(gridEX, style);
            calendarComboDropDown.Font = this.GetFont(gridEX, style);
            calendarComboDropDown.c(column.MaxLength);
            calendarComboDropDown.h(this.useTheme);
            ((Januss)calendarComboDropDown).a(column.CharacterCasing);
            this.Controls.Add(calendarComboDropDown);
            this.editControl = calendarComboDropDown;
        }

        public override bool Focused
        {
            // Reports focus when any child, normally the editor, has it, so the host counts as
            // focused while the user types in the editor.
            get { return base.ContainsFocus; }
        }

        private void Editor_LostFocus(object sender, EventArgs e)
        {
            // Child focus and wheel events are re-raised as this host's own. Base is called
            // directly, so the overrides in this class do not handle them a second time.
            base.OnLostFocus(e);
        }

        private void Editor_MouseWheel(object sender, MouseEventArgs e)
        {
            base.OnMouseWheel(e);
        }

        private void Editor_GotFocus(object sender, EventArgs e)
        {
            // Suppressed while OnGotFocus is itself moving focus into the child, so GotFocus is
            // raised only once.
            if (!this.focusingEditor)
                base.OnGotFocus(e);
        }

        /// <summary>
        /// Focuses the child editor: Januss editors through their w call, other controls through
        /// plain Focus. With no editor, the host itself is focused. If focusing throws, the method
        /// returns false.
        /// </summary>
        public bool FocusEditor()
        {
            try
            {
                if (this.editControl != null)
                {
                    if (this.editControl is Januss)
                        return ((Januss)this.editControl).w();
                    return this.editControl.Focus();
                }
                return base.Focus();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Places the host on workArea, clipped to maxArea. When workArea sticks out of maxArea,
        /// the host takes the intersection, and editBounds keeps workArea's full size offset so
        /// that the clipped part lies outside the host. For example, workArea (10, 5, 100, 20) and
        /// maxArea (30, 0, 200, 50) give host bounds (30, 5, 80, 20) and editBounds (-20, 0, 100,
        /// 20). Otherwise editBounds is workArea moved to (0, 0).
        /// </summary>
        internal void SetEditorBounds(Rectangle workArea, Rectangle maxArea)
        {
            if (maxArea.Left > workArea.Left || maxArea.Right < workArea.Right
                || maxArea.Bottom < workArea.Bottom || maxArea.Top > workArea.Top)
            {
                this.editBounds = workArea;
                if (maxArea.Left > workArea.Left)
                    this.editBounds.X -= maxArea.Left;
                else
                    this.editBounds.X = 0;
                // Only an overhang above maxArea shifts editBounds upward. Otherwise its top stays
                // at 0, even when the bottom is clipped.
                if (maxArea.Top > workArea.Top)
                    this.editBounds.Y -= maxArea.Top;
                else
                    this.editBounds.Y = 0;
                workArea = Rectangle.Intersect(maxArea, workArea);
                base.Bounds = workArea;
                this.d();
            }
            else
            {
                this.editBounds = workArea;
                this.editBounds.Location = new Point(0, 0);
                base.Bounds = workArea;
                this.d();
            }
        }

        private void Editor_ValueChanged(object sender, EventArgs e)
        {
            // Value, selection and size notifications from the child are re-raised as this host's
            // EditingValueChange, SelectionChanged and RecalculateSize events.
            this.OnEditingValueChange(e);
        }

        private void Editor_SelectionChanged(object sender, EventArgs e)
        {
            this.OnSelectionChanged(e);
        }

        private void Editor_RecalculateSize(object sender, EventArgs e)
        {
            this.OnRecalculateSize(e);
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            // Calls this class's OnKeyDown override rather than base, so the Delete handling also
            // applies to keys pressed in the editor. KeyUp and KeyPress go straight to base.
            OnKeyDown(e);
        }

        private void Editor_KeyUp(object sender, KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        private void Editor_MouseDown(object sender, MouseEventArgs e)
        {
            // Mouse arguments are passed through Internal.Janusp.a with the child and this host
            // before being raised, so subscribers receive them as events of this host.
            base.OnMouseDown(Internal.Janusp.a((Control)sender, (Control)this, e));
        }

        private void Editor_MouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(Internal.Janusp.a((Control)sender, (Control)this, e));
        }

        private void Editor_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(Internal.Janusp.a((Control)sender, (Control)this, e));
        }

        private void Editor_Click(object sender, EventArgs e)
        {
            // Click and double-click on the child are raised as the host's own events, without any
            // change to the arguments.
            base.OnClick(e);
        }

        private void Editor_DoubleClick(object sender, EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Occurs when the GotFocus event occurs.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            // When the host itself receives focus, it passes focus on to the editor, unless the
            // editor already holds it or a hand-off is in progress. focusingEditor is set around
            // the call so Editor_GotFocus does not raise a second GotFocus.
            base.OnGotFocus(e);
            if (this.editControl != null && !this.focusingEditor && !this.editControl.ContainsFocus)
            {
                this.focusingEditor = true;
                this.editControl.Focus();
                this.focusingEditor = false;
            }
        }

        private Color GetBackColor(GridEX gridEX, GridEXFormatStyle style)
        {
            // Uses the style's RealBackColor and falls back to the grid's BackColor when it is
            // Color.Empty. GetForeColor does the same with ForeColor.
            if (style.RealBackColor == Color.Empty)
                return gridEX.BackColor;
            return style.RealBackColor;
        }

        private Color GetForeColor(GridEX gridEX, GridEXFormatStyle style)
        {
            if (style.ForeColor == Color.Empty)
                return gridEX.ForeColor;
            return style.ForeColor;
        }

        private Font GetFont(GridEX gridEX, GridEXFormatStyle style)
        {
            // Clones the font that style.b derives from the grid's Font, so each editor holds its
            // own Font instance.
            return (Font)style.b(gridEX.Font).Clone();
        }

        internal void DetachEditor()
        {
            // Undoes AttachEditor and then takes the editor out of Controls. Each handler is
            // removed with a new delegate, which works because delegates compare equal by target
            // and method. editControl keeps pointing at the old editor, which CreateTextEditor may
            // reuse. Nothing happens before boundColumn is first set.
            if (this.editControl != null && this.boundColumn != null)
            {
                this.editControl.GotFocus -= new EventHandler(this.Editor_GotFocus);
                this.editControl.LostFocus -= new EventHandler(this.Editor_LostFocus);
                this.editControl.MouseWheel -= new MouseEventHandler(this.Editor_MouseWheel);
                this.editControl.KeyPress -= new KeyPressEventHandler(this.Editor_KeyPress);
                this.editControl.KeyDown -= new KeyEventHandler(this.Editor_KeyDown);
                this.editControl.KeyUp -= new KeyEventHandler(this.Editor_KeyUp);
                this.editControl.MouseDown -= new MouseEventHandler(this.Editor_MouseDown);
                this.editControl.MouseMove -= new MouseEventHandler(this.Editor_MouseMove);
                this.editControl.MouseUp -= new MouseEventHandler(this.Editor_MouseUp);
                this.editControl.Click -= new EventHandler(this.Editor_Click);
                this.editControl.DoubleClick -= new EventHandler(this.Editor_DoubleClick);

                if (this.editControl is Januss)
                {
                    Januss editor = (Januss)this.editControl;
                    editor.a(new Janusq(this.Editor_Validating));
                    editor.f(new EventHandler(this.Editor_SelectionChanged));
                    editor.d(new EventHandler(this.Editor_RecalculateSize));
                    editor.j(new EventHandler(this.Editor_ValueChanged));
                    editor.l(new EventHandler(this.Editor_HighlightSelection));
                    editor.c(new EventHandler(this.Editor_EditingStart));
                }
                else if (this.editControl is Janust)
                {
                    ((Janust)this.editControl).a(new EventHandler(this.Editor_SelectionChanged));
                    ((Janust)this.editControl).d(new EventHandler(this.Editor_ValueChanged));
                }
                else if (this.editControl is IntegerUpDown)
                {
                    ((IntegerUpDown)this.editControl).ValueChanged -= new EventHandler(this.Editor_ValueChanged);
                }

                if (this.editControl != null && base.Controls.Contains(this.editControl))
                    base.Controls.Remove(this.editControl);
            }
        }

        internal ControlStyle Style
        {
            // The ControlStyle that paints the button. It is also passed to the editors, and the
            // calendar editor receives it as well.
            get { return this.controlStyle; }
            set { this.controlStyle = value; }
        }

        public Control EditControl
        {
            get { return this.editControl; }
        }

        internal event EventHandler CustomEditingStart
        {
            add { this.editingStartHandler = (EventHandler)System.Delegate.Combine(this.editingStartHandler, value); }
            remove { this.editingStartHandler = (EventHandler)System.Delegate.Remove(this.editingStartHandler, value); }
        }

        protected virtual void OnCustomEditingStart(EventArgs e)
        {
            if (this.editingStartHandler != null)
                this.editingStartHandler(this, e);
        }

        private void Editor_EditingStart(object sender, EventArgs e)
        {
            // Raises CustomEditingStart first, then sets the editor's list source as editing
            // starts. In filter editing, Combo and DropDownList filter types always reach
            // CreateTextEditor, so the editor here is a Janusg; it gets EditValueList or else
            // column.v(). In normal editing, a Janusg gets EditValueList or else ValueList, and a
            // Janusd gets the column's DropDown.
            this.OnCustomEditingStart(e);
            if (this.filterEditing)
            {
                if (this.column.FilterEditType == FilterEditType.Combo ||
                    this.column.FilterEditType == FilterEditType.DropDownList)
                {
                    if (this.column.EditValueList != null)
                        ((Janusg)this.editControl).a(this.column.EditValueList);
                    else
                        ((Janusg)this.editControl).a(this.column.v());
                }
            }
            else
            {
                if (this.editControl is Janusg)
                {
                    if (this.column.EditValueList != null)
                        ((Janusg)this.editControl).a(this.column.EditValueList);
                    else
                        ((Janusg)this.editControl).a(this.column.ValueList);
                }
                else if (this.editControl is Janusd)
                    ((Janusd)this.editControl).ara = this.column.DropDown;
            }
        }

        private void Editor_Validating(object sender, Janusi e)
        {
            // Validation from a Januss editor is re-raised as this host's EditValidating event.
            this.OnEditValidating(e);
        }

        public event Janusq EditValidating
        {
            add { this.validatingHandler = (Janusq)System.Delegate.Combine(this.validatingHandler, value); }
            remove { this.validatingHandler = (Janusq)System.Delegate.Remove(this.validatingHandler, value); }
        }

        /// <summary>
        /// Rises the EditValidating event.
        /// </summary>
        protected virtual void OnEditValidating(Janusi e)
        {
            // Writes back the grid's HideSelection saved by Editor_HighlightSelection before
            // subscribers run. The flag is cleared, so the value is restored once per override.
            if (this.hideSelectionOverridden)
            {
                this.hideSelectionOverridden = false;
                this.ownerGrid.HideSelection = this.savedHideSelection;
            }
            if (this.validatingHandler != null)
                this.validatingHandler(this, e);
        }

        public event EventHandler EditingValueChange
        {
            add { this.valueChangeHandler = (EventHandler)System.Delegate.Combine(this.valueChangeHandler, value); }
            remove { this.valueChangeHandler = (EventHandler)System.Delegate.Remove(this.valueChangeHandler, value); }
        }

        protected virtual void OnEditingValueChange(EventArgs e)
        {
            if (this.valueChangeHandler != null)
                this.valueChangeHandler(this, e);
        }

        internal event EventHandler SelectionChanged
        {
            add { this.selectionChangedHandler = (EventHandler)System.Delegate.Combine(this.selectionChangedHandler, value); }
            remove { this.selectionChangedHandler = (EventHandler)System.Delegate.Remove(this.selectionChangedHandler, value); }
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            if (this.selectionChangedHandler != null)
                this.selectionChangedHandler(this, e);
        }

        internal event EventHandler RecalculateSize
        {
            add { this.recalculateSizeHandler = (EventHandler)System.Delegate.Combine(this.recalculateSizeHandler, value); }
            remove { this.recalculateSizeHandler = (EventHandler)System.Delegate.Remove(this.recalculateSizeHandler, value); }
        }

        protected virtual void OnRecalculateSize(EventArgs e)
        {
            if (this.recalculateSizeHandler != null)
                this.recalculateSizeHandler(this, e);
        }

        internal void OpenDropDown()
        {
            // Only Januss editors respond. OnVisibleChanged makes the same f call with false when
            // the host is hidden.
            if (this.editControl != null)
            {
                if (this.editControl is Januss)
                    ((Januss)this.editControl).f(true);
            }
        }

        public bool HasPendingSelection
        {
            get
            {
                // Asks Janusg or Janusd editors. Every other editor, or none, reports false.
                if (this.editControl is Janusg)
                    return ((Janusg)this.editControl).o();
                return this.editControl is Janusd && ((Janusd)this.editControl).g();
            }
        }

        public void ProcessChar(char keyChar)
        {
            // Forwards a character to whichever built-in editor is active; Janusg and Janusd go
            // through their Januss d method. A custom control, or no editor, ignores it.
            if (this.editControl is CalendarEditor)
                ((CalendarEditor)this.editControl).d(keyChar);
            else if (this.editControl is Janusg)
                ((Januss)(Janusg)this.editControl).d(keyChar);
            else if (this.editControl is Janust)
                ((Janust)this.editControl).a(keyChar);
            else if (this.editControl is Janusd)
                ((Januss)(Janusd)this.editControl).d(keyChar);
            else if (this.editControl is IntegerUpDown)
                ((IntegerUpDown)this.editControl).a(keyChar);
            else if (this.editControl is ValueListUpDown)
                ((ValueListUpDown)this.editControl).a(keyChar);
        }

        /// <summary>
        /// Occurs when the VisibleChanged event occurs.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Hiding the host calls f(false) on a Januss editor, the counterpart of the f(true)
            // call in OpenDropDown.
            if (!base.Visible && this.editControl is Januss)
                ((Januss)this.editControl).f(false);
        }

        internal bool AutoDropDown
        {
            // Reads false for editors other than Januss, and setting it on them is ignored.
            get { return this.editControl is Januss && ((Januss)this.editControl).q(); }
            set
            {
                if (this.editControl is Januss)
                    ((Januss)this.editControl).g(value);
            }
        }

        internal Control DropDownControl
        {
            get
            {
                // Null unless the editor is a Januss, which returns its own control through h.
                if (this.editControl is Januss)
                    return ((Januss)this.editControl).h();
                return null;
            }
        }

        internal void SetOption(int value) { }

        private void Editor_HighlightSelection(object sender, EventArgs e)
        {
            // Saves the grid's current HideSelection and forces Highlight while editing.
            // OnEditValidating puts the saved value back.
            this.hideSelectionOverridden = true;
            this.savedHideSelection = this.ownerGrid.HideSelection;
            this.ownerGrid.HideSelection = HideSelection.Highlight;
        }

        internal void SelectAllText()
        {
            // Selects all text in the editor's inner text box: ald for Januss editors and aqg for
            // up-down editors. When that box is null, or the editor is another type, nothing
            // happens.
            if (this.editControl != null)
            {
                if (this.editControl is Januss)
                {
                    Januss textEditor = (Januss)this.editControl;
                    if (textEditor.ald != null)
                        ((TextBoxBase)textEditor.ald).SelectAll();
                }
                else if (this.editControl is UpDownBase)
                {
                    UpDownBase upDown = (UpDownBase)this.editControl;
                    if (upDown.aqg != null)
                        ((TextBoxBase)upDown.aqg).SelectAll();
                }
            }
        }
    }
}
