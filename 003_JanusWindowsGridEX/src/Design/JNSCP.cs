/*
 * Modal dialog that lets the user edit a GridEXCustomGroupRowCollection inside an embedded JNSFC
 * editor. Assigning CustomGroupRowCollection passes the collection to the editor through
 * IDesignerPage. On OK the editor must commit before the dialog closes; Cancel closes it with
 * DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design.Designer;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.GridEX.Design
{
    internal class JNSCP : Form
    {
        private GridEXCustomGroupRowCollection customGroupRowCollection;
        private IContainer components;
        private JNSFC editor;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// The setter forwards the collection to the editor only when a different reference is
        /// assigned.
        /// </summary>
        internal GridEXCustomGroupRowCollection CustomGroupRowCollection
        {
            get
            {
                return this.customGroupRowCollection;
            }
            set
            {
                if (this.customGroupRowCollection != value)
                {
                    this.customGroupRowCollection = value;
                    ((IDesignerPage)this.editor).SelectedObject = this.customGroupRowCollection;
                }
            }
        }

        internal JNSCP()
        {
            this.InitializeComponent();
        }
        private void OnLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The OK button already carries DialogResult.OK, so resetting it to None when
        /// CommitChanges fails keeps the dialog open.
        /// </summary>
        private void OKButtonClick(object sender, EventArgs e)
        {
            if (!((IDesignerPage)this.editor).CommitChanges())
            {
                base.DialogResult = DialogResult.None;
            }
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
            this.editor = new JNSFC();
            this.okButton = new Button();
            this.cancelButton = new Button();
            base.SuspendLayout();
            this.editor.Location = new Point(6, 0);
            this.editor.Name = "plaintGroupRowCollectionEditor1";
            this.editor.Size = new Size(576, 310);
            this.editor.TabIndex = 0;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(416, 316);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(80, 28);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "&OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.OKButtonClick);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(502, 316);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(80, 28);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            base.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.cancelButton;
            base.ClientSize = new Size(586, 351);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.editor);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Name = "plaintRowGroupCollectionForm";
            this.Text = "Plaint Row Group Collection Editor";
            base.Load += new EventHandler(this.OnLoad);
            base.ResumeLayout(false);
        }
    }
}
