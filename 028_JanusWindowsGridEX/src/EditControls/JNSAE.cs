/*
 * A custom-drawn check box editor whose value is an arbitrary object that must match one of the
 * configured checked, unchecked or, optionally, default values. A left click, a double click, a
 * separator key such as space, or ProcessChar from a host all call CycleValue. CycleValue assigns
 * Value, which normalizes the new object to an accepted value, sets the changed flag, repaints and
 * raises ChangeValue. SetValueSilently applies the same normalization but raises nothing and
 * clears the flag. Mouse events keep hot and pressed flags that only affect painting. DrawCheckBox
 * tries the themed renderer first and otherwise draws a framed box with a check mark or a gray
 * fill for the default state.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.GridEX.Internal;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.EditControls
{
    internal class JNSAE : Control
    {

        /// <summary>
        /// Holds the edit value; every assignment path in this class stores either the argument or
        /// one of the checked, unchecked or default values.
        /// </summary>
        private object currentValue;
        /// <summary>
        /// Set by Value and ToggleValue and cleared by SetValueSilently, so a host can tell user
        /// edits apart from values it loaded itself.
        /// </summary>
        private bool changed;
        /// <summary>
        /// True from a left press inside the client area until the next mouse up; while it is set,
        /// mouse moves drive the pressed look instead of the hot look.
        /// </summary>
        private bool mouseCaptured;
        private bool hot;
        private bool pressed;
        private bool useThemes = true;
        private bool useDefaultValueAsImage = true;
        /// <summary>
        /// Area where the box is drawn and the only region repainted when the hot or pressed state
        /// changes.
        /// </summary>
        private Rectangle checkRectangle;
        private bool useValueAsDefault = false;
        private object defaultValue = null;
        private object checkedValue = true;
        private object uncheckedValue = false;
        private ControlStyle linkStyle;

        /// <summary>
        /// Selectable lets the control take focus so key presses reach OnKeyPress. The buffering
        /// and user-paint styles make OnPaint draw everything into an off-screen buffer without a
        /// separate background erase.
        /// </summary>
        internal JNSAE()
        {
            InitializeComponent();
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
        }

        private void InitializeComponent()
        {
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            DrawCheckBox(pe.Graphics, currentValue);
        }

        /// <summary>
        /// A click anywhere on the control advances the value; mouse capture only changes how the
        /// box looks.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            CycleValue();
        }

        /// <summary>
        /// The second click of a quick pair arrives as DoubleClick rather than Click, so handling
        /// it keeps every click advancing one step.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            CycleValue();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // char.IsSeparator matches the space character, so the space bar acts like a click
            // unless an earlier handler marked the key handled.
            if (!e.Handled && char.IsSeparator(e.KeyChar))
            {
                CycleValue();
            }
        }

        internal event EventHandler ReturnKey;

        protected virtual void OnReturnKey(EventArgs e)
        {
            if (ReturnKey != null)
            {
                ReturnKey(this, e);
            }
        }

        public object Value
        {
            get
            {
                return currentValue;
            }

            // Does nothing when JNSBB.JNSAB reports the new object equal to the current one, so
            // reassigning the same value raises no event and leaves Changed untouched.
            set
            {
                if (JNSBB.JNSAB(value, currentValue, null, true) != 0)
                {
                    // Example: with checked true, unchecked false and no default mode, assigning
                    // "x" stores false. In default mode, the same assignment stores defaultValue.
                    if (useValueAsDefault)
                    {
                        if (IsDefaultValue(value) || IsCheckedValue(value) || IsUncheckedValue(value))
                        {
                            currentValue = value;
                        }
                        else
                        {
                            currentValue = defaultValue;
                        }
                    }
                    else if (IsUncheckedValue(value) || IsCheckedValue(value))
                    {
                        currentValue = value;
                    }
                    else
                    {
                        currentValue = uncheckedValue;
                    }
                    changed = true;
                    Invalidate();
                    OnChange(System.EventArgs.Empty);
                }
            }
        }

        public bool Changed
        {
            get
            {
                return changed;
            }

            // Only stores the flag; it does not repaint or raise ChangeValue.
            set
            {
                if (value != changed)
                {
                    changed = value;
                }
            }
        }

        public event EventHandler ChangeValue;

        protected virtual void OnChange(EventArgs e)
        {
            if (ChangeValue != null)
            {
                ChangeValue(this, e);
            }
        }

        /// <summary>
        /// Used to load a value without it counting as an edit: the normalization matches the Value
        /// setter, but Changed ends up false and no ChangeValue event is raised.
        /// </summary>
        public void SetValueSilently(object value)
        {
            if (useValueAsDefault)
            {
                if (IsDefaultValue(value) || IsCheckedValue(value) || IsUncheckedValue(value))
                {
                    currentValue = value;
                }
                else
                {
                    currentValue = defaultValue;
                }
            }
            else if (IsUncheckedValue(value) || IsCheckedValue(value))
            {
                currentValue = value;
            }
            else
            {
                currentValue = uncheckedValue;
            }
            changed = false;
        }

        internal bool UseThemes
        {
            get
            {
                return useThemes;
            }

            set
            {
                if (value != useThemes)
                {
                    useThemes = value;
                    Invalidate();
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                if(ClientRectangle.Contains(e.X,e.Y))
                {
                    mouseCaptured = true;
                    IsPressed = true;
                }
            }
        }

        /// <summary>
        /// With no button held, hot follows the pointer. After a press inside the control, pressed
        /// follows whether the pointer is still inside.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (mouseCaptured)
            {
                if (!ClientRectangle.Contains(e.X, e.Y))
                {
                    IsPressed = false;
                }
                else
                {
                    IsPressed = true;
                }
            }
            else if (e.Button == MouseButtons.None)
            {
                if (ClientRectangle.Contains(e.X, e.Y))
                {
                    IsHot = true;
                }
                else
                {
                    IsHot = false;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (mouseCaptured)
            {
                mouseCaptured = false;
                IsPressed = false;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            IsHot = false;
        }

        private bool IsHot
        {
            get
            {
                return hot;
            }

            set
            {
                if (hot != value)
                {
                    hot = value;
                    this.Invalidate(checkRectangle);
                }
            }
        }

        private bool IsPressed
        {
            get
            {
                return pressed;
            }

            set
            {
                if (pressed != value)
                {
                    pressed = value;
                    this.Invalidate(checkRectangle);
                }
            }
        }

        /// <summary>
        /// The themed box is drawn from checkRectangle grown by 2 on each side and shifted by 2.
        /// For example, (10,10,13,13) becomes (10,10,17,17), so the top-left corner stays and each
        /// side grows by 4.
        /// </summary>
        private void DrawCheckBox(Graphics grfx, object value)
        {
            Rectangle rect;
            bool drawn;

            if (useThemes && JNSCF.JNSAB())
            {
                rect = checkRectangle;
                rect.Inflate(2, 2);
                rect.Offset(2, 2);
                if (!useDefaultValueAsImage)
                {
                    rect.X -= 1;
                }
                // If the themed call reports that it drew nothing, control falls through to the
                // classic drawing below.
                drawn = JNSCF.JNSAL(grfx, rect, hot, pressed, IsDefaultValue(value), IsCheckedValue(value));
                if (drawn)
                {
                    return;
                }
            }
            Rectangle rectModel = checkRectangle;
            rectModel = JNSBB.JNSAC(grfx, SystemPens.WindowFrame, rectModel);
            Brush back = SystemBrushes.Window;
            grfx.FillRectangle(back, rectModel);
            if (IsCheckedValue(value))
            {
                DrawCheckMark(grfx, rectModel);
            }
            else if (IsDefaultValue(value))
            {
                // Shrinking by 1 and then widening by 1 leaves the gray fill one pixel smaller
                // than the box. For example, (0,0,11,11) becomes (1,1,9,9) and then (1,1,10,10).
                rectModel.Inflate(-1, -1);
                rectModel.Width += 1;
                rectModel.Height += 1;
                grfx.FillRectangle(SystemBrushes.Control, rectModel);
            }
        }

        /// <summary>
        /// Draws a tick as 3-pixel vertical strokes, one per column. The strokes step down for the
        /// first two columns and up after that. For an inner rectangle at (1,1) with width 7, the
        /// strokes start at y 3, 4, 5, 4, 3, 2, 1.
        /// </summary>
        private void DrawCheckMark(Graphics grfx, Rectangle rectangle)
        {
            Pen p =SystemPens.WindowText;
            rectangle.Inflate(-1, -1);
            int y = rectangle.Top+2;
            int x = rectangle.Left;
            for (int i = 0; i < rectangle.Width; i++)
            {
                grfx.DrawLine(p, x, y, x, y+2);
                if (i < 2)
                {
                    y++;
                }
                else
                {
                    y--;
                }
                x++;
            }
        }

        public bool UseDefaultValueAsImage
        {
            get
            {
                return useDefaultValueAsImage;
            }

            set
            {
                if (value != useDefaultValueAsImage)
                {
                    useDefaultValueAsImage = value;
                    Invalidate();
                }
            }
        }

        public bool UseValueAsDefault
        {
            get
            {
                return useValueAsDefault;
            }

            // Switching this mode does not re-normalize the stored value; the new rule applies
            // from the next Value assignment, silent set or cycle.
            set
            {
                if (value != useValueAsDefault)
                {
                    useValueAsDefault = value;
                }
            }
        }

        public object DefaultValue
        {
            get
            {
                return defaultValue;
            }

            // If the control is currently showing the old default, it moves to the new default so
            // it stays in the default state. CheckedValue and UncheckedValue follow the same rule.
            set
            {
                if (value != defaultValue)
                {
                    if (IsDefaultValue(currentValue))
                    {
                        currentValue = value;
                    }
                    defaultValue = value;
                    Invalidate();
                }
            }
        }

        public object CheckedValue
        {
            get
            {
                return checkedValue;
            }

            set
            {
                if (value != checkedValue)
                {
                    if (IsCheckedValue(currentValue))
                    {
                        currentValue = value;
                    }
                    checkedValue = value;
                    Invalidate();
                }
            }
        }

        public object UncheckedValue
        {
            get
            {
                return uncheckedValue;
            }

            set
            {
                if (value != uncheckedValue)
                {
                    if (IsUncheckedValue(currentValue))
                    {
                        currentValue = value;
                    }
                    uncheckedValue = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Equality means JNSBB.JNSAB returns zero. The Value setter uses the same call, so the
        /// state checks and change detection agree.
        /// </summary>
        internal static bool ValuesEqual(object obj1, object obj2)
        {
            return JNSBB.JNSAB(obj1, obj2, null, true) == 0;
        }

        private bool IsDefaultValue(object obj)
        {
            return ValuesEqual(defaultValue, obj);
        }

        private bool IsCheckedValue(object obj)
        {
            return ValuesEqual(checkedValue, obj);
        }

        private bool IsUncheckedValue(object obj)
        {
            return ValuesEqual(uncheckedValue, obj);
        }

        /// <summary>
        /// Lets a host such as the grid pass a typed character in. It applies the same separator
        /// rule as OnKeyPress.
        /// </summary>
        internal void ProcessChar(char result)
        {
            if (char.IsSeparator(result))
            {
                CycleValue();
            }
        }

        public ControlStyle LinkStyle
        {
            get
            {
                return linkStyle;
            }
            set
            {
                if (linkStyle != value)
                {
                    linkStyle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// In default mode, the value cycles default, then unchecked, then checked, then back to
        /// default. Any other stored value also goes to default. Without default mode, unchecked
        /// becomes checked and everything else becomes unchecked. Going through Value provides
        /// normalization, the changed flag and the event.
        /// </summary>
        internal void CycleValue()
        {
            if (useValueAsDefault)
            {
                if (IsDefaultValue(currentValue))
                {
                    Value = uncheckedValue;
                }
                else if (IsUncheckedValue(currentValue))
                {
                    Value = checkedValue;
                }
                else
                {
                    Value = defaultValue;
                }
            }
            else
            {
                if (IsUncheckedValue(currentValue))
                {
                    Value = checkedValue;
                }
                else
                {
                    Value = uncheckedValue;
                }
            }
        }

        /// <summary>
        /// Follows the same order as CycleValue but writes the field directly. It therefore skips
        /// the equality check and always sets Changed and raises ChangeValue, even when the value
        /// does not actually change.
        /// </summary>
        internal void ToggleValue()
        {
            if (useValueAsDefault)
            {
                if (IsDefaultValue(currentValue))
                {
                    currentValue = uncheckedValue;
                }
                else if (IsUncheckedValue(currentValue))
                {
                    currentValue = checkedValue;
                }
                else
                {
                    currentValue = defaultValue;
                }
            }
            else
            {
                if (IsUncheckedValue(currentValue))
                {
                    currentValue = checkedValue;
                }
                else
                {
                    currentValue = uncheckedValue;
                }
            }
            changed = true;
            OnChange(EventArgs.Empty);
            Invalidate();
        }
    }
}
