using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.CalendarCombo
{
	/// <summary>
	/// The month calendar that drops down from a <see cref="CalendarCombo"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class Calendar : Control
	{
		private CalendarCombo owner;
		private PopupWindow popupWindow;
		private DateTime firstMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
		private DateTime value = DateTime.Today;
		private bool nullDateSelected;
		private bool nullableCalendar;
		private DateTime minDateLimit = DateTime.MinValue.AddMonths(1);
		private DateTime maxDateLimit = DateTime.MaxValue.Date.AddYears(-1);
		private string todayButtonCaption = "Today";
		private string nullButtonCaption = "None";
		private bool showTodayButton = true;
		private bool showNullButton;
		private ControlStyle buttonsStyle;
		private VisualStyle visualStyle = VisualStyle.Standard;
		private Office2007ColorScheme office2007ColorScheme = Office2007ColorScheme.Default;
		private Color office2007CustomColor = Color.Empty;
		private bool paintWithVisualStyles = true;
		private int columns = 1;
		private int rows = 1;
		private MonthView[] months = new MonthView[0];
		private Size cellSize;
		private int headerHeight;
		private Rectangle previousBounds;
		private Rectangle nextBounds;
		private Rectangle todayButtonBounds;
		private Rectangle nullButtonBounds;
		private Color backColor;
		private Color foreColor;
		private Color headerBackColor;
		private Color headerForeColor;
		private Color selectionBackColor;
		private Color selectionForeColor;
		private Color trailingForeColor;

		internal Calendar(CalendarCombo owner)
		{
			this.owner = owner;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			// The keys reach the calendar through the combo (ProcessSpecialKeys), which keeps the focus.
			SetStyle(ControlStyles.Selectable, false);
			InitColors();
		}

		internal PopupWindow PopupWindow
		{
			get { return popupWindow; }
		}

		/// <summary>
		/// The first month displayed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime FirstMonth
		{
			get { return firstMonth; }
			set
			{
				DateTime month = new DateTime(value.Year, value.Month, 1);
				DateTime minMonth = new DateTime(minDateLimit.Year, minDateLimit.Month, 1);
				DateTime maxMonth = new DateTime(maxDateLimit.Year, maxDateLimit.Month, 1);
				if (month < minMonth)
					month = minMonth;
				if (month > maxMonth)
					month = maxMonth;
				if (month != firstMonth)
				{
					firstMonth = month;
					LayoutMonths();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The date selected in the calendar, whether or not the null date is selected.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime ValueWithoutNullValue
		{
			get { return value; }
			set
			{
				this.value = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether the null date is selected.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool NullDateSelected
		{
			get { return nullDateSelected; }
			set
			{
				nullDateSelected = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether the user can choose the null date with the Delete key.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool NullableCalendar
		{
			get { return nullableCalendar; }
			set { nullableCalendar = value; }
		}

		/// <summary>
		/// The first date that can be chosen.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime MinDateLimit
		{
			get { return minDateLimit; }
			set
			{
				minDateLimit = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The last date that can be chosen.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime MaxDateLimit
		{
			get { return maxDateLimit; }
			set
			{
				maxDateLimit = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The text displayed in the Today button.
		/// </summary>
		[DefaultValue("Today"), Localizable(true)]
		public string TodayButtonCaption
		{
			get { return todayButtonCaption; }
			set
			{
				todayButtonCaption = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The text displayed in the Null button.
		/// </summary>
		[DefaultValue("None"), Localizable(true)]
		public string NullButtonCaption
		{
			get { return nullButtonCaption; }
			set
			{
				nullButtonCaption = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether the Today button is shown.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowTodayButton
		{
			get { return showTodayButton; }
			set { showTodayButton = value; }
		}

		/// <summary>
		/// Indicates whether the Null button is shown.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowNullButton
		{
			get { return showNullButton; }
			set { showNullButton = value; }
		}

		/// <summary>
		/// The style used to draw the buttons of the calendar.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ControlStyle ButtonsStyle
		{
			get { return buttonsStyle; }
			set { buttonsStyle = value; }
		}

		/// <summary>
		/// The appearance of the calendar.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VisualStyle VisualStyle
		{
			get { return visualStyle; }
			set
			{
				visualStyle = value;
				InitColors();
			}
		}

		/// <summary>
		/// The color scheme used when VisualStyle is Office2007.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Office2007ColorScheme Office2007ColorScheme
		{
			get { return office2007ColorScheme; }
			set
			{
				office2007ColorScheme = value;
				InitColors();
			}
		}

		/// <summary>
		/// The base color used when Office2007ColorScheme is Custom.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color Office2007CustomColor
		{
			get { return office2007CustomColor; }
			set
			{
				office2007CustomColor = value;
				InitColors();
			}
		}

		/// <summary>
		/// Indicates whether the buttons are drawn with the system's visual styles.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool PaintWithVisualStyles
		{
			get { return paintWithVisualStyles; }
			set
			{
				paintWithVisualStyles = value;
				Invalidate();
			}
		}

		// Reads the colours again from the owner's color scheme, the visual style and the system colours.
		internal void InitColors()
		{
			Janus.Windows.Common.JanusColorScheme scheme = owner != null ? owner.GetColorScheme() : null;
			Color highlight = scheme != null ? scheme.HighlightColor : SystemColors.Highlight;
			backColor = scheme != null ? scheme.WindowColor : SystemColors.Window;
			foreColor = scheme != null ? scheme.WindowTextColor : SystemColors.WindowText;
			trailingForeColor = scheme != null ? scheme.GrayTextColor : SystemColors.GrayText;
			selectionBackColor = highlight;
			selectionForeColor = SystemColors.HighlightText;
			if (visualStyle == VisualStyle.Standard)
			{
				headerBackColor = SystemColors.ActiveCaption;
				headerForeColor = SystemColors.ActiveCaptionText;
			}
			else
			{
				Color baseColor = highlight;
				if (visualStyle == VisualStyle.Office2007 && office2007ColorScheme == Office2007ColorScheme.Custom && !office2007CustomColor.IsEmpty)
					baseColor = office2007CustomColor;
				headerBackColor = ControlHelper.BlendColors(baseColor, backColor, 0.25f);
				headerForeColor = foreColor;
			}
			Invalidate();
		}

		// Takes the look of the owner's color scheme.
		internal void ApplySchemeToChildren()
		{
			if (owner != null)
				visualStyle = owner.VisualStyle;
			InitColors();
		}

		internal void OnUseCompatibleTextRenderingChanged()
		{
			LayoutMonths();
			Invalidate();
		}

		private bool UseGdiText
		{
			get { return owner == null || !owner.UseCompatibleTextRendering; }
		}

		// Sizes the cells from the font and lays out the months, the arrows and the buttons.
		private void LayoutMonths()
		{
			Size digits = TextRenderer.MeasureText("00", Font);
			int cellWidth = digits.Width + 6;
			foreach (string name in Application.CurrentCulture.DateTimeFormat.ShortestDayNames)
				cellWidth = Math.Max(cellWidth, TextRenderer.MeasureText(name, Font).Width + 4);
			cellSize = new Size(cellWidth, digits.Height + 2);
			headerHeight = digits.Height + 6;

			DayOfWeek firstDayOfWeek = Application.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			int count = columns * rows;
			months = new MonthView[count];
			int monthWidth = cellSize.Width * 7;
			int monthHeight = headerHeight + cellSize.Height * 7;
			for (int index = 0; index < count; index++)
			{
				DateTime month = firstMonth;
				try
				{
					month = firstMonth.AddMonths(index);
				}
				catch (ArgumentOutOfRangeException)
				{
				}
				MonthView view = new MonthView();
				view.SetIndex(index);
				view.SetYear(month.Year);
				view.SetMonth(month.Month);
				view.SetMinDate(minDateLimit);
				view.SetMaxDate(maxDateLimit);
				view.SetFirstInView(index == 0);
				view.SetLastInView(index == count - 1);
				view.Layout(new Point(1 + (index % columns) * monthWidth, 1 + (index / columns) * monthHeight), cellSize, headerHeight, firstDayOfWeek);
				months[index] = view;
			}

			int arrowSize = headerHeight - 4;
			previousBounds = new Rectangle(3, 3, arrowSize, arrowSize);
			nextBounds = new Rectangle(1 + columns * monthWidth - arrowSize - 2, 3, arrowSize, arrowSize);

			int width = columns * monthWidth + 2;
			int height = rows * monthHeight + 2;
			todayButtonBounds = Rectangle.Empty;
			nullButtonBounds = Rectangle.Empty;
			if (showTodayButton || showNullButton)
			{
				int buttonHeight = digits.Height + 8;
				int buttonWidth = Math.Max(TextRenderer.MeasureText(todayButtonCaption, Font).Width, TextRenderer.MeasureText(nullButtonCaption, Font).Width) + 16;
				int y = height + 2;
				if (showTodayButton && showNullButton)
				{
					todayButtonBounds = new Rectangle(width / 2 - buttonWidth - 4, y, buttonWidth, buttonHeight);
					nullButtonBounds = new Rectangle(width / 2 + 4, y, buttonWidth, buttonHeight);
				}
				else if (showTodayButton)
					todayButtonBounds = new Rectangle((width - buttonWidth) / 2, y, buttonWidth, buttonHeight);
				else
					nullButtonBounds = new Rectangle((width - buttonWidth) / 2, y, buttonWidth, buttonHeight);
				height += buttonHeight + 5;
			}
			Size = new Size(width, height);
		}

		// Shows the calendar under bounds (screen coordinates) with columns x rows months.
		internal void Show(Rectangle bounds, Control parent, int columns, int rows)
		{
			this.columns = Math.Max(1, columns);
			this.rows = Math.Max(1, rows);
			Font = parent.Font;
			RightToLeft = parent.RightToLeft;
			InitColors();
			LayoutMonths();
			if (popupWindow == null)
				popupWindow = new PopupWindow(this, (IDropDownListOwner)owner);
			popupWindow.ShowPopup(parent, bounds);
		}

		// Hides the calendar without telling the owner (the owner is the one hiding it).
		internal void OnHide(bool cancel)
		{
			if (popupWindow != null)
				popupWindow.ClosePopup();
		}

		private void Choose(DateTime date)
		{
			value = date;
			nullDateSelected = false;
			Invalidate();
			popupWindow.HidePopup(false);
		}

		private DateTime Limit(DateTime date)
		{
			if (date < minDateLimit)
				return minDateLimit;
			if (date > maxDateLimit)
				return maxDateLimit;
			return date;
		}

		// Moves the selection by days or months and scrolls it into view.
		private void MoveSelection(int days, int monthCount)
		{
			DateTime date = value;
			try
			{
				date = monthCount != 0 ? value.AddMonths(monthCount) : value.AddDays(days);
			}
			catch (ArgumentOutOfRangeException)
			{
			}
			value = Limit(date);
			nullDateSelected = false;
			DateTime month = new DateTime(value.Year, value.Month, 1);
			if (month < firstMonth)
				FirstMonth = month;
			else if (month >= firstMonth.AddMonths(Math.Max(1, months.Length)))
				FirstMonth = month.AddMonths(1 - Math.Max(1, months.Length));
			Invalidate();
		}

		internal bool ProcessSpecialKeys(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
					MoveSelection(RightToLeft == RightToLeft.Yes ? 1 : -1, 0);
					return true;
				case Keys.Right:
					MoveSelection(RightToLeft == RightToLeft.Yes ? -1 : 1, 0);
					return true;
				case Keys.Up:
					MoveSelection(-7, 0);
					return true;
				case Keys.Down:
					MoveSelection(7, 0);
					return true;
				case Keys.PageUp:
					MoveSelection(0, -1);
					return true;
				case Keys.PageDown:
					MoveSelection(0, 1);
					return true;
				case Keys.Return:
					Choose(value);
					return true;
				case Keys.Escape:
					popupWindow.HidePopup(true);
					return true;
				case Keys.Delete:
					if (!nullableCalendar)
						return false;
					nullDateSelected = true;
					popupWindow.HidePopup(false);
					return true;
			}
			return false;
		}

		///<exclude/>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			if (previousBounds.Contains(e.Location))
				FirstMonth = firstMonth.AddMonths(-1);
			else if (nextBounds.Contains(e.Location) && firstMonth < DateTime.MaxValue.AddMonths(-1))
				FirstMonth = firstMonth.AddMonths(1);
		}

		///<exclude/>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button != MouseButtons.Left)
				return;
			if (todayButtonBounds.Contains(e.Location))
			{
				value = DateTime.Today;
				nullDateSelected = false;
				owner.OnTodayButtonClick();
				popupWindow.HidePopup(false);
				return;
			}
			if (nullButtonBounds.Contains(e.Location))
			{
				nullDateSelected = true;
				owner.OnNoneButtonClick();
				popupWindow.HidePopup(false);
				return;
			}
			foreach (MonthView view in months)
			{
				MonthViewCell cell = view.HitTest(e.X, e.Y, false);
				if (cell != null)
				{
					DateTime date = cell.GetDate();
					if (date >= minDateLimit.Date && date <= maxDateLimit)
						Choose(new DateTime(date.Year, date.Month, date.Day, value.Hour, value.Minute, value.Second));
					return;
				}
			}
		}

		///<exclude/>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			using (Brush brush = new SolidBrush(backColor))
				graphics.FillRectangle(brush, ClientRectangle);
			TextDrawer drawer = new TextDrawer(UseGdiText);
			drawer.SetNoWrap(true);
			drawer.SetAlignment(StringAlignment.Center);
			string[] dayNames = Application.CurrentCulture.DateTimeFormat.ShortestDayNames;
			using (Pen linePen = new Pen(trailingForeColor))
			using (Brush headerBrush = new SolidBrush(headerBackColor))
			using (Brush selectionBrush = new SolidBrush(selectionBackColor))
			{
				foreach (MonthView view in months)
				{
					Rectangle header = view.GetHeaderBounds();
					graphics.FillRectangle(headerBrush, header);
					drawer.DrawText(graphics, view.GetTitle(), header, Font, headerForeColor);
					using (Pen arrowPen = new Pen(headerForeColor))
					{
						if (view.IsFirstInView())
							DrawHeaderArrow(graphics, previousBounds, -1, arrowPen);
						if (view.IsLastInView())
							DrawHeaderArrow(graphics, nextBounds, 1, arrowPen);
					}
					for (int column = 0; column < 7; column++)
					{
						MonthViewCell cell = view.GetHeaderCell(column);
						drawer.DrawText(graphics, dayNames[(int)cell.GetDate().DayOfWeek], cell.GetBounds(), Font, foreColor);
					}
					Rectangle grid = view.GetGridBounds();
					graphics.DrawLine(linePen, grid.Left + 2, grid.Top - 1, grid.Right - 3, grid.Top - 1);
					for (int row = 0; row < 6; row++)
					{
						for (int column = 0; column < 7; column++)
						{
							MonthViewCell cell = view.GetDayCell(row, column);
							DateTime date = cell.GetDate();
							Color color = cell.IsInMonth() && date >= minDateLimit.Date && date <= maxDateLimit ? foreColor : trailingForeColor;
							if (cell.IsInMonth() && !nullDateSelected && date == value.Date)
							{
								graphics.FillRectangle(selectionBrush, cell.GetBounds());
								color = selectionForeColor;
							}
							if (cell.IsInMonth() && date == DateTime.Today)
								ControlHelper.DrawRectangle(graphics, Pens.Red, cell.GetBounds());
							drawer.DrawText(graphics, date.Day.ToString(CultureInfo.CurrentCulture), cell.GetBounds(), Font, color);
						}
					}
				}
			}
			DrawButton(graphics, drawer, todayButtonBounds, todayButtonCaption);
			DrawButton(graphics, drawer, nullButtonBounds, nullButtonCaption);
			drawer.Dispose();
			ControlPaint.DrawBorder(graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			base.OnPaint(e);
		}

		private void DrawHeaderArrow(Graphics graphics, Rectangle bounds, int direction, Pen pen)
		{
			int size = Math.Max(2, bounds.Height / 3);
			int x = bounds.Left + (bounds.Width - size) / 2;
			int y = bounds.Top + bounds.Height / 2;
			for (int i = 0; i < size; i++)
			{
				int column = direction < 0 ? x + i : x + size - 1 - i;
				graphics.DrawLine(pen, column, y - i, column, y + i);
			}
		}

		private void DrawButton(Graphics graphics, TextDrawer drawer, Rectangle bounds, string caption)
		{
			if (bounds.IsEmpty)
				return;
			if (paintWithVisualStyles && ThemeDrawer.IsAvailable)
			{
				ButtonRenderer.DrawButton(graphics, bounds, PushButtonState.Normal);
			}
			else
			{
				using (Brush brush = new SolidBrush(buttonsStyle != null ? buttonsStyle.ControlColor : SystemColors.Control))
					graphics.FillRectangle(brush, bounds);
				ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Raised);
			}
			drawer.DrawText(graphics, caption, bounds, Font, SystemColors.ControlText);
		}

		///<exclude/>
		protected override void Dispose(bool disposing)
		{
			if (disposing && popupWindow != null)
			{
				popupWindow.Dispose();
				popupWindow = null;
			}
			base.Dispose(disposing);
		}
	}

	// The drop-down window that holds the calendar. It closes when the user clicks outside it; the owner is told
	// whether the calendar was closed with a choice or cancelled.
	internal class PopupWindow : ToolStripDropDown
	{
		private IDropDownListOwner owner;
		private ToolStripControlHost host;
		private bool closingQuietly;

		internal PopupWindow(Calendar calendar, IDropDownListOwner owner)
		{
			this.owner = owner;
			host = new ToolStripControlHost(calendar);
			host.Margin = Padding.Empty;
			host.Padding = Padding.Empty;
			host.AutoSize = false;
			Padding = Padding.Empty;
			AutoSize = true;
			Items.Add(host);
		}

		internal bool IsShowing
		{
			get { return Visible; }
		}

		internal void ShowPopup(Control parent, Rectangle bounds)
		{
			host.Size = host.Control.Size;
			Rectangle screen = Screen.FromRectangle(bounds).WorkingArea;
			Point location = new Point(bounds.Left, bounds.Bottom);
			if (parent.RightToLeft == RightToLeft.Yes)
				location.X = bounds.Right - host.Width;
			if (location.Y + host.Height > screen.Bottom)
				location.Y = bounds.Top - host.Height;
			if (location.X + host.Width > screen.Right)
				location.X = screen.Right - host.Width;
			if (location.X < screen.Left)
				location.X = screen.Left;
			Show(location);
		}

		// Closes the window and tells the owner.
		internal void HidePopup(bool cancel)
		{
			ClosePopup();
			owner.OnDropListHide(cancel);
		}

		internal void ClosePopup()
		{
			if (Visible)
			{
				closingQuietly = true;
				try
				{
					Close();
				}
				finally
				{
					closingQuietly = false;
				}
			}
		}

		// The window may take the keyboard while it shows: the keys go to the owner first, which hands them to the calendar.
		public override bool PreProcessMessage(ref Message msg)
		{
			return ((Control)owner).PreProcessMessage(ref msg) || base.PreProcessMessage(ref msg);
		}

		protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
		{
			base.OnClosed(e);
			if (!closingQuietly)
				owner.OnDropListHide(true);
		}
	}
}
