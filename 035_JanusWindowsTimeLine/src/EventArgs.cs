namespace Janus.Windows.TimeLine
{
	using System;

	#region GetNewObjectEventArgs

	/// <summary>
	/// Represents the method that handles the TimeLine.GetNewObject event of the
	/// <see cref="TimeLine"/> class. 
	/// </summary>
	public class GetNewObjectEventArgs : EventArgs
	{
		private object newObject;
		internal GetNewObjectEventArgs()
		{
		}
		
		/// <summary>
		/// Gets or sets a new value for the object that has been created by the TimeLine, upon the
		/// creation of a new item.
		/// </summary>
		public object NewObject
		{
			get { return this.newObject; }
			set { this.newObject = value; }
		}
	}
	#endregion

	#region DraggingItemEventArgs

	/// <summary>
	/// Represents the method that handles the TimeLine.DraggingItem event of the
	/// <see cref="TimeLine"/> class. 
	/// </summary>
	public class DraggingItemEventArgs : System.EventArgs
	{
		private ItemDragType dragType;
		private DateTime newStart, newEnd;
		private TimeLineItem item;
		private TimeLineGroupRow newGroupRow;
		private bool cancel;

		internal DraggingItemEventArgs(TimeLineItem item, ItemDragType dragType, DateTime start, DateTime end, TimeLineGroupRow row)
		{
			this.item = item;
			this.dragType = dragType;
			this.newStart = start;
			this.newEnd = end;
			this.newGroupRow = row;
		}
		
		/// <summary>
		/// Gets the ItemDragType at the moment a TimeLine.DraggingItem event is fired.
		/// </summary>
		public ItemDragType DragType
		{
			get { return this.dragType; }
		}
		
		/// <summary>
		/// Gets the TimeLineItem being draged.
		/// </summary>
		public TimeLineItem Item
		{
			get { return this.item; }
		}

		/// <summary>
		/// Gets the new StartTime, as the Item is being dragged along the TimeLine.
		/// </summary>
		public DateTime StartTime
		{
			get { return this.newStart; }
		}
		
		/// <summary>
		/// Gets the new EndTime value, as the Item is being dragged along the TimeLine.
		/// </summary>
		public DateTime EndTime
		{
			get { return this.newEnd; }
		}
		
		/// <summary>
		/// Gets the new GroupRow associated with the Item, in case it is being dragged vertically.
		/// </summary>
		public TimeLineGroupRow GroupRow
		{
			get { return this.newGroupRow; }
		}

		/// <summary>
		/// Gets or sets a value indicating if the Item should be dragged and the operation cancelled.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}
	#endregion

	#region ValidatingItemTextEventArgs

	/// <summary>
	/// Represents the method that handles the TimeLine.ValidatingItem event of the
	/// <see cref="TimeLine"/> class. 
	/// </summary>
	public class ValidatingItemTextEventArgs : System.EventArgs
	{
		private string newValue = "";
		private TimeLineItem item;
		private bool cancel;

		internal ValidatingItemTextEventArgs(TimeLineItem item, string newValue)
		{
			this.item = item;
			this.newValue = newValue;
		}
		
		/// <summary>
		/// Gets the value to be validated.
		/// </summary>
		public string ProposedValue
		{
			get { return this.newValue; }
		}
		
		/// <summary>
		/// Gets the TimeLineItem whose text is to be validated.
		/// </summary>
		public TimeLineItem Item
		{
			get { return this.item; }
		}

		/// <summary>
		/// Gets or sets a value indicating if the value being validated requires an Undo operation.
		/// </summary>
		/// <remarks>
		/// The value returned by this property will be returned by the TimeLine.ValidatingItem event, hence it
		/// will cause the text edit operation to be canceled or comitted.
		/// </remarks>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}
	#endregion

	#region ItemCancelEventArgs

	/// <summary>
	/// Represents the method that handles the TimeLine.InsertingItem, TimeLine.DeletingItem events of the
	/// <see cref="TimeLine"/> class. 
	/// </summary>
	public class ItemCancelEventArgs : EventArgs
	{
		private TimeLineItem item;
		private bool cancel;

		internal ItemCancelEventArgs(TimeLineItem item)
		{
			this.item = item;
		}
		
		/// <summary>
		/// Gets the TimeLineItem being inserted or deleted.
		/// </summary>
		/// <remarks>
		/// For the TimeLine.InsertingItem event, the item either has not been added to the Rows collection,
		/// or has been but will be removed. 
		/// For the TimeLine.DeletingItem event, the item is still a part of the Items collection.
		/// </remarks>
		public TimeLineItem Item
		{
			get { return this.item; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating if the operation fired by TimeLine.InsertingItem, TimeLine.DeletingItem
		/// events should be canceled.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}
	#endregion

	#region ItemChangeCancelEventArgs

	/// <summary>
	/// Represents the method that handles the TimeLine.ChangingItem event of the
	/// <see cref="TimeLine"/> class. 
	/// </summary>
	public class ItemChangeCancelEventArgs : EventArgs
	{
		private TimeLineItem item;
		private ItemChange propertyChanged;
		private bool cancel;
		private object newValue;
		
		internal ItemChangeCancelEventArgs(TimeLineItem item, ItemChange propertyChanged, object newValue)
		{
			this.item = item;
			this.propertyChanged = propertyChanged;
			this.newValue = newValue;				
		}

		/// <summary>
		/// Gets the TimeLineItem being changged.
		/// </summary>
		public TimeLineItem Item
		{
			get { return this.item; }
		}
		
		/// <summary>
		/// Hold the ItemChange enum value indicating which property of the TimeLineItem is being changed.
		/// </summary>
		public ItemChange PropertyChanged
		{
			get { return this.propertyChanged; }
		}

		/// <summary>
		/// Gets or sets a value indicating if the Item being changed requires an Undo.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}

		/// <summary>
		/// Gets or sets the new value to be associated with the TimeLineItem.
		/// </summary>
		public object ProposedValue
		{
			get { return this.newValue; }
			set { this.newValue = value; }
		}
	}
	#endregion

	#region ItemChangeEventArgs

	/// <summary>
	/// Represents the method that handles the TimeLine.ChangedItem event of the
	/// <see cref="TimeLine"/> class. 
	/// </summary>
	public class ItemChangeEventArgs : EventArgs
	{
		private TimeLineItem item;
		private ItemChange propertyChanged;

		internal ItemChangeEventArgs(TimeLineItem item, ItemChange propertyChanged)
		{
			this.item = item;
			this.propertyChanged = propertyChanged;
		}
		
		/// <summary>
		/// Gets the TimeLineItem being changged.
		/// </summary>
		public TimeLineItem Item
		{
			get { return this.item; }
		}
		
		/// <summary>
		/// Hold the ItemChange enum value indicating which property of the TimeLineItem is being changed.
		/// </summary>
		public ItemChange PropertyChanged
		{
			get { return this.propertyChanged; }
		}
	}
	#endregion

	#region ItemEventArgs

	/// <summary>
	/// Represents the method that handles the TimeLine.InsertedItem and TimeLine.DeletedItem events of the
	/// <see cref="TimeLine"/> class. 
	/// </summary>
	public class ItemEventArgs : EventArgs
	{
		private TimeLineItem item;
		internal ItemEventArgs(TimeLineItem item)
		{
			this.item = item;
		}

		/// <summary>
		/// Gets the TimeLineItem being inserted or deleted.
		/// </summary>
		public TimeLineItem Item
		{
			get { return this.item; }
		}
	}
	#endregion

	#region FormattingGroupRowEventArgs

	/// <summary>
	/// Represents the method that handles the TimeLine.FormattingRowStyle event of the
	/// <see cref="TimeLine"/> class. 
	/// </summary>
	public class FormattingGroupRowEventArgs : EventArgs
	{
		private TimeLineGroupRow groupRow;
		internal FormattingGroupRowEventArgs(TimeLineGroupRow groupRow)
		{
			this.groupRow = groupRow;
		}

		/// <summary>
		/// Gets the TimeLineRow whose UI properties are being formatted.
		/// </summary>
		public TimeLineGroupRow GroupRow
		{
			get { return this.groupRow; }

		}
	
	}
	#endregion

	#region ItemDragEventArgs

	/// <summary>
	/// Represents the method that handles the TimeLine.DragItem event of the
	/// <see cref="TimeLine"/> class. 
	/// </summary>
	public class ItemDragEventArgs : EventArgs
	{
		private TimeLineItem item;
		private ItemDragType dragType;
		private bool cancel;

		internal ItemDragEventArgs(TimeLineItem item, ItemDragType dragType)
		{
			this.item = item;
			this.dragType = dragType;
		}

		/// <summary>
		/// Gets the TimeLineItem being dragged.
		/// </summary>
		public TimeLineItem Item
		{
			get { return this.item; }
		}

		/// <summary>
		/// Gets an ItemDragType indicating timeline item drag action.
		/// </summary>
		public ItemDragType DragType
		{
			get { return this.dragType; }
		}

		/// <summary>
		/// Gets or sets a value indicating if the item drag action should be canceled.
		/// </summary>
		/// <remarks>
		/// The value returned by this property will be returned by the TimeLine.DragItem event, hence it
		/// will cause the drag drop operation to be canceled or not.
		/// </remarks>
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}
	#endregion

	#region DroppingItemEventArgs
	/// <summary>
	/// Represents the method that handles the TimeLine.DroppingItem event of the
	/// <see cref="TimeLine"/> class. 
	/// </summary>
	public class DroppingItemEventArgs : System.EventArgs
	{
		private TimeLineGroupRow row;
		private TimeLineItem item;
		private bool cancel = false;
		private System.DateTime start = System.DateTime.MinValue;
		private System.DateTime end = System.DateTime.MinValue;

		internal DroppingItemEventArgs(TimeLineItem item, System.DateTime newStart, System.DateTime newEnd, TimeLineGroupRow groupRow)
		{
			this.item = item;
			this.end = newEnd;
			this.start = newStart;
			this.row = groupRow;
		}
		
		/// <summary>
		/// Gets the value for the new StartTime that the Item is expected at.
		/// </summary>
		public System.DateTime ProposedStartTime
		{
			get { return this.start; }
		}
		
		/// <summary>
		/// Gets the value for the new EndTime that the Item is expected at.
		/// </summary>
		public System.DateTime ProposedEndTime
		{
			get { return this.end; }
		}
		
		/// <summary>
		/// Gets the value of the new TimeLineGroupRow that the Item is expected at, in case it has been dragged vertically.
		/// </summary>
		public TimeLineGroupRow ProposedGroupRow
		{
			get
			{
				return this.row;
			}
		}
		
		/// <summary>
		/// Gets the TimeLineItem being dropped.
		/// </summary>
		public TimeLineItem Item
		{
			get { return this.item; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating if the Item should be dropped or dragging canceled.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}
	#endregion
}
