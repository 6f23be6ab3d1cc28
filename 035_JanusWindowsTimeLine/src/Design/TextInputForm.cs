/*
 * A small fixed-layout dialog has a caption label, one text box, and OK and Cancel buttons, and
 * InputText reads and writes the text box. Each button carries a DialogResult and is registered as
 * the form's accept or cancel button, so Enter and Escape close the dialog with OK or Cancel. A
 * caller that shows the form with ShowDialog can check that result and then read InputText.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine.Design
{
    internal class TextInputForm : Form
    {
        private TextBox textBox;

        private Label label;

        private Button okButton;

        private Button cancelButton;

        public TextInputForm()
        {
            this.textBox = new TextBox();
            this.label = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            // Layout is suspended while the controls are positioned. ResumeLayout(false) resumes
            // it without forcing an immediate layout pass.
            base.SuspendLayout();
            this.textBox.Location = new Point(12, 32);
            this.textBox.Name = global::a.apr("ᓝᓡᓝᒵᓊᓢᓘᓞᓝᒷᓊᓖᓎ");
            this.textBox.Size = new Size(256, 20);
            this.textBox.TabIndex = 0;
            this.textBox.Text = global::a.apr("");
            this.label.AutoSize = true;
            this.label.Location = new Point(8, 8);
            this.label.Name = global::a.apr("ᓕᓊᓋᓎᓕᒚ");
            this.label.Size = new Size(262, 13);
            this.label.TabIndex = 1;
            this.label.Text = global::a.apr("ᒮᓗᓝᓎᓛᒉᓝᓑᓎᒉᓔᓎᓢᒉᓘᓏᒉᓝᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓒᓗᒉᓝᓑᓎᒉᒵᓊᓢᓘᓞᓝᓜᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ");
            // Clicking the button sets the form's DialogResult to OK. The Click handler then
            // closes the form.
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(108, 60);
            this.okButton.Name = global::a.apr("ᓋᓝᓗᒸᒴ");
            this.okButton.Size = new Size(80, 24);
            this.okButton.TabIndex = 2;
            this.okButton.Text = global::a.apr("ᒸᒴ");
            this.okButton.Click += new EventHandler(this.OkButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(192, 60);
            this.cancelButton.Name = global::a.apr("ᓋᓝᓗᒬᓊᓗᓌᓎᓕ");
            this.cancelButton.Size = new Size(80, 24);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = global::a.apr("ᒬᓊᓗᓌᓎᓕ");
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            // Registering the buttons here makes Enter act as OK and Escape as Cancel.
            base.AcceptButton = this.okButton;
            base.CancelButton = this.cancelButton;
            base.ClientSize = new Size(280, 89);
            this.Controls.AddRange(new Control[]
			{
				this.cancelButton,
				this.okButton,
				this.label,
				this.textBox
			});
            base.Name = global::a.apr("ᒵᓊᓢᓘᓞᓝᒷᓊᓖᓎᒭᓒᓊᓕᓘᓐ");
            this.Text = global::a.apr("ᒽᓒᓖᓎᒵᓒᓗᓎᒉᒬᓘᓗᓝᓛᓘᓕ");
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The value passes straight through to the text box, so assigning it before showing the
        /// dialog pre-fills the field.
        /// </summary>
        public string InputText
        {
            get
            {
                return this.textBox.Text;
            }
            set
            {
                this.textBox.Text = value;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The form is closed explicitly, after the button's DialogResult has been applied.
            base.Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Same as OK, but the result applied by the button is Cancel.
            base.Close();
        }
    }
}
