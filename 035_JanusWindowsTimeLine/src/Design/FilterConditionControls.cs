/*
 * The controls of the filter condition editors. GroupBoxBase shows a condition and its inner
 * conditions as a tree and raises SelectedFilterChanged when another one is chosen; the editor
 * around it adds, removes and clears conditions. GroupBoxHeader shows the selected condition as
 * text. ConditionControl edits one condition's settings in a property grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine.Design
{
	internal class GroupBoxBase : UserControl
	{
		private readonly TreeView tree = new TreeView();
		private TimeLineFilterCondition filterCondition;
		private TimeLine timeLineControl;
		private Control lastFocusedControl;

		internal GroupBoxBase()
		{
			tree.Dock = DockStyle.Fill;
			tree.HideSelection = false;
			tree.AfterSelect += new TreeViewEventHandler(this.tree_AfterSelect);
			tree.GotFocus += new EventHandler(this.tree_GotFocus);
			this.Size = new Size(400, 200);
			this.Controls.Add(tree);
		}

		public event EventHandler SelectedFilterChanged;
		public event EventHandler FilterChanged;
		public event EventHandler FocusChanged;

		public TimeLineFilterCondition FilterCondition
		{
			get { return filterCondition; }
			set
			{
				filterCondition = value;
				Fill();
				if (FilterChanged != null)
					FilterChanged(this, EventArgs.Empty);
			}
		}

		public TimeLine TimeLineControl
		{
			get { return timeLineControl; }
			set { timeLineControl = value; }
		}

		public TimeLineFilterCondition SelectedCondition
		{
			get { return tree.SelectedNode == null ? null : tree.SelectedNode.Tag as TimeLineFilterCondition; }
			set
			{
				TreeNode node = FindNode(tree.Nodes, value);
				if (node != null)
					tree.SelectedNode = node;
			}
		}

		// The group box of a condition; all conditions share this one.
		internal GroupBoxBase FindGroupBox(TimeLineFilterCondition condition)
		{
			return FindNode(tree.Nodes, condition) != null ? this : null;
		}

		internal Control GetLastFocusedControl()
		{
			return lastFocusedControl ?? tree;
		}

		private void Fill()
		{
			tree.BeginUpdate();
			tree.Nodes.Clear();
			if (filterCondition != null)
				tree.Nodes.Add(CreateNode(filterCondition));
			tree.ExpandAll();
			tree.EndUpdate();
		}

		private static TreeNode CreateNode(TimeLineFilterCondition condition)
		{
			string text = condition.ToString();
			TreeNode node = new TreeNode(string.IsNullOrEmpty(text) ? "(condition)" : text);
			node.Tag = condition;
			if (condition.Conditions != null)
			{
				foreach (TimeLineFilterCondition inner in condition.Conditions)
					node.Nodes.Add(CreateNode(inner));
			}
			return node;
		}

		private static TreeNode FindNode(TreeNodeCollection nodes, TimeLineFilterCondition condition)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag == condition)
					return node;
				TreeNode found = FindNode(node.Nodes, condition);
				if (found != null)
					return found;
			}
			return null;
		}

		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (SelectedFilterChanged != null)
				SelectedFilterChanged(this, EventArgs.Empty);
		}

		private void tree_GotFocus(object sender, EventArgs e)
		{
			lastFocusedControl = tree;
			if (FocusChanged != null)
				FocusChanged(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Shows the filter and the selected condition as text.
	/// </summary>
	internal class GroupBoxHeader : Control
	{
		private TimeLineFilterCondition filterCondition;
		private TimeLineFilterCondition selectedCondition;

		internal GroupBoxHeader()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
		}

		public TimeLineFilterCondition FilterCondition
		{
			get { return filterCondition; }
			set
			{
				filterCondition = value;
				Invalidate();
			}
		}

		public TimeLineFilterCondition SelectedCondition
		{
			get { return selectedCondition; }
			set
			{
				selectedCondition = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(SystemColors.Control);
			string text = filterCondition == null ? "No filter" : "Filter: " + filterCondition.ToString();
			if (selectedCondition != null && selectedCondition != filterCondition)
				text += "\nSelected: " + selectedCondition.ToString();
			TextRenderer.DrawText(e.Graphics, text, this.Font, ClientRectangle, this.ForeColor, TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak);
		}
	}

	/// <summary>
	/// Edits one filter condition's settings in a property grid.
	/// </summary>
	internal class ConditionControl : Panel
	{
		private readonly PropertyGrid grid = new PropertyGrid();
		private TimeLineFilterCondition filter;
		private object source;

		internal ConditionControl()
		{
			grid.Dock = DockStyle.Fill;
			grid.ToolbarVisible = false;
			this.Controls.Add(grid);
		}

		public TimeLineFilterCondition Filter
		{
			get { return filter; }
			set
			{
				filter = value;
				grid.SelectedObject = value;
			}
		}

		// The TimeLine whose fields the condition is written against.
		public object Source
		{
			get { return source; }
			set { source = value; }
		}
	}
}
