/*
 * Exposes one grid cell to accessibility clients, or the row header when the column is null. The
 * constructor creates the JNSFB child objects that match the cell's button style and edit type.
 * GetChildCount and GetChild list those children in a fixed order: column button, drop-down, up,
 * down, and then the grid's editor while this cell is being edited. GetEditorAccessibleObject
 * depends on the editor being the last child. Reading and writing Value, Select and
 * DoDefaultAction all work through the grid's current row and column, and Parent is looked up
 * through the grid on every call.
 */
using System;
using System.Drawing;
using Janus.Windows.GridEX;
using Janus.Data;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.Accessibility
{
	internal class CellAccessibleObject : AccessibleObject, JNSEG
	{
		/// <summary>
		/// A null column makes this object stand for the row header instead of a data cell, and
		/// most members branch on that first.
		/// </summary>
		private GridEXColumn column;

		private JanusRow row;

		private JNSFB dropDownButton;

		private JNSFB columnButton;

		private JNSFB upButton;

		private JNSFB downButton;

		internal CellAccessibleObject(JanusRow parentRow, GridEXColumn col)
		{
			this.column = col;
			this.row = parentRow;
			if (this.column != null)
			{
				GridEXCell cell = this.GetCell();
				if (cell.ButtonStyle != 0)
				{
					this.columnButton = new JNSFB(parentRow, col, LayoutItemType.CellColumnButton);
				}
				// A CheckBox cell returns here, so it gets at most the column button and never
				// drop-down or spin buttons.
				EditType editType = cell.EditType;
				if (editType == EditType.CheckBox)
				{
					return;
				}
				// Each of these six edit types gets only a drop-down button and no spin buttons.
				if (editType == EditType.CalendarCombo || editType == EditType.CalendarDropDown || editType == EditType.Combo || editType == EditType.DropDownList || editType == EditType.MultiColumnCombo || editType == EditType.MultiColumnDropDown)
				{
					this.dropDownButton = new JNSFB(parentRow, col, LayoutItemType.CellDropDownButton);
					return;
				}
				// Spin-style edit types get both a down and an up button, and GetChild lists the
				// up button before the down button.
				if (editType == EditType.IntegerUpDown || editType == EditType.IntegerUpDownCombo || editType == EditType.ValueListUpDown || editType == EditType.ValueListUpDownCombo)
				{
					this.downButton = new JNSFB(parentRow, col, LayoutItemType.CellDownButton);
					this.upButton = new JNSFB(parentRow, col, LayoutItemType.CellUpButton);
				}
			}
		}

		internal GridEXColumn Column
		{
			get
			{
				return this.column;
			}
		}

		/// <summary>
		/// Falls back from caption to key to "column" plus the index, so a column with index 3 and
		/// no caption or key gives "column3".
		/// </summary>
		public override string Description
		{
			get
			{
				if (this.column == null)
				{
					return "Row";
				}
				if (!string.IsNullOrEmpty(this.column.Caption))
				{
					return this.column.Caption;
				}
				if (!string.IsNullOrEmpty(this.column.Key))
				{
					return this.column.Key;
				}
				return string.Concat("column", this.column.Index);
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				GridEX table = ((GridEXTable)this.row.Table).GridEX;
				if (table != null)
				{
					return table.a(this.Parent as PRIREREL, this.column, false);
				}
				return base.Bounds;
			}
		}

		/// <summary>
		/// Unlike Description, the caption is skipped; with a parent named "R" and key "Price" the
		/// result is "R_Price", and with no parent there is no prefix.
		/// </summary>
		public override string Name
		{
			get
			{
				string parentName = "";
				AccessibleObject parent = this.Parent;
				if (parent != null)
				{
					parentName = string.Concat(parent.Name, "_");
				}
				if (this.column == null)
				{
					return string.Concat(parentName, "Row");
				}
				if (!string.IsNullOrEmpty(this.column.Key))
				{
					return string.Concat(parentName, this.column.Key);
				}
				return string.Concat(parentName, "column", this.column.Index);
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				if (this.column == null)
				{
					return AccessibleRole.RowHeader;
				}
				return AccessibleRole.Cell;
			}
		}

		public override void Select(AccessibleSelection flags)
		{
			// Only the TakeFocus or TakeSelection flags on a real cell move the grid; other flags,
			// the row header, or a missing grid or cell fall through to the base implementation.
			if ((flags & (AccessibleSelection.TakeFocus | AccessibleSelection.TakeSelection)) != AccessibleSelection.None && this.column != null)
			{
				GridEX g = this.column.GridEX;
				if (g != null)
				{
					GridEXCell cell = this.GetCell();
					if (cell != null)
					{
						// Moves to the row first, then sets the column, then scrolls both into
						// view.
						g.MoveTo(cell.Row);
						g.CurrentColumn = this.column;
						g.EnsureVisible(cell.Row.Position, this.column);
						return;
					}
				}
			}
			base.Select(flags);
		}

		public override string Value
		{
			get
			{
				if (this.column != null)
				{
					GridEX gX = this.column.GridEX;
					GridEXRow rowPosition = gX.g(this.row);
					// The current cell is read through the grid's GetValue, and any other cell
					// returns its displayed Text.
					if (rowPosition == gX.CurrentRow && this.column == gX.CurrentColumn)
					{
						object value = gX.GetValue(this.column);
						if ((this.column.EditType == EditType.CalendarCombo || this.column.EditType == EditType.CalendarDropDown) && value is DateTime)
						{
							return ((DateTime)value).ToString("dd/MMM/yyyy");
						}
						// string.Concat turns a null value into an empty string.
						return string.Concat(value);
					}
					return rowPosition.Cells[this.column].Text;
				}
				if (this.Role == AccessibleRole.RowHeader)
				{
					return "";
				}
				return base.Value;
			}
			set
			{
				// Writing is allowed only for the current cell; every other case, including the
				// row header, throws.
				if (this.column != null)
				{
					GridEX gX = this.column.GridEX;
					GridEXRow rowPosition = gX.g(this.row);
					if (rowPosition == gX.CurrentRow && this.column == gX.CurrentColumn)
					{
						gX.a(this.column, value);
						return;
					}
				}
				throw new InvalidOperationException("This method or value can be used only for the selected cell, check AccessibleObject.State property if it is AccessibleState.Selected");
			}
		}

		public override void DoDefaultAction()
		{
			// Total rows ignore the default action.
			if (this.row is JanusTotalRow)
			{
				return;
			}
			if (this.column != null)
			{
				GridEX grid = this.column.GridEX;
				GridEXRow gridEXRow = grid.g(this.row);
				grid.MoveTo(gridEXRow);
				grid.CurrentColumn = this.column;
				grid.Focus();
				// Edit mode is switched on only after the row, column and focus have been set.
				this.column.GridEX.EditMode = EditMode.EditOn;
				return;
			}
			// The row header moves to its row unless State is exactly Invisible.
			if (this.State != AccessibleStates.Invisible)
			{
				GridEX gX = ((GridEXTable)this.row.Table).GridEX;
				gX.MoveTo(gX.g(this.row));
			}
		}

		public override string DefaultAction
		{
			get
			{
				if (!(this.row is JanusTotalRow))
				{
					if (this.column == null)
					{
						return "";
					}
					if (this.column.Visible)
					{
						GridEX gX = this.column.Table.GridEX;
						GridEXRow gridEXRow = gX.g(this.row);
						GridEXCell item = gridEXRow.Cells[this.column.Index];
						// Returns "Edit" only for a visible column whose cell is editable and
						// whose table's k() check passes; otherwise falls back to the base action.
						if (item != null && item.EditType != EditType.NoEdit && this.column.Table.k())
						{
							return "Edit";
						}
					}
				}
				return base.DefaultAction;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				if (this.column == null)
				{
					// A row header is selectable when row headers are shown, except for a total
					// row whose parent is a group row.
					if (((GridEXTable)this.row.Table).ShouldDisplayRowHeaders)
					{
						if (!(this.row is JanusTotalRow) || !(this.row.ParentRow is JanusGroupRow))
						{
							return AccessibleStates.Selectable;
						}
						return AccessibleStates.Invisible;
					}
					return AccessibleStates.Invisible;
				}
				if (!this.column.Visible)
				{
					return AccessibleStates.Invisible;
				}
				AccessibleStates states = AccessibleStates.None;
				// Non-selectable columns and total rows are reported as read-only.
				if (!this.column.Selectable || this.row is JanusTotalRow)
				{
					return states | AccessibleStates.Selectable | AccessibleStates.ReadOnly;
				}
				if (this.IsRowHeader)
				{
					return states | AccessibleStates.Selectable | AccessibleStates.Focused | AccessibleStates.ReadOnly;
				}
				return states | AccessibleStates.Selectable | AccessibleStates.Focusable;
			}
		}

		private bool IsRowHeader
		{
			get
			{
				if (this.column != null)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Returns null when the column, grid, row or mapped GridEXRow is missing.
		/// </summary>
		private GridEXCell GetCell()
		{
			if (this.column != null)
			{
				GridEX g = this.column.GridEX;
				if (g != null && this.row != null)
				{
					GridEXRow gridEXRow = g.g(this.row);
					if (gridEXRow != null)
					{
						return gridEXRow.Cells[this.column];
					}
				}
			}
			return null;
		}

		public override AccessibleObject Parent
		{
			get
			{
				AccessibleObject parentAccessibleObject;
				try
				{
					// Any exception while resolving the parent is swallowed and gives null, and
					// Bounds and Name both accept a null parent.
					parentAccessibleObject = ((GridEXTable)this.row.Table).GridEX.o(this.row);
				}
				catch
				{
					parentAccessibleObject = null;
				}
				return parentAccessibleObject;
			}
		}

		internal JNSFB GetButton(LayoutItemType layoutType)
		{
			LayoutItemType layoutItemType = layoutType;
			// FilterClearButton resolves to the same column button object.
			if (layoutItemType == LayoutItemType.CellColumnButton || layoutItemType == LayoutItemType.FilterClearButton)
			{
				return this.columnButton;
			}
			if (layoutItemType == LayoutItemType.CellDropDownButton)
			{
				return this.dropDownButton;
			}
			if (layoutItemType == LayoutItemType.CellUpButton)
			{
				return this.upButton;
			}
			if (layoutItemType != LayoutItemType.CellDownButton)
			{
				return null;
			}
			return this.downButton;
		}

		/// <summary>
		/// Counts from 0 to 5 and must stay in the same order and conditions as GetChild.
		/// </summary>
		public override int GetChildCount()
		{
			int res = 0;
			if (this.columnButton != null)
			{
				res++;
			}
			if (this.dropDownButton != null)
			{
				res++;
			}
			if (this.upButton != null)
			{
				res++;
			}
			if (this.downButton != null)
			{
				res++;
			}
			if (this.IsEditing)
			{
				res++;
			}
			return res;
		}

		private bool IsEditing
		{
			get
			{
				if (this.column != null)
				{
					GridEX g = this.column.GridEX;
					// True only when edit mode is on, this column is current, and the current
					// row's a() matches this row.
					if (g != null && g.EditMode == EditMode.EditOn && g.CurrentColumn == this.column && g.CurrentRow != null && g.CurrentRow.a() == this.row)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Each present button uses up one index; with a column button and a drop-down present,
		/// index 1 gives the drop-down.
		/// </summary>
		public override AccessibleObject GetChild(int index)
		{
			if (this.columnButton != null)
			{
				if (index == 0)
				{
					return this.columnButton;
				}
				index--;
			}
			if (this.dropDownButton != null)
			{
				if (index == 0)
				{
					return this.dropDownButton;
				}
				index--;
			}
			if (this.upButton != null)
			{
				if (index == 0)
				{
					return this.upButton;
				}
				index--;
			}
			if (this.downButton != null)
			{
				if (index == 0)
				{
					return this.downButton;
				}
				index--;
			}
			// While editing, the grid's bV() result is returned as the last child.
			if (index == 0 && this.IsEditing)
			{
				GridEX g = this.column.GridEX;
				return g.bV();
			}
			return base.GetChild(index);
		}

		internal AccessibleObject GetEditorAccessibleObject()
		{
			if (!this.IsEditing)
			{
				return null;
			}
			// Takes the last child because GetChild always places the editor after the buttons.
			return this.GetChild(this.GetChildCount() - 1);
		}

		GridEXColumn JNSEG.Column
		{
			get
			{
				return this.column;
			}
		}
	}
}
