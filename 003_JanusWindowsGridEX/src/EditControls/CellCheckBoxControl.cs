/*
 * Edits a grid cell value as a check box whose value is any object, classified by comparison
 * against three configurable values for checked, unchecked and indeterminate. Left clicks, double
 * clicks, separator keys (such as space) and the accessibility default action all go through
 * Dosomething, which steps the value through its states via the Value setter; that setter
 * normalizes the value, repaints and raises Change. Mouse handlers keep hover and press flags that
 * the painters read. OnPaint maps the value to a TriState and picks one of five static painters
 * from the style assigned through StyleApperance, which DrawCheck reads without a null check, so
 * it has to be set before the first paint. Each painter resolves alignment from the column, the
 * centered flag and right-to-left layout, then draws a square of 11 or 13 pixels.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Represents a check box edit control for displaying and managing editable boolean data type column values.
	/// </summary>
	internal class CellCheckBoxControl : Control
	{
		/// <summary>
		/// Source of CheckBoxAlignment and IsRightToLeft for every painter; the painters fall back
		/// to MiddleCenter when this is null.
		/// </summary>
		private GridEXColumn _column;

		#region EventHandle

		/// <summary>
		/// Raised only by OnReturnKey.
		/// </summary>
		internal event EventHandler ReturnKey;

		public event EventHandler Change;

		#endregion

		#region Local Variables

		/// <summary>
		/// Raw cell value; Value and SetValueSilently keep it equal to one of the three configured
		/// values.
		/// </summary>
		private object _value;

		#region Private Members

		/// <summary>
		/// True from a left press inside the client area until the button is released; while set,
		/// OnMouseMove updates _pressed instead of _hovering.
		/// </summary>
		private bool _mouseDown;
		private bool _hovering;
		/// <summary>
		/// Whether the pointer is currently inside the control during a press; it is cleared when
		/// the pointer leaves but the button is still held.
		/// </summary>
		private bool _pressed;
		private bool _useThemes = true;

		/// <summary>
		/// Recomputed only in OnResize and used only as the invalidation region for hover and press
		/// changes; painting itself uses ClientRectangle.
		/// </summary>
		private Rectangle _buttonRect;

		/// <summary>
		/// Defaults are boxed booleans, so without configuration the control edits bool values and
		/// treats anything else as unchecked.
		/// </summary>
		private object _trueValue = true;
		private object _falseValue = false;

		#endregion

		#endregion

		private bool _centered = true;

		private bool _allowIndeterminate = false;

		/// <summary>
		/// Null by default, which makes a null cell value read as indeterminate.
		/// </summary>
		private object _indeterminateValue;

		private ControlStyle _controlStyle;

		/// <summary>
		/// Passed to every painter; it decides whether the indeterminate state shows a check mark
		/// over its grey fill or only the fill.
		/// </summary>
		internal bool ShowIndeterminateCheck;
		private CheckBoxAccessibleObject _accessibilityInstance;

		/// <summary>
		/// Creates the control for the specified column.
		/// </summary>
		internal CellCheckBoxControl(GridEXColumn column)
		{
			// Selectable lets the control take focus so keyboard input reaches OnKeyPress; the
			// three paint styles make OnPaint draw everything into a double buffer with no
			// separate background erase.
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);

			this._column = column;
		}

		/// <summary>
		/// Raises the <see cref="E:Control.Paint"></see> event.
		/// </summary>
		/// <param name="pe"><see cref="T:PaintEventArgs"></see> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			DrawCheck(pe.Graphics, _value);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Click"></see> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.MouseClick"></see> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Forms.MouseEventArgs"></see> that contains the event data.</param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			// Only the left button toggles; right and middle clicks reach base handlers but change
			// nothing.
			if (e.Button == MouseButtons.Left)
			{
				Dosomething();
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.DoubleClick"></see> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnDoubleClick(EventArgs e)
		{
			// In WinForms the second click of a fast double click is reported as DoubleClick
			// rather than as another MouseClick, so toggling here keeps each physical click to one
			// state change.
			base.OnDoubleClick(e);

			Dosomething();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.KeyPress"></see> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.KeyPressEventArgs"></see> that contains the event data.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// char.IsSeparator is true for the space character, so the space bar toggles unless an
			// earlier handler set Handled.
			if (!e.Handled && char.IsSeparator(e.KeyChar))
			{
				Dosomething();
			}
		}

		protected virtual void OnReturnKey(EventArgs e)
		{
			if (ReturnKey != null)
				ReturnKey(this, e);
		}

		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Assigning a value equal by CompareValues to the current one does nothing: no
				// repaint and no Change.
				if (JNSCK.CompareValues(value, this._value, null, true) != 0)
				{
					// Unrecognized values are mapped to a configured one: to the indeterminate
					// value when three states are allowed, else to the false value. For example,
					// with AllowIndeterminate false and TrueValue "Y", assigning "maybe" stores
					// FalseValue.
					if (_allowIndeterminate)
					{
						if (IsIndeterminate(value) || IsChecked(value) || IsUnchecked(value))
							_value = value;
						else
							_value = this._indeterminateValue;
					}
					else
					{
						if (IsUnchecked(value) || IsChecked(value))
							_value = value;
						else
							_value = this._falseValue;
					}

					Invalidate();
					this.OnChange(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Parses a state name with case-sensitive ordinal comparison; null, empty and
		/// "indeterminate" pick the indeterminate value, "checked" picks the true value, and any
		/// other text, including "Checked", picks the false value. The result goes through the
		/// Value setter, so when AllowIndeterminate is false an indeterminate request ends up as
		/// the false value unless that value matches the true or false one.
		/// </summary>
		internal void SetCheckState(String args)
		{
			if (String.IsNullOrEmpty(args) || String.CompareOrdinal("indeterminate", args) == 0)
			{
				Value = this._indeterminateValue;
			}
			else if (String.CompareOrdinal("checked", args) == 0)
			{
				Value = this._trueValue;
			}
			else
			{
				Value = this._falseValue;
			}
		}

		#region Custom Check Box Events

		protected virtual void OnChange(EventArgs e)
		{
			// Accessibility clients are told of the state change before Change handlers run.
			AccessibilityNotifyClients(AccessibleEvents.StateChange, -1);

			if (Change != null)
				Change(this, e);
		}

		#endregion

		/// <summary>
		/// Applies the same normalization as the Value setter but skips the equality check, the
		/// repaint and the Change event, so the caller must call Invalidate itself if the new value
		/// should show.
		/// </summary>
		public void SetValueSilently(Object value)
		{
			if (_allowIndeterminate)
			{
				if (IsIndeterminate(value) || IsChecked(value) || IsUnchecked(value))
					_value = value;
				else
					_value = this._indeterminateValue;
			}
			else
			{
				if (IsUnchecked(value) || IsChecked(value))
					_value = value;
				else
					_value = this._falseValue;
			}
		}

		internal bool UseThemes
		{
			get { return _useThemes; }
			set
			{
				if (value != _useThemes)
				{
					_useThemes = value;
					Invalidate();
				}
			}
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);

			//  Calculate the button's location and size taking into
			//  account the borders and fixed padding area. 
			Rectangle cliRect = this.ClientRectangle;
			// An 11-pixel square, grown to 13 when themes are both enabled here and active in the
			// system. Example: a themed 40x20 client area when centered gives a rectangle at (13,
			// 3) of size 13x13.
			int len = 11;
			int buttonSize = 11;
			bool themed = _useThemes && JNSAC.IsThemeActive();

			len += themed ? 2 : 0;
			buttonSize += themed ? 2 : 0;

			// Not centered places the square 2 pixels from the left edge, still vertically
			// centered.
			if (_centered)
				this._buttonRect = new Rectangle(cliRect.Left + (cliRect.Width - len) / 2, cliRect.Top +
												 (cliRect.Height - buttonSize) / 2, len, buttonSize);
			else
				this._buttonRect = new Rectangle(cliRect.Left + 2, cliRect.Top
						+ (cliRect.Height - buttonSize) / 2, len, buttonSize);

			Invalidate();
		}

		///<summary>
		/// Mouse Down
		///</summary>
		///<param name="e"></param>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Presses are accepted anywhere in the client area, not only on the drawn square.
				if (ClientRectangle.Contains(e.X, e.Y))
				{
					this._mouseDown = true;
					this.when_Pressed(true);
				}
			}
		}

		///<summary>
		/// Mouse Move
		///</summary>
		///<param name="e"></param>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!this._mouseDown)
			{
				// Hover is only tracked with no button held, so dragging in with a button down
				// does not light the box.
				if (e.Button == MouseButtons.None)
				{
					if (ClientRectangle.Contains(e.X, e.Y))
						when_Hovering(true);
					else
						when_Hovering(false);
				}
			}
			else
			{
				if (this.ClientRectangle.Contains(e.X, e.Y))
				{
					this.when_Pressed(true);
				}
				else
				{
					this.when_Pressed(false);
				}
			}
		}

		///<summary>
		/// Mouse Up
		///</summary>
		///<param name="e"></param>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Clearing the press here does not toggle; the toggle comes from OnMouseClick, which
			// WinForms raises separately.
			if (this._mouseDown == true)
			{
				this._mouseDown = false;
				this.when_Pressed(false);
			}
		}

		///<summary>
		/// Mouse Leave
		///</summary>
		///<param name="e"></param>
		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave(e);
			this.when_Hovering(false);
		}

		#region Local Methods

		/// <summary>
		/// Redraws only when the flag actually changes, so repeated mouse moves inside the box do
		/// not cause repainting.
		/// </summary>
		private void when_Hovering(bool hovering)
		{
			if (this._hovering != hovering)
			{
				this._hovering = hovering;

				Invalidate(_buttonRect);
			}
		}

		private void when_Pressed(bool pressed)
		{
			if (this._pressed != pressed)
			{
				this._pressed = pressed;
				Invalidate(_buttonRect);
			}
		}

		private void DrawCheck(Graphics g, Object value)
		{
			TriState state;

			// Indeterminate is tested first, so if the indeterminate value equals the true or
			// false value the box paints as indeterminate; anything matching none of the three
			// paints as unchecked.
			if (IsIndeterminate(value))
				state = TriState.Empty;
			else if (IsChecked(value))
				state = TriState.True;
			else
				state = TriState.False;

			DrawingStyle paintInfo = _controlStyle.GetStyle(GridStyleArea.CheckBoxes);

			// Painter priority: a renderer from the style, then the VS2010 look, then an Office
			// color table, then the system theme, and finally the classic drawn box.
			if (paintInfo.GetOffice2007Renderer() != null)
			{
				DrawCheck(g, ClientRectangle, _column, paintInfo.GetOffice2007Renderer(), state,
						  _centered, _hovering, _pressed,
						  ShowIndeterminateCheck,
						  this.Enabled);
			}
			else if (paintInfo.VisualStyle == VisualStyle.VS2010)
			{
				DrawVS2010Check(g, ClientRectangle, _column, paintInfo.ColorTable, state,
						  _centered, _hovering, _pressed,
						  ShowIndeterminateCheck,
						  this.Enabled);
			}
			else if (paintInfo.IsOfficeStyle)
			{
				DrawCheck(g, ClientRectangle, _column, paintInfo.ColorTable, state,
						  _centered, _hovering, _pressed,
						  ShowIndeterminateCheck,
						  this.Enabled);
			}
			else if (paintInfo.IsThemed)
			{
				// This overload takes hover and pressed before centered, unlike the color-table
				// overloads, which take centered first.
				DrawCheck(g, ClientRectangle, _column, state,
						  _hovering, _pressed, _centered, ShowIndeterminateCheck,
						  this.Enabled);
			}
			else
			{
				DrawCheck(g, ClientRectangle, _column, state,
						  _centered, ShowIndeterminateCheck,
						  this.Enabled);
			}
		}

		/// <summary>
		/// Draws the check mark as one 3-pixel vertical stroke per column across the shrunk
		/// rectangle. For a shrunk width of 7 the strokes start at r.Top+2, +3, +4, +3, +2, +1 and
		/// +0, so the mark dips for two columns and then rises one pixel per column.
		/// </summary>
		private static void DrawCheckShadow(Graphics g, Rectangle r, Pen outline)
		{
			r.Inflate(-1, -1);

			int top = r.Top + 2;
			int left = r.Left;

			for (int i = 0; i < r.Width; i++)
			{
				g.DrawLine(outline, left, top, left, top + 2);
				if (i < 2)
					top++;
				else
					top--;

				left++;
			}
		}

		/// <summary>
		/// Changing this leaves the stored value untouched; the new rule only applies at the next
		/// assignment or toggle.
		/// </summary>
		public bool AllowIndeterminate
		{
			get
			{
				return _allowIndeterminate;
			}
			set
			{
				if (value != _allowIndeterminate)
				{
					_allowIndeterminate = value;
				}
			}
		}

		public bool Centered
		{
			// Redraws at once, but _buttonRect keeps its old position until the next resize.
			set
			{
				if (value != _centered)
				{
					_centered = value;
					Invalidate();
				}
			}
		}

		public object IndeterminateValue
		{
			set
			{
				// The != compares object references, so assigning a newly boxed value equal to the
				// old one still counts as a change.
				if (value != _indeterminateValue)
				{
					// If the cell currently shows indeterminate, it is moved to the new value so
					// the displayed state stays the same; the check has to run before
					// _indeterminateValue is replaced.
					if (IsIndeterminate(this._value))
						this._value = value;
					_indeterminateValue = value;
					Invalidate();
				}
			}
		}

		public object TrueValue
		{
			get
			{
				return _trueValue;
			}
			set
			{
				if (value != _trueValue)
				{
					// A cell that is currently checked is moved to the new true value before the
					// old one is discarded, so it stays checked.
					if (IsChecked(this._value))
						this._value = value;
					_trueValue = value;
					Invalidate();
				}
			}
		}

		public object FalseValue
		{
			set
			{
				if (value != _falseValue)
				{
					// A cell that is currently unchecked is moved to the new false value, so it
					// stays unchecked.
					if (IsUnchecked(this._value))
						this._value = value;
					_falseValue = value;
					Invalidate();
				}
			}
		}

		#endregion

		internal static bool IsEqual(Object a, Object b)
		{
			return (JNSCK.CompareValues(a, b, null, true) == 0);
		}

		/// <summary>
		/// Returns a len-by-len square inside parent, setting the vertical position in the first
		/// switch and the horizontal one in the second, with a 1-pixel margin at the edges.
		/// Example: parent (0, 0, 40, 20), MiddleRight, len 13 gives Y = (20-13)/2 = 3 and X =
		/// 40-13-1 = 26. Default matches no case, so it keeps the parent's own X and Y.
		/// </summary>
		internal static Rectangle Align(Rectangle parent, CheckBoxAlignment alignment, int len)
		{
			Rectangle r = parent;

			switch (alignment)
			{
				case CheckBoxAlignment.BottomCenter:
				case CheckBoxAlignment.BottomLeft:
				case CheckBoxAlignment.BottomRight:
					r.Y = parent.Bottom - len - 1;
					break;
				case CheckBoxAlignment.MiddleCenter:
				case CheckBoxAlignment.MiddleLeft:
				case CheckBoxAlignment.MiddleRight:
					r.Y = parent.Top + (parent.Height - len) / 2;
					break;
				case CheckBoxAlignment.TopCenter:
				case CheckBoxAlignment.TopLeft:
				case CheckBoxAlignment.TopRight:
					r.Y = parent.Top + 1;
					break;
			}

			switch (alignment)
			{
				case CheckBoxAlignment.BottomLeft:
				case CheckBoxAlignment.MiddleLeft:
				case CheckBoxAlignment.TopLeft:
					r.X = parent.X + 1;
					break;
				case CheckBoxAlignment.BottomCenter:
				case CheckBoxAlignment.MiddleCenter:
				case CheckBoxAlignment.TopCenter:
					r.X = parent.X + (parent.Width - len) / 2;
					break;
				case CheckBoxAlignment.BottomRight:
				case CheckBoxAlignment.MiddleRight:
				case CheckBoxAlignment.TopRight:
					r.X = parent.Right - len - 1;
					break;
			}

			r.Height = len;
			r.Width = len;

			return r;
		}

		/// <summary>
		/// Themed painter: sizes the square to 13 pixels and hands the drawing to
		/// JNSAC.DrawThemedCheckBox, returning its result.
		/// </summary>
		internal static bool DrawCheck(Graphics g, Rectangle r,
									   GridEXColumn column,
									   TriState state,
									   bool hover, bool pressed,
									   bool centered,
									   bool showIndeterminateCheck, bool enabled)
		{
			bool isChecked = false;
			bool isIndeterminate = false;

			if (state == TriState.True)
			{
				isChecked = true;
			}
			else if (state == TriState.Empty)
			{
				isIndeterminate = true;
			}


			CheckBoxAlignment alignment = CheckBoxAlignment.MiddleCenter;
			if (column != null)
				alignment = column.CheckBoxAlignment;

			// An explicit column alignment wins; only Default falls back to the centered flag.
			if (alignment == CheckBoxAlignment.Default)
			{
				if (centered)
				{
					alignment = CheckBoxAlignment.MiddleCenter;
				}
				else
				{
					alignment = CheckBoxAlignment.MiddleLeft;
				}
			}

			// Right-to-left columns swap left and right, so a MiddleLeft box is drawn at
			// MiddleRight.
			if (column != null && column.IsRightToLeft)
				alignment = Flip(alignment);
			const int len = 13;
			r = Align(r, alignment, len);

			return JNSAC.DrawThemedCheckBox(g, r, hover, pressed, isIndeterminate, isChecked, enabled);
		}

		/// <summary>
		/// Classic painter: an 11-pixel box with a WindowFrame border, or Silver when disabled, a
		/// Window-colored interior and the stroke check mark.
		/// </summary>
		internal static void DrawCheck(Graphics g, Rectangle r,
									   GridEXColumn column,
									   TriState state,
									   bool centered, bool showIndeterminateCheck,
									   bool enabled)
		{
			CheckBoxAlignment alignment = CheckBoxAlignment.MiddleCenter;
			if (column != null)
				alignment = column.CheckBoxAlignment;

			if (alignment == CheckBoxAlignment.Default)
			{
				if (centered)
				{
					alignment = CheckBoxAlignment.MiddleCenter;
				}
				else
				{
					alignment = CheckBoxAlignment.MiddleLeft;
				}
			}

			if (column != null && column.IsRightToLeft)
				alignment = Flip(alignment);

			r = Align(r, alignment, 11);


			Pen normalColor = new Pen(Color.FromKnownColor(KnownColor.WindowFrame));
			if (!enabled)
			{
				normalColor.Dispose();
				normalColor = new Pen(Color.Silver);
			}


			// Later fills use the rectangle that JNSCK.DrawBorder returns rather than the aligned
			// square.
			r = JNSCK.DrawBorder(g, normalColor, r);

			g.FillRectangle(SystemBrushes.Window, r);

			// Indeterminate fills the interior 1 pixel in with the Control color; with
			// ShowIndeterminateCheck it restores the rectangle and turns the state into True, so a
			// check mark is drawn over the grey.
			if (state == TriState.Empty)
			{
				r.Inflate(-1, -1);
				g.FillRectangle(SystemBrushes.Control, r);

				if (showIndeterminateCheck)
				{
					r.Inflate(1, 1);
					state = TriState.True;
				}
			}

			if (state == TriState.True)
				DrawCheckShadow(g, r, normalColor);

			normalColor.Dispose();
			normalColor = null;
		}

		private bool IsIndeterminate(Object value)
		{
			return IsEqual(this._indeterminateValue, value);
		}

		private bool IsChecked(Object value)
		{
			return IsEqual(this._trueValue, value);
		}

		private bool IsUnchecked(Object value)
		{
			return IsEqual(this._falseValue, value);
		}

		/// <summary>
		/// Lets the host forward a key character; unlike OnKeyPress there is no Handled flag to
		/// respect.
		/// </summary>
		internal  void ApplyKeyPress(Char e)
		{
			if (char.IsSeparator(e))
			{
				Dosomething();
			}
		}

		public ControlStyle StyleApperance
		{
			set
			{
				if (!ReferenceEquals(_controlStyle, value))
				{
					_controlStyle = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Handle clicks on custom check box control
		/// </summary>
		internal void Dosomething()
		{
			if (_allowIndeterminate)
			{
				if (IsIndeterminate(this._value))
				{
					this.Value = _falseValue;
				}
				else if (IsUnchecked(this._value))
				{
					this.Value = _trueValue;
				}
				else
				{
					this.Value = _indeterminateValue;
				}
			}
			else
			{
				if (IsUnchecked(this._value))
				{
					this.Value = _trueValue;
				}
				else
				{
					this.Value = _falseValue;
				}
			}
		}

		/// <summary>
		/// Classifies with the same priority as DrawCheck: indeterminate, then checked, else
		/// unchecked.
		/// </summary>
		internal CheckState CurrentCheckState
		{
			get
			{
				object value1 = this.Value;
				CheckState state;
				if (IsIndeterminate(value1))
				{
					state = CheckState.Indeterminate;
				}
				else if (IsChecked(value1))
				{
					state = CheckState.Checked;
				}
				else
				{
					state = CheckState.Unchecked;
				}

				return state;
			}
		}

		/// <summary>
		/// Handle clicks on custom check box control
		/// </summary>
		internal void Onclick()
		{
			// Ignored while disabled; the mouse and key handlers call Dosomething directly without
			// this check.
			if (!this.Enabled)
			{
				return;
			}
			Dosomething();
		}

		/// <summary>
		/// Centered alignments and Default are returned unchanged.
		/// </summary>
		private static CheckBoxAlignment Flip(CheckBoxAlignment box)
		{
			switch (box)
			{
				case CheckBoxAlignment.BottomLeft:
					return CheckBoxAlignment.BottomRight;
				case CheckBoxAlignment.BottomRight:
					return CheckBoxAlignment.BottomLeft;
				case CheckBoxAlignment.MiddleLeft:
					return CheckBoxAlignment.MiddleRight;
				case CheckBoxAlignment.MiddleRight:
					return CheckBoxAlignment.MiddleLeft;
				case CheckBoxAlignment.TopLeft:
					return CheckBoxAlignment.TopRight;
				case CheckBoxAlignment.TopRight:
					return CheckBoxAlignment.TopLeft;
				default:
					return box;
			}
		}

		/// <summary>
		/// Office painter: a 13-pixel square with a gradient fill chosen in priority order
		/// disabled, pressed, hover, normal, then a border and a mark in a darkened highlight
		/// color.
		/// </summary>
		internal static void DrawCheck(Graphics g, Rectangle r,
									   GridEXColumn column,
									   ThemeColors colors,
									   TriState state,
									   bool centered,
									   bool hover, bool pressed, bool showIndeterminateCheck, bool enabled)
		{
			CheckBoxAlignment alignment = CheckBoxAlignment.MiddleCenter;
			if (column != null)
				alignment = column.CheckBoxAlignment;

			if (alignment == CheckBoxAlignment.Default)
			{
				if (centered)
				{
					alignment = CheckBoxAlignment.MiddleCenter;
				}
				else
				{
					alignment = CheckBoxAlignment.MiddleLeft;
				}
			}

			if (column != null && column.IsRightToLeft)
				alignment = Flip(alignment);

			r = Align(r, alignment, 13);

			LinearGradientBrush backBrush;
			if (!enabled)
			{
				backBrush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
								colors.GetColor(GridColors.DisabledColor),
								Color.White,
								LinearGradientMode.Vertical);
			}
			else if (pressed)
			{
				backBrush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
								colors.GetColor(GridColors.PressedElement),
								colors.GetColor(GridColors.PressedElementGradient),
								LinearGradientMode.Vertical);
			}
			else if (hover)
			{
				backBrush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
								colors.GetColor(GridColors.HotElement),
								colors.GetColor(GridColors.HotElementGradient),
								LinearGradientMode.Vertical);
			}
			else
			{
				backBrush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
								colors.GetColor(GridColors.HeaderBorder),
								Color.White,
								LinearGradientMode.ForwardDiagonal);
				// The resting fill keeps the first color near the top-left corner and fades to
				// white toward the opposite corner.
				Blend backBlend = new Blend(3);
				backBlend.Positions = new float[] { 0.0f, 0.3f, 1.0f };
				backBlend.Factors = new float[] { 0.0f, 0.8f, 1.0f };
				backBrush.Blend = backBlend;
			}
			g.FillRectangle(backBrush, r);
			backBrush.Dispose();

			Pen borderPen = new Pen(JNSCK.Blend(colors.GetColor(GridColors.ControlBorder), Color.Black, 0.5f));
			JNSCK.DrawBorder(g, borderPen, r);
			borderPen.Dispose();

			Color checkColor = SystemColors.Highlight;
			if (!enabled)
				checkColor = SystemColors.GrayText;
			// Light check colors (brightness above 0.4) are blended toward black so the mark stays
			// visible on the light fill.
			if (checkColor.GetBrightness() > 0.4)
				checkColor = JNSCK.Blend(checkColor, Color.Black, 0.75f);

			// Checked: the mark is drawn 2 pixels inside the box and nothing else follows.
			if (state == TriState.True)
			{
				r.Inflate(-2, -2);
				borderPen = new Pen(checkColor);
				DrawCheckShadow(g, r, borderPen);
				borderPen.Dispose();
				return;
			}

			if (state == TriState.Empty)
			{
				// Indeterminate uses a lighter version of the check color; without the mark it
				// fills a smaller square, 7x7 inside a 13-pixel box after the 3-pixel inset.
				checkColor = JNSCK.Blend(checkColor, Color.White, 0.5f);
				if (showIndeterminateCheck)
				{
					r.Inflate(-2, -2);
					Brush fillBrush = new SolidBrush(checkColor);
					g.FillRectangle(fillBrush, r);
					fillBrush.Dispose();
					// The mark over the indeterminate fill uses the highlight color even when the
					// control is disabled.
					checkColor = SystemColors.Highlight;
					if (checkColor.GetBrightness() > 0.4)
						checkColor = JNSCK.Blend(checkColor, Color.Black, 0.75f);
					borderPen = new Pen(checkColor);
					DrawCheckShadow(g, r, borderPen);
					borderPen.Dispose();
					return;
				}
				r.Inflate(-3, -3);
				Brush squareBrush = new SolidBrush(checkColor);
				g.FillRectangle(squareBrush, r);
				squareBrush.Dispose();
			}
		}

		/// <summary>
		/// VS2010 painter: fills the 13-pixel square, paints a gradient interior 2 pixels in, draws
		/// a gradient inner outline and a solid outer border, then the check mark when checked.
		/// </summary>
		internal static void DrawVS2010Check(Graphics g, Rectangle r,
									   GridEXColumn column,
                                       ThemeColors colors,
									   TriState state,
									   bool centered,
									   bool hover, bool pressed, bool showIndeterminateCheck, bool enabled)
		{
			CheckBoxAlignment alignment = CheckBoxAlignment.MiddleCenter;
			if (column != null)
				alignment = column.CheckBoxAlignment;

			if (alignment == CheckBoxAlignment.Default)
			{
				if (centered)
				{
					alignment = CheckBoxAlignment.MiddleCenter;
				}
				else
				{
					alignment = CheckBoxAlignment.MiddleLeft;
				}
			}

			if (column != null && column.IsRightToLeft)
				alignment = Flip(alignment);

			r = Align(r, alignment, 13);


			CheckState checkState = CheckState.Unchecked;
			if (state == TriState.True)
			{
				checkState = CheckState.Checked;
			}
			else if (state == TriState.Empty)
			{
				// Without ShowIndeterminateCheck an indeterminate cell is painted exactly like an
				// unchecked one.
				if (showIndeterminateCheck)
					checkState = CheckState.Indeterminate;
			}

			Brush brush = null;
			Rectangle org = r;
			r = Rectangle.Inflate(r, -2, -2);

			Color borderColor;
			Color outlineColorDark;
			Color backColorDark;
			Color checkColor;
			bool filledIndeterminate = false;
			LinearGradientBrush checkbgColor = null;
			borderColor = colors.GetColor(GridColors.DisabledBorder);
			outlineColorDark = Color.FromArgb(242, 243, 243);
			backColorDark = Color.FromArgb(224, 226, 229);
			// Each branch picks the outer fill brush, interior gradient, outline gradient colors,
			// border color and mark color; disabled is tested before pressed, and hover is not
			// used by this painter.
			if (!enabled)
			{
				brush = new SolidBrush(Color.White);
				if (checkState == CheckState.Indeterminate)
				{
					filledIndeterminate = true;
					outlineColorDark = JNSCK.Blend(colors.GetColor(GridColors.ControlDark), outlineColorDark, 0.75f);
					backColorDark = JNSCK.Blend(colors.GetColor(GridColors.ControlDark), backColorDark, 0.75f);
					checkbgColor =
						new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
												JNSCK.Blend(
													colors.GetColor(GridColors.ControlDark),
													Color.White, 0.8f),
												JNSCK.Blend(
													colors.GetColor(GridColors.ControlDark),
													Color.White, 0.5f),
												LinearGradientMode.ForwardDiagonal);
				}
				else
				{
					checkbgColor =
						new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
								outlineColorDark,
								backColorDark,
								LinearGradientMode.ForwardDiagonal);
				}
				checkColor = colors.GetColor(GridColors.DisabledBorder);
			}
			else if (pressed)
			{
				Color outlineColor =
					Color.FromArgb(255, 208, 103);
				Color backColor =
					Color.White;
				Color outlineColorDark1 =
					Color.FromArgb(242, 137, 38);
				Color backColorDark1 =
					Color.FromArgb(250, 219, 186);

				brush = new SolidBrush(colors.GetColor(GridColors.Control));
				checkbgColor =
					new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
											outlineColor,
											backColor,
											LinearGradientMode.ForwardDiagonal);
				borderColor = colors.GetColor(GridColors.ControlDark);
				if (checkState == CheckState.Indeterminate)
				{
					outlineColorDark =
						JNSCK.Blend(colors.GetColor(GridColors.ControlDark),
									Color.Black, 0.5f);
					backColorDark = colors.GetColor(GridColors.ControlDark);
					checkbgColor =
						new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
												JNSCK.Blend(
													colors.GetColor(GridColors.ControlDark),
													Color.White, 0f),
												JNSCK.Blend(
													colors.GetColor(GridColors.ControlDark),
													Color.White, 0.4f),
												LinearGradientMode.ForwardDiagonal);
				}
				else
				{
					outlineColorDark = outlineColorDark1;
					backColorDark = backColorDark1;
					checkbgColor =
						new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
								outlineColor,
								backColor,
								LinearGradientMode.ForwardDiagonal);
				}
				checkColor = colors.GetColor(GridColors.ControlDark);
			}
			else
			{
				brush = new SolidBrush(Color.White);
				borderColor =
					colors.GetColor(GridColors.ControlBorder);
				if (checkState == CheckState.Indeterminate)
				{
					filledIndeterminate = true;
					outlineColorDark = colors.GetColor(GridColors.ControlDark);
					backColorDark = JNSCK.Blend(outlineColorDark, Color.Black, 0.5f);
					checkbgColor =
						new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
								JNSCK.Blend(colors.GetColor(GridColors.ControlDark),
											Color.White, 0.4f),
								JNSCK.Blend(colors.GetColor(GridColors.ControlDark),
											Color.White, 0f),
								LinearGradientMode.ForwardDiagonal);
				}
				else
				{
					checkbgColor =
						new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
								JNSCK.Blend(
									colors.GetColor(GridColors.Control),
									Color.FromArgb(224, 224, 224), 0.6f),
								Color.White,
								LinearGradientMode.ForwardDiagonal);
					outlineColorDark = JNSCK.Blend(
							colors.GetColor(GridColors.Control),
							Color.FromArgb(192, 192, 192), 0.6f);
					backColorDark = Color.White;
				}
				checkColor = colors.GetColor(GridColors.ControlDark);
			}

			// The interior gradient stays at its start color for the first 30 percent of the
			// diagonal and then moves to the end color.
			Blend bgBlend = new Blend(4);
			bgBlend.Positions = new float[] { 0.0f, 0.3f, 0.6f, 1.0f };
			bgBlend.Factors = new float[] { 0.0f, 0.0f, 0.9f, 1.0f };
			checkbgColor.Blend = bgBlend;
			g.FillRectangle(brush, org);
			g.FillRectangle(checkbgColor, r);
			checkbgColor.Dispose();
			brush.Dispose();

			// GDI+ DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps each
			// outline on the intended pixels.
			r.Width -= 1;
			r.Height -= 1;
			checkbgColor = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1),
								outlineColorDark,
								backColorDark,
								LinearGradientMode.ForwardDiagonal);
			bgBlend = new Blend(3);
			// A filled indeterminate box moves its outline toward the dark color earlier than the
			// other states.
			if (filledIndeterminate)
			{
				bgBlend.Positions = new float[] { 0.0f, 0.3f, 1.0f };
				bgBlend.Factors = new float[] { 0.0f, 0.7f, 1.0f };
			}
			else
			{
				bgBlend.Positions = new float[] { 0.0f, 0.7f, 1.0f };
				bgBlend.Factors = new float[] { 0.0f, 0.3f, 1.0f };
			}
			checkbgColor.Blend = bgBlend;
			Pen normalColor = new Pen(checkbgColor);
			g.DrawRectangle(normalColor, r);
			normalColor.Dispose();
			checkbgColor.Dispose();

			normalColor = new Pen(borderColor);
			r = org;
			r.Width -= 1;
			r.Height -= 1;
			g.DrawRectangle(normalColor, r);
			normalColor.Dispose();

			if (checkState == CheckState.Checked)
			{
				// Smoothing is turned on only for the mark and then set to None, not to whatever
				// mode the Graphics had before.
				g.SmoothingMode = SmoothingMode.AntiAlias;
				r = new Rectangle(org.X + 2, org.Y + 2, 9, 9);
				normalColor = new Pen(checkColor);
				DrawCheckShadow(g, r, normalColor);
				normalColor.Dispose();
				g.SmoothingMode = SmoothingMode.None;
			}
		}

		/// <summary>
		/// Renderer painter: resolves alignment and a 13-pixel square and lets the supplied
		/// renderer draw it, passing !enabled as its disabled flag.
		/// </summary>
		internal static void DrawCheck(Graphics g, Rectangle r,
									   GridEXColumn column,
									   Janus.Windows.Common.VisualStyleControlRenderer visualStyleRenderer,
									   TriState state,
									   bool centered,
									   bool hover, bool pressed, bool showIndeterminateCheck, bool enabled)
		{
			// This overwrites the argument, so with a renderer an indeterminate cell is always
			// drawn as Indeterminate.
			showIndeterminateCheck = true;
			CheckBoxAlignment alignment = CheckBoxAlignment.MiddleCenter;
			if (column != null)
				alignment = column.CheckBoxAlignment;

			if (alignment == CheckBoxAlignment.Default)
			{
				if (centered)
				{
					alignment = CheckBoxAlignment.MiddleCenter;
				}
				else
				{
					alignment = CheckBoxAlignment.MiddleLeft;
				}
			}

			if (column != null && column.IsRightToLeft)
				alignment = Flip(alignment);

			r = Align(r, alignment, 13);


			CheckState checkState = CheckState.Unchecked;
			if (state == TriState.True)
			{
				checkState = CheckState.Checked;
			}
			else if (state == TriState.Empty)
			{
				if (showIndeterminateCheck)
					checkState = CheckState.Indeterminate;
			}

			visualStyleRenderer.PaintCheckBox(g, r, checkState, hover,
											  pressed, !enabled);
		}

		#region AccessibilityObject

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			// The instance is created once and reused on later requests.
			if (this._accessibilityInstance == null)
			{
				this._accessibilityInstance = new CheckBoxAccessibleObject(this);
			}

			return _accessibilityInstance;
		}

		internal class CheckBoxAccessibleObject : ControlAccessibleObject
		{
			internal CheckBoxAccessibleObject(CellCheckBoxControl owner)
				: base(owner)
			{
			}

			private CellCheckBoxControl CheckBox
			{
				get
				{
					return (CellCheckBoxControl)Owner;
				}
			}

			public override AccessibleRole Role
			{
				get
				{
					return AccessibleRole.CheckButton;
				}
			}

			public override string Name
			{
				get
				{
					return "JCustomCheckBox";
				}
				set
				{
					// The accessible name is fixed, so any attempt to set it throws.
					throw new NotSupportedException();
				}
			}

			public override string DefaultAction
			{
				get
				{
					CellCheckBoxControl CheckBoxWithBackground = CheckBox;

					// Only the checked state offers "Uncheck"; unchecked and indeterminate both
					// offer "Check", although from indeterminate with three states the toggle
					// leads to unchecked.
					if (CheckBoxWithBackground.CurrentCheckState == CheckState.Checked)
					{
						return "Uncheck";
					}
					else
					{
						return "Check";
					}
				}
			}

			public override void DoDefaultAction()
			{
				// Toggles without the Enabled check that Onclick applies.
				CheckBox.Dosomething();
			}

			public override AccessibleStates State
			{
				get
				{
					// Adds Checked or Mixed to the base states; unchecked adds nothing.
					CheckState state = CheckBox.CurrentCheckState;
					if (state == CheckState.Checked)
					{
						return AccessibleStates.Checked | base.State;
					}
					else if (state == CheckState.Indeterminate)
					{
						return AccessibleStates.Mixed | base.State;
					}
					return base.State;
				}
			}
		}

		#endregion
	}
}
