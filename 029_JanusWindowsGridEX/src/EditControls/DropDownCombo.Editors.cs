namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The members the multi-column cell editor (DropDownCellEditor) calls on its combo, under the names it calls.
	/// </summary>
	internal partial class DropDownCombo
	{
		private int scrollPosition;

		/// <summary>
		/// Gets or sets how many rows the list scrolls past the current value's row when it opens.
		/// </summary>
		internal int ScrollPosition
		{
			get { return this.scrollPosition; }
			set { this.scrollPosition = value; }
		}

		/// <summary>
		/// Gets whether the combo shows the image of its value's row.
		/// </summary>
		private bool HasImageColumn
		{
			get { return this.ShowImage; }
		}

		internal GridEXDropDown a()
		{
			return this.GridDropDown;
		}

		internal void a(GridEXDropDown dropDown)
		{
			this.GridDropDown = dropDown;
		}

		internal void a(bool autoComplete)
		{
			this.Autocomplete = autoComplete;
		}

		internal object e()
		{
			return this.Value;
		}

		internal void a(object value)
		{
			this.Value = value;
		}

		internal void b(object value)
		{
			this.SetValue(value);
		}

		internal bool g()
		{
			return this.HasSelectedValue;
		}

		internal void d()
		{
			this.UpdateValue();
		}
	}
}
