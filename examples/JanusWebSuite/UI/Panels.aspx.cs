using System;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.UI.Dock;

namespace JanusWebSuite.UI
{
	// Docked (tiled), collapsible, tabbed and navigator panels, built in code: a navigator on the left,
	// and on the right a Details panel above a tab group. The buttons work without scripts; the panel
	// state and the saved layouts travel in the page's view state.
	public partial class PanelsPage : Page
	{
		static UIPanel Panel(string key, string text)
		{
			UIPanel panel = new UIPanel();
			panel.Key = key;
			panel.Text = text;
			panel.InnerContainerType = InnerContainerType.UseUserControlUrl;
			panel.InnerContainerUserControlUrl = "~/UI/PanelText.ascx";
			return panel;
		}

		static UIPanelGroup Group(string key, string text, PanelGroupStyle style, params UIPanelBase[] panels)
		{
			UIPanelGroup group = new UIPanelGroup(style);
			group.Key = key;
			group.Text = text;
			foreach (UIPanelBase panel in panels)
				group.Panels.Add(panel);
			return group;
		}

		protected void Page_Init(object sender, EventArgs e)
		{
			UIPanelGroup navigator = Group("Navigator", "Navigator", PanelGroupStyle.OutlookNavigator,
				Panel("Mail", "Mail"), Panel("Calendar", "Calendar"), Panel("Contacts", "Contacts"));
			navigator.Width = 200;
			Dock.RootPanel = Group("Root", "Root", PanelGroupStyle.VerticalTiles, navigator,
				Group("Work", "Work", PanelGroupStyle.HorizontalTiles, Panel("Details", "Details"),
					Group("Tabs", "Tabs", PanelGroupStyle.Tab, Panel("First", "First tab"), Panel("Second", "Second tab"))));
		}

		UIPanelBase Find(string key)
		{
			foreach (UIPanelBase panel in Dock.Panels)
				if (panel.Key == key)
					return panel;
			return null;
		}

		protected void Page_PreRender(object sender, EventArgs e)
		{
			UIPanelGroup tabs = (UIPanelGroup)Find("Tabs");
			ToggleDetails.Text = Find("Details").Closed ? "Open Details" : "Close Details";
			Status.Text += string.Format(" Details {0}; selected tab: {1}.", Find("Details").Closed ? "closed" : "open",
				tabs.SelectedPanel == null ? "none" : tabs.SelectedPanel.Text);
		}

		protected void ToggleDetails_Click(object sender, EventArgs e)
		{
			Find("Details").Closed = !Find("Details").Closed;
		}

		protected void SelectTab_Click(object sender, EventArgs e)
		{
			((UIPanelGroup)Find("Tabs")).SelectedPanel = Find(((Button)sender).CommandArgument);
		}

		protected void Dock_SelectedPanelChanged(object sender, PanelActionEventArgs e)
		{
			Status.Text += "SelectedPanelChanged: " + e.Panel.Text + ".";
		}

		// GetLayout/LoadLayout: the layout's XML is kept in view state.
		protected void KeepLayout_Click(object sender, EventArgs e)
		{
			ViewState["Layout"] = Dock.GetLayout().GetXmlString();
			LayoutText.Text = (string)ViewState["Layout"];
			Status.Text += "Layout kept.";
		}

		protected void RestoreLayout_Click(object sender, EventArgs e)
		{
			Dock.LoadLayout(UIPanelLayout.FromXMLString((string)ViewState["Layout"]));
			Status.Text += "Layout loaded.";
		}

		// SaveLayoutFile/LoadLayoutFile: the file's bytes are kept in view state.
		protected void SaveFile_Click(object sender, EventArgs e)
		{
			MemoryStream stream = new MemoryStream();
			Dock.SaveLayoutFile(stream);
			ViewState["LayoutFile"] = stream.ToArray();
			LayoutText.Text = Encoding.UTF8.GetString(stream.ToArray());
			Status.Text += "Layout file saved.";
		}

		protected void LoadFile_Click(object sender, EventArgs e)
		{
			Dock.LoadLayoutFile(new MemoryStream((byte[])ViewState["LayoutFile"]));
			Status.Text += "Layout file loaded.";
		}
	}
}
