using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Web.UI.CommandBars;
using Janus.Web.UI.Design;
using Janus.Web.UI.Designer.Design;
using Janus.Web.UI.Dock;

namespace Janus.Web.Designer.Example
{
	/// <summary>
	/// Creates the web controls as a page designer would (each sited under its ID) and opens the designer
	/// dialogs on them; the text box below lists what the controls hold after each dialog.
	/// </summary>
	public partial class MainForm : Form
	{
		public readonly UICommandManager Bars;
		public readonly UIPanelManager Panels;
		readonly TextBox state;

		public MainForm()
		{
			Text = "Web designers example";
			ClientSize = new Size(520, 360);

			Bars = new UICommandManager();
			Bars.ID = "Bars";
			Bars.Site = new DesignSite(Bars, "Bars");
			UICommandBar toolbar = new UICommandBar();
			toolbar.Key = "Toolbar";
			Bars.CommandBars.Add(toolbar);
			toolbar.Commands.Add(new UICommand("Save", "Save", CommandType.Command));
			toolbar.Commands.Add(new UICommand("Bold", "Bold", CommandType.ToggleButton));

			Panels = new UIPanelManager();
			Panels.ID = "Panels";
			Panels.Site = new DesignSite(Panels, "Panels");
			UIPanelGroup root = new UIPanelGroup(PanelGroupStyle.VerticalTiles);
			root.Key = "Root";
			Panels.RootPanel = root;
			foreach (string key in new[] { "Navigation", "Details" })
			{
				UIPanel panel = new UIPanel();
				panel.Key = key;
				panel.Text = key;
				root.Panels.Add(panel);
			}

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Top;
			buttons.Height = 36;
			Button commands = new Button();
			commands.Text = "Command Designer...";
			commands.AutoSize = true;
			commands.Click += delegate { ShowCommandDesigner(); };
			Button panels = new Button();
			panels.Text = "Panel Designer...";
			panels.AutoSize = true;
			panels.Click += delegate { ShowPanelDesigner(); };
			buttons.Controls.Add(commands);
			buttons.Controls.Add(panels);
			AddGridEXDesigners(buttons);
			state = new TextBox();
			state.Multiline = true;
			state.ReadOnly = true;
			state.ScrollBars = ScrollBars.Vertical;
			state.Dock = DockStyle.Fill;
			Controls.Add(state);
			Controls.Add(buttons);
			ShowState();
		}

		public DialogResult ShowCommandDesigner()
		{
			UICommandManagerDesigner designer = NewDesigner<UICommandManagerDesigner>();
			DialogResult result;
			using (UIBarsDesignerDialog dialog = new UIBarsDesignerDialog())
				result = dialog.ShowCommandDesigner(Bars, designer);
			ShowState();
			return result;
		}

		public DialogResult ShowPanelDesigner()
		{
			UIPanelManagerDesigner designer = NewDesigner<UIPanelManagerDesigner>();
			DialogResult result;
			using (UIBarsDesignerDialog dialog = new UIBarsDesignerDialog())
				result = dialog.ShowDesigner(Panels, designer);
			ShowState();
			return result;
		}

		/// <summary>
		/// The control's designer as the dialogs take it. Mono's System.Web.UI.Design.ControlDesigner
		/// throws NotImplementedException from its constructor and Initialize, so the designer is made
		/// without running them; the dialogs only hand it on, and the site offers no change service
		/// that would ask it to redraw.
		/// </summary>
		static T NewDesigner<T>()
		{
			if (Type.GetType("Mono.Runtime") == null)
				return (T)Activator.CreateInstance(typeof(T));
			object designer = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(T));
			// Its finalizer would dispose it through the same base members, which throw.
			GC.SuppressFinalize(designer);
			return (T)designer;
		}

		void ShowState()
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			foreach (UICommandBar bar in Bars.CommandBars)
			{
				text.Append("Bar ").Append(bar.Key).Append(":");
				foreach (UICommand command in bar.Commands)
					text.Append(" ").Append(command.Key).Append(" (").Append(command.CommandType).Append(")");
				text.AppendLine();
			}
			text.Append("Panel layouts:");
			foreach (UIPanelLayout layout in Panels.Layouts)
				text.Append(" ").Append(layout.Key);
			text.AppendLine();
			text.Append("Root panel: ").Append(Panels.RootPanel == null ? "(none)" : Panels.RootPanel.Key);
			if (Panels.RootPanel is UIPanelGroup)
				foreach (UIPanelBase panel in ((UIPanelGroup)Panels.RootPanel).Panels)
					text.Append(" ").Append(panel.Key);
			DescribeGridEX(text);
			state.Text = text.ToString();
		}

		/// <summary>
		/// The GridEX designers' buttons and state (GridEX/GridEXDesigners.cs, built with Janus.Web.GridEX.Designer).
		/// </summary>
		partial void AddGridEXDesigners(FlowLayoutPanel buttons);

		partial void DescribeGridEX(System.Text.StringBuilder text);
	}

	/// <summary>
	/// The site a page designer gives each control: its name and design mode, with no services.
	/// </summary>
	class DesignSite : ISite
	{
		readonly IComponent component;
		string name;

		public DesignSite(IComponent component, string name)
		{
			this.component = component;
			this.name = name;
		}

		public IComponent Component { get { return component; } }
		public IContainer Container { get { return null; } }
		public bool DesignMode { get { return true; } }
		public string Name { get { return name; } set { name = value; } }
		public object GetService(Type serviceType) { return null; }
	}
}
