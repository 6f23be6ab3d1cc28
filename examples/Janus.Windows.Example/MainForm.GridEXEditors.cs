using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        // The grid's stand-alone edit controls in a row: a text box, a masked box, a numeric box, an integer
        // up-down, a value-list up-down, a multi-column combo and a checked combo on a small list of colours.
        private void AddGridEXEditorsSample()
        {
            DataTable colours = new DataTable("Colours");
            colours.Columns.Add("Id", typeof(int));
            colours.Columns.Add("Name", typeof(string));
            colours.Rows.Add(1, "Red");
            colours.Rows.Add(2, "Green");
            colours.Rows.Add(3, "Blue");

            FlowLayoutPanel row = new FlowLayoutPanel();
            row.Name = "gridEXEditors";
            row.AutoSize = true;
            row.WrapContents = false;

            EditBox editBox1 = new EditBox();
            editBox1.Name = "editBox1";
            editBox1.Text = "Text";
            row.Controls.Add(editBox1);

            MaskedEditBox maskedEditBox1 = new MaskedEditBox();
            maskedEditBox1.Name = "maskedEditBox1";
            maskedEditBox1.Mask = "000-0000";
            row.Controls.Add(maskedEditBox1);

            NumericEditBox numericEditBox1 = new NumericEditBox();
            numericEditBox1.Name = "numericEditBox1";
            numericEditBox1.Value = 12.5m;
            row.Controls.Add(numericEditBox1);

            IntegerUpDown integerUpDown1 = new IntegerUpDown();
            integerUpDown1.Name = "integerUpDown1";
            integerUpDown1.Maximum = 10;
            integerUpDown1.Value = 5;
            row.Controls.Add(integerUpDown1);

            ValueListUpDown valueListUpDown1 = new ValueListUpDown();
            valueListUpDown1.Name = "valueListUpDown1";
            foreach (DataRow colour in colours.Rows)
                valueListUpDown1.ValueList.Add(colour["Id"], (string)colour["Name"]);
            valueListUpDown1.Value = 1;
            row.Controls.Add(valueListUpDown1);

            MultiColumnCombo multiColumnCombo1 = new MultiColumnCombo();
            multiColumnCombo1.Name = "multiColumnCombo1";
            multiColumnCombo1.DataSource = colours;
            multiColumnCombo1.DropDownList.RetrieveStructure();
            multiColumnCombo1.ValueMember = "Id";
            multiColumnCombo1.DisplayMember = "Name";
            multiColumnCombo1.DropDownList.ReplaceValues = true;
            multiColumnCombo1.Value = 2;
            row.Controls.Add(multiColumnCombo1);

            CheckedComboBox checkedComboBox1 = new CheckedComboBox();
            checkedComboBox1.Name = "checkedComboBox1";
            checkedComboBox1.DropDownDataSource = colours;
            checkedComboBox1.DropDownList.RetrieveStructure();
            checkedComboBox1.DropDownValueMember = "Id";
            checkedComboBox1.DropDownDisplayMember = "Name";
            checkedComboBox1.CheckedValues = new object[] { 1, 3 };
            row.Controls.Add(checkedComboBox1);

            AddSample(row);
        }
    }
}
