// Event data classes that the grid raises.
using System;
using Janus.Windows.GridEX.Internal;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Encapsulates the event data for events dealing with rows inside the <see cref="T:Janus.Windows.GridEX.GridEX"/> of a <c>GridEXRow</c>.
	/// </summary>
	public class RowLoadEventArgs : EventArgs
	{
		private GridEXRow row;

		internal RowLoadEventArgs(GridEXRow row)
		{
			this.row = row;
		}

		/// <summary>
		/// Gets the row that raised the event.
		/// </summary>
		public GridEXRow Row
		{
			get
			{
				return row;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for events dealing with columns inside the <see cref="T:Janus.Windows.GridEX.GridEX"/> of a <see cref="T:Janus.Windows.GridEX.GridEXColumn"/>.
	/// </summary>
	public class ColumnActionEventArgs : EventArgs
	{
		private GridEXColumn column;

		internal ColumnActionEventArgs(GridEXColumn column)
		{
			this.column = column;
		}

		/// <summary>
		/// Gets the column that raised the event.
		/// </summary>
		public GridEXColumn Column
		{
			get
			{
				return column;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for cancelable events dealing with columns inside the <see cref="T:Janus.Windows.GridEX.GridEX"/> of a <see cref="T:Janus.Windows.GridEX.GridEXColumn"/>.
	/// </summary>
	public class ColumnActionCancelEventArgs : EventArgs
	{
		private GridEXColumn column;
		private bool cancel;
        
		internal ColumnActionCancelEventArgs(GridEXColumn column, bool cancel)
		{
			this.column = column;
			this.cancel = cancel;
		}

		/// <summary>
		/// Gets the column column that raised the event.
		/// </summary>
		public GridEXColumn Column
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is canceled. 
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for the <see cref="M:Janus.Windows.GridEX.GridEX.BeginEdit">BeginEdit</see>,
	/// <see cref="M:Janus.Windows.GridEX.GridEX.EndEdit">EndEdit</see>, and
	/// <see cref="M:Janus.Windows.GridEX.GridEX.CancelEdit">CancelEdit</see> methods.
	/// </summary>
	public class EditingCellEventArgs : EventArgs
	{
		private bool cancel;
		private GridEXColumn column;
		private object value;

		internal EditingCellEventArgs(GridEXColumn column, object value)
		{
			this.column = column;
			this.value = value;
		}

		/// <summary>
		/// Gets the column that raised the event.
		/// </summary>
		public GridEXColumn Column
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the current cell.
		/// </summary>
		public object Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for the events:
	/// <list type="bullet">
	/// <item><description><see cref="P:Janus.Windows.GridEX.GridEX.MovingColumn"/>.</description> </item>
	/// </list>
	/// </summary>
	public class MovingColumnEventArgs : EventArgs
	{
		private bool cancel;
		private GridEXColumn column;
		private int proposedPosition;

		internal MovingColumnEventArgs(GridEXColumn column, int proposedPosition)
		{
			this.column = column;
			this.proposedPosition = proposedPosition;
			cancel = false;
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}

		/// <summary>
		/// Gets the column that raised the event.
		/// </summary>
		public GridEXColumn Column
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Gets or sets the proposed column position.
		/// </summary>
		public int ProposedPosition
		{
			get
			{
				return proposedPosition;
			}
			set
			{
				proposedPosition = value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for the events:
	/// <list type="bullet">
	/// <item><description><see cref="P:Janus.Windows.GridEX.GridEX.UpdatingCell"/></description> </item>
	/// </list>
	/// </summary>
	public class UpdatingCellEventArgs : EventArgs
	{
		private GridEXColumn column;
		private bool cancel;
		private object value;
		private readonly object initialValue;

		internal UpdatingCellEventArgs(GridEXColumn column, object initialValue, object value)
		{
			this.column = column;
			this.initialValue = initialValue;
			this.value = value;
		}

		/// <summary>
		/// Gets the column that raised the event.
		/// </summary>
		public GridEXColumn Column
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}

		/// <summary>
		/// Gets or sets the value in the current cell.
		/// </summary>
		public object Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// Gets the value of the cell prior to the value change being committed.
		/// </summary>
		public object InitialValue
		{
			get
			{
				return initialValue;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for events dealing errors and <see cref="T:Janus.Windows.GridEX.GridEXInputValidator"/>.
	/// </summary>
	public class ErrorEventArgs : EventArgs
	{
		private Exception exception;
		private string errorMessage;
		private bool displayErrorMessage = true;

		internal ErrorEventArgs(Exception exception)
		{
			this.exception = exception;
			this.errorMessage = exception.Message;
		}

		/// <summary>
		/// Gets the exception that raised the event.
		/// </summary>
		public Exception Exception
		{
			get
			{
				return exception;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the error message is displayed.
		/// </summary>
		public bool DisplayErrorMessage
		{
			get
			{
				return displayErrorMessage;
			}
			set
			{
				displayErrorMessage = value;
			}
		}

		/// <summary>
		/// Gets or sets the error message that is displayed.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
			set
			{
				errorMessage = value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for the event:
	/// <list type="bullet">
	/// <item><description><see cref="F:Janus.Windows.GridEX.GridEX.InputMaskError"/>.</description> </item>
	/// </list>
	/// </summary>
	public class InputMaskErrorEventArgs
	{
		private InputMaskErrorAction action;
		private GridEXColumn column;
		private string text;

		internal InputMaskErrorEventArgs(GridEXColumn column, string text, InputMaskErrorAction action)
		{
			this.action = action;
			this.text = text;
			this.column = column;
		}

		/// <summary>
		/// Gets the column that raised the event.
		/// </summary>
		public GridEXColumn Column
		{
			get { return column; }
		}

		/// <summary>
		/// Gets or set the input text value
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Gets the mask error action.
		/// </summary>
		public InputMaskErrorAction Action
		{
			get { return action; }
			set { action = value; }
		}
	}

	/// <summary>
	/// Encapsulates the event data for the event:
	/// <list type="bullet">
	/// <item><description><see cref="P:Janus.Windows.GridEX.GridEX.GroupsChanging"/>.</description> </item>
	/// </list>
	/// </summary>
	public class GroupsChangingEventArgs : EventArgs
	{
		private GridEXGroup group;
		private GroupChangeAction action;
		private int proposedPosition;
		private bool cancel;
		private GridEXTable table;

		internal GroupsChangingEventArgs(GridEXGroup group, GridEXTable table, GroupChangeAction action, int proposedPosition)
		{
			this.group = group;
			this.table = table;
			this.action = action;
			this.proposedPosition = proposedPosition;
		}

		/// <summary>
		/// Gets the GridEXGroup that raised the event.
		/// </summary>
		public GridEXGroup Group
		{
			get
			{
				return group;
			}
		}

		/// <summary>
		/// Gets the action to be applied on the group. 
		/// </summary>
		public GroupChangeAction Action
		{
			get
			{
				return action;
			}
		}

		/// <summary>
		/// Gets or sets the proposed group position, or the level index. 
		/// </summary>
		public int ProposedPosition
		{
			get
			{
				return proposedPosition;
			}
			set
			{
				proposedPosition = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}

		/// <summary>
		/// Gets the table associated with the event. 
		/// </summary>
		public GridEXTable Table
		{
			get
			{
				return table;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for events dealing with groups inside the <see cref="T:Janus.Windows.GridEX.GridEX"/> of a <c>GridEXGroup</c>.
	/// </summary>
	public class GroupActionCancelEventArgs : EventArgs
	{
		private GridEXGroup group;
		private bool cancel;

		internal GroupActionCancelEventArgs(GridEXGroup group, bool cancel)
		{
			this.group = group;
			this.cancel = cancel;
		}

		/// <summary>
		/// Gets the group that raised the event.
		/// </summary>
		public GridEXGroup Group
		{
			get
			{
				return this.group;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for events dealing with columns sets inside the <see cref="T:Janus.Windows.GridEX.GridEX"/> of a <see cref="T:Janus.Windows.GridEX.GridEXColumnSet"/>.
	/// </summary>
	public class ColumnSetActionCancelEventArgs : EventArgs
	{
		private GridEXColumnSet columnSet;
		private bool cancel;

		internal ColumnSetActionCancelEventArgs(GridEXColumnSet columnSet, bool cancel)
		{
			this.columnSet = columnSet;
			this.cancel = cancel;
		}

		/// <summary>
		/// Gets the column set that raised the event.
		/// </summary>
		public GridEXColumnSet ColumnSet
		{
			get
			{
				return this.columnSet;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is to be canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for the <see cref="M:Janus.Windows.GridEX.GridEX.BeginSizeCards">BeginSizeCards</see>,
	/// <see cref="M:Janus.Windows.GridEX.GridEX.EndSizeCards">EndSizeCards</see> and
	/// <see cref="M:Janus.Windows.GridEX.GridEX.CancelSizeCards">CancelSizeCards</see> methods.
	/// </summary>
	public class SizingCardsEventArgs : EventArgs
	{
		private int proposedWidth;
		private bool cancel;

		internal SizingCardsEventArgs(int proposedWidth, bool cancel)
		{
			this.proposedWidth = proposedWidth;
			this.cancel = cancel;
		}

		/// <summary>
		/// Gets or sets the propsoed width for the cards. 
		/// </summary>
		public int ProposedWidth
		{
			get
			{
				return this.proposedWidth;
			}
			set
			{
				this.proposedWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for events dealing with columns being sized inside the <see cref="T:Janus.Windows.GridEX.GridEX"/>.
	/// </summary>
	public class SizingColumnEventArgs : EventArgs
	{
		private GridEXColumn column;
		private int proposedWidth;
		private bool cancel;

		internal SizingColumnEventArgs(GridEXColumn column, int proposedWidth, bool cancel)
		{
			this.column = column;
			this.proposedWidth = proposedWidth;
			this.cancel = cancel;
		}

		/// <summary>
		/// Gets the column that is being sized.
		/// </summary>
		public GridEXColumn Column
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Gets or sets the propsoed width for the column. 
		/// </summary>
		public int ProposedWidth
		{
			get
			{
				return proposedWidth;
			}
			set
			{
				proposedWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for events dealing with column sets being sized inside the <see cref="T:Janus.Windows.GridEX.GridEX"/>.
	/// </summary>
	public class SizingColumnSetEventArgs : EventArgs
	{
		private GridEXColumnSet columnSet;
		private int proposedWidth;
		private bool cancel;

		internal SizingColumnSetEventArgs(GridEXColumnSet columnSet, int proposedWidth, bool cancel)
		{
			this.columnSet = columnSet;
			this.proposedWidth = proposedWidth;
			this.cancel = cancel;
		}

		/// <summary>
		/// Gets the column set that is being sized.
		/// </summary>
		public GridEXColumnSet ColumnSet
		{
			get
			{
				return columnSet;
			}
		}

		/// <summary>
		/// Gets or sets the propsoed width for the columset. 
		/// </summary>
		public int ProposedWidth
		{
			get
			{
				return proposedWidth;
			}
			set
			{
				proposedWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for the event:
	/// <list type="bullet">
	/// <item><description><see cref="T:Janus.Windows.GridEX.GridEX.DropDownHide"/>.</description> </item>
	/// </list>
	/// </summary>
	public class DropDownHideEventArgs : EventArgs
	{
		private GridEXColumn column;
		private bool valueSelected;

		internal DropDownHideEventArgs(GridEXColumn column, bool valueSelected)
		{
			this.column = column;
			this.valueSelected = valueSelected;
		}

		/// <summary>
		/// Gets the column that raised the event.
		/// </summary>
		public GridEXColumn Column
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Gets a value indicating if a value is selected from the drop down list. 
		/// </summary>
		[Description("Gets a value indicating if a value is selected from the drop down list.")]
		public bool ValueSelected
		{
			get { return valueSelected; }
		}
	}

	/// <summary>
	/// Encapsulates the event data for the event:
	/// <list type="bullet">
	/// <item><description><see cref="T:Janus.Windows.GridEX.GridEX.NotInList"/>.</description> </item>
	/// </list>
	/// </summary>
	public class NotInListEventArgs : EventArgs
	{
		private GridEXColumn column;
		private string text;
		private bool cancel;

		internal NotInListEventArgs(GridEXColumn column, string text, bool cancel)
		{
			this.column = column;
			this.text = text;
			this.cancel = cancel;
		}

		/// <summary>
		/// Gets the column that raised the event.
		/// </summary>
		public GridEXColumn Column
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Gets the text value that is not in the drop down list to which a <see cref="P:Janus.Windows.GridEX.GridEXColumn.EditType"/> property is supposed to be bound.
		/// </summary>
		[Description("Gets the text value that is not in the drop down list to which a EditType is supposed to be bound.")]
		public string Text
		{
			get
			{
				return text;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the value in <see cref="P:Janus.Windows.GridEX.GridEX.NotInList"/> is discarded.
		/// </summary>
		[Description("Gets or sets a value indicating if the value in NotInList is discarded.")]
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}

	/// <summary>
	/// Encapsulates the event data for the events:
	/// <list type="bullet">
	/// <item><description><see cref="T:Janus.Windows.GridEX.GridEX.InitCustomEdit"/>.</description> </item>
	/// </list>
	/// </summary>
	public class InitCustomEditEventArgs : EventArgs
	{
		private char editChar;
		private GridEXRow row;
		private GridEXColumn column;
		private Control editControl;
		private GridEXFormatStyle formatStyle;
		private object value;

		internal InitCustomEditEventArgs(GridEXRow row, GridEXColumn column, GridEXFormatStyle style, object value, char editChar)
		{
			this.row = row;
			this.column = column;
			this.formatStyle = style;
			this.value = value;
			this.editChar = editChar;
		}

		/// <summary>
		/// Gets the character that initiates editing.
		/// </summary>
		[Description("Gets the character that initiates editing.")]
		public char EditChar
		{
			get
			{
				return editChar;
			}
		}

		/// <summary>
		/// Gets the row to be edited.
		/// </summary>
		[Description("Gets the row to be edited.")]
		public GridEXRow Row
		{
			get
			{
				return row;
			}
		}

		/// <summary>
		/// Gets the column to be edited. 
		/// </summary>
		[Description("Gets the column to be edited.")]
		public GridEXColumn Column
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Gets or sets the custom control to be hosted in place of the grid cell editor.
		/// </summary>
		[Description("Gets or sets the custom control to be hosted in place of the grid cell editor.")]
		public Control EditControl
		{
			get
			{
				return editControl;
			}
			set
			{
				editControl = value;
			}
		}

		/// <summary>
		/// Gets the format style being used to format the cell being edited. 
		/// </summary>
		[Description("Gets the format style being used to format the cell being edited.")]
		public GridEXFormatStyle FormatStyle
		{
			get
			{
				return formatStyle;
			}
		}

		/// <summary>
		/// Gets the current cell value.
		/// </summary>
		[Description("Gets the current cell value.")]
		public object Value
		{
			get
			{
				return value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for the events:
	/// <list type="bullet">
	/// <item><description><see cref="T:Janus.Windows.GridEX.GridEX.InitCustomEdit"/>.</description> </item>
	/// </list>
	/// </summary>
	public class EndCustomEditEventArgs : EventArgs
	{
		private Control editControl;
		private GridEXRow row;
		private GridEXColumn column;
		private object value;
		private bool cancelUpdate;
		private bool dataChanged = false;

		internal EndCustomEditEventArgs(GridEXRow row, GridEXColumn column, Control editControl, object value)
		{
			this.row = row;
			this.column = column;
			this.value = value;
			this.editControl = editControl;
		}

		/// <summary>
		/// Gets the Edit control that was hosted.
		/// </summary>
		[Description("Gets the Edit control that was hosted.")]
		public Control EditControl
		{
			get
			{
				return editControl;
			}
		}

		/// <summary>
		/// Gets the row edited by the custom control.
		/// </summary>
		[Description("Gets the row edited by the custom control.")]
		public GridEXRow Row
		{
			get
			{
				return row;
			}
		}

		/// <summary>
		/// Gets the column edited by the custom control. 
		/// </summary>
		[Description("Gets the column edited by the custom control.")]
		public GridEXColumn Column
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Gets or sets the new cell value.
		/// </summary>
		[Description("Gets or sets the new cell value.")]
		public object Value
		{
			get
			{
				return value;
			}
			set
			{
				if (this.value != value)
				{
					this.value = value;
					this.dataChanged = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the data changed.
		/// </summary>
		public bool DataChanged
		{
			get
			{
				return dataChanged;
			}
			set
			{
				dataChanged = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if Value is used to update the current cell. 
		/// </summary>
		[Description("Gets or sets a value indicating if Value is used to update the current cell.")]
		public bool CancelUpdate
		{
			get
			{
				return cancelUpdate;
			}
			set
			{
				cancelUpdate = value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the event data for events dealing with rows inside the <see cref="T:Janus.Windows.GridEX.GridEX"/> of a <c>GridEXRow</c>.
	/// </summary>
	public class RowActionCancelEventArgs : EventArgs
	{
		private GridEXRow row;
		private bool cancel = false;

		internal RowActionCancelEventArgs(GridEXRow row)
		{
			this.row = row;
		}

		/// <summary>
		/// Gets the row that raised the event.
		/// </summary>
		public GridEXRow Row
		{
			get
			{
				return row;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the event is canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}

    /// <summary>
    /// Defines the data for the <see cref="GridEX.RowDrag"/> event.
    /// </summary>
    public class RowDragEventArgs : EventArgs
    {
        private readonly MouseButtons _button;

        internal RowDragEventArgs(MouseButtons button)
		{
			this._button = button;
		}

        /// <summary>
        /// Gets which mouse button was pressed.
        /// </summary>
        public MouseButtons Button
        {
            get { return this._button; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.ParseEditValue"/> event.
    /// </summary>
    public class ParseEditValueEventArgs : EventArgs
    {
        private readonly GridEXRow _Row;
        private readonly GridEXColumn _Column;
        private Exception f_ParseException;
        private object f_Value;
        private object f_ProposedValue;

		internal ParseEditValueEventArgs(GridEXRow row, GridEXColumn column, object proposedValue, object value)
		{
			this._Row = row;
			this._Column = column;
			this.f_ProposedValue = proposedValue;
			this.f_Value = value;
		}

		/// <summary>
		/// Gets the row that is updated/added.
		/// </summary>
		public GridEXRow Row
		{
            get { return this._Row; }
		}

		/// <summary>
		/// Gets the column in which context the parsing happens.
		/// </summary>
		public GridEXColumn Column
		{
            get { return this._Column; }
		}

		/// <summary>
		/// Gets or sets the exception that was obtained when parsing.
		/// </summary>
		public Exception ParseException
		{
            get { return this.f_ParseException; }
            set { this.f_ParseException = value; }
		}

		/// <summary>
		/// Gets the value obtained after the parsing was done on the <see cref="ConvertedValue"/>.
		/// </summary>
		public object Value
		{
            get { return this.f_Value; }
		}

		/// <summary>
        /// Gets or sets the proposed value in string format that must be used to parse back the edit value.
		/// </summary>
		public object ConvertedValue
		{
            get { return this.f_ProposedValue; }
            set { this.f_ProposedValue = value; }
		}
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.RowCheckStateChanged"/> event.
    /// </summary>
    public class RowCheckStateChangeEventArgs : EventArgs
    {
        private readonly GridEXRow row;
        private readonly CheckStateChangeType changeType;
        private readonly RowCheckState oldCheckState;
        private readonly RowCheckState newCheckState;

        internal RowCheckStateChangeEventArgs(GridEXRow row, CheckStateChangeType changeType, RowCheckState oldCheckState, RowCheckState newCheckState)
        {
            this.row = row;
            this.changeType = changeType;
            this.oldCheckState = oldCheckState;
            this.newCheckState = newCheckState;
        }

        /// <summary>
        /// Gets the row whose check state changed; null when the column header check box changed all the rows.
        /// </summary>
        public GridEXRow Row
        {
            get { return this.row; }
        }

        public CheckStateChangeType ChangeType
        {
            get { return this.changeType; }
        }

        public RowCheckState OldCheckState
        {
            get { return this.oldCheckState; }
        }

        public RowCheckState NewCheckState
        {
            get { return this.newCheckState; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.RowCheckStateChanging"/> event; setting Cancel keeps the row's check state.
    /// </summary>
    public class RowCheckStateChangingEventArgs : CancelEventArgs
    {
        private readonly GridEXRow row;
        private readonly CheckStateChangeType changeType;
        private readonly RowCheckState currentCheckState;
        private readonly RowCheckState newCheckState;

        internal RowCheckStateChangingEventArgs(GridEXRow row, CheckStateChangeType changeType, RowCheckState currentCheckState, RowCheckState newCheckState)
        {
            this.row = row;
            this.changeType = changeType;
            this.currentCheckState = currentCheckState;
            this.newCheckState = newCheckState;
        }

        public GridEXRow Row
        {
            get { return this.row; }
        }

        public CheckStateChangeType ChangeType
        {
            get { return this.changeType; }
        }

        public RowCheckState CurrentCheckState
        {
            get { return this.currentCheckState; }
        }

        public RowCheckState NewCheckState
        {
            get { return this.newCheckState; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.CurrentCellChanging"/> event; setting Cancel keeps the current cell.
    /// </summary>
    public class CurrentCellChangingEventArgs : CancelEventArgs
    {
        private readonly GridEXRow row;
        private readonly GridEXColumn column;

        internal CurrentCellChangingEventArgs(GridEXRow row, GridEXColumn column, bool cancel) : base(cancel)
        {
            this.row = row;
            this.column = column;
        }

        /// <summary>
        /// Gets the row of the cell that becomes current.
        /// </summary>
        public GridEXRow Row
        {
            get { return this.row; }
        }

        /// <summary>
        /// Gets the column of the cell that becomes current.
        /// </summary>
        public GridEXColumn Column
        {
            get { return this.column; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.FetchCellToolTipText"/> event: a handler sets the text of a cell's tooltip.
    /// </summary>
    public class FetchCellToolTipTextEventArgs : EventArgs
    {
        private readonly GridEXRow row;
        private readonly GridEXColumn column;
        private string toolTipText = "";

        internal FetchCellToolTipTextEventArgs(GridEXRow row, GridEXColumn column)
        {
            this.row = row;
            this.column = column;
        }

        public GridEXRow Row
        {
            get { return this.row; }
        }

        public GridEXColumn Column
        {
            get { return this.column; }
        }

        public string ToolTipText
        {
            get { return this.toolTipText; }
            set { this.toolTipText = value; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.GetChildList"/> event: a handler gives the child rows of a row in a child table.
    /// </summary>
    public class GetChildListEventArgs : EventArgs
    {
        private readonly GridEXRow parentRow;
        private readonly GridEXTable table;

        internal GetChildListEventArgs(GridEXRow parentRow, GridEXTable table)
        {
            this.parentRow = parentRow;
            this.table = table;
        }

        public GridEXRow ParentRow
        {
            get { return this.parentRow; }
        }

        public GridEXTable Table
        {
            get { return this.table; }
        }

        /// <summary>
        /// Gets or sets the list of child rows: an IList or a DataTable.
        /// </summary>
        public object ChildList { get; set; }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.CreateMultipleValueItem"/> event: a handler may replace the item a
    /// multiple-value column adds.
    /// </summary>
    public class CreateMultipleValueItemEventArgs : EventArgs
    {
        private readonly GridEXColumn column;

        internal CreateMultipleValueItemEventArgs(GridEXColumn column, object item)
        {
            this.column = column;
            this.Item = item;
        }

        public GridEXColumn Column
        {
            get { return this.column; }
        }

        public object Item { get; set; }
    }

	/// <summary>
	/// Encapsulates the event data for the DrawGridArea event: an area or item of the grid that the program draws.
	/// </summary>
	public class DrawGridAreaEventArgs : EventArgs
	{
		private GridEX gridEX;
		private LayoutItem item;
		private Graphics graphics;
		private Rectangle bounds;
		private Font font;
		private GridEXFormatStyle style;
		private StringFormat stringFormat;
		private GridEXOwnerDrawnArea area;
		private bool handled;

		// The painter of the item, whether the grid is active and whether the item is highlighted: the default
		// painting of the item uses them.
		internal Painter a;
		internal bool b;
		internal bool bvx;

		internal DrawGridAreaEventArgs(Graphics graphics, Rectangle bounds, Font font, GridEXFormatStyle style, StringFormat stringFormat, LayoutItem item, GridEX gridEX)
		{
			this.graphics = graphics;
			this.bounds = bounds;
			this.font = font;
			this.style = style;
			this.stringFormat = stringFormat;
			this.item = item;
			this.gridEX = gridEX;
		}

		internal DrawGridAreaEventArgs(Graphics graphics, Rectangle bounds, GridEXFormatStyle style, GridEX gridEX, GridEXOwnerDrawnArea area)
		{
			this.graphics = graphics;
			this.bounds = bounds;
			this.style = style;
			this.gridEX = gridEX;
			this.area = area;
		}

		public GridEXTable Table
		{
			get { return item == null ? null : item.Table; }
		}

		public GridEXColumn Column
		{
			get { return item == null ? null : item.Column; }
		}

		public GridEXRow Row
		{
			get
			{
				if (item == null || item.LayoutRow == null)
					return null;
				return ((LayoutRowInfo)item.LayoutRow).GridEXRow;
			}
		}

		public Graphics Graphics
		{
			get { return graphics; }
		}

		public Rectangle Bounds
		{
			get { return bounds; }
		}

		public Font Font
		{
			get { return font; }
		}

		public StringFormat StringFormat
		{
			get { return stringFormat; }
		}

		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}

		/// <summary>
		/// Paints the background of the current area as the grid does.
		/// </summary>
		public void PaintBackground()
		{
			if (item == null)
			{
				if (area == GridEXOwnerDrawnArea.Background)
					gridEX.PaintGridExBackground(graphics, bounds, bounds, true, true);
				return;
			}
			if (a != null)
				a.PaintBackground(graphics, item, style, bounds, bvx, b);
		}
	}
}
