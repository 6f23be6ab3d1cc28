/*
 * Implements a grid cell editor that paints and toggles a check box whose checked, unchecked and
 * indeterminate states are arbitrary object values. Mouse and key handlers call Toggle, which
 * assigns through Value so the incoming value is normalized, Modified is set, the control repaints
 * and Change fires. LoadValue uses the same normalization but stays silent and clears Modified.
 * PaintCheckBox maps the current value to a TriState and picks one of three static drawers from
 * the Style. The drawers place the box with GetCheckBoxBounds and take only a column, so they do
 * not depend on an instance.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal class CheckBoxEditControl : Control
	{
		/// <summary>
		/// Supplies CheckBoxAlignment to the drawers; when that is Default and centering is off,
		/// the drawers also call d() on it.
		/// </summary>
		private GridEXColumn column;

		private object currentValue;

		private bool modified;

		/// <summary>
		/// Set by a left press inside the client area and cleared on mouse up, so moves in between
		/// update Pressed instead of Hot.
		/// </summary>
		private bool mouseCaptured;

		private bool hot;

		private bool pressed;

		private bool active = true;

		private Rectangle hotBounds;

		/// <summary>
		/// PaintCheckBox reads this on every paint, so it must be assigned before the control
		/// paints.
		/// </summary>
		private ControlStyle style;

		private bool centerCheckBox = true;

		private bool threeState = false;

		/// <summary>
		/// With these defaults, null means indeterminate in three-state mode, while in two-state
		/// mode null is normalized to uncheckedValue (false).
		/// </summary>
		private object indeterminateValue = null;

		private object checkedValue = true;

		private object uncheckedValue = false;

		/// <summary>
		/// User painting with AllPaintingInWmPaint and double buffering keeps all drawing in
		/// OnPaint without flicker; Selectable lets the control take focus and receive key presses.
		/// </summary>
		internal CheckBoxEditControl(GridEXColumn column)
		{
			this.InitializeComponent();
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.column = column;
		}

		private void InitializeComponent()
		{
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			this.PaintCheckBox(pe.Graphics, this.currentValue);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// char.IsSeparator is true for the space character, so space toggles unless an earlier
			// handler marked the key handled.
			if (!e.Handled && char.IsSeparator(e.KeyChar))
			{
				this.Toggle();
			}
		}

		internal event EventHandler ReturnKey;

		protected virtual void OnReturnKey(EventArgs e)
		{
			if (this.ReturnKey != null)
			{
				this.ReturnKey(this, e);
			}
		}

		public object Value
		{
			get
			{
				return this.currentValue;
			}
			set
			{
				// Compares the raw incoming value before normalizing it, so an unrecognized value
				// that normalizes to the current state still sets Modified and raises Change.
				if (JNSBA.a(value, this.currentValue, null, true) != 0)
				{
					if (this.threeState)
					{
						// Any value that matches none of the three configured values falls back to
						// indeterminate here and to unchecked in two-state mode, e.g. a string "x"
						// becomes null or false with the defaults.
						if (this.IsIndeterminate(value) || this.IsChecked(value) || this.IsUnchecked(value))
						{
							this.currentValue = value;
						}
						else
						{
							this.currentValue = this.indeterminateValue;
						}
					}
					else if (this.IsUnchecked(value) || this.IsChecked(value))
					{
						this.currentValue = value;
					}
					else
					{
						this.currentValue = this.uncheckedValue;
					}
					this.modified = true;
					this.Invalidate();
					this.OnChange(EventArgs.Empty);
				}
			}
		}

		public bool Modified
		{
			get
			{
				return this.modified;
			}
			set
			{
				if (value != this.modified)
				{
					this.modified = value;
				}
			}
		}

		public event EventHandler Change;

		protected virtual void OnChange(EventArgs e)
		{
			if (this.Change != null)
			{
				this.Change(this, e);
			}
		}

		/// <summary>
		/// Used to set the value without firing Change or repainting; Modified is reset so only
		/// later edits count.
		/// </summary>
		public void LoadValue(object value)
		{
			if (this.threeState)
			{
				if (this.IsIndeterminate(value) || this.IsChecked(value) || this.IsUnchecked(value))
				{
					this.currentValue = value;
				}
				else
				{
					this.currentValue = this.indeterminateValue;
				}
			}
			else if (this.IsUnchecked(value) || this.IsChecked(value))
			{
				this.currentValue = value;
			}
			else
			{
				this.currentValue = this.uncheckedValue;
			}
			this.modified = false;
		}

		internal bool Active
		{
			get
			{
				return this.active;
			}
			set
			{
				if (value != this.active)
				{
					this.active = value;
					this.Invalidate();
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// The point check ignores presses on the control that fall outside ClientRectangle.
			if (e.Button == MouseButtons.Left && base.ClientRectangle.Contains(e.X, e.Y))
			{
				this.mouseCaptured = true;
				this.Pressed = true;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.mouseCaptured)
			{
				if (!base.ClientRectangle.Contains(e.X, e.Y))
				{
					this.Pressed = false;
				}
				else
				{
					this.Pressed = true;
				}
			}
			else if (e.Button == MouseButtons.None)
			{
				if (base.ClientRectangle.Contains(e.X, e.Y))
				{
					this.Hot = true;
				}
				else
				{
					this.Hot = false;
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// The toggle happens on a left release inside the client area, before base.OnMouseUp,
			// so MouseUp handlers already see the new value.
			if (e.Button == MouseButtons.Left && base.ClientRectangle.Contains(e.X, e.Y))
			{
				this.Toggle();
			}
			base.OnMouseUp(e);
			if (this.mouseCaptured)
			{
				this.mouseCaptured = false;
				this.Pressed = false;
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.Hot = false;
		}

		private bool Hot
		{
			get
			{
				return this.hot;
			}
			set
			{
				if (this.hot != value)
				{
					this.hot = value;
					this.Invalidate();
				}
			}
		}

		private bool Pressed
		{
			get
			{
				return this.pressed;
			}
			set
			{
				if (this.pressed != value)
				{
					this.pressed = value;
					this.Invalidate();
				}
			}
		}

		private void PaintCheckBox(Graphics graphics, object value)
		{
			TriState state;
			// The indeterminate test comes first, so if the indeterminate value equals the checked
			// value, the box is drawn as indeterminate.
			if (this.IsIndeterminate(value))
			{
				state = TriState.Empty;
			}
			else
			{
				if (this.IsChecked(value))
				{
					state = TriState.True;
				}
				else
				{
					state = TriState.False;
				}
			}
			JNSBH styleInfo = this.style.a().g();
			// Office2003 uses the gradient drawer with that style's colors; otherwise the ajv flag
			// decides between the themed and the flat drawer.
			if (styleInfo.aju == VisualStyle.Office2003)
			{
				CheckBoxEditControl.DrawOffice2003CheckBox(graphics, base.ClientRectangle, this.column, styleInfo.a(), state, this.centerCheckBox, this.hot, this.pressed);
			}
			else
			{
				if (styleInfo.ajv)
				{
					CheckBoxEditControl.DrawThemedCheckBox(graphics, base.ClientRectangle, this.column, state, this.hot, this.pressed, this.centerCheckBox);
				}
				else
				{
					CheckBoxEditControl.DrawFlatCheckBox(graphics, base.ClientRectangle, this.column, state, this.centerCheckBox);
				}
			}
		}

		/// <summary>
		/// Draws a V of 3-pixel vertical strokes, one per column of the inset box: y starts 2 below
		/// the top, moves down for the first two columns and up after that. For the Office 2003 box
		/// (13 px, inset 2 then 1, so 7 columns) the strokes start at top offsets 2,3,4,3,2,1,0.
		/// </summary>
		private static void DrawCheckMark(Graphics graphics, Rectangle bounds, Pen pen)
		{
			bounds.Inflate(-1, -1);
			int y = bounds.Top + 2;
			int x = bounds.Left;
			for (int i = 0; i < bounds.Width; i++)
			{
				graphics.DrawLine(pen, x, y, x, y + 2);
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

		public bool CenterCheckBox
		{
			get
			{
				return this.centerCheckBox;
			}
			set
			{
				if (value != this.centerCheckBox)
				{
					this.centerCheckBox = value;
					this.Invalidate();
				}
			}
		}

		public bool ThreeState
		{
			get
			{
				return this.threeState;
			}
			set
			{
				if (value != this.threeState)
				{
					this.threeState = value;
				}
			}
		}

		public object IndeterminateValue
		{
			get
			{
				return this.indeterminateValue;
			}
			set
			{
				// Object != compares references, so assigning an equal but separately boxed value
				// still runs the remap and repaint.
				if (value != this.indeterminateValue)
				{
					// A current value that matched the old indeterminate value is moved to the new
					// one so the displayed state is kept; no Change is raised and Modified is
					// untouched. CheckedValue and UncheckedValue follow the same rule.
					if (this.IsIndeterminate(this.currentValue))
					{
						this.currentValue = value;
					}
					this.indeterminateValue = value;
					this.Invalidate();
				}
			}
		}

		public object CheckedValue
		{
			get
			{
				return this.checkedValue;
			}
			set
			{
				if (value != this.checkedValue)
				{
					if (this.IsChecked(this.currentValue))
					{
						this.currentValue = value;
					}
					this.checkedValue = value;
					this.Invalidate();
				}
			}
		}

		public object UncheckedValue
		{
			get
			{
				return this.uncheckedValue;
			}
			set
			{
				if (value != this.uncheckedValue)
				{
					if (this.IsUnchecked(this.currentValue))
					{
						this.currentValue = value;
					}
					this.uncheckedValue = value;
					this.Invalidate();
				}
			}
		}

		internal static bool ValuesEqual(object first, object second)
		{
			return JNSBA.a(first, second, null, true) == 0;
		}

		/// <summary>
		/// Returns a size-by-size square inside bounds with a 1-pixel margin at the aligned edges.
		/// Example: bounds (0,0,100,20), MiddleCenter, size 13 gives Y = (20-13)/2 = 3 and X =
		/// (100-13)/2 = 43. Default matches no case, so it keeps bounds' X and Y; the drawers
		/// resolve Default before calling.
		/// </summary>
		internal static Rectangle GetCheckBoxBounds(Rectangle bounds, CheckBoxAlignment alignment, int size)
		{
			Rectangle result = bounds;
			switch (alignment)
			{
			case CheckBoxAlignment.TopLeft:
			case CheckBoxAlignment.TopCenter:
			case CheckBoxAlignment.TopRight:
				result.Y = bounds.Top + 1;
				break;
			case CheckBoxAlignment.MiddleLeft:
			case CheckBoxAlignment.MiddleCenter:
			case CheckBoxAlignment.MiddleRight:
				result.Y = bounds.Top + (bounds.Height - size) / 2;
				break;
			case CheckBoxAlignment.BottomLeft:
			case CheckBoxAlignment.BottomCenter:
			case CheckBoxAlignment.BottomRight:
				result.Y = bounds.Bottom - size - 1;
				break;
			}
			switch (alignment)
			{
			case CheckBoxAlignment.TopLeft:
			case CheckBoxAlignment.MiddleLeft:
			case CheckBoxAlignment.BottomLeft:
				result.X = bounds.X + 1;
				break;
			case CheckBoxAlignment.TopCenter:
			case CheckBoxAlignment.MiddleCenter:
			case CheckBoxAlignment.BottomCenter:
				result.X = bounds.X + (bounds.Width - size) / 2;
				break;
			case CheckBoxAlignment.TopRight:
			case CheckBoxAlignment.MiddleRight:
			case CheckBoxAlignment.BottomRight:
				result.X = bounds.Right - size - 1;
				break;
			}
			result.Height = size;
			result.Width = size;
			return result;
		}

		internal static bool DrawThemedCheckBox(Graphics graphics, Rectangle bounds, GridEXColumn column, TriState state, bool hot, bool pressed, bool center)
		{
			bool isChecked = false;
			bool isIndeterminate = false;
			if (state == TriState.True)
			{
				isChecked = true;
			}
			else
			{
				if (state == TriState.Empty)
				{
					isIndeterminate = true;
				}
			}
			CheckBoxAlignment checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
			if (column != null)
			{
				checkBoxAlignment = column.CheckBoxAlignment;
			}
			// Default resolves to MiddleCenter when centering is requested; otherwise column.d()
			// chooses between right and left, and the column is then dereferenced even when null
			// was passed.
			if (checkBoxAlignment == CheckBoxAlignment.Default)
			{
				if (center)
				{
					checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
				}
				else
				{
					if (column.d())
					{
						checkBoxAlignment = CheckBoxAlignment.MiddleRight;
					}
					else
					{
						checkBoxAlignment = CheckBoxAlignment.MiddleLeft;
					}
				}
			}
			// The themed box is 13 px; the flat one is 11 px.
			int checkBoxSize = 13;
			bounds = CheckBoxEditControl.GetCheckBoxBounds(bounds, checkBoxAlignment, checkBoxSize);
			return JNSCY.a(graphics, bounds, hot, pressed, isIndeterminate, isChecked);
		}

		internal static void DrawFlatCheckBox(Graphics graphics, Rectangle bounds, GridEXColumn column, TriState state, bool center)
		{
			Rectangle rectangle = default(Rectangle);
			CheckBoxAlignment checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
			if (column != null)
			{
				checkBoxAlignment = column.CheckBoxAlignment;
			}
			if (checkBoxAlignment == CheckBoxAlignment.Default)
			{
				if (center)
				{
					checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
				}
				else
				{
					if (column.d())
					{
						checkBoxAlignment = CheckBoxAlignment.MiddleRight;
					}
					else
					{
						checkBoxAlignment = CheckBoxAlignment.MiddleLeft;
					}
				}
			}
			rectangle = CheckBoxEditControl.GetCheckBoxBounds(bounds, checkBoxAlignment, 11);
			// Clipping to the cell bounds keeps a box larger than a small cell from painting
			// outside it; the previous clip is put back at the end.
			Region region = new Region(bounds);
			Region clip = graphics.Clip;
			graphics.Clip = region;
			rectangle = JNSBA.a(graphics, SystemPens.WindowFrame, rectangle);
			graphics.FillRectangle(SystemBrushes.Window, rectangle);
			if (state == TriState.True)
			{
				CheckBoxEditControl.DrawCheckMark(graphics, rectangle, SystemPens.WindowFrame);
			}
			else
			{
				if (state == TriState.Empty)
				{
					// The indeterminate state is a Control-colored fill 1 px inside the frame,
					// with no check mark.
					rectangle.Inflate(-1, -1);
					graphics.FillRectangle(SystemBrushes.Control, rectangle);
				}
			}
			graphics.Clip = clip;
			clip.Dispose();
			region.Dispose();
			region = null;
		}

		private bool IsIndeterminate(object value)
		{
			return CheckBoxEditControl.ValuesEqual(this.indeterminateValue, value);
		}

		private bool IsChecked(object value)
		{
			return CheckBoxEditControl.ValuesEqual(this.checkedValue, value);
		}

		private bool IsUnchecked(object value)
		{
			return CheckBoxEditControl.ValuesEqual(this.uncheckedValue, value);
		}

		internal void ProcessChar(char keyChar)
		{
			if (char.IsSeparator(keyChar))
			{
				this.Toggle();
			}
		}

		public ControlStyle Style
		{
			get
			{
				return this.style;
			}
			set
			{
				if (!object.ReferenceEquals(this.style, value))
				{
					this.style = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Three-state order is indeterminate, then unchecked, then checked, then back to
		/// indeterminate; two-state flips unchecked to checked and anything else to unchecked.
		/// Going through Value adds normalization, Modified, repaint and Change.
		/// </summary>
		internal void Toggle()
		{
			if (this.threeState)
			{
				if (this.IsIndeterminate(this.currentValue))
				{
					this.Value = this.uncheckedValue;
				}
				else
				{
					if (this.IsUnchecked(this.currentValue))
					{
						this.Value = this.checkedValue;
					}
					else
					{
						this.Value = this.indeterminateValue;
					}
				}
			}
			else
			{
				if (this.IsUnchecked(this.currentValue))
				{
					this.Value = this.checkedValue;
				}
				else
				{
					this.Value = this.uncheckedValue;
				}
			}
		}

		/// <summary>
		/// Follows the same cycle as Toggle but writes the field directly, so it skips the equality
		/// check and normalization yet still marks Modified and raises Change before repainting.
		/// </summary>
		internal void CycleValue()
		{
			if (this.threeState)
			{
				if (this.IsIndeterminate(this.currentValue))
				{
					this.currentValue = this.uncheckedValue;
				}
				else
				{
					if (this.IsUnchecked(this.currentValue))
					{
						this.currentValue = this.checkedValue;
					}
					else
					{
						this.currentValue = this.indeterminateValue;
					}
				}
			}
			else
			{
				if (this.IsUnchecked(this.currentValue))
				{
					this.currentValue = this.checkedValue;
				}
				else
				{
					this.currentValue = this.uncheckedValue;
				}
			}
			this.modified = true;
			this.OnChange(EventArgs.Empty);
			this.Invalidate();
		}

		internal static void DrawOffice2003CheckBox(Graphics graphics, Rectangle bounds, GridEXColumn column, JNSCX colors, TriState state, bool center, bool hot, bool pressed)
		{
			Rectangle rectangle = default(Rectangle);
			CheckBoxAlignment checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
			if (column != null)
			{
				checkBoxAlignment = column.CheckBoxAlignment;
			}
			if (checkBoxAlignment == CheckBoxAlignment.Default)
			{
				if (center)
				{
					checkBoxAlignment = CheckBoxAlignment.MiddleCenter;
				}
				else
				{
					if (column.d())
					{
						checkBoxAlignment = CheckBoxAlignment.MiddleRight;
					}
					else
					{
						checkBoxAlignment = CheckBoxAlignment.MiddleLeft;
					}
				}
			}
			rectangle = CheckBoxEditControl.GetCheckBoxBounds(bounds, checkBoxAlignment, 13);
			Region region = new Region(bounds);
			Region clip = graphics.Clip;
			graphics.Clip = region;
			LinearGradientBrush linearGradientBrush;
			if (pressed)
			{
				// Every brush covers the box grown by 1 px, so the gradient is set by that larger
				// area while only the box itself is filled.
				linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(rectangle, 1, 1), colors.a(GridColors.PressedElement), colors.a(GridColors.PressedElementGradient), LinearGradientMode.Vertical);
			}
			else
			{
				if (hot)
				{
					linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(rectangle, 1, 1), colors.a(GridColors.HotElement), colors.a(GridColors.HotElementGradient), LinearGradientMode.Vertical);
				}
				else
				{
					linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(rectangle, 1, 1), colors.a(GridColors.HeaderBorder), Color.White, LinearGradientMode.ForwardDiagonal);
					// At 30% of the diagonal the color is already 80% of the way from HeaderBorder
					// to white, so most of the box is light with a darker corner.
					Blend blend = new Blend(3);
					blend.Positions = new float[]
					{
						0f,
						0.3f,
						1f
					};
					blend.Factors = new float[]
					{
						0f,
						0.8f,
						1f
					};
					linearGradientBrush.Blend = blend;
				}
			}
			graphics.FillRectangle(linearGradientBrush, rectangle);
			linearGradientBrush.Dispose();
			Pen pen = new Pen(JNSBA.a(colors.a(GridColors.ControlBorder), Color.Black, 0.5f));
			JNSBA.a(graphics, pen, rectangle);
			pen.Dispose();
			Color color = SystemColors.Highlight;
			// Highlight colors brighter than 0.4 are replaced by a value derived with black so the
			// mark keeps contrast on the light fill.
			if ((double)color.GetBrightness() > 0.4)
			{
				color = JNSBA.a(color, Color.Black, 0.75f);
			}
			if (state == TriState.True)
			{
				rectangle.Inflate(-2, -2);
				pen = new Pen(color);
				CheckBoxEditControl.DrawCheckMark(graphics, rectangle, pen);
				pen.Dispose();
			}
			else
			{
				if (state == TriState.Empty)
				{
					color = JNSBA.a(color, Color.White, 0.5f);
					// Insetting the 13 px box by 3 leaves a 7 px square for the indeterminate
					// fill, with a color derived from the mark color and white.
					rectangle.Inflate(-3, -3);
					Brush brush = new SolidBrush(color);
					graphics.FillRectangle(brush, rectangle);
					brush.Dispose();
				}
			}
			graphics.Clip = clip;
			clip.Dispose();
			region.Dispose();
			region = null;
		}
	}
}
