using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using Xunit;
using static Janus.Windows.UI.Tests.UserInput;

namespace Janus.Windows.UI.Tests
{
	// The edit controls on a window take the user's clicks and keys and raise their events.
	public class EditControlsTests : IDisposable
	{
		private Form form;

		public EditControlsTests()
		{
			form = new Form();
			form.ClientSize = new Size(500, 300);
			form.StartPosition = FormStartPosition.Manual;
			form.Location = new Point(0, 0);
			form.Show();
			Pump();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		private T Add<T>(T control, Rectangle bounds) where T : Control
		{
			CloseTrialNotice();
			control.Bounds = bounds;
			form.Controls.Add(control);
			Pump();
			return control;
		}

		[Fact]
		public void AButtonClickedWithTheMouseRaisesClickAndGivesItsWindowTheButtonsResult()
		{
			UIButton button = Add(new UIButton(), new Rectangle(10, 10, 100, 30));
			button.Text = "OK";
			button.DialogResult = DialogResult.OK;
			int clicks = 0;
			button.Click += delegate { clicks++; };

			ClickCentre(button);

			Assert.Equal(1, clicks);
			Assert.Equal(DialogResult.OK, form.DialogResult);
		}

		[Fact]
		public void AButtonClickedInCodeIsDrawnAsBeforeOnceTheClickIsDone()
		{
			UIButton button = Add(new UIButton(), new Rectangle(10, 10, 100, 30));
			button.Text = "OK";
			button.VisualStyle = VisualStyle.Office2003;
			int clicks = 0;
			button.Click += delegate { clicks++; };
			XDo("mousemove --sync 700 700");
			string before = OnScreen(button);

			button.PerformClick();
			Pump();

			Assert.Equal(1, clicks);
			Assert.True(before == OnScreen(button), "the button is drawn pressed");
		}

		[Fact]
		public void ACheckBoxTogglesOnAClickAndOnTheSpaceKey()
		{
			UICheckBox check = Add(new UICheckBox(), new Rectangle(10, 50, 150, 24));
			check.Text = "Word wrap";
			int changes = 0;
			check.CheckedChanged += delegate { changes++; };

			ClickCentre(check);
			Assert.True(check.Checked);
			Assert.Equal(1, changes);

			check.Focus();
			XDo("key space");
			Assert.False(check.Checked);
			Assert.Equal(2, changes);
		}

		[Fact]
		public void ARadioButtonClickedUnchecksTheOtherOneOnTheForm()
		{
			UIRadioButton small = Add(new UIRadioButton(), new Rectangle(10, 90, 150, 24));
			UIRadioButton large = Add(new UIRadioButton(), new Rectangle(10, 120, 150, 24));
			small.Text = "Small";
			large.Text = "Large";
			small.Checked = true;
			Pump();

			ClickCentre(large);

			Assert.True(large.Checked);
			Assert.False(small.Checked);
		}

		[Fact]
		public void ARadioButtonStaysCheckedWhenItsCheckedValueIsSetAfterChecked()
		{
			UIRadioButton small = Add(new UIRadioButton(), new Rectangle(10, 90, 150, 24));
			small.Checked = true;
			small.CheckedValue = "S";

			Assert.True(small.Checked);
			Assert.Equal("S", small.BindableValue);
		}

		[Fact]
		public void AComboBoxKeepsItsTextAlignmentWhenResized()
		{
			UIComboBox combo = Add(new UIComboBox(), new Rectangle(250, 70, 150, 24));
			combo.TextAlignment = TextAlignment.Far;
			combo.Width = 180;
			Pump();

			Assert.Equal(HorizontalAlignment.Right, ((Janus.Windows.Common.ITextBoxOwner)combo).TextBoxControl.TextAlign);
		}

		[Fact]
		public void AComboBoxMovesToTheNextItemOnTheDownKey()
		{
			UIComboBox combo = Add(new UIComboBox(), new Rectangle(250, 10, 150, 24));
			combo.Items.Add(new UIComboBoxItem("Red"));
			combo.Items.Add(new UIComboBoxItem("Green"));
			combo.Items.Add(new UIComboBoxItem("Blue"));
			combo.SelectedIndex = 0;
			int changes = 0;
			combo.SelectedIndexChanged += delegate { changes++; };

			combo.Focus();
			XDo("key Down");

			Assert.Equal(1, combo.SelectedIndex);
			Assert.Equal("Green", combo.Text);
			Assert.Equal(1, changes);
		}

		[Fact]
		public void AnOpenComboListScrollsByItsScrollBarsThumbAndArrow()
		{
			UIComboBox combo = Add(new UIComboBox(), new Rectangle(250, 40, 150, 24));
			for (int i = 0; i < 40; i++)
				combo.Items.Add(new UIComboBoxItem("Item " + i));
			combo.SelectedIndex = 0;
			// The list opens under the combo, as wide as it, eight rows high, with its vertical scroll bar inside
			// its right border; a click on its top row picks the first visible item.
			Point drop = combo.PointToScreen(new Point(combo.Width - 8, combo.Height / 2));
			Point bar = combo.PointToScreen(new Point(combo.Width - 9, combo.Height + 2));
			Point row = combo.PointToScreen(new Point(20, combo.Height + 8));
			int arrow = SystemInformation.VerticalScrollBarArrowHeight;
			// X hands a press to the window under the pointer at that moment: each step waits for the list.
			Action open = delegate
			{
				XDo("mousemove --sync " + drop.X + " " + drop.Y + " click 1");
				for (int i = 0; i < 30 && !combo.DroppedDown; i++) Pump();
				Pump();
			};
			Action pickTopRow = delegate
			{
				XDo("mousemove --sync " + row.X + " " + row.Y + " click 1");
				for (int i = 0; i < 30 && combo.DroppedDown; i++) Pump();
			};

			// The thumb, dragged from the top of the track far below the list, stops at the last page.
			open();
			XDo("mousemove --sync " + bar.X + " " + (bar.Y + arrow + 4) + " mousedown 1 sleep 0.2 mousemove_relative --sync 0 100 sleep 0.2 mousemove_relative --sync 0 200 sleep 0.2 mouseup 1");
			pickTopRow();
			Assert.Equal(32, combo.SelectedIndex);

			open();
			XDo("mousemove --sync " + bar.X + " " + (bar.Y + arrow / 2) + " click 1");
			pickTopRow();
			Assert.Equal(31, combo.SelectedIndex);
		}

		[Fact]
		public void AProgressBarRefusesAValueOutsideItsRange()
		{
			UIProgressBar bar = Add(new UIProgressBar(), new Rectangle(250, 100, 200, 20));
			bar.Maximum = 50;
			int changes = 0;
			bar.ValueChanged += delegate { changes++; };

			bar.Value = 40;
			Assert.Throws<Exception>(delegate { bar.Value = 51; });

			Assert.Equal(40, bar.Value);
			Assert.Equal(1, changes);
		}

		[Fact]
		public void ARightToLeftProgressBarIsTheLeftToRightOneMirrored()
		{
			UIProgressBar ltr = Add(new UIProgressBar(), new Rectangle(250, 100, 200, 20));
			UIProgressBar rtl = Add(new UIProgressBar(), new Rectangle(250, 130, 200, 20));
			foreach (UIProgressBar bar in new[] { ltr, rtl })
			{
				bar.VisualStyle = VisualStyle.Office2007;
				bar.Value = 30;
			}
			rtl.RightToLeft = RightToLeft.Yes;

			using (Bitmap left = new Bitmap(200, 20), right = new Bitmap(200, 20))
			{
				ltr.DrawToBitmap(left, new Rectangle(0, 0, 200, 20));
				rtl.DrawToBitmap(right, new Rectangle(0, 0, 200, 20));
				for (int y = 0; y < 20; y++)
					for (int x = 0; x < 200; x++)
						Assert.True(left.GetPixel(x, y) == right.GetPixel(199 - x, y), "pixel " + x + ", " + y);
			}
		}

		[Fact]
		public void AColourButtonsDropArrowOpensItsPickerAndTakesTheColourClickedThere()
		{
			UIColorButton button = Add(new UIColorButton(), new Rectangle(250, 140, 120, 30));
			int changes = 0;
			button.SelectedColorChanged += delegate { changes++; };

			// The arrow at the button's right end drops the picker below the button; its second colour cell
			// sits under the Automatic button, one cell (18 pixels) in from the left.
			Point arrow = button.PointToScreen(new Point(button.Width - 8, button.Height / 2));
			UIColorPicker picker = button.ColorPicker;
			XDo("mousemove --sync " + arrow.X + " " + arrow.Y + " click 1");
			for (int i = 0; i < 30 && (picker.Parent == null || !picker.Parent.Visible); i++) Pump();
			Pump();
			Assert.True(picker.Parent != null && picker.Parent.Visible && picker.Height > 100, "picker shown: " + picker.Bounds);
			Assert.True(picker.PointToScreen(Point.Empty).Y >= button.PointToScreen(new Point(0, button.Height)).Y);
			Point cell = picker.PointToScreen(new Point(3 + 18 + 9, picker.Font.Height + 17 + 9));
			XDo("mousemove --sync " + cell.X + " " + cell.Y + " click 1");
			for (int i = 0; i < 30 && picker.Parent != null; i++) Pump();

			Assert.Equal(Color.Brown, button.SelectedColor);
			Assert.Equal(1, changes);
			Assert.Null(picker.Parent);
		}
			[Fact]
		public void AFontPickerTakesTheFamilyClickedInItsListAndRaisesSelectedValueChanged()
		{
			UIFontPicker picker = Add(new UIFontPicker(), new Rectangle(250, 180, 180, 24));
			FontFamily[] families = { FontFamily.GenericSansSerif, FontFamily.GenericSerif, FontFamily.GenericMonospace };
			picker.SetFamilies(families);
			int changes = 0;
			picker.SelectedValueChanged += delegate { changes++; };

			// The drop-down button at the right end opens the list below the picker; the second family is
			// one row into it.
			Point button = picker.PointToScreen(new Point(picker.Width - 8, picker.Height / 2));
			XDo("mousemove --sync " + button.X + " " + button.Y + " click 1");
			for (int i = 0; i < 30 && !picker.DroppedDown; i++) Pump();
			Pump();
			XDo("mousemove --sync " + (button.X - 60) + " " + (button.Y + 40) + " click 1");
			for (int i = 0; i < 30 && picker.DroppedDown; i++) Pump();

			Assert.Equal(families[1].Name, ((FontFamily)picker.SelectedValue).Name);
			Assert.Equal(1, changes);
		}

		[Fact]
		public void AFontPickerWithoutRecentItemsTakesTheFamilyChosen()
		{
			UIFontPicker picker = Add(new UIFontPicker(), new Rectangle(250, 180, 180, 24));
			FontFamily[] families = { FontFamily.GenericSansSerif, FontFamily.GenericSerif, FontFamily.GenericMonospace };
			picker.SetFamilies(families);
			picker.MaxRecentItems = 0;

			picker.SelectedValue = families[1];

			Assert.Equal(families[1].Name, picker.Text);
		}

		[Fact]
		public void AGroupBoxsMnemonicMovesTheFocusToTheControlItHolds()
		{
			UIGroupBox group = Add(new UIGroupBox(), new Rectangle(10, 160, 200, 100));
			group.Text = "&Options";
			TextBox name = new TextBox { Dock = DockStyle.Fill };
			group.Controls.Add(name);
			Button other = Add(new Button(), new Rectangle(250, 250, 80, 24));
			ClickCentre(other);

			XDoInMessageLoop("key alt+o");

			Assert.True(name.Focused);
			Assert.True(name.Top > 0);
		}
	}
}
