using System;

namespace Janus.Windows.CalendarCombo
{
	/// <summary>
	/// Provides data for the <see cref="CalendarCombo.Parse"/> event.
	/// </summary>
	public class ParseEventArgs : EventArgs
	{
		private string text;
		private DateTime value;
		private bool isNullDate;

		/// <summary>
		/// Initializes a new instance of the <see cref="ParseEventArgs"/> class.
		/// </summary>
		public ParseEventArgs(string text, DateTime value, bool isNullDate)
		{
			this.text = text;
			this.value = value;
			this.isNullDate = isNullDate;
		}

		/// <summary>
		/// The text typed by the user.
		/// </summary>
		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// The date parsed from the text; a handler can replace it.
		/// </summary>
		public DateTime Value
		{
			get { return value; }
			set { this.value = value; }
		}

		/// <summary>
		/// Indicates whether the text stands for a null date; a handler can change it.
		/// </summary>
		public bool IsNullDate
		{
			get { return isNullDate; }
			set { isNullDate = value; }
		}
	}
}
