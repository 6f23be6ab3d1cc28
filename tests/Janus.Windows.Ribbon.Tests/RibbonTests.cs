using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using static Janus.Windows.Ribbon.Tests.UserInput;
using static Janus.Windows.Tests.AloneRunner;

namespace Janus.Windows.Ribbon.Tests
{
	public class RibbonTests
	{
		// A form at the screen's corner with a ribbon docked at its top.
		internal static Form NewForm(Ribbon ribbon)
		{
			Form form = new Form();
			form.StartPosition = FormStartPosition.Manual;
			form.Location = new Point(0, 0);
			form.ClientSize = new Size(800, 400);
			ribbon.Dock = DockStyle.Top;
			form.Controls.Add(ribbon);
			return form;
		}

		// tabs, groups and commands; a click on a tab selects it (SelectedTabChanged), a click on a
		// button raises CommandClick with that command.
		[Fact]
		public void ClicksOnATabAndOnAButtonSelectTheTabAndRaiseCommandClick()
		{
			Ribbon ribbon = new Ribbon();
			RibbonTab home = new RibbonTab("Home");
			RibbonGroup clipboard = new RibbonGroup("clipboard", "Clipboard");
			ButtonCommand paste = new ButtonCommand("paste", "Paste");
			paste.SizeStyle = CommandSizeStyle.Large;
			clipboard.Commands.Add(paste);
			clipboard.Commands.Add(new ButtonCommand("cut", "Cut"));
			clipboard.Commands.Add(new SeparatorCommand());
			clipboard.Commands.Add(new CheckBoxCommand("bold", "Bold"));
			home.Groups.Add(clipboard);
			RibbonGroup styles = new RibbonGroup("styles", "Styles");
			Gallery gallery = new Gallery("gallery", "Styles");
			gallery.GalleryItems.Add(new GalleryItem("normal", "Normal"));
			gallery.GalleryItems.Add(new GalleryItem("heading", "Heading"));
			styles.Commands.Add(gallery);
			home.Groups.Add(styles);
			RibbonTab view = new RibbonTab("View");
			RibbonGroup show = new RibbonGroup("show", "Show");
			ButtonCommand zoom = new ButtonCommand("zoom", "Zoom");
			show.Commands.Add(zoom);
			DropDownCommand layout = new DropDownCommand("layout", "Layout");
			layout.Commands.Add(new ButtonCommand("portrait", "Portrait"));
			show.Commands.Add(layout);
			view.Groups.Add(show);
			// The other kinds of commands, shown beside them: a button group, a text box, a combo box, a
			// container control and an MDI window list.
			RibbonGroup more = new RibbonGroup("more", "More");
			ButtonGroup align = new ButtonGroup("align");
			ButtonCommand left = new ButtonCommand("left", "Left");
			align.Commands.Add(left);
			align.Commands.Add(new ButtonCommand("right", "Right"));
			more.Commands.Add(align);
			TextBoxCommand find = new TextBoxCommand("find", "Find");
			more.Commands.Add(find);
			more.Commands.Add(new ComboBoxCommand("size", "Size"));
			ContainerControlCommand host = new ContainerControlCommand("host", "Host");
			host.Control = new TextBox();
			more.Commands.Add(host);
			more.Commands.Add(new MdiListCommand("windows", "Windows"));
			view.Groups.Add(more);
			ribbon.Tabs.Add(home);
			ribbon.Tabs.Add(view);

			List<string> events = new List<string>();
			ribbon.SelectedTabChanged += delegate(object sender, TabEventArgs e) { events.Add("tab " + e.Tab.Text); };
			ribbon.CommandClick += delegate(object sender, CommandEventArgs e) { events.Add("click " + e.Command.Key); };
			ribbon.CommandDropDownOpened += delegate(object sender, CommandEventArgs e) { events.Add("opened " + e.Command.Key); };
			ribbon.CommandDropDownClosed += delegate(object sender, CommandEventArgs e) { events.Add("closed " + e.Command.Key); };
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				Assert.Same(home, ribbon.SelectedTab);

				Click(ribbon, view.Bounds);
				Assert.Same(view, ribbon.SelectedTab);
				Click(ribbon, zoom.Bounds);
				Click(ribbon, left.Bounds);
				// The text box shows in the group beside its caption and takes what is typed.
				Click(ribbon, find.Control.Bounds);
				XDo("type abc");
				Assert.Equal("abc", find.Control.Text);
				// The drop-down opens below its button (its menu runs its own message loop); a click on its
				// entry closes it and runs the entry.
				Point drop = ribbon.PointToScreen(new Point(layout.Bounds.X + 10, layout.Bounds.Y + 10));
				InMenu("mousemove --sync " + (drop.X + 20) + " " + (ribbon.PointToScreen(Point.Empty).Y + layout.Bounds.Bottom + 12) + " click 1", delegate { XDo("mousemove --sync " + drop.X + " " + drop.Y + " click 1"); });
				Click(ribbon, home.Bounds);
				Click(ribbon, paste.Bounds);
				// The gallery shows its items in the group; a click on one runs it.
				Click(ribbon, new Rectangle(gallery.Bounds.X + 6, gallery.Bounds.Y + 10, 8, 8));

				Assert.Equal(new[] { "tab View", "click zoom", "click left", "opened layout", "closed layout", "click portrait", "tab Home", "click paste", "click normal" }, events);
			}
		}

