using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Janus.Windows.TimeLine;
using Janus.Windows.TimeLine.Design;
using Xunit;
using Janus.Windows.Tests;
using static Janus.Windows.Tests.PropertyGridEditor;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Janus.Windows.TimeLine.Tests
{
	// One short test per job of the TimeLine, each on a shown control as a user has it.
	public class TimeLineTests : IDisposable
	{
		// The licence check runs with no key: the first control of the process shows the trial notice, which is
		// closed here as a user closes it, with its button.
		private static int noticesClosed;
		private Form form;
		private static readonly DateTime Day = new DateTime(2024, 3, 11);

		private static void CloseOpenDialogs(string typeName)
		{
			foreach (Form open in new List<Form>(EnumerateForms()))
			{
				if (open.GetType().Name != typeName)
					continue;
				Button button = FindButton(open);
				if (button != null)
					button.PerformClick();
				else
					open.Close();
				if (typeName == "JNSM")
					noticesClosed++;
			}
		}

		// Runs action while a timer closes the dialogs of the given type that it opens.
		private static T WhileClosing<T>(string typeName, Func<T> action)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate { CloseOpenDialogs(typeName); };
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

		private static IEnumerable<Form> EnumerateForms()
		{
			foreach (Form open in Application.OpenForms)
				yield return open;
		}

		private static Button FindButton(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				if (child is Button)
					return (Button)child;
				Button found = FindButton(child);
				if (found != null)
					return found;
			}
			return null;
		}

		private TimeLine CreateShown()
		{
			TimeLine timeLine = Create();
			form.Show();
			Pump();
			return timeLine;
		}

		// The control on a form that is not shown yet; RunModal shows it.
		private TimeLine Create()
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			TimeLine timeLine = WhileClosing("JNSM", () => new TimeLine());
			timeLine.Name = "timeLine1";
			timeLine.Dock = DockStyle.Fill;
			timeLine.FirstDate = Day;
			form = new Form();
			form.ClientSize = new Size(700, 300);
			form.Controls.Add(timeLine);
			form.StartPosition = FormStartPosition.Manual;
			form.Location = new Point(0, 0);
			return timeLine;
		}

		private static void Pump()
		{
			for (int i = 0; i < 5; i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		private static void AddItems(TimeLine timeLine)
		{
			timeLine.Items.Add(new TimeLineItem(Day.AddDays(1), Day.AddDays(3), "Planning"));
			timeLine.Items.Add(new TimeLineItem(Day.AddDays(2), Day.AddDays(5), "Design"));
			timeLine.Items.Add(new TimeLineItem(Day.AddDays(4), Day.AddDays(6), "Build"));
		}

		private static void Repaint(TimeLine timeLine)
		{
			timeLine.Refresh();
			Pump();
		}

		private static void Mouse(Control control, string method, MouseButtons button, Point p)
		{
			MouseEventArgs args = new MouseEventArgs(button, 1, p.X, p.Y, 0);
			typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
		}

		private static Rectangle BoundsOf(TimeLineItem item)
		{
			RectangleF r = (RectangleF)typeof(TimeLineItem).GetField("itemBounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
			return Rectangle.Round(r);
		}

		private static Point Center(TimeLineItem item)
		{
			Rectangle r = BoundsOf(item);
			return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
		}

		// Real input through the X server, as a user gives it: xdotool moves the pointer, clicks and types.
		private static void XDo(string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo("xdotool", arguments);
			info.UseShellExecute = false;
			using (Process process = Process.Start(info))
			{
				if (inModal)
				{
					// The form's own message loop handles the input once the step returns.
					process.WaitForExit();
					return;
				}
				while (!process.HasExited)
				{
					Application.DoEvents();
					Thread.Sleep(10);
				}
			}
			Pump();
		}

		private static bool inModal;

		// Whether the in-place editor's text box has the focus.
		private static bool EditorFocused(TimeLine timeLine)
		{
			foreach (Control child in timeLine.Controls)
			{
				FieldInfo box = child.GetType().GetField("textBox", BindingFlags.Instance | BindingFlags.NonPublic);
				if (box != null && ((Control)box.GetValue(child)).Focused)
					return true;
			}
			return false;
		}

		private static void XDoAsync(string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo("xdotool", arguments);
			info.UseShellExecute = false;
			Process.Start(info).Dispose();
		}

		// Runs the steps one after another, each on a timer tick, while the form is shown modally: keys and
		// clicks then go through the form's message loop, dialog keys included, as in an application.
		private void RunModal(params Action[] steps)
		{
			int next = 0;
			Exception error = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				timer.Stop();
				if (next >= steps.Length)
				{
					form.Close();
					return;
				}
				try
				{
					steps[next++]();
				}
				catch (Exception e)
				{
					error = e;
					form.Close();
					return;
				}
				timer.Start();
			};
			inModal = true;
			timer.Start();
			try
			{
				form.ShowDialog();
			}
			finally
			{
				inModal = false;
				timer.Dispose();
			}
			if (error != null)
				throw new Exception("step " + next + " failed: " + error.Message, error);
		}

		private static Point Screen(Control control, Point p)
		{
			return control.PointToScreen(p);
		}

		private static void XClick(Control control, Point p)
		{
			Point s = Screen(control, p);
			XDo("mousemove " + s.X + " " + s.Y);
			XDo("click 1");
		}

		private static void XDrag(Control control, Point from, Point to)
		{
			Point a = Screen(control, from);
			Point b = Screen(control, to);
			XDo("mousemove " + a.X + " " + a.Y);
			XDo("mousedown 1");
			for (int i = 1; i <= 6; i++)
				XDo("mousemove " + (a.X + (b.X - a.X) * i / 6) + " " + (a.Y + (b.Y - a.Y) * i / 6));
			XDo("mouseup 1");
		}

		public void Dispose()
		{
			if (form != null)
				form.Dispose();
		}

		private static DataTable Tasks()
		{
			DataTable table = new DataTable("Tasks");
			table.Columns.Add("Start", typeof(DateTime));
			table.Columns.Add("End", typeof(DateTime));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Team", typeof(string));
			table.Columns.Add("Hours", typeof(int));
			table.Rows.Add(Day.AddDays(1), Day.AddDays(2), "Write", "Docs", 5);
			table.Rows.Add(Day.AddDays(3), Day.AddDays(4), "Review", "Docs", 3);
			table.Rows.Add(Day.AddDays(2), Day.AddDays(5), "Code", "Dev", 20);
			return table;
		}

		private static void Bind(TimeLine timeLine, DataTable table)
		{
			timeLine.StartTimeMember = "Start";
			timeLine.EndTimeMember = "End";
			timeLine.TextMember = "Name";
			timeLine.DataSource = table;
			timeLine.RetrieveFields();
		}

		[Fact]
		public void GroupsShowTotalsAndExpandAndCollapse()
		{
			TimeLine timeLine = CreateShown();
			Bind(timeLine, Tasks());
			timeLine.Groups.Add(new TimeLineGroup(timeLine.Fields["Team"]));
			TimeLineGroupHeaderTotal total = new TimeLineGroupHeaderTotal();
			total.Field = timeLine.Fields["Hours"];
			total.AggregateFunction = AggregateFunction.Sum;
			timeLine.GroupHeaderTotals.Add(total);
			Repaint(timeLine);
			TimeLineGroupRow[] groups = timeLine.GetGroupRows();
			Assert.Equal(2, groups.Length);
			TimeLineGroupRow docs = Array.Find(groups, g => "Docs".Equals(g.Value));
			Assert.NotNull(docs);
			Assert.Equal(2, docs.GetTimeLineItems().Count);
			Assert.Equal(8, Convert.ToInt32(docs.GetSubTotal(timeLine.Fields["Hours"], AggregateFunction.Sum, null)));
			Point inDocs = Center(timeLine.Items[0]);
			Assert.NotNull(timeLine.GetItemAt(inDocs));

			timeLine.CollapseGroups();
			Repaint(timeLine);
			Assert.False(docs.Expanded);
			Assert.Null(timeLine.GetItemAt(inDocs));
			timeLine.ExpandGroups();
			Repaint(timeLine);
			Assert.True(docs.Expanded);
			Assert.NotNull(timeLine.GetItemAt(Center(timeLine.Items[0])));

			// A click on the first group row (Dev) and the Left key collapse that group.
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XClick(timeLine, new Point(20, timeLine.TimeScalesHeight + 8));
			XDo("key Left");
			Assert.False(Array.Find(groups, g => "Dev".Equals(g.Value)).Expanded);
			Assert.True(docs.Expanded);
		}

		[Fact]
		public void ItemsAreSelectedEditedInPlaceAndDragged()
		{
			TimeLine timeLine = Create();
			AddItems(timeLine);
			TimeLineItem planning = timeLine.Items[0];
			TimeLineItem build = timeLine.Items[2];
			timeLine.MultiSelect = true;
			int selectedByClick = 0, selectedByCtrlClick = 0;
			DateTime start = build.StartTime;
			RunModal(
				() => XDo("windowfocus " + form.Handle.ToInt64()),
				() => XClick(timeLine, Center(planning)),
				() => selectedByClick = timeLine.SelectedItems.Count,
				() => XDo("keydown ctrl"),
				() => XClick(timeLine, Center(build)),
				() => XDo("keyup ctrl"),
				() => selectedByCtrlClick = timeLine.SelectedItems.Count,
				() => XClick(timeLine, Center(planning)),
				() => XDo("key F2"),
				() => Until(() => EditorFocused(timeLine)),
				() => XDo("key ctrl+a"),
				() => XDo("type Kickoff"),
				() => XDo("key Return"),
				() => Until(() => !EditorFocused(timeLine)),
				// A drag from the middle of the bar moves the item by one day (84 pixels).
				// The drag runs in the control's own drag loop, so xdotool gives the whole gesture at once.
				() => XDoAsync("mousemove " + Screen(timeLine, BarMiddle(build)).X + " " + Screen(timeLine, BarMiddle(build)).Y
					+ " mousedown 1 sleep 0.3 mousemove_relative -- 30 0 sleep 0.3 mousemove_relative -- 30 0 sleep 0.3 mousemove_relative -- 24 0 sleep 0.3 mouseup 1"),
				() => Until(() => build.StartTime != start),
				// A drag of the bar's right end lengthens the item by one day.
				() => XDoAsync("mousemove " + Screen(timeLine, BarEnd(planning)).X + " " + Screen(timeLine, BarEnd(planning)).Y
					+ " mousedown 1 sleep 0.3 mousemove_relative -- 30 0 sleep 0.3 mousemove_relative -- 30 0 sleep 0.3 mousemove_relative -- 24 0 sleep 0.3 mouseup 1"),
				() => Until(() => planning.EndTime != Day.AddDays(3)));
			Assert.Equal(Day.AddDays(4), planning.EndTime);
			Assert.Equal(1, selectedByClick);
			Assert.Equal(2, selectedByCtrlClick);
			Assert.Equal("Kickoff", planning.Text);
			Assert.Equal(start.AddDays(1), build.StartTime);
		}

		[Fact]
		public void ASelectedBarIsDragged()
		{
			TimeLine timeLine = Create();
			AddItems(timeLine);
			TimeLineItem build = timeLine.Items[2];
			DateTime start = build.StartTime;
			int drags = 0, children = 0, childrenAfter = -1;
			timeLine.ItemDrag += delegate { drags++; };
			RunModal(
				() => XDo("windowfocus " + form.Handle.ToInt64()),
				() => XClick(timeLine, BarMiddle(build)),
				() => Until(() => build.Selected),
				() => children = timeLine.Controls.Count,
				() => Thread.Sleep(SystemInformation.DoubleClickTime),
				// A drag of 84 pixels moves it by one day.
				() => XDoAsync("mousemove " + Screen(timeLine, BarMiddle(build)).X + " " + Screen(timeLine, BarMiddle(build)).Y
					+ " mousedown 1 sleep 0.3 mousemove_relative -- 30 0 sleep 0.3 mousemove_relative -- 30 0 sleep 0.3 mousemove_relative -- 24 0 sleep 0.3 mouseup 1"),
				() => Until(() => build.StartTime != start),
				// No in-place editor opens after the drag.
				() => Thread.Sleep(SystemInformation.DoubleClickTime),
				() => childrenAfter = timeLine.Controls.Count);
			Assert.Equal(1, drags);
			Assert.Equal(start.AddDays(1), build.StartTime);
			Assert.Equal(children, childrenAfter);
		}

		[Fact]
		public void AfterACancelledDragTheNextDragOpensNoEditor()
		{
			TimeLine timeLine = Create();
			AddItems(timeLine);
			TimeLineItem build = timeLine.Items[2], design = timeLine.Items[1];
			DateTime start = design.StartTime;
			int drags = 0, editors = 0, ticks = 0;
			timeLine.ItemDrag += delegate { drags++; };
			timeLine.ControlAdded += delegate { editors++; };
			// The control's edit timer, watched so that the next press falls between two of its ticks while it runs.
			System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)typeof(TimeLine).GetField("timer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(timeLine);
			timer.Tick += delegate { ticks++; };
			string drag = " mousedown 1 sleep 0.3 mousemove_relative -- 30 0 sleep 0.3 mousemove_relative -- 30 0 sleep 0.3 mousemove_relative -- 24 0 sleep 0.3 ";
			RunModal(
				() => XDo("windowfocus " + form.Handle.ToInt64()),
				() => XClick(timeLine, BarMiddle(build)),
				() => Until(() => build.Selected),
				() => Thread.Sleep(SystemInformation.DoubleClickTime),
				// A drag of the selected bar, cancelled with Escape.
				() => XDoAsync("mousemove " + Screen(timeLine, BarMiddle(build)).X + " " + Screen(timeLine, BarMiddle(build)).Y + drag + "key Escape sleep 0.3 mouseup 1"),
				() => Until(() => drags == 1 && Control.MouseButtons == MouseButtons.None),
				() => XClick(timeLine, BarMiddle(design)),
				() => Until(() => design.Selected),
				() => Thread.Sleep(SystemInformation.DoubleClickTime),
				// A drag of the next bar, pressed 150 ms before a tick of the timer if it was left running, moves it by one day.
				() => { int t = ticks; Until(() => ticks > t || !timer.Enabled); Thread.Sleep(SystemInformation.DoubleClickTime - 150);
					XDoAsync("mousemove " + Screen(timeLine, BarMiddle(design)).X + " " + Screen(timeLine, BarMiddle(design)).Y + drag + "mouseup 1"); },
				() => Until(() => design.StartTime != start));
			Assert.Equal(Day.AddDays(4), build.StartTime);
			Assert.Equal(start.AddDays(1), design.StartTime);
			Assert.Equal(0, editors);
		}

		[Fact]
		public void MoveFirstOnTheCurrentItemOpensNoEditor()
		{
			TimeLine timeLine = CreateShown();
			AddItems(timeLine);
			Repaint(timeLine);
			int children = timeLine.Controls.Count;
			timeLine.MoveFirst();
			timeLine.MoveFirst();
			Thread.Sleep(SystemInformation.DoubleClickTime * 2);
			Pump();
			Assert.Equal("Planning", timeLine.CurrentItem?.Text);
			Assert.True(timeLine.Items[0].Selected);
			Assert.Equal(children, timeLine.Controls.Count);
		}

		[Fact]
		public void ADoubleClickOnAnItemOfAnUngroupedTimeLineRaisesDoubleClick()
		{
			TimeLine timeLine = CreateShown();
			AddItems(timeLine);
			Repaint(timeLine);
			TimeLineItem planning = timeLine.Items[0];
			int doubleClicks = 0;
			timeLine.DoubleClick += delegate { doubleClicks++; };
			// Within the row header band, where a double click on a grouped time line toggles the item's group.
			Assert.Empty(XDoubleClick(timeLine, new Point(BoundsOf(planning).Left + 8, Center(planning).Y), () => doubleClicks > 0));
			Assert.Equal(1, doubleClicks);
			Assert.True(planning.Selected);
		}

		// Double clicks at p with real input until done holds, and returns the exceptions the control threw.
		private List<Exception> XDoubleClick(TimeLine timeLine, Point p, Func<bool> done)
		{
			List<Exception> errors = new List<Exception>();
			ThreadExceptionEventHandler handler = delegate(object sender, ThreadExceptionEventArgs e) { errors.Add(e.Exception); };
			Application.ThreadException += handler;
			try
			{
				Point s = Screen(timeLine, p);
				XDo("windowfocus --sync " + form.Handle.ToInt64());
				XDo("mousemove --sync " + s.X + " " + s.Y + " click --repeat 2 --delay 80 1");
				Until(() => done() || errors.Count > 0);
			}
			finally
			{
				Application.ThreadException -= handler;
			}
			return errors;
		}

		// A shown time line grouped by team, with the team shown as row headers.
		private TimeLine CreateWithRowHeaders()
		{
			TimeLine timeLine = CreateShown();
			Bind(timeLine, Tasks());
			timeLine.ShowLastGroupAsRowHeader = true;
			timeLine.Groups.Add(new TimeLineGroup(timeLine.Fields["Team"]));
			Repaint(timeLine);
			return timeLine;
		}

		[Fact]
		public void ADoubleClickInARowHeaderTogglesItsGroup()
		{
			TimeLine timeLine = CreateWithRowHeaders();
			TimeLineGroupRow dev = Array.Find(timeLine.GetGroupRows(), g => "Dev".Equals(g.Value));
			// Within the header of Dev's row, right of its expand box.
			Assert.Empty(XDoubleClick(timeLine, new Point(60, Center(FindItem(timeLine, "Code")).Y), () => !dev.Expanded));
			Assert.False(dev.Expanded);
			// The collapsed header keeps its row and its items.
			Repaint(timeLine);
			Assert.Equal("Code", timeLine.GetItemAt(Center(FindItem(timeLine, "Code")))?.Text);
		}

		[Fact]
		public void AClickOnARowHeadersExpandBoxTogglesItsGroup()
		{
			TimeLine timeLine = CreateWithRowHeaders();
			TimeLineGroupRow dev = Array.Find(timeLine.GetGroupRows(), g => "Dev".Equals(g.Value));
			// On the expand box at the left of Dev's header.
			XClick(timeLine, new Point(9, Center(FindItem(timeLine, "Code")).Y));
			Until(() => !dev.Expanded);
			Assert.False(dev.Expanded);
		}

		[Fact]
		public void ARowHeaderIsDrawnLeftOfTheItemArea()
		{
			TimeLine timeLine = CreateWithRowHeaders();
			Bitmap shot = Shot(timeLine);
			// Just right of the header, in Dev's row before its bar, the item area shows as it does below the rows.
			int x = timeLine.RowHeaderWidth + 8;
			Assert.Equal(shot.GetPixel(x, timeLine.Height * 3 / 4), shot.GetPixel(x, Center(FindItem(timeLine, "Code")).Y));
		}

		[Fact]
		public void DesiredHeightFollowsCollapsedGroups()
		{
			TimeLine timeLine = CreateWithRowHeaders();
			timeLine.Groups.Insert(0, new TimeLineGroup(timeLine.Fields["Hours"]));
			Repaint(timeLine);
			int expanded = timeLine.DesiredHeight;
			Assert.True(expanded >= BoundsOf(FindItem(timeLine, "Write")).Bottom);
			// Collapsed, the outer groups hide the row headers under them.
			timeLine.CollapseGroup(timeLine.Groups[0]);
			Repaint(timeLine);
			Assert.True(timeLine.DesiredHeight < expanded);
		}

		private static Point BarEnd(TimeLineItem item)
		{
			Rectangle bar = (Rectangle)typeof(TimeLineItem).GetField("itemDurationBounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
			return new Point(bar.Right - 2, bar.Top + bar.Height / 2);
		}

		private static Point BarMiddle(TimeLineItem item)
		{
			Rectangle bar = (Rectangle)typeof(TimeLineItem).GetField("itemDurationBounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
			return new Point(bar.Left + bar.Width / 2, bar.Top + bar.Height / 2);
		}

		[Fact]
		public void NavigationMovesBetweenItemsScrollsAndHitTests()
		{
			TimeLine timeLine = CreateShown();
			AddItems(timeLine);
			TimeLineItem later = new TimeLineItem(Day.AddDays(40), Day.AddDays(41), "Later");
			timeLine.Items.Add(later);
			Repaint(timeLine);
			TimeLineItem planning = timeLine.Items[0];

			timeLine.MoveFirst();
			Assert.Equal("Planning", timeLine.CurrentItem.Text);
			timeLine.MoveNext();
			Assert.Equal("Design", timeLine.CurrentItem.Text);
			timeLine.MoveLast();
			Assert.Equal("Later", timeLine.CurrentItem.Text);
			timeLine.MovePrevious();
			Assert.Equal("Build", timeLine.CurrentItem.Text);

			Assert.Equal(TimeLineArea.TimeLineItem, timeLine.HitTest(Center(planning)));
			Assert.Equal(TimeLineArea.BottomTier, timeLine.HitTest(new Point(30, timeLine.TimeScalesHeight - 5)));
			Assert.Null(timeLine.GetItemAt(Center(planning).X, timeLine.TimeScalesHeight - 5));

			DateTime first = timeLine.FirstDate;
			// A scroll step is 8 pixels of the 84-pixel day cells.
			timeLine.ScrollRight(20);
			Repaint(timeLine);
			DateTime scrolled = timeLine.FirstDate;
			Assert.True(scrolled > first);
			timeLine.ScrollLeft(20);
			Repaint(timeLine);
			Assert.True(timeLine.FirstDate < scrolled);

			timeLine.EnsureVisible(later);
			Repaint(timeLine);
			Assert.True(timeLine.FirstDate <= later.StartTime && timeLine.LastDate > later.StartTime);
			Assert.Same(later, timeLine.GetItemAt(Center(later)));

			// A click on an item and the Left key move to the item before it.
			XDo("windowfocus --sync " + form.Handle.ToInt64());
			XClick(timeLine, Center(later));
			XDo("key Left");
			Assert.Equal("Build", timeLine.CurrentItem.Text);
		}

		[Fact]
		public void WorkingHoursConditionsAndValueListsShape()
		{
			TimeLine timeLine = CreateShown();
			timeLine.WorkingHourSchema.WorkingHoursRange.Add(new TimeLineHourRange(DayOfWeek.Monday, new TimeSpan(9, 0, 0), new TimeSpan(17, 0, 0)));
			Assert.True(timeLine.IsWorkingTime(Day.AddHours(10), Day.AddHours(11)));
			Assert.False(timeLine.IsWorkingTime(Day.AddDays(-1).AddHours(10), Day.AddDays(-1).AddHours(11)));

			Bind(timeLine, Tasks());
			TimeLineField team = timeLine.Fields["Team"];
			team.HasValueList = true;
			team.ValueList.Add(new TimeLineValueListItem("Dev", "Development"));
			team.ValueList.ReplaceValues = true;
			timeLine.Groups.Add(new TimeLineGroup(team));
			TimeLineFormatCondition condition = new TimeLineFormatCondition(timeLine.Fields["Name"], ConditionOperator.Equal, "Code");
			condition.FormatStyle.BackColor = Color.Red;
			timeLine.FormatConditions.Add(condition);
			Repaint(timeLine);
			Assert.Contains(timeLine.GetGroupRows(), g => g.GroupCaption.Contains("Development"));

			TimeLineItem code = FindItem(timeLine, "Code");
			TimeLineItem write = FindItem(timeLine, "Write");
			using (Bitmap shot = new Bitmap(timeLine.Width, timeLine.Height))
			{
				timeLine.DrawToBitmap(shot, new Rectangle(0, 0, shot.Width, shot.Height));
				Rectangle r = BoundsOf(code);
				Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(r.Left + 3, r.Bottom - 2).ToArgb());
				r = BoundsOf(write);
				Assert.NotEqual(Color.Red.ToArgb(), shot.GetPixel(r.Left + 3, r.Bottom - 2).ToArgb());
			}

			Point inDev = Center(code);
			int writeTop = BoundsOf(write).Top;
			timeLine.FilterCondition = new TimeLineFilterCondition(team, ConditionOperator.Equal, "Docs");
			Repaint(timeLine);
			TimeLineItem atCode = timeLine.GetItemAt(inDev);
			Assert.True(atCode == null || atCode.Text != "Code");
			// The Development group above is filtered out, so the Docs rows move up.
			write = FindItem(timeLine, "Write");
			Assert.True(BoundsOf(write).Top < writeTop);
			Assert.Equal("Write", timeLine.GetItemAt(Center(write)).Text);
		}

		// A working hour range tagged with an enum over byte (AceFlags) is saved in the layout file and loads back with it.
		[Fact]
		public void AWorkingHourRangeTaggedWithAByteEnumIsSavedInTheLayoutAndLoadsBack()
		{
			TimeLine timeLine = CreateShown();
			TimeLineHourRange range = new TimeLineHourRange(DayOfWeek.Monday, new TimeSpan(9, 0, 0), new TimeSpan(17, 0, 0));
			range.Tag = System.Security.AccessControl.AceFlags.Inherited;
			timeLine.WorkingHourSchema.WorkingHoursRange.Add(range);
			MemoryStream layoutFile = new MemoryStream();
			timeLine.SaveLayoutFile(layoutFile);

			form.Dispose();
			TimeLine other = CreateShown();
			layoutFile.Position = 0;
			other.LoadLayoutFile(layoutFile);
			Assert.Equal(System.Security.AccessControl.AceFlags.Inherited, other.WorkingHourSchema.WorkingHoursRange[0].Tag);
		}

		// Working hours that recur: weekly on Monday and Wednesday for two occurrences from Monday the 11th (the second
		// is Wednesday the 13th), and monthly on the 31st, which in a 30-day month falls on its last day.
		[Fact]
		public void RecurringWorkingHoursFallOnTheirOccurrences()
		{
			TimeLine timeLine = CreateShown();
			TimeLineHourRange weekly = new TimeLineHourRange(DayOfWeek.Monday, new TimeSpan(9, 0, 0), new TimeSpan(17, 0, 0));
			timeLine.WorkingHourSchema.WorkingHoursRange.Add(weekly);
			WorkingHourRecurrencePattern pattern = new WorkingHourRecurrencePattern();
			pattern.RecurrenceType = RecurrenceType.Weekly;
			pattern.DayOfWeek = DayOfWeek.Monday | DayOfWeek.Wednesday;
			pattern.PatternStartDate = Day;
			pattern.RecurrenceEndMode = RecurrenceEndMode.Occurrences;
			pattern.Occurrences = 2;
			weekly.RecurrencePattern = pattern;
			Assert.True(timeLine.IsWorkingTime(Day.AddDays(2).AddHours(10), Day.AddDays(2).AddHours(11)));
			Assert.False(timeLine.IsWorkingTime(Day.AddDays(7).AddHours(10), Day.AddDays(7).AddHours(11)));
			// The week starts on Sunday: the third of Monday, Sunday, Monday is the next Monday.
			pattern.DayOfWeek = DayOfWeek.Sunday | DayOfWeek.Monday;
			pattern.Occurrences = 3;
			Assert.True(timeLine.IsWorkingTime(Day.AddDays(7).AddHours(10), Day.AddDays(7).AddHours(11)));

			timeLine.WorkingHourSchema.WorkingHoursRange.Remove(weekly);
			TimeLineHourRange monthly = new TimeLineHourRange(DayOfWeek.Wednesday, new TimeSpan(9, 0, 0), new TimeSpan(17, 0, 0));
			timeLine.WorkingHourSchema.WorkingHoursRange.Add(monthly);
			pattern = new WorkingHourRecurrencePattern();
			pattern.RecurrenceType = RecurrenceType.Monthly;
			pattern.DayOfMonth = 31;
			pattern.PatternStartDate = new DateTime(2024, 1, 31);
			pattern.RecurrenceEndMode = RecurrenceEndMode.NoEndDate;
			monthly.RecurrencePattern = pattern;
			DateTime april30 = new DateTime(2024, 4, 30);
			Assert.True(timeLine.IsWorkingTime(april30.AddHours(10), april30.AddHours(11)));
			Assert.False(timeLine.IsWorkingTime(april30.AddDays(-1).AddHours(10), april30.AddDays(-1).AddHours(11)));
		}

		// A copy of a format condition that matches through its filter condition keeps that filter.
		[Fact]
		public void AClonedFormatConditionKeepsItsFilterCondition()
		{
			TimeLine timeLine = CreateShown();
			Bind(timeLine, Tasks());
			TimeLineFormatCondition condition = new TimeLineFormatCondition(timeLine.Fields["Name"], ConditionOperator.Equal, "Write");
			condition.FilterCondition = new TimeLineFilterCondition(timeLine.Fields["Team"], ConditionOperator.Equal, "Dev");
			timeLine.FormatConditions.Add(condition);
			TimeLineFormatCondition copy = (TimeLineFormatCondition)condition.Clone();
			Assert.True(copy.EvaluateItem(FindItem(timeLine, "Code")));
			Assert.False(copy.EvaluateItem(FindItem(timeLine, "Write")));
		}

		// A condition that compares a field with another field reads "[If Start = End]".
		[Fact]
		public void AFilterConditionOnAnotherFieldReadsAsOneBracket()
		{
			TimeLine timeLine = CreateShown();
			Bind(timeLine, Tasks());
			TimeLineFilterCondition condition = new TimeLineFilterCondition(timeLine.Fields["Start"], ConditionOperator.Equal, null);
			condition.ValueField1 = timeLine.Fields["End"];
			string text = condition.ToString();
			Assert.StartsWith("[If Start", text);
			Assert.EndsWith("End]", text);
			Assert.DoesNotContain("]]", text);
		}

		private static TimeLineItem FindItem(TimeLine timeLine, string text)
		{
			foreach (TimeLineItem item in timeLine.Items)
				if (item.Text == text)
					return item;
			return null;
		}

		[Fact]
		public void ItemsAndLayoutsAreSavedAndLoaded()
		{
			TimeLine timeLine = CreateShown();
			AddItems(timeLine);
			timeLine.Items[0].Tag = DockStyle.Fill;
			MemoryStream items = new MemoryStream();
			timeLine.SaveItems(items);
			timeLine.TimescaleTiers = TimescaleTiers.ThreeTiers;
			timeLine.MultiSelect = false;
			MemoryStream layoutFile = new MemoryStream();
			timeLine.SaveLayoutFile(layoutFile);

			TimeLineLayout wide = new TimeLineLayout();
			wide.Key = "Wide";
			timeLine.Layouts.Add(wide);
			wide.Update();
			timeLine.TimescaleTiers = TimescaleTiers.OneTier;
			timeLine.Font = new Font(FontFamily.GenericSansSerif, 14f);
			TimeLineLayout narrow = new TimeLineLayout();
			narrow.Key = "Narrow";
			timeLine.Layouts.Add(narrow);
			narrow.Update();
			timeLine.CurrentLayout = wide;
			Assert.Equal(TimescaleTiers.ThreeTiers, timeLine.TimescaleTiers);
			// A layout stored with the default font brings the default font back.
			Assert.Equal(Control.DefaultFont, timeLine.Font);
			timeLine.CurrentLayout = narrow;
			Assert.Equal(TimescaleTiers.OneTier, timeLine.TimescaleTiers);
			Assert.Equal(14f, timeLine.Font.Size);

			form.Dispose();
			TimeLine other = CreateShown();
			items.Position = 0;
			other.LoadItems(items);
			Repaint(other);
			Assert.Equal(3, other.Items.Count);
			TimeLineItem design = FindItem(other, "Design");
			Assert.Equal(Day.AddDays(2), design.StartTime);
			Assert.Equal(Day.AddDays(5), design.EndTime);
			Assert.Same(design, other.GetItemAt(Center(design)));
			Assert.Equal(DockStyle.Fill, FindItem(other, "Planning").Tag);

			layoutFile.Position = 0;
			other.LoadLayoutFile(layoutFile);
			Assert.Equal(TimescaleTiers.ThreeTiers, other.TimescaleTiers);
			Assert.False(other.MultiSelect);
		}

		[Fact]
		public void ALayoutKeepsTheDropDownCalendarSettings()
		{
			TimeLine timeLine = CreateShown();
			timeLine.DropDownCalendar.WeekNumbers = true;
			TimeLineLayout weeks = new TimeLineLayout();
			weeks.Key = "Weeks";
			timeLine.Layouts.Add(weeks);
			weeks.Update();
			timeLine.DropDownCalendar.WeekNumbers = false;
			timeLine.CurrentLayout = weeks;
			Assert.True(timeLine.DropDownCalendar.WeekNumbers);
		}

		[Fact]
		public void TheCurrentLayoutIsDirtyOnceTheTimeLineChanges()
		{
			TimeLine timeLine = CreateShown();
			TimeLineLayout layout = new TimeLineLayout();
			layout.Key = "Current";
			timeLine.Layouts.Add(layout);
			timeLine.CurrentLayout = layout;
			layout.Update();
			Assert.False(layout.IsDirty());
			timeLine.TimescaleTiers = TimescaleTiers.ThreeTiers;
			Assert.True(layout.IsDirty());
		}

		[Fact]
		public void ATierWhoseCustomFormatIsClearedIsDrawnAndSaved()
		{
			TimeLine timeLine = CreateShown();
			AddItems(timeLine);
			timeLine.BottomTier.CustomFormat = "dd";
			timeLine.BottomTier.CustomFormat = null;
			Shot(timeLine).Dispose();
			timeLine.SaveLayoutFile(new MemoryStream());
		}

		[Fact]
		public void SettingTheDurationMovesTheEndTime()
		{
			TimeLine timeLine = CreateShown();
			TimeLineItem item = new TimeLineItem(Day, Day.AddDays(2), "Plan");
			timeLine.Items.Add(item);
			Assert.Equal(TimeSpan.FromDays(2), item.Duration);
			item.EndTime = Day.AddDays(5);
			item.Duration = TimeSpan.FromDays(2);
			Assert.Equal(Day.AddDays(2), item.EndTime);
		}

		[Fact]
		public void TakesItsLookFromAVisualStyleManager()
		{
			TimeLine timeLine = CreateShown();
			AddItems(timeLine);
			Repaint(timeLine);
			Point inScale = new Point(timeLine.Width - 30, 8);
			int before = Shot(timeLine).GetPixel(inScale.X, inScale.Y).ToArgb();

			Janus.Windows.Common.VisualStyleManager manager = new Janus.Windows.Common.VisualStyleManager();
			Janus.Windows.Common.JanusColorScheme scheme = new Janus.Windows.Common.JanusColorScheme("Blue");
			scheme.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			scheme.OfficeColorScheme = Janus.Windows.Common.OfficeColorScheme.Blue;
			manager.ColorSchemes.Add(scheme);
			manager.DefaultColorScheme = scheme.Name;
			manager.AddControl(timeLine, false);
			Repaint(timeLine);
			Assert.NotEqual(before, Shot(timeLine).GetPixel(inScale.X, inScale.Y).ToArgb());

			// The designer's Reset puts every setting back and starts an empty item list, which
			// takes new items as before.
			timeLine.Reset();
			Assert.Equal(0, timeLine.Items.Count);
			TimeLineItem item = new TimeLineItem(timeLine.FirstDate.AddDays(1), timeLine.FirstDate.AddDays(2), "Again");
			timeLine.Items.Add(item);
			Repaint(timeLine);
			Assert.Same(item, timeLine.GetItemAt(Center(item)));
		}

		private static Bitmap Shot(TimeLine timeLine)
		{
			Bitmap shot = new Bitmap(timeLine.Width, timeLine.Height);
			timeLine.DrawToBitmap(shot, new Rectangle(0, 0, shot.Width, shot.Height));
			return shot;
		}

		[Fact]
		public void PrintDocumentDrawsPagesInAPreview()
		{
			TimeLine timeLine = CreateShown();
			AddItems(timeLine);
			Repaint(timeLine);
			TimeLinePrintDocument document = new TimeLinePrintDocument();
			document.TimeLine = timeLine;
			document.PageHeaderCenter = "Plan";
			PreviewPrintController preview = new PreviewPrintController();
			document.PrintController = preview;
			// The pages a print preview shows.
			document.Print();
			PreviewPageInfo[] pages = preview.GetPreviewPageInfo();
			Assert.True(pages.Length >= 1);
			Bitmap page = new Bitmap(pages[0].Image);
			int dark = 0;
			for (int y = 0; y < page.Height; y += 2)
				for (int x = 0; x < page.Width; x += 2)
					if (page.GetPixel(x, y).GetBrightness() < 0.5f)
						dark++;
			// The page shows the header, the timescale and the items.
			Assert.True(dark > 100, "the page shows the header and the timescale");
			// The control still shows its items after printing.
			Repaint(timeLine);
			Assert.Same(timeLine.Items[0], timeLine.GetItemAt(Center(timeLine.Items[0])));
		}

		[Fact]
		public void PrintDocumentPrintsMonthsWithinOneMonth()
		{
			TimeLine timeLine = CreateShown();
			AddItems(timeLine);
			timeLine.TimescaleTiers = TimescaleTiers.OneTier;
			timeLine.BottomTier.Interval = TimeLineInterval.Month;
			TimeLinePrintDocument document = new TimeLinePrintDocument();
			document.TimeLine = timeLine;
			document.StartDate = Day;
			document.EndDate = Day.AddDays(10);
			document.PrintController = new PreviewPrintController();
			// A failed page layout shows its error in a message box, closed here.
			int pages = WhileClosing("MessageBoxForm", () => { document.Print(); return document.TotalPages; });
			Assert.Equal(1, pages);
		}

		[Fact]
		public void DropDownCalendarJumpsToADate()
		{
			TimeLine timeLine = Create();
			AddItems(timeLine);
			DateTime target = Day.AddDays(9);
			bool dropped = false;
			Point click = timeLine.PointToScreen(new Point(40, 8)), shown = Point.Empty;
			RunModal(
				() => XDo("windowfocus " + form.Handle.ToInt64()),
				// A click on the upper tier opens the drop-down calendar at the click.
				() => XClick(timeLine, new Point(40, 8)),
				() => Until(() => timeLine.DropDownCalendar.Visible && Near(timeLine.DropDownCalendar.PointToScreen(Point.Empty), click)),
				() => { dropped = timeLine.DropDownCalendar.Visible; shown = timeLine.DropDownCalendar.PointToScreen(Point.Empty); },
				() => XClick(timeLine.DropDownCalendar, DayCell(timeLine.DropDownCalendar, target)),
				() => Until(() => !timeLine.DropDownCalendar.Visible));
			Assert.True(dropped);
			Assert.True(Near(shown, click), "the calendar shows at " + shown + ", the click was at " + click);
			Assert.False(timeLine.DropDownCalendar.Visible);
			Assert.Equal(target, timeLine.FirstDate.Date);
		}

		private static bool Near(Point a, Point b)
		{
			return Math.Abs(a.X - b.X) <= 3 && Math.Abs(a.Y - b.Y) <= 3;
		}

		// The centre of a day's cell in the calendar's month grid.
		private static Point DayCell(Control calendar, DateTime date)
		{
			object cell = calendar.GetType().GetMethod("GetDateControl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(calendar, new object[] { date });
			Rectangle r = (Rectangle)cell.GetType().GetProperty("Rectangle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cell, null);
			return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
		}

		// Whether the calendar shows the day in bold.
		private static bool IsBold(Control calendar, DateTime date)
		{
			object cell = calendar.GetType().GetMethod("GetDateControl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(calendar, new object[] { date });
			return (bool)cell.GetType().GetProperty("IsBold", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cell, null);
		}

		// The drop-down calendar shows in bold each day that has items, in the order they were added (the working days
		// of two weeks, then a day of the week before), and the annual dates, a 29 February among them, in a year with none.
		[Fact]
		public void DropDownCalendarBoldsTheDaysWithItemsAndTheAnnualDates()
		{
			TimeLine timeLine = Create();
			DateTime monday = new DateTime(2025, 3, 3);
			timeLine.FirstDate = monday;
			List<DateTime> days = new List<DateTime>();
			for (int week = 1; week <= 2; week++)
				for (int day = 0; day < 5; day++)
					days.Add(monday.AddDays(7 * week + day));
			days.Add(monday);
			foreach (DateTime day in days)
				timeLine.Items.Add(new TimeLineItem(day.AddHours(9), day.AddHours(17), "Task"));
			timeLine.DropDownCalendar.AnnuallyBoldedDates = new DateTime[] { new DateTime(2024, 2, 29), new DateTime(2024, 3, 26) };
			RunModal(
				() => XDo("windowfocus " + form.Handle.ToInt64()),
				() => XClick(timeLine, new Point(40, 8)),
				() => Until(() => timeLine.DropDownCalendar.Visible),
				() => XDo("key Escape"),
				() => Until(() => !timeLine.DropDownCalendar.Visible));
			foreach (DateTime day in days)
				Assert.True(IsBold(timeLine.DropDownCalendar, day), day.ToShortDateString() + " is not bold");
			Assert.False(IsBold(timeLine.DropDownCalendar, monday.AddDays(5)));
			Assert.True(IsBold(timeLine.DropDownCalendar, new DateTime(2025, 3, 26)));
		}

		[Fact]
		public void DesignerOpensWithItsPages()
		{
			TimeLine timeLine = CreateShown();
			AddItems(timeLine);
			string title = null;
			int grids = 0;
			Form designer = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				foreach (Form open in new List<Form>(EnumerateForms()))
				{
					if (open.GetType().Name != "TimeLineDesignerDialog" || !open.Visible)
						continue;
					timer.Stop();
					designer = open;
					title = open.Text;
					grids = CountGrids(open);
					// Closed as a user closes it, with its Cancel button.
					foreach (Button button in FindButtons(open))
						if (button.Text == "Cancel")
							button.PerformClick();
				}
			};
			timer.Start();
			DialogResult result = DesignHelper.ShowTimeLineDesigner(timeLine);
			timer.Dispose();
			Assert.NotNull(designer);
			Assert.Equal("Designer for " + timeLine.Name, title);
			Assert.True(grids >= 1, "the page shows the TimeLine's properties");
			Assert.Equal(DialogResult.Cancel, result);
		}

		private static int CountGrids(Control parent)
		{
			int count = 0;
			foreach (Control child in parent.Controls)
				count += (child is PropertyGrid ? 1 : 0) + CountGrids(child);
			return count;
		}

		private static List<Button> FindButtons(Control parent)
		{
			List<Button> buttons = new List<Button>();
			foreach (Control child in parent.Controls)
			{
				if (child is Button)
					buttons.Add((Button)child);
				buttons.AddRange(FindButtons(child));
			}
			return buttons;
		}

		// The filter, drop-down calendar and recurrence editors, opened by the button of a PropertyGrid (as the example's
		// grid opens them) and closed by their buttons, are disposed (left to the finalizer, Mono could dispose one at
		// exit and abort the process).
		[Fact]
		public void EditorsOpenedFromAPropertyGridAreDisposedOnceClosed()
		{
			TimeLine timeLine = CreateShown();
			Assert.True(EditInPropertyGrid(timeLine, "FilterCondition", "FilterConditionEditorForm", Close).IsDisposed);
			Assert.True(EditInPropertyGrid(timeLine, "DropDownCalendar", "DropDownDesigner", Close).IsDisposed);
			Assert.True(EditInPropertyGrid(new TimeLineHourRange(), "RecurrencePattern", "RecurrenceForm", Close).IsDisposed);
		}

		// The recurrence form opened from the property grid shows the hour range's pattern, and OK keeps it with the day
		// the user ticks.
		[Fact]
		public void TheRecurrenceFormAddsTheDayAUserTicksToTheHourRangesPattern()
		{
			CreateShown();
			TimeLineHourRange range = new TimeLineHourRange(DayOfWeek.Monday, new TimeSpan(8, 0, 0), new TimeSpan(12, 0, 0));
			WorkingHourRecurrencePattern pattern = new WorkingHourRecurrencePattern();
			pattern.RecurrenceType = RecurrenceType.Weekly;
			pattern.DayOfWeek = DayOfWeek.Monday;
			pattern.PatternStartDate = Day;
			range.RecurrencePattern = pattern;
			EditInPropertyGrid(range, "RecurrencePattern", "RecurrenceForm", f => PropertyGridEditor.XClick((Control)Field(f, "fridayCheckBox")),
				f => ((CheckBox)Field(f, "fridayCheckBox")).Checked && PropertyGridEditor.XClick((Control)Field(f, "okButton")));
			Assert.Equal(DayOfWeek.Monday | DayOfWeek.Friday, range.RecurrencePattern.DayOfWeek);
			Assert.Equal(RecurrenceType.Weekly, range.RecurrencePattern.RecurrenceType);
		}

		// Clicks the Cancel or Close button of the editor.
		private static bool Close(Form editor)
		{
			return PropertyGridEditor.XClick(FindButtons(editor).Find(b => b.DialogResult == DialogResult.Cancel || b.Text == "Close"));
		}

		[Fact]
		public void ItemsStandOnTheTimescaleBoundAndUnbound()
		{
			TimeLine unbound = CreateShown();
			Assert.True(noticesClosed >= 1);
			AddItems(unbound);
			Repaint(unbound);
			Assert.Equal(3, unbound.Items.Count);
			TimeLineItem planning = unbound.Items[0];
			Assert.Equal("Planning", planning.Text);
			Assert.Same(planning, unbound.GetItemAt(Center(planning)));
			Assert.True(BoundsOf(unbound.Items[2]).Left > BoundsOf(planning).Left);
			unbound.TimescaleTiers = TimescaleTiers.ThreeTiers;
			Repaint(unbound);
			Assert.Equal(TimeLineArea.TopTier, unbound.HitTest(5, 5));
			unbound.TimescaleTiers = TimescaleTiers.OneTier;
			Repaint(unbound);
			Assert.Equal(TimeLineArea.BottomTier, unbound.HitTest(5, 5));

			form.Dispose();
			TimeLine bound = CreateShown();
			DataTable table = new DataTable("Tasks");
			table.Columns.Add("Start", typeof(DateTime));
			table.Columns.Add("End", typeof(DateTime));
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add(Day.AddDays(1), Day.AddDays(2), "Write");
			table.Rows.Add(Day.AddDays(3), Day.AddDays(4), "Test");
			bound.StartTimeMember = "Start";
			bound.EndTimeMember = "End";
			bound.TextMember = "Name";
			bound.DataSource = table;
			bound.RetrieveFields();
			Repaint(bound);
			Assert.Equal(2, bound.Items.Count);
			Assert.Equal("Test", bound.Items[1].Text);
			Assert.Equal(Day.AddDays(3), bound.Items[1].StartTime);
		}

		[Fact]
		public void AnItemWrittenIntoItsRowAgainKeepsItsRow()
		{
			TimeLine timeLine = CreateShown();
			AddItems(timeLine);
			TimeLineItem item = timeLine.Items[0];
			// The item's times and text are written into its row once more.
			typeof(TimeLine).GetMethod("RefreshItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(timeLine, new object[] { item });
			timeLine.Refetch(item);
			Assert.Equal("Planning", item.Text);
		}

		[Fact]
		public void AnItemIsAddedToABoundTimeLine()
		{
			TimeLine timeLine = CreateShown();
			DataTable table = Tasks();
			Bind(timeLine, table);
			timeLine.Items.Add(new TimeLineItem(Day.AddDays(6), Day.AddDays(7), "Ship"));
			Assert.Equal("Ship", table.Rows[3]["Name"]);
		}
	}
}

