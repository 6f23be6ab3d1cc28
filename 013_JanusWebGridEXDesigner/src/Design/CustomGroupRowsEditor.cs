/*
 * Lets the designer's property grid edit a custom group's group rows in a modal dialog.
 * GetEditStyle asks for a modal editor when there is an instance. Given a GridEXCustomGroup and a
 * Windows Forms editor service, EditValue hands the group's GroupRows to a CustomGroupRowsDialog dialog and shows
 * it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace Janus.Web.GridEX.Designer.Design
{
  public class CustomGroupRowsEditor : UITypeEditor
  {
    private IWindowsFormsEditorService editorService;

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        if (context != null && context.Instance != null && provider != null)
        {
            this.editorService = (global::System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(global::System.Windows.Forms.Design.IWindowsFormsEditorService));
            if (this.editorService != null)
            {
                GridEXCustomGroup gridEXCustomGroup = context.Instance as GridEXCustomGroup;
                if (gridEXCustomGroup != null)
                {
                    CustomGroupRowsDialog dialog = new CustomGroupRowsDialog();
                    dialog.a(gridEXCustomGroup.GroupRows);
                    dialog.ShowDialog();
                    dialog.Dispose();
                }
            }
        }
        // Returned unchanged in every case, so the property grid keeps the same value object.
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
