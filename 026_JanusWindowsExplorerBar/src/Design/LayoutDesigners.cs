// The layout pieces GroupsDesigner uses: the interface of the
// designer shown on the Layouts tab, that designer (BarLayoutDE: the bar's layouts in a tree, with a button
// back to the Groups tab) and the entries of the layout combo box.
using System;
using System.Windows.Forms;

namespace Janus.Windows.ExplorerBar.Design
{
	internal interface ILayoutDesigner
	{
		ExplorerBar ExplorerBar { get; set; }
		event EventHandler SelectTab;
		bool CommitChanges();
	}

	internal class BarLayoutDE : UserControl, ILayoutDesigner
	{
		private ExplorerBar explorerBar;
		private TreeView layoutsTree;
		private Button editButton;

		public event EventHandler SelectTab;

		public BarLayoutDE()
		{
			this.layoutsTree = new TreeView();
			this.layoutsTree.Dock = DockStyle.Fill;
			this.layoutsTree.HideSelection = false;
			this.editButton = new Button();
			this.editButton.Text = "Edit groups";
			this.editButton.Dock = DockStyle.Bottom;
			this.editButton.Click += new EventHandler(this.editButton_Click);
			this.Controls.Add(this.layoutsTree);
			this.Controls.Add(this.editButton);
		}

		public ExplorerBar ExplorerBar
		{
			get { return this.explorerBar; }
			set
			{
				this.explorerBar = value;
				this.layoutsTree.Nodes.Clear();
				if (this.explorerBar != null)
				{
					this.AddLayouts(this.layoutsTree.Nodes, this.explorerBar.Layouts);
					this.layoutsTree.ExpandAll();
				}
			}
		}

		private void AddLayouts(TreeNodeCollection nodes, ExplorerBarLayoutCollection layouts)
		{
			foreach (ExplorerBarLayout layout in layouts)
			{
				TreeNode node = nodes.Add("[" + layouts.IndexOf(layout) + "] «" + layout.Key + "»");
				node.Tag = layout;
				this.AddLayouts(node.Nodes, layout.ChildLayouts);
			}
		}

		/// <summary>
		/// The layouts are edited on the bar itself, so there is nothing pending to refuse.
		/// </summary>
		public bool CommitChanges()
		{
			return true;
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			if (this.layoutsTree.SelectedNode != null && this.explorerBar != null)
			{
				this.explorerBar.CurrentLayout = (ExplorerBarLayout)this.layoutsTree.SelectedNode.Tag;
			}
			if (this.SelectTab != null)
			{
				this.SelectTab(this, EventArgs.Empty);
			}
		}
	}

	internal class LayoutComboItem
	{
		private ExplorerBarLayout value;
		private string text;

		internal LayoutComboItem(ExplorerBarLayout value, string text)
		{
			this.value = value;
			this.text = text;
		}

		public ExplorerBarLayout Value
		{
			get { return this.value; }
		}

		public string Text
		{
			get { return this.text; }
		}
	}
}
