/*
 * Hosts the JNSAA editor panel with OK and Cancel buttons, and passes the table and columns
 * straight through to that panel, so a caller sets them before showing the dialog and reads them
 * back afterwards.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	internal class JNSBN : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button jioOkButton;
		private System.Windows.Forms.Button jioCancelButton;
		private Janus.Windows.GridEX.Design.JNSAA jnsSpecialColumnsInformation;
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Both buttons set DialogResult and are also the AcceptButton and CancelButton, so Enter
		/// and Escape close the dialog the same way.
		/// </summary>
		private void InitializeComponent()
		{
			this.jioOkButton = new System.Windows.Forms.Button();
			this.jioCancelButton = new System.Windows.Forms.Button();
			this.jnsSpecialColumnsInformation = new JNSAA();
			this.SuspendLayout();
			this.jioOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.jioOkButton.Location = new System.Drawing.Point(174, 262);
			this.jioOkButton.Name = "jioOkButton";
			this.jioOkButton.Size = new System.Drawing.Size(80, 28);
			this.jioOkButton.TabIndex = 1;
			this.jioOkButton.Text = "OK";
			this.jioOkButton.UseVisualStyleBackColor = true;
			this.jioCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.jioCancelButton.Location = new System.Drawing.Point(260, 261);
			this.jioCancelButton.Name = "jioCancelButton";
			this.jioCancelButton.Size = new System.Drawing.Size(80, 28);
			this.jioCancelButton.TabIndex = 2;
			this.jioCancelButton.Text = "Cancel";
			this.jioCancelButton.UseVisualStyleBackColor = true;
			this.jnsSpecialColumnsInformation.GridEXColumns = new Janus.Windows.GridEX.GridEXColumn[0];
			this.jnsSpecialColumnsInformation.Location = new System.Drawing.Point(2, 34);
			this.jnsSpecialColumnsInformation.Name = "jnsSpecialColumnsInformation";
			this.jnsSpecialColumnsInformation.Size = new System.Drawing.Size(511, 221);
			this.jnsSpecialColumnsInformation.TabIndex = 3;
			this.AcceptButton = this.jioOkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.jioCancelButton;
			this.ClientSize = new System.Drawing.Size(514, 299);
			this.Controls.Add(this.jnsSpecialColumnsInformation);
			this.Controls.Add(this.jioCancelButton);
			this.Controls.Add(this.jioOkButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "GanttViewChartItemsEditor";
			this.Text = "GridEX Special Columns Editor";
			this.ResumeLayout(false);
		}

		internal JNSBN()
		{
			InitializeComponent();
		}
		internal GridEXTable GridEXTable
		{
			get
			{
				return jnsSpecialColumnsInformation.GridEXTable;
			}
			set
			{
				jnsSpecialColumnsInformation.GridEXTable = value;
			}
		}
		/// <summary>
		/// Keeps no copy of its own; it reads and writes the panel's value directly.
		/// </summary>
		public GridEXColumn[] GridEXColumns
		{
			get
			{
				return jnsSpecialColumnsInformation.GridEXColumns;
			}
			set
			{
				jnsSpecialColumnsInformation.GridEXColumns = value;
			}
		}
	}
}
