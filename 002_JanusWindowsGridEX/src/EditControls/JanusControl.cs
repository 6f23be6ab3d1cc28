/*
 * A check-box style control that holds one object value and treats it as checked, unchecked or
 * indeterminate by comparing it with three configurable values. Clicks, double-clicks and
 * separator keys advance the value through __LiveClickButton, which writes TriStateValue. That
 * setter normalises the value, marks it modified, repaints and raises ValueChanged. Mouse handlers
 * only track the hot and pressed flags used in painting. Painting maps the value to a TriState and
 * picks one of three static renderers from the painter that ControlStyle supplies. InitValue loads
 * a value without marking it modified or raising events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.EditControls
{
    internal class JanusControl : Control
	{
        #region Fields
        /// <summary>
        /// The current value; painting and cycling classify it by comparing it with the checked,
        /// unchecked and indeterminate values.
        /// </summary>
        private object __TriStateValue;
        /// <summary>
        /// Set by every accepted change through TriStateValue or __LiveClickButton2 and cleared by
        /// InitValue; exposed as ValueModified.
        /// </summary>
        private bool __TriStateCheck;
        /// <summary>
        /// True from a left-button press inside the client area until mouse-up; while it is set,
        /// mouse moves update Pressed instead of Hot.
        /// </summary>
        private bool _mouseCaptured;
        private bool _hot;
        private bool _pressed;
        private Rectangle _checkBoxBounds;
        private ControlStyle _controlStyle;
        private bool _highlighted;
        private bool _centerCheckBox;
        /// <summary>
        /// Exposed as ThreeState; decides whether the indeterminate value is accepted by
        /// normalisation and reachable by clicking.
        /// </summary>
        private bool _AllowChangeOn3States;
        private object _TriStateIndeterminateValue;
        private object _TriStateCheckedValue;
        private object _TriStateUnCheckedValue;
        #endregion
        #region Events
        protected override void OnPaint(PaintEventArgs e)
        {
            // Paints only the current value; choosing the state and the renderer happens in the
            // private _PaintTriState overload.
            _PaintTriState(e.Graphics, __TriStateValue);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // A click advances the value one step; see __LiveClickButton for the cycle order.
            __LiveClickButton();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            __LiveClickButton();
        } 
        
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled)
            {
                // Only keys that no earlier handler marked as handled are considered;
                // char.IsSeparator is true for the space bar and other Unicode separator
                // characters.
                if (char.IsSeparator(e.KeyChar))
                    __LiveClickButton();
            }
        }
        
        internal event EventHandler TriStateValueChanged;
        protected virtual void OnTriStateValueChanged(EventArgs e)
        {
            if (TriStateValueChanged != null)
                TriStateValueChanged(this, e);
        }

        public event EventHandler ValueChanged;
        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only a left-button press inside the control starts a press; other buttons leave the
            // pressed state alone.
            if (e.Button == MouseButtons.Left)
            {
                if (ClientRectangle.Contains(e.X, e.Y))
                {
                    _mouseCaptured = true;
                    Pressed = true;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // While a press is in progress, Pressed follows whether the pointer is inside the
            // client area, so dragging out drops the pressed look and dragging back restores it.
            if (_mouseCaptured)
            {
                if (!ClientRectangle.Contains(e.X, e.Y))
                {
                    Pressed = false;
                    return;
                }
                Pressed = true;
                return;
            }
            // Hover tracking applies only when no button is held.
            if (e.Button == MouseButtons.None)
            {
                if (ClientRectangle.Contains(e.X, e.Y))
                {
                    Hot = true;
                    return;
                }
                Hot = false;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing the button clears only the visual press state; the value itself changes
            // through OnClick.
            if (_mouseCaptured)
            {
                _mouseCaptured = false;
                Pressed = false;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Hot = false;
        }
        #endregion
        #region Properties
        public object TriStateValue
        {
            get { return __TriStateValue; }
            set
            {
                // A zero result from the comparison means the new value equals the current one,
                // and the assignment is then ignored entirely: no repaint, no event, and the
                // modified flag is untouched.
                if (Janus.Windows.GridEX.Internal.Janusu.b(value, __TriStateValue, (System.Collections.IComparer)null, true) != 0)
                {
                    // Values are normalised. In three-state mode anything other than the three
                    // configured values becomes IndeterminateValue. In two-state mode anything
                    // other than checked or unchecked becomes UncheckedValue. Example: with
                    // ThreeState false, CheckedValue true and UncheckedValue false, assigning null
                    // stores false.
                    if (_AllowChangeOn3States)
                    {
                        if (_TriStateIndeterminate(value) || _TriStateEqual(value) || _TriStateUnChecked(value))
                            __TriStateValue = value;
                        else
                            __TriStateValue = _TriStateIndeterminateValue;
                    }
                    else if (_TriStateUnChecked(value) || _TriStateEqual(value))
                        __TriStateValue = value;
                    else
                        __TriStateValue = _TriStateUnCheckedValue;
                    // The flag and the event follow the requested value, so an input that
                    // normalises back to the current value still marks the control modified and
                    // raises ValueChanged.
                    __TriStateCheck = true;
                    Invalidate();
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        public bool ValueModified
        {
            // Writable so the owner can clear the flag; only value changes set it.
            get { return __TriStateCheck; }
            set
            {
                if (value != __TriStateCheck)
                    __TriStateCheck = value;
            }
        }

        internal bool Highlighted
        {
            get { return _highlighted; }
            set
            {
                if (value != _highlighted)
                {
                    _highlighted = value;
                    Invalidate();
                }
            }
        }

        private bool Hot
        {
            get { return _hot; }
            set
            {
                if (_hot != value)
                {
                    _hot = value;
                    Invalidate(_checkBoxBounds);
                }
            }
        }

        private bool Pressed
        {
            get { return _pressed; }
            set
            {
                if (_pressed != value)
                {
                    _pressed = value;
                    Invalidate(_checkBoxBounds);
                }
            }
        }

        public bool CenterCheckBox
        {
            get { return _centerCheckBox; }
            set
            {
                if (value != _centerCheckBox)
                {
                    _centerCheckBox = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Changing the mode does not renormalise the current value; the new rules apply at the
        /// next assignment or click.
        /// </summary>
        public bool ThreeState
        {
            get { return _AllowChangeOn3States; }
            set
            {
                if (value != _AllowChangeOn3States)
                    _AllowChangeOn3States = value;
            }
        }

        public object IndeterminateValue
        {
            get { return _TriStateIndeterminateValue; }
            // If the current value matched the old indeterminate value, it is swapped for the new
            // one so the displayed state is kept. No event is raised and the modified flag is not
            // set. The != test compares object references, so a distinct boxed instance of an
            // equal value still counts as a change.
            set
            {
                if (value != _TriStateIndeterminateValue)
                {
                    if (_TriStateIndeterminate(__TriStateValue))
                        __TriStateValue = value;
                    _TriStateIndeterminateValue = value;
                    Invalidate();
                }
            }
        }

        public object CheckedValue
        {
            get { return _TriStateCheckedValue; }
            set
            {
                // Works like IndeterminateValue: a current value that matched the old checked
                // value is moved to the new one.
                if (value != _TriStateCheckedValue)
                {
                    if (_TriStateEqual(__TriStateValue))
                        __TriStateValue = value;
                    _TriStateCheckedValue = value;
                    Invalidate();
                }
            }
        }

        public object UncheckedValue
        {
            get { return _TriStateUnCheckedValue; }
            set
            {
                // Works like IndeterminateValue: a current value that matched the old unchecked
                // value is moved to the new one.
                if (value != _TriStateUnCheckedValue)
                {
                    if (_TriStateUnChecked(__TriStateValue))
                        __TriStateValue = value;
                    _TriStateUnCheckedValue = value;
                    Invalidate();
                }
            }
        }

        public ControlStyle ControlStyle
        {
            get { return _controlStyle; }
            set
            {
                // Both sides are cast to object, so only a different instance counts as a change
                // and triggers a repaint.
                if ((object)_controlStyle != (object)value)
                {
                    _controlStyle = value;
                    Invalidate();
                }
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Applies the same normalisation as the TriStateValue setter, but skips the equality
        /// check, does not repaint, raises no event, and clears the modified flag. It is used to
        /// load a value rather than to record a user change.
        /// </summary>
        public void InitValue(object value)
        {
            if (_AllowChangeOn3States)
            {
                if (_TriStateIndeterminate(value) || _TriStateEqual(value) || _TriStateUnChecked(value))
                    __TriStateValue = value;
                else
                    __TriStateValue = _TriStateIndeterminateValue;
            }
            else if (_TriStateUnChecked(value) || _TriStateEqual(value))
                __TriStateValue = value;
            else
                __TriStateValue = _TriStateUnCheckedValue;
            __TriStateCheck = false;
        }
        internal static bool TriStateValuesEqual(object value1, object value2)
        {
            // Every state test goes through this check; a zero result from Janusu.b counts as
            // equal.
            return GridEX.Internal.Janusu.b(value1, value2, (System.Collections.IComparer)null, true) == 0;
        }
        private void _PaintTriState(Graphics graphics, object value)
        {
            // The tests run in a fixed order: indeterminate first, then checked, and anything else
            // is painted as unchecked. If two configured values compare equal, the earlier test
            // wins.
            TriState state;
            if (_TriStateIndeterminate(value))
                state = TriState.Empty;
            else if (_TriStateEqual(value))
                state = TriState.True;
            else
                state = TriState.False;
            // The renderer depends on the painter. The Office2003 visual style gets the gradient
            // renderer with hot and pressed feedback. Otherwise, when the painter's b flag is set,
            // the overload that passes hover and press goes to Janusa2.b. Any other painter gets
            // the flat 11x11 box.
            Janus.Windows.GridEX.Internal.Janusae painter = _controlStyle.PainterProvider.ac();
            if (painter.adw == VisualStyle.Office2003)
            {
                _PaintTriState(graphics, ClientRectangle, painter.a(), state, _centerCheckBox, _hot, _pressed);
                return;
            }
            if (painter.b)
            {
                _PaintTriState(graphics, ClientRectangle, state, _hot, _pressed, _centerCheckBox);
                return;
            }
            _PaintTriState(graphics, ClientRectangle, state, _centerCheckBox);
        }
        internal static bool _PaintTriState(Graphics g,
            Rectangle bounds, TriState value, bool mouseOver, bool mouseDown, bool centered)
        {
            bool _TriStateValue = (value == TriState.True);
            bool _TriStateIndValue = (value == TriState.Empty);
            // When not centred, the box is a 13x13 square placed 1 px in from the left and centred
            // vertically; for example, a height of 20 gives a top offset of (20-13)/2 = 3. When
            // centred, the whole bounds are passed on unchanged.
            if (!centered)
            {
                int w = 13, h = 13;
                bounds = new Rectangle(bounds.Left + 1,
                    bounds.Top + (bounds.Height - h) / 2, w, h);
            }
            return Janus.Windows.GridEX.Internal.Janusa2.b(g, bounds, mouseOver, mouseDown, _TriStateIndValue, _TriStateValue);
        }
        internal static void _PaintTriState(Graphics graphics,
            Rectangle bounds, TriState value, bool centered)
        {
            Rectangle cbBounds;
            // The classic box is 11x11, either centred both ways or placed 2 px from the left
            // edge; for example, a centred box in a 30 px wide cell starts at Left + 9.
            if (centered)
                cbBounds = new Rectangle(
                bounds.Left + (bounds.Width - 11) / 2, bounds.Top + (bounds.Height - 11) / 2, 11, 11);
            else
                cbBounds = new Rectangle(
                    bounds.Left + 2, bounds.Top + (bounds.Height - 11) / 2, 11, 11);
            // Drawing is clipped to the given bounds so the box cannot spill outside a narrow
            // cell; the previous clip is restored at the end.
            System.Drawing.Region r = new System.Drawing.Region(bounds);
            System.Drawing.Region oldRegion = graphics.Clip;
            graphics.Clip = r;
            // The fill and the check mark use the rectangle returned by this call, not the one
            // computed above.
            cbBounds = GridEX.Internal.Janusu.a(graphics, System.Drawing.SystemPens.WindowFrame, cbBounds);
            graphics.FillRectangle(SystemBrushes.Window, cbBounds);
            if (value == TriState.True)
                _PaintCheckMark(graphics, cbBounds, System.Drawing.SystemPens.WindowFrame);
            else if (value == TriState.Empty)
            {
                // The indeterminate state is drawn as a square inset 1 px and filled with the
                // control colour.
                cbBounds.Inflate(-1, -1);
                graphics.FillRectangle(SystemBrushes.Control, cbBounds);
            }
            graphics.Clip = oldRegion;
            // Graphics.Clip returns a copy of the region, so both regions belong to this method
            // and are disposed after the clip is restored.
            oldRegion.Dispose();
            r.Dispose();
            r = null;
        }
        private bool _TriStateEqual(object value)
        {
            return TriStateValuesEqual(_TriStateCheckedValue, value);
        }
        private bool _TriStateIndeterminate(object value)
        {
            return TriStateValuesEqual(_TriStateIndeterminateValue, value);
        }
        private bool _TriStateUnChecked(object value)
        {
            return TriStateValuesEqual(_TriStateUnCheckedValue, value);
        }
        internal void _HandleKeyPress(char keyChar)
        {
            if (char.IsSeparator(keyChar))
                __LiveClickButton();
        }
        
        internal void __LiveClickButton()
        {
            // In three-state mode the cycle is indeterminate to unchecked to checked to
            // indeterminate; a value matching none of the three also moves to indeterminate. In
            // two-state mode only unchecked moves to checked, and everything else moves to
            // unchecked. Assignments go through TriStateValue, so normalisation, the equality
            // check and ValueChanged all apply.
            if (_AllowChangeOn3States)
            {
                if (_TriStateIndeterminate(__TriStateValue))
                    TriStateValue = _TriStateUnCheckedValue;
                else if (_TriStateUnChecked(__TriStateValue))
                    TriStateValue = _TriStateCheckedValue;
                else
                    TriStateValue = _TriStateIndeterminateValue;
            }
            else if (_TriStateUnChecked(__TriStateValue))
                TriStateValue = _TriStateCheckedValue;
            else
                TriStateValue = _TriStateUnCheckedValue;
        }
        internal void __LiveClickButton2()
        {
            // Uses the same cycle as __LiveClickButton but writes the field directly. This
            // bypasses the setter's equality check and normalisation, so ValueChanged is raised
            // and the modified flag set on every call.
            if (_AllowChangeOn3States)
            {
                if (_TriStateIndeterminate(__TriStateValue))
                    __TriStateValue = _TriStateUnCheckedValue;
                else if (_TriStateUnChecked(__TriStateValue))
                    __TriStateValue = _TriStateCheckedValue;
                else
                    __TriStateValue = _TriStateIndeterminateValue;
            }
            else if (_TriStateUnChecked(__TriStateValue))
                __TriStateValue = _TriStateCheckedValue;
            else
                __TriStateValue = _TriStateUnCheckedValue;

            __TriStateCheck = true;
            OnValueChanged(EventArgs.Empty);
            Invalidate();
        }


        internal static void _PaintTriState(Graphics graphics, Rectangle boundingRectangle,
            Janus.Windows.GridEX.Internal.Janusaj appearance, TriState value, bool centered,
            bool mouseOver, bool mouseDown)
        {
            Rectangle cbBounds;
            // The Office2003 box is 13x13, either centred or placed 2 px from the left, and drawn
            // under a clip like the classic renderer.
            if (centered)
                cbBounds = new Rectangle(
                boundingRectangle.Left + (boundingRectangle.Width - 13) / 2, boundingRectangle.Top + (boundingRectangle.Height - 13) / 2, 13, 13);
            else
                cbBounds = new Rectangle(
                    boundingRectangle.Left + 2, boundingRectangle.Top + (boundingRectangle.Height - 13) / 2, 13, 13);
            System.Drawing.Region r = new System.Drawing.Region(boundingRectangle);
            System.Drawing.Region oldRegion = graphics.Clip;
            graphics.Clip = r;
            System.Drawing.Drawing2D.LinearGradientBrush lgb;
            // The gradient comes from the appearance colours: q to r when pressed and n to o when
            // hovered, both vertical. At rest it runs from i to white diagonally. The brush
            // rectangle is inflated 1 px so the gradient's end colours fall just outside the
            // filled box.
            if (mouseDown)
            {
                lgb = new System.Drawing.Drawing2D.LinearGradientBrush(
                Rectangle.Inflate(cbBounds, 1, 1), appearance.a(Janus.Windows.GridEX.Janusc.q),
                appearance.a(Janus.Windows.GridEX.Janusc.r), System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            }
            else if (mouseOver)
            {
                lgb = new System.Drawing.Drawing2D.LinearGradientBrush(
                Rectangle.Inflate(cbBounds, 1, 1), appearance.a(Janus.Windows.GridEX.Janusc.n),
                appearance.a(Janus.Windows.GridEX.Janusc.o), System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            }
            else
            {
                lgb = new System.Drawing.Drawing2D.LinearGradientBrush(Rectangle.Inflate(cbBounds, 1, 1)
                    , appearance.a(Janus.Windows.GridEX.Janusc.i),
                    Color.White, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);

                // At rest the blend reaches 80% of the way to white at 30% along the gradient and
                // completes at the far corner.
                System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(3);
                blend.Positions = new float[] { 0f, 0.3f, 1f };
                blend.Factors = new float[] { 0f, 0.8f, 1.0f };
                lgb.Blend = blend;
            }

            graphics.FillRectangle(lgb, cbBounds);
            lgb.Dispose();
            Pen borderPen = new Pen(GridEX.Internal.Janusu.a(appearance.a(Janus.Windows.GridEX.Janusc.af), Color.Black, 0.5f));
            GridEX.Internal.Janusu.a(graphics, borderPen, cbBounds);
            borderPen.Dispose();

            // Highlight colours with brightness above 0.4 are passed through Janusu.a with black
            // at 0.75 before being used for the mark.
            Color modeColor = System.Drawing.SystemColors.Highlight;
            if (modeColor.GetBrightness() > 0.4)
                modeColor = GridEX.Internal.Janusu.a(modeColor, Color.Black, 0.75f);

            if (value == TriState.True)
            {
                // The check mark is drawn inside a 2 px inset; the indeterminate square uses a 3
                // px inset and a colour passed through Janusu.a with white.
                cbBounds.Inflate(-2, -2);
                Pen pen = new Pen(modeColor);
                _PaintCheckMark(graphics, cbBounds, pen);
                pen.Dispose();
            }
            else if (value == TriState.Empty)
            {
                modeColor = GridEX.Internal.Janusu.a(modeColor, Color.White, 0.5f);
                cbBounds.Inflate(-3, -3);
                Brush b = new SolidBrush(modeColor);
                graphics.FillRectangle(b, cbBounds);
                b.Dispose();
            }
            graphics.Clip = oldRegion;
            oldRegion.Dispose();
            r.Dispose();
            r = null;
        }

        static private void _PaintCheckMark(Graphics graphics, Rectangle cbBounds, Pen pen)
        {
            // Draws the mark as one 3 px vertical stroke per column after a further 1 px inset.
            // The stroke moves down for the first two columns and up after that. Example: for a
            // width of 7 starting at top T, the strokes start at T+2, T+3, T+4, T+3, T+2, T+1, T,
            // forming a tick.
            cbBounds.Inflate(-1, -1);
            int y = cbBounds.Top + 2;
            int x = cbBounds.Left;
            for (int i = 0; i < cbBounds.Width; i++)
            {
                graphics.DrawLine(pen, x, y, x, y + 2);
                if (i < 2)
                    y = y + 1;
                else
                    y = y - 1;
                x = x + 1;
            }
        }
        #endregion
    }
}
