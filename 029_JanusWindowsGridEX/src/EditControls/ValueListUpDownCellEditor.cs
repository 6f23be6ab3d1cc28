namespace Janus.Windows.GridEX.EditControls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Janus.Windows.GridEX;
	using Janus.Windows.GridEX.EditControls;
	using Janus.Windows.GridEX.Internal;

	internal class ValueListUpDownCellEditor : CellEditor
	{
		private EditType editType;

		internal ValueListUpDownCellEditor(CellEditorContainer editContainer) : base(editContainer)
		{
		}

		private ValueListUpDown Control
		{
			get
			{
				return (ValueListUpDown)EditControl;
			}
		}

		public override bool NotInList
		{
			get
			{
				return this.Control.NotInList;
			}
		}

		protected override Control CreateEditControl()
		{
			ValueListUpDown ctl = new ValueListUpDown();
			ctl.ValueChanged += new EventHandler(OnValueChanged);

			return ctl;
		}

		public override EditType EditType
		{
			get
			{
				return editType;
			}

			set
			{
				this.editType = value;
				switch (editType)
				{
					case EditType.ValueListUpDown:
						this.Control.UpDownStyle = UpDownStyle.UpDownList;
						break;
					case EditType.ValueListUpDownCombo:
						this.Control.UpDownStyle = UpDownStyle.UpDownCombo;
						break;
					default:
						throw new System.InvalidOperationException();
				}
			}
		}

		public override void StartEdit(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, Image image, bool capture, Control ownerControl, bool isFilterCell)
		{
			base.StartEdit(grid, column, style, value, image, capture, ownerControl, isFilterCell);

			ValueListUpDown ctl = this.Control;
			ctl.AutoSize = false;
			ctl.UseThemes = false;
			ctl.ResizeTextBox = false;
			ctl.AutoSize = false;
			ctl.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
			this.OnUseThemesChanged();

			if (column.TextAlignment != TextAlignment.Empty)
			{
				ctl.TextAlignment = column.TextAlignment;
			}
			else
			{
				ctl.TextAlignment = style.TextAlignment;
			}

			ctl.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
			ctl.ImageVerticalAlignment = style.ImageVerticalAlignment;
			ctl.Image = image;
			ctl.ImageList = grid.GetImageList();
			if (column.ValueList != null)
			{
				ctl.ValueList = column.ValueList;
			}
			else if (column.ValueList != null)
			{
				ctl.ValueList = column.ValueList;
			}

			if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
			{
				ctl.HasImage = true;
			}
			else
			{
				ctl.HasImage = false;
			}

			ctl.HasText = column.ColumnType == ColumnType.Text ||
					column.ColumnType == ColumnType.ImageAndText ||
					column.ColumnType == ColumnType.Link;
			try
			{
				ctl.Value = value;
				ctl.DownButtonPressed = false;
			}
			catch
			{
			}

			ctl.BackColor = CellEditorContainer.GetBackColor(grid, style);
			ctl.ForeColor = CellEditorContainer.GetForeColor(grid, style);
			ctl.Font = CellEditorContainer.GetFont(grid, style);
			ctl.MaxLength = column.MaxLength;
			ctl.CharacterCasing = column.CharacterCasing;
		}

		public override void InitEdit(char editChar)
		{
			this.Control.InitEdit(editChar);
		}

		public override object Value
		{
			get
			{
				return this.Control.Value;
			}
			set
			{
				this.Control.Value = value;
			}
		}

		protected override void OnUseThemesChanged()
		{
			if (UseThemes)
			{
				this.Control.ControlThemedAreas = ControlThemedAreas.All;
			}
			else
			{
				this.Control.ControlThemedAreas = ControlThemedAreas.None;
			}
		}

		public override TextBox EditTextBox
		{
			get
			{
				return this.Control.TextBox;
			}
		}

		public override void Destroy()
		{
			ValueListUpDown ctl = this.Control;
			if (ctl != null)
			{
				ctl.ValueChanged -= new EventHandler(OnValueChanged);
			}

			base.Destroy();
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			this.OnChange(e);
		}

		public override void OnUpDownButtonClick(int button)
		{
			if (button == 1)
			{
				this.Control.DoUpButtonClick();
			}
			else
			{
				this.Control.DoDownButtonClick();
			}
		}

		public override void OnButtonMouseUp()
		{
			this.Control.DoUp();
		}

		public override void ResumeUpDownRepeater()
		{
			this.Control.ResumeEventHandler();
		}

		public override void SuspendUpDownRepeater()
		{
			this.Control.PauseEventHandler();
		}

		public override MaskEdit GetMaskEdit()
		{
			if (this.Control != null && this.Control.TextBox is MaskEdit)
			{
				return (MaskEdit)this.Control.TextBox;
			}

			return null;
		}
	}
}
