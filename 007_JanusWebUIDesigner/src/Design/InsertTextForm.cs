/*
 * Shows a small modal prompt with one text box, whose content the caller sets and reads through
 * InputText. Both buttons carry a DialogResult, and Enter and Escape map to them through
 * AcceptButton and CancelButton. The caller therefore tells OK from Cancel by the value ShowDialog
 * returns, and the click handlers only close the form.
 */
using System;
using System.Windows.Forms;

namespace Janus.Web.UI.Designer.Design
{
  internal class InsertTextForm : Form
  {
    private TextBox txtText;
    private Label labelText;
    private Button btnOk;
    private Button btnCancel;
    /// <summary>
    /// Lays out the controls by hand: the label on top, the text box below it, and Ok and Cancel
    /// side by side at the bottom.
    /// </summary>
    public InsertTextForm()
    {
      this.txtText = new TextBox();
      this.labelText = new Label();
      this.btnOk = new Button();
      this.btnCancel = new Button();
      this.SuspendLayout();
      // 
      // txtText
      // 
      this.txtText.Location = new System.Drawing.Point(12, 32);
      this.txtText.Name = "txtText";
      this.txtText.Size = new System.Drawing.Size(256, 20);
      this.txtText.TabIndex = 0;
      this.txtText.Text = "";
      // 
      // labelText
      // 
      this.labelText.AutoSize = true;
      this.labelText.Location = new System.Drawing.Point(8, 8);
      this.labelText.Name = "labelText";
      this.labelText.Size = new System.Drawing.Size(262, 13);
      this.labelText.TabIndex = 1;
      this.labelText.Text = "Please insert the Janus Team Column Display Name";
      // 
      // btnOk
      // 
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Location = new System.Drawing.Point(108, 60);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(80, 24);
      this.btnOk.TabIndex = 2;
      this.btnOk.Text = "Ok";
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // button2
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(192, 60);
      this.btnCancel.Name = "button2";
      this.btnCancel.Size = new System.Drawing.Size(80, 24);
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.Click += new EventHandler(btnCancel_Click);
      // 
      // JTInsertTextForm
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(280, 89);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                   this.btnCancel,
                                                                   this.btnOk,
                                                                   this.labelText,
                                                                   this.txtText});
      this.Name = "JTInsertTextForm";
      this.Text = "Insert Janus Team Display Name";
      this.ResumeLayout(false);

    }
    /// <summary>
    /// Reads and writes the text box directly. A value set before showing fills the field in
    /// advance, and the typed text can still be read after ShowDialog returns, because a modal form
    /// is hidden rather than disposed when it closes.
    /// </summary>
    public string InputText
    {
      get
      {
        return this.txtText.Text;
      }
      set
      {
        this.txtText.Text = value;
      }
    }
    /// <summary>
    /// The button has already set the form's result to OK when Click fires, so Close keeps that
    /// result.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      this.Close();
    }
    /// <summary>
    /// Close keeps the Cancel result that the button has already set.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      Close();
    }
  }
}
