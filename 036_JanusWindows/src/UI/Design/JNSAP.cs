/*
 * Prompts for a new name: the caller presets or reads the typed text through InputText, and since
 * OK and Cancel carry DialogResult values, a caller showing it as a dialog learns which button
 * closed it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.UI.Design
{
    internal class JNSAP : Form
    {
        private TextBox textInput;
        private Label label1;
        private Button buttonOK;
        private Button buttonCancel;

        public JNSAP()
        {
            this.InitializeComponent();
        }

        public String InputText
        {
            get
            {
                return textInput.Text;
            }
            set
            {
                textInput.Text = value;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.textInput = new TextBox();
            this.label1 = new Label();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            //
            // textInput
            //
            this.textInput.Location = new Point(12, 32);
            this.textInput.Name = "textInput";
            this.textInput.Size = new Size(256, 20);
            this.textInput.TabIndex = 0;
            this.textInput.Text = "";
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(262, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Please type the new name for the selected Visual Style\r\nand press OK to confirm i" +
                "ts and create a new Visual Style with these settings.";
            //
            // buttonOK
            //
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(108, 60);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(80, 24);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "&OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            //
            // buttonCancel
            //
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(192, 60);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(80, 24);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            //
            // InputTextDialog
            //
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(280, 89);
            this.Controls.AddRange(new Control[] {
                                                     this.buttonCancel,
                                                     this.buttonOK,
                                                     this.label1,
                                                     this.textInput});
            this.Name = "InputTextDialog";
            this.Text = "Enter Name";
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular,
                                                System.Drawing.GraphicsUnit.Point, ((Byte) (0)));
            this.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Only closes the form; the OK button's DialogResult is what reports acceptance.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
