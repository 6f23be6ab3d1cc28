using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
    /// <summary>
    /// Represents an edit control supplied by the user and hosted as a custom editor.
    /// </summary>
    internal class CustomCellEditor : CellEditor
    {
        private Control _editControl;
        internal CustomCellEditor(CellEditorContainer editContainer, Control customControl)
            : base(editContainer)
        {
            this._editControl = customControl;
        }

        protected override Control CreateEditControl()
        {
            if (this._editControl != null)
                this._editControl.Visible = true;
            return this._editControl;
        }
        public override void Destroy()
        {
            if (this._editControl != null && this._editControl.Parent == this.EditContainer)
            {
                this._editControl.Parent = null;
                this._editControl.Visible = false;
            }
        }
        /// <summary>
        /// Returns EditType.Custom
        /// </summary>
        public override EditType EditType
        {
            get { return EditType.Custom; }
        }
        public override TextBox EditTextBox
        {
            get
            {
                if (this._editControl is TextBox)
                    return (TextBox)this._editControl;
                return null;
            }
        }
    }
}
