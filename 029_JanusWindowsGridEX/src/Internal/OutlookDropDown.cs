using System;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>Which columns the column sets designer's columns bar lists.</summary>
	internal enum OutlookGroupsColumns
	{
		All,
		Ungrouped
	}

	/// <summary>
	/// The columns bar of the column sets designer DlgCellLayout: the table's columns (all, or those in no column
	/// set), which are dragged onto the column sets list (RowsList) to place them.
	/// </summary>
	internal class OutlookDropDown : UserControl
	{
		private readonly ListBox list = new ListBox();
		private GridEXTable table;
		private GridEX grid;
		private RowsList columnControl;
		private OutlookGroupsColumns shown = OutlookGroupsColumns.All;
		private int scrollBarWidth = 17;
		private bool designMode;

		internal OutlookDropDown()
		{
			this.list.Dock = DockStyle.Fill;
			this.list.IntegralHeight = false;
			this.list.MouseDown += new MouseEventHandler(this.OnListMouseDown);
			this.Controls.Add(this.list);
		}

		internal int ScrollBarWidth
		{
			get { return this.scrollBarWidth; }
			set { this.scrollBarWidth = value; }
		}

		internal void SetDesignMode(bool value)
		{
			this.designMode = value;
		}

		internal void SetGrid(GridEX gridEX)
		{
			this.grid = gridEX;
		}

		/// <summary>The column sets list the columns are dragged to.</summary>
		internal void SetGridColumnControl(RowsList rowsList)
		{
			this.columnControl = rowsList;
		}

		internal void SetSource(GridEXTable gridTable)
		{
			this.table = gridTable;
			this.RefreshObjectList();
		}

		internal void SetTopIndex(int index)
		{
			if (index >= 0 && index < this.list.Items.Count)
			{
				this.list.TopIndex = index;
			}
		}

		internal void ShowUngroupedColumns(OutlookGroupsColumns columns)
		{
			this.shown = columns;
			this.RefreshObjectList();
		}

		/// <summary>Nothing to do: the bar has a single group, the table's columns.</summary>
		internal void RefreshGroups()
		{
		}

		/// <summary>Reloads the columns from the table.</summary>
		internal void RefreshObjectList()
		{
			this.list.BeginUpdate();
			try
			{
				this.list.Items.Clear();
				this.list.DisplayMember = "Key";
				if (this.table == null)
				{
					return;
				}
				foreach (GridEXColumn column in this.table.Columns)
				{
					if (this.shown == OutlookGroupsColumns.All || column.ColumnSet == null)
					{
						this.list.Items.Add(column);
					}
				}
			}
			finally
			{
				this.list.EndUpdate();
			}
		}

		private void OnListMouseDown(object sender, MouseEventArgs e)
		{
			int index = this.list.IndexFromPoint(e.Location);
			if (e.Button == MouseButtons.Left && index >= 0 && this.columnControl != null)
			{
				GridEXColumn column = (GridEXColumn)this.list.Items[index];
				this.list.DoDragDrop(new DataObject(typeof(GridEXColumn).FullName, column), DragDropEffects.Move);
			}
		}
	}
}
