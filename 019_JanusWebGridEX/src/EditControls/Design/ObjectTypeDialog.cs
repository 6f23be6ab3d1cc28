using System;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Web.GridEX.EditControls.Design
{
	/// <summary>
	/// Asks for a value and its type: the text is converted to the chosen type when the dialog is closed with OK.
	/// </summary>
	internal class ObjectTypeDialog : Form
	{
		private static readonly Type[] valueTypes = new Type[] {
			typeof(string), typeof(int), typeof(long), typeof(decimal), typeof(double), typeof(bool), typeof(DateTime) };

		private System.Windows.Forms.ComboBox typeList;
		private TextBox valueText;
		private object value;

		public ObjectTypeDialog()
		{
			Text = "Value";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new System.Drawing.Size(260, 100);
			typeList = new System.Windows.Forms.ComboBox();
			typeList.DropDownStyle = ComboBoxStyle.DropDownList;
			typeList.SetBounds(10, 10, 240, 21);
			foreach (Type type in valueTypes)
				typeList.Items.Add(type.FullName);
			typeList.SelectedIndex = 0;
			valueText = new TextBox();
			valueText.SetBounds(10, 40, 240, 21);
			Button ok = new Button();
			ok.Text = "OK";
			ok.SetBounds(94, 70, 75, 23);
			ok.Click += new EventHandler(OnOK);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(175, 70, 75, 23);
			Controls.AddRange(new Control[] { typeList, valueText, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// Gets or sets the value; setting it shows its type and text.
		/// </summary>
		public object Value
		{
			get { return value; }
			set
			{
				this.value = value;
				int index = value == null ? -1 : Array.IndexOf(valueTypes, value.GetType());
				typeList.SelectedIndex = index < 0 ? 0 : index;
				valueText.Text = value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		private void OnOK(object sender, EventArgs e)
		{
			try
			{
				value = Convert.ChangeType(valueText.Text, valueTypes[typeList.SelectedIndex], CultureInfo.InvariantCulture);
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message);
			}
		}
	}
}
