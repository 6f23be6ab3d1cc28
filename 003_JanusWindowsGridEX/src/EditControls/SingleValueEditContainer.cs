/*
 * Edit container for a grid cell that uses a SingleValueEditorControl as its editor.
 * CreateEditControl builds the editor and subscribes to its text, value and drop-down events.
 * Those events are forwarded to the base container's change, dropping and hide notifications, and
 * Destroy removes the subscriptions before the base teardown. StartEdit copies the column, cell,
 * style and grid settings onto the editor and assigns the value. The remaining members pass
 * straight through to the editor.
 */
namespace Janus.Windows.GridEX.EditControls
{
    using Janus.Windows.GridEX;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal class SingleValueEditContainer : EditContainer
    {
        // Fields
        private EditType editType;

        // Methods
        internal SingleValueEditContainer(EditContainerHost editContainer) : base(editContainer)
        {
        }

        /// <summary>
        /// Casts EditControl to the editor type; the null checks elsewhere rely on a null
        /// EditControl passing through the cast.
        /// </summary>
        private SingleValueEditorControl _Editor()
        {
            return (SingleValueEditorControl) this.EditControl;
        }

        private void editor_DropDownHidden(object sender, DropDownHiddenEventArgs args)
        {
            this.OnDropDownHide(args);
        }

        private void editor_DroppingList(object sender, EventArgs e)
        {
            this.OnDroppingList(e);
        }

        private void editor_TextValueChanged(object sender, EventArgs e)
        {
            this.OnChange(e);
        }

        /// <summary>
        /// Text changes and value changes both raise OnChange; the value path passes empty event
        /// data.
        /// </summary>
        private void editor_ValueChanged(object sender, EventArgs e)
        {
            this.OnChange(EventArgs.Empty);
        }

        protected override Control CreateEditControl()
        {
            SingleValueEditorControl control = new SingleValueEditorControl();
            control.AccessibleName = global::a.cli("ᒬᓎᓕᓕᒮᓍᓒᓝ");
            // Themes follow the display layout only when one is present.
            if (base.GridEXDisplayLayout != null)
            {
                control.UseThemes = base.GridEXDisplayLayout.UseThemes;
            }
            control.ValidatingObject = base.ValidatingObject;
            // These four handlers are the ones Destroy detaches, so any new event subscribed here
            // also needs removing there.
            control.TextValueChanged += new EventHandler(this.editor_TextValueChanged);
            control.DroppingList += new EventHandler(this.editor_DroppingList);
            control.DropDownHidden += new DropDownHiddenEventHandler(this.editor_DropDownHidden);
            control.ValueChanged += new EventHandler(this.editor_ValueChanged);
            return control;
        }

        public override bool DoMouseWheel(int delta)
        {
            return ((SingleValueEditorControl) this.EditControl).DoMouseWheel(delta);
        }

        public override void Destroy()
        {
            // Unsubscribing is skipped when no editor was created.
            if (this._Editor() != null)
            {
                this._Editor().TextValueChanged -= new EventHandler(this.editor_TextValueChanged);
                this._Editor().DroppingList -= new EventHandler(this.editor_DroppingList);
                this._Editor().DropDownHidden -= new DropDownHiddenEventHandler(this.editor_DropDownHidden);
                this._Editor().ValueChanged -= new EventHandler(this.editor_ValueChanged);
            }
            base.Destroy();
        }

        /// <summary>
        /// DropList and OnDropDownButtonMouseDown both open the list, the first by setting
        /// DroppedDown and the second through ShowDropDown.
        /// </summary>
        public override void DropList()
        {
            this._Editor().DroppedDown = true;
        }

        public override void InitEdit(char editChar)
        {
            this._Editor().InitEdit(editChar);
        }

        public override void OnDropDownButtonMouseDown()
        {
            this._Editor().ShowDropDown();
        }

        public override void ReevaluateValue()
        {
            this._Editor().ReevaluateValue();
        }

        public override void SetComboVirtualWidth(int virtualWidth)
        {
            this._Editor().DropDownWidth = virtualWidth;
        }

        public override void SetTextValue(string value)
        {
            this._Editor().Text = value;
        }

        public override MaskEdit GetMaskEdit()
        {
            return this._Editor().GetMaskEdit();
        }

        public override void StartEdit(GridEX grid, GridEXColumn column, GridEXCell cell, GridEXFormatStyle style, object value, Image image, bool capture, Control control)
        {
            // The base StartEdit runs first, before any of the editor's properties are set.
            base.StartEdit(grid, column, cell, style, value, image, capture, control);
            SingleValueEditorControl control2 = this._Editor();
            control2.Enabled = cell.Enabled;
            control2.PasswordChar = column.PasswordChar;
            // The column's text alignment wins unless it is Empty, in which case the style's
            // alignment applies.
            if (column.TextAlignment != TextAlignment.Empty)
            {
                control2.TextAlignment = column.TextAlignment;
            }
            else
            {
                control2.TextAlignment = style.TextAlignment;
            }
            control2.VisualStyle = column.GetVisualStyle(style, !grid.UseCompatibleTextRendering);
            control2.AutoCompleteMode = column.AutoComplete;
            control2.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
            control2.ImageVerticalAlignment = style.ImageVerticalAlignment;
            control2.RowVisualStyle = grid.RowFormatStyle.GetVisualStyle(grid.SelectedFormatStyle);
            control2.EditMask = column.InputMask;
            control2.MaskPromptChar = column.MaskPrompt;
            control2.IncludeLiterals = column.IncludeLiterals;
            control2.Image = image;
            control2.RightToLeft = grid.RightToLeft;
            // A column-level value list overrides the cell's list.
            if (column.ValueList != null)
            {
                control2.DropDownList = column.ValueList;
            }
            else
            {
                control2.DropDownList = cell.ValueList;
            }
            // Images show for Image and ImageAndText cells, and text shows for Text, ImageAndText
            // and Link cells, so an Image cell shows no text.
            if ((cell.CellDisplayType == ColumnType.Image) || (cell.CellDisplayType == ColumnType.ImageAndText))
            {
                control2.ShowImage = true;
            }
            else
            {
                control2.ShowImage = false;
            }
            control2.ShowText = (cell.CellDisplayType == ColumnType.Text) || (cell.CellDisplayType == ColumnType.ImageAndText) || (cell.CellDisplayType == ColumnType.Link);
            control2.WordWrap = column.WordWrap;
            control2.LineAlignment = column.LineAlignment;
            control2.SetMargins(column.LeftMargin, column.TopMargin, column.RightMargin, column.BottomMargin);
            // Colours and font come from EditContainerHost, using the grid and style; DefaultFont
            // keeps the grid's own font.
            control2.BackColor = EditContainerHost.GetBackColor(grid, style);
            control2.ForeColor = EditContainerHost.GetForeColor(grid, style);
            control2.Font = EditContainerHost.GetFont(grid, style);
            control2.DefaultFont = grid.Font;
            control2.MaxLength = column.MaxLength;
            control2.UseThemes = grid.IsThemedAreaUsed(ThemedArea.EditControls);
            control2.CharacterCasing = column.CharacterCasing;
            // Type and all list settings are set before Value, so the value is assigned with them
            // already in place.
            control2.Type = base.ValueList.Type;
            control2.Value = value;
        }

        /// <summary>
        /// Reapplies the display layout's control style to an existing editor, and does nothing
        /// before one exists.
        /// </summary>
        protected override void OnControlStyleChanged()
        {
            if (this._Editor() != null)
            {
                this._Editor().VisualStyle = base.GridEXDisplayLayout.ControlStyle;
            }
        }

        protected override void OnUseThemesChanged()
        {
            this._Editor().UseThemes = base.ControlUseThemes;
        }

        // Properties
        public override bool DroppedDown
        {
            // The getter reads IsDroppedDown, while the setter writes DroppedDown on the editor.
            get
            {
                return this._Editor().IsDroppedDown;
            }
            set
            {
                this._Editor().DroppedDown = value;
            }
        }

        public override Control DropControl
        {
            get
            {
                return this._Editor().GetDropControl();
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
                // The field is stored before the switch, so an unsupported value is kept even
                // though the setter then throws.
                this.editType = value;
                switch (this.editType)
                {
                    case EditType.TextBox:
                        this._Editor().EditStyle = Janus.Windows.GridEX.EditControls.EditStyle.Text;
                        return;

                    case EditType.Combo:
                        this._Editor().EditStyle = Janus.Windows.GridEX.EditControls.EditStyle.Combo;
                        return;

                    case EditType.DropDownList:
                        this._Editor().EditStyle = Janus.Windows.GridEX.EditControls.EditStyle.DropDownList;
                        return;

                    case EditType.NoEdit:
                        this._Editor().EditStyle = Janus.Windows.GridEX.EditControls.EditStyle.None;
                        return;
                }
                // Only TextBox, Combo, DropDownList and NoEdit map to an edit style; any other
                // value ends here.
                throw new InvalidOperationException();
            }
        }

        public override TextBox EditTextBox
        {
            get
            {
                return this._Editor().TextBox;
            }
        }

        public override bool HandlesMouseWheel
        {
            get
            {
                return this._Editor().HandlesMouseWheel;
            }
        }

        public override bool NotInList
        {
            get
            {
                return this._Editor().CheckInList();
            }
        }

        public override GridEXValueListItemCollection EditValueList
        {
            get
            {
                // Both accessors tolerate a missing editor: the getter returns null and the setter
                // does nothing.
                if (this._Editor() != null)
                {
                    return this._Editor().DropDownList;
                }
                return null;
            }
            set
            {
                if (this._Editor() != null)
                {
                    this._Editor().DropDownList = value;
                }
            }
        }

        public override object Value
        {
            get
            {
                return this._Editor().Value;
            }
            set
            {
                // Setting Value goes straight to the editor, outside of StartEdit.
                this._Editor().Value = value;
            }
        }
    }
}
