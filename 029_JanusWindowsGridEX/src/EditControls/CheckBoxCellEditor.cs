using System;
using System.Windows.Forms;
using System.Drawing;


namespace Janus.Windows.GridEX.EditControls
{
    internal class CheckBoxCellEditor : CellEditor
    {
        internal CheckBoxCellEditor(CellEditorContainer editContainer)
            : base(editContainer)
        {
        }

        private CellCheckBox CheckBoxControl
        {
            get
            {
                return (CellCheckBox)base.EditControl;
            }
        }

        public override void InitEdit(char editChar)
        {
            this.CheckBoxControl.a(editChar);
        }

        public override void StartEdit(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, Image image, bool capture, Control control, bool isFilterCell)
        {
            base.StartEdit(grid, column, style, value, image, capture, control, isFilterCell);
            this.CheckBoxControl.BackColor = CellEditorContainer.GetBackColor(grid, style);
            this.CheckBoxControl.ForeColor = CellEditorContainer.GetForeColor(grid, style);
            this.CheckBoxControl.d((grid.View == View.TableView));

            this.CheckBoxControl.a(this.ControlStyle);
            if (column.ActAsSelector && (grid.RowCheckStateBehavior == RowCheckStateBehavior.CheckStateDependsOnChild))
            {
                this.CheckBoxControl.c(RowCheckState.Mixed);
                this.CheckBoxControl.d(RowCheckState.Checked);
                this.CheckBoxControl.e(RowCheckState.Unchecked);

                this.CheckBoxControl.e(false);
                this.CheckBoxControl.bip = true;
            }
            else
            {
                this.CheckBoxControl.c(column.CheckBoxNullValue);
                this.CheckBoxControl.e(column.CheckBoxTriState);
                this.CheckBoxControl.d(column.CheckBoxTrueValue);
                this.CheckBoxControl.e(column.CheckBoxFalseValue);
                this.CheckBoxControl.bip = false;
            }
            this.CheckBoxControl.b(value);
            this.CheckBoxControl.a(this.UseThemes);
        }

        public override void ToggleCheckBoxValue()
        {
            this.CheckBoxControl.f();
        }

        public override object Value
        {
            get
            {
                return this.CheckBoxControl.a();
            }
            set
            {
                this.CheckBoxControl.a(value);
            }
        }

        protected override Control CreateEditControl()
        {
            if (this.Column != null)
            {
                CellCheckBox control = new CellCheckBox(this.Column);
                control.c(new EventHandler(this.OnCheckBoxChanged));
                control.a(this.ControlStyle);
                return control;
            }
            return null;
        }

        public override EditType EditType
        {
            get
            {
                return EditType.CheckBox;
            }
            set
            {
                if (value != EditType.CheckBox)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        protected override void OnUseThemesChanged()
        {
            if (this.CheckBoxControl != null)
            {
                this.CheckBoxControl.a(this.UseThemes);
            }
        }

        public override void Destroy()
        {
            if (this.CheckBoxControl != null)
            {
                this.CheckBoxControl.d(new EventHandler(this.OnCheckBoxChanged));
            }
            base.Destroy();
        }

        private void OnCheckBoxChanged(object sender, EventArgs e)
        {
            OnChange(e);
        }

        protected override void OnControlStyleChanged()
        {
            if (this.CheckBoxControl != null)
            {
                this.CheckBoxControl.a(this.ControlStyle);
            }
        }
    }
}
