/*
 * Supplies a modal property-grid editor for a GridEXFormatStyle value. GetEditStyle reports Modal
 * whenever a context with an instance is given, and EditValue opens a format-style dialog loaded
 * with the owning grid's FormatStyles collection, returning the picked style only when that dialog
 * closes with OK.
 */
namespace Janus.Web.GridEX.Design {
    using System;
    using System.ComponentModel.Design.Serialization;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Web.UI;
    using System.Windows.Forms.Design;
    using System.Windows.Forms;

    public class FormatStylePropertyEditor : UITypeEditor {
        IWindowsFormsEditorService edSvc;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            // The component being edited is in the context's Instance property.
            if ((context != null) && (context.Instance != null) && (provider != null)) {
                edSvc = (IWindowsFormsEditorService)provider.GetService( typeof( IWindowsFormsEditorService ) );
                if (edSvc != null) {
                    GridEXFormatStyleEditorForm control = new GridEXFormatStyleEditorForm();
                    control.CreateControl();
                    // Only a GridEXTable owner supplies a style collection; for any other instance
                    // the value comes back unchanged and no dialog is shown.
                    if (context.Instance is GridEXTable) {
                        control.SetFormatStyleCollection(((GridEXTable)context.Instance).GridEX.FormatStyles);
                    } else {
                        return value;
                    }
                    control.SetCurrentStyle((GridEXFormatStyle)value);
                    edSvc.ShowDialog(control);
                    // Any result other than OK keeps the original value, so the property is left
                    // as it was.
                    if (control.DialogResult == DialogResult.OK) {
                        return control.GetCurrentStyle();
                    }
                }
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            if ((context != null) && (context.Instance != null)) {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }
}
