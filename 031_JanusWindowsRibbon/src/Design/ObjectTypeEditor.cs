#region Using directives

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

#endregion

namespace Janus.Windows.Ribbon.Design
{
    public class ObjectTypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService edSvc;
        
        public ObjectTypeEditor()
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if ((context != null) && (context.Instance != null) && (provider != null))
            {
                // Access the Property Browser's UI display service, and be sure to
                // handle a possible null return value, in case the 
                // property browser isn't the client.
                this.edSvc = 
                    (IWindowsFormsEditorService)provider.GetService(
                    typeof(IWindowsFormsEditorService));
                if (this.edSvc != null)
                {
                    // Create the dialog that lets the user pick a type
                    // and enter the value as text.
                    ObjectTypeDialog dialog = new ObjectTypeDialog();
                    dialog.Value = value;
                    // Show the dialog modally and take the new value
                    // only when the user confirms.
                    if (this.edSvc.ShowDialog(dialog) == DialogResult.OK)
                    {
                        value = dialog.Value;
                    }
                    dialog.Dispose();
                }
            }
            return value;
        }

        // Edits the value in a modal dialog.
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((context != null) && (context.Instance != null))
                return UITypeEditorEditStyle.Modal;

            return base.GetEditStyle(context);
        }
    }
}
