using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Primarily designed as a container for filter configurations. Implements standard 
	/// popup editor for GridEXFilterCondition design time property.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class FilterConditionEditor : UITypeEditor
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public FilterConditionEditor()
		{
		}
		
		/// <summary>
		/// Edits the specified object's value using the editor style indicated by the <see cref="GetEditStyle"/> method.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if (context != null && context.Instance != null && provider != null) 
			{
				try 
				{
					GridEXFilterCondition filterCondition = (GridEXFilterCondition)value;
					if (filterCondition != null)
						filterCondition = filterCondition.Clone();
					using JNSFE segmentForm = new JNSFE();
					segmentForm.FilterCondition = filterCondition;
					// the table whose columns the condition may read: a custom group row's is its collection's;
					// totals, stored filters and format conditions give theirs as condition owners
					GridEXCustomGroupRow group;
					if ((group = context.Instance as GridEXCustomGroupRow) != null)
					{
						segmentForm.Table = group.GetCollectionTable();
					}
					else 
					{
						segmentForm.Table = (GridEXTable)((Janus.Data.IConditionOwner)context.Instance).Table;
					}
					segmentForm.Text = context.PropertyDescriptor.Name;							
					segmentForm.ShowDialog();
					if (segmentForm.DialogResult == DialogResult.OK)
					{
						value = segmentForm.FilterCondition;							
					}
				} 
				catch (Exception exception) 
				{					
					MessageBox.Show(exception.ToString());
				}
			}
			return value;
		}

		/// <summary>
		/// Gets the editor style used by the <see cref="EditValue"/> method.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			if (context != null && context.Instance != null) 
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}
	}
}
