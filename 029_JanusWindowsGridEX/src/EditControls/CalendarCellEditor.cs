namespace Janus.Windows.GridEX.EditControls {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Janus.Windows.GridEX.EditControls.Calendar;

	internal class CalendarCellEditor : CellEditor {
		internal CalendarCellEditor(CellEditorContainer editContainer) : base(editContainer) {
		}

		CalendarCombo GetCalendarEditor() {
			return (CalendarCombo) base.EditControl;
		}
		
		protected override Control CreateEditControl() {
			CalendarCombo editControl = new CalendarCombo();
			((EditControlBase) editControl).a(this.ControlStyle);
			editControl.c(new EventHandler(this.EditControl_Changed));
			editControl.e(new EventHandler(this.EditControl_DroppingList));
			((EditControlBase) editControl).a(new EditorDropDownHideEventHandler(this.EditControl_DropDownHide));
			return editControl;
		}

		EditType editType;
		public override EditType EditType {
			get {
				return this.editType;
			}
			set {
				this.editType = value;
				switch (this.editType) {
					case EditType.CalendarCombo:
						((EditControlBase) this.GetCalendarEditor()).a(EditStyle.Combo);
						break;
					case EditType.CalendarDropDown:
						((EditControlBase) this.GetCalendarEditor()).a(EditStyle.DropDownList);
						break;
					default:
						throw new InvalidOperationException();
				}
			}
		}

		public override void StartEdit(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, Image image, bool capture, Control control, bool isFilterCell) {
			base.StartEdit(grid, column, style, value, image, capture, control, isFilterCell);
			CalendarCombo editControl = this.GetCalendarEditor();
			if (column.TextAlignment != TextAlignment.Near)
				((EditControlBase) editControl).a(column.TextAlignment);
			else
				((EditControlBase) editControl).a(style.TextAlignment);
			((EditControlBase) editControl).a(column.GetStringFormat(style,!grid.UseCompatibleTextRendering));
			((EditControlBase) editControl).a(style.ImageHorizontalAlignment);
			((EditControlBase) editControl).a(style.ImageVerticalAlignment);
			editControl.selectedItemFormatStyle = grid.SelectedFormatStyle;
			if (column.CalendarTodayButtonVisible != TriState.False)
				editControl.a(grid.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton]);
			else
				editControl.a("");
			if (column.CalendarNoneButtonVisible != TriState.False || isFilterCell)
				editControl.b(grid.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton]);
			else
				editControl.b("");
			((EditControlBase) editControl).b(column.InputMask);
			((EditControlBase) editControl).b(column.MaskPrompt);
			editControl.i(column.IncludeLiterals);
			((EditControlBase) editControl).a(image);
			((EditControlBase) editControl).a(grid.GetImageList());
			if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
				editControl.f(true);
			else
				editControl.f(false);
			editControl.c(column.FormatString);
			editControl.g(column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText || column.ColumnType == ColumnType.Link);
			((EditControlBase) editControl).a(this.ControlStyle);
			editControl.e(column.WordWrap);
			((EditControlBase) editControl).b(column.LineAlignment);
			editControl.a(column.LeftMargin, column.TopMargin - 1, column.RightMargin, column.BottomMargin - 1);
			editControl.b(value);
			editControl.BackColor = CellEditorContainer.GetBackColor(grid, style);
			editControl.ForeColor = CellEditorContainer.GetForeColor(grid, style);
			editControl.Font = CellEditorContainer.GetFont(grid, style);
			((EditControlBase) editControl).a(column.MaxLength);
			((EditControlBase) editControl).b(this.UseThemes);
			((EditControlBase) editControl).a(column.CharacterCasing);
		}

		public override void OnDropDownButtonMouseDown() {
			this.GetCalendarEditor().h();
		}

		public override Control DropControl {
			get {
				return this.GetCalendarEditor().GetDropControl();
			}
		}

		public override void DropList() {
			this.GetCalendarEditor().c(true);
		}

		public override void InitEdit(char editChar) {
			((EditControlBase) this.GetCalendarEditor()).a(editChar);
		}

		protected override void OnControlStyleChanged() {
			if (this.GetCalendarEditor() != null)
				((EditControlBase) this.GetCalendarEditor()).a(this.ControlStyle);
		}

		public override void SetComboVirtualWidth(int virtualWidth) {
			this.GetCalendarEditor().eb = virtualWidth;
		}

		public override object Value {
			get {
				return this.GetCalendarEditor().b();
			}
			set {
				this.GetCalendarEditor().a(value);
			}
		}

		public override MaskEdit GetMaskEdit() {
			return this.GetCalendarEditor().H();
		}

		protected override void OnUseThemesChanged() {
			((EditControlBase) this.GetCalendarEditor()).b(this.UseThemes);
		}
		
		public override TextBox EditTextBox {
			get {
				return this.GetCalendarEditor().ec;
			}
		}

		public override bool DroppedDown {
			get {
				return this.GetCalendarEditor().i();
			}
			set {
				this.GetCalendarEditor().c(value);
			}
		}

		public override bool DoMouseWheel(int delta) {
			return ((EditControlBase) this.GetCalendarEditor()).b(delta);
		}

		public override void Destroy() {
			CalendarCombo editControl = this.GetCalendarEditor();
			if (editControl != null) {
				editControl.d(new EventHandler(this.EditControl_Changed));
				editControl.f(new EventHandler(this.EditControl_DroppingList));
				((EditControlBase) editControl).b(new EditorDropDownHideEventHandler(this.EditControl_DropDownHide));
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
