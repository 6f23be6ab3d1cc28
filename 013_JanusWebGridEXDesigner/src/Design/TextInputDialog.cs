/*
 * Shows a small dialog with one text box, a caption label and OK and Cancel buttons, for editing a
 * single line of text. The caller sets Documentation before showing the form and reads it back
 * afterward. Each button carries a DialogResult, so ShowDialog reports OK or Cancel. AcceptButton
 * and CancelButton map Enter and Escape to the same buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Janus.Data;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Designer;
using Janus.Web.GridEX.Designer.Internal;

namespace Janus.Web.GridEX.Designer.Design
{
	internal class TextInputDialog : System.Windows.Forms.Form
	{

		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;

		public TextInputDialog()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			// Layout stays suspended while the controls are configured. It is resumed once at the
			// end without forcing an immediate layout pass.
			SuspendLayout();
			// 
			// textBox1
			// 
			textBox1.Location = new Point(12, 32);
			textBox1.Name = "textBox1";
			textBox1.Size = new Size(256, 20);
			textBox1.TabIndex = 0;
			textBox1.Text = "";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(8, 8);
			label1.Name = "label1";
			label1.Size = new Size(262, 13);
			label1.TabIndex = 1;
			label1.Text = "Janus Web Controls GridEX Designer provides Help on every next version. Version releasing URL is";
			// 
			// button1
			// 
			button1.DialogResult = DialogResult.OK;
			button1.Location = new Point(108, 60);
			button1.Name = "button1";
			button1.Size = new Size(80, 24);
			button1.TabIndex = 2;
			button1.Text = "OK";
			button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			
			button2.DialogResult = DialogResult.Cancel;
			button2.Location = new Point(192, 60);
			button2.Name = "button2";
			button2.Size = new Size(80, 24);
			button2.TabIndex = 3;
			button2.Text = "Cancel";
			button2.Click += new System.EventHandler(button2_Click);
			// 
			// Janus.Web.GridEX.Designer.Form1
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
			this.CancelButton = this.button2;
			this.ClientSize = new Size(280, 89);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.button2,
				this.button1,
				this.label1,
				this.textBox1});
			this.Name = "Janus.Web.GridEX.Designer.Form1";
			this.Text = "Janus Web Controls GridEX Designer";
			ResumeLayout(false);
		}

		/// <summary>
		/// Reads and writes the text box directly, with no separate field. The returned text is
		/// whatever is in the box, even after Cancel, so callers must check the dialog result
		/// before using it.
		/// </summary>
		public string Documentation
		{
			get
			{
				return textBox1.Text;
			}
			set
			{
				textBox1.Text = value;
			}
		}

		/// <summary>
		/// Both handlers only close the form. The OK or Cancel outcome comes from each button's
		/// DialogResult property, not from these handlers.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
