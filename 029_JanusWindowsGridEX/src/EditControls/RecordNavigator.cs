/*
 * Draws and runs a record navigator bar: First, Previous, Next and Last buttons, an optional
 * add-new button, optional captions, a numeric box for the current position and a label showing
 * the record count. Property setters and resize events all go through OnRightToLeftChanged, the
 * layout routine. It measures the captions and count, sizes the control to fit, and on the resize
 * pass that follows it places the button rectangles and the edit box. Mouse handlers track which
 * button is hot or pressed and raise the button Click event. Holding a button down auto-repeats
 * that event through a timer. Typing a position and pressing Enter updates Item and raises
 * MoveToRow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Security.Permissions;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.EditControls
{
    /// <summary>
    /// Hidden from the toolbox and built only with a ControlStyle. It keeps a zero-based Item and
    /// an ItemCount, and shows Item + 1 in its edit box.
    /// </summary>
    [ToolboxItem(false)]
    class RecordNavigator : Control
    {
        #region Private members
        /// <summary>
        /// Button slots: 0 and 3 get the first and last glyphs, 1 and 2 get previous and next, and
        /// 4 is the add-new button.
        /// </summary>
        const int ButtonCount = 5;

        /// <summary>
        /// Drives auto-repeat while a button is held down. The first repeat comes after 300 ms and
        /// later ones every 150 ms; StopTimer restores the 300 ms delay.
        /// </summary>
        Timer m_Timer;
        /// <summary>
        /// Numeric box showing the one-based current position. It is laid out between buttons 1 and
        /// 2 and read back by ProcessCurrentEdit.
        /// </summary>
        EditControls.NumericEdit  m_CurrentEdit;
        EventHandler        m_MoveToRow;
        bool                m_ShowNewItemButton = false;
        int                 m_ItemCount = 0;
        bool m_ShowPositionButton = false;
        Rectangle m_FirstTextRect;
        Rectangle m_positionRect;
        Rectangle m_CurrentLabelRect;
        NavigatorButtonEventHandler m_ButtonClick;
        ControlStyle cStyle;
        bool m_IsRightToLeft;
        bool m_UseNavigatorColors = true;
        /// <summary>
        /// Zero-based current record, where -1 means none. The edit box shows this value plus one.
        /// </summary>
        int m_Item = -1;
        /// <summary>
        /// Button held down with the left mouse, or -1. The timer repeats clicks for this button,
        /// and SetButtonState resets it when the button's enabled state changes.
        /// </summary>
        int m_CurrentItem = -1;
        /// <summary>
        /// Button hot-tracked while the mouse moves with no button held, or -1.
        /// </summary>
        int m_MouseDownItem = -1;
        bool m_UseThemes = true;
        /// <summary>
        /// m_prew is the FirstText caption drawn before button 0, and m_PositionSplitter is the
        /// OfText caption drawn between the edit box and the count.
        /// </summary>
        string m_prew = "";
        string m_PositionSplitter = "";
        /// <summary>
        /// The value -1 means no explicit height was set, so Height_Base derives one from the
        /// system scroll bar height.
        /// </summary>
        int m_HeightBase = -1;
        /// <summary>
        /// Per-button rectangle plus Visible, Enabled, Hot and Pressed flags. Layout fills in the
        /// rectangles; the state methods and painting read the flags.
        /// </summary>
        ButtonDrawState[] m_Buttons = new ButtonDrawState[ButtonCount];

        #endregion
        /// <summary>
        /// Builds the position edit box and the repeat timer, then asks for a layout. Layout does
        /// nothing until the window handle exists, so at construction time only the fields are
        /// prepared.
        /// </summary>
        internal RecordNavigator(ControlStyle cStyle)
        {
            this.cStyle = cStyle;

            m_Timer = new Timer();
            m_Timer.Interval = 300;
            m_Timer.Tick += new EventHandler(this.m_Timer_Tick);
            this.BackColor = SystemColors.Control;

            m_CurrentEdit = new EditControls.NumericEdit(false);
            m_CurrentEdit.SetupControlColors = true;
            m_CurrentEdit.TabStop = false;
            m_CurrentEdit.AutoSize = false;
            // A null style is accepted here; the edit box then keeps its default colors.
            if (cStyle != null)
            {
                m_CurrentEdit.BackColor = cStyle.WindowColor;
                m_CurrentEdit.ForeColor = cStyle.WindowTextColor;
            }
            m_CurrentEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Int32 values with no border, so the box blends into the bar and Value can be cast
            // straight to an int in ProcessCurrentEdit.
            m_CurrentEdit.ValueType = NumericEditValueType.Int32;
            // An empty position box (no current record) holds a null value.
            m_CurrentEdit.NullBehavior = NumericEditNullBehavior.AllowNull;
            m_CurrentEdit.FormatMask = NumericEditFormatMask.Number;
            m_CurrentEdit.TextAlign = HorizontalAlignment.Right;
            m_CurrentEdit.Multiline = false;
            // GetEditFont falls back to a clone of the control font if the size calculation
            // throws, for example when no style was passed.
            m_CurrentEdit.Font = this.GetEditFont();

            this.Controls.Add(m_CurrentEdit);

            // The size is fixed by the layout code (which sets Size itself) rather than by the
            // user. Painting is double-buffered.
            this.SetStyle(ControlStyles.FixedWidth, true);
            this.SetStyle(ControlStyles.FixedHeight, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // All five slots start visible; layout later hides slot 4 when ShowAddNewButton is
            // false.
            for (int i = 0; i < ButtonCount; i++)
                m_Buttons[i].Visible = true;

            this.OnRightToLeftChanged();
        }
       
        [Category("Appearance")]
        [DefaultValue(true)]
        internal bool UseNavigatorColors
        {
            get
            {
                return this.m_UseNavigatorColors;
            }
            set
            {
                if (this.m_UseNavigatorColors != value)
                {
                    this.m_UseNavigatorColors = value;
                    this.OnRightToLeftChanged();
                }
            }
        }

        [UIPermission(SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter commits the typed position and returns true, so the key is consumed instead of
            // going on to the dialog.
            if (keyData == Keys.Enter)
            {
                ProcessCurrentEdit();

                return true;
            }
            else
                return base.ProcessDialogKey(keyData);
        }
        /// <summary>
        /// Turns the edit text into Item and then always raises MoveToRow, even if Item did not
        /// change.
        /// </summary>
        private void ProcessCurrentEdit()
        {
            if (this.m_CurrentEdit.Text == string.Empty)
            {
                // With an empty box, m_Item is briefly set to -1 so that assigning the old value
                // counts as a change. The setter then rewrites the text. Example: Item 4, the user
                // clears the box and presses Enter, and the box shows "5" again.
                int e = this.m_Item;
                this.m_Item = -1;
                this.Item = e;
            }
            else
            {
                try
                {
                    // The box is one-based: typing 7 gives Item 6. No range check is made against
                    // ItemCount here.
                    this.Item = (int)this.m_CurrentEdit.Value - 1;
                }
                catch
                {
                    // If Value cannot be cast, such as when it is null, the position falls back to
                    // the first record.
                    this.Item = 0;
                }
            }
            this.OnMoveToRow(EventArgs.Empty);
        }
        #region Events
        internal event EventHandler MoveToRow
        {
            add { m_MoveToRow += value; }
            remove { m_MoveToRow -= value; }
        }
        /// <summary>
        /// Raises MoveToRow for every subscriber; nothing happens when there are none.
        /// </summary>
        internal virtual void OnMoveToRow(EventArgs e)
        {
            if (m_MoveToRow != null)
                m_MoveToRow(this, e);
        }
        #endregion Events

        /// <summary>
        /// The edit font is derived from the control font's family, so it is rebuilt, and the bar
        /// is laid out again because text widths change.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            if (this.m_CurrentEdit.Font != null)
                this.m_CurrentEdit.Font = this.GetEditFont();

            this.OnRightToLeftChanged();
        }

        #region Dispose
        /// <summary>
        /// Unhooks and disposes the timer and disposes the edit box. Fields are set to null so
        /// later calls that check for null skip them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_Timer != null)
                {
                    this.m_Timer.Tick -= new EventHandler(this.m_Timer_Tick);
                    m_Timer.Dispose();
                    m_Timer = null;
                }

                if (m_CurrentEdit != null)
                {
                    this.m_CurrentEdit.Dispose();
                    this.m_CurrentEdit = null;
                }
                this.cStyle = null;
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Properties
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowAddNewButton
        {
            get
            {
                return this.m_ShowNewItemButton;
            }
            set
            {
                if (value != this.m_ShowNewItemButton)
                {
                    this.m_ShowNewItemButton = value;
                    this.OnRightToLeftChanged();
                }
            }
        }
        /// <summary>
        /// Order matters: button states first, then layout, because the count label and edit widths
        /// depend on how many digits ItemCount has, then a repaint.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(0)]
        public int ItemCount
        {
            get
            {
                return this.m_ItemCount;
            }
            set
            {
                if (value != this.m_ItemCount)
                {
                    this.m_ItemCount = value;

                    this.UpdateButtonStates();

                    this.OnRightToLeftChanged();

                    Invalidate();
                }
            }
        }
        [Category("Behavior")]
        [DefaultValue(-1)]
        public int Item
        {
            get
            {
                return this.m_Item;
            }
            set
            {
                if (this.m_Item != value)
                {
                    this.m_Item = value;
                    if (this.m_Item >= 0)
                    {
                        // Example: value 0 shows "1", formatted with the current culture.
                        this.m_CurrentEdit.Text = ((int)value + 1).ToString(Application.CurrentCulture);
                    }
                    else
                    {
                        // Negative values clear the box; NullBehavior.AllowNull lets the value be
                        // null.
                        this.m_CurrentEdit.Value = null;
                    }
                    this.UpdateButtonStates();
                }
            }
        }
        /// <summary>
        /// Returns the first button that is visible, enabled and contains the point, or -1.
        /// Disabled buttons can never become hot or pressed through the mouse.
        /// </summary>
        int WhereIsMouse(int x, int y)
        {
            for (int i = 0; i < ButtonCount; i++)
            {
                if (m_Buttons[i].Visible && m_Buttons[i].Enabled && m_Buttons[i].Rectangle.Contains(x, y))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// A left press on an enabled button clears hot tracking, marks the button pressed, raises
        /// Click at once, and starts the timer for repeats.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                this.SetButtonHot(this.m_MouseDownItem, false);

                this.m_MouseDownItem = -1;

                this.m_CurrentItem = WhereIsMouse(e.X, e.Y);

                if (this.m_CurrentItem != -1)
                {
                    this.SetButtonPressed(this.m_CurrentItem, true);
                    this.OnClick(new NavigatorButtonEventArgs(this.m_CurrentItem));
                    this.m_Timer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Despite its name, this method handles hot tracking. With ignoreMouse it just clears the
        /// hot button. Otherwise it moves the hot mark to whatever button is under the point,
        /// repainting only when the button changes.
        /// </summary>
        private void SetCurrentButtonPressed(bool ignoreMouse, int mouseX, int mouseY)
        {
            if (ignoreMouse)
            {
                this.SetButtonHot(this.m_MouseDownItem, false);
                this.m_MouseDownItem = -1;

                return;
            }

            int index = this.WhereIsMouse(mouseX, mouseY);

            if (index != this.m_MouseDownItem)
            {
                this.SetButtonHot(this.m_MouseDownItem, false);
                this.m_MouseDownItem = index;
                this.SetButtonHot(this.m_MouseDownItem, true);
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // With no button held it hot-tracks. With the left button held on a pressed button,
            // the button shows pressed only while the cursor stays inside it, as a push button
            // does.
            if (e.Button == MouseButtons.None)
            {
                this.SetCurrentButtonPressed(false, e.X, e.Y);
            }
            else if (e.Button == MouseButtons.Left && this.m_CurrentItem != -1)
            {
                this.SetButtonPressed(this.m_CurrentItem, m_Buttons[this.m_CurrentItem].Rectangle.Contains(e.X, e.Y));
                this.SetButtonHot(this.m_CurrentItem, true);
            }
        }
        /// <summary>
        /// Leaving the control releases any held button, stops repeats, and clears hot tracking.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (this.m_CurrentItem != -1)
            {
                this.SetButtonPressed(this.m_CurrentItem, false);
                this.m_CurrentItem = -1;
                this.StopTimer();
            }

            this.SetCurrentButtonPressed(true, 0, 0);
        }
        /// <summary>
        /// Releasing ends the hold. Click was already raised on mouse down, so nothing is raised
        /// here.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (this.m_CurrentItem != -1)
            {
                this.StopTimer();
                this.SetButtonHot(this.m_CurrentItem, false);
                this.SetButtonPressed(this.m_CurrentItem, false);
                this.m_CurrentItem = -1;
            }
        }
        /// <summary>
        /// Changing this alters how button 1 and button 4 are enabled, so button states are
        /// recomputed. The layout is not redone.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowPositionButton
        {
            get { return this.m_ShowPositionButton; }
            set
            {
                if (value != this.m_ShowPositionButton)
                {
                    this.m_ShowPositionButton = value;
                    this.UpdateButtonStates();
                }
            }
        }
        internal bool UseThemes
        {
            get { return this.m_UseThemes; }
            set
            {
                if (value != this.m_UseThemes)
                {
                    this.m_UseThemes = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Recomputes each button's enabled state from Item and ItemCount. Example: ItemCount 10
        /// and Item 9 disables button 2 only. ItemCount 0 disables buttons 0 to 3 and the edit box,
        /// and resets Item to -1.
        /// </summary>
        private void UpdateButtonStates()
        {
            if (this.Enabled)
            {
                this.SetButtonState(0, this.m_ItemCount > 0);
                if (this.m_ShowPositionButton)
                    this.SetButtonState(1, this.m_Item > 0 && this.m_ItemCount > 0);
                else
                    this.SetButtonState(1, this.m_Item != 0 && this.m_ItemCount > 0);
                this.SetButtonState(2, this.m_Item != this.m_ItemCount - 1 && this.m_ItemCount > 0);
                this.SetButtonState(3, this.m_ItemCount > 0);
                // Button 4 is enabled exactly when ShowPositionButton is false, whatever the
                // count.
                this.SetButtonState(4, !this.m_ShowPositionButton);
                // Resetting Item goes through its setter, which calls this method again. On that
                // inner call Item is already -1, so the recursion stops after one level.
                this.m_CurrentEdit.Enabled = this.m_ItemCount != 0;
                if (!this.m_CurrentEdit.Enabled)
                    this.Item = -1;
            }
            else
            {
                // A disabled control disables every button, which also clears their hot and
                // pressed marks.
                for (int i = 0; i < ButtonCount; i++)
                    this.SetButtonState(i, false);
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.UpdateButtonStates();
        }
        [Category("Appearance")]
        [DefaultValue("")]
        public string FirstText
        {
            get { return this.m_prew; }
            set { if (this.m_prew != value) { this.m_prew = value; this.OnRightToLeftChanged(); } }
        }
        [Category("Appearance")]
        [DefaultValue("")]
        public string OfText
        {
            get { return this.m_PositionSplitter; }
            set { if (value != this.m_PositionSplitter) { this.m_PositionSplitter = value; this.OnRightToLeftChanged(); } }
        }
        /// <summary>
        /// Near-aligned and vertically centered text format. It is used only to measure captions in
        /// the layout routine.
        /// </summary>
        private TextFormat GetStringLayout()
        {
            TextFormat stringLayout = new TextFormat(!IsRightToLeft);

            stringLayout.Alignment = StringAlignment.Near;
            stringLayout.LineAlignment = StringAlignment.Center;

            return stringLayout;
        }
        /// <summary>
        /// Height the layout forces on the control. Without an explicit value it is the horizontal
        /// scroll bar height, one pixel less when the edit-controls style has an Office 2007
        /// renderer.
        /// </summary>
        [Browsable(false)]
        internal int Height_Base
        {
            get
            {
                if (this.m_HeightBase == -1)
                {
                    if (this.cStyle != null && this.cStyle.GetStyle(GridStyleArea.EditControls).GetOffice2007Renderer() != null)
                        return SystemInformation.HorizontalScrollBarHeight - 1;
                    else
                        return SystemInformation.HorizontalScrollBarHeight;
                }
                else
                    return this.m_HeightBase;
            }
            set
            {
                // Setting a height rebuilds the edit font, which is derived from this height, and
                // lays the bar out again.
                if (this.m_HeightBase != value)
                {
                    this.m_HeightBase = value;
                    this.m_CurrentEdit.Font = this.GetEditFont();
                    this.OnRightToLeftChanged();
                }
            }
        }

        /// <summary>
        /// Example: Height_Base 17 gives 17 - 6 = 11 pixels. With an Office 2007 renderer and
        /// Height_Base 16, it gives 10 + 1 = 11. Results below 4 are clamped to 4.
        /// </summary>
        private Font GetEditFont()
        {
            try
            {
                float fontSize = this.Height_Base - 2 - 4;
                if ((this.GridStyle.GetStyle(GridStyleArea.EditControls).GetOffice2007Renderer()) != null)
                    ++fontSize;

                if (fontSize < 4)
                    fontSize = 4;

                return new Font(this.Font.FontFamily, fontSize, GraphicsUnit.Pixel);
            }
            catch { return (Font)this.Font.Clone(); }
        }

        #endregion

        #region Layout Management
        /// <summary>
        /// Central layout routine, called from most setters and from resize. It computes the total
        /// width, then either resizes the control or, when the size already matches, places every
        /// rectangle.
        /// </summary>
        public void OnRightToLeftChanged()
        {
            // Needs a live handle for CreateGraphics, so calls made before the handle exists or
            // while disposing are ignored.
            if (this.IsDisposed || this.Disposing || !this.IsHandleCreated)
                return;

            DrawingStyle visualProperties = this.GridStyle.GetStyle(GridStyleArea.EditControls);

            Graphics g = this.CreateGraphics();

            Rectangle clientRect = this.ClientRectangle;

            TextFormat stringLayout = this.GetStringLayout();

            Font navigatorFont = this.GetEditFont();

            this.m_CurrentEdit.Font = this.GetEditFont();

            int buttonSpace = 0;

            if (this.m_prew.Length > 0)
            {
                // Each caption gets its measured width plus 6 pixels of padding. An empty caption
                // takes no space at all.
                SizeF s = stringLayout.MeasureString(g, this.m_prew, navigatorFont, 0);
                buttonSpace = (int)s.Width + 6;
            }

            int ofSpace = 0;

            if (this.m_PositionSplitter.Length > 0)
            {
                SizeF s = stringLayout.MeasureString(g, this.m_PositionSplitter, navigatorFont, 0);
                ofSpace = (int)s.Width + 6;
            }

            // The count label and the edit box are both sized from the digits in ItemCount, with 2
            // and 4 pixels of padding respectively.
            int countSpace = (int)stringLayout.MeasureString(g, this.ItemCount.ToString("D1", Application.CurrentCulture), navigatorFont, 0).Width + 2;

            // width for edit control
            int editSpace = (int)stringLayout.MeasureString(g, this.ItemCount.ToString("D1", Application.CurrentCulture), navigatorFont, 0).Width + 4;

            // The edit box is always at least as wide as "10000" plus 6. Example: a count of 25
            // still gets room for five digits.
            int minimumEditSpace = (int)stringLayout.MeasureString(g, "10000", navigatorFont, 0).Width + 6;

            if (editSpace < minimumEditSpace)
                editSpace = minimumEditSpace;

            // Example: captions measuring 40 and 12 give 46 and 18. The count measuring 12 gives
            // 14. With "10000" measuring 30, the edit box gets 36. That is 114 so far, and four
            // 24-pixel buttons add 96 for 210 in total.
            int actualNavBarSize = buttonSpace + ofSpace + countSpace + editSpace;

            int buttonWidth = 24;

            int editTop = clientRect.Top + 1;
            int editHeight = clientRect.Height - 3;
            // The Office 2007 look uses narrower 20-pixel buttons, one extra pixel of width, and
            // an edit box moved down one pixel and made one pixel shorter.
            if (visualProperties.GetOffice2007Renderer() != null)
            {
                buttonWidth = 20;

                ++actualNavBarSize;
                --editHeight;
                ++editTop;
            }
            // Measuring is finished, so the font, the format and the graphics are released before
            // sizing and placement.
            navigatorFont.Dispose();
            stringLayout.Dispose();
            g.Dispose();
            g = null;

            if (this.m_ShowNewItemButton)
            {
                actualNavBarSize += buttonWidth;
            }

            actualNavBarSize += buttonWidth * 4;

            int top = clientRect.Top;
            int buttonHeight = clientRect.Height;

            int buttonTop = clientRect.Top;
            if (visualProperties.GetOffice2007Renderer() != null)
                ++buttonTop;

            // A size mismatch only sets Size. The resulting resize calls this method again, and
            // that second pass finds the sizes equal and places the rectangles.
            if (actualNavBarSize != this.Width || this.Height_Base != this.Height)
            {
                this.Size = new Size(actualNavBarSize, this.Height_Base);
            }
            // button rectangles
            else if (this.RightToLeft == RightToLeft.No)
            {
                int left = clientRect.Left;
                if (this.m_prew.Length > 0)
                {
                    this.m_FirstTextRect = new Rectangle(clientRect.Left + 2, buttonTop, buttonSpace - 4, buttonHeight);
                    left = m_FirstTextRect.Right + 2;
                }
                this.m_Buttons[0].Rectangle = new Rectangle(left, top, buttonWidth, buttonHeight);
                left = m_Buttons[0].Rectangle.Right;
                this.m_Buttons[1].Rectangle = new Rectangle(left, top, buttonWidth, buttonHeight);
                left = m_Buttons[1].Rectangle.Right;
                if (this.m_CurrentEdit != null)
                {
                    left += 2;
                    this.m_CurrentEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    this.m_CurrentEdit.Bounds = new Rectangle(left, editTop, editSpace - 2, editHeight);
                    Rectangle r = m_CurrentEdit.Bounds;
                    left = r.Right;
                }
                // The OfText caption rectangle is 2 pixels narrower than its space and starts 2
                // pixels after the edit box.
                this.m_positionRect = new Rectangle(left + 2, buttonTop, ofSpace - 2, buttonHeight);
                left = m_positionRect.Right;
                m_CurrentLabelRect = new Rectangle(left, buttonTop, countSpace, buttonHeight);
                left = m_CurrentLabelRect.Right;
                this.m_Buttons[2].Rectangle = new Rectangle(left, top, buttonWidth, buttonHeight);
                left = m_Buttons[2].Rectangle.Right;
                this.m_Buttons[3].Rectangle = new Rectangle(left, top, buttonWidth, buttonHeight);
                left = m_Buttons[3].Rectangle.Right;
                if (this.m_ShowNewItemButton)
                {
                    this.m_Buttons[4].Visible = true;
                    this.m_Buttons[4].Rectangle = new Rectangle(left, top, buttonWidth, buttonHeight);
                }
                else
                {
                    this.m_Buttons[4].Visible = false;
                }
            }
            else
            {
                int right = clientRect.Right;
                if (this.m_prew.Length > 0)
                {
                    this.m_FirstTextRect = new Rectangle(right - 2 - (buttonSpace - 4), clientRect.Top, buttonSpace - 4, clientRect.Height);
                    right = m_FirstTextRect.Left - 2;
                }
                this.m_Buttons[0].Rectangle = new Rectangle(right - buttonWidth, top, buttonWidth, buttonHeight);
                right = m_Buttons[0].Rectangle.Left;
                this.m_Buttons[1].Rectangle = new Rectangle(right - buttonWidth, top, buttonWidth, buttonHeight);
                right = m_Buttons[1].Rectangle.Left;
                if (this.m_CurrentEdit != null)
                {
                    right -= 2;
                    this.m_CurrentEdit.Bounds = new Rectangle(right - (editSpace - 2), editTop, editSpace - 2, clientRect.Height - 3);
                    right = this.m_CurrentEdit.Bounds.Left;
                }
                this.m_positionRect = new Rectangle(right - ofSpace, clientRect.Top, ofSpace - 2, clientRect.Height);
                right = m_positionRect.Left;
                m_CurrentLabelRect = new Rectangle(right - countSpace, clientRect.Top, countSpace, clientRect.Height);
                right = m_CurrentLabelRect.Left;
                this.m_Buttons[2].Rectangle = new Rectangle(right - buttonWidth, top, buttonWidth, buttonHeight);
                right = m_Buttons[2].Rectangle.Left;
                this.m_Buttons[3].Rectangle = new Rectangle(right - buttonWidth, top, buttonWidth, buttonHeight);
                right = m_Buttons[3].Rectangle.Left;
                if (this.m_ShowNewItemButton)
                {
                    this.m_Buttons[4].Visible = true;
                    this.m_Buttons[4].Rectangle = new Rectangle(right - buttonWidth, top, buttonWidth, buttonHeight);
                }
                else
                {
                    this.m_Buttons[4].Visible = false;
                }
            }

            // Repaints the whole bar; Paint draws using the rectangles set here.
            this.Invalidate();
        }

        /// <summary>
        /// Both a right-to-left change and a resize rerun the full layout, which is how the second
        /// pass after a Size change happens.
        /// </summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            OnRightToLeftChanged();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            OnRightToLeftChanged();
        } 
        #endregion

        #region painting
        protected override void OnPaint(PaintEventArgs e)
        {
            this.Paint(e.Graphics);
        }
        /// <summary>
        /// Fills the bar background by style. Office 2007 uses a four-color vertical gradient.
        /// Other Office styles use a solid control color. A themed style uses DrawBackGroundTheme.
        /// Anything else uses the system control brush.
        /// </summary>
        internal static void DrawBackGround(System.Drawing.Graphics Graphics, System.Drawing.Rectangle recBackGround, ControlStyle cStyle)
        {
            DrawingStyle visualProperties = cStyle.Stylers.EditControls;

            if (visualProperties.GetOffice2007Renderer() != null)
            {
                // An empty rectangle is skipped because LinearGradientBrush rejects zero width or
                // height.
                if (recBackGround.Width <= 0 || recBackGround.Height <= 0)
                    return;
                ColorBlend buttonColorBlend = new ColorBlend();
                buttonColorBlend.Colors = new Color[] {
                        visualProperties.ColorTable.GetColor(Office2007Colors.RecordNavigator1), 
                        visualProperties.ColorTable.GetColor(Office2007Colors.RecordNavigator2),
                        visualProperties.ColorTable.GetColor(Office2007Colors.RecordNavigator3), 
                        visualProperties.ColorTable.GetColor(Office2007Colors.RecordNavigator4) };
                // Two stops at 0.5 give a hard split in the middle: the top half blends colors 1
                // to 2 and the bottom half colors 3 to 4.
                buttonColorBlend.Positions = new float[] { 0.0f, 0.5f, 0.5f, 1.0f };
                LinearGradientBrush gradientBrush = new LinearGradientBrush(recBackGround, Color.Transparent, Color.Transparent, 90f);
                gradientBrush.InterpolationColors = buttonColorBlend;
                Graphics.FillRectangle(gradientBrush, recBackGround);
                gradientBrush.Dispose();
            }
            else if (visualProperties.IsOfficeStyle)
            {
                Color windowColor = visualProperties.ColorTable.GetColor(GridColors.Control);
                
                Brush windowBrush = new SolidBrush(windowColor);
                
                Graphics.FillRectangle(windowBrush, recBackGround);
                
                windowBrush.Dispose();
            }

            else if (visualProperties.IsThemed)
            {
                DrawBackGroundTheme(Graphics, recBackGround);
            }
            else
            {
                Graphics.FillRectangle(SystemBrushes.Control, recBackGround);
            }
        }

        /// <summary>
        /// Draws the theme background only when the JNSAC.a check on the disabled horizontal scroll
        /// bar track element passes. Otherwise the area is left unpainted.
        /// </summary>
        private static void DrawBackGroundTheme(System.Drawing.Graphics Graphics, System.Drawing.Rectangle recBackGround)
        {
            if (JNSAC.a(System.Windows.Forms.VisualStyles.VisualStyleElement.ScrollBar.LeftTrackHorizontal.Disabled))
            {
                JNSAC.sh.DrawBackground((IDeviceContext)Graphics, recBackGround);
            }
        }
        /// <summary>
        /// Paints the background, then the captions and count, then all buttons, and finally a
        /// border around the edit box inflated by one pixel.
        /// </summary>
        private void Paint(Graphics g)
        {
            DrawBackGround(g, this.ClientRectangle, this.cStyle);

            // The Office 2007 renderer's text color, when present, overrides the style's control
            // text color.
            Color textColor = this.cStyle.ControlTextColor;
            if (this.cStyle.GetStyle(GridStyleArea.EditControls).GetOffice2007Renderer() != null)
                textColor = this.cStyle.GetStyle(GridStyleArea.EditControls).GetOffice2007Renderer().ControlTextColor;

            TextFormat stringLayout = new TextFormat(this.IsRightToLeft);

            Font navigatorFont = this.GetEditFont();

            if (this.m_prew.Length > 0)
                stringLayout.DrawText(g, this.m_prew, this.m_FirstTextRect, navigatorFont, textColor);

            if (this.m_PositionSplitter.Length > 0)
                stringLayout.DrawText(g, this.m_PositionSplitter, this.m_positionRect, navigatorFont, textColor);

            string spin = this.ItemCount.ToString("D1", Application.CurrentCulture);
            stringLayout.DrawText(g, spin, this.m_CurrentLabelRect, navigatorFont, textColor);
            navigatorFont.Dispose();
            stringLayout.Dispose();

            DrawingStyle visualProperties = this.cStyle.Stylers.EditControls;

            for (int i = 0; i < ButtonCount; i++)
                this.DrawButton(g, i, visualProperties);

            if (this.m_CurrentEdit != null)
            {
                Rectangle rctButtonRecord = this.m_CurrentEdit.Bounds;
                rctButtonRecord.Inflate(1, 1);
                // The standard non-themed style maps ButtonAppearance to a border style and stops
                // there. Every other style gets a single-pen border in the control border color.
                if (visualProperties.VisualStyle == VisualStyle.Standard && !visualProperties.IsThemed)
                {
                    BorderStyle editBorderStyle;
                    switch (this.cStyle.ButtonAppearance)
                    {
                        case ButtonAppearance.Flat:
                            editBorderStyle = BorderStyle.Flat;
                            break;
                        case ButtonAppearance.FlatBorderless:
                            editBorderStyle = BorderStyle.None;
                            break;
                        default:
                            editBorderStyle = BorderStyle.SunkenLight3D;
                            break;
                    }
                    JNSCK.DrawBorder(g, this.cStyle, rctButtonRecord, editBorderStyle);
                    return;
                }
                Pen borderPen = new Pen(visualProperties.ColorTable.GetColor(GridColors.ControlBorder));
                JNSCK.DrawBackground(g, borderPen, rctButtonRecord);
                borderPen.Dispose();
            }
        }
        #endregion painting

        #region Button States
        /// <summary>
        /// Hot and pressed marks are cleared before Enabled changes. SetButtonHot and
        /// SetButtonPressed ignore disabled buttons, so clearing afterwards would leave stale marks
        /// on a newly disabled button.
        /// </summary>
        void SetButtonState(int buttonIndex, bool enabled)
        {
            if (this.m_Buttons[buttonIndex].Enabled != enabled)
            {
                if (buttonIndex == this.m_CurrentItem)
                {
                    this.m_CurrentItem = -1;
                }
                if (buttonIndex == this.m_MouseDownItem)
                {
                    this.m_MouseDownItem = -1;
                }
                SetButtonPressed(buttonIndex, false);
                this.SetButtonHot(buttonIndex, false);

                this.m_Buttons[buttonIndex].Enabled = enabled;

                this.InvalidateButton(buttonIndex);
            }
        }
        /// <summary>
        /// Ignores -1, which the mouse code passes when no button is tracked. Only enabled buttons
        /// change, and only the button's own rectangle is repainted.
        /// </summary>
        private void SetButtonHot(int buttonIndex, bool hot)
        {
            if (buttonIndex < 0)
                return;

            if (this.m_Buttons[buttonIndex].Hot != hot && this.m_Buttons[buttonIndex].Enabled)
            {
                this.m_Buttons[buttonIndex].Hot = hot;

                this.InvalidateButton(buttonIndex);
            }
        }
        private void SetButtonPressed(int buttonIndex, bool pressed)
        {
            if (buttonIndex < 0)
                return;

            if (this.m_Buttons[buttonIndex].Pressed != pressed && this.m_Buttons[buttonIndex].Enabled)
            {
                this.m_Buttons[buttonIndex].Pressed = pressed;

                this.InvalidateButton(buttonIndex);
            }
        }

        /// <summary>
        /// Hidden buttons (slot 4 when add-new is off) are never repainted.
        /// </summary>
        private void InvalidateButton(int buttonIndex)
        {
            if (this.m_Buttons[buttonIndex].Visible)
            {
                this.Invalidate(this.m_Buttons[buttonIndex].Rectangle);
            }
        }
        #endregion Button States

        #region draw buttons

        /// <summary>
        /// Office styles paint a button face only for an enabled button that is hot or pressed,
        /// then the glyph. Themed styles paint a themed face plus an image glyph. Other styles let
        /// the ControlStyle draw the face and the arrow.
        /// </summary>
        void DrawButton(Graphics g, int buttonIndex, DrawingStyle visualProperties)
        {
            if (!this.m_Buttons[buttonIndex].Visible)
                return;

            if (visualProperties.IsOfficeStyle)
            {
                if (this.m_Buttons[buttonIndex].Enabled)
                {
                    if (this.m_Buttons[buttonIndex].Pressed || this.m_Buttons[buttonIndex].Hot)
                    {
                        LayoutItem template = new LayoutItem(LayoutItemType.FreeButton, null, null);
                        template.Hot = this.m_Buttons[buttonIndex].Hot;
                        template.Pressed = this.m_Buttons[buttonIndex].Pressed;
                        Painter layoutItemPainter = this.cStyle.Stylers.VisualStyler(template);
                        Rectangle r = this.m_Buttons[buttonIndex].Rectangle;
                        layoutItemPainter.PaintBackground(g, template, null, r, false, false);
                        layoutItemPainter.PaintAddornments(g, template, null, r);
                    }
                }
                if (visualProperties.GetOffice2007Renderer() == null)
                    this.DrawButtonContent(g, this.m_Buttons[buttonIndex].Rectangle, buttonIndex, visualProperties, this.m_Buttons[buttonIndex].Enabled);
                else
                    this.DrawButtonContent(g, buttonIndex);
            }
            else
            {
                Rectangle rctButtonRecord = this.m_Buttons[buttonIndex].Rectangle;

                if (visualProperties.IsThemed)
                {
                    // The face rectangle is trimmed by one pixel at the top and bottom and one at
                    // the right. DrawThemedButton inflates it by one again before drawing.
                    rctButtonRecord.Y += 1;
                    rctButtonRecord.Height -= 2;
                    rctButtonRecord.Width -= 1;
                    this.DrawThemedButton(g, rctButtonRecord, this.m_Buttons[buttonIndex].Hot, this.m_Buttons[buttonIndex].Pressed, this.m_Buttons[buttonIndex].Enabled);
                    this.DrawButtonContent( g, rctButtonRecord, buttonIndex, visualProperties, this.m_Buttons[buttonIndex].Enabled);
                }
                else
                {
                    this.cStyle.DrawButton(g, rctButtonRecord, this.m_Buttons[buttonIndex].Hot, this.m_Buttons[buttonIndex].Pressed);
                    this.DrawButtonContent(g, buttonIndex);
                }
            }
        }
        void DrawThemedButton(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
        {
            bounds.Inflate(1, 1);
            JNSAC.a(g, bounds, hot, pressed, !enabled);
        }

        /// <summary>
        /// Image glyph path. Slot and direction pick the picture, the visual style picks the
        /// picture set, then the image is centered in the button, shrunk by 2 pixels on each side.
        /// </summary>
        void DrawButtonContent( Graphics g,  Rectangle bounds, int buttonIndex, DrawingStyle visualProperties,  bool enabled)
        {
            string direction = string.Empty;
            string buttons = string.Empty;

            // In right-to-left mode the slots are mirrored, so slots 0 and 3 swap first and last
            // pictures, and slots 1 and 2 swap previous and next.
            switch (buttonIndex)
            {
                case 0:
                    if (this.RightToLeft == RightToLeft.No)
                        direction = "FirstButton";
                    else
                        direction = "LastButton";
                    break;
                case 1:
                    if (this.RightToLeft == RightToLeft.No)
                        direction = "PreviousButton";
                    else
                        direction = "NextButton";
                    break;
                case 2:
                    if (this.RightToLeft == RightToLeft.No)
                        direction = "NextButton";
                    else
                        direction = "PreviousButton";
                    break;
                case 3:
                    if (this.RightToLeft == RightToLeft.No)
                        direction = "LastButton";
                    else
                        direction = "FirstButton";
                    break;
                case 4:
                    direction = "NewButton";
                    break;
            }

            // The standard pictures in the standard style, the Visual Studio 2005 ones in the others. (The original
            // also chose the standard or classic pictures by the id of an Office 2007 style set; Common's Office 2007
            // renderer carries no such id.)
            if (visualProperties.VisualStyle == VisualStyle.Standard)
                buttons = "Standard";
            else
                buttons = "Visual2005";

            Image PictureDraw = null;
            switch (buttons)
            {
                case "Standard":
                    switch (direction)
                    {
                        case "FirstButton":
                            PictureDraw = GridImageResources.Image12;
                            break;
                        case "LastButton":
                            PictureDraw = GridImageResources.Image15;
                            break;
                        case "NextButton":
                            PictureDraw = GridImageResources.Image22;
                            break;
                        case "PreviousButton":
                            PictureDraw = GridImageResources.Image27;
                            break;
                        case "NewButton":
                            PictureDraw = GridImageResources.Image18;
                            break;
                    }
                    break;
                case "Classic":
                    switch (direction)
                    {
                        case "FirstButton":
                            PictureDraw = GridImageResources.Image13;
                            break;
                        case "LastButton":
                            PictureDraw = GridImageResources.Image16;
                            break;
                        case "NextButton":
                            PictureDraw = GridImageResources.Image23;
                            break;
                        case "PreviousButton":
                            PictureDraw = GridImageResources.Image28;
                            break;
                        case "NewButton":
                            PictureDraw = GridImageResources.Image19;
                            break;
                    }
                    break;
                case "Visual2005":
                    switch (direction)
                    {
                        case "FirstButton":
                            PictureDraw = GridImageResources.Image11;
                            break;
                        case "LastButton":
                            PictureDraw = GridImageResources.Image14;
                            break;
                        case "NextButton":
                            PictureDraw = GridImageResources.Image21;
                            break;
                        case "PreviousButton":
                            PictureDraw = GridImageResources.Image26;
                            break;
                        case "NewButton":
                            PictureDraw = GridImageResources.Image17;
                            break;
                    }
                    break;
            }

            // Magenta pixels in the resource pictures become transparent.
            PictureDraw = JNSCK.MakeTransparent((Bitmap)PictureDraw, Color.Magenta);

            bounds.Inflate(-2, -2);

            // An image taller than the space is rescaled to an even height at its own width,
            // centered horizontally and top-aligned. Example: a 17-pixel button leaves 13, which
            // is reduced to 12.
            if (bounds.Height < PictureDraw.Height)
            {
                int newHeight = bounds.Height;
                if ((newHeight & 1) != 0)
                    newHeight--;
                Rectangle r = new Rectangle(bounds.X + (bounds.Width - PictureDraw.Width) / 2,
                    bounds.Y,
                    PictureDraw.Width, newHeight);
                Bitmap bmp = new Bitmap(PictureDraw, PictureDraw.Width, newHeight);
                PictureDraw.Dispose();
                PictureDraw = bmp;
                bounds = r;
            }
            else
            {
                Rectangle r = new Rectangle(bounds.X + (bounds.Width - PictureDraw.Width) / 2,
                    bounds.Y + (bounds.Height - PictureDraw.Height) / 2,
                    PictureDraw.Width, PictureDraw.Height);
                bounds = r;
            }

            // Disabled buttons use the system disabled rendering, drawn at the image's own size
            // from the rectangle's corner.
            if (enabled)
                g.DrawImage(PictureDraw, bounds, new Rectangle(0, 0, PictureDraw.Width, PictureDraw.Height), GraphicsUnit.Pixel);
            else
                ControlPaint.DrawImageDisabled(g, PictureDraw, bounds.X, bounds.Y, Color.White);

            PictureDraw.Dispose();
        }
        /// <summary>
        /// Glyph drawn by the ControlStyle itself, passing -1 for slots 0 and 1, 1 for slots 2 and
        /// 3, and the button's pressed and enabled state.
        /// </summary>
        private void DrawButtonContent(Graphics g, int buttonIndex)
        {
            Rectangle bounds = this.m_Buttons[buttonIndex].Rectangle;
            switch (buttonIndex)
            {
                case 0:
                    this.cStyle.DrawFirstLastArrow(g, bounds, -1, this.m_Buttons[buttonIndex].Pressed, this.m_Buttons[buttonIndex].Enabled);
                    break;
                case 1:
                    this.cStyle.DrawArrowRTL(g, bounds, -1, this.m_Buttons[buttonIndex].Pressed, this.m_Buttons[buttonIndex].Enabled);
                    break;
                case 2:
                    this.cStyle.DrawArrowRTL(g, bounds, 1, this.m_Buttons[buttonIndex].Pressed, this.m_Buttons[buttonIndex].Enabled);
                    break;
                case 3:
                    this.cStyle.DrawFirstLastArrow(g, bounds, 1, this.m_Buttons[buttonIndex].Pressed, this.m_Buttons[buttonIndex].Enabled);
                    break;
                case 4:
                    this.cStyle.DrawNewRecordGlyph(g, bounds, this.m_Buttons[buttonIndex].Pressed, this.m_Buttons[buttonIndex].Enabled);
                    break;
            }
        }
        #endregion draw buttons
        #region Timer

        /// <summary>
        /// Hides Control.Click with an event that carries the button index. It fires once on mouse
        /// down and again on each repeat tick.
        /// </summary>
        [Category("Action")]
        internal new event NavigatorButtonEventHandler Click
        {
            add { m_ButtonClick += value; }
            remove { m_ButtonClick -= value; }
        }

        void OnClick(NavigatorButtonEventArgs e)
        {
            if (m_ButtonClick != null)
                m_ButtonClick(this, e);
        }

        /// <summary>
        /// Repeats Click only while the cursor is still over the held button. After the first tick
        /// the interval drops to 150 ms, so holding a button steps faster.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            if (this.m_CurrentItem == -1)
            {
                this.StopTimer();
            }
            else
            {
                Point pt = MousePosition;
                pt = this.PointToClient(pt);
                if (this.m_Buttons[this.m_CurrentItem].Rectangle.Contains(pt.X, pt.Y))
                    OnClick(new NavigatorButtonEventArgs(m_CurrentItem));
                m_Timer.Interval = 150;
            }
        }

        /// <summary>
        /// Turning the timer off also restores the 300 ms initial delay for the next press.
        /// </summary>
        void StopTimer()
        {
            this.m_Timer.Enabled = false;
            this.m_Timer.Interval = 300;
        }
        #endregion

        /// <summary>
        /// Replacing the style recolors the edit box but does not relayout or repaint the bar.
        /// </summary>
        internal ControlStyle GridStyle
        {
            get { return this.cStyle; }
            set 
            { 
                cStyle = value;
                if (this.cStyle != null && this.m_CurrentEdit != null)
                {
                    this.m_CurrentEdit.BackColor = this.cStyle.WindowColor;
                    this.m_CurrentEdit.ForeColor = this.cStyle.WindowTextColor;
                }
            }
        }

        /// <summary>
        /// This flag only feeds the TextFormat objects used for measuring captions. Which side the
        /// buttons start from follows the inherited RightToLeft property.
        /// </summary>
        internal bool IsRightToLeft
        {
            get { return this.m_IsRightToLeft; }
            set
            {
                if (this.m_IsRightToLeft != value)
                {
                    this.m_IsRightToLeft = value;
                    this.OnRightToLeftChanged();
                }
            }
        }
    }
}
