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
			view.Groups.Add(show);
			ribbon.Tabs.Add(home);
			ribbon.Tabs.Add(view);

			List<string> events = new List<string>();
			ribbon.SelectedTabChanged += delegate(object sender, TabEventArgs e) { events.Add("tab " + e.Tab.Text); };
			ribbon.CommandClick += delegate(object sender, CommandEventArgs e) { events.Add("click " + e.Command.Key); };
			using (Form form = NewForm(ribbon))
			{
				form.Show();
				Pump();
				Assert.Same(home, ribbon.SelectedTab);

				Click(ribbon, view.Bounds);
				Assert.Same(view, ribbon.SelectedTab);
				Click(ribbon, zoom.Bounds);
				Click(ribbon, home.Bounds);
				Click(ribbon, paste.Bounds);

				Assert.Equal(new[] { "tab View", "click zoom", "tab Home", "click paste" }, events);
			}
		}
	}
}
