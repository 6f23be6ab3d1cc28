using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Janus.Windows.CalendarCombo;
using Janus.Windows.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Janus.Windows.CalendarCombo.Tests
{
	// Sends keys to the control as Windows Forms does when the control has the focus.
	internal class KeyedCombo : CalendarCombo
	{
		internal void Type(string text)
		{
			foreach (char c in text)
				OnKeyPress(new KeyPressEventArgs(c));
		}
	}

	public class CalendarComboTests : IDisposable
	{
		// The licence check runs with no key: the first control of the process shows the trial notice, which is
		// closed here as a user closes it, with its button.
		private static int noticesClosed;
		private static Form closedNotice;
		private Form form;

		private static KeyedCombo Create()
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form open in new List<Form>(EnumerateForms()))
				{
					if (open.GetType().Name != "JNSF")
						continue;
					Button button = FindButton(open);
					button.PerformClick();
					noticesClosed++;
					closedNotice = open;
				}
			};
			timer.Start();
			try
			{
				return new KeyedCombo();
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

		private KeyedCombo CreateShown()
		{
			KeyedCombo combo = Create();
			form = new Form();
			form.Controls.Add(combo);
			form.Show();
			Application.DoEvents();
			return combo;
		}

		// Clicks the calendar at a point of its client area, as the mouse does.
		private static void Click(Control control, int x, int y)
		{
			MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
			typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
		}

		// An X key event, as the X server hands it to the window with the keyboard focus.
		[StructLayout(LayoutKind.Sequential, Size = 192)]
		private struct XKeyEvent
		{
			public int Type;
			public IntPtr Serial;
			public int SendEvent;
			public IntPtr Display;
			public IntPtr Window;
			public IntPtr Root;
			public IntPtr Subwindow;
			public IntPtr Time;
			public int X, Y, XRoot, YRoot;
			public int State;
			public int Keycode;
			public int SameScreen;
		}

		[DllImport("libX11")]
		private static extern IntPtr XOpenDisplay(IntPtr name);

		[DllImport("libX11")]
		private static extern int XCloseDisplay(IntPtr display);

		[DllImport("libX11")]
		private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);

		[DllImport("libX11")]
		private static extern IntPtr XStringToKeysym(string name);

		[DllImport("libX11")]
		private static extern int XKeysymToKeycode(IntPtr display, IntPtr keysym);

		[DllImport("libX11")]
		private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XKeyEvent e);

		// Presses and releases the keys (X key names) on the form's window, which gets the keyboard focus, while the
		// application's message loop runs until done (up to 5 s): the keys come in as typed.
		private static void TypeKeys(Form form, Func<bool> done, params string[] keys)
		{
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			XSetInputFocus(display, form.Handle, 2, IntPtr.Zero);
			foreach (string key in keys)
			{
				XKeyEvent e = new XKeyEvent();
				e.Display = display;
				e.Window = form.Handle;
				e.SameScreen = 1;
				e.Keycode = XKeysymToKeycode(display, XStringToKeysym(key));
				e.Type = 2; // KeyPress, to the windows that ask for KeyPressMask
				XSendEvent(display, form.Handle, true, (IntPtr)1, ref e);
				e.Type = 3; // KeyRelease, KeyReleaseMask
				XSendEvent(display, form.Handle, true, (IntPtr)2, ref e);
			}
			XCloseDisplay(display);

			ApplicationContext context = new ApplicationContext();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			DateTime end = DateTime.Now.AddSeconds(5);
			timer.Interval = 50;
			timer.Tick += delegate
			{
				if (done() || DateTime.Now > end)
					context.ExitThread();
			};
			timer.Start();
			Application.Run(context);
			timer.Dispose();
		}

		public void Dispose()
		{
			if (form != null)
				form.Dispose();
		}

		[Fact]
		public void TrialNoticeShowsOnceAndTheControlsStillWork()
		{
			KeyedCombo first = Create();
			KeyedCombo second = Create();
			Assert.Equal(1, noticesClosed);
			// Closed, the notice is disposed (left to the finalizer, Mono could dispose it at exit and abort).
			Assert.True(closedNotice.IsDisposed);
			second.Value = new DateTime(2024, 3, 15);
			Assert.Equal(new DateTime(2024, 3, 15), second.Value);
		}

		[Fact]
		public void DateShowsInTheAskedFormatAndFreeTextGoesThroughParse()
		{
			KeyedCombo combo = CreateShown();
			combo.Value = new DateTime(2024, 3, 15);
			combo.DateFormat = DateFormat.Long;
			Assert.Equal(new DateTime(2024, 3, 15).ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern), combo.Text);
			combo.DateFormat = DateFormat.Custom;
			combo.CustomFormat = "yyyy-MM-dd";
			Assert.Equal("2024-03-15", combo.Text);

			combo.EditStyle = EditStyle.Free;
			Assert.Equal("2024-03-15", combo.TextBox.Text);
			combo.Parse += delegate(object sender, ParseEventArgs e)
			{
				if (e.Text == "tomorrow")
				{
					e.Value = new DateTime(2024, 3, 16);
					e.IsNullDate = false;
				}
			};
			combo.TextBox.Text = "2024-04-01";
			combo.EndEdit();
			Assert.Equal(new DateTime(2024, 4, 1), combo.Value);
			combo.TextBox.Text = "tomorrow";
			combo.EndEdit();
			Assert.Equal(new DateTime(2024, 3, 16), combo.Value);
			combo.TextBox.Text = "no date";
			combo.EndEdit();
			Assert.True(combo.IsNullDate);
		}

		[Fact]
		public void TextBoxMadeWhileTheDefaultMenuIsOffGetsNoMenu()
		{
			KeyedCombo combo = CreateShown();
			((ITextBoxOwner)combo).UseDefaultMenu = false;
			combo.EditStyle = EditStyle.Free;
			Assert.Null(combo.TextBox.ContextMenu);
		}

		[Fact]
		public void ValueStaysWithinMinDateAndMaxDate()
		{
			KeyedCombo combo = Create();
			combo.Value = new DateTime(2024, 3, 15);
			combo.MaxDate = new DateTime(2024, 3, 10);
			Assert.Equal(new DateTime(2024, 3, 10), combo.Value);
			combo.MinDate = new DateTime(2024, 3, 1);
			combo.Value = new DateTime(2030, 1, 1);
			Assert.Equal(new DateTime(2024, 3, 10), combo.Value);
			combo.Value = new DateTime(2000, 1, 1);
			Assert.Equal(new DateTime(2024, 3, 1), combo.Value);
		}

		[Fact]
		public void CheckBoxTogglesWithSpaceAndANewValueChecksIt()
		{
			KeyedCombo combo = CreateShown();
			combo.ShowCheckBox = true;
			combo.Value = new DateTime(2024, 3, 15);
			int changes = 0;
			combo.CheckedChanged += delegate { changes++; };
			combo.Type(" ");
			Assert.False(combo.Checked);
			Assert.Equal(1, changes);
			combo.Value = new DateTime(2024, 3, 20);
			Assert.True(combo.Checked);
		}

		[Fact]
		public void DropDownShowsTheMonthOfTheValueAndAChosenDayClosesIt()
		{
			KeyedCombo combo = CreateShown();
			combo.Value = new DateTime(2024, 3, 15, 10, 30, 0);
			int dropDowns = 0, closeUps = 0;
			combo.DropDown += delegate { dropDowns++; };
			combo.CloseUp += delegate { closeUps++; };

			combo.Focus();
			combo.DroppedDown = true;
			Assert.Equal(1, dropDowns);
			Assert.True(combo.DropDownCalendar.Visible);
			Assert.Equal(new DateTime(2024, 3, 1), combo.DropDownCalendar.FirstMonth);

			// A click on the border right of the last column hits no day.
			Calendar calendar = combo.DropDownCalendar;
			Click(calendar, calendar.Width - 1, calendar.Height / 2);
			Assert.True(combo.DroppedDown);

			TypeKeys(form, () => !combo.DroppedDown, "Right", "Down", "Return");
			Assert.Equal(1, closeUps);
			Assert.False(combo.DroppedDown);
			Assert.Equal(new DateTime(2024, 3, 23, 10, 30, 0), combo.Value);

			combo.DroppedDown = true;
			TypeKeys(form, () => !combo.DroppedDown, "Right", "Escape");
			Assert.False(combo.DroppedDown);
			Assert.Equal(new DateTime(2024, 3, 23, 10, 30, 0), combo.Value);
		}

		[Fact]
		public void TodayButtonSetsTodayAndCloses()
		{
			KeyedCombo combo = CreateShown();
			combo.Value = new DateTime(2024, 3, 15);
			int todayClicks = 0;
			combo.TodayButtonClick += delegate { todayClicks++; };
			combo.DroppedDown = true;
			Calendar calendar = combo.DropDownCalendar;
			Click(calendar, calendar.Width / 2, calendar.Height - 8);
			Assert.Equal(1, todayClicks);
			Assert.False(combo.DroppedDown);
			Assert.Equal(DateTime.Today, combo.Value);
		}

		[Fact]
		public void NoneButtonMakesTheValueNull()
		{
			KeyedCombo combo = CreateShown();
			combo.Nullable = true;
			combo.ShowNullButton = true;
			combo.Value = new DateTime(2024, 3, 15);
			int noneClicks = 0;
			combo.NoneButtonClick += delegate { noneClicks++; };
			combo.DroppedDown = true;
			Calendar calendar = combo.DropDownCalendar;
			Click(calendar, calendar.Width / 2 + 10, calendar.Height - 8);
			Assert.Equal(1, noneClicks);
			Assert.True(combo.IsNullDate);
			Assert.Equal(DBNull.Value, combo.BindableValue);
			Assert.Equal("", combo.Text);

			combo.NullValue = DateTime.MinValue;
			Assert.Equal(DateTime.MinValue, combo.BindableValue);
			combo.Value = new DateTime(2024, 3, 20);
			Assert.False(combo.IsNullDate);
			combo.Value = DateTime.MinValue;
			Assert.True(combo.IsNullDate);
		}

		[Fact]
		public void BindableValueFollowsTheBoundRowBothWays()
		{
			KeyedCombo combo = CreateShown();
			DataTable table = new DataTable();
			table.Columns.Add("When", typeof(DateTime));
			table.Rows.Add(new DateTime(2024, 3, 15));
			combo.DataBindings.Add(new Binding("BindableValue", table, "When", true, DataSourceUpdateMode.OnPropertyChanged));
			Assert.Equal(new DateTime(2024, 3, 15), combo.Value);

			int valueChanges = 0, bindableChanges = 0;
			combo.ValueChanged += delegate { valueChanges++; };
			combo.BindableValueChanged += delegate { bindableChanges++; };
			combo.Value = new DateTime(2024, 4, 1);
			Assert.Equal(new DateTime(2024, 4, 1), table.Rows[0]["When"]);
			Assert.Equal(1, valueChanges);
			Assert.Equal(1, bindableChanges);

			combo.IsNullDate = true;
			Assert.Equal(DBNull.Value, table.Rows[0]["When"]);
		}

		[Fact]
		public void BindableValueReadsTextAndRefusesWhatIsNoDate()
		{
			KeyedCombo combo = Create();
			combo.BindableValue = "2024-03-15";
			Assert.Equal(new DateTime(2024, 3, 15), combo.Value);
			combo.BindableValue = "";
			Assert.True(combo.IsNullDate);
			Assert.Throws<ArgumentException>(delegate { combo.BindableValue = "not a date"; });
		}

		[Fact]
		public void VisualStyleFollowsTheVisualStyleManager()
		{
			KeyedCombo combo = CreateShown();
			VisualStyleManager manager = new VisualStyleManager();
			JanusColorScheme scheme = new JanusColorScheme("Office2007Blue");
			scheme.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			manager.ColorSchemes.Add(scheme);
			manager.DefaultColorScheme = scheme.Name;
			Assert.Equal(Janus.Windows.CalendarCombo.VisualStyle.Standard, combo.VisualStyle);

			manager.AddControl(combo, false);
			Assert.Equal(Janus.Windows.CalendarCombo.VisualStyle.Office2007, combo.VisualStyle);
			scheme.VisualStyle = Janus.Windows.Common.VisualStyle.VS2005;
			Assert.Equal(Janus.Windows.CalendarCombo.VisualStyle.VS2005, combo.VisualStyle);
			combo.VisualStyleManager = null;
			Assert.Equal(Janus.Windows.CalendarCombo.VisualStyle.Standard, combo.VisualStyle);
		}
	}
}
