/*
 * Paints and drives a record navigator: five buttons (first, previous, next, last, add-new), two
 * caption strings, a numeric box holding a 1-based row number, and the total ButtonCount. A left
 * press raises ButtonClick at once, and timer1 then repeats it while the button is held; Enter in
 * the box commits the typed number to SelectedIndex and raises MoveToRow. Per-button state lives
 * in the buttons array and changes only through SetButtonEnabled, SetButtonPressed and
 * SetButtonHot, each of which invalidates just that button. UpdateButtonState derives every
 * enabled flag from ButtonCount, SelectedIndex and DisableAddNewButton. OnPaintNavigator chooses
 * Office 2003, themed or classic drawing from the style read off Theme, so Theme must be set
 * before the first paint.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal partial class NavigatorButtonPanel : Control
	{
        /// <summary>
        /// Drives repeat-on-hold: the first tick comes 300 ms after the press, and the ones after
        /// it every 150 ms; StopTimer puts the 300 ms delay back for the next press.
        /// </summary>
        private Timer timer1;
        /// <summary>
        /// Child box where the user types a 1-based row number; its Text mirrors SelectedIndex + 1,
        /// and it is empty when SelectedIndex is -1.
        /// </summary>
        private NumericEdit recordEdit;
        private EventHandler onMoveToRow;
        private string fontFamilyName;
        private Rectangle moveFirstTextRect;
        private Rectangle movePreviousTextRect;
        private Rectangle recordNoTextRect;
        private JNSAS onButtonClick;
        private ControlStyle theme;
        private bool _AutoSize = false;
        private int _ButtonCount = 0;
        /// <summary>
        /// Zero-based current row; -1 means no row, and the record box is then empty.
        /// </summary>
        private int _SelectedIndex = -1;
        /// <summary>
        /// Index of the button held under the left mouse button, or -1. The repeat timer checks
        /// this on every tick and stops itself when it is -1.
        /// </summary>
        private int mouseDownButtonIndex = -1;
        /// <summary>
        /// Index of the button currently drawn hot under a pointer with no button held, or -1.
        /// </summary>
        private int currentMouseOverButtonIndex = -1;
        private bool _DisableAddNewButton = false;
        private bool _ShowNavigator = true;
        private string _MoveFirstText = "<<";
        private string _MovePrevText = "<";
        /// <summary>
        /// One entry per NavigatorButton value, indexed 0 to 4; the code reads ait as that button's
        /// rectangle for hit tests, invalidation and drawing.
        /// </summary>
        private JNSBB[] buttons = new JNSBB[5];

        public NavigatorButtonPanel()
        {
            this.Font = new Font("Tahoma", 8.0F);
            this.timer1 = new Timer();
            this.timer1.Interval = 300;
            this.timer1.Tick += new EventHandler(timer1_Tick);
            this.BackColor = SystemColors.Control;
            // The record box is borderless, takes no tab stop and accepts Int32 values, because
            // OnPaintNavigator draws its border one pixel outside its bounds.
            this.recordEdit = new NumericEdit(false);
            this.recordEdit.a(true);
            this.recordEdit.c(false);
            this.recordEdit.TabStop = false;
            this.recordEdit.AutoSize = false;
            // theme is still null at this point in the constructor, so the box colours are applied
            // later by the Theme setter.
            if (this.theme != null)
            {
                this.recordEdit.BackColor = this.theme.WindowColor;
                this.recordEdit.ForeColor = this.theme.WindowTextColor;
            }
            this.recordEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.recordEdit.ValueType = NumericEditValueType.Int32;
            this.recordEdit.FormatMask = NumericEditFormatMask.Number;
            this.recordEdit.TextAlign = HorizontalAlignment.Right;
            this.recordEdit.Multiline = false;
            this.Controls.Add(this.recordEdit);
            // FixedWidth and FixedHeight keep the control from resizing itself, and UserPaint with
            // DoubleBuffer lets OnPaint draw everything off-screen without flicker.
            this.SetStyle(ControlStyles.FixedWidth, true);
            this.SetStyle(ControlStyles.FixedHeight, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            for (int i = 0; i < 5; i++) {
                // Sets c on every entry; HitButtonIndex, InvalidateButton and DrawButton all skip
                // a button whose c is false.
                buttons[i].c = true;
            }

            m();
        }
        #region Handlers

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter is consumed by returning true, so it commits the typed row number and never
            // reaches a form's default button.
            if (keyData == Keys.Enter) {
                CommitRecordNumber();

                return true;
            } else {
                return base.ProcessDialogKey(keyData);
            }
        }
        #endregion

		#region Private methods & procedures
        private void CommitRecordNumber()
        {
            // An empty box restores the current row: _SelectedIndex is set to -1 first so the
            // setter's change check passes, and writing the old index back refills the text (index
            // 3 shows "4"). If the old index was already -1, nothing changes.
            if (this.recordEdit.Text == "") {
                int index = _SelectedIndex;
                _SelectedIndex = -1;
                SelectedIndex = index;
            } else {
                try {
                    // The typed number is 1-based, so typing 7 selects index 6. If Value is null
                    // or cannot be cast to int, the cast throws and the catch falls back to row 0.
                    SelectedIndex = (int)this.recordEdit.Value - 1;
                }
                catch {
                    SelectedIndex = 0;
                }
            }
            // MoveToRow is raised on every commit, including empty and failed input, so handlers
            // always see the final SelectedIndex.
            this.OnMoveToRow(EventArgs.Empty);
        }

        #endregion

		#region Events
        /// <summary>
        /// Raised after CommitRecordNumber has updated SelectedIndex; handlers read the new row
        /// from SelectedIndex, since the event carries only EventArgs.Empty.
        /// </summary>
        internal event EventHandler MoveToRow
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                onMoveToRow += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                onMoveToRow -= value;
            }
        }
        internal virtual void OnMoveToRow(EventArgs e)
        {
            if (onMoveToRow != null) onMoveToRow(this, e);
        }
        /// <summary>
        /// After the base change, the record box gets a new font from TryGetCaptionStatusFont built
        /// on this font's family, and m() is called again.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            if (this.Font != null)
                fontFamilyName = this.Font.FontFamily.Name;

            if (this.recordEdit != null)
                this.recordEdit.Font = TryGetCaptionStatusFont;

            this.m();
        }

        /// <summary>
        /// Unhooks and disposes the timer so no tick can arrive after disposal; recordEdit sits in
        /// Controls and is disposed by base.Dispose with the other child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (timer1 != null) {
                    timer1.Tick -= new EventHandler(timer1_Tick);
                    timer1.Dispose();
                    timer1 = null;
                }
                this.theme = null;
            }
            base.Dispose(disposing);
        }
		#endregion

		#region Public methods & procedures

        /// <summary>
        /// The setter calls m() only when the value actually changes.
        /// </summary>
        public bool AutoSize
        {
            get
            {
                return _AutoSize;
            }
            set
            {
                if (value != _AutoSize) {
                    _AutoSize = value;
                    m();
                }
            }
        }
        public int ButtonCount
        {
            get
            {
                return _ButtonCount;
            }
            // ButtonCount is the total painted after the record box and the upper bound used by
            // UpdateButtonState. Changing it recomputes the enabled buttons, calls m() and
            // repaints so the shown count is updated.
            set
            {
                if (value != _ButtonCount) {
                    _ButtonCount = value;
                    UpdateButtonState();
                    m();
                    this.Invalidate();
                }
            }
        }
        public int SelectedIndex
        {
            get
            {
                return _SelectedIndex;
            }
            set
            {
                // The change check prevents endless recursion: UpdateButtonState may set
                // SelectedIndex to -1, which calls UpdateButtonState again, but that second call
                // finds -1 already stored and stops.
                if (_SelectedIndex != value) {
                    _SelectedIndex = value;
                    if (_SelectedIndex >= 0) {
                        // Shows the 1-based number in the current UI culture, so index 0 displays
                        // "1".
                        this.recordEdit.Text = (value + 1).ToString(Application.CurrentCulture);
                    } else {
                        this.recordEdit.Value = null;
                    }
                    UpdateButtonState();
                }
            }
        }
        /// <summary>
        /// Returns the first button whose c and d flags are both set and whose rectangle holds the
        /// point, or -1. A button skipped here can be neither pressed nor hot from the mouse.
        /// </summary>
        private int HitButtonIndex(int x, int y)
        {
            for (int i = 0; i < 5; i++)
            {
                if ((buttons[i].c) && (buttons[i].d) && (buttons[i].ait.Contains(x, y))) {
                    return i;
                }
            }
            return -1;
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // Drops the hover highlight before the press so only the pressed state shows.
                this.SetButtonHot(this.currentMouseOverButtonIndex, false);
                currentMouseOverButtonIndex = -1;
                mouseDownButtonIndex = HitButtonIndex(e.X, e.Y);
                if (mouseDownButtonIndex != -1)
                {
                    this.SetButtonPressed(mouseDownButtonIndex, true);
                    // The click is raised on mouse-down, not mouse-up, and the timer then repeats
                    // it while the button stays held; OnMouseUp only ends the hold.
                    this.OnButtonClick(new NavigatorButtonClickEventArgs(mouseDownButtonIndex));
                    this.timer1.Enabled = true;
                }
            }
        }
        /// <summary>
        /// notInAny clears the hot button (used when the pointer leaves); otherwise the button
        /// under (x, y) becomes hot. The old one is un-highlighted only when the index under the
        /// pointer changes, so moving within one button causes no repaint.
        /// </summary>
        private void MouseInButton(bool notInAny, int x, int y)
        {
            if (notInAny)
            {
                this.SetButtonHot(this.currentMouseOverButtonIndex, false);
                currentMouseOverButtonIndex = -1;
            }
            else
            {
                int index = this.HitButtonIndex(x, y);
                if (index != currentMouseOverButtonIndex)
                {
                    this.SetButtonHot(this.currentMouseOverButtonIndex, false);
                    currentMouseOverButtonIndex = index;
                    this.SetButtonHot(this.currentMouseOverButtonIndex, true);
                }
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.None)
            {
                this.MouseInButton(false, e.X, e.Y);
            }
            else
            {
                // While the left button is held, the pressed look follows whether the pointer is
                // still over the button that was pressed, and hovering over other buttons is
                // ignored.
                if ((e.Button == MouseButtons.Left) && (this.mouseDownButtonIndex != -1))
                {
                    this.SetButtonPressed(mouseDownButtonIndex, this.buttons[mouseDownButtonIndex].ait.Contains(e.X, e.Y));
                    this.SetButtonHot(mouseDownButtonIndex, true);
                }
            }
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control cancels a hold, so the press ends and repeating stops even if
            // the button is released outside.
            if (this.mouseDownButtonIndex != -1)
            {
                this.SetButtonPressed(this.mouseDownButtonIndex, false);
                this.mouseDownButtonIndex = -1;
                StopTimer();
            }
            this.MouseInButton(true, 0, 0);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // No click is raised here; the press already raised one in OnMouseDown.
            if (this.mouseDownButtonIndex != -1) {
                StopTimer();
                this.SetButtonHot(this.mouseDownButtonIndex, false);
                this.SetButtonPressed(this.mouseDownButtonIndex, false);
                this.mouseDownButtonIndex = -1;
            }
        }

        public bool DisableAddNewButton
        {
            get
            {
                return _DisableAddNewButton;
            }
            set
            {
                // Changing it recomputes all enabled flags, because both the add-new button and
                // the rule for the previous button depend on it.
                if (value != _DisableAddNewButton)
                {
                    _DisableAddNewButton = value;
                    UpdateButtonState();
                }
            }
        }
        internal bool ShowNavigator
        {
            get
            {
                return _ShowNavigator;
            }
            set
            {
                if (value != _ShowNavigator)
                {
                    _ShowNavigator = value;
                    this.Invalidate();
                }
            }
        }
        private bool UsesThemedNavigator()
        {
            return _ShowNavigator && JNSCY.a();
        }
        /// <summary>
        /// With ButtonCount 5: Next is disabled only at index 4, and First, Previous, Next and Last
        /// are all disabled when ButtonCount is 0. When the add-new button is allowed, Previous
        /// stays enabled at index -1 and is disabled only at 0; when it is disabled, Previous needs
        /// an index above 0.
        /// </summary>
        private void UpdateButtonState()
        {
            if (this.Enabled)
            {
                SetButtonEnabled(0, _ButtonCount > 0);  // MoveFirst
                if (_DisableAddNewButton) {
                    SetButtonEnabled(1, _SelectedIndex > 0 && _ButtonCount > 0);  // MovePrevious
                } else {
                    SetButtonEnabled(1, _SelectedIndex != 0 && _ButtonCount > 0);  // MovePrevious
                }
                SetButtonEnabled(2, _SelectedIndex != _ButtonCount - 1 && _ButtonCount > 0);  // MoveNext
                SetButtonEnabled(3, _ButtonCount > 0);  // MoveLast
                SetButtonEnabled(4, !_DisableAddNewButton);  // AddNew
                // With no rows the record box is disabled and SelectedIndex is forced to -1, which
                // empties the box.
                this.recordEdit.Enabled = !(_ButtonCount == 0);
                if (!this.recordEdit.Enabled) {
                    SelectedIndex = -1;
                }
            } else {
                // A disabled control disables all five buttons whatever the counts are.
                for (int i = 0; i < 5; i++) {
                    SetButtonEnabled(i, false);
                }
            }
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            UpdateButtonState();
        }
        public string MoveFirstText
        {
            get
            {
                return _MoveFirstText;
            }
            // Caption drawn in moveFirstTextRect; the setter calls m() on change, and an empty
            // string is not drawn.
            set
            {
                if (_MoveFirstText != value)
                {
                    _MoveFirstText = value;
                    m();
                }
            }
        }
        public string MovePrevText
        {
            get
            {
                return _MovePrevText;
            }
            set
            {
                if (value != _MovePrevText)
                {
                    _MovePrevText = value;
                    m();
                }
            }
        }
		#endregion

		#region Private methods & procedures

        /// <summary>
        /// No wrapping, no hotkey underline, and vertical centring, so each caption sits on one
        /// line in the middle of its rectangle.
        /// </summary>
        StringFormat CreateStringFormat()
        {
            StringFormat format = new StringFormat();
            format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            format.FormatFlags = StringFormatFlags.NoWrap;
            return format;
        }
        /// <summary>
        /// Size in pixels is the horizontal scroll bar height minus 6, and never less than 4: a 17
        /// px scroll bar gives an 11 px font. If creating the font fails, a clone of
        /// Control.DefaultFont is returned. Each read returns a new Font object.
        /// </summary>
        Font TryGetCaptionStatusFont
        {
            get
            {
                try
                {
                    float size = SystemInformation.HorizontalScrollBarHeight - 6;
                    if (size < 4.0f) size = 4.0f;
                    return new Font(this.Font.FontFamily, size, GraphicsUnit.Pixel);
                }
                catch
                {
                    return (Font)Control.DefaultFont.Clone();
                }
            }
        }
        /// <summary>
        /// m() runs again because the layout can depend on reading direction; button images and
        /// arrows also read RightToLeft when they are painted.
        /// </summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            this.m();
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.m();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            this.OnPaintNavigator(e.Graphics);
        }
        /// <summary>
        /// Office 2003 fills with the style's Control colour; otherwise, when map.ajv is set,
        /// DrawWindowsXPRebarBand draws the background; anything else is filled with the brush from
        /// theme.a(). Each branch returns, so exactly one background is drawn.
        /// </summary>
        internal static void DrawRebarBandBackground(Graphics g, Rectangle rect, ControlStyle theme)
        {
            JNSBH map = theme.a().d();
            if (map.aju == VisualStyle.Office2003)
            {
                Color color = map.a().a(GridColors.Control);
                Brush brush = new SolidBrush(color);
                g.FillRectangle(brush, rect);
                brush.Dispose();
                return;
            }
            if (map.ajv)
            {
                DrawWindowsXPRebarBand(g, rect);
                return;
            }
            g.FillRectangle(theme.a(), rect);
        }
        private static void DrawWindowsXPRebarBand(Graphics g, Rectangle bounds)
        {
            // The UnmanagedCode assert lets this native drawing run under partial trust;
            // RevertAssert in finally removes it even when an exception is thrown.
            new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
            try
            {
                IntPtr htheme = JNSDJ.a(IntPtr.Zero, "REBAR");
                // While the HDC from GetHdc is held, the Graphics object cannot be drawn on, so
                // ReleaseHdc must come before any further GDI+ call on g.
                IntPtr hdc = g.GetHdc();
                JNSDJ.bm prcBox = JNSDJ.bm.a(bounds);
                JNSDJ.a(htheme, hdc, 4, 1, prcBox, prcBox);
                g.ReleaseHdc(hdc);
                JNSDJ.a(ref htheme);
            }
            finally
            {
                System.Security.Permissions.SecurityPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Drawing order is background, caption strings, total count, buttons, then the record box
        /// border, so the border and buttons are drawn on top of the background.
        /// </summary>
        private void OnPaintNavigator(Graphics g)
        {
            DrawRebarBandBackground(g, this.ClientRectangle, this.theme);
            StringFormat format = CreateStringFormat();
            Font font = null;
            if (this.recordEdit != null)
            {
                // Captions use the record box's font so they match the typed number; the computed
                // caption font is only a fallback.
                font = this.recordEdit.Font;
            }
            else
            {
                font = TryGetCaptionStatusFont;
            }
            if (_MoveFirstText.Length > 0)
            {
                g.DrawString(_MoveFirstText, font, theme.b(), this.moveFirstTextRect, format);
            }
            if (_MovePrevText.Length > 0)
            {
                g.DrawString(_MovePrevText, font, theme.b(), this.movePreviousTextRect, format);
            }
            // The total shown is ButtonCount formatted in the current culture.
            string text = ButtonCount.ToString(Application.CurrentCulture);
            g.DrawString(text, font, theme.b(), this.recordNoTextRect, format);
            format.Dispose();
            JNSBH style = theme.a().d();
            for (int i = 0; i < 5; i++) {
                DrawButton(g, i, style);
            }
            if (this.recordEdit != null)
            {
                Rectangle rectangle = this.recordEdit.Bounds;
                // Inflating by 1 puts the border just outside the borderless record box, so the
                // box's own drawing never covers it.
                rectangle.Inflate(1, 1);
                // Only Standard style with ajv unset maps ButtonAppearance to a border: Flat to
                // Flat, FlatBorderless to None, anything else to SunkenLight3D. Every other style
                // gets a one-pixel line in the ControlBorder colour.
                if (style.aju == VisualStyle.Standard && !style.ajv) {
                    BorderStyle borderStyle;
                    switch (theme.ButtonAppearance) {
                        case ButtonAppearance.Flat:
                            borderStyle = BorderStyle.Flat;
                            break;
                        case ButtonAppearance.FlatBorderless:
                            borderStyle = BorderStyle.None;
                            break;
                        default:
                            borderStyle = BorderStyle.SunkenLight3D;
                            break;
                    }
                    JNSBA.a(g, theme, rectangle, borderStyle);
                } else {
                    Pen pen = new Pen(style.a().a(GridColors.ControlBorder));
                    JNSBA.a(g, pen, rectangle);
                    pen.Dispose();
                }
            }
        }

        /// <summary>
        /// Sets a button as enabled or disabled.
        /// </summary>
        private void SetButtonEnabled(int buttonIndex, bool enabled)
        {
            // Only a real change does anything. Hot and pressed are cleared before d is written,
            // because SetButtonHot and SetButtonPressed only act while d is set. Clearing
            // mouseDownButtonIndex also lets the next timer tick stop repeating, for example when
            // holding Next reaches the last row and Next becomes disabled.
            if (this.buttons[buttonIndex].d != enabled)
            {
                if (buttonIndex == this.mouseDownButtonIndex)
                {
                    this.mouseDownButtonIndex = -1;
                }
                if (buttonIndex == this.currentMouseOverButtonIndex)
                {
                    this.currentMouseOverButtonIndex = -1;
                }
                this.SetButtonHot(buttonIndex, false);
                this.SetButtonPressed(buttonIndex, false);
                this.buttons[buttonIndex].d = enabled;
                this.InvalidateButton(buttonIndex);
            }
        }
        /// <summary>
        /// Sets a button as pressed or unpressed.
        /// </summary>
        private void SetButtonPressed(int buttonIndex, bool pressed)
        {
            // A negative index (the "none" value -1) is ignored, and so is a change on a button
            // whose d flag is unset.
            if (buttonIndex < 0)
            {
                return;
            }
            if (this.buttons[buttonIndex].aiu != pressed && this.buttons[buttonIndex].d)
            {
                this.buttons[buttonIndex].aiu = pressed;
                this.InvalidateButton(buttonIndex);
            }
        }
        /// <summary>
        /// Sets a button as hot or not hot.
        /// </summary>
        private void SetButtonHot(int buttonIndex, bool isHot)
        {
            // A negative index is ignored, and a button whose d flag is unset never turns hot, so
            // callers can pass currentMouseOverButtonIndex even when it is -1.
            if (buttonIndex < 0)
            {
                return;
            }
            if (this.buttons[buttonIndex].b != isHot && this.buttons[buttonIndex].d)
            {
                this.buttons[buttonIndex].b = isHot;
                this.InvalidateButton(buttonIndex);
            }
        }
        /// <summary>
        /// Invalidates a button as to trigger a repaint.
        /// </summary>
        private void InvalidateButton(int buttonIndex)
        {
            // Only the button's own rectangle is repainted, and only when its c flag is set.
            if (this.buttons[buttonIndex].c)
            {
                this.Invalidate(this.buttons[buttonIndex].ait);
            }
        }
        private void DrawButton(Graphics g, int buttonIndex, JNSBH style)
        {
            if (false == this.buttons[buttonIndex].c)
            {
                return;
            }
            // In Office 2003 style a button background is painted only while it is hot or pressed;
            // otherwise only its image shows over the band, drawn greyed when d is unset.
            if (style.aju == VisualStyle.Office2003)
            {
                if (this.buttons[buttonIndex].d)
                {
                    if (this.buttons[buttonIndex].b || this.buttons[buttonIndex].aiu)
                    {
                        JNSCK buttonArgs = new JNSCK(LayoutItemType.FreeButton, null, null);
                        buttonArgs.ams = this.buttons[buttonIndex].b;
                        buttonArgs.amt = this.buttons[buttonIndex].aiu;
                        JNSBJ drawArgs = theme.a().a(buttonArgs);
                        drawArgs.PaintBackground(g, buttonArgs, null, this.buttons[buttonIndex].ait, false, false);
                        drawArgs.PaintAddornments(g, buttonArgs, null, this.buttons[buttonIndex].ait);
                    }
                }
                this.DrawButtonImage(g, this.buttons[buttonIndex].ait, buttonIndex, style, this.buttons[buttonIndex].d);
                return;
            }
            Rectangle r = this.buttons[buttonIndex].ait;
            // When ajv is set the rectangle loses 1 px at the top and bottom and 1 px of width.
            // For example (0,0,16,18) becomes (0,1,15,16); DrawThemedButton then inflates that by
            // 1 back to (-1,0,17,18), and the image is drawn in the smaller rectangle.
            if (style.ajv)
            {
                r.Y += 1;
                r.Height -= 2;
                r.Width -= 1;
                this.DrawThemedButton(g, r, this.buttons[buttonIndex].b, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].d);
                this.DrawButtonImage(g, r, buttonIndex, style, this.buttons[buttonIndex].d);
                return;
            }
            else
            {
                // theme.a gets the hot and pressed flags for the frame; DrawClassicButton then
                // draws the button's own content.
                theme.a(g, r, this.buttons[buttonIndex].b, this.buttons[buttonIndex].aiu);
                this.DrawClassicButton(g, buttonIndex);
                return;
            }
        }
        private void DrawThemedButton(Graphics g, Rectangle r, bool hot, bool pressed, bool enabled)
        {
            new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
            try
            {
                r.Inflate(1, 1);
                IntPtr handle = JNSDJ.a(IntPtr.Zero, "SCROLLBAR");
                IntPtr hdc = g.GetHdc();
                JNSDJ.bm rect = JNSDJ.bm.a(r);
                // Disabled wins over pressed, and pressed wins over hot, so a disabled button
                // under a held mouse still draws disabled.
                int stateId = 1; // NORMAL
                if (!enabled)
                {
                    stateId = 4; // DISABLED
                }
                else if (pressed)
                {
                    stateId = 3; // PRESSED
                }
                else if (hot)
                {
                    stateId = 2; // HOT
                }
                JNSDJ.a(handle, hdc, 1, stateId, rect, rect);
                g.ReleaseHdc(hdc);
                JNSDJ.a(ref handle);
            }
            finally
            {
                System.Security.Permissions.SecurityPermission.RevertAssert();
            }
        }
        private void DrawButtonImage(Graphics g, Rectangle rect, int buttonIndex, JNSBH style, bool enabled)
        {
            string keyName = "";
            // Under RightToLeft the arrows are mirrored: First uses the LAST image, Previous uses
            // RIGHT, and so on. New always uses the same DROPDOWN image.
            switch ((NavigatorButton)buttonIndex)
            {
                case NavigatorButton.First:
                    if (this.RightToLeft == RightToLeft.No)
                    {
                        keyName = "HLSCROLL_FIRST";
                    }
                    else
                    {
                        keyName = "HLSCROLL_LAST";
                    }
                    break;
                case NavigatorButton.Previous:
                    if (this.RightToLeft == RightToLeft.No)
                    {
                        keyName = "HLSCROLL_LEFT";
                    }
                    else
                    {
                        keyName = "HLSCROLL_RIGHT";
                    }

                    break;
                case NavigatorButton.Next:
                    if (this.RightToLeft == RightToLeft.No)
                    {
                        keyName = "HLSCROLL_RIGHT";
                    }
                    else
                    {
                        keyName = "HLSCROLL_LEFT";
                    }

                    break;
                case NavigatorButton.Last:
                    if (this.RightToLeft == RightToLeft.No)
                    {
                        keyName = "HLSCROLL_LAST";
                    }
                    else
                    {
                        keyName = "HLSCROLL_FIRST";
                    }

                    break;
                case NavigatorButton.New:
                    keyName = "HLSCROLL_DROPDOWN";
                    break;
            }

            // The suffix picks an image variant: Standard style always uses _Normal; otherwise the
            // string from style.a().a() chooses it, "Blue" giving _Normal, "Silver" giving _Old
            // and anything else _Tmp.
            if (style.aju == VisualStyle.Standard)
            {
                keyName = keyName + "_Normal";
            }
            else
            {
                switch (style.a().a())
                {
                    case "Blue":
                        keyName = keyName + "_Normal";
                        break;
                    case "Silver":
                        keyName = keyName + "_Old";
                        break;
                    default:
                        keyName = keyName + "_Tmp";
                        break;
                }
            }

            Image image = JNSBA.a(keyName, Color.Magenta);
            // Leaves a 2 px margin. For example a (0,0,22,18) button gives (2,2,18,14), and an 8x8
            // image is then placed at x = 2 + (18 - 8) / 2 = 7, y = 2 + (14 - 8) / 2 = 5.
            rect.Inflate(-2, -2);
            Rectangle destRect;

            // An image taller than the inset rectangle is scaled into a new bitmap of the same
            // width and a smaller height, aligned to the top and centred across.
            if (rect.Height < image.Height)
            {
                int height = rect.Height;
                if ((height & 1) != 0)
                {
                    height--;
                }
                destRect = new Rectangle(rect.X + (rect.Width - image.Width) / 2, rect.Y, image.Width, height);
                Bitmap resizedImage = new Bitmap(image, image.Width, height);
                // The original image is disposed before being replaced, and the final image is
                // disposed at the end, so each call frees whatever JNSBA.a returned.
                image.Dispose();
                image = resizedImage;
            }
            else
            {
                destRect = new Rectangle(rect.X + (rect.Width - image.Width) / 2, rect.Y + (rect.Height - image.Height) / 2, image.Width, image.Height);
            }

            if (enabled)
            {
                g.DrawImage(image, destRect, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            }
            else
            {
                // A disabled button is drawn greyed from the image on a white background, at
                // destRect's top-left corner.
                ControlPaint.DrawImageDisabled(g, image, destRect.X, destRect.Y, Color.White);
            }

            image.Dispose();
        }
        private void DrawClassicButton(Graphics g, int buttonIndex)
        {
            Rectangle bounds = this.buttons[buttonIndex].ait;
            // First and Last go through theme.c, and Previous and Next through theme.b, with the
            // sign of the direction argument flipped under RightToLeft.Yes so the arrows mirror.
            // New is drawn the same way in both directions.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                switch ((NavigatorButton)buttonIndex)
                {
                    case NavigatorButton.First:
                        theme.c(g, bounds, 1, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].b, this.buttons[buttonIndex].d);
                        break;
                    case NavigatorButton.Previous:
                        theme.b(g, bounds, 1, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].b, this.buttons[buttonIndex].d);
                        break;
                    case NavigatorButton.Next:
                        theme.b(g, bounds, -1, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].b, this.buttons[buttonIndex].d);
                        break;
                    case NavigatorButton.Last:
                        theme.c(g, bounds, -1, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].b, this.buttons[buttonIndex].d);
                        break;
                    case NavigatorButton.New:
                        theme.a(g, bounds, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].b, this.buttons[buttonIndex].d);
                        break;
                }
            }
            else
            {
                switch ((NavigatorButton)buttonIndex)
                {
                    case NavigatorButton.First:
                        theme.c(g, bounds, -1, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].b, this.buttons[buttonIndex].d);
                        break;
                    case NavigatorButton.Previous:
                        theme.b(g, bounds, -1, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].b, this.buttons[buttonIndex].d);
                        break;
                    case NavigatorButton.Next:
                        theme.b(g, bounds, 1, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].b, this.buttons[buttonIndex].d);
                        break;
                    case NavigatorButton.Last:
                        theme.c(g, bounds, 1, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].b, this.buttons[buttonIndex].d);
                        break;
                    case NavigatorButton.New:
                        theme.a(g, bounds, this.buttons[buttonIndex].aiu, this.buttons[buttonIndex].b, this.buttons[buttonIndex].d);
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Raised once when a button is pressed and again on each repeat tick; the button is
        /// carried in NavigatorButtonClickEventArgs.
        /// </summary>
        internal event JNSAS ButtonClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                onButtonClick += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                onButtonClick -= value;
            }
        }

        private void OnButtonClick(NavigatorButtonClickEventArgs e)
        {
            if (onButtonClick != null) onButtonClick(this, e);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stops itself once the hold has ended or the held button was disabled in the
            // meantime.
            if (mouseDownButtonIndex == -1) {
                StopTimer();
                return;
            }
            Point mousePos = Control.MousePosition;
            mousePos = PointToClient(mousePos);
            // A repeat fires only while the pointer is over the held button; moving off pauses
            // repeating without ending the hold.
            if (this.buttons[mouseDownButtonIndex].ait.Contains(mousePos.X, mousePos.Y)) {
                this.OnButtonClick(new NavigatorButtonClickEventArgs(mouseDownButtonIndex));
            }
            // After the first 300 ms delay the repeat speeds up to every 150 ms.
            timer1.Interval = 150;
        }

        private void StopTimer()
        {
            timer1.Enabled = false;
            timer1.Interval = 300;
        }
        internal ControlStyle Theme
        {
            get
            {
                return this.theme;
            }
            set
            {
                // A non-null theme also gives the record box its window colours; setting null
                // keeps the old colours, but painting still reads theme and needs it set.
                this.theme = value;
                if (this.theme != null && this.recordEdit != null)
                {
                    this.recordEdit.BackColor = this.theme.WindowColor;
                    this.recordEdit.ForeColor = this.theme.WindowTextColor;
                }
            }
        }
    }
}
