/*
 * Small fixed-size dialog holding one text box, described as taking comma-separated strings, with
 * OK and Cancel buttons. Value reads and writes the box's text as a single string with no
 * splitting, and the button results tell a modal caller whether to use it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
    internal class JNSBV : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public JNSBV()
        {
            this.txtValue = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();

            // Layout is suspended while the children are set up, and ResumeLayout(false) ends it
            // without forcing an immediate layout pass.
            this.SuspendLayout();

            this.txtValue.Location = new System.Drawing.Point(12, 32);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(256, 20);
            this.txtValue.TabIndex = 0;
            this.txtValue.Text = "";

            // With AutoSize on, the label resizes to its text, so the Size given below only holds
            // until then.
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(8, 8);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(262, 13);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "Enter the string value(s) separated by commas. e.g. Red,Blue,Yellow";

            // The button's DialogResult becomes the form's result when clicked; the Click handler
            // then calls Close, which also ends the form when it is shown modelessly.
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(108, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(192, 60);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            // Enter triggers OK and Esc triggers Cancel.
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;

            // The 280-pixel width fits the buttons: OK spans x 108–188, Cancel 192–272, leaving a
            // 4-pixel gap. Both end at y 84, inside the 89-pixel height.
            this.ClientSize = new System.Drawing.Size(280, 89);
            this.Controls.AddRange(
                new System.Windows.Forms.Control[]{
                        this.btnCancel,this.btnOK, this.lblDescription,this.txtValue});
            this.Name = "CollectionEditor";
            this.Text = "Values";
            this.ResumeLayout(false);
        }

        public string Value
        {
            // Returns the raw text; any separation into values is left to the reader of this
            // property.
            get { return this.txtValue.Text; }
            set { this.txtValue.Text = value; }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
    }

}