		// The point of the ribbon where a command shows, found as a user finds it: by looking over the ribbon.
		private static Rectangle Find(Ribbon ribbon, CommandBase command)
		{
			for (int y = 0; y < ribbon.Height; y += 2)
				for (int x = 0; x < ribbon.Width; x += 2)
					if (ribbon.GetCommandAt(x, y) == command)
						return new Rectangle(x, y, 4, 4);
			return Rectangle.Empty;
		}

		// the quick access toolbar runs its commands and its customise menu adds a command to it;
		// a double click on the selected tab minimises the ribbon.
		[Fact]
		public void QuickAccessToolbarAndMinimisingByDoubleClick()
		{
			Ribbon ribbon = new Ribbon();
			RibbonTab home = new RibbonTab("Home");
			RibbonGroup edit = new RibbonGroup("edit", "Edit");
			ButtonCommand cut = new ButtonCommand("cut", "Cut");
			edit.Commands.Add(cut);
			home.Groups.Add(edit);
			ribbon.Tabs.Add(home);
			ButtonCommand save = new ButtonCommand("save", "Save");
			ribbon.QuickAccessCommands.Add(save);
			List<string> events = new List<string>();
			ribbon.CommandClick += delegate(object sender, CommandEventArgs e) { events.Add("click " + e.Command.Key); };
			ribbon.MinimizedChanged += delegate { events.Add("minimized " + ribbon.Minimized); };
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				Rectangle saveAt = Find(ribbon, save);
				Assert.False(saveAt.IsEmpty);
				Click(ribbon, saveAt);

				// A right click on Cut opens the customise menu at the pointer; its first entry adds Cut.
				Point p = ribbon.PointToScreen(new Point(cut.Bounds.X + 8, cut.Bounds.Y + 8));
				InMenu("mousemove --sync " + (p.X + 40) + " " + (p.Y + 12) + " click 1", delegate { XDo("mousemove --sync " + p.X + " " + p.Y + " click 3"); });
				Assert.True(ribbon.QuickAccessCommands.Contains(cut));

				Rectangle tab = home.Bounds;
				Point t = ribbon.PointToScreen(new Point(tab.X + tab.Width / 2, tab.Y + tab.Height / 2));
				XDo("mousemove --sync " + t.X + " " + t.Y + " click --repeat 2 --delay 80 1");
				Assert.True(ribbon.Minimized);
				Assert.Equal(new[] { "click save", "minimized True" }, events);
			}
		}
	
		// A ribbon with one tab holding one group of the given commands.
		private static Ribbon NewRibbon(string tabText, params CommandBase[] commands)
		{
			Ribbon ribbon = new Ribbon();
			RibbonTab tab = new RibbonTab(tabText);
			tab.Key = tabText;
			RibbonGroup group = new RibbonGroup("group" + tabText, tabText);
			foreach (CommandBase command in commands)
				group.Commands.Add(command);
			tab.Groups.Add(group);
			ribbon.Tabs.Add(tab);
			return ribbon;
		}

		// an MDI parent's ribbon takes its child's tabs on MergeRibbon, where a click selects them and runs
		// their commands, and gives them back on UnmergeRibbon (the parent's own tab is selected again).
		[Fact]
		public void MergedTabsAreClickedOnTheParentRibbonUntilUnmerged()
		{
			ButtonCommand print = new ButtonCommand("print", "Print");
			Ribbon parent = NewRibbon("Home", new ButtonCommand("open", "Open"));
			Ribbon child = NewRibbon("Document", print);
			RibbonTab document = child.Tabs[0];
			List<string> events = new List<string>();
			parent.RibbonMerged += delegate { events.Add("merged"); };
			parent.RibbonUnmerged += delegate { events.Add("unmerged"); };
			parent.SelectedTabChanged += delegate(object sender, TabEventArgs e) { events.Add("tab " + e.Tab.Text); };
			child.CommandClick += delegate(object sender, CommandEventArgs e) { events.Add("child click " + e.Command.Key); };
			parent.CommandClick += delegate(object sender, CommandEventArgs e) { events.Add("parent click " + e.Command.Key); };
			using (Form form = NewForm(parent))
			{
				form.Show();
				Pump();
				parent.MergeRibbon(child);
				Pump();
				// The child's tab follows the parent's own tab in the parent's tab row.
				Rectangle home = parent.Tabs[0].Bounds;
				Click(parent, new Rectangle(home.Right + 4, home.Y, 30, home.Height));
				Assert.Same(document, parent.SelectedTab);
				Click(parent, Find(parent, print));
				parent.UnmergeRibbon();
				Pump();
				Assert.NotSame(document, parent.SelectedTab);
				// The merged command still belongs to the child's ribbon, whose handlers run it.
				Assert.Equal(new[] { "merged", "tab Document", "child click print", "tab Home", "unmerged" }, events);
			}
		}

		// a click on a status bar panel raises the bar's CommandClick; a RibbonContextMenu shown at a
		// point runs the entry clicked.
		[Fact]
		public void StatusBarPanelAndContextMenuEntriesAreClicked()
		{
			using (Form form = new Form())
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Location = new Point(0, 0);
				form.ClientSize = new Size(600, 300);
				RibbonStatusBar bar = new RibbonStatusBar();
				bar.Dock = DockStyle.Bottom;
				StatusBarPanel panel = new StatusBarPanel();
				panel.Key = "zoom";
				panel.Text = "Zoom 100%";
				panel.PanelBehavior = PanelBehavior.Button;
				bar.LeftPanelCommands.Add(panel);
				List<string> events = new List<string>();
				bar.CommandClick += delegate(object sender, CommandEventArgs e) { events.Add("bar " + e.Command.Key); };
				form.Controls.Add(bar);
				form.Show();
				Pump();
				Click(bar, panel.Bounds);

				RibbonContextMenu menu = new RibbonContextMenu();
				menu.Commands.Add(new ButtonCommand("copy", "Copy"));
				menu.CommandClick += delegate(object sender, CommandEventArgs e) { events.Add("menu " + e.Command.Key); };
				Point at = form.PointToScreen(new Point(100, 100));
				// The menu is shown from the form's message queue, whose timers tick; it paints its entry's text.
				int colours = 0;
				InMenu("mousemove --sync " + (at.X + 30) + " " + (at.Y + 12) + " click 1", delegate
				{
					form.BeginInvoke((MethodInvoker)delegate { menu.Show(at); });
					Pump();
				}, delegate
				{
					Pump();
					using (Bitmap shot = new Bitmap(40, 14))
					{
						using (Graphics g = Graphics.FromImage(shot))
							g.CopyFromScreen(at.X + 4, at.Y + 4, 0, 0, shot.Size);
						HashSet<int> seen = new HashSet<int>();
						for (int x = 0; x < shot.Width; x++)
							for (int y = 0; y < shot.Height; y++)
								seen.Add(shot.GetPixel(x, y).ToArgb());
						colours = seen.Count;
					}
				});
				Assert.True(colours > 4, colours + " colours");
				Assert.Equal(new[] { "bar zoom", "menu copy" }, events);
			}
		}

		// a layout saved to a stream and loaded again brings back the tabs, groups and commands
		// as they were when it was saved, each command as the kind it was saved as.
		[Fact]
		public void ALayoutSavedAndLoadedBringsTheRibbonBack()
		{
			Ribbon ribbon = NewRibbon("Home", new ButtonCommand("cut", "Cut"), new ButtonCommand("copy", "Copy"));
			ribbon.QuickAccessCommands.Add(new ButtonCommand("save", "Save"));
			string clicked = null;
			ribbon.CommandClick += delegate(object sender, CommandEventArgs e) { clicked = e.Command.Key; };
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				// The tab row starts right of the application button, and stands there again after the load.
				Rectangle tab = ribbon.Tabs[0].Bounds;
				Assert.True(tab.X > ApplicationButton(ribbon).Right, tab + " " + ApplicationButton(ribbon));
				System.IO.MemoryStream stream = new System.IO.MemoryStream();
				ribbon.SaveLayoutFile(stream);
				ribbon.Tabs[0].Text = "Changed";
				ribbon.Tabs[0].Groups[0].Commands.RemoveAt(1);
				ribbon.QuickAccessCommands.Clear();
				stream.Position = 0;
				ribbon.LoadLayoutFile(stream);
				Pump();
				Assert.Equal("Home", ribbon.Tabs[0].Text);
				Assert.Equal(tab, ribbon.Tabs[0].Bounds);
				Assert.Equal(2, ribbon.Tabs[0].Groups[0].Commands.Count);
				Assert.Equal("copy", ribbon.Tabs[0].Groups[0].Commands[1].Key);
				Assert.Equal(1, ribbon.QuickAccessCommands.Count);
				// The commands come back as the kinds they were saved as, so they show and a click runs them.
				CommandBase copy = ribbon.Tabs[0].Groups[0].Commands[1];
				Assert.IsType<ButtonCommand>(copy);
				Click(ribbon, copy.Bounds);
				Assert.Equal("copy", clicked);
			}
		}
	
		// Where the application button sits on the ribbon (the title bar lays it out).
		private static Rectangle ApplicationButton(Ribbon ribbon)
		{
			return (Rectangle)typeof(Ribbon).GetField("bga", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ribbon);
		}

		// the application button opens the application menu, whose entries run their commands; in
		// backstage mode the backstage item opens the backstage view, where a click selects a backstage tab.
		[Fact]
		public void ApplicationMenuAndBackstageOpenFromTheirButtons()
		{
			Ribbon ribbon = NewRibbon("Home", new ButtonCommand("cut", "Cut"));
			ribbon.ControlBoxMenu.LeftCommands.Add(new ButtonCommand("new", "New"));
			List<string> events = new List<string>();
			ribbon.ControlBoxOpened += delegate { events.Add("menu opened"); };
			ribbon.CommandClick += delegate(object sender, CommandEventArgs e) { events.Add("click " + e.Command.Key); };
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				Rectangle button = ApplicationButton(ribbon);
				Point at = ribbon.PointToScreen(new Point(button.X + button.Width / 2, button.Y + button.Height / 2));
				Point entry = ribbon.PointToScreen(new Point(button.X + 40, button.Bottom + 32));
				InMenu("mousemove --sync " + entry.X + " " + entry.Y + " click 1", delegate { XDo("mousemove --sync " + at.X + " " + at.Y + " click 1"); });

				ribbon.ControlBoxMode = ControlBoxMode.BackstageMenu;
				foreach (string text in new[] { "Info", "Print" })
				{
					BackstageTab tab = new BackstageTab();
					tab.Key = text;
					tab.Text = text;
					ribbon.BackstageMenu.Commands.Add(tab);
				}
				ribbon.BackstageOpened += delegate { events.Add("backstage opened"); };
				ribbon.BackstageMenu.SelectedTabChanged += delegate(object sender, CommandEventArgs e) { events.Add("backstage tab " + ((BackstageTab)e.Command).Text); };
				Pump();
				// The backstage item stands first in the tab row; the backstage view opens below the row.
				Rectangle home = ribbon.Tabs[0].Bounds;
				Click(ribbon, new Rectangle(home.X - 24, home.Y, 8, home.Height));
				// The view covers the form below the tab row and shows its tabs down its left side, the first
				// one selected; a click selects the second and runs it as a command.
				Control view = form.Controls[0];
				Assert.Equal("BackstagePopup", view.GetType().Name);
				Assert.Equal(home.Bottom + 1, view.Top);
				Click(view, new Rectangle(20, 50, 40, 4));
				Assert.Equal(new[] { "menu opened", "click new", "backstage tab Info", "backstage opened", "backstage tab Print", "click Print" }, events);
			}
		}
	
		// DesignHelper opens the ribbon designer and the about box as modal windows, which a user closes.
		[Fact]
		public void DesignerAndAboutBoxOpenAndClose()
		{
			Ribbon ribbon = NewRibbon("Home", new ButtonCommand("cut", "Cut"));
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				List<string> opened = new List<string>();
				// While a dialog is up a timer notes it and closes it as a user does, once: a click on its cancel
				// button, or its close key.
				Form closing = null;
				Timer closer = new Timer();
				closer.Interval = 500;
				closer.Tick += delegate
				{
					Form top = Form.ActiveForm;
					foreach (Form f in Application.OpenForms)
						if (f.Modal)
							top = f;
					if (top != null && top != form && top.Modal && top != closing)
					{
						closing = top;
						opened.Add(top.GetType().Name);
						Control cancel = (top.CancelButton ?? top.AcceptButton) as Control;
						string input = "key Escape";
						if (cancel != null)
						{
							Point c = cancel.PointToScreen(new Point(cancel.Width / 2, cancel.Height / 2));
							input = "mousemove --sync " + c.X + " " + c.Y + " click 1";
						}
						System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", input) { UseShellExecute = false });
					}
				};
				closer.Start();
				Janus.Windows.Ribbon.Design.DesignHelper.ShowRibbonDesigner(ribbon);
				Janus.Windows.Ribbon.Design.DesignHelper.ShowAboutBox(ribbon);
				closer.Stop();
				Assert.Equal(2, new HashSet<string>(opened).Count);
			}
		}
	
		// The colour the ribbon paints at a point of its groups' body.
		private static Color BodyColour(Ribbon ribbon)
		{
			using (Bitmap bitmap = new Bitmap(ribbon.Width, ribbon.Height))
			{
				ribbon.DrawToBitmap(bitmap, new Rectangle(Point.Empty, ribbon.Size));
				return bitmap.GetPixel(ribbon.Width - 20, ribbon.Height - 30);
			}
		}

		// the Office 2007 colour schemes and the Office 2010 style paint the ribbon in their own colours,
		// and the tabs still answer clicks in each.
		[Fact]
		public void StylesAndColourSchemesPaintTheirOwnColours()
		{
			Ribbon ribbon = NewRibbon("Home", new ButtonCommand("cut", "Cut"));
			RibbonTab view = new RibbonTab("View");
			view.Key = "View";
			ribbon.Tabs.Add(view);
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				ribbon.OfficeColorScheme = OfficeColorScheme.Blue;
				Pump();
				Color blue = BodyColour(ribbon);
				ribbon.OfficeColorScheme = OfficeColorScheme.Black;
				Pump();
				Color black = BodyColour(ribbon);
				ribbon.VisualStyle = VisualStyle.Office2010;
				Pump();
				Color office2010 = BodyColour(ribbon);
				// The title bar is laid out again: the round application button, which reaches into the tab
				// row, gives way to the form's icon.
				Assert.True(ApplicationButton(ribbon).Bottom <= ribbon.Tabs[0].Bounds.Y, ApplicationButton(ribbon) + " " + ribbon.Tabs[0].Bounds);
				Assert.NotEqual(blue, black);
				Assert.NotEqual(black, office2010);
				Assert.True(black.GetBrightness() < blue.GetBrightness());

				Click(ribbon, view.Bounds);
				Assert.Same(view, ribbon.SelectedTab);
			}
		}
	
		// an active contextual tab joins the tab row and is clicked there; Alt and a tab's key tip
		// select the tab from the keyboard; resting the pointer on a command with SuperTip settings pops
		// its SuperTip up.
		[Fact]
		public void ContextualTabsKeyTipsAndSuperTips()
		{
			ButtonCommand cut = new ButtonCommand("cut", "Cut");
			cut.SuperTipSettings.HeaderText = "Cut";
			cut.SuperTipSettings.Text = "Moves the selection to the clipboard.";
			Ribbon ribbon = NewRibbon("Home", cut);
			RibbonTab view = new RibbonTab("View");
			view.Key = "View";
			view.KeyTip = "W";
			ribbon.Tabs.Add(view);
			RibbonContextualTab picture = new RibbonContextualTab("Picture Tools");
			RibbonTab format = new RibbonTab("Format");
			format.Key = "Format";
			picture.Tabs.Add(format);
			ribbon.ContextualTabs.Add(picture);
			List<string> events = new List<string>();
			ribbon.SelectedTabChanged += delegate(object sender, TabEventArgs e) { events.Add("tab " + e.Tab.Text); };
			ribbon.SuperTipComponent.ToolTipPopUp += delegate { events.Add("supertip"); };
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				Assert.True(format.Bounds.IsEmpty);
				picture.Active = true;
				Pump();
				Assert.False(format.Bounds.IsEmpty);
				Click(ribbon, format.Bounds);

				XDo("windowfocus --sync " + form.Handle.ToInt64());
				XDo("key alt sleep 1.2 key w");
				Pump();

				Click(ribbon, ribbon.Tabs[0].Bounds);
				Rectangle at = cut.Bounds;
				Point p = ribbon.PointToScreen(new Point(at.X + at.Width / 2, at.Y + at.Height / 2));
				XDo("mousemove --sync " + p.X + " " + (p.Y - 2) + " sleep 0.2 mousemove --sync " + p.X + " " + p.Y + " sleep 1.5");
				for (int i = 0; i < 20 && !events.Contains("supertip"); i++)
					Pump();
				Assert.Equal(new[] { "tab Format", "tab View", "tab Home", "supertip" }, events);
			}
		}

		// a ribbon form still open when the program exits is finalized there; the ribbon's Dispose(false) runs
		// on the finalizer thread, where disposing its tabs and hosted controls throws and ends the process.
		[Fact]
		public void AProgramThatExitsWithARibbonFormOpenExitsCleanly()
		{
			if (!RunningAlone)
			{
				RunAlone(GetType(), nameof(AProgramThatExitsWithARibbonFormOpenExitsCleanly));
				return;
			}
			Ribbon ribbon = new Ribbon();
			RibbonTab home = new RibbonTab("Home");
			RibbonGroup group = new RibbonGroup("group", "Group");
			ContainerControlCommand host = new ContainerControlCommand("host", "Host");
			host.Control = new TextBox();
			group.Commands.Add(host);
			group.Commands.Add(new TextBoxCommand("find", "Find"));
			group.Commands.Add(new ComboBoxCommand("size", "Size"));
			home.Groups.Add(group);
			ribbon.Tabs.Add(home);
			// The program's main form closes and ends its message loop; the ribbon's form stays open.
			Form main = new Form();
			main.Shown += delegate
			{
				NewForm(ribbon).Show();
				Pump();
				main.Close();
			};
			Application.Run(main);
		}

		// Run in a fresh application domain: at run time the status bar checks the licence once a process.
		private static void CreateStatusBar()
		{
			using (RibbonStatusBar bar = new RibbonStatusBar())
				System.AppDomain.CurrentDomain.SetData("trial", typeof(RibbonStatusBar).GetMethod("GetValidation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(bar, null) != null);
		}

		// The status bar checks the licence of the ribbon with the ribbon's provider, which gives it the trial record.
		[Fact]
		public void TheStatusBarsLicenceCheckGivesTheRibbonsTrialRecord()
		{
			System.AppDomain domain = System.AppDomain.CreateDomain("licence", null, System.AppDomain.CurrentDomain.SetupInformation);
			try
			{
				domain.DoCallBack(CreateStatusBar);
				Assert.Equal(true, domain.GetData("trial"));
			}
			finally
			{
				System.AppDomain.Unload(domain);
			}
		}

		// A button command in the status bar shows there and a click on it raises the bar's CommandClick.
		[Fact]
		public void AButtonInTheStatusBarIsClicked()
		{
			using (Form form = new Form())
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Location = new Point(0, 0);
				form.ClientSize = new Size(600, 300);
				RibbonStatusBar bar = new RibbonStatusBar();
				bar.Dock = DockStyle.Bottom;
				ButtonCommand zoom = new ButtonCommand("zoom", "Zoom");
				bar.LeftPanelCommands.Add(zoom);
				string clicked = null;
				bar.CommandClick += delegate(object sender, CommandEventArgs e) { clicked = e.Command.Key; };
				form.Controls.Add(bar);
				form.Show();
				Pump();
				Click(bar, zoom.Bounds);
				Assert.Equal("zoom", clicked);
			}
		}

		// A double click on the backstage item (as Mono reports some single clicks on it) opens and closes the
		// backstage and leaves the ribbon as it is, after the selected tab was pressed twice.
		[Fact]
		public void ADoubleClickOnTheBackstageItemDoesNotMinimiseTheRibbon()
		{
			Ribbon ribbon = NewRibbon("Home", new ButtonCommand("cut", "Cut"));
			ribbon.ControlBoxMode = ControlBoxMode.BackstageMenu;
			ribbon.BackstageMenu.Commands.Add(new BackstageTab());
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				Rectangle home = ribbon.Tabs[0].Bounds;
				Point t = ribbon.PointToScreen(new Point(home.X + home.Width / 2, home.Y + home.Height / 2));
				XDo("mousemove --sync " + t.X + " " + t.Y + " click 1 sleep 0.8 click 1 sleep 0.8 mousemove --sync " + (t.X - home.Width / 2 - 20) + " " + t.Y + " click --repeat 2 --delay 80 1");
				Assert.False(ribbon.Minimized);
			}
		}

		// A double click on the tab of a minimised ribbon restores it: the first click opens the tab's popup
		// (with its groups' commands and check box), the second closes it and the double click restores the ribbon.
		[Fact]
		public void ADoubleClickOnATabRestoresTheMinimisedRibbon()
		{
			Ribbon ribbon = NewRibbon("Home", new ButtonCommand("cut", "Cut"), new CheckBoxCommand("bold", "Bold"));
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				Rectangle home = ribbon.Tabs[0].Bounds;
				Point t = ribbon.PointToScreen(new Point(home.X + home.Width / 2, home.Y + home.Height / 2));
				XDo("mousemove --sync " + t.X + " " + t.Y + " click --repeat 2 --delay 80 1");
				Assert.True(ribbon.Minimized);
				// Should the popup stay open, Escape closes it after a while.
				Timer escape = new Timer();
				escape.Interval = 5000;
				escape.Tick += delegate { escape.Stop(); if (ribbon.Minimized) System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", "key Escape") { UseShellExecute = false }); };
				escape.Start();
				XDo("sleep 0.8 click --repeat 2 --delay 80 1");
				escape.Dispose();
				Assert.False(ribbon.Minimized);
			}
		}

		// Alt and a tab's key tip select the tab and show its commands' tips, whose keys run them.
		[Fact]
		public void KeyTipsOfATabSelectedByItsKeyTipRunItsCommands()
		{
			Ribbon ribbon = NewRibbon("Home", new ButtonCommand("paste", "Paste"));
			RibbonTab view = new RibbonTab("View");
			view.KeyTip = "W";
			RibbonGroup design = new RibbonGroup("design", "Design");
			ButtonCommand about = new ButtonCommand("about", "About");
			about.KeyTip = "A";
			design.Commands.Add(about);
			view.Groups.Add(design);
			ribbon.Tabs.Add(view);
			string clicked = null;
			ribbon.CommandClick += delegate(object sender, CommandEventArgs e) { clicked = e.Command.Key; };
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				XDo("windowfocus --sync " + form.Handle.ToInt64());
				XDo("key alt sleep 1.2 key w sleep 0.5 key a");
				Pump();
				Assert.Same(view, ribbon.SelectedTab);
				Assert.Equal("about", clicked);
			}
		}

		// A layout saved while the second tab is selected selects that tab again when it is loaded.
		[Fact]
		public void ALoadedLayoutSelectsTheTabItWasSavedWith()
		{
			Ribbon ribbon = NewRibbon("Home", new ButtonCommand("cut", "Cut"));
			ribbon.Tabs.Add(NewRibbon("View", new ButtonCommand("zoom", "Zoom")).Tabs[0].Clone());
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				ribbon.SelectedTab = ribbon.Tabs[1];
				System.IO.MemoryStream stream = new System.IO.MemoryStream();
				ribbon.SaveLayoutFile(stream);
				ribbon.SelectedTab = ribbon.Tabs[0];
				stream.Position = 0;
				ribbon.LoadLayoutFile(stream);
				Pump();
				Assert.Equal("View", ribbon.SelectedTab.Text);
			}
		}

		// On a narrow form the quick access toolbar shows the commands it has room for (five at 240 pixels)
		// and hides the others behind its overflow button: a hidden one is not found where it stood.
		[Fact]
		public void QuickAccessCommandsHiddenForLackOfRoomAreNotFoundOnTheRibbon()
		{
			Ribbon ribbon = NewRibbon("Home", new ButtonCommand("cut", "Cut"));
			for (int i = 0; i < 12; i++)
				ribbon.QuickAccessCommands.Add(new ButtonCommand("q" + i, "Q" + i));
			using (Form form = NewForm(ribbon))
			{
				form.ClientSize = new Size(240, 400);
				form.Show();
				Pump();
				Assert.False(Find(ribbon, ribbon.QuickAccessCommands[4]).IsEmpty);
				Assert.True(Find(ribbon, ribbon.QuickAccessCommands[5]).IsEmpty);
			}
		}
	}
}
