/*
 * A custom-drawn check box whose state is an arbitrary object, compared through Janusp.Compare
 * against three configurable values: unchecked, checked and intermediary. Clicks, double clicks
 * and separator keys run ToggleOnValue, which writes through the Value setter; that setter
 * normalizes the value, sets isOn and raises ValueChanged. SetValue stores a value silently and
 * clears isOn, so Checked reads true only after a change made through Value or CycleValue.
 * Painting uses the themed check button when the XP style is on and a theme is applied, and falls
 * back to hand-drawn rectangles otherwise; the hover and pushed flags feed the themed drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal class Janust : System.Windows.Forms.Control
	{ 
		#region Private members

		/// <summary>
		/// Set by the Value setter and CycleValue, cleared by SetValue, and exposed through
		/// Checked.
		/// </summary>
		bool isOn;
		bool isMouseDown;
		bool threeState;
		bool drawCheckCue;
		bool useXPStyle;

		object value;
		object uncheckedValue;
		object checkedValue;
		object intermediaryValue;

		Rectangle checkRect;

		ControlStyle _style;
		
		private void Init()
		{
		}

		#endregion

		#region Private event handling

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Paint(e.Graphics, value);
		}

		protected override void OnClick(System.EventArgs e)
		{
			base.OnClick (e);
			ToggleOnValue();
		}

		protected override void OnDoubleClick(System.EventArgs e)
		{
			base.OnDoubleClick (e);
			ToggleOnValue();
		}

		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if(!e.Handled && Char.IsSeparator(e.KeyChar))
				ToggleOnValue();
		}
		#endregion

		#region Public events

		public event System.EventHandler ValueChanged;
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null) ValueChanged(this, e);
		}

		#endregion

		#region Public properties

		public object Value
		{
			get 
			{ 
				return value;
			}
			set 
			{
				// A value equal to the current one under Janusp.Compare is ignored, so no event
				// fires. A value matching none of the configured values is replaced: it becomes
				// the intermediary value in three-state mode and the unchecked value otherwise.
				// For example, with checked "Y" and unchecked "N", setting "X" in two-state mode
				// stores "N".
				if (Janusp.Compare(value, this.value, null, true) != 0)
				{
					if (threeState)
						// If the value is among the standard values, keep it.
						if (IsIntermediaryValue(value) || IsCheckedValue(value) || IsUncheckedValue(value))
							this.value = value;
						else
							this.value = intermediaryValue;
					else 
						// If the value is among the standard values, keep it.
						if (IsUncheckedValue(value) || IsCheckedValue(value))
							this.value = value;
						else
							this.value = uncheckedValue;

					isOn = true;

					Invalidate();

					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		public bool Checked
		{
			get { return isOn; }
			set
			{
				if (value != isOn)
					isOn = value;
			}
		}

		internal event System.EventHandler CheckedChanged;
		protected virtual void OnCheckedChanged(EventArgs e)
		{
			if (CheckedChanged != null) CheckedChanged(this, e);
		}

		public void SetValue(object value)
		{
			if (threeState)
				// If the value is among the standard values, keep it.
				if (IsIntermediaryValue(value) || IsCheckedValue(value) || IsUncheckedValue(value))
					this.value = value;
				else
					this.value = intermediaryValue;
			else 
				// If the value is among the standard values, keep it.
				if (IsUncheckedValue(value) || IsCheckedValue(value))
					this.value = value;
				else
					this.value = uncheckedValue;

			isOn = false;
		}

		internal bool UseXPStyle
		{
			get { return useXPStyle; }
			set
			{
				if (value != useXPStyle)
				{
					useXPStyle = value;
					Invalidate();
				}
			}
		}

		#endregion

		#region Mouse related methods

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Pushed drawing starts only for a left press inside the control. While the button is
			// held, moving in and out of the client area switches the pushed look on and off.
			if (e.Button == MouseButtons.Left && this.ClientRectangle.Contains(e.X, e.Y))
			{
				isMouseDown = true;
				this.PushedState = true;
			}
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (isMouseDown)
			{
				if (!this.ClientRectangle.Contains(e.X, e.Y))
					this.PushedState = false;
				else
					this.PushedState = true;
			}
			else
			{
				// Hover is tracked only while no mouse button is held.
				if (e.Button == MouseButtons.None)
					if (this.ClientRectangle.Contains(e.X, e.Y))
						MouseHovering = true;
					else
						MouseHovering = false;
			}
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (isMouseDown)
			{
				isMouseDown = false;
				this.PushedState = false;
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			
			this.MouseHovering = false;
		}

		#endregion
		
		#region Other methods and properties

		
		bool mouseHovering;
		bool MouseHovering 
		{ 
			get
			{
				return mouseHovering;
			}
			
			set
			{
				if (mouseHovering != value)
				{
					mouseHovering = value;
					// Only the check area is repainted when hover or pushed state changes.
					Invalidate(checkRect);
				}
			}
		}

		bool isPushed;
		bool PushedState 
		{ 
			get
			{
				return isPushed;
			}
			
			set
			{
				if (isPushed != value)
				{
					isPushed = value;
					Invalidate(checkRect);
				}
			}
		}
		
		private void Paint(Graphics g, object value) 
		{
			if (this.useXPStyle && Janusc.IsThemeApplied())
			{
				// The themed rectangle is the check area grown by 2 and shifted by 2, one pixel
				// further left when the cue is off. If DrawCheckButton returns false, the
				// hand-drawn version below is used instead.
				Rectangle r1 = checkRect;
				r1.Inflate(2, 2);
				r1.Offset(2, 2);
				if (!drawCheckCue) 
					r1.X--;


				if (Janusc.DrawCheckButton(g, r1, mouseHovering, PushedState, IsIntermediaryValue(value), IsCheckedValue(value)))
					return;
			}

			Rectangle r2 = checkRect;
			// Draw the background.
			r2 = Janusp.FastDrawRectangle(g, SystemPens.WindowFrame, r2);
			Brush backgroundBrush = SystemBrushes.Window;

			g.FillRectangle(backgroundBrush, r2);

			if (IsCheckedValue(value))
			{
				DrawCheckMark(g, r2);
			}
			else if (IsIntermediaryValue(value))
			{
				// The intermediary state is drawn as a control-colored block one pixel inside the
				// frame.
				r2.Inflate(-1, -1);
				// Compensate for the device context weirdness a little bit.
				r2.Width++;
				r2.Height++;
				g.FillRectangle(SystemBrushes.Control, r2);
			}
		}

		private void DrawCheckMark(Graphics g, Rectangle r) 
		{
			Pen blackPen = SystemPens.WindowText;
			r.Inflate(-1, -1);
			int y = r.Top + 2, x = r.Left;
			// Each column gets a three-pixel vertical stroke. The stroke moves down one pixel for
			// each of the first two columns and then rises one pixel per column, forming the check
			// shape.
			for (int i = 0; i < r.Width; i++) 
			{
				g.DrawLine(blackPen, x, y, x, y + 2);
				if (i < 2)
					y++;
				else
					y--;
				x++;
			}
		}

		public bool DrawCheckCue
		{
			get { return drawCheckCue;}
			set 
			{
				if (value != drawCheckCue)
				{
					drawCheckCue = value;
					Invalidate();
				}
			}
		}

		public bool ThreeState
		{
			get { return threeState; }
			set
			{
				if (value != threeState)
				{
					threeState = value;
				}
			}
		}

		#region Implementation of public properties

		public object IntermediaryValue
		{
			get { return intermediaryValue; }
			set
			{
				if (value != intermediaryValue)
				{
					// If the current value is in this role, it moves to the new value, so the
					// visible state stays the same; for example, a box holding the old checked
					// value stays checked after CheckedValue changes. CheckedValue and
					// UncheckedValue below follow the same rule.
					if (IsIntermediaryValue(this.value))
						this.value = value;
					
					this.intermediaryValue = value;

					Invalidate();
				}
			}
		}

		public object CheckedValue
		{
			get { return checkedValue; }
			set
			{
				if (value != checkedValue)
				{
					if (IsCheckedValue(this.value))
						this.value = value;
					
					this.checkedValue = value;

					Invalidate();
				}
			}
		}

		public object UncheckedValue
		{
			get { return uncheckedValue; }
			set
			{
				if (value != uncheckedValue)
				{
					if (IsUncheckedValue(this.value))
						this.value = value;
					
					this.uncheckedValue = value;

					Invalidate();
				}
			}
		}
		#endregion

		#region Helper methods
		internal static bool ValueEquals(object value, object other)
		{
			 // Every role test goes through this comparison, so role matching follows
			 // Janusp.Compare rather than reference equality.
			 return Janusp.Compare(value, other, null, true) == 0;
		}

		private bool IsIntermediaryValue(object value)
		{
			return ValueEquals(intermediaryValue, value);
		}

		private bool IsCheckedValue(object value)
		{
			return ValueEquals(checkedValue, value);
		}

		private bool IsUncheckedValue(object value)
		{
			return ValueEquals(uncheckedValue, value);
		}
		#endregion

		internal void CheckForValueChanged(char keyChar)
		{
			// Lets another control forward a key press; a separator character such as a space
			// toggles the box.
			if (Char.IsSeparator(keyChar))
				ToggleOnValue();
		}

		public ControlStyle Style 
		{
			get { return _style; }
			set
			{
				if (_style != value)
				{
					_style = value;

					Invalidate();
				}
			}
		}

		internal void ToggleOnValue()
		{
			// Three-state order is intermediary, then unchecked, then checked, then back to
			// intermediary, and any other value goes to intermediary. In two-state mode, unchecked
			// becomes checked and anything else becomes unchecked.
			if (threeState)
				if (IsIntermediaryValue(value))
					Value = uncheckedValue;
				else if (IsUncheckedValue(value))
					Value = checkedValue;
				else
					Value = intermediaryValue;
			else
				if (IsUncheckedValue(value))
					Value = checkedValue;
				else
					Value = uncheckedValue;
		}

		internal void CycleValue()
		{
			// Follows the same order as ToggleOnValue but writes the field directly, skipping the
			// setter's equality check, so ValueChanged is raised every time.
			if (threeState)
				if (IsIntermediaryValue(value))
					value = uncheckedValue;
				else if (IsUncheckedValue(value))
					value = checkedValue;
				else
					value = intermediaryValue;
			else
				if (IsUncheckedValue(value))
					value = checkedValue;
				else
					value = uncheckedValue;

			isOn = true;
			OnValueChanged(EventArgs.Empty);
			Invalidate();
		}
		#endregion
	}
}
