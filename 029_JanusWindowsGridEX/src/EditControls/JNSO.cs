/*
 * Draws a record navigator bar with five buttons around a numeric edit that shows the current
 * position as a 1-based number, followed by optional captions and the total item count.
 * ArrangeItems measures the captions, the count and a ten-digit sample, sizes the control to fit,
 * and then lays out the button rectangles and the edit bounds, either left to right or mirrored
 * for right to left. Painting and hit testing both read those stored rectangles. The mouse
 * handlers keep per-button hot and pressed flags in the buttons array and raise
 * NavigatorButtonClick with the button index, repeating while the button is held. The control
 * never moves itself on a click: a handler must set CurrentItemIndex, while pressing Enter in the
 * edit sets it and raises MoveToRow.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;

using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;
using System.Drawing.Drawing2D;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.EditControls
{
    /// <summary>
    /// Holds five button slots indexed 0 to 4 in layout order. Slots 0 and 1 sit before the edit,
    /// slots 2 and 3 sit after the item count, and slot 4 sits at the far end only when
    /// ButtonVisible is set.
    /// </summary>
    [ToolboxItem(false)]
    internal class JNSO : Control
    {
        /// <summary>
        /// Drives repeated clicks while a button stays held. StopRepeatTimer restores the 300 ms
        /// first delay, and every tick shortens it to 150 ms.
        /// </summary>
        private Timer repeatTimer;
        private NumericEdit positionEdit;
        /// <summary>
        /// Delegate chain behind the MoveToRow event, combined and removed by hand in its
        /// accessors.
        /// </summary>
        private EventHandler moveToRowHandler;
        private bool buttonVisible;
        private int itemCount;
        /// <summary>
        /// Zero-based position; -1 means there is no current item and leaves the edit empty.
        /// </summary>
        private int currentIndex = -1;
        /// <summary>
        /// Index of the slot held down with the left mouse button, or -1 for none; SetButtonHot and
        /// SetButtonPressed ignore -1, so it can be passed straight through.
        /// </summary>
        private int pressedButton = -1;
        /// <summary>
        /// Index of the slot under the cursor while no mouse button is down, or -1.
        /// </summary>
        private int hotButton = -1;
        private bool showWithSpin;
        private bool useThemes = true;
        /// <summary>
        /// An empty caption adds no width in ArrangeItems and is skipped by PaintNavigator.
        /// </summary>
        private string firstRecordCaption = "";
        private string lastRecordCaption = "/";
        /// <summary>
        /// These bounds are written by ArrangeItems and read by PaintNavigator, so they only change
        /// on a full layout pass.
        /// </summary>
        private Rectangle firstCaptionBounds;
        private Rectangle lastCaptionBounds;
        private Rectangle itemCountBounds;
        private JNSQ buttonClickHandler;
        private ControlStyle navigatorStyle;
        /// <summary>
        /// -1 makes NavigatorHeight fall back to the system vertical scroll bar width.
        /// </summary>
        private int navigatorHeight = -1;
        private bool alternateTextRendering;
        /// <summary>
        /// One entry per slot. aeq is the rectangle used for hit testing, invalidation and
        /// painting. b is written by SetButtonHot, aer by SetButtonPressed, d by SetButtonEnabled
        /// and c by ArrangeItems, and HitTest and the painting code check them.
        /// </summary>
        private JNSAU[] buttons = new JNSAU[5];
        #region Methods

        #region Constructor
        internal JNSO() {
            this.repeatTimer = new Timer();
            this.repeatTimer.Interval = 300;
            this.repeatTimer.Tick += new EventHandler(this.RepeatTimer_Tick);
            this.BackColor = SystemColors.Control;
            this.positionEdit = new NumericEdit(false);
            this.positionEdit.a(true);
            this.positionEdit.TabStop = false;
            this.positionEdit.AutoSize = false;
            if (this.navigatorStyle != null) {
                this.positionEdit.BackColor = this.navigatorStyle.WindowColor;
                this.positionEdit.ForeColor = this.navigatorStyle.WindowTextColor;
            }
            this.positionEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.positionEdit.ValueType = NumericEditValueType.Int32;
            this.positionEdit.FormatMask = NumericEditFormatMask.Number;
            this.positionEdit.TextAlign = HorizontalAlignment.Right;
            this.positionEdit.Multiline = false;
            // The edit font is derived from NavigatorHeight, so its size tracks the bar height
            // rather than the control font size.
            this.positionEdit.Font = this.CreateEditFont();
            this.Controls.Add(this.positionEdit);
            base.SetStyle(ControlStyles.FixedWidth, true);
            base.SetStyle(ControlStyles.FixedHeight, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // All slots start with c set; ArrangeItems later clears it on slot 4 when
            // ButtonVisible is false.
            for (int i = 0; i < 5; i++) {
                this.buttons[i].c = true;
            }
            // This returns at once because no window handle exists yet; the real layout comes from
            // a later call such as OnResize.
            this.ArrangeItems();
        }
        #endregion

        #region Events

        #region ProcessDialogKey
        /// <summary>
        /// Return is consumed here and commits the number in the edit instead of going on to the
        /// base dialog key handling; other keys go to the base.
        /// </summary>
        [UIPermission(SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys keyData) {
            if (keyData == Keys.Return) {
                this.MoveToEnteredRow();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
        #endregion

        #region ValueChanged

        /// <summary>
        /// Turns the edit text into a zero-based CurrentItemIndex and then raises MoveToRow whether
        /// or not the index changed. For example, typing 5 gives index 4.
        /// </summary>
        private void MoveToEnteredRow() {
            // Empty text restores the previous position. Setting currentIndex to -1 first makes
            // the setter see a change and rewrite the edit with the old number, so old index 3
            // shows 4 again. If the old index was already -1, nothing changes and the edit stays
            // empty.
            if (this.positionEdit.Text == "") {
                int oldValue = this.currentIndex;
                this.currentIndex = -1;
                this.CurrentItemIndex = oldValue;
            } else {
                try {
                    this.CurrentItemIndex = (int)this.positionEdit.Value - 1;
                }
                catch {
                    // Any exception from reading or casting Value sends the position to index 0.
                    this.CurrentItemIndex = 0;
                }
            }
            OnMoveToRow(EventArgs.Empty);
        }

        /// <summary>
        /// Raised after Enter commits the edit, even when the typed number matches the current
        /// position.
        /// </summary>
        internal event EventHandler MoveToRow {
            add { this.moveToRowHandler = (EventHandler)Delegate.Combine(this.moveToRowHandler, value); }
            remove { this.moveToRowHandler = (EventHandler)Delegate.Remove(this.moveToRowHandler, value); }
        }

        internal virtual void OnMoveToRow(EventArgs e) {
            if (this.moveToRowHandler != null) {
                this.moveToRowHandler(this, e);
            }
        }
        #endregion

        #region FontChanged
        /// <summary>
        /// Rebuilds the edit font so its family follows the control font while its size still comes
        /// from NavigatorHeight. A relayout follows because ArrangeItems measures the captions with
        /// that font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e) {
            base.OnFontChanged(e);
            if (this.positionEdit.Font != null) {
                this.positionEdit.Font = this.CreateEditFont();
            }
            this.ArrangeItems();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Unhooks the tick handler before disposing the timer so no later tick reaches
        /// RepeatTimer_Tick, and disposes the edit this control created.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.repeatTimer != null) {
                    this.repeatTimer.Tick -= new EventHandler(this.RepeatTimer_Tick);
                    this.repeatTimer.Dispose();
                    this.repeatTimer = null;
                }
                if (this.positionEdit != null) {
                    this.positionEdit.Dispose();
                    this.positionEdit = null;
                }
                this.navigatorStyle = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion

        #region Properties

        #region ButtonVisible
        /// <summary>
        /// Slot 4 adds one button width, so toggling it makes ArrangeItems resize the control.
        /// </summary>
        public bool ButtonVisible {
            get { return this.buttonVisible; }
            set {
                if (value != this.buttonVisible) {
                    this.buttonVisible = value;
                    this.ArrangeItems();
                }
            }
        }
        #endregion

        #region NavigationItemCount
        /// <summary>
        /// A new count re-evaluates which slots are enabled, resizes the control for the new count
        /// width and repaints the count text. A count of 0 also clears the position through
        /// UpdateButtonStates.
        /// </summary>
        public int NavigationItemCount {
            get { return this.itemCount; }
            set {
                if (value != this.itemCount) {
                    this.itemCount = value;
                    this.UpdateButtonStates();
                    this.ArrangeItems();
                    this.Invalidate();
                }
            }
        }
        #endregion

        #region CurrentItemIndex
        /// <summary>
        /// Stores a zero-based index but shows it 1-based in the edit, formatted with the current
        /// culture. Any negative index clears the edit's Value, and every real change re-evaluates
        /// which slots are enabled.
        /// </summary>
        public int CurrentItemIndex {
            get { return this.currentIndex; }
            set {
                if (this.currentIndex != value) {
                    this.currentIndex = value;
                    if (this.currentIndex >= 0) {
                        this.positionEdit.Text = (value + 1).ToString(Application.CurrentCulture);
                    } else {
                        this.positionEdit.Value = null;
                    }
                    this.UpdateButtonStates();
                }
            }
        }
        #endregion

        #region HitTest
        /// <summary>
        /// Returns the first slot whose rectangle contains the point, skipping slots whose c or d
        /// flag is false, so hidden or disabled buttons never take presses. Returns -1 when no slot
        /// matches.
        /// </summary>
        private int HitTest(int x, int y) {
            for (int i = 0; i < 5; i++) {
                if (this.buttons[i].c && this.buttons[i].d && this.buttons[i].aeq.Contains(x, y)) {
					return i;
                }
            }
            return -1;
        }
        #endregion

        #region OnMouseDown

        /// <summary>
        /// A left press drops hover state, raises one click at once and starts the repeat timer, so
        /// holding the button keeps clicking.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) {
                this.SetButtonHot(this.hotButton, false);
                this.hotButton = -1;
                this.pressedButton = this.HitTest(e.X, e.Y);
                if (this.pressedButton != -1) {
                    this.SetButtonPressed(this.pressedButton, true);
                    this.OnButtonClick(new JNSP(this.pressedButton));
                    this.repeatTimer.Enabled = true;
                }
            }
        }
        #endregion

        #region OnMouseMove
        /// <summary>
        /// With reset true it only clears the hot slot. Otherwise it moves the hot state from the
        /// old slot to the one under the point, and -1 on either side needs no special case.
        /// </summary>
        private void UpdateHotButton(bool reset, int x, int y) {
            if (reset) {
                this.SetButtonHot(this.hotButton, false);
                this.hotButton = -1;
                return;
            }
            int button = this.HitTest(x, y);
            if (button != this.hotButton) {
                this.SetButtonHot(this.hotButton, false);
                this.hotButton = button;
                this.SetButtonHot(this.hotButton, true);
            }
        }
        /// <summary>
        /// Plain hovering updates hot tracking. While dragging with the left button, the pressed
        /// look follows whether the cursor is still inside the held slot, and the slot stays hot.
        /// The timer keeps running, but RepeatTimer_Tick only clicks while the cursor is inside.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.None) {
                this.UpdateHotButton(false, e.X, e.Y);
                return;
            }
            if (e.Button == MouseButtons.Left && this.pressedButton != -1) {
                this.SetButtonPressed(this.pressedButton, this.buttons[this.pressedButton].aeq.Contains(e.X, e.Y));
                this.SetButtonHot(this.pressedButton, true);
            }
        }
        #endregion

        #region OnMouseLeave
        /// <summary>
        /// Leaving the control ends any press, stops repetition and clears hot state.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            if (this.pressedButton != -1) {
                this.SetButtonPressed(this.pressedButton, false);
                this.pressedButton = -1;
                this.StopRepeatTimer();
            }
            this.UpdateHotButton(true, 0, 0);
        }
        #endregion

        #region OnMouseUp
        /// <summary>
        /// Release only ends repetition and clears the flags; no click is raised here because
        /// OnMouseDown already raised one.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            if (this.pressedButton != -1) {
                this.StopRepeatTimer();
                this.SetButtonHot(this.pressedButton, false);
                this.SetButtonPressed(this.pressedButton, false);
                this.pressedButton = -1;
            }
        }
        #endregion

        #region ShowWithSpin
        /// <summary>
        /// When true, slot 4 is disabled and slot 1 also needs an index above 0; UpdateButtonStates
        /// applies both rules.
        /// </summary>
        public bool ShowWithSpin {
            get { return this.showWithSpin; }
            set {
                if (value != this.showWithSpin) {
                    this.showWithSpin = value;
                    this.UpdateButtonStates();
                }
            }
        }
        #endregion

        #region UseThemes

		/// <summary>
		/// Changing the value only triggers a repaint.
		/// </summary>
		internal bool UseThemes {
			get { 
				return this.useThemes;
			}
            set {
				if (value != this.useThemes) {
					this.useThemes = value;
					this.Invalidate();
                }
            }
        }
        #endregion

        #region IsStandardXpStyleEnabled

		private bool IsStandardXpStyleEnabled {
            get { 
				return this.useThemes && JNSCF.a();
            }
        }
        #endregion

        /// <summary>
        /// Slots 0 and 3 need at least one item. Slot 2 is off at the last index, for example with
        /// 10 items and index 9. Slot 1 is off at index 0, and also at -1 when ShowWithSpin is set;
        /// without it, -1 leaves slot 1 enabled.
        /// </summary>
        private void UpdateButtonStates() {
            if (this.Enabled) {
                this.SetButtonEnabled(0, this.itemCount > 0);
                if (this.showWithSpin) {
                    this.SetButtonEnabled(1, this.currentIndex > 0 && this.itemCount > 0);
                } else {
                    this.SetButtonEnabled(1, this.currentIndex != 0 && this.itemCount > 0);
                }
                this.SetButtonEnabled(2, this.currentIndex != this.itemCount - 1 && this.itemCount > 0);
                this.SetButtonEnabled(3, this.itemCount > 0);
                this.SetButtonEnabled(4, !this.showWithSpin);
                // A zero count disables the edit and sets the position to -1. That setter calls
                // back into this method, and the second pass finds the index already -1, so no
                // further setter call follows.
                this.positionEdit.Enabled = (this.itemCount != 0);
                if (!this.positionEdit.Enabled) {
                    this.CurrentItemIndex = -1;
                    return;
                }
            } else {
                // A disabled control disables every slot, which also clears their hot and pressed
                // state.
                for (int i = 0; i < 5; i++) {
                    this.SetButtonEnabled(i, false);
                }
            }
        }
        protected override void OnEnabledChanged(EventArgs e) {
            base.OnEnabledChanged(e);
            this.UpdateButtonStates();
        }
        /// <summary>
        /// Both caption setters relayout because the caption widths feed into the control width.
        /// </summary>
        public string FirstRecordCaption{
            get { return this.firstRecordCaption; }
            set {
                if (this.firstRecordCaption != value) {
                    this.firstRecordCaption = value;
                    this.ArrangeItems();
                }
            }
        }
        public string LastRecordCaption {
            get { return this.lastRecordCaption; }
            set {
                if (value !=  this.lastRecordCaption) {
                    this.lastRecordCaption = value;
                    this.ArrangeItems();
                }
            }
        }
        /// <summary>
        /// Built fresh for each ArrangeItems call with the current AlternateTextRendering value, so
        /// the measurements follow that setting.
        /// </summary>
        private JNSV CreateMeasuringRenderer() {
            JNSV renderer = new JNSV(this.AlternateTextRendering);
            renderer.a(StringAlignment.Near);
            renderer.b(StringAlignment.Center);
            return renderer;
        }
        /// <summary>
        /// The getter reads -1 as unset and returns SystemInformation.VerticalScrollBarWidth. The
        /// setter rebuilds the edit font before relayout because the font size depends on the
        /// height.
        /// </summary>
        internal int NavigatorHeight {
            get {
                if (this.navigatorHeight == -1) {
                    return SystemInformation.VerticalScrollBarWidth;
                }
                return this.navigatorHeight;
            }
            set {
                if (this.navigatorHeight != value) {
                    this.navigatorHeight = value;
                    this.positionEdit.Font = this.CreateEditFont();
                    this.ArrangeItems();
                }
            }
        }
        /// <summary>
        /// The pixel size is the height minus 6, with a minimum of 4: a height of 17 gives 11 px,
        /// and a height of 8 gives 2, which is raised to 4. If building the font throws, a clone of
        /// the control font is returned instead. ArrangeItems and PaintNavigator dispose the fonts
        /// they get from here.
        /// </summary>
        private Font CreateEditFont() {
            Font result;
            try {
                float size = (float)(this.NavigatorHeight - 6);
                if (size < 4f) {
                    size = 4f;
                }
                result = new Font(this.Font.FontFamily, size, GraphicsUnit.Pixel);
            }
            catch {
                result = (Font)this.Font.Clone();
            }
            return result;
        }
        /// <summary>
        /// Works in two passes when the size must change. The first pass measures, sets Size and
        /// returns; the size change raises OnResize, which calls back here, and the matching size
        /// then lets placement run. Example with ButtonVisible false: an empty first caption (0),
        /// "/" measuring 5 px (11), a count of "250" at 18 px (20) and the sample at 60 px (66)
        /// give 0+11+20+66+96 = 193 px.
        /// </summary>
        public void ArrangeItems() {
            // Measuring needs a handle to create Graphics, and disposed or disposing controls are
            // skipped.
            if (this.IsDisposed || this.Disposing || !this.IsHandleCreated) {
                return;
            }
            Graphics graphics = this.CreateGraphics();
            Rectangle clientRectangle = this.ClientRectangle;
            JNSV renderer = this.CreateMeasuringRenderer();
            Font font = this.CreateEditFont();
            int firstCaptionWidth = 0;
            if (this.firstRecordCaption.Length > 0) {
                SizeF sizeF = renderer.a(graphics, this.firstRecordCaption, font, 0);
                firstCaptionWidth = (int)sizeF.Width + 6;
            }
            int lastCaptionWidth = 0;
            if (this.lastRecordCaption.Length > 0) {
                SizeF sizeF = renderer.a(graphics, this.lastRecordCaption, font, 0);
                lastCaptionWidth = (int)sizeF.Width + 6;
            }
            int countWidth = (int)renderer.a(graphics, this.NavigationItemCount.ToString(Application.CurrentCulture), font, 0).Width + 2;
            // Measuring ten sevens plus 6 px reserves room for a ten-digit position whatever the
            // current count is.
            int editWidth = (int)renderer.a(graphics, "7777777777", font, 0).Width + 6;
            int totalWidth = firstCaptionWidth + lastCaptionWidth + countWidth + editWidth;
            int buttonWidth = 24;
            font.Dispose();
            renderer.cgf();
            graphics.Dispose();
            graphics = null;
            if (this.buttonVisible) {
                totalWidth += buttonWidth;
            }
            // Slots 0 to 3 are always laid out, which adds four button widths.
            totalWidth += buttonWidth * 4;
            // When the width or height differs, only the size is changed here; the placement below
            // runs on the re-entrant call from OnResize.
            if (totalWidth != base.Width || this.NavigatorHeight != base.Height) {
                base.Size = new Size(totalWidth, this.NavigatorHeight);
                this.Invalidate();
                return;
            }
            int position;
            // Left to right, the order is the optional first caption, slots 0 and 1, the edit with
            // 2 px padding, the last caption, the count, slots 2 and 3, and then slot 4.
            if (this.RightToLeft == RightToLeft.No) {
                position = clientRectangle.Left;
                if (this.firstRecordCaption.Length > 0) {
                    // The caption box keeps 2 px clear on each side within its measured width plus
                    // 6.
                    this.firstCaptionBounds = new Rectangle(clientRectangle.Left + 2, clientRectangle.Top, firstCaptionWidth - 4, clientRectangle.Height);
                    position = this.firstCaptionBounds.Right + 2;
                }
                this.buttons[0].aeq = new Rectangle(position, clientRectangle.Top, buttonWidth, clientRectangle.Height);
                position = this.buttons[0].aeq.Right;
                this.buttons[1].aeq = new Rectangle(position, clientRectangle.Top, buttonWidth, clientRectangle.Height);
                position = this.buttons[1].aeq.Right;
                if (this.positionEdit != null) {
                    position += 2;
                    // The edit sits 1 px lower and 3 px shorter than the bar, so the border
                    // PaintNavigator draws 1 px outside it stays inside the control.
                    this.positionEdit.Bounds = new Rectangle(position, clientRectangle.Top + 1, editWidth - 2, clientRectangle.Height - 3);
                    position = this.positionEdit.Bounds.Right;
                }
                this.lastCaptionBounds = new Rectangle(position + 2, clientRectangle.Top, lastCaptionWidth - 2, clientRectangle.Height);
                position = this.lastCaptionBounds.Right;
                this.itemCountBounds = new Rectangle(position, clientRectangle.Top, countWidth, clientRectangle.Height);
                position = this.itemCountBounds.Right;
                this.buttons[2].aeq = new Rectangle(position, clientRectangle.Top, buttonWidth, clientRectangle.Height);
                position = this.buttons[2].aeq.Right;
                this.buttons[3].aeq = new Rectangle(position, clientRectangle.Top, buttonWidth, clientRectangle.Height);
                position = this.buttons[3].aeq.Right;
                // Clearing c on slot 4 keeps it out of HitTest, invalidation and painting, so its
                // old rectangle is never used.
                if (this.buttonVisible) {
                    this.buttons[4].c = true;
                    this.buttons[4].aeq = new Rectangle(position, clientRectangle.Top, buttonWidth, clientRectangle.Height);
                } else {
                    this.buttons[4].c = false;
                }
            } else {
                // Right to left mirrors the same sequence from the right edge: each box is placed
                // to end at the current position, which then moves to that box's left side.
                position = clientRectangle.Right;
                if (this.firstRecordCaption.Length > 0) {
                    this.firstCaptionBounds = new Rectangle(position - 2 - (firstCaptionWidth - 4), clientRectangle.Top, firstCaptionWidth - 4, clientRectangle.Height);
                    position = this.firstCaptionBounds.Left - 2;
                }
                this.buttons[0].aeq = new Rectangle(position - buttonWidth, clientRectangle.Top, buttonWidth, clientRectangle.Height);
                position = this.buttons[0].aeq.Left;
                this.buttons[1].aeq = new Rectangle(position - buttonWidth, clientRectangle.Top, buttonWidth, clientRectangle.Height);
                position = this.buttons[1].aeq.Left;
                if (this.positionEdit != null) {
                    position -= 2;
                    this.positionEdit.Bounds = new Rectangle(position - (editWidth - 2), clientRectangle.Top + 1, editWidth - 2, clientRectangle.Height - 3);
                    position = this.positionEdit.Bounds.Left;
                }
                this.lastCaptionBounds = new Rectangle(position - lastCaptionWidth, clientRectangle.Top, lastCaptionWidth - 2, clientRectangle.Height);
                position = this.lastCaptionBounds.Left;
                this.itemCountBounds = new Rectangle(position - countWidth, clientRectangle.Top, countWidth, clientRectangle.Height);
                position = this.itemCountBounds.Left;
                this.buttons[2].aeq = new Rectangle(position - buttonWidth, clientRectangle.Top, buttonWidth, clientRectangle.Height);
                position = this.buttons[2].aeq.Left;
                this.buttons[3].aeq = new Rectangle(position - buttonWidth, clientRectangle.Top, buttonWidth, clientRectangle.Height);
                position = this.buttons[3].aeq.Left;
                if (this.buttonVisible) {
                    this.buttons[4].c = true;
                    this.buttons[4].aeq = new Rectangle(position - buttonWidth, clientRectangle.Top, buttonWidth, clientRectangle.Height);
                } else {
                    this.buttons[4].c = false;
                }
            }
            this.Invalidate();
        }
        protected override void OnRightToLeftChanged(EventArgs e) {
            base.OnRightToLeftChanged(e);
            this.ArrangeItems();
        }
        /// <summary>
        /// Also reached from the Size assignment inside ArrangeItems, and that call completes the
        /// placement pass.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            this.ArrangeItems();
        }
        /// <summary>
        /// PaintNavigator draws everything; base.OnPaint is not called, so the control's Paint
        /// event is not raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            this.PaintNavigator(e.Graphics);
        }
        /// <summary>
        /// Makes a three-way choice from the style's JNSDF. When its a() holds, the bounds are
        /// filled with the GridColors.Control colour it supplies. When bqa is set, the themed track
        /// is drawn. Otherwise the bounds are filled with the brush from the ControlStyle.
        /// </summary>
        internal static void PaintBackground(Graphics graphics, Rectangle bounds, ControlStyle style) {
            JNSDF visualStyle = style.a().d();
            if (visualStyle.a()) {
                Brush brush = new SolidBrush(visualStyle.a().a(GridColors.Control));
                graphics.FillRectangle(brush, bounds);
                brush.Dispose();
                return;
            }
            if (visualStyle.bqa) {
                JNSO.PaintThemedBackground(graphics, bounds);
                return;
            }
            graphics.FillRectangle(style.a(), bounds);
        }
        /// <summary>
        /// Draws only when JNSCF.a accepts the disabled horizontal left-track element; otherwise
        /// nothing is drawn.
        /// </summary>
        private static void PaintThemedBackground(Graphics graphics, Rectangle bounds) {
            if (JNSCF.a(System.Windows.Forms.VisualStyles.VisualStyleElement.ScrollBar.LeftTrackHorizontal.Disabled)) {
                JNSCF.avf.DrawBackground(graphics, bounds);
            }
        }
        /// <summary>
        /// NavigatorStyle must be set before painting, because colours and the visual style are
        /// read from it without a null check. The texts use the same height-derived font that
        /// ArrangeItems measured with, so they fit their stored boxes.
        /// </summary>
        private void PaintNavigator(Graphics graphics) {
            JNSO.PaintBackground(graphics, this.ClientRectangle, this.navigatorStyle);
            JNSV renderer = new JNSV(this.AlternateTextRendering);
            Font font = this.CreateEditFont();
            if (this.firstRecordCaption.Length > 0) {
                renderer.a(graphics, this.firstRecordCaption, this.firstCaptionBounds, font, this.navigatorStyle.ControlTextColor);
            }
            if (this.lastRecordCaption.Length > 0) {
                renderer.a(graphics, this.lastRecordCaption, this.lastCaptionBounds, font, this.navigatorStyle.ControlTextColor);
            }
            string countText = this.NavigationItemCount.ToString(Application.CurrentCulture);
            renderer.a(graphics, countText, this.itemCountBounds, font, this.navigatorStyle.ControlTextColor);
            font.Dispose();
            JNSDF visualStyle = this.navigatorStyle.a().d();
            for (int i = 0; i < 5; i++) {
                this.PaintButton(graphics, i, visualStyle);
            }
            // The edit has no border of its own, so one is drawn around its bounds grown by 1 px.
            // Under the Standard style without bqa, the border kind follows ButtonAppearance;
            // otherwise it is a one-pixel line in the ControlBorder colour.
            if (this.positionEdit != null) {
                Rectangle bounds = this.positionEdit.Bounds;
                bounds.Inflate(1, 1);
                if (visualStyle.bpz == VisualStyle.Standard && !visualStyle.bqa) {
                    BorderStyle style;
                    switch (this.navigatorStyle.ButtonAppearance) {
                        case ButtonAppearance.Flat:
                            style = BorderStyle.Flat;
                            break;
                        case ButtonAppearance.FlatBorderless:
                            style = BorderStyle.None;
                            break;
                        default:
                            style = BorderStyle.SunkenLight3D;
                            break;
                    }
                    JNSAT.a(graphics, this.navigatorStyle, bounds, style);
                    return;
                }
                Pen pen = new Pen(visualStyle.a().a(GridColors.ControlBorder));
                JNSAT.a(graphics, pen, bounds);
                pen.Dispose();
            }
        }
        /// <summary>
        /// Clears the hot and pressed indices and flags before writing d, because SetButtonHot and
        /// SetButtonPressed only change flags while d is true. Doing it in the other order would
        /// leave a newly disabled slot flagged hot or pressed.
        /// </summary>
        private void SetButtonEnabled(int button, bool enabled) {
            if (this.buttons[button].d != enabled) {
                if (button == this.pressedButton) {
                    this.pressedButton = -1;
                }
                if (button == this.hotButton) {
                    this.hotButton = -1;
                }
                this.SetButtonHot(button, false);
                this.SetButtonPressed(button, false);
                this.buttons[button].d = enabled;
                this.InvalidateButton(button);
            }
        }
        /// <summary>
        /// Negative indices are ignored. A disabled slot keeps its flag, and only a real change
        /// invalidates the slot's rectangle.
        /// </summary>
        private void SetButtonPressed(int button, bool pressed) {
            if (button < 0) {
                return;
            }
            if (this.buttons[button].aer != pressed && this.buttons[button].d) {
                this.buttons[button].aer = pressed;
                this.InvalidateButton(button);
            }
        }
        /// <summary>
        /// Same rules as SetButtonPressed, applied to the b flag.
        /// </summary>
        private void SetButtonHot(int button, bool hot) {
            if (button < 0) {
                return;
            }
            if (this.buttons[button].b != hot && this.buttons[button].d) {
                this.buttons[button].b = hot;
                this.InvalidateButton(button);
            }
        }
        /// <summary>
        /// Slots with c false are skipped because their rectangles are not laid out.
        /// </summary>
        private void InvalidateButton(int button) {
            if (this.buttons[button].c) {
                this.Invalidate(this.buttons[button].aeq);
            }
        }
        /// <summary>
        /// Uses one of three rendering paths chosen from the JNSDF passed in. With a() true, a
        /// free-button layout item is painted only for an enabled slot that is hot or pressed, and
        /// the image is drawn on top. With bqa set, a themed button and the image are drawn.
        /// Otherwise the ControlStyle draws the face and PaintButtonGlyph adds the glyph.
        /// </summary>
        private void PaintButton(Graphics graphics, int i, JNSDF style) {
            if (!this.buttons[i].c) {
                return;
            }
            if (style.a())
            {
                if (this.buttons[i].d && (this.buttons[i].b || this.buttons[i].aer))
                {
                    JNSDA layoutItem = new JNSDA(Internal.LayoutItemType.FreeButton, null, null);
                    layoutItem.bjd = this.buttons[i].b;
                    layoutItem.bje = this.buttons[i].aer;
                    JNSW painter = this.navigatorStyle.a().a(layoutItem);
                    painter.PaintBackground(graphics, layoutItem, null, this.buttons[i].aeq, false, false);
                    painter.PaintAddornments(graphics, layoutItem, null, this.buttons[i].aeq);
                }
                this.PaintButtonImage(graphics, this.buttons[i].aeq, i, style, this.buttons[i].d);
                return;
            }
            Rectangle rectangle = this.buttons[i].aeq;
            if (style.bqa)
            {
                // Shrinks the box by 1 px at the top, at the bottom and on the right;
                // PaintThemedButton then inflates it by 1 px on every side, while the image is
                // centred in the smaller box.
                rectangle.Y++;
                rectangle.Height -= 2;
                rectangle.Width--;
                this.PaintThemedButton(graphics, rectangle, this.buttons[i].b, this.buttons[i].aer, this.buttons[i].d);
                this.PaintButtonImage(graphics, rectangle, i, style, this.buttons[i].d);
                return;
            }
            this.navigatorStyle.a(graphics, rectangle, this.buttons[i].b, this.buttons[i].aer);
            this.PaintButtonGlyph(graphics, i);
        }
        private void PaintThemedButton(Graphics graphics, Rectangle rect, bool hot, bool pressed, bool enabled) {
            rect.Inflate(1, 1);
            JNSCF.a(graphics, rect, hot, pressed, !enabled);
        }
        /// <summary>
        /// Picks the bitmap in three steps. First it takes a direction key from the slot, swapped
        /// for slots 0 to 3 under right to left so each mirrored slot gets the opposite image. Then
        /// it picks a colour set from the visual style, and finally the JNSEA getter for that pair.
        /// </summary>
        private void PaintButtonImage(Graphics graphics, Rectangle bounds, int button, JNSDF style, bool enabled) {
            string theme = "";
            string id = "";
            switch (button)
            {
                case 0:
                    if (this.RightToLeft == RightToLeft.No) {
                        theme = "Standard";
                    } else {
                        theme = "Reverse";
                    }
                    break;
                case 1:
                    if (this.RightToLeft == RightToLeft.No) {
                        theme = "Previous";
                    } else {
                        theme = "Next";
                    }
                    break;
                case 2:
                    if (this.RightToLeft == RightToLeft.No) {
                        theme = "Next";
                    } else {
                        theme = "Previous";
                    }
                    break;
                case 3:
                    if (this.RightToLeft == RightToLeft.No) {
                        theme = "Reverse";
                    } else {
                        theme = "Standard";
                    }
                    break;
                case 4:
                    theme = "Other";
                    break;
            }
            // The Standard visual style always uses the Blue set. Other styles choose by the name
            // from style.a().a(): Office2007Black maps to Black, and any name other than the two
            // Office2007 names maps to LunaBlue.
            if (style.bpz == VisualStyle.Standard) {
                id = "Blue";
            } else {
                switch (style.a().a())
                {
                    case "Office2007":
                        id = "Blue";
                        break;
                    case "Office2007Black":
                        id = "Black";
                        break;
                    default:
                        id = "LunaBlue";
                        break;
                }
            }
            Image image = null;
            switch (id)
            {
                case "Blue":
                    switch (theme)
                    {
                        case "Standard":
                            image = JNSEA.l();
                            break;
                        case "Reverse":
                            image = JNSEA.o();
                            break;
                        case "Next":
                            image = JNSEA.v();
                            break;
                        case "Previous":
                            image = JNSEA.A();
                            break;
                        case "Other":
                            image = JNSEA.r();
                            break;
                    }
                    break;
                case "Black":
                    switch (theme)
                    {
                        case "Standard":
                            image = JNSEA.m();
                            break;
                        case "Reverse":
                            image = JNSEA.p();
                            break;
                        case "Next":
                            image = JNSEA.w();
                            break;
                        case "Previous":
                            image = JNSEA.B();
                            break;
                        case "Other":
                            image = JNSEA.s();
                            break;
                    }
                    break;
                case "LunaBlue":
                    switch (theme)
                    {
                        case "Standard":
                            image = JNSEA.k();
                            break;
                        case "Reverse":
                            image = JNSEA.n();
                            break;
                        case "Next":
                            image = JNSEA.u();
                            break;
                        case "Previous":
                            image = JNSEA.z();
                            break;
                        case "Other":
                            image = JNSEA.q();
                            break;
                    }
                    break;
            }
            // The picked bitmap goes through JNSAT.a with Magenta, and the returned image is the
            // one that is drawn and then disposed at the end.
            image = JNSAT.a((Bitmap)image, Color.Magenta);
            // Example: a 24×17 slot deflates to 20×13. If the image is taller than 13, the odd
            // height 13 becomes 12, and the image is rescaled to its own width by 12 and drawn
            // top-aligned and horizontally centred. Otherwise it is centred both ways at its
            // natural size.
            bounds.Inflate(-2, -2);
            Rectangle rectangle;
            if (bounds.Height < image.Height)
            {
                int height = bounds.Height;
                if ((height & 1) != 0) {
                    height--;
                }
                rectangle = new Rectangle(bounds.X + (bounds.Width - image.Width) / 2, bounds.Y, image.Width, height);
                Bitmap bitmap = new Bitmap(image, image.Width, height);
                image.Dispose();
                image = bitmap;
            }
            else
            {
                rectangle = new Rectangle(bounds.X + (bounds.Width - image.Width) / 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
            }
            // Disabled slots are drawn with ControlPaint.DrawImageDisabled, placed at the
            // rectangle's corner with a white background colour.
            if (enabled)
                graphics.DrawImage(image, rectangle, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            else
                ControlPaint.DrawImageDisabled(graphics, image, rectangle.X, rectangle.Y, Color.White);
            image.Dispose();
        }
        /// <summary>
        /// Slots 0 and 3 go to navigatorStyle.c and slots 1 and 2 go to b, with -1 for the leading
        /// pair and 1 for the trailing pair; slot 4 uses d. Each call also passes the slot's aer
        /// and d flags.
        /// </summary>
        private void PaintButtonGlyph(Graphics graphics, int button) {
            Rectangle bounds = this.buttons[button].aeq;
            switch (button) {
                case 0:
                    this.navigatorStyle.c(graphics, bounds, -1, this.buttons[button].aer, this.buttons[button].d);
                    return;
                case 1:
                    this.navigatorStyle.b(graphics, bounds, -1, this.buttons[button].aer, this.buttons[button].d);
                    return;
                case 2:
                    this.navigatorStyle.b(graphics, bounds, 1, this.buttons[button].aer, this.buttons[button].d);
                    return;
                case 3:
                    this.navigatorStyle.c(graphics, bounds, 1, this.buttons[button].aer, this.buttons[button].d);
                    return;
                case 4:
                    this.navigatorStyle.d(graphics, bounds, this.buttons[button].aer, this.buttons[button].d);
                    return;
                default:
                    return;
            }
        }
        /// <summary>
        /// Raised with a JNSP built from the slot index, once on the press and again on each repeat
        /// tick while the cursor stays on the held slot.
        /// </summary>
        internal event JNSQ NavigatorButtonClick {
            add { this.buttonClickHandler = (JNSQ)Delegate.Combine(this.buttonClickHandler, value); }
            remove { this.buttonClickHandler = (JNSQ)Delegate.Remove(this.buttonClickHandler, value); }
        }
        private void OnButtonClick(JNSP e) {
            if (this.buttonClickHandler != null) {
                this.buttonClickHandler(this, e);
            }
        }
        /// <summary>
        /// Stops itself if the press has ended. A tick outside the held slot's rectangle raises
        /// nothing but keeps the timer running, so moving back onto the slot resumes clicks.
        /// Holding a slot gives clicks at 0, 300, 450 and 600 ms, and so on.
        /// </summary>
        private void RepeatTimer_Tick(object sender, EventArgs e) {
            if (this.pressedButton == -1) {
                this.StopRepeatTimer();
                return;
            }
            Point mousePosition = Control.MousePosition;
            mousePosition = this.PointToClient(mousePosition);
            if (this.buttons[this.pressedButton].aeq.Contains(mousePosition.X, mousePosition.Y)) {
                this.OnButtonClick(new JNSP(this.pressedButton));
            }
            this.repeatTimer.Interval = 150;
        }
        private void StopRepeatTimer() {
            this.repeatTimer.Enabled = false;
            this.repeatTimer.Interval = 300;
        }
        /// <summary>
        /// Setting a non-null style copies WindowColor and WindowTextColor to the edit; the setter
        /// does not relayout or repaint.
        /// </summary>
        internal ControlStyle NavigatorStyle {
            get { return this.navigatorStyle; }
            set {
                this.navigatorStyle = value;
                if (this.navigatorStyle != null && this.positionEdit != null) {
                    this.positionEdit.BackColor = this.navigatorStyle.WindowColor;
                    this.positionEdit.ForeColor = this.navigatorStyle.WindowTextColor;
                }
            }
        }
        /// <summary>
        /// Changes how text is measured, so a relayout follows.
        /// </summary>
        internal bool AlternateTextRendering {
            get { return this.alternateTextRendering; }
            set {
                if (this.alternateTextRendering != value) {
                    this.alternateTextRendering = value;
                    this.ArrangeItems();
                }
            }
        }
        #endregion

        #endregion
    }
}
