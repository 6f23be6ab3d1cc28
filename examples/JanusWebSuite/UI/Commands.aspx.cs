using System;
using System.IO;
using System.Text;
using System.Web.UI;
using Janus.Web.UI.CommandBars;

namespace JanusWebSuite.UI
{
	// A menu bar, a toolbar and a context menu (a bar that is not shown: its Edit command's children
	// render as the popup the client opens), built in code. A click comes back as a postback with the
	// argument "CommandClick:<key>"; toggle states come in the "<ClientID>_UIVSState" field.
	public partial class CommandsPage : Page
	{
		static UICommand Command(string key, CommandType type, params UICommand[] children)
		{
			UICommand command = new UICommand(key, key, type);
			foreach (UICommand child in children)
				command.Commands.Add(child);
			return command;
		}

		static UICommandBar Bar(string key, CommandBarType type, params UICommand[] commands)
		{
			UICommandBar bar = new UICommandBar();
			bar.Key = key;
			bar.CommandBarType = type;
			foreach (UICommand command in commands)
				bar.Commands.Add(command);
			return bar;
		}

		protected void Page_Init(object sender, EventArgs e)
		{
			Bars.CommandBars.Add(Bar("Menu", CommandBarType.Menu,
				Command("File", CommandType.Command, Command("New", CommandType.Command), Command("Open", CommandType.Command))));
			Bars.CommandBars.Add(Bar("Tools", CommandBarType.ToolBar,
				Command("Save", CommandType.Command), Command("Bold", CommandType.ToggleButton)));
			UICommandBar context = Bar("Context", CommandBarType.Menu,
				Command("Edit", CommandType.Command, Command("Cut", CommandType.Command), Command("Copy", CommandType.Command), Command("Paste", CommandType.Command)));
			context.Visible = false;
			Bars.CommandBars.Add(context);
		}

		protected void Page_PreRender(object sender, EventArgs e)
		{
			UICommandBar tools = Bars.CommandBars["Tools"];
			ToggleToolbar.Text = tools.Visible ? "Hide toolbar" : "Show toolbar";
			Status.Text += string.Format(" Toolbar {0}; Bold {1}.", tools.Visible ? "shown" : "hidden", tools.Commands["Bold"].Checked ? "checked" : "unchecked");
		}

		protected void Bars_CommandClick(object sender, CommandEventArgs e)
		{
			Status.Text += "CommandClick: " + (e.Command == null ? "none" : e.Command.Key) + ".";
		}

		protected void ToggleToolbar_Click(object sender, EventArgs e)
		{
			Bars.CommandBars["Tools"].Visible = !Bars.CommandBars["Tools"].Visible;
		}

		// GetLayout/LoadLayout: the layout's XML is kept in view state.
		protected void KeepLayout_Click(object sender, EventArgs e)
		{
			ViewState["Layout"] = Bars.GetLayout().GetXmlString();
			LayoutText.Text = (string)ViewState["Layout"];
			Status.Text += "Layout kept.";
		}

		protected void RestoreLayout_Click(object sender, EventArgs e)
		{
			Bars.LoadLayout(UICommandBarsLayout.FromXMLString((string)ViewState["Layout"]));
			Status.Text += "Layout loaded.";
		}

		// SaveLayoutFile/LoadLayoutFile: the file's bytes are kept in view state.
		protected void SaveFile_Click(object sender, EventArgs e)
		{
			MemoryStream stream = new MemoryStream();
			Bars.SaveLayoutFile(stream);
			ViewState["LayoutFile"] = stream.ToArray();
			LayoutText.Text = Encoding.UTF8.GetString(stream.ToArray());
			Status.Text += "Layout file saved.";
		}

		protected void LoadFile_Click(object sender, EventArgs e)
		{
			Bars.LoadLayoutFile(new MemoryStream((byte[])ViewState["LayoutFile"]));
			Status.Text += "Layout file loaded.";
		}
	}
}
