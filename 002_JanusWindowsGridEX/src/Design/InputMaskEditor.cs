namespace Janus.Windows.GridEX.Design {
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Reflection;

    public class InputMaskEditor : UITypeEditor {
        // Fields
        private IWindowsFormsEditorService srv = null;

        // Methods
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            if (((context != null) && (context.Instance != null)) && (provider != null)) {
                this.srv = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.srv != null) {
                    InputMaskDialog diInputMaskDialog = new InputMaskDialog();
                    diInputMaskDialog.CreateControl();
                    if (context.Instance is GridEXColumn) {
                        diInputMaskDialog.SwitchToNavigateMode = true;
                        GridEXColumn column = (GridEXColumn) context.Instance;
                        diInputMaskDialog.IncludeLiterals = column.IncludeLiterals;
                        diInputMaskDialog.PromptChar = column.MaskPrompt.ToString();
                    } else if (context.Instance is Janus.Windows.GridEX.EditControls.MaskEdit) {
                        diInputMaskDialog.SwitchToNavigateMode = false;
                        Janus.Windows.GridEX.EditControls.MaskEdit edit = (Janus.Windows.GridEX.EditControls.MaskEdit) context.Instance;
                        diInputMaskDialog.IncludeLiterals = edit.IncludeLiterals;
                        diInputMaskDialog.PromptChar = edit.PromptChar.ToString();
                    } else if (context.Instance is Janus.Windows.GridEX.EditControls.MaskedEditBox) {
                        diInputMaskDialog.SwitchToNavigateMode = false;
                        Janus.Windows.GridEX.EditControls.MaskedEditBox box = (Janus.Windows.GridEX.EditControls.MaskedEditBox) context.Instance;
                        diInputMaskDialog.IncludeLiterals = box.IncludeLiterals;
                        diInputMaskDialog.PromptChar = box.PromptChar.ToString();
                    }
                    diInputMaskDialog.Initialize();
                    diInputMaskDialog.DisplayFormat = (string) value;
                    this.srv.ShowDialog(diInputMaskDialog);
                    if (diInputMaskDialog.DialogResult == DialogResult.OK) {
                        if (context.Instance is GridEXColumn) {
                            if (!diInputMaskDialog.ShowNumericEditSettings) {
                                GridEXColumn column2 = (GridEXColumn) context.Instance;
                                column2.IncludeLiterals = diInputMaskDialog.IncludeLiterals;
                                column2.MaskPrompt = char.Parse(diInputMaskDialog.PromptChar);
                            }
                        } else if (context.Instance is Janus.Windows.GridEX.EditControls.MaskEdit) {
                            Janus.Windows.GridEX.EditControls.MaskEdit edit2 = (Janus.Windows.GridEX.EditControls.MaskEdit) context.Instance;
                            edit2.IncludeLiterals = diInputMaskDialog.IncludeLiterals;
                            edit2.PromptChar = char.Parse(diInputMaskDialog.PromptChar);
                        } else if (context.Instance is Janus.Windows.GridEX.EditControls.MaskedEditBox) {
                            Janus.Windows.GridEX.EditControls.MaskedEditBox box2 = (Janus.Windows.GridEX.EditControls.MaskedEditBox) context.Instance;
                            box2.IncludeLiterals = diInputMaskDialog.IncludeLiterals;
                            box2.PromptChar = char.Parse(diInputMaskDialog.PromptChar);
                        }
                        return diInputMaskDialog.DisplayFormat;
                    }
                    return "";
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
