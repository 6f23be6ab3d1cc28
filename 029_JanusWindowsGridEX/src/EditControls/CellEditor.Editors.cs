using System;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The members the cell editor container (CellEditorContainer) and the editors call on a cell editor: its grid, its input
	/// mask, text highlighting and the text, value and focus notifications of its edit control.
	/// </summary>
	internal abstract partial class CellEditor
	{
		private GridEX grid;
		private bool highlightText;
		private EditControlTextChangedEventHandler textChanged;
		private EventHandler focusChange;
		private bool editControlHooked;

		/// <summary>
		/// Gets the grid being edited: the one the edit started on, else the one that holds the container.
		/// </summary>
		internal GridEX GridEX
		{
			get
			{
				if (this.grid != null)
					return this.grid;
				Control parent = this.editContainer;
				while (parent != null && !(parent is GridEX))
					parent = parent.Parent;
				return parent as GridEX;
			}
		}

		/// <summary>
		/// Gets the input mask of the edited column.
		/// </summary>
		protected string GetInputMask()
		{
			return this.column != null ? this.column.InputMask : "";
		}

		/// <summary>
		/// Gets or sets whether the editor's text is selected as a whole.
		/// </summary>
		internal bool HighlightText
		{
			get { return this.highlightText; }
			set
			{
				this.highlightText = value;
				if (value && this.EditTextBox != null)
					this.EditTextBox.SelectAll();
			}
		}

		internal void AddTextChangedHandler(EditControlTextChangedEventHandler handler)
		{
			this.HookEditControl();
			this.textChanged = (EditControlTextChangedEventHandler)Delegate.Combine(this.textChanged, handler);
		}

		internal void RemoveTextChangedHandler(EditControlTextChangedEventHandler handler)
		{
			this.textChanged = (EditControlTextChangedEventHandler)Delegate.Remove(this.textChanged, handler);
		}

		/// <summary>
		/// A value change is the editor's Apply notification.
		/// </summary>
		internal void AddValueChangedHandler(EventHandler handler)
		{
			this.Apply += handler;
		}

		internal void RemoveValueChangedHandler(EventHandler handler)
		{
			this.Apply -= handler;
		}

		internal void AddFocusChangeHandler(EventHandler handler)
		{
			this.HookEditControl();
			this.focusChange = (EventHandler)Delegate.Combine(this.focusChange, handler);
		}

		internal void RemoveFocusChangeHandler(EventHandler handler)
		{
			this.focusChange = (EventHandler)Delegate.Remove(this.focusChange, handler);
		}

		private void HookEditControl()
		{
			Control control = this.EditControl;
			if (this.editControlHooked || control == null)
				return;
			this.editControlHooked = true;
			control.TextChanged += new EventHandler(this.EditControl_TextChanged);
			control.GotFocus += new EventHandler(this.EditControl_FocusChanged);
			control.LostFocus += new EventHandler(this.EditControl_FocusChanged);
		}

		private void EditControl_TextChanged(object sender, EventArgs e)
		{
			if (this.textChanged != null)
				this.textChanged(this, new EditorDropDownHideEventArgs(false));
		}

		private void EditControl_FocusChanged(object sender, EventArgs e)
		{
			if (this.focusChange != null)
				this.focusChange(this, e);
		}
	}
}
