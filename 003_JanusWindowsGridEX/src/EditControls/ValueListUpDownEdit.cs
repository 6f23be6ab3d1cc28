/*
 * Hosts a ValueListUpDown control as a grid cell editor. CreateEditControl builds the control and
 * hooks its ValueChanged event, which is passed on through OnChange, and Destroy unhooks it.
 * StartEdit sets up the control for each cell from the column, the format style and the cell
 * display type. The other overrides pass button, repeater and value calls through to the control,
 * and EditType picks between the list and combo up-down styles.
 */
namespace Janus.Windows.GridEX.EditControls
{
    using System;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Windows.Forms;

    internal class ValueListUpDownEdit : JNSD
    {
        /// <summary>
        /// Last value given to EditType, returned by its getter.
        /// </summary>
        private EditType editType;

        internal ValueListUpDownEdit(JNSDF editContainer) : base(editContainer)
        {
        }

        protected override Control CreateEditControl()
        {
            ValueListUpDown obj2 = new ValueListUpDown();
            // Each value change in the control is reported to the edit container through OnChange.
            obj2.ValueChanged += new EventHandler(this.upDown_ValueChanged);
            return obj2;
        }

        public override void Destroy()
        {
            ValueListUpDown upDown = this.UpDownControl;
            // Null when no edit control exists; a new delegate for the same method and target
            // matches the one added in CreateEditControl, so the handler is removed.
            if (upDown != null)
            {
                upDown.ValueChanged -= new EventHandler(this.upDown_ValueChanged);
            }
            base.Destroy();
        }

        public override MaskEdit GetMaskEdit()
        {
            // Returns null when no control exists or when its text box is not a MaskEdit.
            if (this.UpDownControl != null)
            {
                if (this.UpDownControl.TextBox is MaskEdit)
                {
                    return (MaskEdit) this.UpDownControl.TextBox;
                }
            }
            return null;
        }

        public override void InitEdit(char editChar)
        {
            this.UpDownControl.a(editChar);
        }

        public override void OnButtonMouseUp()
        {
            this.UpDownControl.w();
        }

        protected override void OnUseThemesChanged()
        {
            // Themed areas follow b(): All when it returns true, None otherwise.
            if (this.b())
            {
                this.UpDownControl.ControlThemedAreas = ControlThemedAreas.All;
            }
            else
            {
                this.UpDownControl.ControlThemedAreas = ControlThemedAreas.None;
            }
        }

        public override void OnUpDownButtonClick(int button)
        {
            // Button 1 goes to u(); any other number goes to v().
            if (button == 1)
            {
                this.UpDownControl.u();
            }
            else
            {
                this.UpDownControl.v();
            }
        }

        public override void ResumeUpDownRepeater()
        {
            this.UpDownControl.y();
        }

        public override void StartEdit(GridEX grid, GridEXColumn column, GridEXCell cell, GridEXFormatStyle style, object value, Image image, bool capture, Control control)
        {
            // Base setup runs first, and then the control is set up for this cell.
            base.StartEdit(grid, column, cell, style, value, image, capture, control);
            ValueListUpDown upDown = this.UpDownControl;
            upDown.AutoSize = false;
            ((UpDownBase) upDown).a(false);
            ((EditBase) upDown).b(false);
            upDown.AutoSize = false;
            upDown.BorderStyle = BorderStyle.None;
            this.OnUseThemesChanged();
            // Column alignment is used unless it is Empty; for example, a Center column shows
            // centered text even if the style says otherwise.
            if (column.TextAlignment != TextAlignment.Empty)
            {
                upDown.TextAlignment = column.TextAlignment;
            }
            else
            {
                upDown.TextAlignment = style.TextAlignment;
            }
            upDown.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
            upDown.ImageVerticalAlignment = style.ImageVerticalAlignment;
            upDown.Image = image;
            upDown.ImageList = grid.ao();
            if (column.ValueList != null)
            {
                upDown.a(column.ValueList);
            }
            else if (column.ValueList != null)
            {
                upDown.a(column.ValueList);
            }
            // ImageAndText sets both HasImage and HasText; Link and Text give text only, Image
            // gives the image only, and other types get neither.
            if ((cell.CellDisplayType == ColumnType.Image) || (cell.CellDisplayType == ColumnType.ImageAndText))
            {
                upDown.HasImage = true;
            }
            else
            {
                upDown.HasImage = false;
            }
            upDown.HasText = ((cell.CellDisplayType == ColumnType.Text) || (cell.CellDisplayType == ColumnType.ImageAndText)) || (cell.CellDisplayType == ColumnType.Link);
            // Any exception from setting the value is caught and ignored, so the colors, font,
            // length and casing below are still applied.
            try
            {
                upDown.Value = value;
                upDown.b(false);
            }
            catch
            {
            }
            // Colors and font come from the container's helpers for this grid and style.
            upDown.BackColor = JNSDF.a(grid, style);
            upDown.ForeColor = JNSDF.b(grid, style);
            upDown.Font = JNSDF.c(grid, style);
            upDown.MaxLength = column.MaxLength;
            upDown.CharacterCasing = column.CharacterCasing;
        }

        public override void SuspendUpDownRepeater()
        {
            this.UpDownControl.x();
        }

        private void upDown_ValueChanged(object sender, EventArgs e)
        {
            this.OnChange(e);
        }

        /// <summary>
        /// Casts the edit control, which is null when none exists; most members use this property,
        /// so they need the control to have been created.
        /// </summary>
        private ValueListUpDown UpDownControl
        {
            get
            {
                return (ValueListUpDown) this.EditControl;
            }
        }

        public override EditType EditType
        {
            get
            {
                return this.editType;
            }
            set
            {
                this.editType = value;
                // Only the two value-list types are accepted; for any other,
                // InvalidOperationException is thrown after the field has already been set.
                switch (this.editType)
                {
                    case EditType.ValueListUpDown:
                        this.UpDownControl.UpDownStyle = UpDownStyle.UpDownList;
                        return;

                    case EditType.ValueListUpDownCombo:
                        this.UpDownControl.UpDownStyle = UpDownStyle.UpDownCombo;
                        return;
                }
                throw new InvalidOperationException();
            }
        }

        public override TextBox EditTextBox
        {
            get
            {
                return this.UpDownControl.TextBox;
            }
        }

        public override bool NotInList
        {
            get
            {
                return this.UpDownControl.NotInList;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the control; no value is kept here.
        /// </summary>
        public override object Value
        {
            get
            {
                return this.UpDownControl.Value;
            }
            set
            {
                this.UpDownControl.Value = value;
            }
        }
    }
}
