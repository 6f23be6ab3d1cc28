using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// Lists the pages of a tab control beside a property grid of the chosen page, with buttons that add
	/// a page (through the designer host when the tab control is sited) and remove the chosen one.
	/// </summary>
	internal class TabPageEditorControl : UserControl
	{
		private UITab tabControl;
		private ListBox pagesList = new ListBox();
		private PropertyGrid propertyGrid = new PropertyGrid();
		private Button addButton = new Button();
		private Button removeButton = new Button();

		public TabPageEditorControl()
		{
			this.pagesList.SetBounds(8, 8, 200, 296);
			this.pagesList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.pagesList.DisplayMember = "Text";
			this.pagesList.SelectedIndexChanged += new EventHandler(this.pagesList_SelectedIndexChanged);
			this.addButton.SetBounds(8, 312, 96, 24);
			this.addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.addButton.Text = "Add";
			this.addButton.Click += new EventHandler(this.addButton_Click);
			this.removeButton.SetBounds(112, 312, 96, 24);
			this.removeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.removeButton.Text = "Remove";
			this.removeButton.Click += new EventHandler(this.removeButton_Click);
			this.propertyGrid.SetBounds(216, 8, 299, 328);
			this.propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			this.Controls.AddRange(new Control[] { this.pagesList, this.addButton, this.removeButton, this.propertyGrid });
			this.Size = new Size(523, 344);
		}

		internal void SetTabControl(UITab tabControl)
		{
			this.tabControl = tabControl;
			FillPages(tabControl == null ? null : tabControl.SelectedTab);
		}

		/// <summary>
		/// Shows the page chosen in the list as the tab control's selected page.
		/// </summary>
		internal void UpdateTabPage()
		{
			UITabPage page = this.pagesList.SelectedItem as UITabPage;
			if (this.tabControl != null && page != null)
				this.tabControl.SelectedTab = page;
		}

		private void FillPages(UITabPage selected)
		{
			this.pagesList.Items.Clear();
			if (this.tabControl != null)
			{
				foreach (UITabPage page in this.tabControl.TabPages)
					this.pagesList.Items.Add(page);
			}
			if (selected != null && this.pagesList.Items.Contains(selected))
				this.pagesList.SelectedItem = selected;
			else if (this.pagesList.Items.Count > 0)
				this.pagesList.SelectedIndex = 0;
			else
				this.propertyGrid.SelectedObject = null;
			this.addButton.Enabled = this.tabControl != null;
			this.removeButton.Enabled = this.pagesList.SelectedItem != null;
		}

		private IDesignerHost GetDesignerHost()
		{
			if (this.tabControl == null || this.tabControl.Site == null)
				return null;
			return (IDesignerHost)this.tabControl.Site.GetService(typeof(IDesignerHost));
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			IDesignerHost host = GetDesignerHost();
			UITabPage page = host != null ? (UITabPage)host.CreateComponent(typeof(UITabPage)) : new UITabPage();
			if (page.Text.Length == 0)
				page.Text = page.Site != null ? page.Site.Name : "Page" + (this.tabControl.TabPages.Count + 1);
			this.tabControl.TabPages.Add(page);
			FillPages(page);
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			UITabPage page = this.pagesList.SelectedItem as UITabPage;
			if (page == null)
				return;
			this.tabControl.TabPages.Remove(page);
			IDesignerHost host = GetDesignerHost();
			if (host != null)
				host.DestroyComponent(page);
			else
				page.Dispose();
			FillPages(null);
		}

		private void pagesList_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.propertyGrid.SelectedObject = this.pagesList.SelectedItem;
			this.removeButton.Enabled = this.pagesList.SelectedItem != null;
		}

		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// A changed Text shows in the list at once.
			FillPages(this.pagesList.SelectedItem as UITabPage);
		}
	}
}
