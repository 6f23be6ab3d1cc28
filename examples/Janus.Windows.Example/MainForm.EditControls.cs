using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        // Edit controls: a button, a check box in a group box, two radio buttons, a combo box, a
        // font picker, a colour button and a progress bar that the button advances.
        private void AddEditControlsSample()
        {
            UIButton button = new UIButton();
            button.Name = "uiButton1";
            button.Text = "Advance";
            button.Size = new Size(100, 28);
            UIProgressBar progress = new UIProgressBar();
            progress.Name = "uiProgressBar1";
            progress.Size = new Size(140, 20);
            button.Click += delegate { progress.Value = Math.Min(progress.Maximum, progress.Value + 10); };
            UICheckBox check = new UICheckBox();
            check.Name = "uiCheckBox1";
            check.Text = "Word wrap";
            check.Size = new Size(120, 24);
            UIRadioButton small = new UIRadioButton();
            small.Name = "uiRadioSmall";
            small.Text = "Small";
            small.Size = new Size(80, 24);
            small.Checked = true;
            UIRadioButton large = new UIRadioButton();
            large.Name = "uiRadioLarge";
            large.Text = "Large";
            large.Size = new Size(80, 24);
            UIComboBox combo = new UIComboBox();
            combo.Name = "uiComboBox1";
            combo.Size = new Size(140, 24);
            foreach (string item in new string[] { "Red", "Green", "Blue" })
                combo.Items.Add(new UIComboBoxItem(item));
            combo.SelectedIndex = 0;
            UIGroupBox group = new UIGroupBox();
            group.Name = "uiGroupBox1";
            group.Text = "&Options";
            group.Size = new Size(150, 60);
            check.Location = new Point(10, 24);
            group.Controls.Add(check);
            UIFontPicker font = new UIFontPicker();
            font.Name = "uiFontPicker1";
            font.Size = new Size(160, 24);
            UIColorButton color = new UIColorButton();
            color.Name = "uiColorButton1";
            color.Size = new Size(120, 28);
            foreach (Control control in new Control[] { button, progress, group, small, large, combo, font, color })
                AddSample(control);
        }
    }
}
