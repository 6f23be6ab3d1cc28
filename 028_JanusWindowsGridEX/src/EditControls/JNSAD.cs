/*
 * Hosts one inner editor for the grid cell being edited and paints an optional button beside it.
 * SetCurrentCell picks the editor from the column's edit type, or from its filter edit type for a
 * filter cell. It first unhooks the previous editor, then calls one Create…Editor method, which
 * adds the new control to Controls and stores it in the editor field. HookEditor then subscribes
 * to that control so its focus, key, mouse, change, return, escape and drop-down notifications
 * come back out as this control's own events. EditValue, EditorChanged, DropDown, SelectTextEditor
 * and similar members pass each request to the editor by testing its runtime type in a fixed
 * order. Clear detaches the editor again, giving a custom editor back to its original parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.EditControls.Calendar;

namespace Janus.Windows.GridEX.EditControls
{
    internal partial class JNSAD : Control
    {
        /// <summary>
        /// Column of the cell now being edited. OnKeyDown, EditValue and Editor_DroppingList read
        /// it, so it must be set by SetCurrentCell before the editor raises events.
        /// </summary>
        internal GridEXColumn currentColumn;
        /// <summary>
        /// Shared button state for painting and mouse handling. adz is the rectangle used for hit
        /// tests, invalidation and image centering. b backs ButtonHot and aea backs ButtonPressed.
        /// Every paint and hit-test path first checks c.
        /// </summary>
        private JNSBC buttonInfo;
        /// <summary>
        /// Rectangle that OnPaint fills with BackColor before drawing the button.
        /// </summary>
        private Rectangle backgroundBounds;
        /// <summary>
        /// Set by a left press inside the button rectangle. While it is set, OnMouseMove makes the
        /// pressed look follow the pointer. OnMouseUp raises ButtonClick only if the capture began
        /// on the button and the release is also inside it.
        /// </summary>
        private bool buttonCaptured;
        /// <summary>
        /// Cell image handed to each created editor. Only the cell overload of SetCurrentCell
        /// assigns it.
        /// </summary>
        private Image cellImage;
        /// <summary>
        /// Column whose editor is currently hooked. UnhookEditor does nothing while this is null,
        /// so the very first SetCurrentCell skips unhooking.
        /// </summary>
        private GridEXColumn editColumn;
        /// <summary>
        /// Raw cell value as given to SetCurrentCell. EditValue returns it for Custom edit types,
        /// because it cannot read a value back from an arbitrary control.
        /// </summary>
        private object cellValue;
        /// <summary>
        /// True while editing a filter-row cell. It changes how the button is painted, which null
        /// value the check box receives, and where Editor_DroppingList reloads its list from.
        /// </summary>
        private bool isFilterCell;
        private EditType editType;
        /// <summary>
        /// Grid whose HideSelection is changed while a drop-down is open and restored when it
        /// closes.
        /// </summary>
        private GridEX ownerGrid;
        /// <summary>
        /// Width the host takes for a NoEdit cell: a scroll-bar width when the column shows a
        /// button, otherwise 0.
        /// </summary>
        internal int noEditWidth;
        /// <summary>
        /// Editor rectangle relative to the host. After clipping by SetBounds its X or Y can be
        /// negative.
        /// </summary>
        private Rectangle editorBounds;
        /// <summary>
        /// Re-entrancy guard. OnGotFocus moves focus into the editor, which raises the editor's
        /// GotFocus. With this flag set, Editor_GotFocus does not raise GotFocus a second time.
        /// </summary>
        private bool settingFocus;
        private ControlStyle controlStyle;
        /// <summary>
        /// HideSelection value of the grid saved when a drop-down opens, so OnDropDownHide can put
        /// it back.
        /// </summary>
        private HideSelection savedHideSelection;
        private ButtonStyle buttonStyle = ButtonStyle.NoButton;
        private Image buttonImage = null;
        private bool useThemes = true;
        /// <summary>
        /// Original parent of a custom edit control. Clear adds the control back to this parent
        /// instead of just removing it from the host.
        /// </summary>
        private Control customEditorParent = null;
        private bool isNoEdit = false;
        private Control editor = null;
        /// <summary>
        /// Pairs Editor_DropDownShown with OnDropDownHide, so HideSelection is restored once per
        /// opening and never from a stale saved value.
        /// </summary>
        private bool dropDownShown = false;

        /// <summary>
        /// Public and internal events raised by this host. Most are forwarded from the inner editor
        /// through the handlers that HookEditor attaches.
        /// </summary>
        public event EventHandler ButtonClick;
        internal event EventHandler DroppingList;
        public event JNSAL DropDownHide;
        public event EventHandler Change;
        internal event EventHandler ReturnKey;
        internal event EventHandler EscapeKey;

        /// <summary>
        /// Uses double buffering and paints only in WM_PAINT, so the button does not flicker.
        /// ResizeRedraw repaints the whole control after resizing. With CausesValidation false,
        /// moving focus into this host does not make the control losing focus validate.
        /// </summary>
        public JNSAD()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            CausesValidation = false;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// The setter repaints only on a real change. SetCurrentCell writes the field directly
        /// instead, and then calls OptimizedUpdate once at the end.
        /// </summary>
        public ButtonStyle ButtonStyle
        {
            get { return this.buttonStyle; }
            set
            {
                if (value != this.buttonStyle)
                {
                    this.buttonStyle = value;
                    this.OptimizedUpdate();
                }
            }
        }

        /// <summary>
        /// Delete on a NoEdit column deletes through the owning grid, and the key is still passed
        /// to the base handler. Editor_KeyDown sends the editor's KeyDown here too, so Delete typed
        /// inside an editor gets the same check.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && this.currentColumn != null &&
                this.currentColumn.EditType == EditType.NoEdit && this.currentColumn.GridEX != null)
            {
                this.currentColumn.GridEX.Delete();
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Only the Image button style draws this image, so a change is invalidated only when that
        /// style is active.
        /// </summary>
        public Image ButtonImage
        {
            get { return this.buttonImage; }
            set
            {
                if (this.buttonImage != value)
                {
                    this.buttonImage = value;
                    if (this.buttonStyle == ButtonStyle.Image) base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Opens the list of a JNSAF or JNSAM editor. Any other editor type, or no editor, is
        /// ignored.
        /// </summary>
        internal void DropDown()
        {
            if (this.editor is JNSAF)
            {
                ((JNSAF)this.editor).e();
                return;
            }
            if (this.editor is JNSAM)
            {
                ((JNSAM)this.editor).d();
            }
        }

        /// <summary>
        /// Reads or writes the value through whichever editor type matches first, in the order
        /// listed.
        /// </summary>
        public object EditValue
        {
            get
            {
                // When the getter finds no known editor type, a Custom edit type returns the
                // stored cellValue and anything else returns null.
                if (this.editor is JNST) return ((JNST)this.editor).f();
                if (this.editor is JNSAF) return ((JNSAF)this.editor).j();
                if (this.editor is JNSAE) return ((JNSAE)this.editor).b();
                if (this.editor is JNSAM) return ((JNSAM)this.editor).e();
                if (this.editor is IntegerUpDown) return ((IntegerUpDown)this.editor).BindableValue;
                if (this.editor is ValueListUpDown) return ((ValueListUpDown)this.editor).Value;
                if (this.currentColumn.EditType == EditType.Custom) return this.cellValue;
                return null;
            }
            // The setter ignores custom editors and a missing editor, so cellValue keeps what
            // SetCurrentCell stored.
            set
            {
                if (this.editor is JNST) ((JNST)this.editor).a(value);
                else if (this.editor is JNSAF) ((JNSAF)this.editor).a(value);
                else if (this.editor is JNSAE) ((JNSAE)this.editor).a(value);
                else if (this.editor is JNSAM) ((JNSAM)this.editor).a(value);
                else if (this.editor is IntegerUpDown) ((IntegerUpDown)this.editor).BindableValue = value;
                else if (this.editor is ValueListUpDown) ((ValueListUpDown)this.editor).Value = value;
            }
        }

        /// <summary>
        /// IntegerUpDown and ValueListUpDown both fall under the UpDownBase test. A custom editor,
        /// or no editor, always reports false, and setting the value has no effect on them.
        /// </summary>
        public bool EditorChanged
        {
            get
            {
                if (this.editor is JNST) return ((JNST)this.editor).g();
                if (this.editor is JNSAF) return ((JNSAF)this.editor).k();
                if (this.editor is JNSAE) return ((JNSAE)this.editor).c();
                if (this.editor is JNSAM) return ((JNSAM)this.editor).f();
                if (!(this.editor is UpDownBase)) return false;

                return ((UpDownBase)this.editor).r();
            }
            set
            {
                if (this.editor is JNST) ((JNST)this.editor).a(value);
                else if (this.editor is JNSAF) ((JNSAF)this.editor).b(value);
                else if (this.editor is JNSAE) ((JNSAE)this.editor).a(value);
                else if (this.editor is JNSAM) ((JNSAM)this.editor).b(value);
                else if (this.editor is UpDownBase) ((UpDownBase)this.editor).b(value);
            }
        }

        /// <summary>
        /// Tries to draw the button face with the theme renderer. It returns false when that fails,
        /// so OnPaint can fall back to controlStyle. For an Ellipsis button the dots are drawn
        /// through EditControlStyle only after the themed face succeeded.
        /// </summary>
        private bool DrawThemedButton(Graphics graphics)
        {
            if (this.buttonStyle == ButtonStyle.DownArrow)
                return JNSCF.a(graphics, this.buttonInfo.adz, this.buttonInfo.b, this.buttonInfo.aea, true);
            if (this.buttonStyle == ButtonStyle.Ellipsis)
            {
                if (JNSCF.a(graphics, this.buttonInfo.adz, this.Font, "", this.buttonInfo.b, this.buttonInfo.aea, TextAlignment.Far, TextAlignment.Center, false))
                {
                    this.EditControlStyle.b(graphics, this.buttonInfo.adz, this.buttonInfo.aea, this.buttonInfo.b, this.buttonInfo.d);
                    return true;
                }

                return false;
            }
            // Image and NoButton styles only get the themed face here. OnPaint draws the image
            // afterwards.
            return JNSCF.a(graphics, this.buttonInfo.adz, this.Font, "", this.buttonInfo.b, this.buttonInfo.aea, TextAlignment.Far, TextAlignment.Center, false);
        }

        /// <summary>
        /// A change is pushed to the live editor right away: JNSS and JNSAE get the flag, and
        /// up-down editors switch ThemedAreas between All and None. The host is then repainted.
        /// </summary>
        internal bool UseThemes
        {
            get { return this.useThemes; }
            set
            {
                if (this.useThemes != value)
                {
                    this.useThemes = value;
                    if (this.editor is JNSS) ((JNSS)this.editor).a(this.useThemes);
                    else if (this.editor is JNSAE) ((JNSAE)this.editor).b(this.useThemes);
                    else if (this.editor is UpDownBase)
                    {
                        if (this.useThemes) ((UpDownBase)this.editor).ThemedAreas = UpDownThemedArea.All;
                        else ((UpDownBase)this.editor).ThemedAreas = UpDownThemedArea.None;
                    }
                    base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Fills the background, then draws the button only when buttonInfo.c is set. A themed
        /// filter cell draws its own filter button and returns early, with no glyph on top.
        /// Otherwise the face is drawn themed, or by controlStyle, and the glyph for the style is
        /// drawn over it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Brush brush = new SolidBrush(this.BackColor);
            e.Graphics.FillRectangle(brush, this.backgroundBounds);
            // The brush is disposed right after use, because a new one is created on every paint.
            brush.Dispose();

            if (this.buttonInfo.c)
            {
                if (this.useThemes && JNSCF.a())
                {
                    if (this.isFilterCell)
                    {
                        // JNSCE is built from the grid reached through EditControlStyle.ann.
                        JNSCE themedButton = new JNSCE((GridEX)this.EditControlStyle.ann);
                        themedButton.a(e.Graphics, this.buttonInfo.adz, 14, this.buttonInfo.b, this.buttonInfo.aea, !this.buttonInfo.d);
                        return;
                    }

                    if (!this.DrawThemedButton(e.Graphics)) this.controlStyle.a(e.Graphics, this.buttonInfo.adz, this.buttonInfo.b, this.buttonInfo.aea);
                }
                else
                    this.controlStyle.a(e.Graphics, this.buttonInfo.adz, this.buttonInfo.b, this.buttonInfo.aea);
                // Draws the glyph over the face. For example, with an Image button whose rectangle
                // is at Left 100 and 17 wide and an image 16 wide, the image x is 100 + (17 - 16)
                // / 2 = 100, since integer division drops the half pixel.
                switch (this.buttonStyle)
                {
                    case ButtonStyle.DownArrow:
                        this.controlStyle.a(e.Graphics, this.buttonInfo.adz, 1, this.buttonInfo.aea, this.buttonInfo.b, this.buttonInfo.d);
                        break;
                    case ButtonStyle.Ellipsis:
                        this.controlStyle.b(e.Graphics, this.buttonInfo.adz, this.buttonInfo.aea, this.buttonInfo.b, this.buttonInfo.d);
                        break;
                    case ButtonStyle.Image:
                        if (this.buttonImage != null)
                            e.Graphics.DrawImage(this.buttonImage, this.buttonInfo.adz.Left + (this.buttonInfo.adz.Width - this.buttonImage.Width) / 2,
                                this.buttonInfo.adz.Top + (this.buttonInfo.adz.Height - this.buttonImage.Height) / 2);
                        break;
                }
            }
        }

        /// <summary>
        /// The setter repaints the button rectangle only when controlStyle.a returns true for the
        /// current theme state, so a style that shows no hot look skips the redraw.
        /// </summary>
        private bool ButtonHot
        {
            get { return this.buttonInfo.b; }
            set
            {
                if (value != this.buttonInfo.b)
                {
                    this.buttonInfo.b = value;
                    if (this.controlStyle.a(this.useThemes && JNSCF.a())) base.Invalidate(this.buttonInfo.adz);
                }
            }
        }

        /// <summary>
        /// Every change of the pressed state repaints only the button rectangle.
        /// </summary>
        private bool ButtonPressed
        {
            get { return this.buttonInfo.aea; }
            set
            {
                if (value != this.buttonInfo.aea)
                {
                    this.buttonInfo.aea = value;
                    base.Invalidate(this.buttonInfo.adz);
                }
            }
        }

        /// <summary>
        /// The host takes focus first, so clicking the button also puts the editor in focus. A left
        /// press clears the hot look, and captures the button only when it is visible and the press
        /// falls inside it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!base.ContainsFocus) this.FocusEditor();
            if (e.Button == MouseButtons.Left)
            {
                this.ButtonHot = false;
                if (this.buttonInfo.c && this.buttonInfo.adz.Contains(e.X, e.Y))
                {
                    this.buttonCaptured = true;
                    this.ButtonPressed = true;
                }
            }
        }

        /// <summary>
        /// While captured, dragging off the button shows it released and dragging back shows it
        /// pressed. Hover tracking only runs when no mouse button is held and the button is
        /// visible.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.buttonCaptured)
            {
                this.ButtonPressed = this.buttonInfo.adz.Contains(e.X, e.Y);
            }
            else if (e.Button == MouseButtons.None && this.buttonInfo.c)
            {
                this.ButtonHot = this.buttonInfo.adz.Contains(e.X, e.Y);
            }
        }

        /// <summary>
        /// ButtonClick fires only for a press and release that both fall on the visible button. The
        /// capture and pressed state are cleared after every release, clicked or not.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (this.buttonCaptured && this.buttonInfo.c && this.buttonInfo.adz.Contains(e.X, e.Y))
            {
                this.OnButtonClick(e);
            }
            this.buttonCaptured = false;
            this.ButtonPressed = false;
        }

        /// <summary>
        /// Leaving the control drops the capture and both visual states, so no button stays drawn
        /// hot or pressed.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.buttonCaptured = false;
            this.ButtonPressed = false;
            this.ButtonHot = false;
        }

        protected virtual void OnButtonClick(EventArgs e)
        {
            if (this.ButtonClick != null) this.ButtonClick(this, e);
        }

        internal object Value
        {
            get { return this.cellValue; }
        }

        internal EditType EditType
        {
            get { return this.editType; }
        }

        /// <summary>
        /// Filter-row version. It always shows an Image button with the grid's filter image and
        /// maps the column's FilterEditType to an edit type. A FilterEditType other than the four
        /// handled cases leaves editType as it was from the previous call. Calls must run in this
        /// order: unhook the old editor, store the new state, create one editor, hook it, then
        /// update the layout.
        /// </summary>
        public void SetCurrentCell(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value, FilterMode filterMode,
            bool isTriState, Control editControl)
        {
            this.useThemes = (gridEX.ThemedAreas & ThemedArea.EditControls) != 0;

            // Unhooking comes before editColumn is replaced, so the old editor's handlers are
            // removed while the old column is still recorded.
            this.UnhookEditor();
            this.ownerGrid = gridEX;
            this.isFilterCell = true;
            this.cellValue = value;
            this.currentColumn = column;
            this.buttonStyle = ButtonStyle.Image;
            this.buttonImage = gridEX.aL();

            this.editColumn = column;

            // A null value shows empty text. Otherwise the text comes from JNSBB.a(value).
            if (value != null) this.Text = JNSBB.a(value);
            else this.Text = "";

            isNoEdit = false;

            FilterEditType objfiletype = column.FilterEditType;

            FilterEditType filterEditType = objfiletype;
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

            // IntegerUpDown and ValueListUpDown types are not handled here, so filter cells of
            // those types get no new editor.
            switch (this.editType)
            {
                case EditType.TextBox:
                case EditType.Combo:
                case EditType.DropDownList:
                    this.CreateTextEditor(gridEX, column, style, value);
                    break;
                case EditType.CheckBox:
                    this.CreateCheckBoxEditor(gridEX, column, style, value, isTriState);
                    break;
                case EditType.CalendarDropDown:
                case EditType.CalendarCombo:
                    this.CreateCalendarEditor(gridEX, column, style, value);
                    break;
                case EditType.MultiColumnCombo:
                case EditType.MultiColumnDropDown:
                    this.CreateMultiColumnEditor(gridEX, column, style, value);
                    break;
                case EditType.Custom:
                    // A custom control is borrowed. Its original parent is saved so Clear can give
                    // it back, and it is then added to this host and made visible.
                    if (editControl != null)
                    {
                        this.customEditorParent = editControl.Parent;
                        this.editor = editControl;
                        base.Controls.Add(editControl);
                        this.editor = editControl;
                        editControl.Visible = true;
                    }
                    else
                    {
                        this.editor = null;
                    }
                    break;
                case EditType.NoEdit:
                    // buttonStyle was set to Image above, so this test always passes for filter
                    // cells: a NoEdit filter cell always shows a scroll-bar-wide button.
                    if (this.buttonStyle != ButtonStyle.NoButton)
                    {
                        this.isNoEdit = true;
                        base.Width = SystemInformation.VerticalScrollBarWidth;
                    }
                    break;
            }
            this.HookEditor();
            this.OptimizedUpdate();
        }

        /// <summary>
        /// Reset the edit control.
        /// </summary>
        public void Clear()
        {
            // Detaches the current editor so the host can be reused. Any exception during
            // detaching is swallowed.
            if (this.editor != null)
            {
                try
                {
                    // Focus is read before unhooking, because removing the editor from Controls
                    // changes ContainsFocus.
                    bool focused = this.ContainsFocus;

                    this.UnhookEditor();

                    Control oldEditControl = this.editor;
                    // With editor set to null, FocusEditor focuses the host itself. Focus
                    // therefore stays in this control when the old editor is hidden.
                    if (focused)
                    {
                        this.editor = null;
                        this.FocusEditor();
                    }

                    oldEditControl.Visible = false;

                    // A borrowed custom control goes back to the parent it came from. Any other
                    // editor is removed from this host.
                    if (this.customEditorParent != null)
                    {
                        this.customEditorParent.Controls.Add(oldEditControl);
                        this.customEditorParent = null;
                    }
                    else
                    {
                        base.Controls.Remove(oldEditControl);
                    }

                    this.editor = null;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the result of H() only for JNSS editors, and null for every other editor type.
        /// </summary>
        internal MaskEdit GetMaskEdit()
        {
            if (this.editor is JNSS)
                return ((JNSS)this.editor).H();
            else
                return null;
        }

        /// <summary>
        /// Cell version. The button style and image come from the column, and the cell image is
        /// passed on to the editor. When column.Table.j() returns false the cell becomes NoEdit
        /// whatever the column's edit type. isFilterCell is cleared before unhooking, so the rest
        /// of the setup sees a regular cell.
        /// </summary>
        public void SetCurrentCell(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value, Image image,
            bool isTriState, Control editControl)
        {
            this.useThemes = (gridEX.ThemedAreas & ThemedArea.EditControls) != 0;

            this.isFilterCell = false;
            this.UnhookEditor();

            this.ownerGrid = gridEX;

            this.cellValue = value;
            this.currentColumn = column;
            this.buttonStyle = column.ButtonStyle;
            this.buttonImage = column.ButtonImage;

            this.editColumn = column;
            this.cellImage = image;

            if (value != null) this.Text = JNSBB.a(value);
            else this.Text = "";

            isNoEdit = false;

            this.editType = column.EditType;

            if (!column.Table.j()) this.editType = EditType.NoEdit;

            switch (this.editType)
            {
                case EditType.TextBox:
                case EditType.Combo:
                case EditType.DropDownList:
                    this.CreateTextEditor(gridEX, column, style, value);
                    break;
                case EditType.CheckBox:
                    this.CreateCheckBoxEditor(gridEX, column, style, value, isTriState);
                    break;
                case EditType.CalendarDropDown:
                case EditType.CalendarCombo:
                    this.CreateCalendarEditor(gridEX, column, style, value);
                    break;
                case EditType.MultiColumnCombo:
                case EditType.MultiColumnDropDown:
                    this.CreateMultiColumnEditor(gridEX, column, style, value);
                    break;
                case EditType.Custom:
                    if (editControl != null)
                    {
                        this.customEditorParent = editControl.Parent;
                        this.editor = editControl;
                        base.Controls.Add(editControl);
                        this.editor = editControl;
                        editControl.Visible = true;
                    }
                    else
                    {
                        this.editor = null;
                    }
                    break;
                case EditType.IntegerUpDown:
                case EditType.IntegerUpDownCombo:
                    this.CreateIntegerUpDownEditor(gridEX, column, style, value);
                    break;
                case EditType.ValueListUpDown:
                case EditType.ValueListUpDownCombo:
                    this.CreateValueListUpDownEditor(gridEX, column, style, value);
                    break;
                // A NoEdit cell creates no editor. The host shrinks to a scroll-bar width when
                // there is a button, for example 17 on a system with 17-pixel scroll bars, and to
                // 0 when there is none. noEditWidth records the chosen width.
                case EditType.NoEdit:
                    if (this.buttonStyle != ButtonStyle.NoButton)
                    {
                        this.isNoEdit = true;
                        base.Width = SystemInformation.VerticalScrollBarWidth;
                        this.noEditWidth = base.Width;
                    }
                    else
                    {
                        this.isNoEdit = true;
                        base.Width = 0;
                        this.noEditWidth = 0;
                    }
                    break;
            }
            this.HookEditor();
            this.OptimizedUpdate();
        }

        internal bool IsNoEdit
        {
            get { return this.isNoEdit; }
        }

        /// <summary>
        /// Builds a check-box editor. Its colors fall back to the grid's colors when the style
        /// leaves them empty, and the grid's view is checked for TableView.
        /// </summary>
        public void CreateCheckBoxEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value, bool isTriState)
        {
            JNSAE checkBox = new JNSAE();

            checkBox.BackColor = this.GetColor(gridEX, style);
            checkBox.ForeColor = this.GetForeColor(gridEX, style);
            checkBox.e(gridEX.View == View.TableView);
            checkBox.a(this.EditControlStyle);
            // Filter cells pass null to c in place of the column's CheckBoxNullValue.
            if (this.isFilterCell)
                checkBox.c((object)null);
            else
                checkBox.c(column.CheckBoxNullValue);
            checkBox.f(column.CheckBoxTriState);
            checkBox.d(column.CheckBoxTrueValue);
            checkBox.e(column.CheckBoxFalseValue);
            checkBox.b(value);
            checkBox.b(this.useThemes);

            base.Controls.Add(checkBox);
            this.editor = checkBox;
        }

        /// <summary>
        /// Only a JNSAE editor on an editable cell is acted on. The EditType property reads the
        /// editType field.
        /// </summary>
        internal void ToggleCheckBox()
        {
            if (this.editor is JNSAE && this.EditType != EditType.NoEdit)
            {
                ((JNSAE)this.editor).n();
            }
        }

        /// <summary>
        /// Builds a text, combo or drop-down-list editor. An existing JNSAF editor is reused and
        /// reconfigured instead of being replaced. Because every setting is applied again on each
        /// call, settings from the previous cell do not carry over.
        /// </summary>
        public void CreateTextEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            JNSAF textEditor;

            if (!(this.editor is JNSAF)) textEditor = new JNSAF();
            else textEditor = (JNSAF)this.editor;

            switch (this.editType)
            {
                case EditType.NoEdit:
                    ((JNSS)textEditor).a(EditStyle.None);
                    break;
                case EditType.TextBox:
                    ((JNSS)textEditor).a(EditStyle.Text);
                    break;
                case EditType.Combo:
                    ((JNSS)textEditor).a(EditStyle.Combo);
                    break;
                case EditType.DropDownList:
                    ((JNSS)textEditor).a(EditStyle.DropDownList);
                    break;
            }

            textEditor.c(column.PasswordChar);

            if (column.TextAlignment != TextAlignment.Empty)
                ((JNSS)textEditor).a(column.TextAlignment);
            else
                ((JNSS)textEditor).a(style.TextAlignment);

            // Takes the column's StringFormat for this style and adds the right-to-left flag when
            // the host is right-to-left.
            System.Drawing.StringFormat objsf = column.a(style);

            if (base.RightToLeft == RightToLeft.Yes)
            {
                objsf.FormatFlags |= System.Drawing.StringFormatFlags.DirectionRightToLeft;
            }

            ((JNSS)textEditor).a(objsf);
            ((JNSS)textEditor).a(style.ImageHorizontalAlignment);
            ((JNSS)textEditor).a(style.ImageVerticalAlignment);
            textEditor.nq = gridEX.SelectedFormatStyle;

            ((JNSS)textEditor).a(this.EditControlStyle);

            ((JNSS)textEditor).b(column.InputMask);
            ((JNSS)textEditor).b(column.MaskPrompt);
            textEditor.j(column.IncludeLiterals);

            ((JNSS)textEditor).a(this.cellImage);
            ((JNSS)textEditor).a(gridEX.N());

            // EditValueList takes priority over ValueList. A column without a value list passes
            // null explicitly, so a reused editor does not keep the previous column's list.
            if (column.HasValueList)
            {
                if (column.EditValueList != null) textEditor.a(column.EditValueList);
                else if (column.ValueList != null) textEditor.a(column.ValueList);
            }
            else
            {
                textEditor.a((GridEXValueListItemCollection)null);
            }

            // Columns of type Image or ImageAndText show an image.
            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                textEditor.g(true);
            else
                textEditor.g(false);

            // Text is shown for Text, ImageAndText and Link columns. An Image column gets only the
            // image.
            textEditor.h(column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText || column.ColumnType == ColumnType.Link);

            textEditor.f(column.WordWrap);
            ((JNSS)textEditor).b(column.LineAlignment);
            textEditor.a(column.LeftMargin, column.TopMargin, column.RightMargin, column.BottomMargin);

            textEditor.BackColor = this.GetColor(gridEX, style);
            textEditor.ForeColor = this.GetForeColor(gridEX, style);
            // GetFont returns a clone, so the editor gets its own Font instance.
            textEditor.Font = this.GetFont(gridEX, style);
            textEditor.a(gridEX.Font);

            ((JNSS)textEditor).a(column.MaxLength);
            ((JNSS)textEditor).a(((ScrollableBase)gridEX).a(ThemedArea.EditControls));
            ((JNSS)textEditor).a(column.CharacterCasing);
            ((JNSS)textEditor).a(column.Type);

            // The value is passed after all formatting, list and type settings have been applied.
            textEditor.b(value);

            base.Controls.Add(textEditor);
            this.editor = textEditor;
        }

        /// <summary>
        /// Builds an integer up-down editor with no border and no auto-size, so it fits the cell
        /// bounds set by SetBounds. UpDownList or UpDownCombo is chosen from the edit type.
        /// </summary>
        public void CreateIntegerUpDownEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            IntegerUpDown objuoCHbo = new IntegerUpDown(false);
            ((UpDownBase)objuoCHbo).a(gridEX.gz);
            objuoCHbo.AutoSize = false;
            objuoCHbo.BorderStyle = BorderStyle.None;
            if (!this.useThemes)
                objuoCHbo.ThemedAreas = UpDownThemedArea.None;

            switch (this.editType)
            {
                case EditType.IntegerUpDown:
                    objuoCHbo.UpDownStyle = UpDownStyle.UpDownList;
                    break;
                case EditType.IntegerUpDownCombo:
                    objuoCHbo.UpDownStyle = UpDownStyle.UpDownCombo;
                    break;
            }

            if (column.TextAlignment != TextAlignment.Empty)
                objuoCHbo.TextAlignment = column.TextAlignment;
            else
                objuoCHbo.TextAlignment = style.TextAlignment;

            // Sets the limits in an order where Minimum never goes above Maximum partway through.
            // If the control spans 0..100 and the column wants 200..300, Maximum (100) is below
            // 200, so Maximum becomes 300 before Minimum becomes 200. For -50..-10, Maximum is not
            // below -50, so Minimum becomes -50 first and then Maximum becomes -10.
            if (objuoCHbo.Maximum < column.UpDownMinimum)
            {
                objuoCHbo.Maximum = column.UpDownMaximum;
                objuoCHbo.Minimum = column.UpDownMinimum;
            }
            else
            {
                objuoCHbo.Minimum = column.UpDownMinimum;
                objuoCHbo.Maximum = column.UpDownMaximum;
            }

            objuoCHbo.Increment = column.UpDownIncrement;
            // Null is allowed, so an empty cell can be edited without forcing a number.
            objuoCHbo.NullBehavior = NumericEditNullBehavior.AllowNull;
            objuoCHbo.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
            objuoCHbo.ImageVerticalAlignment = style.ImageVerticalAlignment;

            objuoCHbo.Image = this.cellImage;
            objuoCHbo.ImageList = gridEX.N();

            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                objuoCHbo.HasImage = true;
            else
                objuoCHbo.HasImage = false;

            objuoCHbo.HasText = column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText ||
                column.ColumnType == ColumnType.Link;

            // If the value cannot be applied, the exception is ignored and the editor keeps its
            // current value.
            try
            {
                objuoCHbo.a(value);
            }
            catch
            {
                // ignore the exception at all.
            }

            objuoCHbo.BackColor = this.GetColor(gridEX, style);
            objuoCHbo.ForeColor = this.GetForeColor(gridEX, style);
            objuoCHbo.Font = this.GetFont(gridEX, style);

            ((UpDownBase)objuoCHbo).a(column.MaxLength);
            objuoCHbo.CharacterCasing = column.CharacterCasing;

            base.Controls.Add(objuoCHbo);
            this.editor = objuoCHbo;
        }

        /// <summary>
        /// Builds a value-list up-down editor. Unlike the integer editor, it reads theming straight
        /// from the grid's EditControls theme flag instead of from useThemes.
        /// </summary>
        public void CreateValueListUpDownEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            ValueListUpDown objvluCHbo = new ValueListUpDown();
            objvluCHbo.a(gridEX.gz);
            objvluCHbo.AutoSize = false;
            objvluCHbo.BorderStyle = BorderStyle.None;
            if (!((ScrollableBase)gridEX).a(ThemedArea.EditControls))
                objvluCHbo.ThemedAreas = UpDownThemedArea.None;

            switch (this.editType)
            {
                case EditType.ValueListUpDown:
                    objvluCHbo.UpDownStyle = UpDownStyle.UpDownList;
                    break;
                case EditType.ValueListUpDownCombo:
                    objvluCHbo.UpDownStyle = UpDownStyle.UpDownCombo;
                    break;
            }

            if (column.TextAlignment != TextAlignment.Empty)
                objvluCHbo.TextAlignment = column.TextAlignment;
            else
                objvluCHbo.TextAlignment = style.TextAlignment;

            objvluCHbo.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
            objvluCHbo.ImageVerticalAlignment = style.ImageVerticalAlignment;

            objvluCHbo.Image = this.cellImage;
            objvluCHbo.ImageList = gridEX.N();

            // EditValueList takes priority over ValueList. When both are null, no list is
            // assigned.
            if (column.EditValueList != null) objvluCHbo.a(column.EditValueList);
            else if (column.ValueList != null) objvluCHbo.a(column.ValueList);

            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                objvluCHbo.HasImage = true;
            else
                objvluCHbo.HasImage = false;

            objvluCHbo.HasText = column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText ||
                column.ColumnType == ColumnType.Link;

            // If the value cannot be set, the exception is ignored. Otherwise b(false) is called
            // right after the value is set.
            try
            {
                objvluCHbo.Value = value;
                objvluCHbo.b(false);
            }
            catch
            {
                // ignore the exception at all.
            }

            objvluCHbo.BackColor = this.GetColor(gridEX, style);
            objvluCHbo.ForeColor = this.GetForeColor(gridEX, style);
            objvluCHbo.Font = this.GetFont(gridEX, style);

            ((UpDownBase)objvluCHbo).a(column.MaxLength);
            objvluCHbo.CharacterCasing = column.CharacterCasing;

            base.Controls.Add(objvluCHbo);
            this.editor = objvluCHbo;
        }

        /// <summary>
        /// Subscribes to the editor's events. It must stay an exact mirror of UnhookEditor, because
        /// each handler is removed there by delegate equality. A subscription added here without
        /// the matching removal would stay attached, and that editor would keep forwarding its
        /// events to this host.
        /// </summary>
        private void HookEditor()
        {
            if (this.editor != null)
            {
                this.editor.GotFocus += new EventHandler(this.Editor_GotFocus);
                this.editor.LostFocus += new EventHandler(this.Editor_LostFocus);
                this.editor.MouseWheel += new MouseEventHandler(this.Editor_MouseWheel);
                this.editor.KeyPress += new KeyPressEventHandler(this.Editor_KeyPress);
                this.editor.KeyDown += new KeyEventHandler(this.Editor_KeyDown);
                this.editor.KeyUp += new KeyEventHandler(this.Editor_KeyUp);
                this.editor.MouseDown += new MouseEventHandler(this.Editor_MouseDown);
                this.editor.MouseMove += new MouseEventHandler(this.Editor_MouseMove);
                this.editor.MouseUp += new MouseEventHandler(this.Editor_MouseUp);
                this.editor.Click += new EventHandler(this.Editor_Click);
                this.editor.DoubleClick += new EventHandler(this.Editor_DoubleClick);

                // JNSS editors get the same six handlers that UnhookEditor passes to the paired
                // methods: drop-down hide, return, escape, change, drop-down shown and dropping
                // list. JNSAE only forwards return and change, and IntegerUpDown only forwards
                // value changes.
                if (this.editor is JNSS)
                {
                    JNSS textEditor = (JNSS)this.editor;
                    textEditor.a(new JNSAL(this.Editor_DropDownHide));
                    textEditor.e(new EventHandler(this.Editor_ReturnKey));
                    textEditor.c(new EventHandler(this.Editor_EscapeKey));
                    textEditor.g(new EventHandler(this.Editor_Change));
                    textEditor.a(new EventHandler(this.Editor_DropDownShown));
                    textEditor.i(new EventHandler(this.Editor_DroppingList));
                }
                else if (this.editor is JNSAE)
                {
                    ((JNSAE)this.editor).a(new EventHandler(this.Editor_ReturnKey));
                    ((JNSAE)this.editor).c(new EventHandler(this.Editor_Change));
                }
                else if (this.editor is IntegerUpDown)
                {
                    ((IntegerUpDown)this.editor).ValueChanged += new EventHandler(this.Editor_Change);
                }
            }
        }

        /// <summary>
        /// Builds the multi-column editor around column.DropDown. Combo or DropDownList style is
        /// chosen from the edit type.
        /// </summary>
        public void CreateMultiColumnEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            JNSAM multiColumnEditor = new JNSAM(column.DropDown);

            switch (this.editType)
            {
                case EditType.MultiColumnCombo:
                    ((JNSS)multiColumnEditor).a(EditStyle.Combo);
                    break;
                case EditType.MultiColumnDropDown:
                    ((JNSS)multiColumnEditor).a(EditStyle.DropDownList);
                    break;
            }

            if (column.TextAlignment != TextAlignment.Empty)
                ((JNSS)multiColumnEditor).a(column.TextAlignment);
            else
                ((JNSS)multiColumnEditor).a(style.TextAlignment);

            ((JNSS)multiColumnEditor).b(column.InputMask);
            ((JNSS)multiColumnEditor).a(this.EditControlStyle);
            ((JNSS)multiColumnEditor).b(column.MaskPrompt);
            multiColumnEditor.j(column.IncludeLiterals);

            ((JNSS)multiColumnEditor).a(this.cellImage);
            ((JNSS)multiColumnEditor).a(gridEX.N());

            ((JNSS)multiColumnEditor).a(column.a(style));

            ((JNSS)multiColumnEditor).a(style.ImageHorizontalAlignment);
            ((JNSS)multiColumnEditor).a(style.ImageVerticalAlignment);

            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                multiColumnEditor.g(true);
            else
                multiColumnEditor.g(false);

            ((JNSS)multiColumnEditor).a(column.Type);
            multiColumnEditor.h(column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText ||
                column.ColumnType == ColumnType.Link);

            multiColumnEditor.f(column.WordWrap);
            ((JNSS)multiColumnEditor).b(column.LineAlignment);
            // Top and bottom margins are each reduced by one pixel here, unlike the text editor. A
            // column with a top margin of 2 gets 1.
            multiColumnEditor.a(column.LeftMargin, column.TopMargin - 1, column.RightMargin, column.BottomMargin - 1);

            multiColumnEditor.b(value);

            multiColumnEditor.BackColor = this.GetColor(gridEX, style);
            multiColumnEditor.ForeColor = this.GetForeColor(gridEX, style);
            multiColumnEditor.Font = this.GetFont(gridEX, style);

            ((JNSS)multiColumnEditor).a(column.MaxLength);
            ((JNSS)multiColumnEditor).a(this.useThemes);
            ((JNSS)multiColumnEditor).a(column.CharacterCasing);

            base.Controls.Add(multiColumnEditor);
            this.editor = multiColumnEditor;
        }

        /// <summary>
        /// Builds the calendar editor from the column's format, mask and margins and from the
        /// grid's today and none captions. It receives this host's controlStyle.
        /// </summary>
        public void CreateCalendarEditor(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object value)
        {
            JNST calendarEditor = new JNST();

            switch (this.editType)
            {
                case EditType.CalendarCombo:
                    ((JNSS)calendarEditor).a(EditStyle.Combo);
                    break;
                case EditType.CalendarDropDown:
                    ((JNSS)calendarEditor).a(EditStyle.DropDownList);
                    break;
            }

            if (column.TextAlignment != TextAlignment.Empty)
                ((JNSS)calendarEditor).a(column.TextAlignment);
            else
                ((JNSS)calendarEditor).a(style.TextAlignment);

            ((JNSS)calendarEditor).a(column.a(style));

            ((JNSS)calendarEditor).a(style.ImageHorizontalAlignment);
            ((JNSS)calendarEditor).a(style.ImageVerticalAlignment);
            calendarEditor.nq = gridEX.SelectedFormatStyle;

            calendarEditor.a(gridEX.CalendarTodayText);
            calendarEditor.b(gridEX.CalendarNoneText);

            ((JNSS)calendarEditor).b(column.InputMask);
            ((JNSS)calendarEditor).b(column.MaskPrompt);
            calendarEditor.j(column.IncludeLiterals);
            ((JNSS)calendarEditor).a(this.cellImage);
            ((JNSS)calendarEditor).a(gridEX.N());

            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                calendarEditor.g(true);
            else
                calendarEditor.g(false);

            calendarEditor.c(column.FormatString);
            calendarEditor.h(column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText ||
                column.ColumnType == ColumnType.Link);
            ((JNSS)calendarEditor).a(this.controlStyle);

            calendarEditor.f(column.WordWrap);
            ((JNSS)calendarEditor).b(column.LineAlignment);
            // As in the multi-column editor, the top and bottom margins are each reduced by one
            // pixel.
            calendarEditor.a(column.LeftMargin, column.TopMargin - 1, column.RightMargin, column.BottomMargin - 1);

            calendarEditor.b(value);

            calendarEditor.BackColor = this.GetColor(gridEX, style);
            calendarEditor.ForeColor = this.GetForeColor(gridEX, style);
            calendarEditor.Font = this.GetFont(gridEX, style);

            ((JNSS)calendarEditor).a(column.MaxLength);
            ((JNSS)calendarEditor).a(this.useThemes);
            ((JNSS)calendarEditor).a(column.CharacterCasing);

            base.Controls.Add(calendarEditor);
            this.editor = calendarEditor;
        }

        /// <summary>
        /// Counts focus on any child as focus on this control, so the grid treats the focused inner
        /// editor as the host being focused.
        /// </summary>
        public override bool Focused
        {
            get
            {
                return base.ContainsFocus;
            }
        }

        private void Editor_LostFocus(object sender, EventArgs e)
        {
            // The editor's lost and gained focus are raised as this control's own focus events.
            base.OnLostFocus(e);
        }

        private void Editor_MouseWheel(object sender, MouseEventArgs e)
        {
            base.OnMouseWheel(e);
        }

        private void Editor_GotFocus(object sender, EventArgs e)
        {
            // Suppressed while OnGotFocus is moving focus into the editor, so GotFocus is not
            // raised twice.
            if (!this.settingFocus) base.OnGotFocus(e);
        }

        /// <summary>
        /// Focuses the editor: JNSS editors through t(), other controls through Focus(), and the
        /// host itself when there is no editor. Any exception becomes false.
        /// </summary>
        public bool FocusEditor()
        {
            try
            {
                if (this.editor != null)
                {
                    if (this.editor is JNSS) return ((JNSS)this.editor).t();
                    return this.editor.Focus();
                }
                return base.Focus();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Places the host inside clipRectangle. When the cell reaches past the clip on any side,
        /// the host takes only the visible intersection, and editorBounds shifts left or up by the
        /// clipped amount. For example, bounds (50,10,100,20) with clip (60,0,200,100) gives an
        /// editorBounds X of 50-60 = -10 and Y of 0, and host bounds (60,10,90,20).
        /// </summary>
        internal void SetBounds(Rectangle bounds, Rectangle clipRectangle)
        {
            if (clipRectangle.Left > bounds.Left ||
                clipRectangle.Right < bounds.Right ||
                clipRectangle.Bottom < bounds.Bottom ||
                clipRectangle.Top > bounds.Top)
            {
                editorBounds = bounds;
                if (clipRectangle.Left > bounds.Left)
                    editorBounds.X -= clipRectangle.Left;
                else
                    editorBounds.X = 0;

                if (clipRectangle.Top > bounds.Top)
                    editorBounds.Y -= clipRectangle.Top;
                else
                    editorBounds.Y = 0;

                bounds = Rectangle.Intersect(clipRectangle, bounds);
                base.Bounds = bounds;
                this.OptimizedUpdate();
            }
            else
            {
                // A cell that fits completely inside the clip uses its full bounds, with the
                // editor at the host's origin.
                editorBounds = bounds;
                editorBounds.Location = new Point(0, 0);
                base.Bounds = bounds;
                this.OptimizedUpdate();
            }
        }

        /// <summary>
        /// Handlers below re-raise the editor's notifications from this control.
        /// </summary>
        private void Editor_Change(object sender, EventArgs e)
        {
            this.OnChange(e);
        }

        private void Editor_ReturnKey(object sender, EventArgs e)
        {
            this.OnReturnKey(e);
        }

        private void Editor_EscapeKey(object sender, EventArgs e)
        {
            this.OnEscapeKey(e);
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            // Goes through this class's OnKeyDown override, so the Delete handling for NoEdit
            // columns applies to keys typed inside the editor too.
            this.OnKeyDown(e);
        }

        private void Editor_KeyUp(object sender, KeyEventArgs e)
        {
            this.OnKeyUp(e);
        }

        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        private void Editor_MouseDown(object sender, MouseEventArgs e)
        {
            // Passes the sender and this host to JNSBB.a along with the editor's mouse arguments,
            // and raises the result as this control's MouseDown.
            base.OnMouseDown(JNSBB.a((Control)sender, this, e));
        }

        private void Editor_MouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(JNSBB.a((Control)sender, this, e));
        }

        private void Editor_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(JNSBB.a((Control)sender, this, e));
        }

        private void Editor_Click(object sender, EventArgs e)
        {
            base.OnClick(e);
        }

        private void Editor_DoubleClick(object sender, EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Whenever the host itself gets focus, focus is pushed on into the editor. settingFocus
        /// keeps the editor's resulting GotFocus from being reported again.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (this.editor != null && !this.settingFocus && !this.editor.ContainsFocus)
            {
                this.settingFocus = true;
                this.editor.Focus();
                this.settingFocus = false;
            }
        }

        private Color GetColor(GridEX gridEX, GridEXFormatStyle style)
        {
            // style.a() supplies the background, falling back to the grid's BackColor when empty.
            if (style.a() == Color.Empty) return gridEX.BackColor;

            return style.a();
        }

        private Color GetForeColor(GridEX gridEX, GridEXFormatStyle style)
        {
            // An empty ForeColor in the style falls back to the grid's ForeColor.
            if (style.ForeColor == Color.Empty) return gridEX.ForeColor;

            return style.ForeColor;
        }

        private Font GetFont(GridEX gridEX, GridEXFormatStyle style)
        {
            // Clones the font chosen by style.bve from the grid font, so each editor holds a Font
            // instance of its own.
            return (Font)style.bve(gridEX.Font).Clone();
        }

        /// <summary>
        /// Removes every handler that HookEditor added and takes the editor out of Controls. The
        /// editor field itself is left set; Clear is what nulls it. Unhooking is skipped while
        /// editColumn is null.
        /// </summary>
        internal void UnhookEditor()
        {
            if (this.editor != null && this.editColumn != null)
            {
                this.editor.GotFocus -= new EventHandler(this.Editor_GotFocus);
                this.editor.LostFocus -= new EventHandler(this.Editor_LostFocus);
                this.editor.MouseWheel -= new MouseEventHandler(this.Editor_MouseWheel);
                this.editor.KeyPress -= new KeyPressEventHandler(this.Editor_KeyPress);
                this.editor.KeyDown -= new KeyEventHandler(this.Editor_KeyDown);
                this.editor.KeyUp -= new KeyEventHandler(this.Editor_KeyUp);
                this.editor.MouseDown -= new MouseEventHandler(this.Editor_MouseDown);
                this.editor.MouseMove -= new MouseEventHandler(this.Editor_MouseMove);
                this.editor.MouseUp -= new MouseEventHandler(this.Editor_MouseUp);
                this.editor.Click -= new EventHandler(this.Editor_Click);
                this.editor.DoubleClick -= new EventHandler(this.Editor_DoubleClick);

                if (this.editor is JNSS)
                {
                    JNSS textEditor = (JNSS)this.editor;
                    textEditor.b(new JNSAL(this.Editor_DropDownHide));
                    textEditor.f(new EventHandler(this.Editor_ReturnKey));
                    textEditor.d(new EventHandler(this.Editor_EscapeKey));
                    textEditor.h(new EventHandler(this.Editor_Change));
                    textEditor.b(new EventHandler(this.Editor_DropDownShown));
                    textEditor.j(new EventHandler(this.Editor_DroppingList));
                }
                else if (this.editor is JNSAE)
                {
                    ((JNSAE)this.editor).b(new EventHandler(this.Editor_ReturnKey));
                    ((JNSAE)this.editor).d(new EventHandler(this.Editor_Change));
                }
                else if (this.editor is IntegerUpDown)
                {
                    ((IntegerUpDown)this.editor).ValueChanged -= new EventHandler(this.Editor_Change);
                }

                // For a custom control this removal takes it out of the host. Clear then adds it
                // back to its saved parent.
                if (this.editor != null && base.Controls.Contains(this.editor))
                {
                    base.Controls.Remove(this.editor);
                }
            }
        }

        /// <summary>
        /// This is the same style object that OnPaint uses for the button, and it is passed to the
        /// created editors.
        /// </summary>
        internal ControlStyle EditControlStyle
        {
            get { return this.controlStyle; }
            set { this.controlStyle = value; }
        }

        public Control EditControl
        {
            get { return this.editor; }
        }

        protected virtual void OnDroppingList(EventArgs e)
        {
            if (this.DroppingList != null) this.DroppingList(this, e);
        }

        /// <summary>
        /// DroppingList is raised before the list is reloaded, so handlers can change the column's
        /// lists first.
        /// </summary>
        private void Editor_DroppingList(object sender, EventArgs e)
        {
            this.OnDroppingList(e);

            // Filter cells reload the list only for Combo or DropDownList filter types. They use
            // EditValueList when present and otherwise the column's bui() result, and assume the
            // editor is a JNSAF.
            if (this.isFilterCell)
            {
                if (this.currentColumn.FilterEditType == FilterEditType.Combo ||
                    this.currentColumn.FilterEditType == FilterEditType.DropDownList)
                {
                    if (this.currentColumn.EditValueList != null)
                        ((JNSAF)this.editor).a(this.currentColumn.EditValueList);
                    else
                        ((JNSAF)this.editor).a(this.currentColumn.bui());
                }
            }
            else
            {
                // Regular cells reload EditValueList or ValueList into a JNSAF editor, or pass
                // column.DropDown to a JNSAM editor's xj.
                if (this.editor is JNSAF)
                {
                    if (this.currentColumn.EditValueList != null)
                        ((JNSAF)this.editor).a(this.currentColumn.EditValueList);
                    else
                        ((JNSAF)this.editor).a(this.currentColumn.ValueList);
                }
                else if (this.editor is JNSAM)
                {
                    ((JNSAM)this.editor).xj = this.currentColumn.DropDown;
                }
            }
        }

        private void Editor_DropDownHide(object sender, JNSAK e)
        {
            this.OnDropDownHide(e);
        }

        /// <summary>
        /// Puts back the HideSelection saved at drop-down time, only if a drop-down was recorded as
        /// shown, and then raises DropDownHide.
        /// </summary>
        protected virtual void OnDropDownHide(JNSAK e)
        {
            if (this.dropDownShown)
            {
                this.dropDownShown = false;
                this.ownerGrid.HideSelection = this.savedHideSelection;
            }
            if (this.DropDownHide != null) this.DropDownHide(this, e);
        }

        protected virtual void OnChange(EventArgs e)
        {
            if (this.Change != null) this.Change(this, e);
        }

        protected virtual void OnReturnKey(EventArgs e)
        {
            if (this.ReturnKey != null) this.ReturnKey(this, e);
        }

        protected virtual void OnEscapeKey(EventArgs e)
        {
            if (this.EscapeKey != null) this.EscapeKey(this, e);
        }

        /// <summary>
        /// Calls d(true) on a JNSS editor. OnVisibleChanged makes the same call with false when the
        /// host is hidden.
        /// </summary>
        internal void ShowSuggestions()
        {
            if (this.editor != null && this.editor is JNSS)
            {
                ((JNSS)this.editor).d(true);
            }
        }

        /// <summary>
        /// Only JNSAF and JNSAM editors can report being dropped down. Every other editor type
        /// reports false.
        /// </summary>
        public bool IsDroppedDown
        {
            get
            {
                if (this.editor is JNSAF)
                    return ((JNSAF)this.editor).l();
                else if (this.editor is JNSAM)
                    return ((JNSAM)this.editor).g();
                else
                    return false;
            }
        }

        /// <summary>
        /// Passes the typed key to the editor. JNST, JNSAF and JNSAM are cast to JNSS, so the JNSS
        /// overload of a(char) runs for them.
        /// </summary>
        public void SelectTextEditor(char key)
        {
            if (this.editor is JNST)
            {
                ((JNSS)(JNST)this.editor).a(key);
            }
            else if (this.editor is JNSAF)
            {
                ((JNSS)(JNSAF)this.editor).a(key);
            }
            else if (this.editor is JNSAE)
            {
                ((JNSAE)this.editor).a(key);
            }
            else if (this.editor is JNSAM)
            {
                ((JNSS)(JNSAM)this.editor).a(key);
            }
            else if (this.editor is IntegerUpDown)
            {
                ((IntegerUpDown)this.editor).a(key);
            }
            else if (this.editor is ValueListUpDown)
            {
                ((ValueListUpDown)this.editor).a(key);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Hiding the host calls d(false) on a JNSS editor, the counterpart of ShowSuggestions.
            if (!base.Visible && this.editor is JNSS)
            {
                ((JNSS)this.editor).d(false);
            }
        }

        internal bool HasSuggestionList
        {
            get
            {
                // False for any editor that is not a JNSS, otherwise the editor's j() result.
                return this.editor is JNSS && ((JNSS)this.editor).j();
            }
        }

        internal bool IncrementalSearchMode
        {
            set
            {
                // The value is applied only to JNSS editors and ignored for all others.
                if (this.editor is JNSS)
                {
                    ((JNSS)this.editor).e(value);
                }
            }
        }

        internal Control DropControl
        {
            get
            {
                // Only JNSS editors can supply a drop control. Every other editor type gives null.
                if (this.editor is JNSS)
                    return ((JNSS)this.editor).GetDropControl();
                else
                    return null;
            }
        }

        internal void SetAspectRatio(int aspectRatioX)
        {
        }

        /// <summary>
        /// While a list is open the grid's HideSelection is forced to Highlight. The previous value
        /// is saved for OnDropDownHide.
        /// </summary>
        private void Editor_DropDownShown(object sender, EventArgs e)
        {
            this.dropDownShown = true;
            this.savedHideSelection = this.ownerGrid.HideSelection;
            this.ownerGrid.HideSelection = HideSelection.Highlight;
        }

        /// <summary>
        /// Selects all the content from Editor.
        /// </summary>
        internal void SelectAll()
        {
            if (this.editor != null)
            {
                // Uses mg for JNSS editors and vy for up-down editors, each cast to TextBoxBase.
                // Nothing is selected when that member is null or the editor is of another type.
                if (this.editor is JNSS)
                {
                    JNSS edit = (JNSS)this.editor;
                    if (edit.mg != null)
                    {
                        ((TextBoxBase)edit.mg).SelectAll();
                    }
                }
                else if (this.editor is UpDownBase)
                {
                    UpDownBase edit = (UpDownBase)this.editor;
                    if (edit.vy != null)
                    {
                        ((TextBoxBase)edit.vy).SelectAll();
                    }
                }
            }
        }
    }
}
