using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// The drop-down of the data member editor: a tree of a data source's lists (a data set's tables with their
	/// relations below them, or the list properties of a list's items); a click on a list picks its member.
	/// </summary>
	internal class DataMemberTreeView : TreeView
	{
		private const string NoneText = "(none)";

		private bool listsOnly = true;
		private IContainer container;
		private object dataSource;
		private string selectedMember = "";
		private EventHandler closed;

		internal DataMemberTreeView()
		{
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.HideSelection = false;
			this.Height = 160;
		}

		/// <summary>
		/// Sets whether only the members that are lists are offered.
		/// </summary>
		internal void SetListsOnly(bool listsOnly)
		{
			this.listsOnly = listsOnly;
		}

		/// <summary>
		/// Sets the designer's container the data source belongs to.
		/// </summary>
		internal void SetContainer(IContainer container)
		{
			this.container = container;
		}

		/// <summary>
		/// Sets the data source whose members the tree shows.
		/// </summary>
		internal void SetDataSource(object dataSource)
		{
			this.dataSource = dataSource;
			this.FillTree();
		}

		/// <summary>
		/// Sets the current member, selected in the tree.
		/// </summary>
		internal void SetDataMember(string dataMember)
		{
			this.selectedMember = dataMember ?? "";
			TreeNode node = this.FindNode(this.Nodes, this.selectedMember);
			if (node != null)
				this.SelectedNode = node;
		}

		/// <summary>
		/// Adds the handler called when a member is picked.
		/// </summary>
		internal void AddClosedHandler(EventHandler closedHandler)
		{
			this.closed = (EventHandler)Delegate.Combine(this.closed, closedHandler);
		}

		/// <summary>
		/// Gets the picked member.
		/// </summary>
		internal string GetDataMember()
		{
			return this.selectedMember;
		}

		private void FillTree()
		{
			this.Nodes.Clear();
			this.Nodes.Add(new TreeNode(NoneText) { Tag = "" });
			if (this.dataSource == null)
				return;
			IList list = ListBindingHelper.GetList(this.dataSource) as IList;
			PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(this.dataSource);
			this.AddMembers(this.Nodes, "", properties, 0);
			if (list != null && properties.Count == 0)
				this.Nodes.Add(new TreeNode(this.dataSource.ToString()) { Tag = "" });
		}

		private void AddMembers(TreeNodeCollection nodes, string prefix, PropertyDescriptorCollection properties, int depth)
		{
			if (properties == null || depth > 3)
				return;
			foreach (PropertyDescriptor property in properties)
			{
				bool isList = typeof(IList).IsAssignableFrom(property.PropertyType) || typeof(IListSource).IsAssignableFrom(property.PropertyType) || property.PropertyType == typeof(IBindingList);
				if (this.listsOnly && !isList)
					continue;
				string member = prefix.Length == 0 ? property.Name : prefix + "." + property.Name;
				TreeNode node = new TreeNode(property.Name);
				node.Tag = member;
				nodes.Add(node);
				if (isList)
				{
					PropertyDescriptorCollection childProperties = ListBindingHelper.GetListItemProperties(this.dataSource, member, null);
					this.AddMembers(node.Nodes, member, childProperties, depth + 1);
				}
			}
		}

		private TreeNode FindNode(TreeNodeCollection nodes, string member)
		{
			foreach (TreeNode node in nodes)
			{
				if ((string)node.Tag == member)
					return node;
				TreeNode found = this.FindNode(node.Nodes, member);
				if (found != null)
					return found;
			}
			return null;
		}

		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseClick(e);
			if (e.Button == MouseButtons.Left && e.X >= e.Node.Bounds.Left)
				this.Pick(e.Node);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Enter && this.SelectedNode != null)
			{
				this.Pick(this.SelectedNode);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		private void Pick(TreeNode node)
		{
			this.selectedMember = (string)node.Tag;
			if (this.closed != null)
				this.closed(this, EventArgs.Empty);
		}
	}
}
