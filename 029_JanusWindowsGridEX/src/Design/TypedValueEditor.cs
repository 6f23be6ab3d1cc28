using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// The value editor of the hierarchical settings dialog (its parent root value): a type and a text. SetValue(value)
	/// shows a value, GetValue() reads the text back as a value of the chosen type (null for "(null)"; the text itself
	/// when it is not a valid value of the type).
	/// </summary>
	internal class TypedValueEditor : UserControl
	{
		private static readonly Type[] Types = new Type[]
		{
			null, typeof(string), typeof(int), typeof(long), typeof(short), typeof(decimal), typeof(double),
			typeof(bool), typeof(DateTime), typeof(Guid)
		};

		private readonly ComboBox typeCombo = new ComboBox();
		private readonly TextBox valueText = new TextBox();

		internal TypedValueEditor()
		{
			this.SuspendLayout();
			Label typeLabel = new Label();
			typeLabel.Text = "Type:";
			typeLabel.AutoSize = true;
			typeLabel.Location = new Point(0, 4);
			this.typeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.typeCombo.Location = new Point(48, 0);
			this.typeCombo.Width = 120;
			foreach (Type type in Types)
			{
				this.typeCombo.Items.Add(type == null ? "(null)" : type.Name);
			}
			this.typeCombo.SelectedIndex = 0;
			this.typeCombo.SelectedIndexChanged += new EventHandler(this.OnTypeChanged);
			Label valueLabel = new Label();
			valueLabel.Text = "Value:";
			valueLabel.AutoSize = true;
			valueLabel.Location = new Point(0, 32);
			this.valueText.Location = new Point(48, 28);
			this.valueText.Width = 200;
			this.valueText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.valueText.Enabled = false;
			this.Controls.AddRange(new Control[] { typeLabel, this.typeCombo, valueLabel, this.valueText });
			this.Size = new Size(260, 56);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void OnTypeChanged(object sender, EventArgs e)
		{
			this.valueText.Enabled = this.typeCombo.SelectedIndex > 0;
		}

		/// <summary>
		/// Shows a value: its type chosen when it is one of the editor's types (else String), its text invariant.
		/// </summary>
		internal void SetValue(object value)
		{
			if (value == null || value == DBNull.Value)
			{
				this.typeCombo.SelectedIndex = 0;
				this.valueText.Text = "";
				return;
			}
			int index = Array.IndexOf(Types, value.GetType());
			this.typeCombo.SelectedIndex = index > 0 ? index : 1;
			this.valueText.Text = Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The value the editor holds.
		/// </summary>
		internal object GetValue()
		{
			Type type = Types[Math.Max(0, this.typeCombo.SelectedIndex)];
			if (type == null)
			{
				return null;
			}
			string text = this.valueText.Text;
			try
			{
				if (type == typeof(Guid))
				{
					return new Guid(text);
				}
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return text;
			}
			catch (OverflowException)
			{
				return text;
			}
		}
	}
}
