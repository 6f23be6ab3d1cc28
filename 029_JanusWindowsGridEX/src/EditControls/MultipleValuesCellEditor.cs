using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Combo edit controller.
	/// </summary>
	internal class MultipleValuesCellEditor : CellEditor
	{
		/// <summary>
		/// EditType.
		/// </summary>
		private EditType editType;

		/// <summary>
		/// Hidden constructor.
		/// </summary>
		internal MultipleValuesCellEditor(CellEditorContainer editContainer)
			: base(editContainer)
		{
		}

		/// <summary>
		/// EditControl.
		/// </summary>
		private MultipleValuesEditControl EditControl
		{
			get { return (MultipleValuesEditControl)base.EditControl; }
		}

		/// <summary>
		/// CreateEditControl.
		/// </summary>
		protected override Control CreateEditControl()
		{
			MultipleValuesEditControl _editControl = new MultipleValuesEditControl();
			_editControl.Initialize(this.GridEX);
			_editControl.Change += new System.EventHandler(this.OnEditControlChanged);
			_editControl.DroppingList += new System.EventHandler(this.OnDroppingUpList);
			_editControl.DropDownHide += new Janus.Windows.GridEX.EditControls.EditorDropDownHideEventHandler(this.OnDropDownHide);
			return (Control)_editControl;
		}

		/// <summary>
		/// EditType.
		/// </summary>
		public override EditType EditType
		{
			get { return this.editType; }
			set
			{
				this.editType = value;
				switch (this.editType)
				{
					case Janus.Windows.GridEX.EditType.Combo:
					case Janus.Windows.GridEX.EditType.MultiColumnCombo:
						this.EditControl.EditStyle = EditStyle.Combo;
						break;

					case Janus.Windows.GridEX.EditType.DropDownList:
					case Janus.Windows.GridEX.EditType.MultiColumnDropDown:
						this.EditControl.EditStyle = EditStyle.DropDownList;
						break;

					default:
						throw new System.InvalidOperationException();
				}
			}
		}

		/// <summary>
		/// StartEdit.
		/// </summary>
		public override void StartEdit(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, Image image, bool capture, Control control, bool isFilterCell)
		{
			base.StartEdit(grid, column, style, value, image, capture, control, isFilterCell);
			MultipleValuesEditControl _editControl = this.EditControl;
			// Texts.
			_editControl.SetPromptText(grid.BuiltInTexts[GridEXBuiltInText.DropDownOkButton]);
			_editControl.CancelButtonText = grid.BuiltInTexts[GridEXBuiltInText.DropDownCancelButton];
			_editControl.RightToLeft = grid.RightToLeft;
			// ValueList.
			if (column.EditType == Janus.Windows.GridEX.EditType.MultiColumnCombo || column.EditType == Janus.Windows.GridEX.EditType.MultiColumnDropDown)
			{
				_editControl.SetValueList(column.DropDown);
			}
			else
			{
				if (column.ValueList != null)
					_editControl.SetValueList(column.ValueList);
				else
					_editControl.SetValueList(column.ValueList);
			}
			// MaskedStyle.
			if (column.TextAlignment != TextAlignment.Empty)
				this.EditControl.MaskedTextAlignment = column.TextAlignment;
			else
				this.EditControl.MaskedTextAlignment = style.TextAlignment;

			this.EditControl.SetMaskedFormatStyle(this.GridEX);
			// Skin Manager
			_editControl.VisualStyle = grid.VisualStyleManager;
			_editControl.ColorScheme = grid.ColorScheme;

			this.EditControl.MaskPrompt = column.MaskPrompt;
			this.EditControl.IncludeLiteralsInOutput = column.IncludeLiterals;
			this.EditControl.Image = image;
			this.EditControl.ImageList = grid.ImageList;
			// (the editor draws the image from Image, ImageList and the alignments below; 029's column holds no
			// image cell painter to hand it)
			this.EditControl.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
			this.EditControl.ImageVerticalAlignment = style.ImageVerticalAlignment;
			if (this.EditControl.EditStyle == EditStyle.Combo)
				this.EditControl.IsEditableCombo = true;
  		else
				this.EditControl.IsEditableCombo = false;

			this.EditControl.WordWrap = column.WordWrap;
			this.EditControl.LineAlignment = column.LineAlignment;
			this.EditControl.SetMargins(column.LeftMargin, column.TopMargin - 1, column.RightMargin, column.BottomMargin - 1);
			this.EditControl.Value = value;

			this.EditControl.BackColor = CellEditorContainer.GetBackColor(grid, style);
			this.EditControl.ForeColor = CellEditorContainer.GetForeColor(grid, style);
			this.EditControl.Font = CellEditorContainer.GetFont(grid, style);
			this.EditControl.MaxLength = column.MaxLength;
			this.EditControl.InputMask = base.GetInputMask();
			this.EditControl.CharacterCasing = column.CharacterCasing;
		}

		/// <summary>
		/// OnDropDownButtonMouseDown.
		/// </summary>
		public override void OnDropDownButtonMouseDown()
		{
			this.EditControl.OnDropDownButtonMouseDown();
		}

		/// <summary>
		/// DropControl.
		/// </summary>
		public override Control DropControl
		{
			get { return this.EditControl.GetDropControl(); }
		}

		/// <summary>
		/// DropList.
		/// </summary>
		public override void DropList()
		{
			this.EditControl.DropDown(true);
		}

		/// <summary>
		/// InitEdit.
		/// </summary>
		public override void InitEdit(char editChar)
		{
			this.EditControl.SetValue(editChar);
		}

		/// <summary>
		/// OnControlStyleChanged.
		/// </summary>
		protected override void OnControlStyleChanged()
		{
			if (this.EditControl != null)
				this.EditControl.SetMaskedFormatStyle(this.GridEX);
		}

		/// <summary>
		/// SetComboVirtualWidth.
		/// </summary>
		public override void SetComboVirtualWidth(int virtualWidth)
		{
			this.EditControl.ComboVirtualWidth = virtualWidth;
		}

		/// <summary>
		/// Value.
		/// </summary>
		public override object Value
		{
			get { return this.EditControl.GetCurrentValue(); }
			set { this.EditControl.SetCurrentValue(value); }
		}

		/// <summary>
		/// MaskedEdit.
		/// </summary>
		public override MaskEdit GetMaskEdit()
		{
			return this.EditControl.MaskedEdit;
		}

		/// <summary>
		/// OnUseThemesChanged.
		/// </summary>
		protected override void OnUseThemesChanged()
		{
			this.EditControl.InputMask = base.GetInputMask();
		}

		/// <summary>
		/// EditTextBox.
		/// </summary>
		public override TextBox EditTextBox
		{
			get { return this.EditControl.TextBox; }
		}

		/// <summary>
		/// DroppedDown.
		/// </summary>
		public override bool DroppedDown
		{
			get { return this.EditControl.IsDroppedDown; }
			set { this.EditControl.DropDown(value); }
		}

		/// <summary>
		/// ReevaluateValue.
		/// </summary>
		public override void ReevaluateValue()
		{
			this.EditControl.Reevaluate();
		}

		/// <summary>
		/// DoMouseWheel.
		/// </summary>
		public override bool DoMouseWheel(int delta)
		{
			return this.EditControl.OnMouseWheel(delta);
		}

		/// <summary>
		/// Destroy.
		/// </summary>
		public override void Destroy()
		{
			MultipleValuesEditControl _editControl = this.EditControl;
			if (_editControl != null)
			{
				_editControl.Change -= new System.EventHandler(this.OnEditControlChanged);
				_editControl.DroppingList -= new System.EventHandler(this.OnDroppingUpList);
				_editControl.DropDownHide -= new Janus.Windows.GridEX.EditControls.EditorDropDownHideEventHandler(this.OnDropDownHide);
			}
			base.Destroy();
		}

		/// <summary>
		/// OnEditControlChanged.
		/// </summary>
		private void OnEditControlChanged(object sender, System.EventArgs e)
		{
			this.OnChange(e);
		}

		/// <summary>
		/// OnDroppingUpList.
		/// </summary>
		private void OnDroppingUpList(object sender, System.EventArgs e)
		{
			this.OnDroppingList(e);
		}

		/// <summary>
		/// OnDropDownHide.
		/// </summary>
		private void OnDropDownHide(object sender, Janus.Windows.GridEX.EditControls.EditorDropDownHideEventArgs e)
		{
			this.OnDropDownHide(e);
		}

		/// <summary>
		/// NotInList.
		/// </summary>
		public override bool NotInList
		{
			get
			{
				return this.EditControl.IsNotInList;
			}
		}
	}
}
