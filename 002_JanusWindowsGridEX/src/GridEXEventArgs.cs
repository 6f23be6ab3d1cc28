using System;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{

    /// <summary>
    /// Defines the data for the <see cref="GridEX.RowLoad"/> event.
    /// </summary>
    public class RowLoadEventArgs : EventArgs
    {
        private readonly GridEXRow _row;

		internal RowLoadEventArgs(GridEXRow row)
		{
			this._row = row;
		}

        /// <summary>
        /// Gets the row that was loaded.
        /// </summary>
        public GridEXRow Row
        {
            get { return this._row; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.MovingColumn"/> event.
    /// </summary>
    public class MovingColumnEventArgs : EventArgs
    {
        private bool f_Cancel;
        private readonly GridEXColumn f_Column;
        private int f_ProposedPosition;

        internal MovingColumnEventArgs(GridEXColumn column, int proposedPosition)
		{
			this.f_Column = column;
			this.f_ProposedPosition = proposedPosition;
			this.f_Cancel = false;
		}

        /// <summary>
        /// Gets or sets whether the operation should be cancelled. If set to true the column will not be moved.
        /// </summary>
        public bool Cancel
        {
            get { return this.f_Cancel; }
            set { this.f_Cancel = value; }
        }

        /// <summary>
        /// Gets the moving column.
        /// </summary>
        public GridEXColumn Column
        {
            get { return this.f_Column; }
        }

        /// <summary>
        /// Gets or sets the proposed position for the column.
        /// </summary>
        public int ProposedPosition
        {
            get { return this.f_ProposedPosition; }
            set { this.f_ProposedPosition = value; }
        }

    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.UpdatingCell"/> event.
    /// </summary>
    public class UpdatingCellEventArgs : EventArgs
    {
        private readonly GridEXColumn _Column;
        private bool _Cancel;
        private object _Value;
        private readonly object _InitialValue;

		internal UpdatingCellEventArgs(GridEXColumn column, object initialValue, object value)
		{
            this._Column = column;
			this._InitialValue = initialValue;
			this._Value = value;
		}

		/// <summary>
        /// Gets the column of the cell that is changed.
		/// </summary>
		public GridEXColumn Column
		{
            get { return this._Column; }
		}

		/// <summary>
        /// Gets or sets whether the changes should be discarded or not.
		/// </summary>
		public bool Cancel
		{
            get { return this._Cancel; }
            set { this._Cancel = value; }
		}

		/// <summary>
        /// Gets or sets the value of the cell. 
		/// </summary>
		public object Value
		{
            get { return this._Value; }
            set { this._Value = value; }
		}


		/// <summary>
        /// Gets the initial value of the cell.
		/// </summary>
		public object InitialValue
		{
            get { return this._InitialValue; }
		}

    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.InputMaskError"/> event.
    /// </summary>
    public class InputMaskErrorEventArgs
    {
        private InputMaskErrorAction f_Action;
        private readonly GridEXColumn f_Column;
        private string f_Text;

		internal InputMaskErrorEventArgs(GridEXColumn column, string text, InputMaskErrorAction action)
		{
			this.f_Action = action;
			this.f_Text = text;
			this.f_Column = column;
		}

        /// <summary>
        /// Gets the column that has the InputMask applied on. 
        /// </summary>
        public GridEXColumn Column
        {
            get { return this.f_Column; }
        }

        /// <summary>
        /// Gets/Sets the text for the cell that has the error.
        /// </summary>
        public string Text
        {
            get { return this.f_Text; }
            set { this.f_Text = value; }
        }

        /// <summary>
        /// Gets/Sets the action to take when the user enters a value that doesn't match the input mask.
        /// </summary>
        public InputMaskErrorAction Action
        {
            get { return this.f_Action; }
            set { this.f_Action = value; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.GroupsChanging"/> event.
    /// </summary>
    public class GroupsChangingEventArgs : EventArgs
    {
        private readonly GridEXGroup _Group;
        private readonly GroupChangeAction _Action;
        private int _ProposedPosition;
        private bool f_Cancel;
        private readonly GridEXTable _Table;

		internal GroupsChangingEventArgs(GridEXGroup group, GridEXTable table, GroupChangeAction action, int proposedPosition)
		{
			this._Group = group;
			this._Table = table;
			this._Action = action;
			this._ProposedPosition = proposedPosition;
		}

        /// <summary>
		/// Gets the modified group.
        /// </summary>
        public GridEXGroup Group
        {
            get { return this._Group; }
        }

        /// <summary>
		/// Gets the action that caused the event to be fired.
        /// </summary>
        public GroupChangeAction Action
        {
            get { return this._Action; }
        }

        /// <summary>
		/// Gets or set the proposed position when moving the column.
        /// </summary>
        public int ProposedPosition
        {
            get { return this._ProposedPosition; }
            set { this._ProposedPosition = value; }
        }

        /// <summary>
		/// Gets or sets whether the operation should be canceled.
        /// </summary>
        public bool Cancel
        {
            get { return this.f_Cancel; }
            set { this.f_Cancel = value; }
        }

        /// <summary>
		/// Gets the table whose groups were modified.
        /// </summary>
        public GridEXTable Table
        {
            get { return this._Table; }
        }

    }


    /// <summary>
    /// Defines the data for the <see cref="GridEX.GroupsChanged"/> event.
    /// </summary>
    public class GroupsChangedEventArgs : EventArgs
    {
        private readonly GridEXTable _Table;

		internal GroupsChangedEventArgs(GridEXTable table)
		{
			this._Table = table;
		}

        /// <summary>
		/// Gets the table whose groups were modified.
        /// </summary>
        public GridEXTable Table
        {
            get { return this._Table; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.GroupExpanding"/> and <see cref="GridEX.GroupCollapsing"/> event.
    /// </summary>
    public class GroupActionCancelEventArgs : EventArgs
    {
        private readonly GridEXGroup _Group;
        private bool _Cancel;

		internal GroupActionCancelEventArgs(GridEXGroup group, bool cancel)
		{
			this._Group = group;
			this._Cancel = cancel;
		}

        /// <summary>
        /// Gets the group that will be expanded/collapsed
        /// </summary>
        public GridEXGroup Group
        {
            get { return this._Group; }
        }

        /// <summary>
        /// Gets or sets whether the group should not be expanded/collapsed.
        /// </summary>
        public bool Cancel
        {
            get { return this._Cancel; }
            set { this._Cancel = value; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.GroupExpanded"/> and <see cref="GridEX.GroupCollapsed"/> event.
    /// </summary>
    public class GroupActionEventArgs : EventArgs
    {
        private readonly GridEXGroup _Group;

		internal GroupActionEventArgs(GridEXGroup group)
		{
			this._Group = group;
		}

        /// <summary>
		/// Gets the group that was expanded/collapsed.
        /// </summary>
        public GridEXGroup Group
        {
            get { return this._Group; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.SizingCards"/> event.
    /// </summary>
    public class SizingCardsEventArgs : EventArgs
    {
        private int _ProposedWidth;
        private bool _Cancel;

		internal SizingCardsEventArgs(int proposedWidth, bool cancel)
		{
			this._ProposedWidth = proposedWidth;
			this._Cancel = cancel;
		}

        /// <summary>
		/// Gets or sets the width for the card to be sized.
        /// </summary>
        public int ProposedWidth
        {
            get { return this._ProposedWidth; }
            set { this._ProposedWidth = value; }
        }

        /// <summary>
		/// Gets or sets whether the sizing operation should be canceled.
        /// </summary>
        public bool Cancel
        {
            get { return this._Cancel; }
            set { this._Cancel = value; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.SizingColumn"/> event.
    /// </summary>
    public class SizingColumnEventArgs : EventArgs
    {
        private readonly GridEXColumn _Column;
        private int _ProposedWidth;
        private bool _Cancel;

		internal SizingColumnEventArgs(GridEXColumn column, int proposedWidth, bool cancel)
		{
			this._Column = column;
			this._ProposedWidth = proposedWidth;
			this._Cancel = cancel;
		}

        /// <summary>
		/// Gets the column that is sized.
        /// </summary>
        public GridEXColumn Column
        {
            get { return this._Column; }
        }

        /// <summary>
		/// Gets or sets the width for the column to be sized.
        /// </summary>
        public int ProposedWidth
        {
            get { return this._ProposedWidth; }
            set { this._ProposedWidth = value; }
        }

        /// <summary>
		/// Gets or sets whether the sizing operation should be canceled.
        /// </summary>
        public bool Cancel
        {
            get { return this._Cancel; }
            set { this._Cancel = value; }
        }

    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.SizingColumnSet"/> event.
    /// </summary>
    public class SizingColumnSetEventArgs : EventArgs
    {
        private readonly GridEXColumnSet _ColumnSet;
        private int _ProposedWidth;
        private bool _Cancel;

		internal SizingColumnSetEventArgs(GridEXColumnSet columnSet, int proposedWidth, bool cancel)
		{
			this._ColumnSet = columnSet;
			this._ProposedWidth = proposedWidth;
			this._Cancel = cancel;
		}

        /// <summary>
		/// Gets the column set that is sized.
        /// </summary>
        public GridEXColumnSet ColumnSet
        {
            get { return this._ColumnSet; }
        }

        /// <summary>
		/// Gets or sets the width for the column set to be sized.
        /// </summary>
        public int ProposedWidth
        {
            get { return this._ProposedWidth; }
            set { this._ProposedWidth = value; }
        }

        /// <summary>
		/// Gets or sets whether the sizing operation should be canceled.
        /// </summary>
        public bool Cancel
        {
            get { return this._Cancel; }
            set { this._Cancel = value; }
        }
    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.NotInList"/> event.
    /// </summary>
    public class NotInListEventArgs : EventArgs
    {
        private readonly GridEXColumn _Column;
        private readonly string _Text;
        private bool _Cancel;

		internal NotInListEventArgs(GridEXColumn column, string text, bool cancel)
		{
			this._Column = column;
			this._Text = text;
			this._Cancel = cancel;
		}

		/// <summary>
        /// Gets the column the filtering, auto complete is applied on.
		/// </summary>
		public GridEXColumn Column
		{
            get { return this._Column; }
		}

		/// <summary>
        /// Gets the entered text.
		/// </summary>
		public string Text
		{
            get { return this._Text; }
		}

		/// <summary>
        /// Gets or sets whether the event should be canceled.
		/// </summary>
		public bool Cancel
		{
            get { return this._Cancel; }
            set { this._Cancel = value; }
		}

    }

    /// <summary>
    /// Defines the data for the <see cref="GridEX.InitCustomEdit"/> event.
    /// </summary>
    public class InitCustomEditEventArgs : EventArgs
    {
        private readonly char _EditChar;
        private readonly GridEXRow _Row;
        private readonly GridEXColumn _Column;
        private Control _EditControl;
        private readonly GridEXFormatStyle _FormatStyle;
        private readonly object _Value;

		internal InitCustomEditEventArgs(GridEXRow row, GridEXColumn column, GridEXFormatStyle style, object value, char editChar)
		{
			this._Row = row;
			this._Column = column;
			this._FormatStyle = style;
			this._Value = value;
			this._EditChar = editChar;
		}

		/// <summary>
        /// Gets the edit character. Default is zero.
		/// </summary>
		public char EditChar
		{
            get { return this._EditChar; }
		}

		/// <summary>
        /// Gets the row where to custom edit starts.
		/// </summary>
		public GridEXRow Row
		{
            get { return this._Row; }
		}

		/// <summary>
        /// Gets the column where to custom edit starts.
		/// </summary>
		public GridEXColumn Column
		{
            get { return this._Column; }
		}

		/// <summary>
		/// Gets or sets the custom edit control.
		/// </summary>
		public Control EditControl
		{
            get { return this._EditControl; }
            set { this._EditControl = value; }
		}

		/// <summary>
        /// Gets the style on which the value of the custom control must be initialized.
		/// </summary>
		public GridEXFormatStyle FormatStyle
		{
            get { return this._FormatStyle; }
		}

		/// <summary>
		/// Gets the value that the edit control must be initialized with.
		/// </summary>
		public object Value
		{
            get { return this._Value; }
		}

    }

	/// <summary>
    /// Defines the data for the <see cref="GridEX.NewRowLoad"/>, <see cref="GridEX.SelectionChanged"/> and <see cref="GridEX.CurrentCellChanged"/> events.
	/// </summary>
	public class RowActionEventArgs : EventArgs
	{
        private readonly GridEXRow _row;

		internal RowActionEventArgs(GridEXRow row)
		{
            this._row = row;
		}

		/// <summary>
		/// Gets the new loaded row.
		/// </summary>
		public GridEXRow Row
		{
            get { return this._row; }
		}
	}

	/// <summary>
    /// Defines the data for the <see cref="GridEX.RowsUpdating"/>, <see cref="GridEX.RowsUpdated"/>, <see cref="GridEX.RowsCanceling"/> and <see cref="GridEX.RowsCanceled"/> events.
	/// </summary>
	public class RowActionCancelEventArgs : EventArgs
	{
        private readonly GridEXRow _row;
        private bool f_Cancel = false;

		internal RowActionCancelEventArgs(GridEXRow row)
		{
            this._row = row;
		}

		/// <summary>
		/// Gets the new loaded row.
		/// </summary>
		public GridEXRow Row
		{
            get { return this._row; }
		}

		/// <summary>
		/// Gets or sets whether the operation should be cancelled.
		/// </summary>
		public bool Cancel
		{
            get { return this.f_Cancel; }
            set { this.f_Cancel = value; }
		}
	}

}
