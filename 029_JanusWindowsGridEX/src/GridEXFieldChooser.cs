// The field chooser window: a tool window listing the columns of a table that are hidden from the grid,
// from which the user drags a column back onto the grid (or drops one on it to hide it). With the table
// list shown, a combo box above the list picks the table of a hierarchical grid.
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public class GridEXFieldChooser : Form
	{
		private GridEX gridEX;
		private ComboBox tableList;
		internal FieldChooserList fieldList;

		public GridEXFieldChooser()
		{
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.Manual;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ClientSize = new Size(160, 200);

			this.tableList = new ComboBox();
			this.tableList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.tableList.DisplayMember = "Caption";
			this.tableList.Dock = DockStyle.Top;
			this.tableList.SelectedIndexChanged += new EventHandler(this.TableListSelectedIndexChanged);

			this.fieldList = new FieldChooserList();
			this.fieldList.Dock = DockStyle.Fill;

			this.Controls.Add(this.fieldList);
			this.Controls.Add(this.tableList);
		}

		public GridEX GridEX
		{
			get { return this.gridEX; }
		}

		// Shows the chooser for a table of the grid; a null table shows the root table.
		internal void ShowFor(GridEX grid, GridEXTable table, bool showTableList)
		{
			this.gridEX = grid;
			this.fieldList.Grid = grid;
			this.tableList.Visible = showTableList;
			this.tableList.Items.Clear();
			if (showTableList)
			{
				this.AddTables(grid.RootTable);
			}
			GridEXTable shown = table == null ? grid.RootTable : table;
			this.fieldList.Table = shown;
			if (showTableList && shown != null)
			{
				this.tableList.SelectedItem = shown;
			}
			if (!this.Visible)
			{
				Form parent = grid.FindForm();
				if (parent != null)
				{
					this.Location = new Point(parent.Right - this.Width - 8, parent.Top + 40);
				}
				this.Show();
			}
		}

		// Whether the mouse is over the chooser, so that a column dropped there is hidden.
		internal bool IsMouseOver()
		{
			return this.Visible && this.Bounds.Contains(Control.MousePosition);
		}

		private void AddTables(GridEXTable table)
		{
			if (table == null)
			{
				return;
			}
			this.tableList.Items.Add(table);
			foreach (GridEXTable child in table.ChildTables)
			{
				this.AddTables(child);
			}
		}

		private void TableListSelectedIndexChanged(object sender, EventArgs e)
		{
			GridEXTable table = this.tableList.SelectedItem as GridEXTable;
			if (table != null)
			{
				this.fieldList.Table = table;
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (this.gridEX != null)
			{
				this.gridEX.aP();
			}
		}
	}
}
