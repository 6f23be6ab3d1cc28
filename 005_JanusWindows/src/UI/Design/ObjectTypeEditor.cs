/*
 * Supplies a design-time property editor that edits a value through a modal ObjectTypeDialog.
 * GetEditStyle reports Modal only when a context with an instance exists, and EditValue asks the
 * provider for the editor service, seeds the dialog with the current value and takes the dialog's
 * value back only on OK.
 */
namespace Janus.Windows.UI.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;

    public class ObjectTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Reassigned on each EditValue call from the caller's provider.
        /// </summary>
        private IWindowsFormsEditorService editorService = null;

        public ObjectTypeEditor()
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && (context.Instance != null) && (provider != null))
            {
                this.editorService = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.editorService != null)
                {
                    ObjectTypeDialog dialog = new ObjectTypeDialog();
                    dialog.Value = value;
                    if (this.editorService.ShowDialog(dialog) == System.Windows.Forms.DialogResult.OK)
                    {
                        value = dialog.Value;
                    }
                    dialog.Dispose();
                }
            }
            // Without a context, instance, provider or service, or when the dialog is cancelled,
            // the incoming value is returned unchanged.
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && (context.Instance != null))
            {
                return UITypeEditorEditStyle.Modal;
            }
            // The base editor reports no edit style here, so no dialog button is offered.
            return base.GetEditStyle(context);
        }
    }
}
