/*
 * Lets a design-time property grid edit a value through ObjectTypeDialog. GetEditStyle reports
 * Modal when there is a component instance. EditValue then gets the designer's
 * IWindowsFormsEditorService and shows the dialog, seeded with the current value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.Ribbon.Design
{
    public class ObjectTypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService editorService;

        public ObjectTypeEditor()
            : base()
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // If the context, its instance, the provider or the editor service is missing, the
            // incoming value is returned untouched.
            if ((((context != null) && (context.Instance != null)) && (provider != null)))
            {
                this.editorService = ((IWindowsFormsEditorService)(provider.GetService(typeof(IWindowsFormsEditorService))));
                if ((this.editorService != null))
                {
                    using (ObjectTypeDialog objectTypeDialog = new ObjectTypeDialog())
                    {
                        objectTypeDialog.Value = value;
                        // Only an OK result replaces the value. Cancel or any other result keeps
                        // the original.
                        if ((this.editorService.ShowDialog(objectTypeDialog) == DialogResult.OK))
                        {
                            value = objectTypeDialog.Value;
                        }
                    }
                }
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((context != null) && (context.Instance != null))
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }
}
