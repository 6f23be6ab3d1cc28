/*
 * A grid cell editor for the two integer up/down edit types, wrapping an IntegerUpDown that
 * CreateEditControl builds. StartEdit copies the column's limits and increment, the style's
 * alignment, colours and font, and the cell's image and value into that control. Value reads and
 * writes the control's BindableValue, and each ValueChanged from the control is raised again
 * through OnChange. Up/down button clicks, mouse release and the repeat timer are forwarded from
 * the container to the control. EditType must be set to one of the two supported types, or it
 * throws.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
    internal class IntegerUpDownEditControl : CellEditor
    {
        /// <summary>
        /// This is a typed view of the base class's EditControl, which holds the IntegerUpDown
        /// created by CreateEditControl.
        /// </summary>
        private IntegerUpDown iud { get { return (IntegerUpDown)EditControl; } }

        private EditType editType;
        internal IntegerUpDownEditControl(CellEditorContainer editContainer)
            : base(editContainer) 
        {
        }

        public override bool HandlesMouseWheel
        {
            get
            {
                return iud.HandlesMouseWheel;
            }
        }

        public override bool IsValid
        {
            get
            {
                // A null value counts as valid, so an empty cell can be committed. Otherwise the
                // bounds are inclusive: with range 0..10, the value 10 is valid and 11 is not.
                if (JNSCK.IsNull(iud.BindableValue))
                    return true;
                else
                    return (iud.Value >= iud.Minimum && iud.Value <= iud.Maximum);
            }
        }

        protected override Control CreateEditControl()
        {
            IntegerUpDown iud = new IntegerUpDown();
            // This subscription routes value edits to OnChange, and Destroy removes it.
            iud.ValueChanged += new EventHandler(iud_ValueChanged);
            return iud;
        }

        public override EditType EditType
        {
            get
            {
                return editType;
            }
            set
            {
                editType = value;
                // Each supported edit type maps to one up/down style; any other type throws
                // InvalidOperationException.
                switch (editType)
                {
                    case EditType.IntegerUpDown:
                        iud.UpDownStyle = global::Janus.Windows.GridEX.UpDownStyle.UpDownList;
                        break;
                    case EditType.IntegerUpDownCombo:
                        iud.UpDownStyle = global::Janus.Windows.GridEX.UpDownStyle.UpDownCombo;
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Indicates the edit control to start editing.
        /// It sets the edit text with the current cell value and
        /// shows the edit control to the user 
        /// </summary>
        /// <param name="cell">Represents the cell the edit control is going to be display for</param>
        public override void StartEdit(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, Image image, bool capture, Control control, bool isFilterCell)
        {
            base.StartEdit(grid, column, style, value, image, capture, control, isFilterCell);
            IntegerUpDown iud = this.iud;
            iud.AutoSize = false;
            iud.UseThemes = false;
            iud.ResizeTextBox = false;
            iud.AutoSize = false;
            iud.BorderStyle = BorderStyle.None;
            this.OnUseThemesChanged();
            // The column's alignment wins over the style's unless the column leaves it Empty.
            if (column.TextAlignment != TextAlignment.Empty)
                iud.TextAlignment = column.TextAlignment;
            else
                iud.TextAlignment = style.TextAlignment;
            // The order is chosen so the new Minimum is never set above the current Maximum. For a
            // current range 0..10 and a new range 20..30, Maximum becomes 30 before Minimum
            // becomes 20. For a current range 0..100 and a new range 5..50, Minimum is set first.
            if (iud.Maximum < (int)column.UpDownMinimum)
            {
                iud.Maximum = (int)column.UpDownMaximum;
                iud.Minimum = (int)column.UpDownMinimum;
            }
            else
            {
                iud.Minimum = (int)column.UpDownMinimum;
                iud.Maximum = (int)column.UpDownMaximum;
            }
            iud.Increment = (int)column.UpDownIncrement;
            // AllowNull matches IsValid, which accepts a null value.
            iud.NullBehavior = NumericEditNullBehavior.AllowNull;
            iud.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
            iud.ImageVerticalAlignment = style.ImageVerticalAlignment;
            iud.Image = image;
            iud.ImageList = grid.GetImageList();
            // Image and ImageAndText columns show the image, while Text, ImageAndText and Link
            // columns show text, so an Image column shows only the image.
            if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                iud.HasImage = true;
            else
                iud.HasImage = false;
            iud.HasText = (column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText || column.ColumnType == ColumnType.Link);
            // Any exception from assigning the value is swallowed, so editing still starts when
            // the control rejects the value.
            try
            {
                iud.BindableValue = value;
            }
            catch
            {
            }
            iud.BackColor = CellEditorContainer.GetBackColor(grid, style);
            iud.ForeColor = CellEditorContainer.GetForeColor(grid, style);
            iud.Font = CellEditorContainer.GetFont(grid, style);
            iud.MaxLength = column.MaxLength;
        }

        /// <summary>
        /// Initialize the edit control and start editing.
        /// </summary>
        /// <param name="editChar">First char that is going to be written into the edit control</param>
        public override void InitEdit(char editChar)
        {
            iud.InitEdit(editChar);
        }

        public override object Value
        {
            get
            {
                return iud.BindableValue;
            }
            set
            {
                iud.BindableValue = value;
            }
        }

        protected override void OnUseThemesChanged()
        {
            if (UseThemes)
                iud.ControlThemedAreas = ControlThemedAreas.All;
            else
                iud.ControlThemedAreas = ControlThemedAreas.None;
        }

        /// <summary>
        /// Retrieves the TextBox control used for edit.
        /// </summary>
        public override TextBox EditTextBox
        {
            get
            {
                return iud.TextBox;
            }
        }

        public override void Destroy()
        {
            if (iud != null)
            {
                // A new delegate to the same method on the same instance compares equal to the one
                // added, so this detaches the handler that CreateEditControl attached.
                iud.ValueChanged -= new EventHandler(iud_ValueChanged);
            }
            base.Destroy();
        }

        private void iud_ValueChanged(object sender, EventArgs e)
        {
            OnChange(e);
        }


        /// <summary>
        /// Called when the control buttons have been pressed.
        /// </summary>
        /// <param name="button">The button which has been pressed: 1 Up, -1 - Down</param>
        public override void OnUpDownButtonClick(int button)
        {
            // Only 1 means up; every other value, not just -1, is treated as down.
            if (button == 1)
                iud.DoUpButtonClick();
            else
                iud.DoDownButtonClick();
        }

        /// <summary>
        /// Called when the mouse button has been released.
        /// </summary>
        public override void OnButtonMouseUp()
        {
            iud.DoUp();
        }

        /// <summary>
        /// Resumes the button timer.
        /// </summary>
        public override void ResumeUpDownRepeater()
        {
            iud.ResumeEventHandler();
        }

        /// <summary>
        /// Suspenses the button timer.
        /// </summary>
        public override void SuspendUpDownRepeater()
        {
            iud.PauseEventHandler();
        }
    }
}
