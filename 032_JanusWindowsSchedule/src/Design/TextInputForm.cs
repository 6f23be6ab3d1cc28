/*
 * A small modal prompt with one text box, a caption label and OK and Cancel buttons, all created
 * and placed by hand in the constructor. TypedString reads and writes the text box directly, so a
 * caller can pre-fill it before showing the form and read the entered text afterwards. Both
 * buttons carry a DialogResult and are registered as the accept and cancel buttons. Enter, Escape
 * or a click therefore ends a ShowDialog call with OK or Cancel, and the click handlers only close
 * the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule.Design
{
    internal class TextInputForm : System.Windows.Forms.Form
	{
        private TextBox textBox1;
        private Label label1;
        private Button buttonOk;
        private Button buttonCancel;

        public TextInputForm()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            // Layout is suspended while the controls are sized and placed, then resumed at the end
            // with false, so no layout pass is forced at that point.
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 32);
            this.textBox1.Name = global::a.bck("ᓝᓡᓝᒵᓊᓢᓘᓞᓝᒷᓊᓖᓎ");
            this.textBox1.Size = new System.Drawing.Size(256, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = global::a.bck("\u1545");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = global::a.bck("ᓕᓊᓋᓎᓕᒚ");
            this.label1.Size = new System.Drawing.Size(262, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = global::a.bck("ᒮᓗᓝᓎᓛᒉᓝᓑᓎᒉᓔᓎᓢᒉᓘᓏᒉᓝᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓒᓗᒉᓝᓑᓎᒉᒵᓊᓢᓘᓞᓝᓜᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ");
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            // OK at x 108 and Cancel at x 192 are each 80 wide, ending at 188 and 272, which
            // leaves an 8-pixel margin inside the 280-wide client area.
            this.buttonOk.Location = new System.Drawing.Point(108, 60);
            this.buttonOk.Name = global::a.bck("ᓋᓝᓗᒸᒴ");
            this.buttonOk.Size = new System.Drawing.Size(80, 24);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = global::a.bck("ᒸᒴ");
            // The handler only closes the form; because this button's DialogResult is already set,
            // the form reports OK without the handler setting a result.
            this.buttonOk.Click += new System.EventHandler(buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(192, 60);
            this.buttonCancel.Name = global::a.bck("ᓋᓝᓗᒬᓊᓗᓌᓎᓕ");
            this.buttonCancel.Size = new System.Drawing.Size(80, 24);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = global::a.bck("ᒬᓊᓗᓌᓎᓕ");
            // Same pattern as OK: closing after the click keeps the Cancel result that the button
            // carries.
            this.buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            // 
            // TextInputForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(280, 89);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.buttonCancel,
                                                                          this.buttonOk,
                                                                          this.label1,
                                                                          this.textBox1});
            this.Name = global::a.bck("ᒵᓊᓢᓘᓞᓝᒷᓊᓖᓎᒭᓒᓊᓕᓘᓐ");
            this.Text = global::a.bck("ᒼᓌᓑᓎᓍᓞᓕᓎᒉᒬᓘᓗᓝᓛᓘᓕ");
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Gets or sets the typed string.
        /// </summary>
        public string TypedString
        {
            get
            {
                // No trimming or validation is done here; whatever the box holds is returned,
                // possibly an empty string.
                return this.textBox1.Text;
            }
            set
            {
                this.textBox1.Text = value;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
