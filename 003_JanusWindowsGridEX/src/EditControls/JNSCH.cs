using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
internal class JNSCH : JNSD
{
	private EditType editType;

	internal JNSCH(JNSDF editContainer) : base(editContainer)
	{
	}

	private JNSDA Editor()
	{
		return (JNSDA)EditControl;
	}

	public override GridEXDropDown EditDropDown
	{
		get
		{
			if (Editor() != null)
			{
				return Editor().a();
			}
			return null;
		}
		set
		{
			Editor().a(value);
		}
	}

	protected override Control CreateEditControl()
	{
		JNSDA editor = new JNSDA(null);
		((JNSAS)editor).a(base.a());
		editor.c(new EventHandler(OnEditorChange));
		editor.e(new EventHandler(OnEditorDroppingList));
		((JNSAS)editor).a(new JNSEL(OnEditorDropDownHide));
		return editor;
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
			switch (editType)
			{
			case EditType.TextBox:
				((JNSAS)Editor()).a(EditStyle.Text);
				return;
			case EditType.MultiColumnCombo:
				((JNSAS)Editor()).a(EditStyle.Combo);
				return;
			case EditType.MultiColumnDropDown:
				((JNSAS)Editor()).a(EditStyle.DropDownList);
				return;
			default:
				throw new InvalidOperationException();
			}
		}
	}

	public override void StartEdit(GridEX grid, GridEXColumn column, GridEXCell cell, GridEXFormatStyle style, object value, Image image, bool capture, Control control)
	{
		base.StartEdit(grid, column, cell, style, value, image, capture, control);
		JNSDA editor = Editor();
		editor.a(column.DropDown);
		if (column.TextAlignment != TextAlignment.Empty)
		{
			((JNSAS)editor).a(column.TextAlignment);
		}
		else
		{
			((JNSAS)editor).a(style.TextAlignment);
		}
		editor.a(column.AutoComplete);
		((JNSAS)editor).b(column.InputMask);
		((JNSAS)editor).a(base.a());
		((JNSAS)editor).b(column.MaskPrompt);
		editor.i(column.IncludeLiterals);
		((JNSAS)editor).a(image);
		((JNSAS)editor).a(grid.ao());
		((JNSAS)editor).a(column.a(style, !grid.UseCompatibleTextRendering));
		((JNSAS)editor).a(style.ImageHorizontalAlignment);
		((JNSAS)editor).a(style.ImageVerticalAlignment);
		if (cell.CellDisplayType == ColumnType.Image || cell.CellDisplayType == ColumnType.ImageAndText)
		{
			editor.f(true);
		}
		else
		{
			editor.f(false);
		}
		editor.g(cell.CellDisplayType == ColumnType.Text || cell.CellDisplayType == ColumnType.ImageAndText || cell.CellDisplayType == ColumnType.Link);
		editor.e(column.WordWrap);
		((JNSAS)editor).b(column.LineAlignment);
		editor.a(column.LeftMargin, column.TopMargin - 1, column.RightMargin, column.BottomMargin - 1);
		editor.b(value);
		editor.BackColor = JNSDF.a(grid, style);
		editor.ForeColor = JNSDF.b(grid, style);
		editor.Font = JNSDF.c(grid, style);
		((JNSAS)editor).a(column.MaxLength);
		((JNSAS)editor).b(b());
		((JNSAS)editor).a(column.CharacterCasing);
	}

	public override void OnDropDownButtonMouseDown()
	{
		Editor().h();
	}

	public override Control DropControl
	{
		get
		{
			return Editor().GetDropControl();
		}
	}

	public override void DropList()
	{
		Editor().c(true);
	}

	public override void InitEdit(char editChar)
	{
		((JNSAS)Editor()).a(editChar);
	}

	protected override void OnControlStyleChanged()
	{
		if (Editor() != null)
		{
			((JNSAS)Editor()).a(base.a());
		}
	}

	public override void SetComboVirtualWidth(int virtualWidth)
	{
		Editor().rr = virtualWidth;
	}

	public override object Value
	{
		get
		{
			return Editor().e();
		}
		set
		{
			Editor().a(value);
		}
	}

	public override void SetTextValue(string value)
	{
		Editor().a(value);
	}

	public override MaskEdit GetMaskEdit()
	{
		return Editor().H();
	}

	public override bool NotInList
	{
		get
		{
			return Editor().g();
		}
	}

	protected override void OnUseThemesChanged()
	{
		((JNSAS)Editor()).b(b());
	}

	public override TextBox EditTextBox
	{
		get
		{
			return Editor().rs;
		}
	}

	public override bool DroppedDown
	{
		get
		{
			return Editor().i();
		}
		set
		{
			Editor().c(value);
		}
	}

	public override void ReevaluateValue()
	{
		Editor().d();
	}

	public override bool HandlesMouseWheel
	{
		get
		{
			return Editor().F();
		}
	}

	public override bool DoMouseWheel(int delta)
	{
		return ((JNSAS)Editor()).b(delta);
	}

	public override void Destroy()
	{
		JNSDA editor = Editor();
		if (editor != null)
		{
			editor.d(new EventHandler(OnEditorChange));
			editor.f(new EventHandler(OnEditorDroppingList));
			((JNSAS)editor).b(new JNSEL(OnEditorDropDownHide));
		}
		base.Destroy();
	}

	private void OnEditorChange(object sender, EventArgs e)
	{
		OnChange(e);
	}

	private void OnEditorDroppingList(object sender, EventArgs e)
	{
		OnDroppingList(e);
	}

	private void OnEditorDropDownHide(object sender, JNSEK e)
	{
		OnDropDownHide(e);
	}
}
}
