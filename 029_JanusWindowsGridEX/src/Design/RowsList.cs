using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// The column sets list of the column sets designer DlgCellLayout: a tree of the table's column sets with the
	/// columns placed in each (row and column in the set). SelectedRow is the selected set or column. A column
	/// dragged from the columns bar (OutlookDropDown) and dropped on a set, or on a column of it, is placed in the
	/// set's first free cell (a new column of the set when none is free); ColumnsChanged tells the dialog.
	/// </summary>
	internal class RowsList : UserControl
	{
		private readonly TreeView tree = new TreeView();
		private GridEX grid;
		private GridEXTable table;
		private int scrollBarWidth = 17;
		private ThemedArea themedAreas;

		internal event EventHandler ColumnsChanged;
		internal event EventHandler SelectionChanged;

		internal RowsList()
		{
			this.tree.Dock = DockStyle.Fill;
			this.tree.HideSelection = false;
			this.tree.AllowDrop = true;
			this.tree.AfterSelect += new TreeViewEventHandler(this.OnAfterSelect);
			this.tree.DragOver += new DragEventHandler(this.OnTreeDragOver);
			this.tree.DragDrop += new DragEventHandler(this.OnTreeDragDrop);
			this.Controls.Add(this.tree);
		}

		/// <summary>The width the lists keep for a scroll bar.</summary>
		internal int ScrollBarWidth
		{
			get { return this.scrollBarWidth; }
			set { this.scrollBarWidth = value; }
		}

		/// <summary>The grid's themed areas (kept for the list's look; the tree draws in the system's style).</summary>
		internal ThemedArea ThemedAreas
		{
			get { return this.themedAreas; }
			set { this.themedAreas = value; }
		}

		/// <summary>The height the list's lines take.</summary>
		internal int ContentSize
		{
			get { return Math.Max(1, this.tree.GetNodeCount(true)) * this.tree.ItemHeight + 4; }
		}

		/// <summary>The size the list asks for to show its lines without scrolling, within the proposed width.</summary>
		internal Size CalculatePreferredSize(Size proposedSize)
		{
			return new Size(proposedSize.Width, Math.Max(proposedSize.Height, this.ContentSize));
		}

		/// <summary>The selected column set or column (null when none).</summary>
		internal object SelectedRow
		{
			get { return this.tree.SelectedNode == null ? null : this.tree.SelectedNode.Tag; }
			set
			{
				this.tree.SelectedNode = value == null ? null : FindNode(this.tree.Nodes, value);
				if (value == null)
				{
					this.OnSelectionChanged();
				}
			}
		}

		/// <summary>Shows the column sets of a table of the grid.</summary>
		internal void SetHierarchy(GridEX gridEX, GridEXTable gridTable)
		{
			this.grid = gridEX;
			this.table = gridTable;
			this.RefreshList();
		}

		/// <summary>Reloads the tree from the table, keeping the selection.</summary>
		internal void RefreshList()
		{
			object selected = this.SelectedRow;
			this.tree.BeginUpdate();
			try
			{
				this.tree.Nodes.Clear();
				if (this.table == null)
				{
					return;
				}
				foreach (GridEXColumnSet set in this.table.ColumnSets)
				{
					TreeNode setNode = new TreeNode("Column Set " + set.Index + " (" + set.Key + ")");
					setNode.Tag = set;
					foreach (GridEXColumn column in this.table.Columns)
					{
						if (column.ColumnSet == set)
						{
							TreeNode columnNode = new TreeNode(column.Key + "  [row " + column.RowIndex + ", column " + column.ColumnIndex + "]");
							columnNode.Tag = column;
							setNode.Nodes.Add(columnNode);
						}
					}
					this.tree.Nodes.Add(setNode);
				}
				this.tree.ExpandAll();
			}
			finally
			{
				this.tree.EndUpdate();
			}
			if (selected != null)
			{
				this.tree.SelectedNode = FindNode(this.tree.Nodes, selected);
			}
		}

		private static TreeNode FindNode(TreeNodeCollection nodes, object tag)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag == tag)
				{
					return node;
				}
				TreeNode found = FindNode(node.Nodes, tag);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private void OnAfterSelect(object sender, TreeViewEventArgs e)
		{
			this.OnSelectionChanged();
		}

		private void OnSelectionChanged()
		{
			if (this.SelectionChanged != null)
			{
				this.SelectionChanged(this, EventArgs.Empty);
			}
		}

		// The column set under a point of the tree (a set's node or one of its columns').
		private GridEXColumnSet GetSetAt(Point screenPoint)
		{
			TreeNode node = this.tree.GetNodeAt(this.tree.PointToClient(screenPoint));
			while (node != null && !(node.Tag is GridEXColumnSet))
			{
				node = node.Parent;
			}
			return node == null ? null : (GridEXColumnSet)node.Tag;
		}

		private void OnTreeDragOver(object sender, DragEventArgs e)
		{
			bool canDrop = e.Data.GetDataPresent(typeof(GridEXColumn)) && this.GetSetAt(new Point(e.X, e.Y)) != null;
			e.Effect = canDrop ? DragDropEffects.Move : DragDropEffects.None;
		}

		private void OnTreeDragDrop(object sender, DragEventArgs e)
		{
			GridEXColumn column = e.Data.GetData(typeof(GridEXColumn)) as GridEXColumn;
			GridEXColumnSet set = this.GetSetAt(new Point(e.X, e.Y));
			if (column == null || set == null || this.table == null)
			{
				return;
			}
			if (column.ColumnSet != null)
			{
				column.ColumnSet.Remove(column);
			}
			int rows = Math.Max(1, this.table.ColumnSetRowCount);
			for (int columnIndex = 0; columnIndex < set.ColumnCount; columnIndex++)
			{
				for (int row = 0; row < rows; row++)
				{
					if (set[row, columnIndex] == null)
					{
						this.Place(set, column, row, columnIndex);
						return;
					}
				}
			}
			set.ColumnCount = set.ColumnCount + 1;
			this.Place(set, column, 0, set.ColumnCount - 1);
		}

		private void Place(GridEXColumnSet set, GridEXColumn column, int row, int columnIndex)
		{
			set.Add(column, row, columnIndex);
			this.RefreshList();
			this.SelectedRow = column;
			if (this.ColumnsChanged != null)
			{
				this.ColumnsChanged(this, EventArgs.Empty);
			}
		}
	}
}
