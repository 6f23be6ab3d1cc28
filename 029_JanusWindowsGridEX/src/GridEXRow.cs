// A row as the grid shows it, over a Janus.Data row: its cells, state and texts.
using System.Drawing;
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXRow
	{
		private JanusRow dataRow;
		private GridEX gridEX;
		private GridEXFormatStyle rowStyle;
		private GridEXCellCollection cells;

		internal GridEXRow(JanusRow dataRow, GridEX gridEX)
		{
			this.dataRow = dataRow;
			this.gridEX = gridEX;
		}

		public GridEX GridEX
		{
			get { return this.gridEX; }
		}

		// The Janus.Data row under this row.
		internal JanusRow GetJanusRow()
		{
			return this.dataRow;
		}

		public GridEXTable Table
		{
			get { return this.dataRow == null ? null : this.dataRow.Table as GridEXTable; }
		}

		public object DataRow
		{
			get { return this.dataRow == null ? null : this.dataRow.DataRow; }
		}

		public bool Expanded
		{
			get { return this.dataRow != null && this.dataRow.Expanded; }
			set
			{
				if (this.dataRow != null)
				{
					this.dataRow.Expanded = value;
				}
			}
		}

		public int Position
		{
			get { return this.dataRow == null ? -1 : this.dataRow.RowManagerPosition; }
		}

		// The kind of row, from the kind of Janus.Data row under it.
		public RowType RowType
		{
			get
			{
				if (this.dataRow is JanusNewDataRow)
				{
					return RowType.NewRecord;
				}
				if (this.dataRow is JanusGroupRow)
				{
					return RowType.GroupHeader;
				}
				if (this.dataRow is JanusTotalRow)
				{
					return this.dataRow.ParentRow is JanusGroupRow ? RowType.GroupFooter : RowType.TotalRow;
				}
				if (this.dataRow is Janus.Windows.GridEX.Data.FilterRowDataRow)
				{
					return RowType.FilterRow;
				}
				return RowType.Record;
			}
		}

		public GridEXFormatStyle RowStyle
		{
			get { return this.rowStyle; }
			set { this.rowStyle = value; }
		}

		// The styles the table's format conditions give the row and its preview row: a later condition that allows
		// merging lays its style over the earlier ones, another replaces them.
		private GridEXFormatStyle conditionStyle;
		private GridEXFormatStyle conditionPreviewStyle;

		internal void AddConditionStyle(GridEXFormatStyle style, bool allowMerge)
		{
			this.conditionStyle = GridEXFormatStyle.Combine(this.conditionStyle, style, allowMerge);
		}

		internal void AddConditionPreviewStyle(GridEXFormatStyle previewStyle, bool allowMerge)
		{
			this.conditionPreviewStyle = GridEXFormatStyle.Combine(this.conditionPreviewStyle, previewStyle, allowMerge);
		}

		// The preview row's style from the format conditions; null when none applies.
		internal GridEXFormatStyle ApplyPreviewRowFormatStyle()
		{
			return this.conditionPreviewStyle;
		}

		// The row's style from the format conditions; null when none applies.
		internal GridEXFormatStyle ApplyRowFormatStyle()
		{
			return this.conditionStyle;
		}

		public GridEXCellCollection Cells
		{
			get
			{
				if (this.cells == null)
				{
					this.cells = new GridEXCellCollection(this);
				}
				return this.cells;
			}
		}

		// Whether the row is selected: the flag the grid keeps on its data row. Setting it selects the row through the
		// grid's selected items, or takes it out of them.
		public bool Selected
		{
			get { return this.dataRow != null && Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(this.dataRow).IsSelected(); }
			set
			{
				if (value == this.Selected || this.gridEX == null)
					return;
				if (value)
				{
					this.gridEX.SelectedItems.Add(this.Position);
					return;
				}
				foreach (GridEXSelectedItem item in this.gridEX.SelectedItems)
				{
					if (item.row == this.dataRow)
					{
						this.gridEX.UnmarkSelectedItem(item);
						this.gridEX.SelectedItems.Remove(item);
						break;
					}
				}
			}
		}

		// Whether the row's values were changed since its edit began (the grid's DataChanged while the row is current).
		// A change of a cell changes the row; a row whose changes are dropped drops its cells' changes too.
		private bool dataChanged;

		internal bool DataChanged
		{
			get { return this.dataChanged; }
			set
			{
				this.dataChanged = value;
				if (!value && this.cells != null)
				{
					foreach (GridEXCell cell in this.cells)
						cell.DataChanged = false;
				}
			}
		}

		// Appends the row's text as the clipboard holds it: the text of its visible cells in column order, separated
		// by the delimiter (the line break separates rows and stays with the caller).
		internal void AppendClipText(System.Text.StringBuilder builder, char delimiter, char linebreak)
		{
			GridEXColumn[] columns = new GridEXColumn[this.Table.Columns.Count];
			foreach (GridEXColumn column in this.Table.Columns)
				columns[column.Position] = column;
			bool first = true;
			foreach (GridEXColumn column in columns)
			{
				if (column == null || !column.Visible)
					continue;
				if (!first)
					builder.Append(delimiter);
				else
					first = false;
				builder.Append(this.Cells[column].Text);
			}
		}

		// Makes the row's changed flag say whether any of its cells holds a change.
		internal void UpdateDataChanged()
		{
			bool changed = false;
			foreach (GridEXCell cell in this.Cells)
			{
				if (cell.DataChanged)
				{
					changed = true;
					break;
				}
			}
			this.DataChanged = changed;
		}

		public GridEXGroup Group
		{
			get { return this.dataRow == null ? null : this.dataRow.Group as GridEXGroup; }
		}

		public GridEXRow Parent
		{
			get
			{
				if (this.dataRow == null || this.dataRow.ParentRow == null)
				{
					return null;
				}
				return new GridEXRow(this.dataRow.ParentRow, this.gridEX);
			}
		}

		public bool IsVisible
		{
			get { return this.dataRow != null && this.dataRow.Visible; }
		}

		public bool IsChecked
		{
			get { return this.dataRow != null && this.dataRow.IsChecked; }
			set
			{
				if (this.dataRow != null)
				{
					this.dataRow.IsChecked = value;
				}
			}
		}

		public RowCheckState CheckState
		{
			get
			{
				if (this.dataRow == null)
				{
					return RowCheckState.Unchecked;
				}
				switch (this.dataRow.CheckedState)
				{
					case CheckedState.Checked:
						return RowCheckState.Checked;
					case CheckedState.Unchecked:
						return RowCheckState.Unchecked;
					default:
						return RowCheckState.Mixed;
				}
			}
			set
			{
				if (this.dataRow != null && value != RowCheckState.Mixed)
				{
					this.dataRow.CheckedState = value == RowCheckState.Checked ? CheckedState.Checked : CheckedState.Unchecked;
				}
			}
		}

		public string GroupCaption
		{
			get
			{
				JanusGroupRow groupRow = this.dataRow as JanusGroupRow;
				return groupRow == null ? "" : groupRow.GroupText;
			}
		}

		public Image GroupImage { get; set; }
		public string GroupImageKey { get; set; } = "";
		public int GroupImageIndex { get; set; } = -1;
		public string RowHeaderText { get; set; } = "";

		// For a group header, the number of its rows that match the table's group condition.
		public int ConditionRowCount { get; set; }

		// The error the row's data row reports, which the row header shows when the grid shows errors.
		internal string ErrorText { get; set; } = "";
		public string RowHeaderImageKey { get; set; } = "";
		public int RowHeaderImageIndex { get; set; } = -1;
		public string PreviewRowText { get; set; } = "";
		// The caption of the row's card: the text set, else the grid's CardCaptionPrefix and the text of the table's
		// card caption column.
		private string cardCaptionText;

		public string CardCaptionText
		{
			get
			{
				if (this.cardCaptionText != null)
					return this.cardCaptionText;
				GridEXTable table = this.Table;
				GridEXColumn column = table == null ? null : table.Columns.CardCaptionColumn;
				if (column == null || this.gridEX == null)
					return "";
				return this.gridEX.CardCaptionPrefix + this.Cells[column.Index].Text;
			}
			set { this.cardCaptionText = value; }
		}
		public bool PreviewRowVisible { get; set; } = true;

		// Whether an edit begun on the row has not yet been ended or cancelled.
		private bool isEditing;

		public bool IsEditing
		{
			get { return this.isEditing; }
		}

		public void BeginEdit()
		{
			if (this.dataRow != null)
			{
				this.dataRow.BeginEdit();
				this.isEditing = true;
			}
		}

		public void EndEdit()
		{
			if (this.dataRow != null)
			{
				this.dataRow.EndEdit();
			}
			this.isEditing = false;
		}

		public void CancelEdit()
		{
			if (this.dataRow != null)
			{
				this.dataRow.CancelEdit();
			}
			this.isEditing = false;
		}
	

		// Drops the styles the format conditions gave the row and its cells, so that they are applied again.
		internal void ResetConditionStyles()
		{
			this.conditionStyle = null;
			this.conditionPreviewStyle = null;
			if (this.cells != null)
			{
				foreach (GridEXCell cell in this.cells)
				{
					cell.bvi = false;
				}
			}
		}

		// A group footer's or the total row's totals changed: the row is laid out and formatted again.
		internal void InvalidateTotals()
		{
			this.ResetConditionStyles();
			this.formatConditionsApplied = false;
			this.layoutDirty = true;
		}

		// Set on the visible rows a refresh affects; cleared when the row's layout row is built again.
		internal bool layoutDirty;

		// Whether the table's format conditions have been applied to the row.
		internal bool formatConditionsApplied;

		// Set while the grid's FormattingRow and LoadingRow handlers run for the row.
		internal bool isFormatting;
		internal bool isLoading;
	}
}
