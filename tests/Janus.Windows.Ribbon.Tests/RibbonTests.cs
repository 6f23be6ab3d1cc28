using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using static Janus.Windows.Ribbon.Tests.UserInput;

namespace Janus.Windows.Ribbon.Tests
{
	public class RibbonTests
	{
		// A form at the screen's corner with a ribbon docked at its top.
		private static Form NewForm(Ribbon ribbon)
		{
			Form form = new Form();
			form.StartPosition = FormStartPosition.Manual;
			form.Location = new Point(0, 0);
			form.ClientSize = new Size(800, 400);
			ribbon.Dock = DockStyle.Top;
			form.Controls.Add(ribbon);
			return form;
		}

		// Job 1: tabs, groups and commands; a click on a tab selects it (SelectedTabChanged), a click on a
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
			RibbonTab view = new RibbonTab("View");
			RibbonGroup show = new RibbonGroup("show", "Show");
			ButtonCommand zoom = new ButtonCommand("zoom", "Zoom");
			show.Commands.Add(zoom);
			DropDownCommand layout = new DropDownCommand("layout", "Layout");
			layout.Commands.Add(new ButtonCommand("portrait", "Portrait"));
			show.Commands.Add(layout);
			view.Groups.Add(show);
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
				// The drop-down opens below its button (its menu runs its own message loop); a click on its
				// entry closes it and runs the entry.
				Point drop = ribbon.PointToScreen(new Point(layout.Bounds.X + 10, layout.Bounds.Y + 10));
				XDo("mousemove --sync " + drop.X + " " + drop.Y + " click 1 sleep 1 mousemove --sync " + (drop.X + 20) + " " + (ribbon.PointToScreen(Point.Empty).Y + layout.Bounds.Bottom + 12) + " click 1");
				Click(ribbon, home.Bounds);
				Click(ribbon, paste.Bounds);

				Assert.Equal(new[] { "tab View", "click zoom", "opened layout", "closed layout", "click portrait", "tab Home", "click paste" }, events);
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

		// Job 2: the quick access toolbar runs its commands and its customise menu adds a command to it;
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

				// A right click on Cut opens the customise menu at the pointer (the menu runs its own message
				// loop while it is open); its first entry adds Cut.
				Point p = ribbon.PointToScreen(new Point(cut.Bounds.X + 8, cut.Bounds.Y + 8));
				XDo("mousemove --sync " + p.X + " " + p.Y + " click 3 sleep 1 mousemove --sync " + (p.X + 40) + " " + (p.Y + 12) + " click 1");
				Assert.True(ribbon.QuickAccessCommands.Contains(cut));

				Rectangle tab = home.Bounds;
				Point t = ribbon.PointToScreen(new Point(tab.X + tab.Width / 2, tab.Y + tab.Height / 2));
				XDo("mousemove --sync " + t.X + " " + t.Y + " click --repeat 2 --delay 80 1");
				Assert.True(ribbon.Minimized);
				Assert.Equal(new[] { "click save", "minimized True" }, events);
			}
		}
	}
}
