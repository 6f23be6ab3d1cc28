/*
 * The layouts tab of GridEXDesignerDialog: lists the grid's layouts, shows the selected one in a
 * property grid, adds the grid's current settings as a new layout, removes a layout, and makes the
 * selected layout the grid's current one, then asks the dialog for the general tab to edit it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	[System.ComponentModel.ToolboxItem(false)]
	internal class LayoutsPage : UserControl, IDesignerTabControl
	{
		private Janus.Web.GridEX.Design.GridEXDesigner designer;
		private GridEX grid;
		private ListBox lstLayouts = new ListBox();
		private PropertyGrid propertyGrid = new PropertyGrid();
		private Button btnAdd = new Button();
		private Button btnRemove = new Button();
		private Button btnEdit = new Button();

		public event EventHandler SelectTab;

		public event EventHandler DataChanged;

		internal LayoutsPage()
		{
			this.lstLayouts.SetBounds(8, 8, 200, 200);
			this.lstLayouts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lstLayouts.SelectedIndexChanged += new EventHandler(this.lstLayouts_SelectedIndexChanged);
			this.propertyGrid.SetBounds(216, 8, 300, 232);
			this.propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			this.btnAdd.Text = "Add";
			this.btnRemove.Text = "Remove";
			this.btnEdit.Text = "Edit";
			Button[] buttons = new Button[] { this.btnAdd, this.btnRemove, this.btnEdit };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].SetBounds(8 + i * 68, 216, 64, 24);
				buttons[i].Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
				this.Controls.Add(buttons[i]);
			}
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
			this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
			this.Controls.Add(this.lstLayouts);
			this.Controls.Add(this.propertyGrid);
			this.Size = new Size(524, 248);
		}

		Janus.Web.GridEX.Design.GridEXDesigner IDesignerTabControl.GridEXDesigner
		{
			get { return this.designer; }
			set { this.designer = value; }
		}

		GridEX IDesignerTabControl.GridEX
		{
			get { return this.grid; }
			set
			{
				this.grid = value;
				this.LoadLayouts(null);
			}
		}

		bool IDesignerTabControl.CommitChanges()
		{
			return true;
		}

		private GridEXLayout SelectedLayout
		{
			get { return this.lstLayouts.SelectedItem == null ? null : (GridEXLayout)((ComboItem)this.lstLayouts.SelectedItem).Value; }
		}

		private void LoadLayouts(GridEXLayout selected)
		{
			this.lstLayouts.Items.Clear();
			if (this.grid != null)
			{
				foreach (GridEXLayout layout in this.grid.Layouts)
				{
					int index = this.lstLayouts.Items.Add(new ComboItem(layout, layout.Key));
					if (layout == selected)
					{
						this.lstLayouts.SelectedIndex = index;
					}
				}
			}
			this.lstLayouts_SelectedIndexChanged(this, EventArgs.Empty);
		}

		private void OnDataChanged()
		{
			if (this.DataChanged != null)
			{
				this.DataChanged(this, EventArgs.Empty);
			}
		}

		private void lstLayouts_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.propertyGrid.SelectedObject = this.SelectedLayout;
			this.btnRemove.Enabled = this.btnEdit.Enabled = this.SelectedLayout != null;
		}

		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			this.LoadLayouts(this.SelectedLayout);
			this.OnDataChanged();
		}

		/// <summary>
		/// Adds the grid's present settings as a layout under the first free key Layout1, Layout2 ...
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			GridEXLayout layout = this.grid.GetLayout();
			int i = 1;
			while (this.grid.Layouts.Contains("Layout" + i))
			{
				i++;
			}
			layout.Key = "Layout" + i;
			this.grid.Layouts.Add(layout);
			this.LoadLayouts(layout);
			this.OnDataChanged();
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			this.grid.Layouts.Remove(this.SelectedLayout);
			this.LoadLayouts(null);
			this.OnDataChanged();
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			this.grid.CurrentLayout = this.SelectedLayout;
			this.OnDataChanged();
			if (this.SelectTab != null)
			{
				this.SelectTab(this, EventArgs.Empty);
			}
		}
	}
}
