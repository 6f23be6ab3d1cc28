using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;

namespace Janus.Windows.GridEX.EditControls
{
	internal class DropDownCellEditor : CellEditor
	{
		private EditType _editType;

		internal DropDownCellEditor( CellEditorContainer editContainer )
			: base( editContainer )
		{
		}

		private DropDownCombo ComboEdit
		{
			get
			{
				return (DropDownCombo)this.EditControl;
			}
		}

		public override GridEXDropDown EditDropDown
		{
			get
			{
				return ( this.ComboEdit == null ) ? null : this.ComboEdit.a();
			}
			set
			{
				this.ComboEdit.a( value );
			}
		}

		protected override Control CreateEditControl()
		{
			DropDownCombo textEdit = new DropDownCombo(null);
			((EditControlBase)textEdit).a(this.ControlStyle);
			textEdit.c( new EventHandler(this.HandleEditChanged) );
			textEdit.e( new EventHandler(this.HandleEditDroppingList) );
			((EditControlBase)textEdit).a(new EditorDropDownHideEventHandler(this.HandleEditDropDownHide));
			return textEdit;
		}

		public override EditType EditType
		{
			get
			{
				return this._editType;
			}
			set
			{
				this._editType = value;
				switch ( this._editType )
				{
					case EditType.TextBox:
					    ((EditControlBase)this.ComboEdit).a(EditStyle.Text);
						break;
					case EditType.MultiColumnCombo:
						((EditControlBase)this.ComboEdit).a(EditStyle.Combo);
						break;
					case EditType.MultiColumnDropDown:
						((EditControlBase)this.ComboEdit).a(EditStyle.DropDownList);
						break;
					default:
						throw new InvalidOperationException();
				}
			}
		}

		public override void StartEdit(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, Image image, bool capture, Control control, bool isFilterCell)
		{
			base.StartEdit (grid, column, style, value, image, capture, control, isFilterCell);

		    DropDownCombo textEdit = this.ComboEdit;
			textEdit.a( column.DropDown );

			if (column.TextAlignment != TextAlignment.Empty)
			{
			    ((EditControlBase)textEdit).a(column.TextAlignment);
			}
			else
			{
			    ((EditControlBase)textEdit).a(style.TextAlignment);
			}

			textEdit.a(column.AutoComplete);
			((EditControlBase)textEdit).b(column.InputMask);
			((EditControlBase)textEdit).a( this.ControlStyle );
			((EditControlBase)textEdit).b(column.MaskPrompt);
			textEdit.i(column.IncludeLiterals);
			((EditControlBase)textEdit).a( image );
			((EditControlBase)textEdit).a(grid.GetImageList());
			((EditControlBase)textEdit).a( column.GetStringFormat(style, !grid.UseCompatibleTextRendering));
			((EditControlBase)textEdit).a(style.ImageHorizontalAlignment);
			((EditControlBase)textEdit).a(style.ImageVerticalAlignment);
			if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
			{
				textEdit.f( true);
			}
			else
			{
				textEdit.f( false);
			}
			textEdit.g((column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText || column.ColumnType == ColumnType.Link));
			textEdit.e( column.WordWrap);
			((EditControlBase)textEdit).b(column.LineAlignment);
			textEdit.a(column.LeftMargin, column.TopMargin-1, column.RightMargin, column.BottomMargin-1);
			textEdit.b( value);
			textEdit.BackColor = CellEditorContainer.GetBackColor(grid, style);
			textEdit.ForeColor = CellEditorContainer.GetForeColor(grid, style);
			textEdit.Font = CellEditorContainer.GetFont(grid, style);
			((EditControlBase)textEdit).a(column.MaxLength);
			((EditControlBase)textEdit).b(this.UseThemes);
			((EditControlBase)textEdit).a(column.CharacterCasing);
        }

		public override void OnDropDownButtonMouseDown()
		{
			this.ComboEdit.h( );
		}

		public override Control DropControl
		{
			get
			{
				return this.ComboEdit.GetDropControl();
			}
		}

		public override void DropList()
		{
			this.ComboEdit.c(true);
		}

		public override void InitEdit(char editChar)
		{
			((EditControlBase)this.ComboEdit).a(editChar);
		}

		protected override void OnControlStyleChanged()
		{
			if ( this.ComboEdit != null )
			{
				((EditControlBase)this.ComboEdit).a(this.ControlStyle);
			}
		}

		public override void SetComboVirtualWidth(int virtualWidth)
		{
			this.ComboEdit.eb = virtualWidth;
		}

		public override object Value
		{
			get
			{
			    return this.ComboEdit.e();
			}
			set
			{
				this.ComboEdit.a(value);
			}
		}

		public override MaskEdit GetMaskEdit()
		{
			return this.ComboEdit.H();
		}

		public override bool NotInList
		{
			get
			{
				return	this.ComboEdit.g();
			}
		}

		protected override void OnUseThemesChanged()
		{
			((EditControlBase)this.ComboEdit).b(this.UseThemes);
		}

		public override TextBox EditTextBox
		{
			get
			{
				return this.ComboEdit.ec;
			}
		}

		public override bool DroppedDown
		{
			get
			{
				return this.ComboEdit.i();
			}
			set
			{
				this.ComboEdit.c(value);
			}
		}

		public override void ReevaluateValue()
		{
			this.ComboEdit.d();
		}

		public override bool HandlesMouseWheel
		{
			get
			{
			    return this.ComboEdit.F();
			}
		}

		public override bool DoMouseWheel(int delta)
		{
			return ((EditControlBase)this.ComboEdit).b(delta);
		}

		public override void Destroy()
		{
			DropDownCombo textEdit = this.ComboEdit;
			if (textEdit != null)
			{
				textEdit.d(new EventHandler(this.HandleEditChanged));
				textEdit.f(new EventHandler(this.HandleEditDroppingList));
				((EditControlBase)textEdit).b(new EditorDropDownHideEventHandler(this.HandleEditDropDownHide));
			}
			base.Destroy();
		}

		private void HandleEditChanged(object sender, EventArgs e)
		{
			this.OnChange(e);
		}

		private void HandleEditDroppingList(object sender, EventArgs e)
		{
			this.OnDroppingList(e);
		}

		private void HandleEditDropDownHide(object sender, EditorDropDownHideEventArgs e)
		{
			this.OnDropDownHide(e);
		}
	}
}
