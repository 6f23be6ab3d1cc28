/*
 * The dialog that edits a custom group's rows: the collection page of the designer over the rows,
 * whose changes are committed when the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Web.GridEX.Designer.Design.Designer;

namespace Janus.Web.GridEX.Designer.Design
{
	internal class CustomGroupRowsDialog : Form
	{
		private CollectionEditorForm editor = new CollectionEditorForm();
		private Button btnOk = new Button();
		private Button btnCancel = new Button();

		internal CustomGroupRowsDialog()
		{
			this.Text = "GroupRows";
			this.ClientSize = new Size(600, 400);
			this.StartPosition = FormStartPosition.CenterParent;
			this.editor.SetBounds(0, 0, 600, 360);
			this.editor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.btnOk.Name = "btnOk";
			this.btnOk.Text = "OK";
			this.btnOk.SetBounds(432, 368, 75, 24);
			this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.btnCancel.SetBounds(516, 368, 75, 24);
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.Controls.AddRange(new Control[] { this.editor, this.btnOk, this.btnCancel });
		}

		internal void a(GridEXCustomGroupRowCollection rows)
		{
			((IGridEXDesignerItem)this.editor).SelectedObject = rows;
		}

		/// <summary>
		/// Closes only when the page accepts its rows.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if (((IGridEXDesignerItem)this.editor).CommitChanges())
			{
				this.DialogResult = DialogResult.OK;
			}
		}
	}
}
