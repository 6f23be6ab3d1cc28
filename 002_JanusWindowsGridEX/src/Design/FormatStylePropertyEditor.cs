using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
    /// <summary>
    /// Provides UI editing capabilities to the <see cref="GridEXFormatStyle"/> component through
    /// a common dialog UI.
    /// </summary>
    public class FormatStylePropertyEditor : UITypeEditor
    {
        private IWindowsFormsEditorService editorService = null;

        /// <summary>
        /// Edits the <see cref="GridEXFormatStyle"/> object through a common dialog.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                // Access the Property Browser's UI display service.
                this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (this.editorService != null)
                {
                    using FormatStyleForm fmtStyleForm = new FormatStyleForm();
                    fmtStyleForm.CreateControl();

                    object owner = context.Instance;
                    if (owner is ICustomTypeDescriptor)
                        owner = ((ICustomTypeDescriptor)owner).GetPropertyOwner(context.PropertyDescriptor);

                    if (owner is Janus.Windows.GridEX.Internal.IFormatStyleOwner)
                    {
                        fmtStyleForm.FormatStyles = ((Janus.Windows.GridEX.Internal.IFormatStyleOwner)owner).GridEX.FormatStyles;
                    }
                    else
                        return value;

                    fmtStyleForm.SetFormatStyle((GridEXFormatStyle)value);

                    this.editorService.ShowDialog(fmtStyleForm);
                    if (fmtStyleForm.DialogResult == DialogResult.OK)
                        return fmtStyleForm.SelectedFormatStyle;
                    else
                        return value;
                }
            }

            return value;
        }

        /// <summary>
        /// Specifies that this editor creates modal dialog boxes.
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
