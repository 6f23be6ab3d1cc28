/*
 * Design-time drop-down editor for a Schedule's filter condition. EditValue lists None, an
 * Advanced filter row and each stored filter of the edited Schedule, and a click closes the list
 * through listBox_MouseUp. Picking Advanced filter opens AdvancedFilterForm as a modal dialog
 * through the editor service. Any other row returns the object it wraps.
 */
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.Schedule.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class TableFilterConditionEditor : UITypeEditor
	{
		IWindowsFormsEditorService edSvc;
		public TableFilterConditionEditor() { }

		private void InitializeListBox(Schedule table, IFilterCondition condition, ListBox listBox)
		{
			listBox.Items.Add(new NamedObject(null, "None"));
			// A bare object marks the Advanced filter row; only its position, index 1, is checked
			// later.
			listBox.Items.Add(new NamedObject(new object(), "Advanced filter..."));
			// Row 0 is preselected when there is no filter and row 1 for an ad hoc
			// ScheduleFilterCondition. A stored filter that is in use is selected in the loop
			// below.
			if (table.FilterCondition is ScheduleFilterCondition)
			{
				listBox.SelectedIndex = 1;
			}
			else if (table.FilterCondition == null)
			{
				listBox.SelectedIndex = 0;
			}
			foreach (ScheduleStoredFilter sf in table.StoredFilters)
			{
				// Each stored filter row shows its collection index and key; for example, the
				// third filter with key A reads "(2) (A)".
				listBox.Items.Add(new NamedObject(sf, "("+table.StoredFilters.IndexOf(sf)+") ("+sf.Key+")"));
				if (table.FilterCondition == sf)
				{
					listBox.SelectedIndex = listBox.Items.Count - 1;
				}
			}
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					Schedule table = ((Schedule)(context.Instance));
				  	ListBox listBox = new ListBox();
					listBox.MouseUp += new MouseEventHandler(listBox_MouseUp);
					this.InitializeListBox(table, table.FilterCondition, listBox); 
					edSvc.DropDownControl(listBox);
					if (listBox.SelectedIndex == 1)
					{
						AdvancedFilterForm advancedFilterForm = new AdvancedFilterForm();
						advancedFilterForm.Text = "Schedule filter";
						advancedFilterForm.ConfigFilterableProperties(table);
						
						if (table.FilterCondition is ScheduleFilterCondition)
						{
							// The current condition is cloned so that cancelling the dialog leaves
							// the Schedule's filter untouched.
							advancedFilterForm.FilterCondition = (ScheduleFilterCondition)((ScheduleFilterCondition) table.FilterCondition).Clone();
						}
						else
						{
							advancedFilterForm.FilterCondition = new ScheduleFilterCondition();
						}
						if (edSvc.ShowDialog(advancedFilterForm) == DialogResult.OK)
						{
							value = advancedFilterForm.FilterCondition;
						}
						advancedFilterForm.Dispose();
					}
					else
					{
						value = ((NamedObject) listBox.SelectedItem).Object;
					}
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}

        private void listBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.edSvc != null)
			{
				this.edSvc.CloseDropDown();
			}
		}
	}
}
