using System;
using System.Web.UI;
using Janus.Web.UI.CommandBars;

namespace JanusWebSuite.UI
{
	public partial class CommandsPage : Page
	{
		protected void Page_Init(object sender, EventArgs e)
		{
			UICommandBar menu = new UICommandBar();
			menu.Key = "Menu";
			menu.CommandBarType = CommandBarType.Menu;
			UICommand file = new UICommand("File", "File", CommandType.Command);
			file.Commands.Add(new UICommand("New", "New", CommandType.Command));
			file.Commands.Add(new UICommand("Open", "Open", CommandType.Command));
			menu.Commands.Add(file);
			Bars.CommandBars.Add(menu);

			UICommandBar tools = new UICommandBar();
			tools.Key = "Tools";
			tools.CommandBarType = CommandBarType.ToolBar;
			tools.Commands.Add(new UICommand("Save", "Save", CommandType.Command));
			tools.Commands.Add(new UICommand("Bold", "Bold", CommandType.ToggleButton));
			Bars.CommandBars.Add(tools);

			Bars.CommandClick += delegate(object s, CommandEventArgs args)
			{
				Status.Text = "Clicked: " + (args.Command == null ? "(none)" : args.Command.Key);
			};
		}
	}
}
