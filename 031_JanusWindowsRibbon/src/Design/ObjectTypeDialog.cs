/*
 * Lets the user edit an arbitrary object as a type chosen from System.TypeCode plus a text value.
 * The caller sets Value before showing the form. form_Load fills the type list and shows the
 * current value as text. When the form closes with OK, form_Closing parses the text through
 * GetObjectValue back into Value. If parsing fails, the close is cancelled, so Value changes only
 * on a successful OK.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Ribbon;
using System.Drawing;
using Janus.Windows.Common;
using System.Globalization;
using System.Drawing.Design;

#endregion

namespace Janus.Windows.Ribbon.Design
{
    public class ObjectTypeDialog : System.Windows.Forms.Form
    {
        private Label typeCodeLabel;
        private ComboBox typeComboBox;
        private Label valueLabel;
        private TextBox valueEdit;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Backing store for Value; form_Load reads it, and only form_Closing replaces it, after a
        /// successful conversion.
        /// </summary>
        private object value;

        public ObjectTypeDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
        	this.typeComboBox = new System.Windows.Forms.ComboBox();
        	this.typeCodeLabel = new System.Windows.Forms.Label();
        	this.valueLabel = new System.Windows.Forms.Label();
        	this.valueEdit = new System.Windows.Forms.TextBox();
        	this.okButton = new System.Windows.Forms.Button();
        	this.cancelButton = new System.Windows.Forms.Button();
        	this.SuspendLayout();
        	// 
        	// typeComboBox
        	// 
        	this.typeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        	            | System.Windows.Forms.AnchorStyles.Right)));
        	this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.typeComboBox.FormattingEnabled = true;
        	this.typeComboBox.Location = new System.Drawing.Point(56, 9);
        	this.typeComboBox.Name = "typeComboBox";
        	this.typeComboBox.Size = new System.Drawing.Size(172, 21);
        	this.typeComboBox.TabIndex = 0;
        	// 
        	// typeCodeLabel
        	// 
        	this.typeCodeLabel.AutoSize = true;
        	this.typeCodeLabel.Location = new System.Drawing.Point(8, 12);
        	this.typeCodeLabel.Name = "typeCodeLabel";
        	this.typeCodeLabel.Size = new System.Drawing.Size(31, 13);
        	this.typeCodeLabel.TabIndex = 1;
        	this.typeCodeLabel.Text = "Type:";
        	// 
        	// valueLabel
        	// 
        	this.valueLabel.AutoSize = true;
        	this.valueLabel.Location = new System.Drawing.Point(8, 40);
        	this.valueLabel.Name = "valueLabel";
        	this.valueLabel.Size = new System.Drawing.Size(33, 13);
        	this.valueLabel.TabIndex = 1;
        	this.valueLabel.Text = "Value:";
        	// 
        	// valueEdit
        	// 
        	this.valueEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        	            | System.Windows.Forms.AnchorStyles.Right)));
        	this.valueEdit.Location = new System.Drawing.Point(56, 37);
        	this.valueEdit.Name = "valueEdit";
        	this.valueEdit.Size = new System.Drawing.Size(172, 21);
        	this.valueEdit.TabIndex = 2;
        	// 
        	// okButton
        	// 
        	this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        	this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        	this.okButton.Location = new System.Drawing.Point(76, 72);
        	this.okButton.Name = "okButton";
        	this.okButton.Size = new System.Drawing.Size(72, 24);
        	this.okButton.TabIndex = 3;
        	this.okButton.Text = "OK";
        	// 
        	// cancelButton
        	// 
        	this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        	this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        	this.cancelButton.Location = new System.Drawing.Point(156, 72);
        	this.cancelButton.Name = "cancelButton";
        	this.cancelButton.Size = new System.Drawing.Size(72, 24);
        	this.cancelButton.TabIndex = 4;
        	this.cancelButton.Text = "Cancel";
        	// 
        	// Form
        	// 
        	this.ClientSize = new System.Drawing.Size(236, 106);
        	this.Controls.Add(this.okButton);
        	this.Controls.Add(this.valueEdit);
        	this.Controls.Add(this.typeCodeLabel);
        	this.Controls.Add(this.valueLabel);
        	this.Controls.Add(this.typeComboBox);
        	this.Controls.Add(this.cancelButton);
        	this.Font = new System.Drawing.Font("Tahoma", 8.25F);
        	this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        	this.MaximizeBox = false;
        	this.MinimizeBox = false;
        	this.Name = "ObjectTypeDialog";
        	this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        	this.Text = "Edit object";
        	this.Load += new System.EventHandler(this.form_Load);
        	this.Closing += new System.ComponentModel.CancelEventHandler(this.form_Closing);
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Turns the edited text into an object of the selected type, using the invariant culture
        /// so that, for example, "1.5" with Double yields 1.5 whatever the machine's decimal
        /// separator. Exceptions from the typed IConvertible calls are swallowed, and the same text
        /// is retried through Convert.ChangeType; if that throws too, the exception propagates to
        /// form_Closing.
        /// </summary>
        private object GetObjectValue(string valueStr)
        {
            if (valueStr == null) return null;
            TypeCode code = (TypeCode)this.typeComboBox.SelectedItem;
            // Object has no text form here, so the result is null.
            if (code == TypeCode.Object) return null;

            CultureInfo info = CultureInfo.InvariantCulture;
            string str;
            try
            {
                switch (code)
                {
                    case TypeCode.Boolean:
                        // Case-insensitive match against bool.TrueString; any other text, such as
                        // "yes" or "1", gives false rather than an error.
                        if (string.Compare(valueStr, bool.TrueString, true) == 0)
                        {
                            return true;
                        }
                        return false;

                    case TypeCode.Byte:
                        str = valueStr;
                        return ((IConvertible)str).ToByte(info);

                    case TypeCode.Int16:
                        str = valueStr;
                        return ((IConvertible)str).ToInt16(info);

                    case TypeCode.Int32:
                        str = valueStr;
                        return ((IConvertible)str).ToInt32(info);

                    case TypeCode.Int64:
                        str = valueStr;
                        return ((IConvertible)str).ToInt64(info);

                    case TypeCode.Single:
                        str = valueStr;
                        return ((IConvertible)str).ToSingle(info);

                    case TypeCode.Double:
                        str = valueStr;
                        return ((IConvertible)str).ToDouble(info);

                    case TypeCode.Decimal:
                        str = valueStr;
                        return ((IConvertible)str).ToDecimal(info);

                    case TypeCode.DateTime:
                        str = valueStr;
                        return ((IConvertible)str).ToDateTime(info);
                }
            }
            catch
            {
            }
            // Reached after a failed typed conversion and for every type code without its own
            // case, such as String, Char or the unsigned integers.
            return Convert.ChangeType(valueStr, code, info);
        }

        private void form_Load(object sender, EventArgs e)
        {
            // Every TypeCode member is listed as a boxed enum value, so assigning a TypeCode to
            // SelectedItem below finds the matching entry by value.
            Array values = Enum.GetValues(typeof(TypeCode));
            foreach (object o in values)
            {
                this.typeComboBox.Items.Add(o);
            }

            if (this.Value != null)
            {
                string valueStr;
                try
                {
                    // A Value whose class is not one of the types TypeCode names maps to
                    // TypeCode.Object, for which GetObjectValue later returns null.
                    this.typeComboBox.SelectedItem = Type.GetTypeCode(this.Value.GetType());
                    valueStr = PropertyValue.ConvertObjectToString(this.Value);
                    this.valueEdit.Text = valueStr;
                }
                catch
                {
                    // If reading the type or formatting the value throws, the editor falls back to
                    // an empty String.
                    this.typeComboBox.SelectedItem = TypeCode.String;
                    this.valueEdit.Text = "";
                }
            }
            else
            {
                // A null Value starts out as an empty String entry.
                this.typeComboBox.SelectedItem = TypeCode.String;
            }
        }

        private void form_Closing(object sender, CancelEventArgs e)
        {
            // Only OK commits; any other dialog result leaves Value untouched.
            if (this.DialogResult == DialogResult.OK)
            {
                try
                {
                    this.Value = this.GetObjectValue(this.valueEdit.Text);
                }
                catch
                {
                    MessageBox.Show(this, "Cannot convert " + this.valueEdit.Text + " to " + this.typeComboBox.Text, "Data Type Converter");
                    // Keeps the dialog open so the user can correct the text or pick another type.
                    e.Cancel = true;
                }
            }
        }

        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
