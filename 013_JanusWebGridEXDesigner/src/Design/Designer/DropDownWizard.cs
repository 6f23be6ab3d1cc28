/*
 * Sets up a new drop-down of the grid: its data source (a component of the page's container) and
 * data member, and the grid column that is to use it. On OK the drop-down takes the source and
 * reads its structure; column holds the chosen column, or null.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	internal class DropDownWizard : Form
	{
		internal GridEX grid;
		internal GridEXColumn column;
		private ComboBox cmbDataSource = new ComboBox();
		private TextBox txtDataMember = new TextBox();
		private ComboBox cmbColumn = new ComboBox();
		private Button btnOk = new Button();
		private Button btnCancel = new Button();

		internal DropDownWizard()
		{
			this.Text = "DropDown";
			this.ClientSize = new Size(320, 150);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			string[] captions = new string[] { "DataSource", "DataMember", "Column" };
			Control[] fields = new Control[] { this.cmbDataSource, this.txtDataMember, this.cmbColumn };
			for (int i = 0; i < fields.Length; i++)
			{
				Label label = new Label();
				label.Text = captions[i];
				label.SetBounds(8, 12 + i * 30, 90, 20);
				fields[i].SetBounds(100, 8 + i * 30, 212, 20);
				this.Controls.Add(label);
				this.Controls.Add(fields[i]);
			}
			this.cmbDataSource.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbColumn.DropDownStyle = ComboBoxStyle.DropDownList;
			this.btnOk.Name = "btnOk";
			this.btnOk.Text = "OK";
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.SetBounds(156, 116, 75, 24);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.SetBounds(237, 116, 75, 24);
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
		}

		internal DialogResult ShowWizard(GridEXDropDown dropDown, IContainer container)
		{
			this.cmbDataSource.Items.Add(new ComboItem(null, "(none)"));
			if (container != null)
			{
				foreach (IComponent component in container.Components)
				{
					if (component is IListSource || component is IEnumerable || component is System.Web.UI.IDataSource)
					{
						this.cmbDataSource.Items.Add(new ComboItem(component, component.Site != null ? component.Site.Name : component.ToString()));
					}
				}
			}
			this.cmbDataSource.SelectedIndex = 0;
			this.cmbColumn.Items.Add(new ComboItem(null, "(none)"));
			if (this.grid != null && this.grid.RootTable != null)
			{
				foreach (GridEXColumn gridColumn in this.grid.RootTable.Columns)
				{
					this.cmbColumn.Items.Add(new ComboItem(gridColumn, gridColumn.Key));
				}
			}
			this.cmbColumn.SelectedIndex = 0;
			DialogResult result = this.ShowDialog();
			if (result == DialogResult.OK)
			{
				object source = ((ComboItem)this.cmbDataSource.SelectedItem).Value;
				if (source is System.Web.UI.Control)
				{
					dropDown.DataSourceID = ((System.Web.UI.Control)source).ID;
				}
				else
				{
					dropDown.DataSource = source;
				}
				dropDown.DataMember = this.txtDataMember.Text;
				dropDown.RetrieveStructure(false);
				this.column = (GridEXColumn)((ComboItem)this.cmbColumn.SelectedItem).Value;
			}
			return result;
		}
	}
}
