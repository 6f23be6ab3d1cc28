/*
 * Design-time property editor that shows ObjectTypeDialog modally through the Windows Forms editor
 * service. The dialog starts with the current value. Its value replaces the original only when it
 * closes with OK; in every other case the value passed in is returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Web.GridEX.EditControls.Design
{
	public class ObjectTypeEditor : UITypeEditor
	{
		#region Variables.

		/// <summary>
		/// Fetched again from the provider on each EditValue call.
		/// </summary>
		private IWindowsFormsEditorService EditorService = null;

		#endregion

		#region IUITypeEditor Members
		public ObjectTypeEditor()
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// With no context, instance or provider, no dialog opens and the value comes back
			// unchanged.
			if (context != null &&	context.Instance != null && provider != null)
			{
				EditorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                
				if (EditorService != null)
				{                        
					using (ObjectTypeDialog objectTypeDlg = new ObjectTypeDialog())
                    {
                        objectTypeDlg.Value = value;
                        if (EditorService.ShowDialog(objectTypeDlg) == DialogResult.OK)
                            value = objectTypeDlg.Value;
                    }                    
				}
			}

			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Mirrors the checks in EditValue, so Modal is offered only where a dialog could open.
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}

			return base.GetEditStyle(context);
		}		

		#endregion
	}   
}
