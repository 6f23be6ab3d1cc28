using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.CalendarCombo
{
	// The members CalendarCombo calls on a date segment; the segment's editing rules are in 022's Panel.cs
	// (the other part of this class).
	internal partial class CustomPortion
	{
		private bool useCompatibleTextRendering;

		// Each key is checked by ProcessChar whatever the validation; the control decides when the typed value is applied.
		public CustomPortion(bool isLiteral, string format, MaskedValidation validation, bool useCompatibleTextRendering)
		{
			this.formatString = format;
			this.useCompatibleTextRendering = useCompatibleTextRendering;
			this.partType = isLiteral ? PortionType.Literal : GetPortionType(format);
			switch (this.partType)
			{
				case PortionType.Literal:
					this.displayText = format;
					break;
				case PortionType.DateSeparator:
					this.displayText = Application.CurrentCulture.DateTimeFormat.DateSeparator;
					break;
				case PortionType.TimeSeparator:
					this.displayText = Application.CurrentCulture.DateTimeFormat.TimeSeparator;
					break;
			}
		}

		private static PortionType GetPortionType(string format)
		{
			switch (format[0])
			{
				case 'M':
					if (format.Length <= 2)
						return PortionType.Month;
					if (format.Length == 3)
						return PortionType.MonthAbbreviation;
					return PortionType.MonthName;
				case 'd':
					if (format.Length <= 2)
						return PortionType.Day;
					return PortionType.DayName;
				case 'y':
					return PortionType.Year;
				case 'h':
					return PortionType.Hour12;
				case 'H':
					return PortionType.Hour24;
				case 'm':
					return PortionType.Minute;
				case 's':
					return PortionType.Second;
				case 't':
					return PortionType.Designator;
				case '/':
					return PortionType.DateSeparator;
				case ':':
					return PortionType.TimeSeparator;
			}
			return PortionType.Literal;
		}

		public PortionType PortionType
		{
			get { return GetPartType(); }
		}

		public Rectangle Bounds
		{
			get { return bounds; }
		}

		public bool IsActive
		{
			get { return IsEditing(); }
		}

		public bool IsModified
		{
			get { return edited; }
		}

		public void SetModified(bool value)
		{
			edited = value;
		}

		// A segment left with typed text stays modified: CalendarCombo reads the typed text (GetText) until it
		// collects the date from all segments and clears the mark (SetModified).
		public void SetActive(bool value)
		{
			if (IsEditable)
				editing = value;
		}

		public void SetValue(DateTime date)
		{
			ResetValue(date);
			edited = false;
		}

		public DateTime GetInputValue(DateTime date)
		{
			DateTime result = ApplyValue(date);
			edited = false;
			return result;
		}

		public DateTime GetNextValue(DateTime date, DateIncrement increment, DateTime maxDate)
		{
			DateTime next = Increment(date, increment);
			if (next > maxDate)
				return maxDate;
			return next;
		}

		public DateTime GetPrevValue(DateTime date, DateIncrement increment, DateTime minDate)
		{
			DateTime previous = Decrement(date, increment);
			if (previous < minDate)
				return minDate;
			return previous;
		}

		// Places the segment at x, as wide as the widest text it can show.
		public void LayoutLeftToRight(Graphics graphics, Font font, int x, int y, int height, DateTime date)
		{
			int width = 0;
			foreach (string text in GetSampleTexts(date))
				width = Math.Max(width, MeasureWidth(graphics, font, text));
			bounds = new Rectangle(x, y, width, height);
		}

		private string[] GetSampleTexts(DateTime date)
		{
			DateTimeFormatInfo info = Application.CurrentCulture.DateTimeFormat;
			switch (partType)
			{
				case PortionType.MonthName:
					return info.MonthNames;
				case PortionType.MonthAbbreviation:
					return info.AbbreviatedMonthNames;
				case PortionType.DayName:
					return formatString.Length == 3 ? info.AbbreviatedDayNames : info.DayNames;
				case PortionType.Designator:
					return new string[] { info.AMDesignator, info.PMDesignator };
				case PortionType.Literal:
				case PortionType.DateSeparator:
				case PortionType.TimeSeparator:
					return new string[] { displayText };
				case PortionType.Year:
					return new string[] { GetText(date, false), new string('0', Math.Max(formatString.Length, 4)) };
			}
			return new string[] { "00" };
		}

		private int MeasureWidth(Graphics graphics, Font font, string text)
		{
			if (text.Length == 0)
				return 0;
			if (useCompatibleTextRendering)
				return (int)Math.Ceiling(graphics.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic).Width) + 1;
			return TextRenderer.MeasureText(graphics, text, font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix).Width;
		}
	}
}
