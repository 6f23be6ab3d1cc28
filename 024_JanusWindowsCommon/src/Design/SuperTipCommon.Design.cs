/*
 * Modal dialog for choosing an image from an ImageList, either by key or by index. Each Edit
 * overload fills the list with a "none" entry plus every non-empty key or every index. It sets
 * isNullString to tell the owner-draw handler which item type it holds, preselects the current
 * value, and returns the selection on OK or null otherwise. DrawItem paints a framed thumbnail and
 * a caption for each row. OK, double-click and Cancel close the dialog by setting DialogResult.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using Janus.Windows.Common;
using System.Drawing;

namespace Janus.Windows.Common.Design
{
	internal class SuperTipCollectionPropertyEditorForm : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox listBox1;
		private Button buttonCancel;
		private Button buttonOk;
		/// <summary>
		/// May be null; rows then show a caption with an empty frame.
		/// </summary>
		private ImageList imageList;
		/// <summary>
		/// True when items are string keys, false when they are int indices; DrawItem casts items
		/// by this flag, so it must match what Edit put in the list.
		/// </summary>
		private bool isNullString;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.buttonCancel = new Button();
			this.buttonOk = new Button();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.FormattingEnabled = true;
			this.listBox1.Location = new System.Drawing.Point(4, 4);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(210, 186);
			this.listBox1.TabIndex = 0;
			this.listBox1.DoubleClick += new EventHandler(this.listBox1_DoubleClick);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(115, 193);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(63, 30);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(41, 193);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(68, 30);
			this.buttonOk.TabIndex = 2;
			this.buttonOk.Text = "Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			// 
			// CollectionPropertyEditorForm
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(219, 229);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.listBox1);
			this.Name = "SuperTipEditor";
			this.Text = "SuperTipEditor";
			this.Load += new System.EventHandler(this.CollectionPropertyEditorForm_Load);
			this.ResumeLayout(false);
		}

		#endregion

		internal SuperTipCollectionPropertyEditorForm()
		{
			InitializeComponent();
			StartPosition = FormStartPosition.CenterScreen;
		}

		private void CollectionPropertyEditorForm_Load(object sender, System.EventArgs e)
		{
		}
		internal string Edit(Form provider, ImageList imageList, string value) {
			this.imageList = imageList;
			this.listBox1.Items.Clear();
			// The empty string is the "no image" entry and is drawn as "[None]".
			this.listBox1.Items.Add("");
			if (imageList != null) {
				foreach (string key in imageList.Images.Keys) {
					if (key.Length > 0)
						this.listBox1.Items.Add(key);
				}
			}
			this.isNullString = true;
			this.listBox1.ItemHeight = 18;
			this.listBox1.DrawMode = DrawMode.OwnerDrawFixed;
			this.listBox1.DrawItem += new DrawItemEventHandler(this.CollectionPropertyEditorForm_DrawItem);
			this.listBox1.SelectedItem = value;
			if (this.ShowDialog(provider) == DialogResult.OK) {
				// Gives "" for the none entry.
				return this.listBox1.SelectedItem as string;
			} else
				return null;
		}
		internal object Edit(Form provider, ImageList imageList, int value) {
			this.imageList = imageList;
			this.listBox1.Items.Clear();
			// -1 is the "no image" entry.
			this.listBox1.Items.Add(-1);
			if (imageList != null) {
				for (int i = 0; i < imageList.Images.Count; i++)
					this.listBox1.Items.Add(i);
			}
			this.isNullString = false;
			this.listBox1.ItemHeight = 18;
			this.listBox1.DrawMode = DrawMode.OwnerDrawFixed;
			this.listBox1.DrawItem += new DrawItemEventHandler(this.CollectionPropertyEditorForm_DrawItem);
			// Matching is by equality, so a boxed int equal to an item selects it.
			this.listBox1.SelectedItem = value;
			if (this.ShowDialog(provider) == DialogResult.OK) {
				// Gives a boxed int, -1 for none.
				return this.listBox1.SelectedItem;
			} else
				return null;

		}
		private void CollectionPropertyEditorForm_DrawItem(object sender, DrawItemEventArgs e) {
			Image image = null;
			Rectangle r, rText;
			string value;
			Rectangle rr = e.Bounds;
			// Square inset 2 px; with ItemHeight 18 it is 14x14 at (X+2, Y+2).
			r = new Rectangle(rr.X + 2, e.Bounds.Y + 2, e.Bounds.Height - 4, e.Bounds.Height - 4);
			e.DrawBackground();
			if (this.isNullString) {
				value = (string)this.listBox1.Items[e.Index];
				if (value != null &&  value.Length > 0) {
					if (this.imageList != null) {
						image = this.imageList.Images[value];
					}
				} else {
					value = "[None]";
				}
			} else {
				int i = (int)this.listBox1.Items[e.Index];
				if (i == -1) {
					value = "[None]";
				} else {
					// For example, index 3 is captioned "Image 3".
					value = "Image " + i + "";
					if (this.imageList != null) {
						image = this.imageList.Images[i];
					}
				}
			}
			if (image != null) {
				e.Graphics.DrawImage(image, r);
			}
			// The frame is drawn even when there is no image.
			e.Graphics.DrawRectangle(Pens.Black, r);
			// The text starts 2 px right of the square; for a 210 px row, r.Right is X+16, so the
			// text sits at X+18 and is 210-14-4 = 192 px wide.
			rText = new Rectangle(r.Right + 2, e.Bounds.Y, e.Bounds.Width - r.Width - 4, e.Bounds.Height);
			// The brush and format are created per row and disposed after drawing.
			SolidBrush b = new SolidBrush(e.ForeColor);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Near;
			format.FormatFlags = StringFormatFlags.NoWrap;
			e.Graphics.DrawString(value, e.Font, b, rText, format);
			format.Dispose();
			b.Dispose();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void listBox1_DoubleClick(object sender, EventArgs e)
		{
			// Double-click accepts the selection like OK.
			this.DialogResult = DialogResult.OK;
		}
	}
}
