namespace Janus.Windows.UI.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using Janus.Windows.Common.Layouts;

    /// <summary>
    /// Edits a value of any simple type: the type is picked from the TypeCode list and the value typed
    /// as text, which OK converts with the invariant culture.
    /// </summary>
    public class ObjectTypeDialog : Form
    {
        private ComboBox typeComboBox = new ComboBox();
        private TextBox valueEdit = new TextBox();
        private object value;

        public ObjectTypeDialog()
        {
            Label typeCodeLabel = new Label();
            typeCodeLabel.AutoSize = true;
            typeCodeLabel.Location = new Point(8, 12);
            typeCodeLabel.Text = "Type:";
            Label valueLabel = new Label();
            valueLabel.AutoSize = true;
            valueLabel.Location = new Point(8, 40);
            valueLabel.Text = "Value:";
            this.typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.typeComboBox.SetBounds(56, 9, 172, 21);
            this.valueEdit.SetBounds(56, 37, 172, 21);
            Button okButton = new Button();
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(76, 72, 72, 24);
            okButton.Text = "OK";
            Button cancelButton = new Button();
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(156, 72, 72, 24);
            cancelButton.Text = "Cancel";

            this.ClientSize = new Size(236, 106);
            this.Controls.AddRange(new Control[] { okButton, this.valueEdit, typeCodeLabel, valueLabel, this.typeComboBox, cancelButton });
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            this.Font = new Font("Tahoma", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit object";
            this.Load += new EventHandler(this.form_Load);
            this.Closing += new CancelEventHandler(this.form_Closing);
        }

        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        private object GetObjectValue(string valueStr)
        {
            TypeCode code = (TypeCode)this.typeComboBox.SelectedItem;
            if (code == TypeCode.Object)
                return null;
            if (code == TypeCode.Boolean)
                return string.Compare(valueStr, bool.TrueString, true) == 0;
            return Convert.ChangeType(valueStr, code, CultureInfo.InvariantCulture);
        }

        private void form_Load(object sender, EventArgs e)
        {
            foreach (object code in Enum.GetValues(typeof(TypeCode)))
                this.typeComboBox.Items.Add(code);
            this.typeComboBox.SelectedItem = TypeCode.String;
            if (this.Value != null)
            {
                try
                {
                    this.typeComboBox.SelectedItem = Type.GetTypeCode(this.Value.GetType());
                    this.valueEdit.Text = PropertyValue.ConvertObjectToString(this.Value);
                }
                catch
                {
                    this.typeComboBox.SelectedItem = TypeCode.String;
                    this.valueEdit.Text = "";
                }
            }
        }

        private void form_Closing(object sender, CancelEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
                return;
            try
            {
                this.Value = this.GetObjectValue(this.valueEdit.Text);
            }
            catch
            {
                MessageBox.Show(this, "Cannot convert " + this.valueEdit.Text + " to " + this.typeComboBox.Text, "Data Type Converter");
                e.Cancel = true;
            }
        }
    }
}
