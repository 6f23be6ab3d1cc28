/*
 * Edits a ValueListUpDown's value list in a modal dialog. ValueListDesigner receives the control's
 * ValueList and ImageList. After the dialog closes, the change notifications are raised so the
 * designer records an edit. The value passed in is returned unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ValueListEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService = null;

		public ValueListEditor()
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (this.editorService != null)
				{
					ValueListDesigner designer = new ValueListDesigner();
					// Casts the edited object to ValueListUpDown, so this editor expects that
					// type.
					ValueListUpDown ctrl = (ValueListUpDown) context.Instance;
					designer.SetValues(ctrl.ValueList, null, ctrl.ImageList);
					this.editorService.ShowDialog(designer);
					designer.Dispose();
					// Both notifications are raised after the dialog closes, whichever way it was
					// closed.
					context.OnComponentChanging();
					context.OnComponentChanged();
				}
			}

			return value;
		}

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
