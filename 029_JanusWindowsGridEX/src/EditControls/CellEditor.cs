namespace Janus.Windows.GridEX.EditControls
{
    using System.Drawing;
    using System.Windows.Forms;
    using System;

    internal abstract partial class CellEditor
    {
        private CellEditorContainer editContainer;
        private GridEXColumn column;
        private bool valueChanged;
        private ControlStyle controlStyle;
        private System.Windows.Forms.Control m_EditControl;

        internal CellEditor(CellEditorContainer editContainer)
        {
            this.editContainer = editContainer;
        }

        internal CellEditorContainer EditContainer
        {
            get
            {
                return this.editContainer;
            }
        }

        public GridEXColumn Column
        {
            get
            {
                return this.column;
            }
        }

        public virtual System.Windows.Forms.Control EditControl
        {
            get
            {
                if (this.m_EditControl == null)
                {
                    this.m_EditControl = this.CreateEditControl();
                }
                return this.m_EditControl;
            }
        }

        public virtual void OnDropDownButtonMouseDown()
        {
        }

        public virtual void OnUpDownButtonClick(int button)
        {
        }

        public virtual void OnButtonMouseUp()
        {
        }

        public virtual System.Windows.Forms.Control DropControl
        {
            get
            {
                return null;
            }
        }

        public virtual void ResumeUpDownRepeater()
        {
        }

        public virtual void SuspendUpDownRepeater()
        {
        }

        public virtual void DropList()
        {
        }

        public virtual void InitEdit(char editChar)
        {
        }

        public ControlStyle ControlStyle
        {
            get
            {
                return this.controlStyle;
            }
            set
            {
                if (this.controlStyle != value)
                {
                    this.controlStyle = value;
                    this.OnControlStyleChanged();
                }
            }
        }

        protected virtual void OnControlStyleChanged()
        {
        }

        public virtual void StartEdit(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, System.Drawing.Image image, bool capture, System.Windows.Forms.Control control, bool isFilterCell)
        {
            this.column = column;
            this.grid = grid;
        }

        public virtual void SetComboVirtualWidth(int virtualWidth)
        {
        }

        public virtual void ToggleCheckBoxValue()
        {
        }

        public virtual object Value
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public virtual bool IsValid
        {
            get
            {
                return true;
            }
        }

        public bool ValueChanged
        {
            get
            {
                return this.valueChanged;
            }
            set
            {
                if (this.valueChanged != value)
                {
                    this.valueChanged = value;
                }
            }
        }

        public event System.EventHandler Apply;

        protected virtual void OnChange(System.EventArgs e)
        {
            this.valueChanged = true;
            if (this.Apply != null)
            {
                this.Apply(this, e);
            }
        }

        public event System.EventHandler DroppingList;

        protected virtual void OnDroppingList(System.EventArgs e)
        {
            if (this.DroppingList != null)
            {
                this.DroppingList(this, e);
            }
        }

        public event EditorDropDownHideEventHandler DropDownHide;

        protected virtual void OnDropDownHide(EditorDropDownHideEventArgs e)
        {
            if (this.DropDownHide != null)
            {
                this.DropDownHide(this, e);
            }
        }

        public virtual EditType EditType
        {
            get
            {
                return EditType.NoEdit;
            }
            set
            {
            }
        }

        public virtual MaskEdit GetMaskEdit()
        {
            return null;
        }

        public virtual bool NotInList
        {
            get
            {
                return false;
            }
        }

        private bool useThemes;

        public bool UseThemes
        {
            get
            {
                return useThemes;
            }
            set
            {
                if (useThemes != value)
                {
                    useThemes = value;
                    this.OnUseThemesChanged();
                }
            }
        }

        protected virtual void OnUseThemesChanged()
        {
        }

        public virtual TextBox EditTextBox
        {
            get
            {
                return null;
            }
        }

        public virtual bool DroppedDown
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public virtual void ReevaluateValue()
        {
        }

        public virtual bool DoMouseWheel(int delta)
        {
            return false;
        }

        public virtual bool HandlesMouseWheel
        {
            get
            {
                return false;
            }
        }

        public virtual void EndCustomEdit()
        {
        }

        public virtual void Destroy()
        {
            if (this.m_EditControl != null)
            {
                this.m_EditControl.Dispose();
                this.m_EditControl = null;
            }
        }

        public virtual GridEXValueListItemCollection EditValueList
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public virtual GridEXDropDown EditDropDown
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        protected abstract System.Windows.Forms.Control CreateEditControl();
    }
}
