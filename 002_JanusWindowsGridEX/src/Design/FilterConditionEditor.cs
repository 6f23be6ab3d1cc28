using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Provides editor objects for the filter condition properties.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class FilterConditionEditor : System.Drawing.Design.UITypeEditor
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterConditionEditor"/> class.
		/// </summary>
		public FilterConditionEditor()
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows the filter editor dialog for the selected <see cref="GridEXFilterCondition"/> instance.
		/// </summary>
		/// <param name="context">Contextual information.</param>
		/// <param name="provider">Service provider.</param>
		/// <param name="value">Value to edit.</param>
		/// <returns><paramref name="value"/> edited using the dialog.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{

			if (context != null && context.Instance != null && provider != null)
			{
				try
				{
					GridEXFilterCondition fcValue = (GridEXFilterCondition)value;
		
					if (fcValue != null)
					{
						fcValue = (GridEXFilterCondition)fcValue.Clone();
					}
					using (EditExpressionDialog editExpressionDialog = new EditExpressionDialog())
					{
					editExpressionDialog.SetFilter(fcValue);
					editExpressionDialog.SetColumnsSource((GridEXDesigner)context.Instance);
					editExpressionDialog.Text = context.PropertyDescriptor.Name;
					editExpressionDialog.ShowDialog();
					if (editExpressionDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
					{
						value = editExpressionDialog.GetFilter();
					}
					}
				}
				catch (System.Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
			}
            return value;
		}
		/// <summary>
		/// Gets the style of editing dialog. Returns <see cref="UITypeEditorEditStyle.Modal"/> when there is an instance to edit.
		/// </summary>
		/// <param name="context">Contextual information.</param>
		/// <returns><see cref="UITypeEditorEditStyle.Modal"/> when there is an instance to edit.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			
			return base.GetEditStyle (context);
		}
		#endregion
	}
}
