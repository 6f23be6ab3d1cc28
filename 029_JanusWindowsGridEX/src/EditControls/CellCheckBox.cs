using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.EditControls
{
    internal partial class CellCheckBox : Control
    {
        GridEXColumn col;

        internal event EventHandler ReturnKey;

        object _value;
        object _checkedValue         = true;
        object _uncheckedValue       = false;
        object _nullValue;
        bool _showNullButton;
        bool _centered = true;
        ControlStyle _style;

        internal bool DrawIndeterminateMark;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellCheckBox"/> class.
        /// </summary>
        internal CellCheckBox(GridEXColumn column)
        {
            // Control styles
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            this.col = column;
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            this.DrawCheckBox(pe.Graphics, this._value);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left)
                this.PerformToggle();
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            this.PerformToggle();
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (! e.Handled && char.IsSeparator(e.KeyChar))
                this.PerformToggle();
        }

        protected virtual void OnReturnKey(EventArgs e)
        {
            if (this.ReturnKey != null)
                this.ReturnKey(this, e);
        }

        public object Value
        {
            get { return this._value; }
            set
            {
                if (!AreEqual(value, this._value))
                {
                    if (this._showNullButton)
                    {
                        if (IsIndeterminatedValue(value) || IsCheckedValue(value) || IsUncheckedValue(value))
                            this._value = value;
                        else
                            this._value = _nullValue;
                    }
                    else
                    {
                        if (IsUncheckedValue(value) || IsCheckedValue(value))
                            this._value = value;
                        else this._value = _uncheckedValue;
                    }
                    this.Invalidate();
                    this.OnChange(EventArgs.Empty);
                }
            }
        }

        public event EventHandler Change;

        protected virtual void OnChange(EventArgs e)
        {
            if (this.Change != null)
                this.Change(this, e);
        }

        public void InitCheckedValue(object value)
        {
            if (this._showNullButton)
            {
                if (IsIndeterminatedValue(value) || IsCheckedValue(value) || IsUncheckedValue(value))
                    this._value = value;
                else this._value = _nullValue;
            }
            else
            {
                if (IsUncheckedValue(value) || IsCheckedValue(value))
                    this._value = value;
                else this._value = _uncheckedValue;
            }
        }

        private bool _useThemes = true;

        internal bool UseThemes
        {
            get { return this._useThemes; }
            set
            {
                if (value != this._useThemes)
                {
                    this._useThemes = value;
                    this.Invalidate();
                }
            }
        }

        const int NormalSize = 11;

        private bool _isHot;
        private bool _isPressed;
        private bool _mouseDown;
        private Rectangle _checkBoxRect;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Rectangle client = this.ClientRectangle;
            
            int size = NormalSize;
            int size2 = NormalSize;

            bool isThemed = this._useThemes && JNSAC.IsThemeActive();
            if (isThemed)
            {
                size += 2;
                size2 += 2;
            }

            if (_centered)
                this._checkBoxRect = new Rectangle(client.Left + (client.Width - size) / 2, client.Top + (client.Height - size2) / 2, size, size2);
            else
                this._checkBoxRect = new Rectangle(client.Left + 2, client.Top + (client.Height - size2) / 2, size, size2);
            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                if (this.ClientRectangle.Contains(e.X, e.Y))
                {
                    this._mouseDown = true;
                    SetPress(true);
                }
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this._mouseDown)
            {
                Rectangle client = this.ClientRectangle;
                if (!client.Contains(e.X, e.Y))
                    SetPress(false);
                else
                    SetPress(true);
            }
            else if (e.Button == MouseButtons.None)
            {
                if (this.ClientRectangle.Contains(e.X, e.Y))
                    SetHot(true);
                else
                    SetHot(false);
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (this._mouseDown)
            {
                this._mouseDown = false;
                SetPress(false);
            }
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHot(false);
        }
        private void SetHot(bool value)
        {
            if (this._isHot != value)
            {
                this._isHot = value;
                this.Invalidate();
            }
        }
        private void SetPress(bool value)
        {
            if (this._isPressed != value)
            {
                this._isPressed = value;
                this.Invalidate();
            }
        }
        private void DrawCheckBox(Graphics g, object value)
        {
            TriState st;
            if (this.IsIndeterminatedValue(value))
                st = TriState.Empty;
            else if (this.IsCheckedValue(value))
                st = TriState.True;
            else
                st = TriState.False;

            DrawingStyle manager = this._style.GetStyle(GridStyleArea.CheckBoxes);
            if (manager.GetOffice2007Renderer() != null)
                DrawCheckBoxOffice2007(g, this.ClientRectangle, this.col, manager.GetOffice2007Renderer(), st,
                    this._centered, this._isHot, this._isPressed, this.DrawIndeterminateMark);
            else if (manager.IsOfficeStyle)
                DrawCheckBoxOfficeTheme(g, this.ClientRectangle, this.col, manager.ColorTable, st,
                    this._centered, this._isHot, this._isPressed, this.DrawIndeterminateMark);
            else if (manager.UseThemes)
                DrawCheckBoxThemed(g, this.ClientRectangle, col, st, 
                    this._isHot, this._isPressed, this._centered, this.DrawIndeterminateMark);
            else
                DrawCheckBoxOffice(g, this.ClientRectangle, col, st, this._centered, this.DrawIndeterminateMark);
        }
        private static void DrawQuickMark(Graphics g, Rectangle r, Pen pen)
        {
            r.Inflate(-1, -1);

            int top = r.Top + 2;
            int left = r.Left;
            for (int i = 0; i < r.Width; i++)
            {
                g.DrawLine(pen, left, top, left, top + 2);
                if (i < 2)
                    top++;
                else
                    top--;

                left += 1;
            }
        }
        public bool Centered
        {
            set
            {
                if (value != this._centered)
                {
                    this._centered = value;
                    this.Invalidate();
                }
            }
        }
        public bool IndeterminateWhenNULL
        {
            get { return this._showNullButton; }
            set
            {
                if (value != this._showNullButton)
                {
                    this._showNullButton = value;
                }
            }
        }
        public object IndeterminatedValue
        {
            set
            {
                if (value != this._nullValue)
                {
                    if (this.IsIndeterminatedValue(this._value))
                        this._value = value;
                    this._nullValue = value;
                    this.Invalidate();
                }
            }
        }
        public object CheckedValue
        {
            get { return this._checkedValue; }
            set
            {
                if (value != this._checkedValue)
                {
                    if (this.IsCheckedValue(this._value))
                        this._value = value;
                    this._checkedValue = value;
                    this.Invalidate();
                }
            }
        }
        public object UnCheckedValue
        {
            set
            {
                if (value != _uncheckedValue)
                {
                    if (this.IsUncheckedValue(_value))
                        this._value = value;
                    this._uncheckedValue = value;
                    this.Invalidate();
                }
            }
        }
        internal static bool AreEqual(object value1, object value2)
        {
            return JNSCK.CompareValues(value1, value2, null, true) == 0;
        }

        internal static Rectangle GetCheckBox(Rectangle clipRectangle, CheckBoxAlignment alignment, int nsize)
        {
            Rectangle rectangle = clipRectangle;
            switch (alignment)
            {
                case CheckBoxAlignment.BottomLeft:
                case CheckBoxAlignment.BottomCenter:
                case CheckBoxAlignment.BottomRight:
                    rectangle.Y = clipRectangle.Bottom - nsize - 1;
                    break;

                case CheckBoxAlignment.MiddleLeft:
                case CheckBoxAlignment.MiddleCenter:
                case CheckBoxAlignment.MiddleRight:
                    rectangle.Y = clipRectangle.Top + (clipRectangle.Height - nsize) / 2;
                    break;

                case CheckBoxAlignment.TopLeft:
                case CheckBoxAlignment.TopCenter:
                case CheckBoxAlignment.TopRight:
                    rectangle.Y = clipRectangle.Top + 1;
                    break;
            }

            switch (alignment)
            {
                case CheckBoxAlignment.TopLeft:
                case CheckBoxAlignment.MiddleLeft:
                case CheckBoxAlignment.BottomLeft:
                    rectangle.X = clipRectangle.X + 1;
                    break;

                case CheckBoxAlignment.TopCenter:
                case CheckBoxAlignment.MiddleCenter:
                case CheckBoxAlignment.BottomCenter:
                    rectangle.X = clipRectangle.X + (clipRectangle.Width - nsize) / 2;
                    break;

                case CheckBoxAlignment.TopRight:
                case CheckBoxAlignment.MiddleRight:
                case CheckBoxAlignment.BottomRight:
                    rectangle.X = clipRectangle.Right - nsize - 1;
                    break;
            }
            rectangle.Height = nsize;
            rectangle.Width = nsize;
            return rectangle;
        }

        internal static bool DrawCheckBoxThemed(Graphics g, Rectangle bounds, GridEXColumn column, 
            TriState state, bool hot, bool pressed, bool centered)
        {
            return DrawCheckBoxThemed(g, bounds, column, state, hot, pressed, centered, false);
        }
        internal static bool DrawCheckBoxThemed(Graphics g, Rectangle bounds, GridEXColumn column, 
            TriState state, bool hot, bool pressed, bool centered, bool drawIndeterminateMark)
        {
            bool isChecked = false;
            bool isIndeterminate = false;

            if (state == TriState.True)
                isChecked = true;
            else if (state == TriState.Empty)
                isIndeterminate = true;

            CheckBoxAlignment checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
            if (column != null)
                checkBoxAlignment = column.CheckBoxAlignment;

            if (checkBoxAlignment == CheckBoxAlignment.Default)
            {
                if (centered)
                    checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
                else
                    checkBoxAlignment = CheckBoxAlignment.MiddleLeft;
            }
            if (column != null && column.IsRightToLeft)
                checkBoxAlignment = MirrorAlignment(checkBoxAlignment);

            int size = 13;
            bounds = GetCheckBox(bounds, checkBoxAlignment, size);
            return JNSAC.DrawThemedCheckBox(g, bounds, hot, pressed, isIndeterminate, isChecked);
        }

        internal static void DrawCheckBoxOffice(Graphics g, Rectangle bounds, GridEXColumn column, 
            TriState state, bool centered)
        {
            DrawCheckBoxOffice(g, bounds, column, state, centered, false);
        }
        internal static void DrawCheckBoxOffice(Graphics g, Rectangle bounds, GridEXColumn column, 
            TriState state, bool centered, bool drawIndeterminateMark)
        {
            CheckBoxAlignment checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
            if (column != null)
                checkBoxAlignment = column.CheckBoxAlignment;

            if (checkBoxAlignment == CheckBoxAlignment.Default)
            {
                if (centered)
                    checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
                else
                    checkBoxAlignment = CheckBoxAlignment.MiddleLeft;
            }
            if (column != null && column.IsRightToLeft)
                checkBoxAlignment = MirrorAlignment(checkBoxAlignment);

            int size = 11;
            Rectangle r = GetCheckBox(bounds, checkBoxAlignment, size);
            r = JNSCK.DrawBorder(g, SystemPens.WindowFrame, r);
            g.FillRectangle(SystemBrushes.Window, r);

            if (state == TriState.Empty)
            {
                r.Inflate(-1, -1);
                g.FillRectangle(SystemBrushes.Control, r);
                if (drawIndeterminateMark)
                {
                    r.Inflate(1, 1);
                    state = TriState.True;
                }
            }

            if (state == TriState.True)
                DrawQuickMark(g, r, SystemPens.WindowFrame);
        }
        private bool IsIndeterminatedValue(object state)
        {
            return AreEqual(this._nullValue, state);
        }
        private bool IsCheckedValue(object state)
        {
            return AreEqual(_checkedValue, state);
        }

        private bool IsUncheckedValue(object state)
        {
            return AreEqual(_uncheckedValue, state);
        }
        internal void AddCharacter(char ch)
        {
            if (char.IsSeparator(ch))
                this.PerformToggle();
        }

        public ControlStyle Style
        {
            set
            {
                if (!ReferenceEquals(this._style, value))
                {
                    this._style = value;
                    this.Invalidate();
                }
            }
        }

        internal void PerformToggle()
        {
            if (this._showNullButton)
            {
                if (this.IsIndeterminatedValue(this._value))
                    this.Value = this._uncheckedValue;
                else if (this.IsUncheckedValue(this._value))
                    this.Value = this._checkedValue;
                else
                    this.Value = this._nullValue;
            }
            else
            {
                if (this.IsUncheckedValue(this._value))
                    this.Value = this._checkedValue;
                else
                    this.Value = this._uncheckedValue;
            }
        }

        internal void Toggle()
        {
            if (this._showNullButton)
            {
                if (this.IsIndeterminatedValue(this._value))
                    this._value = this._uncheckedValue;
                else if (this.IsUncheckedValue(this._value))
                    this._value = this._checkedValue;
                else
                    this._value = this._nullValue;
            }
            else
            {
                if (this.IsUncheckedValue(this._value))
                    this._value = this._checkedValue;
                else
                    this._value = this._uncheckedValue;
            }
            this.OnChange(EventArgs.Empty);
            this.Invalidate();
        }

        private static CheckBoxAlignment MirrorAlignment(CheckBoxAlignment value)
        {
            switch (value)
            {
                case CheckBoxAlignment.BottomLeft: return CheckBoxAlignment.BottomRight;
                case CheckBoxAlignment.BottomRight: return CheckBoxAlignment.BottomLeft;
                case CheckBoxAlignment.MiddleLeft: return CheckBoxAlignment.MiddleRight;
                case CheckBoxAlignment.MiddleRight: return CheckBoxAlignment.MiddleLeft;
                case CheckBoxAlignment.TopLeft: return CheckBoxAlignment.TopRight;
                case CheckBoxAlignment.TopRight: return CheckBoxAlignment.TopLeft;
                default: return value;
            }
        }

        internal static void DrawCheckBoxOfficeTheme(Graphics g, Rectangle bounds, GridEXColumn column, ThemeColors colors,
            TriState state, bool centered, bool hot, bool pressed)
        {
            DrawCheckBoxOfficeTheme(g, bounds, column, colors, state, centered, hot, pressed, false);
        }
        internal static void DrawCheckBoxOfficeTheme(Graphics g, Rectangle bounds, GridEXColumn column, ThemeColors colors,
            TriState state, bool centered, bool hot, bool pressed, bool drawIndeterminateMark)
        {
            CheckBoxAlignment checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
            if (column != null)
                checkBoxAlignment = column.CheckBoxAlignment;

            if (checkBoxAlignment == CheckBoxAlignment.Default)
            {
                if (centered)
                    checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
                else
                    checkBoxAlignment = CheckBoxAlignment.MiddleLeft;
            }
            if (column != null && column.IsRightToLeft)
                checkBoxAlignment = MirrorAlignment(checkBoxAlignment);

            int size = 13;
            Rectangle r = GetCheckBox(bounds, checkBoxAlignment, size);

            LinearGradientBrush brush;
            Pen pen;
            if (pressed)
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), colors.GetColor(GridColors.PressedElement),
                    colors.GetColor(GridColors.PressedElementGradient), LinearGradientMode.Vertical);
            }
            else if (hot)
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), colors.GetColor(GridColors.HotElement),
                    colors.GetColor(GridColors.HotElementGradient), LinearGradientMode.Vertical);
            }
            else
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), colors.GetColor(GridColors.HeaderBorder), Color.White, LinearGradientMode.ForwardDiagonal);
                Blend blend = new Blend(3);
                blend.Positions = new float[] { 0, 0.3f, 1 };
                blend.Factors = new float[] { 0, 0.8f, 1 };
                brush.Blend = blend;
            }
            g.FillRectangle(brush, r);
            brush.Dispose();

            pen = new Pen(JNSCK.Blend(colors.GetColor(GridColors.ControlBorder), Color.Black, 0.5f));
            JNSCK.DrawBorder(g, pen, r);
            pen.Dispose();

            Color checkColor = SystemColors.Highlight;
            if (checkColor.GetBrightness() > 0.4)
                checkColor = JNSCK.Blend(checkColor, Color.Black, 0.75f);

            if (state == TriState.True)
            {
                r.Inflate(-2, -2);
                pen = new Pen(checkColor);
                DrawQuickMark(g, r, pen);
                pen.Dispose();
            }
            else if (state == TriState.Empty)
            {
                checkColor = JNSCK.Blend(checkColor, Color.White, 0.5f);
                if (drawIndeterminateMark)
                {
                    r.Inflate(-2, -2);
                    Brush b = new SolidBrush(checkColor);
                    g.FillRectangle(b, r);
                    b.Dispose();

                    checkColor = SystemColors.Highlight;
                    if (checkColor.GetBrightness() > 0.4)
                        checkColor = JNSCK.Blend(checkColor, Color.Black, 0.75f);
                    pen = new Pen(checkColor);
                    DrawQuickMark(g, r, pen);
                    pen.Dispose();
                }
                else
                {
                    r.Inflate(-3, -3);
                    Brush b = new SolidBrush(checkColor);
                    g.FillRectangle(b, r);
                    b.Dispose();
                }
            }
        }

        internal static void DrawCheckBoxOffice2007(Graphics g, Rectangle bounds, GridEXColumn column, 
            Office2007ControlRenderer renderer, TriState state, bool centered, bool hot, bool pressed, bool drawIndeterminateMark)
        {
            drawIndeterminateMark = true;

            CheckBoxAlignment checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
            if (column != null)
                checkBoxAlignment = column.CheckBoxAlignment;

            if (checkBoxAlignment == CheckBoxAlignment.Default)
            {
                if (centered)
                    checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
                else
                    checkBoxAlignment = CheckBoxAlignment.MiddleLeft;
            }
            if (column != null && column.IsRightToLeft)
                checkBoxAlignment = MirrorAlignment(checkBoxAlignment);

            int size = 13;
            bounds = GetCheckBox(bounds, checkBoxAlignment, size);

            CheckState check = CheckState.Unchecked;
            if (state == TriState.True)
                check = CheckState.Checked;
            else if (state == TriState.Empty)
                if (drawIndeterminateMark)
                    check = CheckState.Indeterminate;

            renderer.PaintCheckBox(g, bounds, check, hot, pressed, false);
        }
    }
}
