/*
 * Modal prompt that collects a file name for saving settings through FileName, with OK and Cancel
 * buttons whose DialogResult values tell the caller which one closed it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.Ribbon.Design
{
    internal class LayoutNameDialog : Form
    {
        private TextBox uiTextBox1;
        private Label uiLabel1;
        private Button uiButton2;
        private Button uiButton3;

        public LayoutNameDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the text box directly, so the value is exactly what the user typed,
        /// untrimmed and unvalidated.
        /// </summary>
        public string FileName
        {
            get
            {
                return uiTextBox1.Text;
            }
            set
            {
                uiTextBox1.Text = value;
            }
        }

        private void DialogButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.uiTextBox1 = new TextBox();
            this.uiLabel1 = new Label();
            this.uiButton2 = new Button();
            this.uiButton3 = new Button();

            this.SuspendLayout();
            //
            // uiTextBox1
            //
            this.uiTextBox1.Location = new Point(12, 32);
            this.uiTextBox1.Name = "uiTextBox1";
            this.uiTextBox1.Size = new Size(256, 20);
            this.uiTextBox1.TabIndex = 0;
            this.uiTextBox1.Text = "";
            //
            // uiLabel1
            //
            this.uiLabel1.AutoSize = true;
            this.uiLabel1.Location = new Point(8, 8);
            this.uiLabel1.Name = "uiLabel1";
            this.uiLabel1.Size = new Size(262, 13);
            this.uiLabel1.TabIndex = 1;
            this.uiLabel1.Text = "Type the name of the file where the settings will be saved.";
            //
            // uiButton2
            //
            this.uiButton2.DialogResult = DialogResult.OK;
            this.uiButton2.Location = new Point(108, 60);
            this.uiButton2.Name = "uiButton2";
            this.uiButton2.Size = new Size(80, 24);
            this.uiButton2.TabIndex = 2;
            this.uiButton2.Text = "&OK";
            this.uiButton2.Click += new EventHandler(this.DialogButton_Click);
            //
            // uiButton3
            //
            this.uiButton3.DialogResult = DialogResult.Cancel;
            this.uiButton3.Location = new Point(192, 60);
            this.uiButton3.Name = "uiButton3";
            this.uiButton3.Size = new Size(80, 24);
            this.uiButton3.TabIndex = 3;
            this.uiButton3.Text = "&Cancel";
            this.uiButton3.Click += new EventHandler(this.Clos);
            this.AcceptButton = this.uiButton2;
            this.CancelButton = this.uiButton3;
            this.ClientSize = new Size(280, 89);
            this.Controls.AddRange(new Control[] {
                                                     this.uiButton3,
                                                     this.uiButton2,
                                                     this.uiLabel1,
                                                     this.uiTextBox1});
            this.Name = "ManageCustomizationsForm";
            this.Text = "Save File";
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));

            this.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void Clos(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
