using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Editor of a custom group's rows (GridEXCustomGroupRowCollection): shows the custom group rows dialog
	/// JNSCP, whose designer page edits a copy of the rows and writes them back to the collection when OK is
	/// pressed. The collection itself is returned, changed in place.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class CustomGroupRowsEditor : UITypeEditor
	{
		public CustomGroupRowsEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			GridEXCustomGroupRowCollection rows = value as GridEXCustomGroupRowCollection;
			if (context == null || provider == null || rows == null)
			{
				return value;
			}
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (editorService == null)
			{
				return value;
			}
			using (JNSCP dialog = new JNSCP())
			{
				dialog.CustomGroupRowCollection = rows;
				if (editorService.ShowDialog(dialog) == DialogResult.OK && context.PropertyDescriptor != null)
				{
					context.OnComponentChanged();
				}
			}
			return value;
		}
	}
}
