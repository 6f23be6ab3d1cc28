namespace Janus.Windows.GridEX.EditControls {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	internal class TextCellEditor : CellEditor {
		internal TextCellEditor(CellEditorContainer editContainer) : base(editContainer) {
		}
		
		TextEditControl GetComboEditor() {
			return (TextEditControl) base.EditControl;
		}

		public override bool HandlesMouseWheel {
			get {
				return this.GetComboEditor().F();
			}
		}

		public override GridEXValueListItemCollection EditValueList {
			get {
				if (this.GetComboEditor() != null)
					return this.GetComboEditor().e();
				else
					return null;
			}
			set {
				if (this.GetComboEditor() != null) 
					this.GetComboEditor().SetValueList(value);
			}
		}

		protected override Control CreateEditControl() {
			TextEditControl editControl = new TextEditControl();
			if (this.Column != null)
				editControl.SetValueList(this.Column.ValueList);
			((EditControlBase) editControl).a(this.ControlStyle);
			editControl.c(new EventHandler(this.EditControl_Changed));
			editControl.e(new EventHandler(this.EditControl_DroppingList));
			((EditControlBase) editControl).a(new EditorDropDownHideEventHandler(this.EditControl_DropDownHide));
			editControl.a(new EventHandler(this.EditControl_ItemChanged));
			return editControl;
		}
		
		private void EditControl_ItemChanged(object sender, EventArgs e) {
			this.OnChange(EventArgs.Empty);
		}

		EditType editType;
		public override EditType EditType {
			get {
				return this.editType;
			}
			set {
				this.editType = value;
				switch (this.editType) {
					case EditType.NoEdit:
						((EditControlBase) this.GetComboEditor()).a(EditStyle.None);
						break;
					case EditType.TextBox:
						((EditControlBase) this.GetComboEditor()).a(EditStyle.Text);
						break;
					case EditType.Combo:
						((EditControlBase) this.GetComboEditor()).a(EditStyle.Combo);
						break;
					case EditType.DropDownList:
						((EditControlBase) this.GetComboEditor()).a(EditStyle.DropDownList);
						break;
					default:
						throw new InvalidOperationException();
				}
			}
		}

		public override void StartEdit(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, Image image, bool capture, Control control, bool isFilterCell) {
			base.StartEdit( grid, column, style, value, image, capture, control, isFilterCell);

			TextEditControl editControl = this.GetComboEditor();

			((EditControlBase) editControl).c(column.PasswordChar);
			if (column.TextAlignment != TextAlignment.Near)
				((EditControlBase) editControl).a(column.TextAlignment);
			else
				((EditControlBase) editControl).a(style.TextAlignment);
			((EditControlBase) editControl).a(column.GetStringFormat(style,!grid.UseCompatibleTextRendering));
			editControl.SetAutoComplete(column.AutoComplete);
			((EditControlBase) editControl).a(style.ImageHorizontalAlignment);
			((EditControlBase) editControl).a(style.ImageVerticalAlignment);
			editControl.selectedItemFormatStyle = grid.SelectedFormatStyle;
			((EditControlBase) editControl).b(column.InputMask);
			((EditControlBase) editControl).b(column.MaskPrompt);
			editControl.i(column.IncludeLiterals);
			((EditControlBase) editControl).a(image);
			((EditControlBase) editControl).a(grid.GetImageList());
            bool hasValueList = column.HasValueList;
            if (isFilterCell && (this.editType == EditType.TextBox)) hasValueList = false;
			if (hasValueList) {
				if (column.ValueList != null)
					editControl.SetValueList(column.ValueList);
				else if (column.ValueList != null)
					editControl.SetValueList(column.ValueList);
			} else
				editControl.SetValueList((GridEXValueListItemCollection) null);
			if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
                editControl.f(true);
			else
                editControl.f(false);
			if (isFilterCell)
                editControl.g(true);
			else
                editControl.g(column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText || column.ColumnType == ColumnType.Link);
            editControl.e(column.WordWrap);
			((EditControlBase) editControl).b(column.LineAlignment);
			editControl.a(column.LeftMargin, column.TopMargin, column.RightMargin, column.BottomMargin);
			editControl.BackColor = CellEditorContainer.GetBackColor(grid, style);
			editControl.ForeColor = CellEditorContainer.GetForeColor(grid, style);
			editControl.Font = CellEditorContainer.GetFont(grid, style);
			editControl.SetListFont(grid.Font);
			((EditControlBase) editControl).a(column.MaxLength);
			((EditControlBase) editControl).b((grid.ThemedAreas & ThemedArea.EditControls) != 0);
			((EditControlBase) editControl).a(column.CharacterCasing);
			((EditControlBase) editControl).a(this.Column.Type);
			editControl.SetInitialValue(value);
		}


		public override void OnDropDownButtonMouseDown() {
			((EditControlBase) this.GetComboEditor()).h();
		}

		public override Control DropControl {
			get {
				return this.GetComboEditor().GetDropControl();
			}
		}

		public override void DropList() {
			((EditControlBase) this.GetComboEditor()).c(true);
		}

		public override void InitEdit(char editChar) {
			((EditControlBase) this.GetComboEditor()).a(editChar);
		}

		protected override void OnControlStyleChanged() {
			if (this.GetComboEditor() != null)
				((EditControlBase) this.GetComboEditor()).a(this.ControlStyle);
		}

		public override void SetComboVirtualWidth(int virtualWidth) {
			this.GetComboEditor().eb = virtualWidth;
		}

		public override object Value {
			get {
				return this.GetComboEditor().i();
			}
			set {
				this.GetComboEditor().a(value);
			}
		}

		public override MaskEdit GetMaskEdit() {
			return this.GetComboEditor().H();
		}

		public override bool NotInList {
			get {
				return this.GetComboEditor().IsTextNotInList();
			}
		}

		protected override void OnUseThemesChanged() {
			((EditControlBase) this.GetComboEditor()).b(this.UseThemes);
		}

		public override TextBox EditTextBox {
			get {
				return this.GetComboEditor().ec;
			}
		}

		public override bool DroppedDown {
			get {
				return ((EditControlBase) this.GetComboEditor()).i();
			}
			set {
				((EditControlBase) this.GetComboEditor()).c(value);
			}
		}

		public override void ReevaluateValue() {
			this.GetComboEditor().UpdateValueFromText();
		}


		public override bool DoMouseWheel(int delta) {
			return ((EditControlBase) this.GetComboEditor()).b(delta);
		}

		public override void Destroy() {
			TextEditControl editControl = this.GetComboEditor();
			if (editControl != null) {
				editControl.d(new EventHandler(this.EditControl_Changed));
				editControl.f(new EventHandler(this.EditControl_DroppingList));
				((EditControlBase) editControl).b(new EditorDropDownHideEventHandler(this.EditControl_DropDownHide));
				editControl.b(new EventHandler(this.EditControl_ItemChanged));
			}
			base.Destroy();
		}

		private void EditControl_Changed(object sender, EventArgs e) {
			this.OnChange(e);
		}
		
		private void EditControl_DroppingList(object sender, EventArgs e) {
			this.OnDroppingList(e);
		}

		private void EditControl_DropDownHide(object sender, EditorDropDownHideEventArgs e) {
			this.OnDropDownHide(e);
		}
	}
}
