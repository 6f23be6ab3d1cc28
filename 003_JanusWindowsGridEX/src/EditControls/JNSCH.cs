/*
 * Adapts a JNSDA editor control to the JNSD cell-editor contract for three edit types: text box,
 * multi-column combo and multi-column drop-down. CreateEditControl builds the editor and
 * subscribes three handlers that forward its change, dropping-list and drop-down-hide events to
 * the base class. Destroy later removes those same three handlers before base teardown. StartEdit
 * runs the base call first, then copies column, cell and style settings onto the editor for each
 * edit. Most other members pass straight through to Editor(), so they depend on the edit control
 * already existing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
internal class JNSCH : JNSD
{
	/// <summary>
	/// Holds the last value given to the EditType setter; the getter returns it without asking the
	/// editor.
	/// </summary>
	private EditType editType;

	internal JNSCH(JNSDF editContainer) : base(editContainer)
	{
	}

	/// <summary>
	/// Casts the base EditControl, so it yields null before the control exists; EditDropDown's
	/// getter and OnControlStyleChanged check for that.
	/// </summary>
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
		// The handlers added here are removed in Destroy with new delegates over the same methods,
		// which compare equal, so the subscriptions are really dropped.
		JNSDA editor = new JNSDA(null);
		((EditControlBase)editor).a(base.a());
		editor.c(new EventHandler(OnEditorChange));
		editor.e(new EventHandler(OnEditorDroppingList));
		((EditControlBase)editor).a(new JNSEL(OnEditorDropDownHide));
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
			// The mapping is TextBox to Text, MultiColumnCombo to Combo and MultiColumnDropDown to
			// DropDownList; any other value throws InvalidOperationException after the field is
			// already assigned.
			switch (editType)
			{
			case EditType.TextBox:
				((EditControlBase)Editor()).a(EditStyle.Text);
				return;
			case EditType.MultiColumnCombo:
				((EditControlBase)Editor()).a(EditStyle.Combo);
				return;
			case EditType.MultiColumnDropDown:
				((EditControlBase)Editor()).a(EditStyle.DropDownList);
				return;
			default:
				throw new InvalidOperationException();
			}
		}
	}

	public override void StartEdit(GridEX grid, GridEXColumn column, GridEXCell cell, GridEXFormatStyle style, object value, Image image, bool capture, Control control)
	{
		// The base call runs first; every editor setting below is reapplied on each edit from the
		// current column, cell and style.
		base.StartEdit(grid, column, cell, style, value, image, capture, control);
		JNSDA editor = Editor();
		editor.a(column.DropDown);
		// A column alignment other than Empty overrides the format style's alignment.
		if (column.TextAlignment != TextAlignment.Empty)
		{
			((EditControlBase)editor).a(column.TextAlignment);
		}
		else
		{
			((EditControlBase)editor).a(style.TextAlignment);
		}
		editor.a(column.AutoComplete);
		((EditControlBase)editor).b(column.InputMask);
		((EditControlBase)editor).a(base.a());
		((EditControlBase)editor).b(column.MaskPrompt);
		editor.i(column.IncludeLiterals);
		((EditControlBase)editor).a(image);
		((EditControlBase)editor).a(grid.ao());
		((EditControlBase)editor).a(column.GetStringFormat(style, !grid.UseCompatibleTextRendering));
		((EditControlBase)editor).a(style.ImageHorizontalAlignment);
		((EditControlBase)editor).a(style.ImageVerticalAlignment);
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
		((EditControlBase)editor).b(column.LineAlignment);
		// Top and bottom margins are passed one smaller, e.g. column margins 2,3,2,3 reach the
		// editor as 2,2,2,2.
		editor.a(column.LeftMargin, column.TopMargin - 1, column.RightMargin, column.BottomMargin - 1);
		editor.b(value);
		// Colors and font come from JNSDF static helpers computed from both the grid and the
		// style.
		editor.BackColor = JNSDF.a(grid, style);
		editor.ForeColor = JNSDF.b(grid, style);
		editor.Font = JNSDF.c(grid, style);
		((EditControlBase)editor).a(column.MaxLength);
		((EditControlBase)editor).b(b());
		((EditControlBase)editor).a(column.CharacterCasing);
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
		((EditControlBase)Editor()).a(editChar);
	}

	protected override void OnControlStyleChanged()
	{
		// A style change can arrive before CreateEditControl has run, so the missing editor is
		// skipped.
		if (Editor() != null)
		{
			((EditControlBase)Editor()).a(base.a());
		}
	}

	public override void SetComboVirtualWidth(int virtualWidth)
	{
		// Writes the width straight into the editor's rr field.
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
		((EditControlBase)Editor()).b(b());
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
		return ((EditControlBase)Editor()).b(delta);
	}

	public override void Destroy()
	{
		JNSDA editor = Editor();
		// Destroy can run when no control was ever created; handlers are detached before
		// base.Destroy.
		if (editor != null)
		{
			editor.d(new EventHandler(OnEditorChange));
			editor.f(new EventHandler(OnEditorDroppingList));
			((EditControlBase)editor).b(new JNSEL(OnEditorDropDownHide));
		}
		base.Destroy();
	}

	/// <summary>
	/// The three forwarders re-raise the editor's events through the base class's On methods.
	/// </summary>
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
