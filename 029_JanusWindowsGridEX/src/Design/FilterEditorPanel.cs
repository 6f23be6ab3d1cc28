using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// The filter editor panel of the filter condition dialog JNSFE: a list of the condition and its
	/// sub-conditions (indented by depth), buttons that add a sub-condition to the selected one or remove it, and
	/// the selected condition's logical operator (how it joins the conditions before it), column, operator and
	/// values. Edits are written into the condition as they are made. a() reads the condition (null when there
	/// is none), a(condition) shows one, a(table) sets the table whose columns are offered.
	/// </summary>
	internal class FilterEditorPanel : UserControl
	{
		private readonly ListBox conditionList = new ListBox();
		private readonly Button addButton = new Button();
		private readonly Button removeButton = new Button();
		private readonly ComboBox logicalOperatorCombo = new ComboBox();
		private readonly ComboBox columnCombo = new ComboBox();
		private readonly ComboBox operatorCombo = new ComboBox();
		private readonly TextBox value1Text = new TextBox();
		private readonly TextBox value2Text = new TextBox();
		private GridEXFilterCondition condition;
		private GridEXTable table;
		private bool loading;

		// A line of the list: a condition, the condition whose sub-conditions hold it (null for the root) and its depth.
		private sealed class Entry
		{
			internal readonly GridEXFilterCondition Condition;
			internal readonly GridEXFilterCondition Parent;
			internal readonly int Depth;

			internal Entry(GridEXFilterCondition condition, GridEXFilterCondition parent, int depth)
			{
				this.Condition = condition;
				this.Parent = parent;
				this.Depth = depth;
			}

			public override string ToString()
			{
				GridEXFilterCondition c = this.Condition;
				string text = new string(' ', this.Depth * 4);
				if (this.Parent != null)
				{
					text += c.LogicalOperator + " ";
				}
				text += c.Column == null ? "(no column)" : c.Column.Key;
				text += " " + c.ConditionOperator;
				if (c.Value1 != null)
				{
					text += " " + Convert.ToString(c.Value1, CultureInfo.CurrentCulture);
				}
				if (c.Value2 != null)
				{
					text += " and " + Convert.ToString(c.Value2, CultureInfo.CurrentCulture);
				}
				return text;
			}
		}

		internal FilterEditorPanel()
		{
			this.SuspendLayout();
			this.conditionList.IntegralHeight = false;
			this.conditionList.Location = new Point(4, 4);
			this.conditionList.Size = new Size(360, 150);
			this.conditionList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.conditionList.SelectedIndexChanged += new EventHandler(this.OnSelectedConditionChanged);
			this.addButton.Text = "Add";
			this.addButton.Location = new Point(370, 4);
			this.addButton.Size = new Size(80, 24);
			this.addButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.addButton.Click += new EventHandler(this.OnAddClick);
			this.removeButton.Text = "Remove";
			this.removeButton.Location = new Point(370, 32);
			this.removeButton.Size = new Size(80, 24);
			this.removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.removeButton.Click += new EventHandler(this.OnRemoveClick);

			Panel fields = new Panel();
			fields.Dock = DockStyle.Bottom;
			fields.Height = 112;
			AddField(fields, "Join with:", this.logicalOperatorCombo, 0);
			AddField(fields, "Column:", this.columnCombo, 1);
			AddField(fields, "Operator:", this.operatorCombo, 2);
			AddField(fields, "Value 1:", this.value1Text, 3);
			Label andLabel = new Label();
			andLabel.Text = "Value 2:";
			andLabel.AutoSize = true;
			andLabel.Location = new Point(250, 4 + 3 * 27 + 3);
			this.value2Text.Location = new Point(310, 4 + 3 * 27);
			this.value2Text.Width = 140;
			fields.Controls.Add(andLabel);
			fields.Controls.Add(this.value2Text);
			this.logicalOperatorCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.logicalOperatorCombo.Items.Add(LogicalOperator.And);
			this.logicalOperatorCombo.Items.Add(LogicalOperator.Or);
			this.columnCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.operatorCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (object op in Enum.GetValues(typeof(Janus.Data.ConditionOperator)))
			{
				this.operatorCombo.Items.Add(op);
			}
			this.logicalOperatorCombo.SelectedIndexChanged += new EventHandler(this.OnFieldChanged);
			this.columnCombo.SelectedIndexChanged += new EventHandler(this.OnFieldChanged);
			this.operatorCombo.SelectedIndexChanged += new EventHandler(this.OnFieldChanged);
			this.value1Text.TextChanged += new EventHandler(this.OnFieldChanged);
			this.value2Text.TextChanged += new EventHandler(this.OnFieldChanged);

			this.Controls.Add(this.conditionList);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(fields);
			this.Size = new Size(456, 272);
			this.ResumeLayout(false);
			this.UpdateFields();
		}

		private static void AddField(Panel panel, string caption, Control editor, int line)
		{
			Label label = new Label();
			label.Text = caption;
			label.AutoSize = true;
			label.Location = new Point(4, 4 + line * 27 + 3);
			editor.Location = new Point(80, 4 + line * 27);
			editor.Width = line == 3 ? 160 : 200;
			panel.Controls.Add(label);
			panel.Controls.Add(editor);
		}

		/// <summary>The condition the panel edits (null when there is none).</summary>
		internal GridEXFilterCondition GetCondition()
		{
			return this.condition;
		}

		/// <summary>Shows a condition.</summary>
		internal void SetCondition(GridEXFilterCondition filterCondition)
		{
			this.condition = filterCondition;
			this.RefreshList(filterCondition);
		}

		/// <summary>Sets the table whose columns the conditions may read.</summary>
		internal void SetTable(GridEXTable gridTable)
		{
			this.table = gridTable;
			this.loading = true;
			try
			{
				this.columnCombo.Items.Clear();
				if (gridTable != null)
				{
					foreach (GridEXColumn column in gridTable.Columns)
					{
						this.columnCombo.Items.Add(column.Key);
					}
				}
			}
			finally
			{
				this.loading = false;
			}
			this.UpdateFields();
		}

		private Entry SelectedEntry
		{
			get { return this.conditionList.SelectedItem as Entry; }
		}

		private void RefreshList(GridEXFilterCondition select)
		{
			this.conditionList.BeginUpdate();
			try
			{
				this.conditionList.Items.Clear();
				if (this.condition != null)
				{
					this.AddEntries(this.condition, null, 0);
				}
				for (int i = 0; i < this.conditionList.Items.Count; i++)
				{
					if (((Entry)this.conditionList.Items[i]).Condition == select)
					{
						this.conditionList.SelectedIndex = i;
					}
				}
				if (this.conditionList.SelectedIndex == -1 && this.conditionList.Items.Count > 0)
				{
					this.conditionList.SelectedIndex = 0;
				}
			}
			finally
			{
				this.conditionList.EndUpdate();
			}
			this.UpdateFields();
		}

		private void AddEntries(GridEXFilterCondition c, GridEXFilterCondition parent, int depth)
		{
			this.conditionList.Items.Add(new Entry(c, parent, depth));
			if (c.Conditions != null)
			{
				foreach (GridEXFilterCondition child in c.Conditions)
				{
					this.AddEntries(child, c, depth + 1);
				}
			}
		}

		// Loads the selected condition into the fields (the fields are disabled when none is selected).
		private void UpdateFields()
		{
			Entry entry = this.SelectedEntry;
			this.loading = true;
			try
			{
				bool enabled = entry != null;
				this.columnCombo.Enabled = enabled;
				this.operatorCombo.Enabled = enabled;
				this.value1Text.Enabled = enabled;
				this.value2Text.Enabled = enabled;
				this.logicalOperatorCombo.Enabled = enabled && entry.Parent != null;
				this.removeButton.Enabled = enabled;
				if (!enabled)
				{
					this.columnCombo.SelectedIndex = -1;
					this.operatorCombo.SelectedIndex = -1;
					this.logicalOperatorCombo.SelectedIndex = -1;
					this.value1Text.Text = "";
					this.value2Text.Text = "";
					return;
				}
				GridEXFilterCondition c = entry.Condition;
				this.logicalOperatorCombo.SelectedItem = c.LogicalOperator;
				this.columnCombo.SelectedItem = c.Column == null ? null : c.Column.Key;
				this.operatorCombo.SelectedItem = c.ConditionOperator;
				this.value1Text.Text = c.Value1 == null ? "" : Convert.ToString(c.Value1, CultureInfo.CurrentCulture);
				this.value2Text.Text = c.Value2 == null ? "" : Convert.ToString(c.Value2, CultureInfo.CurrentCulture);
			}
			finally
			{
				this.loading = false;
			}
		}

		// Writes the fields into the selected condition.
		private void OnFieldChanged(object sender, EventArgs e)
		{
			Entry entry = this.SelectedEntry;
			if (this.loading || entry == null)
			{
				return;
			}
			GridEXFilterCondition c = entry.Condition;
			if (this.logicalOperatorCombo.SelectedItem != null && entry.Parent != null)
			{
				c.LogicalOperator = (LogicalOperator)this.logicalOperatorCombo.SelectedItem;
			}
			GridEXColumn column = null;
			if (this.table != null && this.columnCombo.SelectedItem != null)
			{
				column = this.table.Columns[(string)this.columnCombo.SelectedItem];
			}
			c.Column = column;
			if (this.operatorCombo.SelectedItem != null)
			{
				c.ConditionOperator = (Janus.Data.ConditionOperator)this.operatorCombo.SelectedItem;
			}
			c.Value1 = ParseValue(column, this.value1Text.Text);
			c.Value2 = ParseValue(column, this.value2Text.Text);
			int index = this.conditionList.SelectedIndex;
			this.loading = true;
			try
			{
				this.conditionList.Items[index] = new Entry(c, entry.Parent, entry.Depth);
			}
			finally
			{
				this.loading = false;
			}
		}

		// A value typed for a column: null when empty, converted to the column's type when the text is one, else the text.
		private static object ParseValue(GridEXColumn column, string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			if (column != null && column.DataTypeCode != TypeCode.String && column.DataTypeCode != TypeCode.Object
				&& column.DataTypeCode != TypeCode.Empty && column.DataTypeCode != TypeCode.DBNull)
			{
				try
				{
					return Convert.ChangeType(text, column.DataTypeCode, CultureInfo.CurrentCulture);
				}
				catch (FormatException)
				{
				}
				catch (OverflowException)
				{
				}
				catch (InvalidCastException)
				{
				}
			}
			return text;
		}

		private void OnSelectedConditionChanged(object sender, EventArgs e)
		{
			if (!this.loading)
			{
				this.UpdateFields();
			}
		}

		// Adds a condition: the first becomes the root, later ones are sub-conditions of the selected one (joined by And).
		private void OnAddClick(object sender, EventArgs e)
		{
			GridEXFilterCondition added = new GridEXFilterCondition();
			if (this.table != null)
			{
				added.GridEX = this.table.GridEX;
			}
			if (this.condition == null)
			{
				this.condition = added;
			}
			else
			{
				Entry entry = this.SelectedEntry;
				GridEXFilterCondition owner = entry == null ? this.condition : entry.Condition;
				owner.AddCondition(LogicalOperator.And, added);
			}
			this.RefreshList(added);
		}

		// Removes the selected condition with its sub-conditions (the root leaves no condition).
		private void OnRemoveClick(object sender, EventArgs e)
		{
			Entry entry = this.SelectedEntry;
			if (entry == null)
			{
				return;
			}
			if (entry.Parent == null)
			{
				this.condition = null;
				this.RefreshList(null);
				return;
			}
			((IList)entry.Parent.Conditions).Remove(entry.Condition);
			this.RefreshList(entry.Parent);
		}
	}
}
