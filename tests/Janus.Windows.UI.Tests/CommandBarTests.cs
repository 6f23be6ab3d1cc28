using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.EditControls;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using Xunit;
using static Janus.Windows.UI.Tests.UserInput;
using static Janus.Windows.Tests.AloneRunner;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Janus.Windows.UI.Tests
{
	/// <summary>
	/// A form with a command manager, its top rebar, a menu bar (File with New and Exit) and a toolbar
	/// (Save, Bold as a toggle, Print disabled, a zoom combo and a find text box), as an application builds it.
	/// </summary>
	public sealed class CommandForm : Form
	{
		public readonly UICommandManager Manager = new UICommandManager();
		public readonly UIRebar TopRebar = new UIRebar();
		public UICommandBar MenuBar;
		public UICommandBar ToolBar;
		public readonly List<string> Clicked = new List<string>();

		public CommandForm()
		{
			Text = "Command bars";
			StartPosition = FormStartPosition.Manual;
			Location = new Point(40, 40);
			Size = new Size(640, 400);

			Manager.ContainerControl = this;
			TopRebar.CommandManager = Manager;
			TopRebar.Dock = DockStyle.Top;
			Manager.TopRebar = TopRebar;
			Controls.Add(TopRebar);

			UICommand file = Add(new UICommand("cmdFile", "&File"));
			UICommand newFile = Add(new UICommand("cmdNew", "&New"));
			newFile.Shortcut = Shortcut.CtrlN;
			UICommand exit = Add(new UICommand("cmdExit", "E&xit"));
			file.Commands.Add(newFile);
			file.Commands.Add(exit);
			UICommand save = Add(new UICommand("cmdSave", "Save"));
			UICommand bold = Add(new UICommand("cmdBold", "Bold", CommandType.ToggleButton));
			UICommand print = Add(new UICommand("cmdPrint", "Print"));
			print.Enabled = InheritableBoolean.False;
			Add(new UICommand("cmdZoom", "Zoom", CommandType.ComboBoxCommand));
			Add(new UICommand("cmdFind", "Find", CommandType.TextBoxCommand));

			MenuBar = new UICommandBar(Manager, "MenuBar");
			MenuBar.CommandBarType = CommandBarType.Menu;
			MenuBar.Commands.Add(file);
			ToolBar = new UICommandBar(Manager, "ToolBar");
			ToolBar.Commands.Add(save);
			ToolBar.Commands.Add(bold);
			ToolBar.Commands.Add(print);
			ToolBar.Commands.Add(Manager.Commands["cmdZoom"]);
			ToolBar.Commands.Add(Manager.Commands["cmdFind"]);
			MenuBar.DockStyle = BarsDockStyle.Top;
			ToolBar.DockStyle = BarsDockStyle.Top;

			Manager.CommandClick += delegate(object sender, CommandEventArgs e) { Clicked.Add(e.Command.Key); };
		}

		private UICommand Add(UICommand command)
		{
			Manager.Commands.Add(command);
			return command;
		}
	}

	public class CommandBarTests : IDisposable
	{
		private readonly CommandForm form = new CommandForm();

		public CommandBarTests()
		{
			form.Show();
			Pump();
		}

		public void Dispose()
		{
			form.Close();
			form.Dispose();
		}

		private void ClickCommand(UICommandBar bar, string key)
		{
			Rectangle r = bar.GetCommandBounds(bar.Commands[key]);
			Point p = bar.PointToScreen(new Point(r.Left + r.Width / 2, r.Top + r.Height / 2));
			XDo("mousemove " + p.X + " " + p.Y + " click 1");
		}

		[Fact]
		public void ToolbarButtonClickRaisesCommandClick()
		{
			ClickCommand(form.ToolBar, "cmdSave");
			Assert.Equal(new[] { "cmdSave" }, form.Clicked.ToArray());
		}

		[Fact]
		public void DisabledCommandRaisesNoClick()
		{
			ClickCommand(form.ToolBar, "cmdPrint");
			Assert.Empty(form.Clicked);
		}

		[Fact]
		public void ToggleButtonClickChecksAndUnchecksIt()
		{
			UICommand bold = form.Manager.Commands["cmdBold"];
			ClickCommand(form.ToolBar, "cmdBold");
			Assert.True(bold.IsChecked);
			ClickCommand(form.ToolBar, "cmdBold");
			Assert.False(bold.IsChecked);
		}

		// A menu bar takes its whole row: shown, it is laid out across the row and stays so (its paint laid it out
		// at its commands' length and its row stretched it again, without end).
		[Fact]
		public void AShownMenuBarTakesItsRowAndIsLaidOutOnce()
		{
			using (CommandForm other = new CommandForm())
			{
				int resizes = 0;
				other.MenuBar.SizeChanged += delegate { resizes++; };
				other.Show();
				Pump();
				Assert.Equal(other.TopRebar.ClientSize.Width, other.MenuBar.Width);
				Assert.InRange(resizes, 1, 10);
			}
		}

		// A floating bar that may no longer be closed drops its close button when its window is laid out again
		// (here by a new caption), so a click at the caption's end leaves the bar open.
		[Fact]
		public void AFloatingBarThatMayNoLongerBeClosedStaysOpenOnAClickAtItsCaptionsEnd()
		{
			form.ToolBar.DockStyle = BarsDockStyle.Floating;
			Pump();
			Form floater = form.ToolBar.FindForm();
			Assert.NotSame(form, floater);
			form.ToolBar.AllowClose = InheritableBoolean.False;
			form.ToolBar.Text = "Tools";
			Pump();
			int caption = (int)form.ToolBar.Font.GetHeight() + 5;
			Point p = floater.PointToScreen(new Point(floater.ClientSize.Width - 3 - caption / 2, 3 + caption / 2));
			XDo("mousemove --sync " + p.X + " " + p.Y + " click 1");
			bool open = form.ToolBar.Visible;
			// Docked again, the bar is disposed with the form.
			form.ToolBar.DockStyle = BarsDockStyle.Top;
			Assert.True(open);
		}

		[Fact]
		public void MenuDropDownItemClickRaisesCommandClick()
		{
			UICommand newFile = form.Manager.Commands["cmdNew"];
			Rectangle file = form.MenuBar.GetCommandBounds(form.MenuBar.Commands["cmdFile"]);
			Point title = form.MenuBar.PointToScreen(new Point(file.Left + file.Width / 2, file.Top + file.Height / 2));
			// The first item of the drop-down lies just below the File button. The open menu holds the
			// thread in its own loop until an item is picked, so both clicks go in one run of xdotool.
			Point p = form.MenuBar.PointToScreen(new Point(file.Left + 20, file.Bottom + 12));
			XDo("mousemove " + title.X + " " + title.Y + " click 1 sleep 0.5 mousemove " + p.X + " " + p.Y + " click 1");
			Assert.Equal(new[] { newFile.Key }, form.Clicked.ToArray());
		}

		// A toolbar command with child commands drops its menu down on a click; the menu stays open while the
		// pointer rests on the command, and a click on its second item raises that item's command.
		[Fact]
		public void AToolbarDropDownStaysOpenAndItsSecondItemRaisesCommandClick()
		{
			UICommand align = new UICommand("cmdAlign", "Align");
			form.Manager.Commands.Add(align);
			foreach (string key in new[] { "cmdLeft", "cmdRight" })
			{
				UICommand item = new UICommand(key, key.Substring(3));
				form.Manager.Commands.Add(item);
				align.Commands.Add(item);
			}
			form.ToolBar.Commands.Add(align);
			Pump();
			Rectangle r = form.ToolBar.GetCommandBounds(form.ToolBar.Commands["cmdAlign"]);
			Point title = form.ToolBar.PointToScreen(new Point(r.Left + r.Width / 2, r.Top + r.Height / 2));
			Point second = form.ToolBar.PointToScreen(new Point(r.Left + r.Width / 2, r.Bottom + 34));
			// The open menu holds the thread in its own loop: one run of xdotool opens it, rests and picks.
			XDo("mousemove " + title.X + " " + title.Y + " click 1 sleep 1 mousemove " + second.X + " " + second.Y + " click 1");
			Assert.Equal(new[] { "cmdRight" }, form.Clicked.ToArray());
		}

		[Fact]
		public void KeysInAnOpenMenuPickItsCommand()
		{
			Rectangle file = form.MenuBar.GetCommandBounds(form.MenuBar.Commands["cmdFile"]);
			Point title = form.MenuBar.PointToScreen(new Point(file.Left + file.Width / 2, file.Top + file.Height / 2));
			// Down moves to the menu's first item and Enter picks it, in the same run of xdotool as the click that
			// opens the menu (the open menu holds the thread in its own loop).
			XDo("mousemove " + title.X + " " + title.Y + " click 1 sleep 0.5 key Down Down Return");
			Assert.Equal(new[] { "cmdExit" }, form.Clicked.ToArray());
		}

		[Fact]
		public void ShortcutKeyRaisesCommandClick()
		{
			// A click into the window gives it the keyboard, as a user does before pressing the key.
			ClickCentre(form);
			// The manager sees the key through its message filter, which the application's message loop runs.
			XDoInMessageLoop("key ctrl+n");
			Assert.Equal(new[] { "cmdNew" }, form.Clicked.ToArray());
		}

		[Fact]
		public void TextTypedIntoATextCommandReachesTheCommandAndItsEvent()
		{
			List<string> changed = new List<string>();
			form.Manager.CommandControlValueChanged += delegate(object sender, CommandEventArgs e) { changed.Add(e.Command.Key); };
			ClickCommand(form.ToolBar, "cmdFind");
			XDo("type abc");
			Assert.Equal("abc", form.Manager.Commands["cmdFind"].ControlValue);
			Assert.Contains("cmdFind", changed);
		}

		[Fact]
		public void AnItemPickedFromAComboCommandsListReachesTheCommandAndItsEvent()
		{
			UICommand zoom = form.Manager.Commands["cmdZoom"];
			foreach (int percent in new[] { 50, 100, 200 })
				zoom.GetUIComboBox().Items.Add(new UIComboBoxItem(percent + "%", (object)percent));
			List<string> changed = new List<string>();
			form.Manager.CommandControlValueChanged += delegate(object sender, CommandEventArgs e) { changed.Add(e.Command.Key); };
			ClickCommand(form.ToolBar, "cmdZoom");
			// F4 opens the list, Down twice moves to its second item and Enter picks it: the combo takes these
			// keys as dialog keys, which only the application's message loop offers.
			XDoInMessageLoop("key F4");
			for (int i = 0; i < 30 && !zoom.GetUIComboBox().DroppedDown; i++) Pump();
			XDoInMessageLoop("key Down Down Return");
			Assert.Equal(100, zoom.ControlValue);
			Assert.Contains("cmdZoom", changed);
		}

		[Fact]
		public void ALayoutSavedToAFileBringsACommandsStateBackAndTheBarsAndMenusKeepTheirCommands()
		{
			UICommand bold = form.Manager.Commands["cmdBold"];
			string file = Path.GetTempFileName();
			try
			{
				ClickCommand(form.ToolBar, "cmdBold");
				using (FileStream stream = File.Create(file))
					form.Manager.SaveLayoutFile(stream);
				ClickCommand(form.ToolBar, "cmdBold");
				Assert.False(bold.IsChecked);
				using (FileStream stream = File.OpenRead(file))
					form.Manager.LoadLayoutFile(stream);
				Pump();
				Assert.True(bold.IsChecked);
				Assert.Equal(new[] { "cmdNew", "cmdExit" }, form.Manager.Commands["cmdFile"].Commands.Cast<UICommand>().Select(c => c.Key));
				// The loaded toolbar still shows the toggle and answers its click.
				ClickCommand(form.ToolBar, "cmdBold");
				Assert.False(bold.IsChecked);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ALayoutKeepsACommandWhoseCategoryHasNoName()
		{
			UICommand save = form.Manager.Commands["cmdSave"];
			save.Category = new UICommandCategory(null) { Tag = 5 };
			using (MemoryStream stream = new MemoryStream())
			{
				form.Manager.SaveLayoutFile(stream);
				stream.Position = 0;
				form.Manager.LoadLayoutFile(stream);
			}
			Assert.Equal("Save", save.Text);
			Assert.Equal(5, save.Category.Tag);
		}

		private static Color PixelAt(Control control, int x, int y)
		{
			using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
			{
				control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
				return bitmap.GetPixel(x, y);
			}
		}

		// The colour scheme a visual style manager holds, named by the command manager and by an edit
		// control, gives the bars, the rebar and the control its colours.
		[Fact]
		public void AColourSchemeOfTheVisualStyleManagerPaintsTheBarsAndAButton()
		{
			VisualStyleManager styles = new VisualStyleManager(new Container());
			styles.ColorSchemes.Add(new JanusColorScheme("Red") { ControlColor = Color.Red, VisualStyle = Janus.Windows.Common.VisualStyle.Standard });
			styles.ColorSchemes.Add(new JanusColorScheme("Blue") { ControlColor = Color.Blue, VisualStyle = Janus.Windows.Common.VisualStyle.Standard });
			UIButton button = new UIButton { Text = "OK", Location = new Point(20, 200), Size = new Size(100, 30) };
			form.Controls.Add(button);
			Pump();
			CloseTrialNotice();
			form.Manager.VisualStyleManager = styles;
			button.VisualStyleManager = styles;
			Color[] bar = new Color[2], rebar = new Color[2], face = new Color[2];
			for (int i = 0; i < 2; i++)
			{
				form.Manager.ColorScheme = button.ColorScheme = i == 0 ? "Red" : "Blue";
				Pump();
				bar[i] = PixelAt(form.ToolBar, form.ToolBar.Width - 5, form.ToolBar.Height / 2);
				rebar[i] = PixelAt(form.TopRebar, form.TopRebar.Width - 5, form.TopRebar.Height - 5);
				face[i] = PixelAt(button, 5, 15);
			}
			Assert.Equal(Color.Red.ToArgb(), bar[0].ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), bar[1].ToArgb());
			Assert.NotEqual(rebar[0], rebar[1]);
			Assert.True(face[0].R > face[0].B && face[1].B > face[1].R);
		}

		// The bars follow a change of the colour scheme the command manager names. Under Office 2007 the rebar
		// takes the band colour of the Office scheme (light blue under Blue, dark grey under Black, where the menu text
		// turns white) and the toolbar a light strip behind its dark text; then the scheme's style (Standard).
		[Fact]
		public void TheOffice2007SchemesGiveTheRebarAndTheToolbarTheirColours()
		{
			VisualStyleManager styles = new VisualStyleManager(new Container());
			JanusColorScheme scheme = new JanusColorScheme("Office") { VisualStyle = Janus.Windows.Common.VisualStyle.Office2007 };
			styles.ColorSchemes.Add(scheme);
			form.Manager.VisualStyleManager = styles;
			form.Manager.ColorScheme = "Office";
			XDo("mousemove 1200 1000");
			Rectangle file = form.MenuBar.GetCommandBounds(form.MenuBar.Commands["cmdFile"]);
			foreach (OfficeColorScheme office in new[] { OfficeColorScheme.Blue, OfficeColorScheme.Black })
			{
				scheme.OfficeColorScheme = office;
				Pump();
				Color band = PixelAt(form.TopRebar, form.TopRebar.Width - 5, form.TopRebar.Height - 5);
				Assert.Equal(office == OfficeColorScheme.Blue ? Color.FromArgb(191, 219, 255).ToArgb() : Color.FromArgb(83, 83, 83).ToArgb(), band.ToArgb());
				Assert.True(PixelAt(form.ToolBar, form.ToolBar.Width - 5, form.ToolBar.Height / 2).GetBrightness() > 0.5f);
				// The menu title's text stands out from the band it lies on.
				int[] menu = OnScreen(form.MenuBar).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
				float contrast = 0;
				for (int y = file.Top; y < file.Bottom; y++)
					for (int x = file.Left; x < file.Right; x++)
						contrast = Math.Max(contrast, Math.Abs(Color.FromArgb(menu[y * form.MenuBar.Width + x]).GetBrightness() - band.GetBrightness()));
				Assert.True(contrast > 0.5f, office + ": " + contrast);
			}
			string black = OnScreen(form.TopRebar);
			scheme.VisualStyle = Janus.Windows.Common.VisualStyle.Standard;
			Pump();
			Assert.NotEqual(black, OnScreen(form.TopRebar));
		}

		// The customise dialog opened from the command manager hides a bar whose check box is cleared on
		// its Bars page, and its Rename button opens the name form, which renames the bar. The name form and the
		// keyboard form, each closed, are disposed (left to the finalizer, one ended the process under Mono).
		[Fact]
		public void TheCustomiseDialogHidesABarByItsCheckBoxAndRenamesItAndDisposesItsForms()
		{
			form.ToolBar.AllowRename = true;
			form.Manager.ShowCustomizeDialog();
			Pump();
			CloseTrialNotice();
			CustomizeForm dialog = Application.OpenForms.OfType<CustomizeForm>().Single();
			List<Form> forms = new List<Form>();
			form.Manager.DialogCreated += delegate(object sender, DialogEventArgs e) { forms.Add(e.Dialog); };
			try
			{
				ListViewItem item = dialog.lvwToolbars.Items.Cast<ListViewItem>().First(i => i.Tag == form.ToolBar);
				Point box = dialog.lvwToolbars.PointToScreen(new Point(item.Bounds.Left + 8, item.Bounds.Top + item.Bounds.Height / 2));
				XDo("mousemove " + box.X + " " + box.Y + " click 1");
				Assert.False(form.ToolBar.Visible);
				// The modal name form holds the thread in its own loop: one run of xdotool clicks Rename (the bar
				// is selected by its check box), types the name and presses Enter.
				Point rename = dialog.btnRename.PointToScreen(new Point(dialog.btnRename.Width / 2, dialog.btnRename.Height / 2));
				XDo("mousemove " + rename.X + " " + rename.Y + " click 1 sleep 0.8 key ctrl+a t o o l s Return");
				Assert.Equal("tools", form.ToolBar.Key);
				// The keyboard form, opened by its button, is closed by its Close button while its loop holds the thread.
				using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
				{
					timer.Tick += delegate
					{
						CustomizeKeyboardForm keyboard = forms.OfType<CustomizeKeyboardForm>().FirstOrDefault();
						if (keyboard == null || !keyboard.Visible)
							return;
						timer.Stop();
						Point close = keyboard.btnClose.PointToScreen(new Point(keyboard.btnClose.Width / 2, keyboard.btnClose.Height / 2));
						Process.Start("xdotool", "mousemove " + close.X + " " + close.Y + " click 1").Dispose();
					};
					timer.Start();
					ClickCentre(dialog.btnKeyboard);
				}
				Assert.Equal(2, forms.Count);
				Assert.All(forms, f => Assert.True(f.IsDisposed));
			}
			finally
			{
				dialog.Close();
			}
		}

		// Opening the customise dialog shows the manager's settings and changes none of them.
		[Fact]
		public void OpeningTheCustomiseDialogKeepsTheFullMenuDelay()
		{
			form.Manager.ShowFullMenuDelay = 400;
			CustomizeForm dialog = OpenCustomiseDialog();
			dialog.Close();
			Assert.Equal(400, form.Manager.ShowFullMenuDelay);
		}

		// A name another bar has, typed into the new-bar form, is refused with an error; the form stays open, and the
		// next name makes the bar. Each step waits for the window it acts on while the modal loops hold the thread.
		[Fact]
		public void TheNewBarFormStaysOpenAfterARefusedNameAndMakesTheBarWithTheNext()
		{
			CustomizeForm dialog = OpenCustomiseDialog();
			NameCommandBarForm nameForm = null;
			Form[] open = Application.OpenForms.Cast<Form>().ToArray();
			form.Manager.DialogCreated += delegate(object sender, DialogEventArgs e) { nameForm = e.Dialog as NameCommandBarForm ?? nameForm; };
			try
			{
				int step = 0;
				using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
				{
					timer.Tick += delegate
					{
						bool named = nameForm != null && !nameForm.IsDisposed && nameForm.Visible;
						Form errorForm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !open.Contains(f) && f != nameForm && f.Visible);
						bool error = errorForm != null;
						string keys = null;
						if (step == 0 && named && !error)
							keys = "key ctrl+a type ToolBar";
						else if (step == 1 && named && !error && nameForm.txtName.Text == "ToolBar")
							keys = "key Return";
						else if (step == 2 && error)
							keys = "key Return";
						else if (step == 3 && named && !error)
							keys = "key ctrl+a type Tools2";
						else if (step == 4 && named && !error && nameForm.txtName.Text == "Tools2")
							keys = "key Return";
						if (keys == null)
							return;
						step++;
						Process.Start("xdotool", "mousemove --window " + (error ? errorForm : nameForm).Handle.ToInt64() + " 20 20 " + keys).WaitForExit();
					};
					timer.Start();
					ClickCentre(dialog.btnNew);
				}
				Assert.Equal(5, step);
				Assert.Equal(new[] { "MenuBar", "ToolBar", "Tools2" }, form.Manager.CommandBars.Cast<UICommandBar>().Select(b => b.Key).ToArray());
			}
			finally
			{
				dialog.Close();
			}
		}

		// Presses a command of a bar and lets it go over the right end of a command of a bar, in customise mode
		// (the drag holds the thread in its own loop until the button is let go; Escape ends a drag left hanging).
		private void DragCommand(UICommandBar bar, string key, UICommandBar target, string targetKey)
		{
			Rectangle r = bar.GetCommandBounds(bar.Commands[key]);
			Rectangle t = target.GetCommandBounds(target.Commands[targetKey]);
			Point from = bar.PointToScreen(new Point(r.Left + r.Width / 2, r.Top + r.Height / 2));
			Point to = target.PointToScreen(new Point(t.Right - 2, t.Top + t.Height / 2));
			XDo("mousemove " + from.X + " " + from.Y + " mousedown 1 sleep 0.3 mousemove " + (from.X + 10) + " " + from.Y +
				" sleep 0.3 mousemove " + to.X + " " + to.Y + " sleep 0.3 mouseup 1 sleep 0.3 key Escape");
		}

		private CustomizeForm OpenCustomiseDialog()
		{
			form.Manager.ShowCustomizeDialog();
			Pump();
			CloseTrialNotice();
			return Application.OpenForms.OfType<CustomizeForm>().Single();
		}

		private static string[] Keys(UICommandBar bar)
		{
			return bar.Commands.Cast<UICommand>().Select(c => c.Key).ToArray();
		}

		// While the customise dialog is open, a command pressed on a bar is selected and dragged to another
		// place on the bar, and is not clicked.
		[Fact]
		public void InCustomiseModeACommandDraggedOnABarMovesThere()
		{
			CustomizeForm dialog = OpenCustomiseDialog();
			try
			{
				DragCommand(form.ToolBar, "cmdSave", form.ToolBar, "cmdPrint");
				Assert.Equal(new[] { "cmdBold", "cmdPrint", "cmdSave", "cmdZoom", "cmdFind" }, Keys(form.ToolBar));
				Assert.Empty(form.Clicked);
			}
			finally
			{
				dialog.Close();
			}
		}

		// A command dragged over a menu's command opens its menu as a place to drop (the menu runs no loop of its own
		// in customise mode, which would take the release) and, let go beside it, joins the menu bar.
		[Fact]
		public void InCustomiseModeACommandDraggedOverAMenuJoinsTheMenuBar()
		{
			CustomizeForm dialog = OpenCustomiseDialog();
			try
			{
				DragCommand(form.ToolBar, "cmdBold", form.MenuBar, "cmdFile");
				Assert.Equal(new[] { "cmdFile", "cmdBold" }, Keys(form.MenuBar));
				Assert.DoesNotContain("cmdBold", Keys(form.ToolBar));
			}
			finally
			{
				dialog.Close();
			}
		}

		[Fact]
		public void ContextMenuOpensOnRightClickAndItsCommandRaisesCommandClick()
		{
			UIContextMenu menu = new UIContextMenu(form.Manager, "Menu");
			menu.Commands.Add(new UICommand("cmdCopy", "Copy"));
			menu.Commands.Add(new UICommand("cmdPaste", "Paste"));
			Panel panel = new Panel { Dock = DockStyle.Fill };
			form.Controls.Add(panel);
			panel.BringToFront();
			panel.MouseUp += delegate(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Right)
					menu.Show(panel, e.X, e.Y);
			};
			// While the menu is open, its window is drawn into a bitmap: the items' text shows inside its frame; the menu
			// opens at the point of the click.
			int dark = -1;
			Point opened = Point.Empty;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Control popup = (Control)typeof(UIContextMenu).GetProperty("ParentMenu", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(menu, null);
				if (popup == null || !popup.Visible || dark >= 0)
					return;
				opened = popup.Location;
				using (Bitmap image = new Bitmap(popup.Width, popup.Height))
				{
					popup.DrawToBitmap(image, new Rectangle(Point.Empty, image.Size));
					dark = 0;
					for (int y = 4; y < image.Height - 4; y++)
						for (int x = 4; x < image.Width - 4; x++)
							dark += image.GetPixel(x, y).GetBrightness() < 0.3f ? 1 : 0;
				}
			};
			Pump();
			timer.Start();
			Point at = panel.PointToScreen(new Point(100, 100));
			// The menu holds the thread in its own loop until an item is picked: one run of xdotool opens it and picks.
			XDo("mousemove " + at.X + " " + at.Y + " click 3 sleep 0.5 mousemove " + (at.X + 20) + " " + (at.Y + 12) + " click 1");
			timer.Dispose();
			Assert.Equal(new[] { "cmdCopy" }, form.Clicked.ToArray());
			Assert.True(dark > 20, "the open menu shows its items' text");
			Assert.Equal(at, opened);
		}

		[Fact]
		public void EditContextMenuActsOnTheTextBox()
		{
			TextBox box = new TextBox { Text = "hello", Location = new Point(20, 200), Width = 200 };
			form.Controls.Add(box);
			box.BringToFront();
			UIEditContextMenu edit = form.Manager.EditContextMenu;
			edit.SetUseJanusEditMenu(box, true);
			Assert.True(edit.GetUseJanusEditMenu(box));
			Pump();
			box.Focus();
			box.SelectAll();
			Point at = box.PointToScreen(new Point(10, 5));
			// Undo, Cut, Copy, Paste, Delete, Select All: Cut is the second item. The open menu holds the thread in
			// its own loop until an item is picked, so one run of xdotool opens it and picks.
			XDo("mousemove " + at.X + " " + at.Y + " click 3 sleep 0.5 mousemove " + (at.X + 20) + " " + (at.Y + 36) + " click 1");
			Assert.Equal("", box.Text);
		}

		// A popup menu closed by Escape is not disposed: the edit menu, once shown, is finalized as the program exits,
		// and its Dispose(false) runs on the finalizer thread, where a window call throws once Mono's X connection is
		// closed and ends the process (when the connection's finalizer ran first).
		[Fact]
		public void AProgramThatShowedTheEditMenuExitsCleanly()
		{
			if (!RunningAlone)
			{
				RunAlone(GetType(), nameof(AProgramThatShowedTheEditMenuExitsCleanly));
				return;
			}
			TextBox box = new TextBox { Location = new Point(20, 200) };
			form.Controls.Add(box);
			box.BringToFront();
			form.Manager.EditContextMenu.SetUseJanusEditMenu(box, true);
			Pump();
			Point at = box.PointToScreen(new Point(10, 5));
			XDo("mousemove " + at.X + " " + at.Y + " click 3 sleep 0.5 key Escape");
		}

		// The menu's loop (stubs/win32 UI.c) calls into Mono from a P/Invoke; while background work loads types on
		// other threads, a runtime lock it waits for is held there, and outside a GC-unsafe region Mono aborts.
		[Fact]
		public void TheEditMenuWorksWhileOtherThreadsLoadTypes()
		{
			if (!RunningAlone)
			{
				RunAlone(GetType(), nameof(TheEditMenuWorksWhileOtherThreadsLoadTypes));
				return;
			}
			TextBox box = new TextBox { Text = "hello", Location = new Point(20, 200), Width = 200 };
			form.Controls.Add(box);
			box.BringToFront();
			form.Manager.EditContextMenu.SetUseJanusEditMenu(box, true);
			Type[] types = typeof(object).Assembly.GetExportedTypes().Where(t => t.IsClass && !t.IsGenericTypeDefinition).ToArray();
			bool done = false;
			ThreadStart load = delegate
			{
				for (int i = 0; !done; i++)
				{
					typeof(List<>).MakeGenericType(types[i % types.Length]).GetMethods();
					if (i % 10 == 0)
						Thread.Sleep(1);
				}
			};
			new Thread(load) { IsBackground = true }.Start();
			new Thread(load) { IsBackground = true }.Start();
			Pump();
			box.Focus();
			box.SelectAll();
			Point at = box.PointToScreen(new Point(10, 5));
			XDo("mousemove " + at.X + " " + at.Y + " click 3 sleep 1 mousemove " + (at.X + 20) + " " + (at.Y + 36) + " click 1");
			done = true;
			Assert.Equal("", box.Text);
		}
	}
}
