using System;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The calls the grid makes on its cell editor container under the names it calls, and the drop-down
	/// hiding of the current editor passed on to the grid.
	/// </summary>
	internal partial class CellEditorContainer
	{
		private EditorDropDownHideEventHandler dropDownHide;

		private void OnEditorDropDownHide(object sender, EditorDropDownHideEventArgs e)
		{
			if (this.dropDownHide != null)
				this.dropDownHide(this, e);
		}

		internal void a(EditorDropDownHideEventHandler handler)
		{
			this.dropDownHide = (EditorDropDownHideEventHandler)Delegate.Combine(this.dropDownHide, handler);
		}

		internal void b(EditorDropDownHideEventHandler handler)
		{
			this.dropDownHide = (EditorDropDownHideEventHandler)Delegate.Remove(this.dropDownHide, handler);
		}

		internal void a(EventHandler valueChangedHandler)
		{
			this.AddValueChangedHandler(valueChangedHandler);
		}

		internal void b(EventHandler valueChangedHandler)
		{
			this.RemoveValueChangedHandler(valueChangedHandler);
		}

		internal void c(EventHandler focusChangeHandler)
		{
			this.AddFocusChangeHandler(focusChangeHandler);
		}

		internal void d(EventHandler focusChangeHandler)
		{
			this.RemoveFocusChangeHandler(focusChangeHandler);
		}

		/// <summary>
		/// Gets the value being edited.
		/// </summary>
		internal object GetEditValue()
		{
			return this.Value;
		}

		/// <summary>
		/// Gets whether the editor's value changed.
		/// </summary>
		internal bool GetValueChanged()
		{
			return this.editControl != null && this.editControl.ValueChanged;
		}

		/// <summary>
		/// Marks the editor's value as changed or not.
		/// </summary>
		internal void SetValue(bool changed)
		{
			if (this.editControl != null)
				this.editControl.ValueChanged = changed;
		}

		internal void b(bool changed)
		{
			this.SetValue(changed);
		}

		/// <summary>
		/// Takes the typed text as the value (a text not in the list that the grid accepted).
		/// </summary>
		internal void AcceptTypedText()
		{
			this.ReevaluateValue();
		}

		/// <summary>
		/// Ends the current editor.
		/// </summary>
		internal void A()
		{
			this.Destroy();
		}

		internal bool IsDroppedDown()
		{
			return this.DroppedDown;
		}

		/// <summary>
		/// Shows a row's check state in the check box editor of the row selector.
		/// </summary>
		internal void ShowRowCheckState(RowCheckState checkState)
		{
			this.Value = checkState;
		}

		internal void a(bool isChecked)
		{
			this.Value = isChecked;
		}
	}
}
