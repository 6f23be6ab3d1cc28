/*
 * Event data for parsing an edited cell value: Row, Column and Value are fixed at construction,
 * while a handler may replace ConvertedValue or set ParseException.
 */
using System;

namespace Janus.Web.GridEX
{
	public class ParseEditValueEventArgs : EventArgs
	{
		private readonly GridEXRow row;

		private readonly GridEXColumn column;

		private Exception parseException;

		private object value;

		private object convertedValue;

		/// <summary>
		/// Only this assembly constructs it; proposedValue feeds ConvertedValue and value feeds
		/// Value, so the two parameters must not be swapped.
		/// </summary>
		internal ParseEditValueEventArgs(GridEXRow row, GridEXColumn column, object proposedValue, object value)
		{
			this.row = row;
			this.column = column;
			// Seeding ConvertedValue with the proposed value means a handler that sets nothing
			// leaves the proposed value in place.
			this.convertedValue = proposedValue;
			this.value = value;
		}

		public GridEXRow Row
		{
			get
			{
				return this.row;
			}
		}

		public GridEXColumn Column
		{
			get
			{
				return this.column;
			}
		}

		public Exception ParseException
		{
			get
			{
				return this.parseException;
			}
			set
			{
				this.parseException = value;
			}
		}

		public object Value
		{
			get
			{
				return this.value;
			}
		}

		public object ConvertedValue
		{
			get
			{
				return this.convertedValue;
			}
			set
			{
				this.convertedValue = value;
			}
		}
	}
}
