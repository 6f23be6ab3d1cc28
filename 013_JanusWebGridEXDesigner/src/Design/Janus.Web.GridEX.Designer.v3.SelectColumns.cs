// SelectColumnsForm (moved whole out of Janus.Web.GridEX.Designer.v3.cs): a column picker dialog of another
// version that nothing opens; its picker control JNSZ exists in no part.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Janus.Web.Common;
using Janus.Data;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Designer.Internal;
using Unit = System.Web.UI.WebControls.Unit;

namespace Janus.Web.GridEX.Designer.Design
{
	/// <summary>
	/// The Ok and Cancel buttons carry DialogResult values and are set as AcceptButton and
	/// CancelButton, so Enter and Escape close the dialog with those results.
	/// </summary>
	internal class SelectColumnsForm : Form
	{

		/// <summary>
		/// Pass-through to the embedded grid control; this form keeps no copy of its own.
		/// </summary>
		internal GridEXTable RootTable
		{
			get
			{
				return this.gridEXSelectColumns.RootTable;
			}
			set
			{
				this.gridEXSelectColumns.RootTable = value;
			}
		}

		/// <summary>
		/// Pass-through of the column array; InitializeComponent starts it empty, so the caller
		/// must set it before showing the dialog.
		/// </summary>
		public GridEXColumn[] Columns
		{
			get
			{
				return this.gridEXSelectColumns.Columns;
			}
			set
			{
				this.gridEXSelectColumns.Columns = value;
			}
		}
		internal SelectColumnsForm()
		{
			this.InitializeComponent();
		}
				
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btOk = new Button();
			this.btCancel = new Button();
			this.gridEXSelectColumns = new JNSZ();
			base.SuspendLayout();
			this.btOk.DialogResult = DialogResult.OK;
			this.btOk.Location = new Point(174, 262);
			this.btOk.Name = "btOk";
			this.btOk.Size = new Size(80, 28);
			this.btOk.TabIndex = 1;
			this.btOk.Text = "Ok";
			this.btOk.UseVisualStyleBackColor = true;
			this.btCancel.DialogResult = DialogResult.Cancel;
			this.btCancel.Location = new Point(260, 261);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new Size(80, 28);
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.gridEXSelectColumns.Columns = new GridEXColumn[0];
			this.gridEXSelectColumns.Location = new Point(2, 34);
			this.gridEXSelectColumns.Name = "gridEXSelectColumns1";
			this.gridEXSelectColumns.Size = new Size(511, 221);
			this.gridEXSelectColumns.TabIndex = 3;
			base.AcceptButton = this.btOk;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btCancel;
			base.ClientSize = new Size(514, 299);
			base.Controls.Add(this.gridEXSelectColumns);
			base.Controls.Add(this.btCancel);
			base.Controls.Add(this.btOk);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Name = "SelectColumnsForm";
			this.Text = "Select Columns";
			base.ResumeLayout(false);
		}
		private IContainer components;

		private Button btOk;

		private Button btCancel;

		private JNSZ gridEXSelectColumns;
	}
}
