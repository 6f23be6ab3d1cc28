using System;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The settings the check box cell editor (CheckBoxCellEditor) gives its check box, under the names it calls.
	/// </summary>
	internal partial class CellCheckBox
	{
		/// <summary>
		/// Whether the check box draws the mixed mark of a row whose children are partly checked.
		/// </summary>
		internal bool bip
		{
			get { return this.DrawIndeterminateMark; }
			set { this.DrawIndeterminateMark = value; }
		}

		internal void a(char editChar)
		{
			this.AddCharacter(editChar);
		}

		internal void a(ControlStyle style)
		{
			this.Style = style;
		}

		internal void a(bool useThemes)
		{
			this.UseThemes = useThemes;
		}

		internal object a()
		{
			return this.Value;
		}

		internal void a(object value)
		{
			this.Value = value;
		}

		internal void b(object value)
		{
			this.InitCheckedValue(value);
		}

		internal void d(bool centered)
		{
			this.Centered = centered;
		}

		internal void c(object indeterminateValue)
		{
			this.IndeterminatedValue = indeterminateValue;
		}

		internal void d(object checkedValue)
		{
			this.CheckedValue = checkedValue;
		}

		internal void e(object uncheckedValue)
		{
			this.UnCheckedValue = uncheckedValue;
		}

		internal void e(bool indeterminateWhenNull)
		{
			this.IndeterminateWhenNULL = indeterminateWhenNull;
		}

		internal void f()
		{
			this.PerformToggle();
		}

		internal void c(EventHandler handler)
		{
			this.Change += handler;
		}

		internal void d(EventHandler handler)
		{
			this.Change -= handler;
		}
	}
}
