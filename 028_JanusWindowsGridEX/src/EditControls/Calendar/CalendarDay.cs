/*
 * Holds the state of one calendar cell: its date, today and selected flags, drawing bounds,
 * display text and left and right active flags. Every property is a plain get/set over its own
 * field, with no validation.
 */
using System;
using System.Drawing;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class CalendarDay
	{
		private DateTime date;
		private bool isToday;
		private bool isSelected;
		private Rectangle rect;
		private string text;
		private bool leftActive;
		private bool rightActive;

		internal CalendarDay()
		{
		}

		internal DateTime Date
		{
			get
			{
				return date;
			}
			set
			{
				date = value;
			}
		}

		internal bool IsToday
		{
			get
			{
				return isToday;
			}
			set
			{
				isToday = value;
			}
		}

		internal bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				isSelected = value;
			}
		}

		/// <summary>
		/// Bounds is stored in rect, and nothing here keeps it in step with Date or Text.
		/// </summary>
		internal Rectangle Bounds
		{
			get
			{
				return rect;
			}
			set
			{
				rect = value;
			}
		}

		internal string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		internal bool LeftActive {
			get {
				return leftActive;
			}
			set {
				leftActive = value;
			}
		}


		internal bool RightActive {
			get {
				return rightActive;
			}
			set {
				rightActive = value;
			}
		}
	}
}
