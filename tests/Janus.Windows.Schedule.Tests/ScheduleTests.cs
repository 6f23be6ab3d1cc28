using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Janus.Windows.Schedule.Tests
{
	// One short test per job of the Schedule, each on a shown control as a user has it.
	public class ScheduleTests : IDisposable
	{
		private Form form;
		private static readonly DateTime Day = new DateTime(2024, 3, 11);

		// The licence check runs with no key: the trial notice (a message box) is closed as a user closes it.
		private static T WhileClosingNotice<T>(Func<T> action)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form open in new List<Form>(OpenForms()))
				{
					if (open.GetType().Name.IndexOf("MessageBox", StringComparison.Ordinal) >= 0)
						open.Close();
				}
			};
			timer.Start();
			try
			{
				return action();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
		}

		private static IEnumerable<Form> OpenForms()
		{
			foreach (Form open in Application.OpenForms)
				yield return open;
		}

		private static void Pump()
		{
			for (int i = 0; i < 5; i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// The schedule, set up by before (as a form's InitializeComponent does) and then shown.
		private Schedule CreateShown(Action<Schedule> before = null)
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			Schedule schedule = WhileClosingNotice(() => new Schedule());
			schedule.Dock = DockStyle.Fill;
			schedule.Date = Day;
			if (before != null)
				before(schedule);
			form = new Form();
			form.ClientSize = new Size(600, 500);
			form.Controls.Add(schedule);
			form.Show();
			Pump();
			return schedule;
		}

		private static object Field(Schedule schedule, string name)
		{
			return typeof(Schedule).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(schedule);
		}

		private static Rectangle DrawnBounds(Schedule schedule, ScheduleAppointment appointment)
		{
			foreach (object drawer in (IList)Field(schedule, "drawers"))
			{
				Type type = drawer.GetType();
				// drawers the last layout left unplaced keep empty bounds
				Rectangle bounds = (Rectangle)type.GetField("Bounds").GetValue(drawer);
				if (type.GetProperty("Appointment").GetValue(drawer, null) == appointment && !bounds.IsEmpty)
					return bounds;
			}
			return Rectangle.Empty;
		}

		private static void Mouse(Control control, string method, Point p, MouseButtons button)
		{
			MouseEventArgs args = new MouseEventArgs(button, 1, p.X, p.Y, 0);
			typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
		}

		private static void Wait(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// Takes the messages until the condition holds, for at most ten seconds (a loaded machine handles
		// input late).
		// A daily pattern from Day, at an hour, with a number of occurrences.
		private static RecurrencePattern Daily(int occurrences, int hour, TimeSpan duration)
		{
			RecurrencePattern pattern = new RecurrencePattern();
			pattern.BeginEdit();
			pattern.RecurrenceType = RecurrenceType.Daily;
			pattern.Occurrences = occurrences;
			pattern.PatternStartDate = Day;
			pattern.StartTime = TimeSpan.FromHours(hour);
			pattern.Duration = duration;
			pattern.EndEdit();
			return pattern;
		}

		private static void Until(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!condition() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// The text in the open in-place editor, or null when none is open.
		private static string EditorText(Schedule schedule)
		{
			object editor = Field(schedule, "textEditor");
			return editor == null ? null : ((TextBox)editor.GetType().GetField("textBox").GetValue(editor)).Text;
		}

		public void Dispose()
		{
			if (form != null)
				form.Dispose();
		}

		[Fact]
		public void TheMonthViewShowsItsWeeksFromTheWeekOfTheDate()
		{
			Schedule schedule = CreateShown();
			schedule.View = ScheduleView.MonthView;
			schedule.Refresh();
			Pump();
			Assert.Equal(schedule.Weeks * 7, schedule.Dates.Count);
			Assert.True(schedule.Dates.Contains(Day));
			Assert.Equal(schedule.Dates[0].AddDays(7 * schedule.Weeks - 1), schedule.Dates[schedule.Dates.Count - 1]);
		}

		[Fact]
		public void TheWeekViewShowsMondayToSundayWithTheWeekendSharingACell()
		{
			Schedule schedule = CreateShown();
			schedule.Date = Day.AddDays(2);
			schedule.View = ScheduleView.WeekView;
			schedule.Refresh();
			Pump();
			Dictionary<DateTime, Rectangle> cells = new Dictionary<DateTime, Rectangle>();
			foreach (object day in (IEnumerable)Field(schedule, "shownDays"))
				cells[(DateTime)day.GetType().GetProperty("Date").GetValue(day, null)] = (Rectangle)day.GetType().GetField("Bounds").GetValue(day);
			// Monday 11 to Sunday 17: three days a column, Saturday above Sunday in the last cell.
			Assert.Equal(7, cells.Count);
			Assert.True(cells.ContainsKey(Day) && cells.ContainsKey(Day.AddDays(6)));
			Assert.Equal(cells[Day].Left, cells[Day.AddDays(2)].Left);
			Assert.True(cells[Day.AddDays(3)].Left > cells[Day].Left);
			Assert.Equal(cells[Day.AddDays(5)].Left, cells[Day.AddDays(6)].Left);
			Assert.Equal(cells[Day.AddDays(5)].Bottom, cells[Day.AddDays(6)].Top);
			// Without a CustomDateFormat each day's header names its date as a long or a short date.
			foreach (object header in (IEnumerable)Field(schedule, "headerCells"))
			{
				string text = (string)header.GetType().GetMethod("getHeaderBackgroundText", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(header, null);
				DateTime date = (DateTime)header.GetType().GetMethod("getDate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(header, null);
				Assert.Contains(text, new[] { date.ToLongDateString(), date.ToShortDateString() });
			}
		}

		[Fact]
		public void TwelveHourTimesPaintInTheOffice2007StyleWhenTheAppointmentsShowNoClocks()
		{
			Schedule schedule = CreateShown();
			schedule.VisualStyle = VisualStyle.Office2007;
			schedule.TimeFormat = TimeFormat.TwelveHours;
			schedule.ClockStyle = ClockStyle.None;
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			// A paint that throws reaches the application's thread exception handler.
			List<Exception> errors = new List<Exception>();
			System.Threading.ThreadExceptionEventHandler handler = delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { errors.Add(e.Exception); };
			Application.ThreadException += handler;
			try
			{
				foreach (ScheduleView view in new[] { ScheduleView.DayView, ScheduleView.WeekView, ScheduleView.MonthView })
				{
					schedule.View = view;
					schedule.Refresh();
					Pump();
					Assert.False(DrawnBounds(schedule, nine).IsEmpty);
				}
			}
			finally
			{
				Application.ThreadException -= handler;
			}
			Assert.Empty(errors);
		}

		[Fact]
		public void AnAppointmentIsPlacedInTheCellOfItsDayInTheMonthView()
		{
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			// The month view is the first the schedule lays out.
			Schedule schedule = CreateShown(s =>
			{
				s.View = ScheduleView.MonthView;
				s.Appointments.Add(nine);
			});
			Rectangle cell = Rectangle.Empty;
			foreach (object day in (IEnumerable)Field(schedule, "shownDays"))
			{
				if ((DateTime)day.GetType().GetProperty("Date").GetValue(day, null) == Day)
					cell = (Rectangle)day.GetType().GetField("Bounds").GetValue(day);
			}
			Rectangle bounds = DrawnBounds(schedule, nine);
			Assert.False(bounds.IsEmpty);
			Assert.True(cell.Contains(bounds));
		}

		[Theory]
		[InlineData(ScheduleView.WeekView)]
		[InlineData(ScheduleView.MonthView)]
		public void AnOffice2007CellWithMoreAppointmentsThanFitShowsAnArrowThatGoesToTheDay(ScheduleView view)
		{
			Schedule schedule = CreateShown(s =>
			{
				s.VisualStyle = VisualStyle.Office2007;
				s.View = view;
				s.HiddenAppointmentMode = HiddenAppointmentMode.Day;
				// Office 2007 times are drawn with hidden formats: no clocks, as in the example.
				s.ClockStyle = ClockStyle.None;
				for (int hour = 8; hour < 18; hour++)
					s.Appointments.Add(new ScheduleAppointment(Day.AddHours(hour), Day.AddHours(hour + 1), "Meeting"));
				s.Date = Day.AddDays(1);
			});
			Rectangle arrow = Rectangle.Empty;
			foreach (object day in (IEnumerable)Field(schedule, "shownDays"))
			{
				object stored = day.GetType().GetField("DatesHeaderScrollDown", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(day);
				if ((DateTime)day.GetType().GetProperty("Date").GetValue(day, null) == Day && stored != null)
					arrow = schedule.RectangleToScreen((Rectangle)stored.GetType().GetField("storeBounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(stored));
			}
			Assert.False(arrow.IsEmpty);
			// The arrow in the renderer's grey on the screen.
			Func<int> grey = () =>
			{
				int count = 0;
				using (Bitmap shot = new Bitmap(arrow.Width, arrow.Height))
				{
					using (Graphics g = Graphics.FromImage(shot))
						g.CopyFromScreen(arrow.Location, Point.Empty, arrow.Size);
					for (int y = 0; y < arrow.Height; y++)
						for (int x = 0; x < arrow.Width; x++)
							if (shot.GetPixel(x, y).ToArgb() == Color.FromArgb(190, 190, 190).ToArgb())
								count++;
				}
				return count;
			};
			Until(() => grey() > 20);
			Assert.True(grey() > 20, grey() + " grey pixels");
			XDo("mousemove --sync " + (arrow.X + 6) + " " + (arrow.Y + 5) + " click 1");
			Until(() => schedule.View == ScheduleView.DayView);
			Assert.Equal(ScheduleView.DayView, schedule.View);
			Assert.Equal(Day, schedule.Date);
		}

		[Fact]
		public void AnUnboundAppointmentIsPlacedAtItsTimeInTheDayView()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			ScheduleAppointment eleven = new ScheduleAppointment(Day.AddHours(11), Day.AddHours(12), "Review");
			schedule.Appointments.Add(nine);
			schedule.Appointments.Add(eleven);
			schedule.Refresh();
			Pump();
			Rectangle first = DrawnBounds(schedule, nine);
			Rectangle second = DrawnBounds(schedule, eleven);
			Assert.False(first.IsEmpty);
			Assert.True(second.Top > first.Bottom);
		}

		[Fact]
		public void AClickOnAnAppointmentSelectsItAndEditsItsTextInPlace()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			schedule.Refresh();
			Pump();
			// Clicked, typed into once the editor opens, and left by a click on another slot.
			Rectangle bounds = DrawnBounds(schedule, nine);
			Point p = schedule.PointToScreen(new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2));
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XDo("mousemove --sync " + p.X + " " + p.Y + " click 1");
			Until(() => EditorText(schedule) != null);
			Assert.True(schedule.SelectedAppointments.Contains(nine));
			XDo("key ctrl+a type Standup");
			Until(() => EditorText(schedule) == "Standup");
			XClickSlot(schedule, 14);
			Until(() => EditorText(schedule) == null);
			Assert.Equal("Standup", nine.Text);
		}

		[Fact]
		public void AnAppointmentIsEditingWhileItsTextEditorIsOpen()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			schedule.Refresh();
			Pump();
			ClickAndWait(schedule, nine);
			Assert.True(nine.IsEditing);
		}

		[Fact]
		public void AValidatingAppointmentTextHandlerThatCancelsKeepsTheOldText()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			string proposed = null;
			schedule.ValidatingAppointmentText += delegate(object sender, ValidatingAppointmentTextEventArgs e)
			{
				proposed = e.ProposedValue;
				e.Cancel = e.ProposedValue.Length == 0;
			};
			schedule.Refresh();
			Pump();
			EditInPlace(schedule, nine, "");
			Assert.Equal("", proposed);
			Assert.Equal("Team meeting", nine.Text);
		}

		[Fact]
		public void AnEditingAppointmentHandlerThatCancelsOpensNoEditor()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			ScheduleAppointment asked = null;
			schedule.EditingAppointment += delegate(object sender, AppointmentCancelEventArgs e)
			{
				asked = e.Appointment;
				e.Cancel = true;
			};
			schedule.Refresh();
			Pump();
			ClickAndWait(schedule, nine, () => asked != null);
			Assert.Same(nine, asked);
			foreach (Control child in schedule.Controls)
				Assert.NotEqual("AppointmentTextEditor", child.GetType().Name);
			// Typed into an empty slot, the added appointment is not left editing either.
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XClickSlot(schedule, 14);
			XDo("type L");
			Until(() => schedule.Appointments.Count == 2);
			Assert.False(schedule.Appointments[1].IsEditing);
		}

		// Clicks the appointment and waits until its in-place editor opens (or the condition holds).
		private static void ClickAndWait(Schedule schedule, ScheduleAppointment appointment, Func<bool> opened = null)
		{
			Rectangle bounds = DrawnBounds(schedule, appointment);
			Point p = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			Mouse(schedule, "OnMouseMove", p, MouseButtons.None);
			Mouse(schedule, "OnMouseDown", p, MouseButtons.Left);
			Mouse(schedule, "OnMouseUp", p, MouseButtons.Left);
			Until(opened ?? (() => EditorText(schedule) != null));
		}

		// Clicks the appointment as a user does, waits for its in-place editor, types the text and ends the edit.
		private static void EditInPlace(Schedule schedule, ScheduleAppointment appointment, string text)
		{
			ClickAndWait(schedule, appointment);
			TextBox editor = null;
			foreach (Control child in schedule.Controls)
			{
				if (child.GetType().Name == "AppointmentTextEditor")
					editor = (TextBox)child.GetType().GetField("textBox").GetValue(child);
			}
			Assert.NotNull(editor);
			editor.Text = text;
			schedule.GetType().GetMethod("EndEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(schedule, null);
		}

		// Real input through the X server: xdotool runs while the form takes its messages.
		private static void XDo(string arguments)
		{
			System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("xdotool", arguments);
			info.UseShellExecute = false;
			using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(info))
			{
				while (!process.HasExited)
				{
					Application.DoEvents();
					Thread.Sleep(10);
				}
			}
			Wait(200);
		}

		// The bounds of the day view slot at an hour.
		private static Rectangle SlotBounds(Schedule schedule, int hour)
		{
			foreach (object day in (IEnumerable)Field(schedule, "shownDays"))
			{
				foreach (object slot in (IEnumerable)day.GetType().GetProperty("Slots", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(day, null))
				{
					DateTime start = (DateTime)slot.GetType().GetMethod("GetIntervalStartTime", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(slot, null);
					if (start == Day.AddHours(hour))
						return (Rectangle)slot.GetType().GetField("rect", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(slot);
				}
			}
			return Rectangle.Empty;
		}

		// A drag through the X server from one screen point to another, in the steps a user's hand takes.
		private static void XDrag(Point from, Point to)
		{
			XDo("mousemove --sync " + from.X + " " + from.Y + " sleep 0.3 mousedown 1 sleep 0.2 mousemove --sync " + from.X + " " + (from.Y + 10)
				+ " sleep 0.5 mousemove --sync " + to.X + " " + (to.Y - 5) + " sleep 0.5 mousemove --sync " + to.X + " " + to.Y + " sleep 1 mouseup 1");
		}

		private static void XClickSlot(Schedule schedule, int hour)
		{
			Rectangle slot = SlotBounds(schedule, hour);
			Point p = schedule.PointToScreen(new Point(slot.Left + slot.Width / 2, slot.Top + slot.Height / 2));
			XDo("mousemove --sync " + p.X + " " + p.Y + " click 1");
		}

		[Fact]
		public void TextTypedIntoAClickedEmptySlotAddsAnAppointmentThere()
		{
			Schedule schedule = CreateShown();
			bool asked = false;
			ScheduleAppointment added = null;
			schedule.AddingAppointment += delegate { asked = true; };
			schedule.AppointmentAdded += delegate(object sender, AppointmentEventArgs e) { added = e.Appointment; };
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XClickSlot(schedule, 10);
			XDo("type L");
			Until(() => EditorText(schedule) == "L");
			XDo("type unch");
			Until(() => EditorText(schedule) == "Lunch");
			// The added appointment is editing until its edit ends.
			Assert.True(schedule.Appointments[0].IsEditing);
			XClickSlot(schedule, 12);
			Until(() => EditorText(schedule) == null);
			Assert.False(schedule.Appointments[0].IsEditing);
			Assert.True(asked);
			Assert.NotNull(added);
			Assert.Equal(Day.AddHours(10), added.StartTime);
			Assert.Equal("Lunch", added.Text);
			Assert.Equal(1, schedule.Appointments.Count);
		}

		[Fact]
		public void TextTypedIntoAnEmptySlotClickedRightAfterAnAppointmentStaysInTheNewAppointment()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			schedule.Refresh();
			Pump();
			// The appointment and then the empty slot clicked at once: the appointment's pending
			// in-place edit must not take the editor from the text typed into the slot.
			Rectangle bounds = DrawnBounds(schedule, nine);
			Point p = schedule.PointToScreen(new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2));
			Rectangle slot = SlotBounds(schedule, 12);
			Point q = schedule.PointToScreen(new Point(slot.Left + slot.Width / 2, slot.Top + slot.Height / 2));
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XDo("mousemove --sync " + p.X + " " + p.Y + " click 1 mousemove --sync " + q.X + " " + q.Y + " click 1");
			XDo("type L");
			Until(() => EditorText(schedule) == "L");
			XDo("type unch");
			Until(() => EditorText(schedule) == "Lunch");
			Wait(1000);
			Assert.Equal("Lunch", EditorText(schedule));
			Assert.False(nine.IsEditing);
		}

		[Fact]
		public void TextTypedIntoAnEmptySlotAddsAnAppointmentOfTheCurrentOwner()
		{
			Schedule schedule = CreateShown();
			schedule.Owners.Add("anne", "Anne");
			schedule.Owners.Add("bob", "Bob");
			ScheduleAppointment bob = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Bob's");
			bob.Owner = "bob";
			schedule.Appointments.Add(bob);
			schedule.Refresh();
			Pump();
			// Anne's appointments alone are shown from now on.
			schedule.CurrentOwner = schedule.Owners[0];
			schedule.Refresh();
			Pump();
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XClickSlot(schedule, 12);
			XDo("type L");
			Until(() => EditorText(schedule) == "L");
			XDo("type unch");
			Until(() => EditorText(schedule) == "Lunch");
			XClickSlot(schedule, 15);
			Until(() => EditorText(schedule) == null);
			ScheduleAppointment added = schedule.Appointments[1];
			Assert.Equal("Lunch", added.Text);
			Assert.Equal("anne", added.Owner);
			Assert.NotEqual(Rectangle.Empty, DrawnBounds(schedule, added));
			Assert.Equal(Rectangle.Empty, DrawnBounds(schedule, bob));
		}

		[Fact]
		public void AnOccurrenceEditedInPlaceBecomesAnExceptionWithTheNewText()
		{
			Schedule schedule = CreateShown();
			schedule.Date = Day.AddDays(1);
			ScheduleAppointment master = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Daily");
			RecurrencePattern pattern = Daily(3, 9, TimeSpan.FromHours(1));
			master.RecurrencePattern = pattern;
			schedule.Appointments.Add(master);
			schedule.Refresh();
			Pump();
			// The occurrence the day view shows.
			ScheduleAppointment second = null;
			foreach (object drawer in (IList)Field(schedule, "drawers"))
				second = (ScheduleAppointment)drawer.GetType().GetProperty("Appointment").GetValue(drawer, null);
			Assert.Equal(RecurrenceState.Occurrence, second.RecurrenceState);
			EditInPlace(schedule, second, "Moved stand-up");
			Assert.Equal(1, pattern.Exceptions.Count);
			Assert.Equal(Day.AddDays(1), pattern.Exceptions[0].OriginalDate);
			Assert.Equal(RecurrenceState.Exception, second.RecurrenceState);
			Assert.Equal("Moved stand-up", second.Text);
			Assert.Equal("Daily", master.Text);
		}

		[Fact]
		public void InTheStandardStyleOnlyTheSelectedAppointmentTakesTheSelectionColours()
		{
			Schedule schedule = CreateShown();
			schedule.VisualStyle = VisualStyle.Standard;
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			ScheduleAppointment eleven = new ScheduleAppointment(Day.AddHours(11), Day.AddHours(12), "Review");
			schedule.Appointments.Add(nine);
			schedule.Appointments.Add(eleven);
			schedule.Refresh();
			Pump();
			// Laid out in the day view first, then in the week view, whose cells keep the bar look.
			schedule.View = ScheduleView.WeekView;
			schedule.Refresh();
			Pump();
			Color unselected = PaintedColour(schedule, nine);
			Assert.Equal(unselected, PaintedColour(schedule, eleven));
			schedule.SelectedAppointments.Add(nine);
			schedule.Refresh();
			Pump();
			Assert.NotEqual(unselected, PaintedColour(schedule, nine));
			Assert.Equal(unselected, PaintedColour(schedule, eleven));
		}

		[Fact]
		public void InTheClassicWorkWeekViewOnlyTheSelectedAppointmentIsFramed()
		{
			Schedule schedule = CreateShown(s => { s.View = ScheduleView.WorkWeek; s.VisualStyle = VisualStyle.Standard; });
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			ScheduleAppointment eleven = new ScheduleAppointment(Day.AddHours(11), Day.AddHours(12), "Review");
			schedule.Appointments.Add(eleven);
			schedule.SelectedAppointments.Add(nine);
			schedule.Refresh();
			Pump();
			using (Bitmap bitmap = new Bitmap(schedule.Width, schedule.Height))
			{
				schedule.DrawToBitmap(bitmap, new Rectangle(0, 0, schedule.Width, schedule.Height));
				// Five pixels above an hour's slot: the top of the frame over the selected appointment, the slot above
				// elsewhere.
				Func<int, Color> above = hour => bitmap.GetPixel(SlotBounds(schedule, hour).Left + SlotBounds(schedule, hour).Width / 2, SlotBounds(schedule, hour).Top - 5);
				Assert.NotEqual(above(14), above(9));
				Assert.Equal(above(14), above(11));
				// The appointment not selected still shows its text: dark pixels inside its borders.
				Rectangle review = DrawnBounds(schedule, eleven);
				int dark = 0;
				for (int y = review.Top + 2; y < review.Bottom - 2; y++)
					for (int x = review.Left + 8; x < review.Right - 2; x++)
						if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f)
							dark++;
				Assert.True(dark > 20, dark + " dark pixels");
			}
		}

		[Fact]
		public void NonWorkingHoursTakeTheColoursOfTheVisualStyle()
		{
			Schedule schedule = CreateShown(s => s.VisualStyle = VisualStyle.Office2007);
			Func<Color> evening = () =>
			{
				using (Bitmap bitmap = new Bitmap(schedule.Width, schedule.Height))
				{
					schedule.DrawToBitmap(bitmap, new Rectangle(0, 0, schedule.Width, schedule.Height));
					// six in the evening, outside the default working hours
					Rectangle slot = SlotBounds(schedule, 18);
					return bitmap.GetPixel(slot.Left + 100, slot.Top + slot.Height / 2);
				}
			};
			Assert.Equal(Color.FromArgb(230, 237, 247).ToArgb(), evening().ToArgb());
			schedule.VisualStyle = VisualStyle.Standard;
			Pump();
			Assert.Equal(Color.FromArgb(192, 192, 0).ToArgb(), evening().ToArgb());
		}

		[Fact]
		public void TheTimeNavigatorKeepsTheBackColourAUserGaveItInTheVS2010Style()
		{
			Schedule schedule = CreateShown(s => s.VisualStyle = VisualStyle.VS2010);
			// Left as it is, the time navigator shows the style's colour and writes nothing into the layout.
			Assert.Equal(Color.FromArgb(247, 248, 249), schedule.TimeNavigatorFormatStyle.BackColor);
			Assert.False(schedule.ShouldSerializeTimeNavigatorFormatStyle());
			schedule.TimeNavigatorFormatStyle.BackColor = Color.Red;
			schedule.VisualStyle = VisualStyle.Office2007;
			schedule.VisualStyle = VisualStyle.VS2010;
			Pump();
			Assert.Equal(Color.Red, schedule.TimeNavigatorFormatStyle.BackColor);
		}

		// The colour the schedule paints near the right end of an appointment, clear of its text.
		private static Color PaintedColour(Schedule schedule, ScheduleAppointment appointment)
		{
			Rectangle bounds = DrawnBounds(schedule, appointment);
			using (Bitmap bitmap = new Bitmap(schedule.Width, schedule.Height))
			{
				schedule.DrawToBitmap(bitmap, new Rectangle(0, 0, schedule.Width, schedule.Height));
				return bitmap.GetPixel(bounds.Right - 8, bounds.Top + bounds.Height / 2);
			}
		}

		[Fact]
		public void TheVerticalScrollBarMovesTheDayViewBySlots()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			schedule.Refresh();
			Pump();
			int top = DrawnBounds(schedule, nine).Top;
			object bar = typeof(Schedule).GetProperty("VertScrollBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(schedule, null);
			PropertyInfo value = bar.GetType().GetProperty("Value");
			value.SetValue(bar, (int)value.GetValue(bar, null) + 2, null);
			typeof(Schedule).GetMethod("OnVerticalScroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(schedule, new object[] { ScrollEventType.EndScroll });
			Pump();
			Assert.Equal(top - 2 * (int)Field(schedule, "slotHeight"), DrawnBounds(schedule, nine).Top);
		}

		[Fact]
		public void InRightToLeftLayoutTheDayViewEndsAtTheRightBorderAndTheVerticalScrollBarStaysBelowTheDayHeader()
		{
			Schedule schedule = CreateShown();
			Rectangle leftToRight = schedule.ClientRectangle;
			Control bar = (Control)typeof(Schedule).GetProperty("VertScrollBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(schedule, null);
			Rectangle barLeftToRight = bar.Bounds;
			schedule.RightToLeft = RightToLeft.Yes;
			Pump();
			// The vertical bar moves to the left; the area beside it keeps its width.
			Assert.Equal(leftToRight.Width, schedule.ClientRectangle.Width);
			Assert.True(schedule.ClientRectangle.Right <= schedule.Width);
			// The bar starts below the day header as before.
			Assert.Equal(barLeftToRight.Top, bar.Top);
			Assert.Equal(barLeftToRight.Height, bar.Height);
		}

		[Fact]
		public void ADraggedAppointmentMovesByTheSlotsThePointerMoved()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			schedule.Refresh();
			Pump();
			Rectangle bounds = DrawnBounds(schedule, nine);
			Rectangle eleven = SlotBounds(schedule, 11);
			// Taken by its second slot (9:30) and let go over the slot of 11:30.
			Point from = schedule.PointToScreen(new Point(bounds.Left + bounds.Width / 2, bounds.Top + eleven.Height * 3 / 2));
			Point to = schedule.PointToScreen(new Point(bounds.Left + bounds.Width / 2, eleven.Top + eleven.Height * 3 / 2));
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XDrag(from, to);
			Until(() => nine.StartTime != Day.AddHours(9));
			Assert.Equal(Day.AddHours(11), nine.StartTime);
			Assert.Equal(Day.AddHours(12), nine.EndTime);
			Pump();
			// The selected appointment's bounds take its 5-pixel grips above and below.
			Assert.Equal(eleven.Top - 5, DrawnBounds(schedule, nine).Top);
		}

		[Fact]
		public void AnAppointmentDraggedByItsBottomEdgeEndsWithTheSlotUnderThePointer()
		{
			Schedule schedule = CreateShown(s => s.View = ScheduleView.WorkWeek);
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			schedule.Refresh();
			Pump();
			// The work-week view shows the working days of the date's week, Monday to Friday.
			Assert.Equal(5, schedule.Dates.Count);
			Assert.Equal(Day.AddDays(4), schedule.Dates[4]);
			Rectangle bounds = DrawnBounds(schedule, nine);
			Rectangle twelve = SlotBounds(schedule, 12);
			Point from = schedule.PointToScreen(new Point(bounds.Left + bounds.Width / 2, bounds.Bottom - 2));
			Point to = schedule.PointToScreen(new Point(twelve.Left + 10, twelve.Top + 2));
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XDrag(from, to);
			Until(() => nine.EndTime != Day.AddHours(10));
			Assert.Equal(Day.AddHours(9), nine.StartTime);
			Assert.Equal(Day.AddHours(12.5), nine.EndTime);
		}

		[Fact]
		public void InTheDayViewAnAppointmentDraggedByItsBottomEdgeIsLengthened()
		{
			// Shown in the week view first, as from the property grid, then in the day view.
			Schedule schedule = CreateShown(s => s.View = ScheduleView.WeekView);
			ScheduleAppointment nine = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			schedule.Appointments.Add(nine);
			schedule.Refresh();
			Pump();
			schedule.View = ScheduleView.DayView;
			schedule.Refresh();
			Pump();
			Rectangle bounds = DrawnBounds(schedule, nine);
			Rectangle twelve = SlotBounds(schedule, 12);
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XDrag(schedule.PointToScreen(new Point(bounds.Left + bounds.Width / 2, bounds.Bottom - 2)), schedule.PointToScreen(new Point(twelve.Left + 10, twelve.Top + 2)));
			Until(() => nine.EndTime != Day.AddHours(10));
			Assert.Equal(Day.AddHours(9), nine.StartTime);
			Assert.Equal(Day.AddHours(12.5), nine.EndTime);
		}

		[Fact]
		public void AnAppointmentResizedOntoAnotherAppointmentIsLengthened()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment noon = new ScheduleAppointment(Day.AddHours(12), Day.AddHours(13.5), "Lunch");
			schedule.Appointments.Add(noon);
			schedule.Appointments.Add(new ScheduleAppointment(Day.AddHours(14), Day.AddHours(15), "Review"));
			schedule.Refresh();
			Pump();
			Rectangle bounds = DrawnBounds(schedule, noon);
			Rectangle two = SlotBounds(schedule, 14);
			// The bottom edge dragged down two slots and let go over the other appointment.
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XDrag(schedule.PointToScreen(new Point(bounds.Left + bounds.Width / 2, bounds.Bottom - 2)), schedule.PointToScreen(new Point(two.Left + two.Width / 4, two.Top + two.Height / 2)));
			Until(() => noon.EndTime != Day.AddHours(13.5));
			Assert.Equal(Day.AddHours(12), noon.StartTime);
			Assert.Equal(Day.AddHours(14.5), noon.EndTime);
		}

		[Fact]
		public void AnOccurrenceLaidOutAgainInTheOffice2007DayViewFillsItsSlot()
		{
			Schedule schedule = CreateShown(s =>
			{
				s.VisualStyle = VisualStyle.Office2007;
				s.ClockStyle = ClockStyle.None;
			});
			ScheduleAppointment daily = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(9.5), "Stand-up");
			RecurrencePattern pattern = Daily(2, 9, TimeSpan.FromMinutes(30));
			daily.RecurrencePattern = pattern;
			schedule.Appointments.Add(daily);
			// To the month view and back, as from the property grid: the day view lays out a new occurrence once.
			schedule.View = ScheduleView.MonthView;
			Pump();
			schedule.View = ScheduleView.DayView;
			Pump();
			// viewAppointments: the occurrences of the day laid out last
			Assert.Equal(SlotBounds(schedule, 9).Height, DrawnBounds(schedule, (ScheduleAppointment)((IList)Field(schedule, "viewAppointments"))[0]).Height);
		}

		[Fact]
		public void SavedAppointmentsLoadIntoAnotherSchedule()
		{
			Schedule source = CreateShown();
			Form first = form;
			source.Appointments.Add(new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting"));
			ScheduleAppointment daily = new ScheduleAppointment(Day.AddHours(8), Day.AddHours(8.5), "Stand-up");
			RecurrencePattern pattern = Daily(2, 8, TimeSpan.FromMinutes(30));
			daily.RecurrencePattern = pattern;
			daily.Reminder.Enabled = true;
			source.Appointments.Add(daily);
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			source.SaveAppointments(stream);
			first.Dispose();
			Schedule target = CreateShown();
			stream.Position = 0;
			target.LoadAppointments(stream);
			Pump();
			Assert.Equal(2, target.Appointments.Count);
			Assert.Equal("Team meeting", target.Appointments[0].Text);
			Assert.Equal(Day.AddHours(9), target.Appointments[0].StartTime);
			Assert.Equal(Day.AddHours(10), target.Appointments[0].EndTime);
			// The recurring appointment keeps its pattern and its reminder.
			Assert.True(target.Appointments[1].IsRecurring);
			Assert.True(target.Appointments[1].Reminder.Enabled);
			Assert.Equal(1, target.GetAppointmentsFromDate(Day.AddDays(1)).Length);
		}
			[Fact]
		public void AMovedOccurrenceOfADailyAppointmentBecomesAnExceptionOnItsNewDay()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment master = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Daily");
			RecurrencePattern pattern = Daily(3, 9, TimeSpan.FromHours(1));
			master.RecurrencePattern = pattern;
			schedule.Appointments.Add(master);
			schedule.View = ScheduleView.WeekView;
			schedule.Refresh();
			Pump();
			// The week shows the three occurrences, one a day.
			Assert.Equal(new[] { Day, Day.AddDays(1), Day.AddDays(2) }, DrawnStarts(schedule, "Daily").ConvertAll(t => t.Date).ToArray());
			ScheduleAppointment second = schedule.GetAppointmentsFromDate(Day.AddDays(1))[0];
			Assert.Equal(RecurrenceState.Occurrence, second.RecurrenceState);
			second.Move(Day.AddDays(3).AddHours(15), Day.AddDays(3).AddHours(16));
			Pump();
			Assert.Equal(1, pattern.Exceptions.Count);
			Assert.Equal(Day.AddDays(1), pattern.Exceptions[0].OriginalDate);
			Assert.Equal(RecurrenceState.Exception, second.RecurrenceState);
			Assert.Equal(new[] { Day.AddHours(9), Day.AddDays(2).AddHours(9), Day.AddDays(3).AddHours(15) }, DrawnStarts(schedule, "Daily").ToArray());
		}

		[Fact]
		public void ABoundRowsRecurrenceInfoShowsItsOccurrences()
		{
			RecurrencePattern pattern = Daily(3, 9, TimeSpan.FromHours(1));
			Schedule schedule = CreateShown();
			System.Data.DataTable table = new System.Data.DataTable();
			table.Columns.Add("Start", typeof(DateTime));
			table.Columns.Add("End", typeof(DateTime));
			table.Columns.Add("Subject", typeof(string));
			table.Columns.Add("Recurrence", typeof(string));
			table.Rows.Add(Day.AddHours(9), Day.AddHours(10), "Daily", pattern.ToString());
			schedule.StartTimeMember = "Start";
			schedule.EndTimeMember = "End";
			schedule.TextMember = "Subject";
			schedule.RecurrenceInfoMember = "Recurrence";
			schedule.DataSource = table;
			schedule.View = ScheduleView.WeekView;
			schedule.Refresh();
			Pump();
			Assert.Equal(new[] { Day.AddHours(9), Day.AddDays(1).AddHours(9), Day.AddDays(2).AddHours(9) }, DrawnStarts(schedule, "Daily").ToArray());
		}

		[Fact]
		public void AYearlyPatternOnTheSecondMondayOfMarchEndingAfterTwoOccurrencesHasTwo()
		{
			Schedule schedule = CreateShown();
			RecurrencePattern pattern = new RecurrencePattern();
			pattern.BeginEdit();
			pattern.RecurrenceType = RecurrenceType.YearNth;
			pattern.MonthOfYear = 3;
			pattern.DayOfWeek = ScheduleDayOfWeek.Monday;
			pattern.OccurrenceInMonth = OccurrenceInMonth.Second;
			pattern.Occurrences = 2;
			pattern.PatternStartDate = Day;
			pattern.StartTime = TimeSpan.FromHours(9);
			pattern.Duration = TimeSpan.FromHours(1);
			pattern.EndEdit();
			ScheduleAppointment master = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Yearly");
			master.RecurrencePattern = pattern;
			schedule.Appointments.Add(master);
			ScheduleAppointment[] occurrences = pattern.GetOccurrences(new DateRange(Day, Day.AddYears(5)));
			Assert.Equal(new[] { Day.AddHours(9), new DateTime(2025, 3, 10, 9, 0, 0) }, Array.ConvertAll(occurrences, a => a.StartTime));
		}

		[Fact]
		public void ARemovedOccurrenceIsDeletedFromItsPatternOnly()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment master = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Daily");
			RecurrencePattern pattern = Daily(3, 9, TimeSpan.FromHours(1));
			master.RecurrencePattern = pattern;
			schedule.Appointments.Add(master);
			List<ScheduleAppointment> asked = new List<ScheduleAppointment>();
			schedule.RemovingRecurrentAppointment += delegate(object sender, RemovingRecurrentAppointmentEventArgs e) { asked.Add(e.RecurrentAppointment); };
			schedule.View = ScheduleView.WeekView;
			schedule.Appointments.Remove(schedule.GetAppointmentsFromDate(Day.AddDays(1))[0]);
			schedule.Refresh();
			Pump();
			Assert.Equal(new[] { master }, asked.ToArray());
			Assert.True(pattern.Exceptions[0].Deleted);
			Assert.Equal(new[] { Day.AddHours(9), Day.AddDays(2).AddHours(9) }, DrawnStarts(schedule, "Daily").ToArray());
			Assert.Equal(1, schedule.Appointments.Count);
		}

		[Fact]
		public void EachOwnersAppointmentsArePlacedInTheOwnersOwnColumn()
		{
			Schedule schedule = CreateShown();
			schedule.Owners.Add("anne", "Anne");
			schedule.Owners.Add("bob", "Bob");
			ScheduleAppointment anne = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Anne's");
			anne.Owner = "anne";
			ScheduleAppointment bob = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Bob's");
			bob.Owner = "bob";
			schedule.Appointments.Add(anne);
			schedule.Appointments.Add(bob);
			// Switched to one column an owner once the appointments are there, as from the property grid.
			schedule.MultiOwner = true;
			schedule.Refresh();
			Pump();
			Dictionary<object, Rectangle> columns = new Dictionary<object, Rectangle>();
			foreach (object day in (IEnumerable)Field(schedule, "shownDays"))
			{
				ScheduleAppointmentOwner owner = (ScheduleAppointmentOwner)day.GetType().GetProperty("Owner").GetValue(day, null);
				columns[owner.Value] = (Rectangle)day.GetType().GetField("Bounds").GetValue(day);
			}
			Assert.Equal(2, columns.Count);
			Assert.True(columns["anne"].Right <= columns["bob"].Left);
			// Each appointment lies over its owner's column.
			Rectangle anneBounds = DrawnBounds(schedule, anne);
			Rectangle bobBounds = DrawnBounds(schedule, bob);
			Assert.True(columns["anne"].Contains(anneBounds.Left + anneBounds.Width / 2, anneBounds.Top), anneBounds + " in " + columns["anne"]);
			Assert.True(columns["bob"].Contains(bobBounds.Left + bobBounds.Width / 2, bobBounds.Top), bobBounds + " in " + columns["bob"]);
			// Dragged into Bob's column at the same time, Anne's appointment becomes Bob's.
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XDrag(schedule.PointToScreen(new Point(anneBounds.Left + anneBounds.Width / 2, anneBounds.Top + 15)),
				schedule.PointToScreen(new Point(columns["bob"].Left + columns["bob"].Width / 2, anneBounds.Top + 15)));
			Until(() => "bob".Equals(anne.Owner));
			Assert.Equal("bob", anne.Owner);
			Assert.Equal(Day.AddHours(9), anne.StartTime);
		}

		[Fact]
		public void AnAppointmentEditedInPlaceOrDroppedIsWrittenBackToItsBoundRow()
		{
			Schedule schedule = CreateShown(BindReviewAndDentist);
			System.Data.DataTable table = (System.Data.DataTable)schedule.DataSource;
			ScheduleAppointment review = schedule.GetAppointmentsFromDate(Day)[0];
			Assert.Equal("Review", review.Text);
			EditInPlace(schedule, review, "Design review");
			Assert.Equal("Design review", table.Rows[0]["Subject"]);
			// Dropped two slots further down.
			Rectangle bounds = DrawnBounds(schedule, review);
			Point target = schedule.PointToScreen(new Point(bounds.Left + 10, SlotBounds(schedule, 10).Top + 2));
			typeof(Schedule).GetField("ownDragRunning", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(schedule, true);
			typeof(Schedule).GetField("draggedAppointment", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(schedule, review);
			DragEventArgs args = new DragEventArgs(new DataObject(review), 0, target.X, target.Y, DragDropEffects.Move, DragDropEffects.Move);
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(schedule, new object[] { args });
			Assert.Equal(Day.AddHours(10), table.Rows[0]["Start"]);
			Assert.Equal(Day.AddHours(11), table.Rows[0]["End"]);
		}

		[Fact]
		public void ARemovedBoundAppointmentDeletesItsRowAndTheNextRowsAppointmentStillWritesToItsOwnRow()
		{
			Schedule schedule = CreateShown(BindReviewAndDentist);
			System.Data.DataTable table = (System.Data.DataTable)schedule.DataSource;
			ScheduleAppointment review = schedule.GetAppointmentsFromDate(Day)[0];
			schedule.Appointments.Remove(review);
			Assert.Equal(1, table.Rows.Count);
			Assert.Equal("Dentist", table.Rows[0]["Subject"]);
			schedule.Appointments[0].Text = "Doctor";
			Assert.Equal("Doctor", table.Rows[0]["Subject"]);
			Assert.Equal(1, schedule.Appointments.Count);
		}

		[Fact]
		public void AnAppointmentTypedIntoABoundScheduleIsWrittenToANewRow()
		{
			Schedule schedule = CreateShown(BindReviewAndDentist);
			System.Data.DataTable table = (System.Data.DataTable)schedule.DataSource;
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XClickSlot(schedule, 14);
			XDo("type L");
			Until(() => EditorText(schedule) == "L");
			XDo("type unch");
			Until(() => EditorText(schedule) == "Lunch");
			XClickSlot(schedule, 16);
			Until(() => EditorText(schedule) == null);
			Assert.Equal(3, table.Rows.Count);
			Assert.Equal(Day.AddHours(14), table.Rows[2]["Start"]);
			Assert.Equal("Lunch", table.Rows[2]["Subject"]);
			Assert.Equal(3, schedule.Appointments.Count);
		}

		[Fact]
		public void AFormatConditionColoursAndAFilterShowsOnlyTheBoundRowsThatMeetThem()
		{
			Schedule schedule = CreateShown();
			BindReviewAndDentist(schedule);
			// A format condition colours the rows that meet it.
			ScheduleFormatCondition home = new ScheduleFormatCondition(schedule.Fields["Kind"], ConditionOperator.Equal, "home");
			home.FormatStyle.BackColor = Color.Red;
			schedule.FormatConditions.Add(home);
			schedule.Refresh();
			Pump();
			Assert.Equal(new[] { "Dentist", "Review" }, DrawnTexts(schedule));
			Assert.Equal(Color.Red, DrawnBackColor(schedule, "Dentist"));
			Assert.NotEqual(Color.Red, DrawnBackColor(schedule, "Review"));
			schedule.FilterCondition = new ScheduleFilterCondition(schedule.Fields["Kind"], ConditionOperator.Equal, "work");
			schedule.Refresh();
			Pump();
			Assert.Equal(new[] { "Review" }, DrawnTexts(schedule));
			Assert.Equal(1, schedule.Appointments.Count);
			// Without the filter every row is an appointment again.
			schedule.FilterCondition = null;
			schedule.Refresh();
			Pump();
			Assert.Equal(new[] { "Dentist", "Review" }, DrawnTexts(schedule));
		}

		// The back colour the view gives the appointment with this text, before any selection colours.
		private static Color DrawnBackColor(Schedule schedule, string text)
		{
			foreach (object drawer in (IList)Field(schedule, "drawers"))
			{
				Type type = drawer.GetType();
				if (((ScheduleAppointment)type.GetProperty("Appointment").GetValue(drawer, null)).Text != text)
					continue;
				type.GetProperty("FormatStyle").GetValue(drawer, null);
				return (Color)type.GetField("BackColor", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(drawer);
			}
			return Color.Empty;
		}

		// Binds the schedule to two rows with a Kind field: a work review at 9:00 and a dentist at 11:00.
		private static void BindReviewAndDentist(Schedule schedule)
		{
			System.Data.DataTable table = new System.Data.DataTable();
			table.Columns.Add("Start", typeof(DateTime));
			table.Columns.Add("End", typeof(DateTime));
			table.Columns.Add("Subject", typeof(string));
			table.Columns.Add("Kind", typeof(string));
			table.Rows.Add(Day.AddHours(9), Day.AddHours(10), "Review", "work");
			table.Rows.Add(Day.AddHours(11), Day.AddHours(12), "Dentist", "home");
			schedule.StartTimeMember = "Start";
			schedule.EndTimeMember = "End";
			schedule.TextMember = "Subject";
			schedule.DataSource = table;
			schedule.RetrieveFields();
		}

		private static string[] DrawnTexts(Schedule schedule)
		{
			List<string> texts = new List<string>();
			foreach (object drawer in (IList)Field(schedule, "drawers"))
			{
				if (!((Rectangle)drawer.GetType().GetField("Bounds").GetValue(drawer)).IsEmpty)
					texts.Add(((ScheduleAppointment)drawer.GetType().GetProperty("Appointment").GetValue(drawer, null)).Text);
			}
			texts.Sort();
			return texts.ToArray();
		}

		[Fact]
		public void ADueReminderRaisesTheReminderEventForItsAppointment()
		{
			Schedule schedule = CreateShown();
			List<ScheduleAppointment> reminded = new List<ScheduleAppointment>();
			schedule.Reminder += delegate(object sender, AppointmentEventArgs e) { reminded.Add(e.Appointment); };
			DateTime soon = DateTime.Now.AddMinutes(10);
			ScheduleAppointment due = new ScheduleAppointment(soon, soon.AddHours(1), "Call");
			ScheduleAppointment later = new ScheduleAppointment(soon.AddHours(3), soon.AddHours(4), "Review");
			schedule.Appointments.Add(due);
			schedule.Appointments.Add(later);
			// Reminded 15 minutes before the start: the call's reminder is due now, the review's in hours.
			later.Reminder.Enabled = true;
			due.Reminder.Enabled = true;
			Wait(1000);
			Assert.Equal(new[] { due }, reminded.ToArray());
		}

		[Fact]
		public void TheRecurrenceFormAddsTheDayAUserTicksToTheHourRangesPattern()
		{
			Schedule schedule = CreateShown();
			ScheduleHourRange range = new ScheduleHourRange(ScheduleDayOfWeek.Monday, TimeSpan.FromHours(8), TimeSpan.FromHours(12));
			WorkingHourRecurrencePattern pattern = new WorkingHourRecurrencePattern();
			pattern.BeginEdit();
			pattern.RecurrenceType = RecurrenceType.Weekly;
			pattern.DayOfWeek = ScheduleDayOfWeek.Monday;
			pattern.PatternStartDate = Day;
			pattern.StartTime = TimeSpan.FromHours(8);
			pattern.Duration = TimeSpan.FromHours(4);
			pattern.EndEdit();
			// The user ticks Friday in the open form and presses OK, with real clicks; the closed form is disposed.
			int step = 0;
			Form shown = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 500;
			timer.Tick += delegate
			{
				Form dialog = null;
				foreach (Form open in OpenForms())
				{
					if (open is RecurrenceForm && open.Visible)
						dialog = shown = open;
				}
				if (dialog == null)
					return;
				CheckBox friday = (CheckBox)dialog.GetType().GetField("chcFriday", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				if (step == 0)
					XClick(dialog, "chcFriday");
				// OK once the click on Friday has been taken (a loaded machine takes it late)
				else if (step == 1 && !friday.Checked)
					return;
				else if (step == 1)
					XClick(dialog, "btnOk");
				else if (step > 20)
					dialog.Close();
				step++;
			};
			timer.Start();
			object edited;
			try
			{
				edited = new Design.RecurrencePatternEditor().EditValue(new EditContext(range), new EditContext(range), pattern);
			}
			finally
			{
				timer.Stop();
			}
			Assert.True(shown.IsDisposed);
			Assert.Same(pattern, edited);
			Assert.Equal(ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Friday, pattern.DayOfWeek);
			Assert.Equal(RecurrenceType.Weekly, pattern.RecurrenceType);
		}

		[Fact]
		public void TheRecurrenceFormKeepsAMonthlyPatternWhenItsValuesCannotBeRead()
		{
			Schedule schedule = CreateShown();
			ScheduleHourRange range = new ScheduleHourRange(ScheduleDayOfWeek.Monday, TimeSpan.FromHours(8), TimeSpan.FromHours(12));
			WorkingHourRecurrencePattern pattern = new WorkingHourRecurrencePattern();
			pattern.BeginEdit();
			pattern.RecurrenceType = RecurrenceType.Monthly;
			pattern.DayOfMonth = 20;
			pattern.Interval = 2;
			pattern.PatternStartDate = Day;
			pattern.StartTime = TimeSpan.FromHours(8);
			pattern.Duration = TimeSpan.FromHours(4);
			pattern.EndEdit();
			// The user picks Daily, types an interval that is no number and presses OK; the message is
			// closed, and the form, still open, is cancelled.
			int step = 0;
			bool told = false, cancelled = false;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 500;
			timer.Tick += delegate
			{
				Form dialog = null;
				foreach (Form open in new List<Form>(OpenForms()))
				{
					if (open.GetType().Name.IndexOf("MessageBox", StringComparison.Ordinal) >= 0)
					{
						told = true;
						open.Close();
						return;
					}
					if (open is RecurrenceForm && open.Visible)
						dialog = open;
				}
				if (dialog == null)
					return;
				RadioButton daily = (RadioButton)dialog.GetType().GetField("rbtDaily", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				if (step == 0)
					XClick(dialog, "rbtDaily");
				else if (step == 1 && !daily.Checked)
					return;
				else if (step == 1)
				{
					((TextBox)dialog.GetType().GetField("txtDailyRecurrenceInterval", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = "x";
					XClick(dialog, "btnOk");
				}
				else if (told && !cancelled)
				{
					cancelled = true;
					XClick(dialog, "btnCancel");
				}
				else if (step > 20)
					dialog.Close();
				step++;
			};
			timer.Start();
			try
			{
				new Design.RecurrencePatternEditor().EditValue(new EditContext(range), new EditContext(range), pattern);
			}
			finally
			{
				timer.Stop();
			}
			Assert.True(told);
			Assert.True(cancelled);
			Assert.Equal(RecurrenceType.Monthly, pattern.RecurrenceType);
			Assert.Equal(20, pattern.DayOfMonth);
			Assert.Equal(2, pattern.Interval);
		}

		// A click through the X server on the centre of a form's control.
		private static void XClick(Form form, string controlName)
		{
			Control control = (Control)form.GetType().GetField(controlName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
			XClick(control, new Point(control.Width / 2, control.Height / 2));
		}

		// The property grid's context for a value edited on an hour range.
		private class EditContext : System.ComponentModel.ITypeDescriptorContext
		{
			private readonly object instance;
			public EditContext(object instance) { this.instance = instance; }
			public System.ComponentModel.IContainer Container { get { return null; } }
			public object Instance { get { return instance; } }
			public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService(Type serviceType) { return null; }
		}

		[Fact]
		public void WorkingHoursFollowTheWorkTimesUntilTheSchemaHoldsARange()
		{
			Schedule schedule = CreateShown();
			// Monday: working from WorkStartTime (8:00) to WorkEndTime (17:00).
			Assert.False(IsWorkingSlot(schedule, 7));
			Assert.True(IsWorkingSlot(schedule, 9));
			Assert.True(IsWorkingSlot(schedule, 11));
			schedule.WorkingHourSchema.WorkingHoursRange.Add(new ScheduleHourRange(ScheduleDayOfWeek.Monday, TimeSpan.FromHours(10), TimeSpan.FromHours(12)));
			schedule.Refresh();
			Pump();
			Assert.False(IsWorkingSlot(schedule, 9));
			Assert.True(IsWorkingSlot(schedule, 11));
		}

		[Fact]
		public void EachOwnersColumnFollowsTheOwnersOwnWorkingHours()
		{
			Schedule schedule = CreateShown();
			schedule.Owners.Add("anne", "Anne");
			schedule.Owners.Add("bob", "Bob");
			schedule.MultiOwner = true;
			schedule.WorkingHourSchema.WorkingHoursRange.Add(new ScheduleHourRange(ScheduleDayOfWeek.Monday, TimeSpan.FromHours(8), TimeSpan.FromHours(17)));
			schedule.Owners[(object)"anne"].WorkingHourSchema.WorkingHoursRange.Add(new ScheduleHourRange(ScheduleDayOfWeek.Monday, TimeSpan.FromHours(8), TimeSpan.FromHours(12), false));
			schedule.Refresh();
			Pump();
			Assert.False(IsWorkingSlot(schedule, 9, "anne"));
			Assert.True(IsWorkingSlot(schedule, 13, "anne"));
			Assert.True(IsWorkingSlot(schedule, 9, "bob"));
		}

		// Whether the day view marks the slot that starts at this hour of the shown day as working time.
		private static bool IsWorkingSlot(Schedule schedule, int hour, object owner = null)
		{
			foreach (object day in (IEnumerable)Field(schedule, "shownDays"))
			{
				if (owner != null && !owner.Equals(((ScheduleAppointmentOwner)day.GetType().GetProperty("Owner").GetValue(day, null)).Value))
					continue;
				foreach (object slot in (IEnumerable)day.GetType().GetProperty("Slots", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(day, null))
				{
					Type type = slot.GetType();
					DateTime start = (DateTime)type.GetMethod("GetIntervalStartTime", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(slot, null);
					if (start == Day.AddHours(hour))
						return (bool)type.GetMethod("GetIsWorkingTime", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(slot, null);
				}
			}
			throw new InvalidOperationException("no slot at " + hour);
		}

		[Fact]
		public void EnsureVisibleScrollsToALateAppointmentAndALayoutFileCarriesTheSettings()
		{
			Schedule schedule = CreateShown();
			Form first = form;
			ScheduleAppointment late = new ScheduleAppointment(Day.AddHours(21), Day.AddHours(22), "Late");
			schedule.Appointments.Add(late);
			schedule.Refresh();
			Pump();
			Assert.Equal(new[] { late }, schedule.GetAppointmentsFromRange(new DateRange(Day, Day.AddDays(1))));
			Assert.True(DrawnBounds(schedule, late).IsEmpty);
			schedule.EnsureVisible(late);
			schedule.Refresh();
			Pump();
			Rectangle bounds = DrawnBounds(schedule, late);
			Assert.False(bounds.IsEmpty);
			Assert.True(schedule.ClientRectangle.Contains(bounds));
			// The view, the owners and the working hours go through a layout file to another schedule.
			schedule.View = ScheduleView.WeekView;
			schedule.Owners.Add("anne", "Anne");
			schedule.WorkStartTime = TimeSpan.FromHours(7);
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			schedule.SaveLayoutFile(stream);
			Schedule other = CreateShown();
			first.Dispose();
			stream.Position = 0;
			other.LoadLayoutFile(stream);
			Assert.Equal(ScheduleView.WeekView, other.View);
			Assert.Equal("Anne", other.Owners[0].Text);
			Assert.Equal(TimeSpan.FromHours(7), other.WorkStartTime);
		}

		[Fact]
		public void ThePrintDocumentDrawsTheDayWeekAndMonthPagesWithTheirAppointments()
		{
			Schedule schedule = CreateShown();
			ScheduleAppointment meeting = new ScheduleAppointment(Day.AddHours(9), Day.AddHours(10), "Team meeting");
			foreach (ScheduleView view in new[] { ScheduleView.WeekView, ScheduleView.MonthView, ScheduleView.DayView, ScheduleView.WeekView, ScheduleView.MonthView })
			{
				// From the day page on without clocks, as the example shows the schedule.
				if (view == ScheduleView.DayView)
					schedule.ClockStyle = ClockStyle.None;
				schedule.View = view;
				Bitmap empty = PrintedPage(schedule);
				schedule.Appointments.Add(meeting);
				Bitmap page = PrintedPage(schedule);
				schedule.Appointments.Remove(meeting);
				// Below the page header the page differs where the appointment is printed.
				int changed = 0;
				for (int y = 175; y < 1050; y++)
				{
					for (int x = 50; x < 800; x++)
					{
						if (page.GetPixel(x, y) != empty.GetPixel(x, y))
							changed++;
					}
				}
				Assert.True(changed > 100, view + ", " + schedule.ClockStyle + ": " + changed);
			}
		}

		// The first page a print preview shows, drawn by the document's own page handler (no printer here).
		private static Bitmap PrintedPage(Schedule schedule)
		{
			schedule.Refresh();
			Pump();
			SchedulePrintDocument document = new SchedulePrintDocument();
			document.Schedule = schedule;
			Bitmap page = new Bitmap(850, 1100);
			using (Graphics g = Graphics.FromImage(page))
			{
				g.Clear(Color.White);
				typeof(System.Drawing.Printing.PrintDocument).GetMethod("OnBeginPrint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(document, new object[] { new System.Drawing.Printing.PrintEventArgs() });
				System.Drawing.Printing.PrintPageEventArgs e = new System.Drawing.Printing.PrintPageEventArgs(g, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), new System.Drawing.Printing.PageSettings());
				typeof(System.Drawing.Printing.PrintDocument).GetMethod("OnPrintPage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(document, new object[] { e });
				Assert.False(e.HasMorePages);
			}
			return page;
		}

		[Fact]
		public void TheDesignerDialogShowsTheSchedulesPropertiesAndAddsALayoutOnItsLayoutPageAndIsDisposed()
		{
			// The dialog the designer's Edit verb opens, on a schedule of a design surface as a form designer holds it.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			System.ComponentModel.Design.DesignSurface surface = new System.ComponentModel.Design.DesignSurface(typeof(Form));
			System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
			Schedule schedule = WhileClosingNotice(() => (Schedule)host.CreateComponent(typeof(Schedule)));
			Form dialog = null;
			object shown = null;
			int step = 0, waited = 0;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 500;
			timer.Tick += delegate
			{
				foreach (Form open in OpenForms())
					if (open.GetType().Name == "JNSN")
						dialog = open;
				if (dialog == null || !dialog.Visible)
					return;
				TabControl tabs = FindControl<TabControl>(dialog);
				// Each click waits for the previous one to be taken (a loaded machine takes it late).
				if (tabs == null || (step == 1 && tabs.SelectedIndex != 1) || (step == 2 && schedule.Layouts.Count == 0)
					|| (step == 3 && schedule.CurrentLayout == null))
				{
					if (++waited < 40)
						return;
				}
				if (step == 0)
				{
					PropertyGrid grid = FindControl<PropertyGrid>(dialog);
					shown = grid != null ? grid.SelectedObject : "";
					// The user opens the layout tab, makes a new layout current and closes with OK, with real clicks.
					Rectangle tab = tabs.GetTabRect(1);
					XClick(tabs, new Point(tab.Left + tab.Width / 2, tab.Top + tab.Height / 2));
				}
				else if (step == 1)
				{
					Button add = FindButton(tabs.SelectedTab, "New layout");
					XClick(add, new Point(add.Width / 2, add.Height / 2));
				}
				else if (step == 2)
				{
					Button current = FindButton(tabs.SelectedTab, "Set as current");
					XClick(current, new Point(current.Width / 2, current.Height / 2));
				}
				else if (step == 3)
				{
					XClick(dialog, "Button2");
				}
				else if (step > 7 && dialog.Visible)
				{
					dialog.Close();
				}
				step++;
			};
			timer.Start();
			try
			{
				((System.ComponentModel.Design.ComponentDesigner)host.GetDesigner(schedule)).Verbs[0].Invoke();
			}
			finally
			{
				timer.Stop();
			}
			Assert.True(dialog.IsDisposed);
			Assert.Same(schedule, shown);
			Assert.Equal(1, schedule.Layouts.Count);
			Assert.Equal("Layout1", schedule.Layouts[0].Key);
			Assert.Same(schedule.Layouts[0], schedule.CurrentLayout);
			surface.Dispose();
		}

		private static Button FindButton(Control parent, string text)
		{
			foreach (Control child in parent.Controls)
			{
				Button found = child is Button && child.Text == text ? (Button)child : FindButton(child, text);
				if (found != null)
					return found;
			}
			return null;
		}

		// A click through the X server at a point of a control.
		private static void XClick(Control control, Point point)
		{
			Point p = control.PointToScreen(point);
			System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("xdotool", "mousemove --sync " + p.X + " " + p.Y + " click 1");
			info.UseShellExecute = false;
			System.Diagnostics.Process.Start(info).Dispose();
		}

		private static T FindControl<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				T found = child as T ?? FindControl<T>(child);
				if (found != null)
					return found;
			}
			return null;
		}

		[Fact]
		public void AStoredFilterAppliedToTheScheduleFiltersItsBoundRows()
		{
			Schedule schedule = CreateShown();
			BindReviewAndDentist(schedule);
			ScheduleStoredFilter home = new ScheduleStoredFilter();
			home.Key = "home";
			home.FilterCondition = new ScheduleFilterCondition(schedule.Fields["Kind"], ConditionOperator.Equal, "home");
			schedule.StoredFilters.Add(home);
			schedule.FilterCondition = schedule.StoredFilters[0];
			schedule.Refresh();
			Pump();
			Assert.Equal(new[] { "Dentist" }, DrawnTexts(schedule));
		}

		[Fact]
		public void ANegatedFilterShowsTheBoundRowsThatDoNotMeetIt()
		{
			Schedule schedule = CreateShown();
			BindReviewAndDentist(schedule);
			ScheduleFilterCondition notHome = new ScheduleFilterCondition(schedule.Fields["Kind"], ConditionOperator.Equal, "home");
			notHome.Negation = true;
			schedule.FilterCondition = notHome;
			schedule.Refresh();
			Pump();
			Assert.Equal(new[] { "Review" }, DrawnTexts(schedule));
		}

		[Fact]
		public void AFieldThatTheScheduleContainsIsFoundByItsKeyInAnyCase()
		{
			Schedule schedule = CreateShown();
			BindReviewAndDentist(schedule);
			Assert.True(schedule.Fields.Contains("kind"));
			schedule.FilterCondition = new ScheduleFilterCondition(schedule.Fields["kind"], ConditionOperator.Equal, "home");
			schedule.Refresh();
			Pump();
			Assert.Equal(new[] { "Dentist" }, DrawnTexts(schedule));
		}

		[Fact]
		public void LayoutDataSetAfterTheOwnersKeepsTheOwners()
		{
			Schedule source = CreateShown();
			string layout = source.LayoutData;
			form.Dispose();
			// As a form's InitializeComponent does: the owners first, then the layout data, which holds no owners.
			Schedule schedule = CreateShown(s =>
			{
				s.Owners.Add(new ScheduleAppointmentOwner("anna", "Anna"));
				s.LayoutData = layout;
			});
			Assert.Equal(1, schedule.Owners.Count);
			Assert.Equal("Anna", schedule.Owners[0].Text);
		}

		[Fact]
		public void AnOwnerTaggedWithAByteEnumIsSavedInTheLayoutAndLoadsBack()
		{
			Schedule schedule = CreateShown();
			schedule.Owners.Add(new ScheduleAppointmentOwner("anna", "Anna"));
			// AceFlags is an enum over byte.
			schedule.Owners[0].Tag = System.Security.AccessControl.AceFlags.Inherited;
			ScheduleLayout layout = schedule.GetLayout();
			schedule.Owners[0].Tag = null;
			schedule.LoadLayout(layout);
			Assert.Equal(System.Security.AccessControl.AceFlags.Inherited, schedule.Owners[0].Tag);
		}

		[Fact]
		public void AnOwnerInsertedBeforeOthersMovesTheirIndexes()
		{
			Schedule schedule = CreateShown();
			schedule.Owners.Add("anne", "Anne");
			schedule.Owners.Add("bob", "Bob");
			schedule.Owners.Insert(0, new ScheduleAppointmentOwner("carl", "Carl"));
			Assert.Equal(new[] { 0, 1, 2 }, new[] { schedule.Owners[0].Index, schedule.Owners[1].Index, schedule.Owners[2].Index });
		}

		[Fact]
		public void AFilteredFieldGivenAnotherDataMemberFiltersByIt()
		{
			Schedule schedule = CreateShown();
			BindReviewAndDentist(schedule);
			System.Data.DataTable table = (System.Data.DataTable)schedule.DataSource;
			table.Columns.Add("Place", typeof(string), "IIF(Kind = 'home', 'work', 'home')");
			schedule.FilterCondition = new ScheduleFilterCondition(schedule.Fields["Kind"], ConditionOperator.Equal, "home");
			schedule.Fields["Kind"].DataMember = "Place";
			schedule.Refresh();
			Pump();
			Assert.Equal(new[] { "Review" }, DrawnTexts(schedule));
		}

		[Fact]
		public void NotEqualOnACaseSensitiveFieldMatchesAValueInOtherCase()
		{
			Schedule schedule = CreateShown();
			BindReviewAndDentist(schedule);
			schedule.Fields["Kind"].CompareIgnoreCase = false;
			ScheduleFormatCondition notHome = new ScheduleFormatCondition(schedule.Fields["Kind"], ConditionOperator.NotEqual, "HOME");
			notHome.FormatStyle.BackColor = Color.Red;
			schedule.FormatConditions.Add(notHome);
			schedule.FilterCondition = new ScheduleFilterCondition(schedule.Fields["Kind"], ConditionOperator.NotEqual, "HOME");
			schedule.Refresh();
			Pump();
			Assert.Equal(Color.Red, DrawnBackColor(schedule, "Review"));
			Assert.Equal(Color.Red, DrawnBackColor(schedule, "Dentist"));
			Assert.Equal(new[] { "Dentist", "Review" }, DrawnTexts(schedule));
		}

		[Fact]
		public void ALayoutWhoseCurrentLayoutIsAChildLoadsBack()
		{
			Schedule schedule = CreateShown();
			ScheduleLayout parent = schedule.GetLayout();
			ScheduleLayout child = schedule.GetLayout();
			child.IsCurrentLayout = true;
			parent.ChildLayouts.Add(child);
			ScheduleLayout loaded = ScheduleLayout.FromXMLString(parent.GetXmlString());
			Assert.True(loaded.ChildLayouts[0].IsCurrentLayout);
		}

		// The start times of the appointments with this text that the view lays out, in order.
		private static List<DateTime> DrawnStarts(Schedule schedule, string text)
		{
			List<DateTime> starts = new List<DateTime>();
			foreach (object drawer in (IList)Field(schedule, "drawers"))
			{
				ScheduleAppointment appointment = (ScheduleAppointment)drawer.GetType().GetProperty("Appointment").GetValue(drawer, null);
				if (appointment.Text == text && !((Rectangle)drawer.GetType().GetField("Bounds").GetValue(drawer)).IsEmpty)
					starts.Add(appointment.StartTime);
			}
			starts.Sort();
			return starts;
		}
	}
}
