using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common.Design
{
    /// <summary>
    /// Dialog that picks an image of an image list, by key or by index, for the image editor of the SuperTip editor.
    /// </summary>
    internal class ImagePickerDialog : Form
    {
        private ListView lstImages;
        private Button btnOk;
        private Button btnCancel;

        internal ImagePickerDialog()
        {
            this.lstImages = new ListView();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lstImages.Location = new Point(8, 8);
            this.lstImages.Size = new Size(276, 180);
            this.lstImages.MultiSelect = false;
            this.lstImages.HideSelection = false;
            this.lstImages.DoubleClick += new EventHandler(this.lstImages_DoubleClick);
            this.btnOk.Text = "OK";
            this.btnOk.Location = new Point(128, 196);
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Location = new Point(209, 196);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(292, 228);
            this.Controls.Add(this.lstImages);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Image";
            this.ResumeLayout(false);
        }

        private void FillList(ImageList imageList)
        {
            this.lstImages.LargeImageList = imageList;
            this.lstImages.Items.Clear();
            if (imageList == null)
                return;
            for (int i = 0; i < imageList.Images.Count; i++)
            {
                string key = imageList.Images.Keys[i];
                ListViewItem item = new ListViewItem(key.Length > 0 ? key : i.ToString(), i);
                item.Tag = key;
                this.lstImages.Items.Add(item);
            }
        }

        private int ShowList(IWin32Window owner, ImageList imageList, int selectedIndex)
        {
            this.FillList(imageList);
            if (selectedIndex >= 0 && selectedIndex < this.lstImages.Items.Count)
                this.lstImages.Items[selectedIndex].Selected = true;
            if (this.ShowDialog(owner) != DialogResult.OK || this.lstImages.SelectedIndices.Count == 0)
                return -2;
            return this.lstImages.SelectedIndices[0];
        }

        /// <summary>
        /// Shows the images and returns the key of the chosen one, or null when the dialog is cancelled.
        /// </summary>
        internal string PickImageKey(IWin32Window owner, ImageList imageList, string imageKey)
        {
            int current = imageList != null && imageKey != null ? imageList.Images.IndexOfKey(imageKey) : -1;
            int index = this.ShowList(owner, imageList, current);
            if (index == -2)
                return null;
            return (string)this.lstImages.Items[index].Tag;
        }

        /// <summary>
        /// Shows the images and returns the index of the chosen one, or null when the dialog is cancelled.
        /// </summary>
        internal object PickImageIndex(IWin32Window owner, ImageList imageList, int imageIndex)
        {
            int index = this.ShowList(owner, imageList, imageIndex);
            if (index == -2)
                return null;
            return index;
        }

        private void lstImages_DoubleClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
