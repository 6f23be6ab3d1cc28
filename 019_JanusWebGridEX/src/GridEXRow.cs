/*
 * Wraps one logical row as a grid row that the control renders and exposes. The constructor looks
 * at the logical row's runtime kind: group rows get their caption with header totals and an
 * optional image, total rows get their aggregates, and cell templates are instantiated. Most
 * properties forward to the logical row (keys, check state, expansion, visibility, children),
 * while display settings such as selection, caption and image overrides, preview text and header
 * text live in a lazily created StateBag. Navigation helpers walk the logical tree, skip virtual
 * rows and map logical rows back to grid rows through the grid. Styling runs through the explicit
 * IStyleClassOwner members: SetStyleClass picks or registers a normal and a selected style class,
 * ApplyFormatConditions brackets condition merging between BeginFormatCondition and
 * EndFormatCondition, and the two Register methods append CSS text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Internal;
using Janus.Web.GridEX.Data;
using Janus.Data;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Represents a row in a GridEX control.
	/// </summary>
	public partial class GridEXRow : IStyleClassOwner
	{
		/// <summary>
		/// Set by the owner for alternating records. SetStyleClass reads it to choose the alternate
		/// default style or shared class instead of the normal one, and ApplyFormatConditions puts
		/// a fixed prefix on the condition key of alternate rows, so alternate and normal rows that
		/// match the same conditions still get different condition class names.
		/// </summary>
		private bool isAlternate;

		private bool isVisited;

		private bool isRendered;

		private bool isMarked;

		/// <summary>
		/// Only ever true for a record row of a table whose PreviewRow is on; the PreviewExpanded
		/// setter forces false for every other row.
		/// </summary>
		private bool previewExpanded;

		/// <summary>
		/// Created on first read of RowStyle and then starts tracking view state if the row already
		/// tracks it. ReleaseResources disposes it and sets it back to null, so a later read builds
		/// a fresh, empty style.
		/// </summary>
		private GridEXFormatStyle rowStyle;

		/// <summary>
		/// Class the row renders with. SetStyleClass chooses it, EndFormatCondition may replace it
		/// with a condition class, and ResetStyle clears it so the next SetStyleClass chooses
		/// again. ApplyFormatCondition copies its style as the base of a condition pass, so it has
		/// to be set before that pass.
		/// </summary>
		private InternalStyleBase styleClass;

		/// <summary>
		/// Class used while the row is selected. It is either a shared class from the style manager
		/// or the normal style merged with the grid's selected style, and it is rebuilt whenever
		/// styleClass is replaced by a condition class.
		/// </summary>
		private InternalStyleBase selectedStyleClass;

		/// <summary>
		/// Built on first read of Cells. Members that must not create cells (CommitCellValues,
		/// SaveCellsState, DataBindTemplates) test this field and not the property.
		/// </summary>
		private GridEXCellCollection cells;

		private GridEXTable table;

		/// <summary>
		/// Filled once by CreatePreviewTemplate or by SetPreviewRowTemplate. The null test in
		/// CreatePreviewTemplate depends on this field, so a template that already exists is not
		/// instantiated again.
		/// </summary>
		internal GridEXPreviewRowTemplate previewRowTemplate;

		/// <summary>
		/// Container created on demand by RowControl. Template cell containers and the preview
		/// template container are added to its Controls collection.
		/// </summary>
		private GridEXRowControl rowControl;

		/// <summary>
		/// Per-row display state kept under fixed string keys: selection, group caption and group
		/// image overrides, preview text and preview visibility, and row header text. It is created
		/// lazily by the ViewState property and set to null by ReleaseResources, which discards all
		/// of these values.
		/// </summary>
		private StateBag viewState;

		/// <summary>
		/// Checked when ViewState and RowStyle are first created, so objects made after tracking
		/// started begin tracking too.
		/// </summary>
		private bool isTrackingViewState;

		/// <summary>
		/// Cache for ClientObjectName. An empty string means it has not been computed yet.
		/// </summary>
		private string clientObjectName = string.Empty;

		internal bool flagged;

		internal bool skipped;

		internal bool renderable = true;

		/// <summary>
		/// Caption computed in the constructor for group rows: the group text, or the column's
		/// empty-group string, followed by the header totals. A caption stored through the
		/// GroupCaption setter takes precedence over it.
		/// </summary>
		private string groupCaption = string.Empty;

		private bool enabled = true;

		/// <summary>
		/// The row this object wraps. Almost every member forwards to it, and its runtime type
		/// decides which branch runs: data row, group row, total row, new-record row, holder row or
		/// virtual row.
		/// </summary>
		internal JanusRow logicalRow;

		/// <summary>
		/// Owning grid. It also maps logical rows back to grid rows through GridEX.GetGridRow, which is how
		/// all navigation results become GridEXRow objects.
		/// </summary>
		internal GridEX gridEX;

		/// <summary>
		/// Edit flag reported by IsDirty. EndEdit clears it before committing and restores its
		/// earlier value when committing throws.
		/// </summary>
		private bool isDirty;

		private EditStatus editStatus = EditStatus.Ready;

		/// <summary>
		/// Boxed bool cached by HasTemplates. Null means it has not been computed yet, so the table
		/// checks run only once per row.
		/// </summary>
		private object hasTemplates;

		/// <summary>
		/// Boxed bool cached by IsSelectionBar. Null means it has not been computed yet.
		/// </summary>
		private object isSelectionBar;

		private DataRow dataRow;

		private PropertyDescriptorCollection properties;

		/// <summary>
		/// Set by BeginEdit and cleared only after EndEdit commits without throwing. Repeated
		/// BeginEdit calls while it is true, and EndEdit calls while it is false, return without
		/// doing anything.
		/// </summary>
		internal bool isEditing;

		/// <summary>
		/// Cache for GetLastGroupRow. It is written only in that method and never reset in this
		/// class, so the first answer stays for the life of the row.
		/// </summary>
		private JanusRow lastGroupRow;

		/// <summary>
		/// Tables recorded by AddTotalTable. The list is created on the first add and is searched
		/// linearly by HasTotalTable.
		/// </summary>
		private ArrayList totalTables;

		// Indicates this row must be refreshed even if was edited
		internal bool forceRefresh;

		/// <summary>
		/// True from BeginFormatCondition until EndFormatCondition. ApplyFormatConditions reads it
		/// so that a row-level pass is opened only once even when several conditions match.
		/// </summary>
		private bool conditionalFormatting;

		/// <summary>
		/// Set when RegisterStyleSheetDefinition has run, including the case where nothing was
		/// written. ResetStyle clears it.
		/// </summary>
		private bool isRegistered;

		/// <summary>
		/// Collects merged condition styles during a pass. ApplyFormatCondition seeds it from the
		/// current class style, and EndFormatCondition discards it at the end, so it never outlives
		/// one pass.
		/// </summary>
		private GridEXFormatStyle conditionStyle;

		// Stores the style class key assigned from condition formatting
		private string conditionKey = string.Empty;

		/// <summary>
		/// Cache for LastGroupHeader. When the page has no child group header it stays null, and
		/// the lookup runs again on every read.
		/// </summary>
		internal GridEXRow lastGroupHeader;

		/// <summary>
		/// Per-table map for GetLastChildRow, built once on the first call. Later calls only read
		/// it, so a table that was not added then returns null.
		/// </summary>
		private System.Collections.Hashtable lastChildRows;

		// Contains the cells that used conditional styling
		private ArrayList conditionCells;

		// Contains the columns that used conditional styling
		internal Hashtable conditionColumnKeys;

		/// <summary>
		/// Reset to 0 by ResetStyle together with the style classes.
		/// </summary>
		internal int styleIndex;

		// Determines if the child rows need to be created in this row (performance related)
		internal bool createChildRows = true;

		internal bool isBound;

		internal GridEXRow(JanusRow logicalRow, GridEX gridex)
		{
			// Both fields are assigned before any check, because RowType, Table and the caption
			// code below all depend on them.
			this.logicalRow = logicalRow;
			this.gridEX = gridex;

			// The only virtual rows that can be wrapped are VirtualRow instances. Any other virtual row
			// throws InvalidOperationException, so callers must resolve virtual rows to their real
			// children first.
			if (logicalRow.IsVirtualRow() && !(this.logicalRow is VirtualRow))
			{
				throw new InvalidOperationException();
			}

			if (logicalRow is JanusGroupRow)
			{
				object val = (this.logicalRow as JanusGroupRow).GroupValue;
				// A custom group value carries its own image. It is stored under the same
				// view-state key that GroupImage reads, and the image-column branch below can
				// still overwrite it.
				if (val is GridEXCustomGroupRow)
				{
					GridEXCustomGroupRow grc = val as GridEXCustomGroupRow;
					this.ViewState[global::a.asl("ᒰᓛᓘᓞᓙᒲᓖᓊᓐᓎ")] = grc.GroupImage;
				}

				GridEXGroup group = BoundRowHelper.GetGroup(this.logicalRow);
				GridEXColumn column = group.Column;
				this.groupCaption = (this.logicalRow as JanusGroupRow).GroupText;

				// An empty group text falls back to the column's GroupEmptyString. A group without
				// a column keeps the empty text, and the header totals are still appended to it.
				if (this.groupCaption.Length == 0 && group.Column != null)
				{
					this.groupCaption = group.Column.GroupEmptyString;
				}

				// Appends the group header totals to the group caption
				this.groupCaption = this.groupCaption + this.GetGroupHeaderTotals();

				// Only Image and ImageAndText columns produce a group image. For custom groups,
				// val is the GridEXCustomGroupRow itself, and it is passed to the column together
				// with this row.
				if (column != null)
				{
					if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
					{
						this.GroupImage = column.GetImageUri(val, this);
					}
				}
			}

			// Totals are filled during construction so that the cells already hold aggregate
			// values before templates are created or styles are chosen.
			if (logicalRow is JanusTotalRow)
			{
				this.CalculateTotals();
			}

			// Templates are created after the totals when the row has a grid; DataBindTemplates
			// binds them later.
			if (gridex != null)
			{
				this.CreateTemplates();
			}
		}


		internal bool IsAlternate
		{
			get
			{
				return this.isAlternate;
			}
			set
			{
				this.isAlternate = value;
			}
		}

		/// <summary>
		/// Gets a collection of GridEXCell objects in the row.
		/// </summary>
		public GridEXCellCollection Cells
		{
			get
			{
				// Created on first use. Because ReleaseResources sets the field back to null,
				// reading Cells afterwards builds a new collection with no per-cell state.
				if (this.cells == null)
				{
					this.cells = new GridEXCellCollection(this);
				}

				return this.cells;
			}
		}

		/// <summary>
		/// Returns the key array only for data rows, new-record rows and, in a hierarchical grid,
		/// holder rows. A null logical row or any other row kind gives null.
		/// </summary>
		public object[] CompositeDataKeyValues
		{
			get
			{
				if (this.logicalRow == null)
				{
					return null;
				}

				object[] dataKeys = null;

				if (this.logicalRow is JanusDataRow ||
					(this.logicalRow is DataHolderRow && this.GridEX.Hierarchical) ||
					this.logicalRow is JanusNewDataRow)
				{
					if (this.logicalRow is JanusDataRow)
					{
						dataKeys = (this.logicalRow as JanusDataRow).DataRowKeys;
					}
					else if (this.logicalRow is JanusNewDataRow)
					{
						dataKeys = (this.logicalRow as JanusNewDataRow).DataRowKeys;
					}
					else
					{
						dataKeys = (this.logicalRow as DataHolderRow).DataRowKeys;
					}
				}

				return dataKeys;
			}
			set
			{
				// The setter writes keys to data, holder and new-record rows whether or not the
				// grid is hierarchical. Any other row kind ignores the value.
				if (this.logicalRow == null)
				{
					return;
				}

				if (this.logicalRow is JanusDataRow)
				{
					(this.logicalRow as JanusDataRow).DataRowKeys = value;
				}
				else if (this.logicalRow is DataHolderRow)
				{
					(this.logicalRow as DataHolderRow).DataRowKeys = value;
				}
				else if (this.logicalRow is JanusNewDataRow)
				{
					(this.logicalRow as JanusNewDataRow).DataRowKeys = value;
				}
			}
		}

		public object DataKeyValue
		{
			get
			{
				if (this.logicalRow == null)
				{
					return null;
				}

				object dataKeyValue = null;

				// Returns a single key: keys[0], and only when the row holds exactly one key, so a
				// composite key or a missing key gives null. Example: keys {42} give 42, while
				// keys {1, 2} give null.
				if (this.logicalRow is JanusDataRow ||
					this.logicalRow is DataHolderRow ||
					this.logicalRow is JanusNewDataRow)
				{
					object[] keys = null;
					if (this.logicalRow is JanusDataRow)
					{
						keys = (this.logicalRow as JanusDataRow).DataRowKeys;
					}
					else if (this.logicalRow is DataHolderRow)
					{
						keys = (this.logicalRow as DataHolderRow).DataRowKeys;

						// A holder row without stored keys falls back to its inner row. When that
						// row is a GridEXDataItem, the value at the DataKeyMember column's collection index
						// in its FieldValues array is used; keys stays null, so this value is
						// returned as is.
						if (keys == null)
						{
							object innerRow = (this.logicalRow as DataHolderRow).DataRow;
							if (innerRow != null && innerRow is Data.GridEXDataItem)
							{
								Data.GridEXDataItem innerDataRow = (Data.GridEXDataItem)innerRow;
								GridEXTable table = (GridEXTable)this.logicalRow.Table;
								if (table.Columns.Contains(table.DataKeyMember))
								{
									GridEXColumn key = table.Columns[table.DataKeyMember];
									dataKeyValue = ((object[])innerDataRow.FieldValues)[((JanusCollectionElement)key).Index];
								}
							}
						}
					}
					else if (this.logicalRow is JanusNewDataRow)
					{
						keys = (this.logicalRow as JanusNewDataRow).DataRowKeys;
					}

					if (keys != null && keys.Length == 1)
					{
						dataKeyValue = keys[0];
					}
				}

				return dataKeyValue;
			}
			set
			{
				if (this.logicalRow == null)
				{
					return;
				}

				// The setter stores the value as a one-element key array, which replaces any
				// composite keys the row held.
				if (this.logicalRow is JanusDataRow)
				{
					(this.logicalRow as JanusDataRow).DataRowKeys = new object[]{value};
				}
				else if (this.logicalRow is DataHolderRow)
				{
					(this.logicalRow as DataHolderRow).DataRowKeys = new object[] { value };
				}
				else if (this.logicalRow is JanusNewDataRow)
				{
					(this.logicalRow as JanusNewDataRow).DataRowKeys = new object[] { value };
				}
			}
		}

		internal JanusRow LogicalRow
		{
			get
			{
				return this.logicalRow;
			}
		}

		/// <summary>
		/// Gets the parent GridEXRow of this GridEXRow.
		/// </summary>
		public GridEXRow ParentRow
		{
			get
			{
				if (this.logicalRow != null)
				{
					// Climbs past virtual rows to the first real ancestor and maps it to a grid
					// row through the grid. A row whose immediate parent is missing or is the root
					// returns null, and so does a chain that runs out before a real row is found.
					JanusRow r = this.logicalRow.ParentRow;

					if (r == null || r is JanusRootRow)
					{
						return null;
					}
					// Skip the virtual rows
					while (r != null && r.IsVirtualRow())
					{
						r = r.ParentRow;
					}
					if (r == null)
						return null;
					return this.GridEX.GetGridRow(r);
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the zero-based position of the row in the GridEX.Rows collection.
		/// </summary>
		public int Position
		{
			get
			{
				return RowPositionTag.GetRowPosition(this.logicalRow);
			}
		}

		internal int PositionInParent
		{
			get
			{
				// Asks the logical parent for this row's position among its children. A row that
				// is not in a collection gives -1.
				if (this.logicalRow != null && this.logicalRow.ParentCollection != null)
				{
					return this.logicalRow.ParentRow.PositionOfChild(this.logicalRow);
				}
				return -1;
			}
		}

		/// <summary>
		/// Gets the GridEX control that contains this GridEXRow.
		/// </summary>
		public GridEX GridEX
		{
			get
			{
				return this.gridEX;
			}
		}

		internal InternalRowType InternalType
		{
			get
			{
				// Maps the public RowType to the internal enum. Record rows, and any type not
				// listed, map to Row.
				switch (this.RowType)
				{
					case RowType.FilterRow:
						return InternalRowType.FilterRow;
					case RowType.GroupFooter:
						return InternalRowType.RowGroupFooter;
					case RowType.GroupHeader:
						return InternalRowType.RowGroupHeader;
					case RowType.NewRecord:
						return InternalRowType.NewRecord;
					case RowType.TotalRow:
						return InternalRowType.TotalRow;
					default:
						return InternalRowType.Row;
				}
			}
		}

		/// <summary>
		/// Gets the type of the row.
		/// </summary>
		public RowType RowType
		{
			get
			{
				return BoundRowHelper.GetRowType(this.logicalRow);
			}
		}

		/// <summary>
		/// Gets the GridEXGroup object, if the row is a group header or a group footer.
		/// </summary>
		public GridEXGroup Group
		{
			get
			{
				if (this.logicalRow != null)
				{
					return (GridEXGroup)this.logicalRow.Group;
				}

				return null;
			}
		}

		public string GroupCaption
		{
			get
			{
				// A caption stored through the setter always takes precedence over the computed
				// caption, header totals included. Setting null makes the indexer return null, so
				// the computed caption is used again.
				if (this.ViewState[global::a.asl("ᒰᒬ")] != null)
				{
					return (string)this.ViewState[global::a.asl("ᒰᒬ")];
				}

				return this.groupCaption;
			}

			set
			{
				this.ViewState[global::a.asl("ᒰᒬ")] = value;
			}
		}

		public int GroupConditionCount
		{
			get
			{
				// Counts the data rows of this row's table under the logical row that satisfy the
				// table's GroupCondition. It does the same work as GetDataRows on every read;
				// nothing is cached.
				JanusRow[] rows = this.logicalRow.GetDataRows(this.Table, this.Table.GroupCondition);
				return rows.Length;
			}
		}

		/// <summary>
		/// Gets or sets the image shown in group header rows
		/// </summary>
		public string GroupImage
		{
			get
			{
				// Reads the view-state entry and turns a missing or empty value into an empty
				// string, never null. The setter stores null for an empty path, so an empty image
				// adds nothing to view state.
				string imagepath = (string)this.ViewState[global::a.asl("ᒰᓛᓘᓞᓙᒲᓖᓊᓐᓎ")];
				if (!string.IsNullOrEmpty(imagepath))
				{
					return imagepath;
				}

				return string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					this.ViewState[global::a.asl("ᒰᓛᓘᓞᓙᒲᓖᓊᓐᓎ")] = null;
				}
				else
				{
					this.ViewState[global::a.asl("ᒰᓛᓘᓞᓙᒲᓖᓊᓐᓎ")] = value;
				}
			}
		}

		internal string ResolvedGroupImage
		{
			get
			{
				string img = this.GroupImage;

				// The path is resolved against the grid as a client URL. Any exception from
				// resolving is swallowed, and the unresolved path is returned.
				try
				{
					img = this.GridEX.ResolveClientUrl(img);
				}
				catch {}

				return img;
			}
		}

		/// <summary>
		/// Gets a value indicating the value of the group if the GridEXRow is a group header row.
		/// </summary>
		public object GroupValue
		{
			get
			{
				// Only group headers have a group value; every other row type gives null.
				if (this.RowType == RowType.GroupHeader && this.logicalRow != null)
				{
					return (this.logicalRow as JanusGroupRow).GroupValue;
				}

				return null;
			}
		}

		/// <summary>
		/// The rows under a row that a page range spans (GetChildCount) and that count into the total (GetDirectChildCount).
		/// </summary>
		internal static int d(JanusRow r)
		{
			return GetChildCount(r);
		}

		internal static int bgq(JanusRow r)
		{
			return GetDirectChildCount(r);
		}

		/// <summary>
		/// The grid has raised FormattingRow for the row.
		/// </summary>
		internal bool formattingRowRaised;

		/// <summary>
		/// Gets the number of non-table based child rows
		/// </summary>
		internal static int GetChildCount(JanusRow r)
		{
			if (r == null || r.Rows == null)
			{
				return 0;
			}

			// Add the count of rows in Virtual Groups (mainly due to child collections)
			int childRows = 0;
			// Counts children, flattening one level of virtual rows whose children are loaded.
			// Example: a data row with two loaded virtual rows holding 3 and 5 rows counts 8,
			// while an unloaded virtual row counts as 1.
			foreach (JanusRow row in r.GetChildRows())
			{
				if (row.IsVirtualRow() && row.ChildrenLoaded)
				{
					childRows += row.GetChildRows().Length;
				}
				else
				{
					childRows++;
				}
			}

			return childRows;
		}

		/// <summary>
		/// Gets the number of child rows of this instance.
		/// </summary>
		internal static int GetDirectChildCount(JanusRow r)
		{
			if (r == null || r.Rows == null)
			{
				return 0;
			}

			int childRows = 0;
			// Unlike GetChildCount, every virtual row counts as one child, without looking inside
			// it.
			childRows = r.GetChildRows().Length;
			return childRows;
		}

		/// <summary>
		/// Gets or sets the checked state of the row.
		/// </summary>
		public RowCheckState CheckState
		{
			get
			{
				// Converts between the logical row's check state and RowCheckState with DataEnumConverter.a. A
				// row without a logical row reads as Unchecked, but setting the state on it throws
				// InvalidOperationException.
				if (this.logicalRow != null)
				{
					return DataEnumConverter.ConvertOut(this.logicalRow.CheckedState);
				}

				return RowCheckState.Unchecked;
			}
			set
			{
				if (this.logicalRow != null)
				{
					this.logicalRow.CheckedState = DataEnumConverter.ConvertIn(value);
				}
				else
				{
					throw new InvalidOperationException();
				}
			}
		}

		/// <summary>
		/// Gets the number of child rows of this instance.
		/// </summary>
		public int Children
		{
			get
			{
				return GridEXRow.GetChildCount(this.logicalRow);
			}
		}


		/// <summary>
		/// Gets or sets a value indicating if the row was updated.
		/// </summary>
		internal bool IsDirty
		{
			get
			{
				// Group headers, group footers and total rows always report clean, whatever the
				// stored flag holds.
				if (this.RowType == RowType.GroupFooter ||
					this.RowType == RowType.GroupHeader ||
					this.RowType == RowType.TotalRow)
				{
					return false;
				}

				return this.isDirty;
			}
			set
			{
				if (value != this.isDirty)
				{
					this.isDirty = value;

					// Setting the flag to false also clears DataChanged on every cell. Because
					// this goes through Cells, it creates the cell collection when it did not
					// exist yet.
					if (!this.isDirty)
					{
						foreach (GridEXCell cell in this.Cells)
						{
							cell.DataChanged = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the data item associated to the object.
		/// </summary>
		internal object DataItem
		{
			get
			{
				// Only record and new-record rows expose their bound object. Other row types give
				// null even when the logical row carries data.
				if (this.RowType == RowType.Record ||
					this.RowType == RowType.NewRecord)
				{
					return this.logicalRow.DataRow;
				}

				return null;
			}
		}

		internal EditStatus EditState
		{
			get
			{
				return this.editStatus;
			}
			set
			{
				this.editStatus = value;
			}
		}

		/// <summary>
		/// Gets the client object name of the GridEXRow object.
		/// </summary>
		internal string ClientObjectName
		{
			get
			{
				// Built once from the grid's ClientID and ManagerPosition, then cached. Later
				// changes to ManagerPosition do not change the cached name, and style class names
				// built from it keep the first value.
				if (this.clientObjectName == string.Empty)
				{
					this.clientObjectName = string.Format(global::a.asl("ᓤᒙᓦᒣᓤᒚᓦ"), this.GridEX.ClientID, this.ManagerPosition);
				}
				return this.clientObjectName;
			}
		}

		internal bool IsRendered
		{
			get
			{
				return this.isRendered;
			}
			set
			{
				this.isRendered = true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether child rows are loaded.
		/// </summary>
		public bool ChildrenLoaded
		{
			get
			{
				return this.logicalRow.ChildrenLoaded;
			}
		}

		/// <summary>
		/// Gets a value indicating the expanded state of the GridEXRow.
		/// </summary>
		public bool Expanded
		{
			get
			{
				return this.logicalRow.Expanded;
			}
			set
			{
				// The setter goes through the grid's SetExpanded instead of writing the logical row directly.
				this.GridEX.SetExpanded(this.logicalRow, value);
			}
		}

		/// <summary>
		/// Gets a value indicating if the row is checked
		/// </summary>
		public bool IsChecked
		{
			get
			{
				return this.logicalRow != null && this.logicalRow.IsChecked;
			}
			set
			{
				// Only record, new-record and group-header rows can be checked. Other rows, and a
				// row without a logical row, throw InvalidOperationException. After a successful
				// change the grid is notified with this row through GridEX.RaiseRowCheckedChanged.
				if (this.logicalRow != null &&
					(this.RowType == RowType.Record ||
					this.RowType == RowType.NewRecord ||
					this.RowType == RowType.GroupHeader))
				{
					this.logicalRow.IsChecked = value;

					if (this.GridEX != null)
					{
						this.GridEX.RaiseRowCheckedChanged(this);
					}
				}
				else
				{
					throw new InvalidOperationException();
				}
			}
		}

		internal bool HasMoreChildRecords
		{
			get
			{
				// Only evaluated when GridEX.IsPagingAllowed() is true and the row is expanded. It compares all
				// child records of this row's table with the records reachable from this row among
				// the current page rows. Example: 10 child records with 4 on the page gives true.
				if (!this.GridEX.IsPagingAllowed())
				{
					return false;
				}

				if (!this.Expanded)
				{
					return false;
				}

				GridEXRow[] childRows = this.GetChildRecords(this.Table);
				GridEXRow[] rows = this.GetRecordsInRows(this.GridEX.GetRowsInPage());
				if (childRows.Length != rows.Length)
				{
					return true;
				}

				return false;
			}
		}

		internal bool AllChildRecordsInPage
		{
			get
			{
				// For expanded rows under GridEX.IsPagingAllowed() this is the complement of
				// HasMoreChildRecords. In the two early-exit cases it answers true where that
				// property answers false.
				if (!this.GridEX.IsPagingAllowed())
				{
					return true;
				}

				if (!this.Expanded)
				{
					return true;
				}

				GridEXRow[] childRows = this.GetChildRecords(this.Table);
				GridEXRow[] rows = this.GetRecordsInRows(this.GridEX.GetRowsInPage());
				if (childRows.Length == rows.Length)
				{
					return true;
				}
				return false;
			}
		}

		internal bool IsVisited
		{
			get
			{
				return this.isVisited;
			}
			set
			{
				this.isVisited = value;
			}
		}

		/// <summary>
		/// Gets a value indicating if the row is visible to the user.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				if (this.logicalRow == null)
				{
					return false;
				}

				return this.logicalRow.IsRowVisible();
			}
		}

		public GridEXTable Table
		{
			get
			{
				// Filter rows always belong to the root table, whatever their logical row says.
				// Other rows use their logical row's table, or null without a logical row.
				if (this.RowType == RowType.FilterRow)
				{
					return this.GridEX.RootTable;
				}

				if (this.logicalRow != null)
				{
					return (GridEXTable)this.logicalRow.Table;
				}

				return null;
			}
		}

		internal bool HasTemplates
		{
			get
			{
				// Computed once and cached. Only record rows whose table has template columns or a
				// preview row template count as having templates; every other row caches false.
				if (this.hasTemplates == null)
				{
					if (this.RowType == RowType.Record)
					{
						if (this.Table.HasTemplateColumns())
						{
							this.hasTemplates = true;
							return true;
						}
						else
							if (this.Table.HasPreviewRowTemplate())
						{
							this.hasTemplates = true;
							return true;
						}
					}

					this.hasTemplates = false;
				}

				return (bool)this.hasTemplates;
			}
		}

		internal GridEXTableControl StyleManager
		{
			get
			{
				return this.Table.GetTableControl();
			}
		}

		private StateBag ViewState
		{
			get
			{
				if (this.viewState == null)
				{
					// Created with ignoreCase false, so the fixed keys are matched
					// case-sensitively. When the row already tracks view state, the new bag starts
					// tracking immediately, so values set afterwards are marked dirty and saved.
					this.viewState = new StateBag(false);

					if (this.isTrackingViewState)
					{
						((IStateManager)this.viewState).TrackViewState();
					}
				}

				return this.viewState;
			}
		}

		public bool Selected
		{
			get
			{
				// Reads the flag written by SetSelected. A missing entry means not selected,
				// because SetSelected(false) stores null.
				object obj = this.ViewState[global::a.asl("ᒼᓎᓕᓎᓌᓝᓎᓍ")];
				return obj != null && (bool)obj;
			}
		}

		public GridEXFormatStyle RowStyle
		{
			get
			{
				if (this.rowStyle == null)
				{
					this.rowStyle = new GridEXFormatStyle(this.GridEX);

					if (this.isTrackingViewState)
					{
						((IStateManager)this.rowStyle).TrackViewState();
					}
				}

				return this.rowStyle;
			}
			set
			{
				// Assigning a different style starts tracking on it when the row tracks view state
				// and the new style does not track yet. Assigning the same instance does nothing.
				if (this.rowStyle != value)
				{
					this.rowStyle = value;
					if (this.isTrackingViewState && !((IStateManager)this.rowStyle).IsTrackingViewState)
					{
						((IStateManager)this.rowStyle).TrackViewState();
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether preview row is visibile.
		/// </summary>
		public bool PreviewRowVisible
		{
			get
			{
				// Visible by default: only an explicit false is stored, and setting true removes
				// the entry again. Rows other than records of a table with PreviewRow on always
				// read false and ignore writes.
				if (this.RowType != RowType.Record ||
					(this.RowType == RowType.Record && !this.Table.PreviewRow))
				{
					return false;
				}

				object val = this.ViewState[global::a.asl("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒿᓒᓜᓒᓋᓕᓎ")];
				return val == null || (bool)val;
			}
			set
			{
				if (this.RowType == RowType.Record &&
					this.Table.PreviewRow)
				{
					if (value)
					{
						this.ViewState[global::a.asl("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒿᓒᓜᓒᓋᓕᓎ")] = null;
					}
					else
					{
						this.ViewState[global::a.asl("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒿᓒᓜᓒᓋᓕᓎ")] = value;
					}
				}
			}
		}

		internal bool HasPreviewRow
		{
			get
			{
				// Needs preview text or a preview template. The template is read only when the
				// text is empty, and reading it may run CreateTemplates as a side effect.
				return this.Table.PreviewRow && (this.PreviewRowText.Length > 0 || this.PreviewRowTemplate != null);
			}
		}

		/// <summary>
		/// Gets the template to use for a preview row.
		/// </summary>
		public GridEXPreviewRowTemplate PreviewRowTemplate
		{
			get
			{
				// When no preview template exists yet, this runs the whole CreateTemplates, which
				// also instantiates cell templates and adds them to RowControl, and not only the
				// preview part.
				if (this.previewRowTemplate == null)
				{
					this.CreateTemplates();
				}

				return this.previewRowTemplate;
			}
		}

		/// <summary>
		/// Gets or sets the text of the preview row for this row.
		/// </summary>
		public string PreviewRowText
		{
			get
			{
				// The text is resolved in this order: explicit text from view state, then the
				// logical row's value for PreviewRowMember, then the value of the cell that
				// PreviewRowMember names. Values for which JNSBQ.a is true are skipped, other
				// values are turned into text with JNSBQ.azh, and the result is never null.
				if (this.RowType != RowType.Record)
				{
					return string.Empty;
				}

				object val = this.ViewState[global::a.asl("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒽᓎᓡᓝ")];
				string result = (string)val;

				if (String.IsNullOrEmpty(result) && this.logicalRow != null)
				{
					object member = this.logicalRow.GetValue(Table.PreviewRowMember);
					if (!JNSBQ.a(member))
					{
						result = JNSBQ.azh(member);
					}

					// The cell fallback runs only when the direct field lookup gave nothing. It
					// goes through GetCellValue, so a cell value that differs from the data row,
					// such as an edited one, can supply the text.
					if (String.IsNullOrEmpty(result))
					{
						result = string.Empty;
						GridEXCell cell = this.Cells.FindCell(this.Table.PreviewRowMember);
						if (cell != null)
						{
							member = this.GetCellValue(cell.Column);
							if (!JNSBQ.a(member))
							{
								result = JNSBQ.azh(member);
							}
						}
					}
				}

				if (!string.IsNullOrEmpty(result))
				{
					return result;
				}

				return string.Empty;
			}
			set
			{
				if (this.RowType == RowType.Record)
				{
					// Storing text also sets preview visibility: null or empty text hides the
					// preview row, and any other text shows it. Rows that are not records ignore
					// the value.
					this.ViewState[global::a.asl("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒽᓎᓡᓝ")] = value;
					this.PreviewRowVisible = !String.IsNullOrEmpty(value);
				}
			}
		}

		internal bool PreviewExpanded
		{
			get
			{
				return this.previewExpanded;
			}
			set
			{
				// Records of tables without a preview row, and all other row types, are forced
				// back to false, so the value given is ignored for them.
				if (this.RowType != RowType.Record ||
					(this.RowType == RowType.Record && !this.Table.PreviewRow))
				{
					this.previewExpanded = false;
					return;
				}

				this.previewExpanded = value;
			}
		}

		/// <summary>
		/// Gets a value that determines the index of the row in the GridEX.Rows collection.
		/// </summary>
		internal int ManagerPosition
		{
			get
			{
				// Prefers the rowPosition value of a RowPositionTag tag unless it is -1, then falls back to the
				// logical row's RowManagerPosition, and gives -1 when there is no logical row.
				if (this.logicalRow != null && this.logicalRow.Tag is RowPositionTag)
				{
					RowPositionTag tag = this.logicalRow.Tag as RowPositionTag;

					if (tag.rowPosition != -1)
					{
						return tag.rowPosition;
					}
				}

				if (this.logicalRow != null)
				{
					return this.logicalRow.RowManagerPosition;
				}

				return -1;
			}
		}

		/// <summary>
		/// Contains the text stored in the RowHeader area for this row.
		/// </summary>
		public string RowHeaderText
		{
			get
			{
				// With no stored text, the table's ResolveRowHeaderContent() setting decides the text. The text is
				// built as a marker character followed by a one-based number, so a record at
				// position 0 shows the marker and 1.
				string extraText = (string)this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒽᓎᓡᓝ")];
				if (extraText == null)
				{
					if (this.RowType == RowType.FilterRow)
					{
						return string.Empty;
					}

					if (this.Table != null)
					{
						switch (this.Table.ResolveRowHeaderContent())
						{
							// RowIndex uses RecordPosition plus one. New-record and total rows
							// have no record number here and get an empty string.
							case RowHeaderContent.RowIndex:
								if (this.RowType == RowType.NewRecord ||
									this.RowType == RowType.TotalRow)
								{
									return string.Empty;
								}

								return "▷" + (this.logicalRow.RecordPosition + 1);
							// RowPosition uses the grid position plus one. New-record and total
							// rows of the main table show only a different single marker; in child
							// tables they fall through to the position number.
							case RowHeaderContent.RowPosition:
								if (this.RowType == RowType.NewRecord || this.RowType == RowType.TotalRow)
								{
									if (this.Table.IsMainTable)
									{
										return "▶";
									}
								}

								return "▷" + (this.Position + 1);
						}
					}
				}

				// Stored text is returned only when ResolveRowHeaderContent() is RowHeaderText; with any other setting
				// the stored text is hidden and the result is empty.
				if (this.Table.ResolveRowHeaderContent() == RowHeaderContent.RowHeaderText)
				{
					return extraText;
				}

				return string.Empty;
			}
			set
			{
				this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒽᓎᓡᓝ")] = value;
			}
		}

		/// <summary>
		/// Gets the physical DataRow index of the row in the data source
		/// </summary>
		public int RowIndex
		{
			get
			{
				// Only data rows have a source index; every other row kind gives -1.
				JanusDataRow dataRow = this.logicalRow as JanusDataRow;
				if (dataRow != null)
				{
					return dataRow.DataRowIndex;
				}

				return -1;
			}
		}

		private bool HasCustomStyle
		{
			get
			{
				bool hasstyle = this.RowStyle.Z();
				return hasstyle;
			}
		}

		private bool IsStyleEmpty
		{
			get
			{
				bool isempty = true;

				if (!this.RowStyle.IsEmpty)
				{
					isempty = false;
				}

				return isempty;
			}
		}


		internal static bool IsRootRecord(JanusRow r)
		{
			// True for a data or holder row of a table without a parent table whose ancestors, up
			// to the root, are only group rows. The loop climbs while the parent is null, the root
			// or a group, and stops at the first other parent. Example: data row, group, group,
			// root gives true; a data row nested under another data row gives false.
			if (r is JanusDataRow ||
				r is DataHolderRow)
			{
				if (((r.Table as GridEXTable).ParentTable == null))
				{
					JanusRow crow = r;
					bool parent = true;
					while (crow != null && parent != false)
					{
						if (crow.ParentRow == null || crow.ParentRow is JanusRootRow || crow.ParentRow is JanusGroupRow)
						{
							crow = crow.ParentRow;
						}
						else
						{
							parent = false;
						}
					}

					if (crow == null || crow.ParentRow is JanusRootRow)
					{
						return true;
					}
				}
			}

			return false;
		}

		internal bool ShowsPreviewRow
		{
			get
			{
				// For records this equals PreviewRowVisible, which already requires
				// Table.PreviewRow.
				if (this.RowType != RowType.Record)
				{
					return false;
				}

				if (this.Table.PreviewRow && this.PreviewRowVisible)
				{
					return true;
				}

				return false;
			}
		}

		internal bool IsMarked
		{
			get
			{
				return this.isMarked;
			}
			set
			{
				this.isMarked = value;
			}
		}

		internal bool IsLogicallyVisible
		{
			get
			{
				return this.logicalRow.Visible;
			}
		}

		internal GridEXRowControl RowControl
		{
			get
			{
				if (this.rowControl == null)
				{
					this.rowControl = new GridEXRowControl(this);
				}
				return this.rowControl;
			}
		}

		internal void DataBindTemplates()
		{
			// Only rows with templates bind. Templates are created first when cells have never
			// been built, the preview template is made sure of, and then RowControl.DataBind runs.
			if (this.HasTemplates)
			{
				if (this.cells == null)
				{
					if (this.logicalRow != null)
					{
						this.CreateTemplates();
					}
				}
				if (this.previewRowTemplate == null)
				{
					this.CreatePreviewTemplate();
				}
				this.RowControl.DataBind();
			}
		}

		internal void SetChildrenVisible(bool value)
		{
		}

		internal void CreateTemplates()
		{
			// Collects the cells of Template columns that are shown for this row type and have a
			// CellTemplate. Each one is instantiated into its own container, whose ID is built
			// from the column index, and the container is stored on the cell and added to
			// RowControl.
			ArrayList rowTemplates = null;

			foreach (GridEXColumn column in this.Table.Columns)
			{
				if (column.HasTemplate(this.RowType) && column.ColumnType == ColumnType.Template)
				{
					if (column.CellTemplate != null)
					{
						if (rowTemplates == null)
						{
							rowTemplates = new ArrayList();
						}
						GridEXCell gridexcell = this.Cells[column];
						rowTemplates.Add(gridexcell);
					}
				}
			}
			if (rowTemplates != null)
			{
				bool first = false;
				for (int i = 0; i < rowTemplates.Count; i++)
				{
					GridEXCell rc = (GridEXCell)rowTemplates[i];
					GridEXCellTemplate t = new GridEXCellTemplate(rc);
					t.ID = string.Format(global::a.asl("ᓌᓝᓤᒙᓦ"), ((JanusCollectionElement)rc.Column).Index);
					ITemplate template = rc.Column.CellTemplate;
					template.InstantiateIn(t);

					// Set the IDs to indicate the control for clickable templates
					if (t.Controls != null)
					{
						int count = 0;
						foreach (Control c in t.Controls)
						{
							// Controls without an ID get one built from their position among the
							// container's top-level controls, and the counter also moves past
							// controls that already have an ID. Example: three controls where only
							// the second has an ID get numbers 0 and 2.
							if (string.IsNullOrEmpty(c.ID))
							{
								c.ID = string.Format(global::a.asl("ᓡᓌᓝᓛᓕᓤᒙᓦ"), count);
							}
							count++;
						}
					}

					// The container is data-bound here, before it is added to RowControl, so bound
					// expressions inside the template already have values when the container joins
					// the row.
					t.DataBind();
					rc.template = t;
					// RowControl.ClearCellTemplateControls() runs once, before the first container is added, and only
					// when at least one template cell exists.
					if (!first)
					{
						this.RowControl.ClearCellTemplateControls();
						first = true;
					}

					this.RowControl.Controls.Add(t);
				}
			}
			// The preview template is handled even when the row has no cell templates.
			this.CreatePreviewTemplate();
		}

		private void CreatePreviewTemplate()
		{
			// Create the preview row if the template is available
			if (this.RowType == RowType.Record &&
				this.Table.PreviewRow &&
				this.Table.PreviewRowTemplate != null &&
				this.previewRowTemplate == null)
			{
				// The container is created at most once per row. InstantiateIn fills it from the
				// table's template, and it joins RowControl next to any cell template containers.
				this.previewRowTemplate = new GridEXPreviewRowTemplate(this);
				ITemplate template = this.Table.PreviewRowTemplate;

				template.InstantiateIn(this.previewRowTemplate);
				this.RowControl.Controls.Add(this.previewRowTemplate);
			}
		}

		/// <summary>
		/// Starts the edit of the GridEXRow content.
		/// </summary>
		public void BeginEdit()
		{
			// Calls made while already editing are ignored. Only records and new records can be
			// edited; other types throw InvalidOperationException with a fixed message.
			if (this.isEditing)
			{
				return;
			}

			if (this.RowType != RowType.Record &&
				this.RowType != RowType.NewRecord)
			{
				throw new InvalidOperationException(global::a.asl("ᒸᓗᓕᓢᒉᓛᓘᓠᓜᒉᓝᓑᓊᓝᒉᓛᓎᓙᓛᓎᓜᓎᓗᓝᒉᓊᒉᓛᓎᓌᓘᓛᓍᒉᓌᓊᓗᒉᓋᓎᒉᓎᓍᓒᓝᓎᓍᒗ"));
			}

			this.logicalRow.BeginEdit();
			this.isEditing = true;
		}

		/// <summary>
		/// Cancels the current edit of the GridEXRow.
		/// </summary>
		public void CancelEdit()
		{
			this.logicalRow.CancelEdit();
		}

		/// <summary>
		/// Writes the changed value of each existing cell (but those of unbound-fetch columns) into the
		/// row's data and calls ResetDirty() on the cell; skips null entries. When the cells were never
		/// created, nothing happens and no collection is built.
		/// </summary>
		private void CommitCellValues()
		{
			if (this.cells != null)
			{
				foreach (GridEXCell cell in this.cells)
				{
					if (cell != null)
					{
						if (cell.DataChanged && cell.Column.BoundMode != ColumnBoundMode.UnboundFetch)
							cell.Column.SetValue(this.logicalRow, cell.Value);
						cell.ResetDirty();
					}
				}
			}
		}

		public void Delete()
		{
			// Only record rows can be deleted. A selected row is first removed from the grid's
			// SelectedItems through RemoveRow, and only then is the logical row deleted.
			if (this.RowType != RowType.Record)
			{
				throw new InvalidOperationException(global::a.asl("ᒭᓎᓕᓎᓝᓎᒉᓌᓊᓗᒉᓋᓎᒉᓌᓊᓕᓕᓎᓍᒉᓘᓗᓕᓢᒉᓒᓗᒉᒻᓘᓠᒽᓢᓙᓎᒗᒻᓎᓌᓘᓛᓍᒉᓛᓘᓠᓜᒗ"));
			}

			if (this.Selected)
			{
				this.GridEX.SelectedItems.RemoveRow(this);
			}
			this.logicalRow.Delete();
		}

		/// <summary>
		/// Ends the current edit of the GridEXRow.
		/// </summary>
		public void EndEdit()
		{
			// Ignored when not editing. isDirty is cleared before the logical row commits, and
			// cell values are committed only for record rows. If either step throws, isDirty gets
			// its old value back, the exception is rethrown and isEditing stays true, so EndEdit
			// can be called again.
			if (!this.isEditing)
			{
				return;
			}
			bool oldDirty = this.isDirty;
			this.isDirty = false;
			try
			{
				this.logicalRow.EndEdit();
				if (this.RowType == RowType.Record)
				{
					this.CommitCellValues();
				}
				this.isEditing = false;
			}
			catch (Exception ex)
			{
				// restore edit status
				this.isDirty = oldDirty;
				throw ex;
			}
		}

		/// <summary>
		/// Gets the child rows of a row that belong to the specified table.
		/// </summary>
		/// <param name="r">Parent JanusRow</param>
		/// <param name="table">GridEXTable where the hierarchical link is</param>
		internal static JanusRow[] GetChildRowsInTable(JanusRow r, GridEXTable table)
		{
			// Need to check for children being Virtual rows.
			JanusRowCollection baserows = r.Rows;

			// A row without a child collection has no rows in any table.
			if (baserows == null)
			{
				return new JanusRow[]{};
			}

			JanusRow parent = r;
			// For a data row, the children of the first virtual child whose table matches are
			// returned; with no such virtual child, the data row's own children are returned. For
			// any other row the table must be the row's own table, otherwise the result is empty.
			if (r is JanusDataRow)
			{
				foreach (JanusRow child in baserows)
				{
					if (child.IsVirtualRow() && child.Table == table)
					{
						parent = child;
						break;
					}
				}
			}
			else
				if (r.Table != table)
			{
				return new JanusRow[]{};
			}
			return parent.GetChildRows();
		}

		/// <summary>
		/// Gets the ChildRows of a GridEXRow.
		/// </summary>
		public GridEXRow[] GetChildRows(GridEXTable table)
		{
			// Each logical child is turned into its grid row through the grid, keeping the order
			// GetChildRowsInTable gives.
			JanusRow[] childRows = GridEXRow.GetChildRowsInTable(this.logicalRow, table);
			GridEXRow[] rows = new GridEXRow[childRows.Length];
			int index = 0;
			foreach (JanusRow row in childRows)
			{
				rows[index] = this.GridEX.GetGridRow(row);
				index++;
			}
			return rows;
		}

		/// <summary>
		/// Gets the ChildRows of a JanusRow.
		/// </summary>
		/// <param name="r">The JanusRow to start</param>
		internal static JanusRow[] GetGridChildRows(JanusRow r)
		{
			// Flattens one level of virtual rows and keeps only rows whose table is a GridEXTable.
			// A null or empty child list gives an empty array.
			JanusRow[] virtualChildRows = r.GetChildRows();

			if (virtualChildRows != null && virtualChildRows.Length > 0)
			{
				ArrayList rows = new ArrayList();

				foreach (JanusRow row in virtualChildRows)
				{
					if (row.IsVirtualRow())
					{
						foreach (JanusRow actualRow in row.GetChildRows())
						{
							if (actualRow.Table is GridEXTable)
							{
								rows.Add(actualRow);
							}
						}
					}
					else
					{
						if (row.Table is GridEXTable)
						{
							rows.Add(row);
						}
					}
				}

				return (JanusRow[])rows.ToArray(typeof (JanusRow));
			}
			return new JanusRow[]{};
		}

		/// <summary>
		/// Gets the child rows of a GridEXRow.
		/// </summary>
		public GridEXRow[] GetChildRows()
		{
			// Always returns an array, empty when there are no children, so callers can loop over
			// the result without a null check.
			JanusRow[] rows = GridEXRow.GetGridChildRows(this.logicalRow);
			if (rows != null && rows.Length > 0)
			{
				GridEXRow[] grows = new GridEXRow[rows.Length];
				for (int i = 0; i < rows.Length; i++)
				{
					grows[i] = this.GridEX.GetGridRow(rows[i]);
				}
				return grows;
			}

			return new GridEXRow[0];
		}

		private GridEXRow[] GetChildRowsOfType(GridEXRow[] rows, RowType type)
		{
			// Filters a flat list, such as the page rows, down to direct children of this row with
			// the given type. The input order is kept.
			ArrayList resultrows = new ArrayList();
			foreach (GridEXRow r in rows)
			{
				if (r.RowType == type && r.ParentRow == this)
				{
					resultrows.Add(r);
				}
			}

			return (GridEXRow[])resultrows.ToArray(typeof (GridEXRow));
		}

		// Gets the child rows of this row that belong to the specified table.
		private GridEXRow[] GetChildRowsOfTable(GridEXRow[] rows, GridEXTable table)
		{
			ArrayList resultrows = new ArrayList();
			foreach (GridEXRow r in rows)
			{
				// Only direct children count; grandchildren in the same table are excluded, and
				// the input order is kept.
				if (r.ParentRow == this && r.Table == table)
				{
					resultrows.Add(r);
				}
			}

			return (GridEXRow[])resultrows.ToArray(typeof (GridEXRow));
		}

		/// <summary>
		/// Gets all the child records for this GridEXRow.
		/// </summary>
		public GridEXRow[] GetChildRecords()
		{
			ArrayList childrecords = new ArrayList();
			// Group and table rows return the data rows under them in their own table. Data rows
			// return the data rows of every child table under UseChildTables, or of their own
			// table in the self-referencing modes. Other row kinds and modes give an empty array.
			if (this.logicalRow is JanusGroupRow || this.logicalRow is JanusTableRow)
			{
				JanusRow[] rows = this.logicalRow.GetDataRows(this.Table);
				foreach (JanusRow row in rows)
				{
					childrecords.Add(row);
				}
			}
			else if (this.logicalRow is JanusDataRow)
			{
				if (this.Table.HierarchicalMode == HierarchicalMode.UseChildTables)
				{
					foreach (GridEXTable t in this.Table.ChildTables)
					{
						JanusRow[] rows = this.logicalRow.GetDataRows(t);
						foreach (JanusRow row in rows)
						{
							childrecords.Add(row);
						}
					}
				}
				else if ((this.Table.HierarchicalMode == HierarchicalMode.SelfReferencing) ||
					(this.Table.HierarchicalMode == HierarchicalMode.SelfReferencingChildList))
				{
					JanusRow[] rows = this.logicalRow.GetDataRows(this.Table);
					foreach (JanusRow row in rows)
					{
						childrecords.Add(row);
					}
				}
			}

			int size = childrecords.Count;
			GridEXRow[] rs = new GridEXRow[size];
			for (int i = 0; i < size; i++)
			{
				rs[i] = this.GridEX.GetGridRow((JanusRow)childrecords[i]);
			}

			return rs;
		}

		/// <summary>
		/// Recursion to get all the records from the GridEXRow's children, child groups..
		/// </summary>
		internal GridEXRow[] GetRecordsInRows(GridEXRow[] rows)
		{
			// Walks a flat list: each direct child that is a group header is expanded recursively
			// over the same list, and direct child records are kept. Footers, totals and rows of
			// other parents are dropped, and the whole list is scanned again at each level.
			ArrayList resultrows = new ArrayList();
			foreach (GridEXRow r in rows)
			{
				if (r.ParentRow == this)
				{
					if (r.RowType == RowType.GroupHeader)
					{
						resultrows.AddRange(r.GetRecordsInRows(rows));
					}
					else
						if (r.RowType == RowType.Record)
					{
						resultrows.Add(r);
					}
				}
			}

			return (GridEXRow[])resultrows.ToArray(typeof (GridEXRow));
		}

		/// <summary>
		/// Recursion to get all the records from the Rows parameter
		/// </summary>
		internal static JanusRow[] GetRecordsInRows(JanusRow r, JanusRow[] s)
		{
			// Same walk on logical rows: expanded groups recurse over s, and data and holder rows
			// whose parent is r are kept in the order of s.
			ArrayList resultrows = new ArrayList();
			foreach (JanusRow row in s)
			{
				if (row.ParentRow == r)
				{
					if (row is JanusGroupRow && row.Expanded)
					{
						resultrows.AddRange(GridEXRow.GetRecordsInRows(row, s));
					}
					else
						if (row is JanusGroupRow)
					{
						resultrows.AddRange(r.GetDataRows(r.Table));
					}
					else
						if (row is JanusDataRow || row is DataHolderRow)
					{
						resultrows.Add(row);
					}
				}
			}

			return (JanusRow[])resultrows.ToArray(typeof (JanusRow));
		}

		/// <summary>
		/// Returns the first cell whose column is visible.
		/// </summary>
		internal GridEXCell FirstVisibleCell
		{
			get
			{
				// Follows the order of the cell collection, not the display position. Gives null
				// when no column is visible.
				foreach (GridEXCell c in this.Cells)
				{
					if (c.Column.Visible)
					{
						return c;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the element string representation of the flat row, optimized for client-side operations.
		/// </summary>
		internal string GetClientData()
		{
			StringBuilder result = new StringBuilder();
			// Starts with RowIndex, so the text begins with -1 for rows that are not data rows.
			result.AppendFormat(global::a.asl("ᓤᒙᓦ"), this.RowIndex);

			for (int i = 0; i < this.Cells.Count; i++)
			{
				GridEXCell cell = this.Cells[i];

				// Hidden columns are included only when SendHiddenColumnsToClient is set. Each
				// entry combines the column index with the value as GridEX.GetHiddenColumnJson(column, value)
				// formats it, and a fixed separator is added before every entry after the first.
				if (cell.Column.Visible || this.GridEX.SendHiddenColumnsToClient)
				{
					if (result.Length > 0)
					{
						result.Append(global::a.asl("ᒕ"));
					}

					result.AppendFormat(global::a.asl("ᓤᒙᓦᒕᓤᒚᓦ"), ((JanusCollectionElement)cell.Column).Index, this.GridEX.GetHiddenColumnJson(cell.Column, cell.Value));
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Returns a String containing the data of the row,
		/// with each cell separated by a tab.
		/// </summary>
		public string GetClipString()
		{
			return this.GetClipString(true);
		}

		/// <summary>
		/// Returns a String containing the data of the row,
		/// with each cell separated by a tab. An option to add
		/// the column header text to the string is also provided.
		/// </summary>
		/// <param name="includeHeaders">
		/// boolean value that will add the visible column captions if set to true.
		/// </param>
		public string GetClipString(bool includeHeaders)
		{
			// Uses a tab between cells and a carriage return after each row.
			return this.GetClipString(includeHeaders, '\t', '\r');
		}

		/// <summary>
		/// Returns a String containing the data of the row,
		/// with each cell separated by the column delimiter. An option to add
		/// the column header text to the string is also provided.
		/// </summary>
		/// <param name="includeHeaders">
		/// boolean value indicating whether or not the result string should contain
		/// the header captions.
		/// </param>
		/// <param name="columnDelimeter">
		/// char delimeter to use between columns. Useful when outputting a string that 
		/// needs to be in a .CSV format for input into Excel.<br></br>
		/// For example, when set to a comma:<br></br>
		/// 	item1, item2, item3, item4<br></br>
		/// 	item5, item6, item7, item8
		/// </param>
		/// <param name="rowDelimeter">
		/// char delimeter to use between rows.
		/// </param>
		public string GetClipString(bool includeHeaders, char columnDelimeter, char rowDelimeter)
		{
			StringBuilder sb = new StringBuilder();

			if (includeHeaders)
			{
				// The header line comes from the table. The row delimiter is appended only when
				// the table reports that it wrote something, so no empty header line is produced.
				if (this.Table.AppendClipHeader(sb, columnDelimeter, rowDelimeter))
				{
					sb.Append(rowDelimeter);
				}
			}
			this.AppendClipString(sb, columnDelimeter, rowDelimeter);

			return sb.ToString();
		}

		internal void AppendClipString(StringBuilder sb, char d1, char d2)
		{
			// Records, group footers and total rows export their cells. Group headers export one
			// quoted caption. New-record and filter rows add nothing.
			switch (this.RowType)
			{
				case RowType.Record:
				case RowType.GroupFooter:
				case RowType.TotalRow:
					this.AppendRecordClipString(sb, d1, d2);
					break;
				case RowType.GroupHeader:
					this.AppendGroupClipString(sb);
					break;
				default :
					break;
			}
		}

		private string EscapeQuotes(string str, string res)
		{
			// Empty text is returned unchanged. Text equal to res, compared case-sensitively,
			// becomes empty so null placeholders are not copied. Otherwise every occurrence of a
			// fixed marker is replaced by two copies of that marker.
			if (str.Length > 0)
			{
				if (res != null && string.Compare(str, res, false) == 0)
				{
					return string.Empty;
				}
				else
				{
					if (str.IndexOf(global::a.asl("ᒋ"), System.StringComparison.Ordinal) != -1)
					{
						string escaped = str.Replace(global::a.asl("ᒋ"), global::a.asl("ᒋᒋ"));
						return escaped;
					}
					return str;
				}
			}
			return str;
		}

		private string EscapeQuotes(string str)
		{
			return this.EscapeQuotes(str, null);
		}

		private void AppendGroupClipString(StringBuilder sb)
		{
			// Writes the group prefix and the caption inside one pair of double quotes, joined by
			// a fixed separator, each part passed through EscapeQuotes.
			sb.Append('"');
			sb.Append(this.EscapeQuotes(this.Group.GroupPrefix));
			sb.Append(global::a.asl("ᒉ"));
			sb.Append(this.EscapeQuotes(this.GroupCaption));
			sb.Append('"');
		}

		private void AppendRecordClipString(StringBuilder sb, char d1, char d2)
		{
			// UseColumns writes a single line; every other layout writes one line per column-set
			// row.
			if (this.Table.CellLayoutMode == CellLayoutMode.UseColumns)
			{
				this.AppendColumnsClipString(sb, d1, d2);
			}
			else
			{
				this.AppendColumnSetsClipString(sb, d1, d2);
			}
		}

		private void AppendColumnsClipString(StringBuilder sb, char d1, char d2)
		{
			// This row is a record row and the table has UseColumns layout
			// Order the columns by acending order based on the position property
			GridEXColumn[] sortedColumns = new GridEXColumn[this.Table.Columns.Count];
			// Columns are placed by Position, so positions must cover 0 to Count-1 exactly once.
			// Cells of visible columns are then written in that order, and hidden columns take no
			// slot and no delimiter.
			foreach (GridEXColumn c in this.Table.Columns)
			{
				sortedColumns[c.Position] = c;
			}

			bool first = true;
			for (int i = 0; i < sortedColumns.Length; i++)
			{
				GridEXColumn c = sortedColumns[i];
				if (c.Visible)
				{
					if (!first)
					{
						sb.Append(d1);
					}
					else
					{
						first = false;
					}

					// Object and string columns are quoted and escaped, and text equal to NullText
					// (case-sensitive) becomes empty quotes. Other types are written unquoted, and
					// NullText, compared case-insensitively, is written as nothing. Example:
					// visible Name = Ann and Age = 30 give a quoted Ann, a tab, 30 and a carriage
					// return.
					if (c.Type == typeof(object) || c.Type == typeof(string))
					{
						sb.Append('"');
						sb.Append(this.EscapeQuotes(this.Cells[((JanusCollectionElement)c).Index].Text, c.NullText));
						sb.Append('"');
					}
					else
					{
						if (string.Compare(this.Cells[((JanusCollectionElement)c).Index].Text, c.NullText, true) == 0)
						{
							sb.Append(string.Empty);
						}
						else
						{
							sb.Append(this.Cells[((JanusCollectionElement)c).Index].Text);
						}
					}
				}
			}
			sb.Append(d2);
		}

		private void AppendColumnSetsClipString(StringBuilder sb, char d1, char d2)
		{
			// This row is a record row and the table has UseColumnSets layout
			GridEXColumnSet[] sortedColumnSets = new GridEXColumnSet[this.Table.ColumnSets.Count];
			// Column sets are placed by Position the same way, so set positions must cover 0 to
			// Count-1 exactly once.
			foreach (GridEXColumnSet set in this.Table.ColumnSets)
			{
				sortedColumnSets[set.Position] = set;
			}

			bool first = true;
			// Writes one line per column-set row, with the row delimiter between lines and none
			// after the last. Each line has one slot for every column of every visible set, so
			// lines line up even where slots are empty.
			for (int i = 0; i < this.Table.ColumnSetRowCount; i++)
			{
				if (!first)
				{
					sb.Append(d2);
				}
				else
				{
					first = false;
				}

				bool firstCol = true;
				for (int setIndex = 0; setIndex < sortedColumnSets.Length; setIndex++)
				{
					if (sortedColumnSets[setIndex].Visible)
					{
						for (int columnIndex = 0; columnIndex < sortedColumnSets[setIndex].ColumnCount; columnIndex++)
						{
							if (!firstCol)
							{
								sb.Append(d1);
							}
							else
							{
								firstCol = false;
							}

							GridEXColumn col = sortedColumnSets[setIndex][i, columnIndex];
							// A cell is written only where the column at [row, column] is visible
							// and starts in that slot. Slots covered by a spanning column, or
							// empty ones, stay blank between their delimiters. Example: visible
							// sets with 2 and 1 slots give 3 fields and 2 delimiters on each line.
							if (col != null && col.Visible && col.ColumnSetRow == i && col.ColumnSetColumn == columnIndex)
							{
								// Here string columns and columns without a Type are quoted, and
								// NullText is not blanked, unlike the column layout above.
								if (col.Type == null || col.Type == typeof(string))
								{
									sb.Append('"');
									sb.Append(this.EscapeQuotes(this.Cells[((JanusCollectionElement)col).Index].Text));
									sb.Append('"');
								}
								else
								{
									sb.Append(this.Cells[((JanusCollectionElement)col).Index].Text);
								}
							}
						}
					}
				}
			}
		}

		internal object GetColumnValue(GridEXColumn column)
		{
			// Selector columns report the check state instead of a data value.
			if (column.ActAsSelector)
			{
				return this.IsChecked;
			}

			if (this.RowType == RowType.NewRecord)
			{
				// A new record returns the column's DefaultValue while the cell is unchanged and a
				// default exists; otherwise the column reads from the logical row. Without a data
				// item only the default is available.
				if (this.DataItem != null)
				{
					GridEXCell c = this.Cells[column];

					if (c != null && (c.DataChanged == false && column.DefaultValue != null))
					{
						return column.DefaultValue;
					}

					return column.GetValue(this.logicalRow);
				}

				// This is the row inside the EditForm design time, should return the default value of the new row.
				return column.DefaultValue;
			}
			else
				if (this.logicalRow.DataRow != null)
			{
				// Other rows read through the column only when the logical row has a data row;
				// otherwise null.
				if (column == null)
					return null;
				return column.GetValue(this.logicalRow);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the child rows that are records of this row based on the
		/// table, excluding the row specified.
		/// </summary>
		internal GridEXRow[] GetChildRecordsExcept(GridEXTable table, GridEXRow row)
		{
			// Keeps the direct child records of the table except the given row; a null row
			// excludes nothing. Group headers are not descended into, so records inside child
			// groups are not returned.
			ArrayList children = new ArrayList();
			GridEXRow[] rows = this.GetChildRows(table);
			foreach (GridEXRow r in rows)
			{
				if (r.RowType == RowType.Record)
				{
					if (row == null || r != row)
					{
						children.Add(r);
					}
				}
			}

			return (GridEXRow[])children.ToArray(typeof (GridEXRow));
		}

		internal GridEXRow GetFirstChildRow(GridEXTable table, RowType type)
		{
			// First direct child in the table with the given type, or null when none matches.
			GridEXRow[] rows = this.GetChildRows(table);
			foreach (GridEXRow row in rows)
			{
				if (row.RowType == type)
				{
					return row;
				}
			}
			return null;
		}

		public GridEXRow[] GetChildRecords(GridEXTable table)
		{
			// Recurses through group rows of the table and keeps its data rows, so records inside
			// nested groups are included. Holder rows and rows of other tables are skipped.
			ArrayList childrows = new ArrayList();
			JanusRow[] rows = this.logicalRow.GetChildRows();
			foreach (JanusRow row in rows)
			{
				if (row.Table == table && row is JanusGroupRow)
				{
					childrows.AddRange(this.GridEX.GetGridRow(row).GetChildRecords(table));
				}
				else
					if (row.Table == table && row is JanusDataRow)
				{
					childrows.Add(this.GridEX.GetGridRow(row));
				}
			}

			return (GridEXRow[])childrows.ToArray(typeof (GridEXRow));
		}

		/// <summary>
		/// Gets the value of a DataKey associated to the row when more that one is being use.
		/// </summary>
		/// <param name="dataKey">String name of the dataKey</param>
		/// <returns>Object</returns>
		public object GetDataKeyValue(string dataKey)
		{
			// Only data rows have composite keys. The position of the name among
			// CompositeDataKeyMembers selects the entry in DataRowKeys, so both must list the keys
			// in the same order.
			if (this.logicalRow == null || !(this.logicalRow is JanusDataRow))
			{
				return null;
			}

			int keyindex = this.Table.CompositeDataKeyMembers.IndexOf(dataKey);

			return (this.logicalRow as JanusDataRow).DataRowKeys[keyindex];
		}

		/// <summary>
		/// Gets the SubTotal for a specific column and aggregate function for this group.
		/// </summary>
		public object GetSubTotal(GridEXColumn column, AggregateFunction aggregateFunction)
		{
			return this.GetSubTotal(column, aggregateFunction, null);
		}

		/// <summary>
		/// Gets the SubTotal for a specific column, aggregate function and condition for this group.
		/// </summary>
		public object GetSubTotal(GridEXColumn column, AggregateFunction aggregateFunction, GridEXFilterCondition filterCondition)
		{
			JanusRow r = this.logicalRow;
			// A total row aggregates over its parent's rows, so the request goes to the parent.
			// The aggregate is converted with DataEnumConverter.a, and the condition is passed through
			// unchanged.
			if (r is JanusTotalRow)
			{
				r = r.ParentRow;
			}
			return r.GetTotal(column, DataEnumConverter.ConvertIn(aggregateFunction), filterCondition);
		}

		/// <summary>
		/// Gets the rows that belong to the row specified in the table,
		/// in the order they are displayed in the GridEX control.
		/// </summary>
		internal static JanusRow[] GetDisplayedRows(JanusRow r, GridEXTable s)
		{
			// Depth-first: each group header is followed straight away by the rows under it, so
			// nested groups come out in display order. With a table, children come from
			// GetChildRowsInTable; without one, from GetGridChildRows. Records are not descended
			// into.
			ArrayList rs = new ArrayList();

			JanusRow[] rows = null;
			if (s != null)
			{
				rows = GridEXRow.GetChildRowsInTable(r, s);
			}
			else
			{
				rows = GridEXRow.GetGridChildRows(r);
			}

			foreach (JanusRow row in rows)
			{
				rs.Add(row);
				if (BoundRowHelper.GetRowType(row) == RowType.GroupHeader)
				{
					rs.AddRange(GridEXRow.GetDisplayedRows(row, s));
				}
			}

			return (JanusRow[])rs.ToArray(typeof (JanusRow));
		}

		/// <summary>
		/// Gets the child rows that belong to this row,
		/// in the order they are displayed in the GridEX control.
		/// </summary>
		internal GridEXRow[] GetDisplayedRows(GridEXTable r)
		{
			// Same walk over grid rows; a null table uses all child rows at each level.
			ArrayList rs = new ArrayList();

			GridEXRow[] rows = null;
			if (r != null)
			{
				rows = this.GetChildRows(r);
			}
			else
			{
				rows = this.GetChildRows();
			}

			foreach (GridEXRow row in rows)
			{
				rs.Add(row);
				if (row.RowType == RowType.GroupHeader)
				{
					rs.AddRange(row.GetDisplayedRows(r));
				}
			}

			return (GridEXRow[])rs.ToArray(typeof (GridEXRow));
		}

		/// <summary>
		/// Extends the walk into records as well as group headers, but only where children are
		/// loaded and at least one direct child exists, so branches that were never loaded are not
		/// entered.
		/// </summary>
		internal static JanusRow[] GetAllDisplayedRows(JanusRow r)
		{
			ArrayList rs = new ArrayList();

			JanusRow[] rows = GetDisplayedChildRows(r);

			foreach (JanusRow row in rows)
			{
				rs.Add(row);
				if (BoundRowHelper.GetRowType(row) == RowType.GroupHeader ||
					BoundRowHelper.GetRowType(row) == RowType.Record)
				{
					if (row.ChildrenLoaded)
					{
						if (GridEXRow.GetDirectChildCount(row) > 0)
						{
							rs.AddRange(GridEXRow.GetAllDisplayedRows(row));
						}
					}
				}
			}

			return (JanusRow[])rs.ToArray(typeof (JanusRow));
		}

		/// <summary>
		/// Same walk over grid rows. Children counts virtual groups by their contents, so a row
		/// whose loaded children are only empty virtual rows is not entered.
		/// </summary>
		internal GridEXRow[] GetAllDisplayedRows()
		{
			ArrayList rs = new ArrayList();

			GridEXRow[] rows = this.GetDisplayedChildRows();

			foreach (GridEXRow row in rows)
			{
				rs.Add(row);
				if (row.RowType == RowType.GroupHeader ||
					row.RowType == RowType.Record)
				{
					if (row.ChildrenLoaded)
					{
						if (row.Children > 0)
						{
							rs.AddRange(row.GetAllDisplayedRows());
						}
					}
				}
			}

			return (GridEXRow[])rs.ToArray(typeof (GridEXRow));
		}

		internal static JanusRow[] GetDisplayedChildRows(JanusRow r)
		{
			return GridEXRow.GetDisplayedRows(r, (GridEXTable)null);
		}

		internal GridEXRow[] GetDisplayedChildRows()
		{
			return this.GetDisplayedRows((GridEXTable)null);
		}

		/// <summary>
		/// Like GetAllDisplayedRows, but limited to rows present in s and kept in the order of s.
		/// Only rows whose parent is r are taken at each level, so a missing ancestor in s cuts off
		/// its whole branch.
		/// </summary>
		internal static JanusRow[] GetDescendantsInRows(JanusRow r, JanusRow[] s)
		{
			ArrayList rs = new ArrayList();

			foreach (JanusRow row in s)
			{
				if (row.ParentRow == r)
				{
					rs.Add(row);
					if (BoundRowHelper.GetRowType(row) == RowType.GroupHeader ||
						BoundRowHelper.GetRowType(row) == RowType.Record)
					{
						if (row.ChildrenLoaded)
						{
							if (GridEXRow.GetDirectChildCount(row) > 0)
							{
								rs.AddRange(GridEXRow.GetDescendantsInRows(row, s));
							}
						}
					}
				}
			}

			return (JanusRow[])rs.ToArray(typeof (JanusRow));
		}

		/// <summary>
		/// Same walk over grid rows, comparing parents through ParentRow, which skips virtual rows.
		/// </summary>
		internal GridEXRow[] GetDescendantsInRows(GridEXRow[] rows)
		{
			ArrayList rs = new ArrayList();

			foreach (GridEXRow row in rows)
			{
				if (row.ParentRow == this)
				{
					rs.Add(row);
					if (row.RowType == RowType.GroupHeader ||
						row.RowType == RowType.Record)
					{
						if (row.ChildrenLoaded)
						{
							if (row.Children > 0)
							{
								rs.AddRange(row.GetDescendantsInRows(rows));
							}
						}
					}
				}
			}

			return (GridEXRow[])rs.ToArray(typeof (GridEXRow));
		}

		internal int GetPageOffset()
		{
			// Counts the records under this row in the consecutive earlier entries of the list
			// from GridEX.GetPagesRows(GridEX.GetCurrentPage()) that still contain this row, stopping at the first entry
			// without it; the result is that count plus one. Example: this row in the two previous
			// entries, with 5 and 4 records under it and none repeated, gives 10.
			bool next = false;
			ArrayList oldrows = this.GridEX.GetPagesRows(this.GridEX.GetCurrentPage());
			int index = 0;
			int i = this.GridEX.GetCurrentPage() - 1;
			int matchedrows = 0;
			JanusRow[] rowsthisparent = null;

			// Used to count the number of rows that have the same second parent
			// to make the row count offset accurate
			if (this.GridEX.IsPagingAllowed() && this.GridEX.RepeatBrokenHierarchy)
			{
				// Starts with this row's records in entry i, so the first earlier entry can be
				// compared with it; each step then moves the comparison one entry back.
				rowsthisparent = GridEXRow.GetRecordsInRows(this.logicalRow, (JanusRow[])oldrows[i]);
			}

			do
			{
				// The guard repeats the loop condition, so when fewer than two entries exist the
				// body does nothing and the offset stays 1.
				if (i - 1 >= 0 && !next)
				{
					JanusRow[] rows = (JanusRow[])oldrows[i - 1];
					if ((Array.IndexOf(rows, this.logicalRow) >= 0))
					{
						JanusRow[] rows1 = GridEXRow.GetRecordsInRows(this.logicalRow, rows);
						// With GridEX.IsPagingAllowed() and RepeatBrokenHierarchy, a record found both in an
						// entry and in the entry after it is counted in each, and matchedrows
						// removes the extra count at the end.
						if (this.GridEX.IsPagingAllowed() && this.GridEX.RepeatBrokenHierarchy)
						{
							foreach (JanusRow row in rows1)
							{
								if ((Array.IndexOf(rowsthisparent, row) >= 0))
								{
									matchedrows++;
								}
							}

							rowsthisparent = rows1;
						}

						index += rows1.Length;
					}
					else
					{
						next = true;
					}
					i--;
				}
			}
			while (i - 1 >= 0 && !next);

			if (this.GridEX.IsPagingAllowed() && this.GridEX.RepeatBrokenHierarchy)
			{
				index = index - matchedrows;
			}

			return (index + 1);
		}

		internal int GetLastRowPosition()
		{
			this.GridEX.GetPagesRows(this.GridEX.GetCurrentPage());
			this.GridEX.GetCurrentPage();

			int index = this.GetPageOffset();

			int posThisTable = index;

			// Returns the offset minus one plus the number of this row's records in GridEX.GetDataRowsInPage().
			// Example: offset 10 with 4 records gives 13.
			JanusRow[] rowsthisparent = GridEXRow.GetRecordsInRows(this.logicalRow, this.GridEX.GetDataRowsInPage());
			int resulti = posThisTable - 1 + rowsthisparent.Length;

			return resulti;
		}

		private JanusRow FindLastRowInGroup(int index, int mainpos)
		{
			// Scans backward from index toward mainpos for a row that shares this row's parent,
			// climbing each candidate's ancestors. Positions whose chain ends at null or the root
			// are skipped. With nothing found, this row itself is returned.
			while (index > mainpos)
			{
				JanusRow rr = this.GridEX.GetDataRowAt(index);
				for (; rr != null && (rr.ParentRow != this.logicalRow.ParentRow); rr = rr.ParentRow)
				{
				}
				if (rr == null || rr is JanusRootRow)
				{
					index--;
				}
				else
				{
					JanusRow s = this.GridEX.GetDataRowAt(mainpos);
					// When the row at mainpos is a group header whose table does not set group
					// totals to Never, the result moves back to that header's own footer if one
					// lies between, so the footer is returned instead of the last record.
					if (BoundRowHelper.GetRowType(s) == RowType.GroupHeader && (s.Table as GridEXTable).GetInheritedGroupTotals() != GroupTotals.Never)
					{
						bool groupfooter = false;
						int ti = index;
						for (; ti > mainpos; ti--)
						{
							JanusRow t = this.GridEX.GetDataRowAt(ti);
							if (BoundRowHelper.GetRowType(t) == RowType.GroupFooter && s == t.ParentRow)
							{
								groupfooter = true;
								break;
							}
						}

						if (groupfooter)
						{
							index = ti;
						}
					}
					return this.GridEX.GetDataRowAt(index);
				}
			}

			return this.logicalRow;
		}

		private GridEXRow FindLastGridRowInGroup(int index, int mainpos)
		{
			// Same backward search over grid rows from GetRow, comparing ancestors with this row's
			// ParentRow, which skips virtual rows.
			while (index > mainpos)
			{
				GridEXRow row = this.GridEX.GetRow(index);
				while (row != null && row.ParentRow != this.ParentRow)
				{
					row = row.ParentRow;
				}
				if (row == null)
				{
					index--;
				}
				else
				{
					GridEXRow existrow = this.GridEX.GetRow(mainpos);
					// Consider searching for GroupFooters situation
					// this will avoid problems with visible grouped rows
					if (existrow.RowType == RowType.GroupHeader && existrow.Table.GetInheritedGroupTotals() != GroupTotals.Never)
					{
						bool groupfooter = false;
						int ti = index;
						for (; ti > mainpos; ti--)
						{
							GridEXRow row1 = this.GridEX.GetRow(ti);
							if (row1.RowType == RowType.GroupFooter && existrow == row1.ParentRow)
							{
								groupfooter = true;
								break;
							}
						}

						if (groupfooter)
						{
							index = ti;
						}
					}
					return this.GridEX.GetRow(index);
				}
			}

			return this;
		}


		internal object GetFieldValue(string r)
		{
			return this.logicalRow.GetValue(r);
		}

		internal GridEXRow GetParentRecord()
		{
			GridEXRow row = this.ParentRow;

			// Climbs ancestors until one is a record or belongs to this row's table.
			while ((row.RowType != RowType.Record && row.Table != this.Table))
			{
				row = row.ParentRow;
			}
			return row;
		}

		internal void AddTotalTable(GridEXTable r)
		{
			// The list is created on the first add; adding the same table twice stores it twice.
			if (this.totalTables == null)
			{
				this.totalTables = new ArrayList();
			}

			this.totalTables.Add(r);
		}

		internal bool HasTotalTable(GridEXTable r)
		{
			if (this.totalTables == null)
			{
				return false;
			}

			return this.totalTables.Contains(r);
		}

		/// <summary>
		/// Calculates the number of visible records contained in this row.
		/// </summary>
		internal static int GetVisibleRecordCount(JanusRow r)
		{
			// Group and table rows count the visible data rows of their own table. Data rows add
			// up the visible data rows of every child table. Other rows count 0. Example: child
			// tables with 3 visible plus 1 hidden and with 2 visible give 5.
			if (r is JanusGroupRow || r is JanusTableRow)
			{
				int records = 0;
				foreach (JanusRow row in r.GetDataRows(r.Table))
				{
					if (row.Visible)
					{
						records++;
					}
				}

				return records;
			}
			else if (r is JanusDataRow)
			{
				int records = 0;

				GridEXTable table = r.Table as GridEXTable;
				foreach (GridEXTable child in table.ChildTables)
				{
					records = records + GridEXRow.GetVisibleRecordCount(r, child);
				}

				return records;
			}

			return 0;
		}

		internal static int GetVisibleRecordCount(JanusRow r, JanusTableBase child)
		{
			int records = 0;
			foreach (JanusRow row in r.GetDataRows(child))
			{
				if (row.Visible)
				{
					records++;
				}
			}
			return records;
		}

		/// <summary>
		/// Same split as GetVisibleRecordCount, but hidden rows count too.
		/// </summary>
		internal static int CountRecords(JanusRow r)
		{
			if (r is JanusGroupRow || r is JanusTableRow)
			{
				JanusRow[] rows = r.GetDataRows(r.Table);
				return rows.Length;
			}
			else if (r is JanusDataRow)
			{
				int records = 0;
				GridEXTable table = r.Table as GridEXTable;
				foreach (GridEXTable child in table.ChildTables)
				{
					records = records + GridEXRow.CountRecords(r, child);
				}

				return records;
			}
			return 0;
		}

		internal static int CountRecords(JanusRow r, JanusTableBase child)
		{
			JanusRow[] rows = r.GetDataRows(child);
			return rows.Length;
		}

		/// <summary>
		/// Recursion to get the non-virtual child rows of this row.
		/// </summary>
		internal static JanusRow[] GetNonVirtualChildRows(JanusRow r)
		{
			// Replaces every virtual child with its non-virtual descendants at any depth, unlike
			// GetGridChildRows, which flattens one level and filters by table type.
			JanusRow[] rows = r.GetChildRows();
			if (rows != null && rows.Length > 0)
			{
				ArrayList vrows = new ArrayList();
				foreach (JanusRow row in rows)
				{
					if (row.IsVirtualRow())
					{
						vrows.AddRange(GridEXRow.GetNonVirtualChildRows(row));
					}
					else
					{
						vrows.Add(row);
					}
				}

				return (JanusRow[])vrows.ToArray(typeof (JanusRow));
			}

			return new JanusRow[]{};
		}

		public int GetRecordCount()
		{
			return GridEXRow.CountRecords(this.logicalRow);
		}

		public int GetRecordCount(GridEXTable table)
		{
			return GridEXRow.CountTableRecords(this.logicalRow, table);
		}

		internal static int CountTableRecords(JanusRow r, JanusTableBase child)
		{
			// Group rows of the given table are entered recursively, and data rows are counted at
			// each level. Group rows of other tables are neither entered nor counted.
			int records = 0;
			foreach (JanusRow row in r.GetChildRows())
			{
				if (row.Table == child && row is JanusGroupRow)
				{
					records = records + GridEXRow.CountTableRecords(row, child);
				}
				else
					if (row is JanusDataRow)
				{
					records++;
				}
			}
			return records;
		}

		internal int CountDataRows(GridEXTable table, bool considexpanded)
		{
			// With considexpanded false, every data row of the table under this row is counted;
			// with true, only rows whose Visible is true.
			JanusRow[] rows = this.logicalRow.GetDataRows(table);
			if (!considexpanded)
			{
				return rows.Length;
			}

			int matchcount = 0;
			for (int i = 0; i < rows.Length; i++)
			{
				if (considexpanded)
				{
					if (rows[i].Visible)
					{
						matchcount++;
					}
				}
			}

			return matchcount;
		}

		internal int GetExpandedHeight()
		{
			// Counts this row plus, when it is expanded, the expanded height of every child,
			// recursively. Example: an expanded header with two collapsed children gives 3.
			int rowcount = 0;
			if (this.Expanded)
			{
				GridEXRow[] rows = this.GetChildRows();
				foreach (GridEXRow row in rows)
				{
					rowcount += row.GetExpandedHeight();
				}
			}

			return rowcount + 1;
		}

		internal int GetExpandedHeight(GridEXRow[] rows)
		{
			int height = 0;

			if (this.Expanded)
			{
				foreach (GridEXRow row in rows)
				{
					if (row.ParentRow != null && row.ParentRow == this)
					{
						height += row.GetExpandedHeight(rows);
						return height;
					}
				}
			}

			return height + 1;
		}

		internal object GetValue(string name)
		{
			return this.GetFieldValue(name);
		}

		internal object GetCellValue(GridEXColumn column)
		{
			// A null column gives null. Otherwise the cell's Value is returned, and the cell
			// collection is created on first use.
			if (column == null)
			{
				return null;
			}

			return this.Cells[column].Value;
		}

		internal GridEXRow GetFirstRecordParent(GridEXTable Table)
		{
			// Looks at the children in the table in order and skips rows that are neither records
			// nor group headers. The first record makes this row the answer, and the first group
			// header is searched instead. Children without either throw
			// ArgumentOutOfRangeException.
			GridEXRow[] rows = this.GetChildRows(Table);
			foreach (GridEXRow r in rows)
			{
				if (r.RowType == RowType.GroupHeader)
				{
					return r.GetFirstRecordParent(Table);
				}

				if (r.RowType == RowType.Record)
				{
					return this;
				}
			}

			throw new ArgumentOutOfRangeException();
		}

		private object SaveStyleState(GridEXFormatStyle rowStyle)
		{
			// No state is saved for a missing style, when rowStyle.y() is true, or for an empty
			// style; otherwise the style's own saved view state is returned.
			if (rowStyle == null)
			{
				return null;
			}

			if (rowStyle.y())
			{
				return null;
			}
			else if (rowStyle.IsEmpty)
			{
				return null;
			}
			else
			{
				return ((IStateManager)rowStyle).SaveViewState();
			}
		}



		void IStyleClassOwner.RegenerateStyleClass()
		{
		}

		void IStyleClassOwner.AddDesignStyleAttributes(HtmlTextWriter output)
		{
			// Adds the current style class's attributes, so a style class must already be
			// assigned.
			this.styleClass.StyleSheet.AddAttributesToRender(output);
		}

		void IStyleClassOwner.AddDesignChildStyleAttributes(HtmlTextWriter output)
		{
		}

		void IStyleClassOwner.ApplyDesignStyleSheet()
		{
		}

		bool IStyleClassOwner.ConditionalFormatting
		{
			get
			{
				return this.conditionalFormatting;
			}
		}

		bool IStyleClassOwner.IsRegistered
		{
			get
			{
				return this.isRegistered;
			}
		}

		void IStyleClassOwner.BeginFormatCondition()
		{
			// Starts a pass. The condition style is created by the first non-empty
			// ApplyFormatCondition, so a pass where nothing applies leaves it null.
			this.conditionalFormatting = true;
			this.conditionStyle = null;
		}

		void IStyleClassOwner.EndFormatCondition()
		{
			// With no applied style nothing is rebuilt, but both flags below are still reset, so
			// every Begin is closed by this call.
			if (this.conditionStyle != null)
			{
				GridEXFormatStyle formatStyle = null;
				// First check to see if the StyleClass is the RowStyle class
				if (this.styleClass.StyleType == StyleType.Row)
				{
					// When the class is a Row class owned by the row, the condition is merged into
					// it directly. The selected class's style is then rebuilt from the condition
					// style combined with the previous selected style through a(…, false).
					this.styleClass.StyleSheet.MergeWith(this.conditionStyle);

					formatStyle = new GridEXFormatStyle(this.conditionStyle);
					formatStyle.MergeWithEx(this.selectedStyleClass.StyleSheet, false);
					this.selectedStyleClass.StyleSheet = formatStyle;
				}
				else
				{
					// See if this combination already exists
					InternalStyleBase oldStyleClass = this.styleClass;
					int index = -1;

					// Otherwise a registered RowCondition class with an equal style is looked up,
					// so rows with identical condition results share one class.
					this.styleClass = this.StyleManager.GetTable().FindStyleClass(StyleType.RowCondition, new GridEXFormatStyle(this.conditionStyle));
					if (this.styleClass == null)
					{
						// A Row class that is being replaced is handed to the style manager's ReleaseStyleClass
						// before the new condition class is registered.
						if (oldStyleClass != null && oldStyleClass.StyleType == StyleType.Row)
						{
							this.StyleManager.GetTable().ReleaseStyleClass(oldStyleClass);
						}
						formatStyle = new GridEXFormatStyle(this.conditionStyle);
						this.styleClass = new InternalStyleBase(this, formatStyle, StyleType.RowCondition, null);
						this.StyleManager.GetTable().RegisterStyleClass(this.styleClass);

						// Generated names use the table prefix from e() plus either a new index
						// from the style manager or the condition key supplied by
						// ApplyFormatConditions. Custom classes keep the CSS class of the
						// condition style.
						if (!this.styleClass.IsCustomClass)
						{
							if (this.conditionKey.Length == 0)
							{
								index = this.StyleManager.GetTable().GetStyleClassNumber(this.styleClass, this);
								this.styleClass.ClassName = string.Format(global::a.asl("ᓤᒙᓦᓈᓛᓘᓠᓌᓘᓗᓍᓒᓝᓒᓘᓗᓤᒚᓦ"), this.Table.GetClientKey(), index.ToString());
							}
							else
							{
								this.styleClass.ClassName = string.Format(global::a.asl("ᓤᒙᓦᓈᓛᓘᓠᓌᓘᓗᓍᓒᓝᓒᓘᓗᓤᒚᓦ"), this.Table.GetClientKey(), this.conditionKey);
							}
						}
						else
						{
							this.styleClass.ClassName = formatStyle.CssClass;
						}

						// Generated names go through GridEXHelper.ToClientName unless GridEX.AllowRegisterOnClick() is true, and the
						// selected names below follow the same rule.
						if (!this.GridEX.AllowRegisterOnClick() && !this.styleClass.IsCustomClass)
						{
							this.styleClass.ClassName = GridEXHelper.ToClientName(this.styleClass.ClassName);
						}

						// Group rows have a parent element and a child element
						if (this.RowType == RowType.GroupHeader)
						{
							if (!this.styleClass.IsCustomClass)
							{
								this.styleClass.StyleSheet.DrawsGroupBorder = (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003);
								this.styleClass.ChildClassName = string.Format(global::a.asl("ᓤᒙᓦᓈᓛᓘᓠᓌᓘᓗᓍᓒᓝᓒᓘᓗᓌᓑᓒᓕᓍᓤᒚᓦ"), this.Table.GetClientKey(), index.ToString());
							}
							else
							{
								this.styleClass.ChildClassName = string.Format(global::a.asl("ᓤᒙᓦᓈᓛᓘᓠᓌᓘᓗᓍᓒᓝᓒᓘᓗᓌᓑᓒᓕᓍ"), this.styleClass.ClassName);
							}
						}

						// Check now if the selected style derives from this style
						if (!this.selectedStyleClass.StyleSheet.Z())
						{
							formatStyle = new GridEXFormatStyle(this.conditionStyle);
							formatStyle.MergeWithEx(this.selectedStyleClass.StyleSheet, false);
							this.selectedStyleClass = new InternalStyleBase(this, formatStyle, StyleType.SelectedRow, null);
							this.selectedStyleClass.ClassName = string.Format(global::a.asl("ᓤᒙᓦᓈᓜᓎᓕᓎᓌᓝᓎᓍ"), this.styleClass.ClassName);
							if (!this.GridEX.AllowRegisterOnClick())
							{
								this.selectedStyleClass.ClassName = GridEXHelper.ToClientName(this.selectedStyleClass.ClassName);
							}
							this.StyleManager.GetTable().RegisterStyleClass(this.selectedStyleClass);
						}
					}
					else
					{
						if (oldStyleClass != null && oldStyleClass.StyleType == StyleType.Row)
						{
							this.StyleManager.GetTable().ReleaseStyleClass(oldStyleClass);
						}

						if (!this.selectedStyleClass.StyleSheet.Z())
						{
							formatStyle = new GridEXFormatStyle(this.conditionStyle);
							formatStyle.MergeWithEx(this.selectedStyleClass.StyleSheet, false);

							// Among registered selected classes with the same style, the first
							// whose name contains this class name is reused, so the selected
							// variant stays tied to this condition class. A new one is registered
							// when none matches.
							InternalStyleBase[] stFormatStyles = this.StyleManager.GetTable().beq(StyleType.SelectedRow, formatStyle);
							this.selectedStyleClass = null;
							foreach (InternalStyleBase sc in stFormatStyles)
							{
								if (sc.ClassName.IndexOf(this.styleClass.ClassName, StringComparison.Ordinal) >= 0)
								{
									this.selectedStyleClass = sc;
									break;
								}
							}
							if (this.selectedStyleClass == null)
							{
								this.selectedStyleClass = new InternalStyleBase(this, formatStyle, StyleType.SelectedRow, null);
								this.selectedStyleClass.ClassName = string.Format(global::a.asl("ᓤᒙᓦᓈᓜᓎᓕᓎᓌᓝᓎᓍ"), this.styleClass.ClassName);
								if (!this.GridEX.AllowRegisterOnClick())
								{
									this.selectedStyleClass.ClassName = GridEXHelper.ToClientName(this.selectedStyleClass.ClassName);
								}
								this.StyleManager.GetTable().RegisterStyleClass(this.selectedStyleClass);
							}
						}
					}

					// Cell passes opened by ApplyFormatConditions end only after the row's
					// condition class is settled.
					if (this.conditionCells != null)
					{
						for (int i = 0; i < this.conditionCells.Count; i++)
						{
							GridEXCell gridexcell = (GridEXCell)this.conditionCells[i];
							((IStyleClassOwner)gridexcell).EndFormatCondition();
						}
					}
				}
				// Group headers are skipped here, as in ResetStyle, because their cells get no
				// style classes.
				if (this.RowType != RowType.GroupHeader)
				{
					// Regenerate the style class of the cells to consider
					// the style derived from this row.
					foreach (GridEXCell cell in this.Cells)
					{
						((IStyleClassOwner)cell).RegenerateStyleClass();
					}
				}
			}

			// Both are reset whatever branch ran, so the next BeginFormatCondition starts clean.
			this.conditionalFormatting = false;
			this.conditionStyle = null;
		}

		void IStyleClassOwner.ApplyFormatCondition(GridEXFormatStyle style, bool merge)
		{
			// Empty styles are ignored. The first non-empty condition copies the current class
			// style as the base of the pass, and styles are merged into that copy only when merge
			// is true.
			if (!style.IsEmpty)
			{
				// The condition style starts from the current style class values,
				// then each condition is merged into it.
				if (this.conditionStyle == null)
				{
					this.conditionStyle = new GridEXFormatStyle(this.styleClass.StyleSheet);
				}

				if (merge)
				{
					this.conditionStyle.MergeWith(style);
				}
			}
		}

		InternalStyleBase IStyleClassOwner.SelectedStyleClass
		{
			get
			{
				return this.selectedStyleClass;
			}
		}

		InternalStyleBase IStyleClassOwner.StyleClass
		{
			get
			{
				return this.styleClass;
			}
		}

		void IStyleClassOwner.SetSelectedStyleClass(InternalStyleBase selectedstyleclass)
		{
			this.selectedStyleClass = selectedstyleclass;
		}

		void IStyleClassOwner.SetStyleClass(InternalStyleBase styleclass)
		{
			this.styleClass = styleclass;
		}

		void IStyleClassOwner.SetStyleClass()
		{
			// Three cases: a custom RowStyle (Z() true) reuses or registers a class keyed by that
			// style; a non-empty, non-custom RowStyle is merged into the table's default for this
			// row type; an empty RowStyle takes the shared classes of the style manager.
			if (this.HasCustomStyle)
			{
				InternalStyleBase oldStyleClass = this.styleClass;
				// A registered Row class with an equal style is reused. In both outcomes the
				// previous class is passed to ReleaseStyleClass before it is replaced.
				this.styleClass = this.StyleManager.GetTable().a(StyleType.Row, this.RowStyle);
				if (this.styleClass == null)
				{
					if (oldStyleClass != null)
					{
						this.StyleManager.GetTable().ReleaseStyleClass(oldStyleClass);
					}
					this.styleClass = new InternalStyleBase(this, this.RowStyle, StyleType.Row, null);
					this.styleClass.ClassName = this.RowStyle.CssClass;
					this.StyleManager.GetTable().RegisterStyleClass(this.styleClass);
				}
				else if (oldStyleClass != null)
				{
					this.StyleManager.GetTable().ReleaseStyleClass(oldStyleClass);
				}

				// Selected classes are the table's shared ones for records and for group headers; other
				// row types keep their current selected class.
				if (this.RowType == RowType.Record)
				{
					this.selectedStyleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.SelectedRowDefault);
				}
				else
					if (this.RowType == RowType.GroupHeader)
				{
					this.selectedStyleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.SelectedGroupRowDefault);
				}

				// Cells are styled after the row's class is chosen. Column-set layouts include
				// every cell placed in a set, visible or not, while column layouts include only
				// cells of visible columns.
				if (this.RowType != RowType.GroupHeader)
				{
					foreach (GridEXCell cell in this.Cells)
					{
						if (this.Table.CellLayoutMode == CellLayoutMode.UseColumnSets)
						{
							if (cell.Column.ColumnSet != null)
							{
								((IStyleClassOwner)cell).SetStyleClass();
							}
						}
						else
							if (cell.Column.Visible)
						{
							((IStyleClassOwner)cell).SetStyleClass();
						}
					}
				}
			}
			else
				if (!this.IsStyleEmpty)
			{
				GridEXFormatStyle defaultstyle = null;

				// Defaults are looked up in the grid's style table by the table prefix from e()
				// plus a fixed suffix for each row type. Filter rows use a key without the prefix,
				// and alternate records have their own entry.
				switch (this.RowType)
				{
					case RowType.NewRecord:
						defaultstyle = new GridEXFormatStyle(this.GridEX.InternalFormatStyles[this.Table.GetClientKey() + global::a.asl("ᓗᓎᓠᓛᓎᓌᓘᓛᓍ")]);
						break;
					case RowType.Record:
						if (this.IsAlternate)
						{
							defaultstyle = new GridEXFormatStyle(this.GridEX.InternalFormatStyles[this.Table.GetClientKey() + global::a.asl("ᓊᓕᓝ")]);
						}
						else
						{
							defaultstyle = new GridEXFormatStyle(this.GridEX.InternalFormatStyles[this.Table.GetClientKey() + global::a.asl("ᓛᓘᓠ")]);
						}
						break;
					case RowType.GroupHeader:
						defaultstyle = new GridEXFormatStyle(this.GridEX.InternalFormatStyles[this.Table.GetClientKey() + global::a.asl("ᓐᓛᓘᓞᓙᓛᓘᓠ")]);
						break;
					case RowType.GroupFooter:
						defaultstyle = new GridEXFormatStyle(this.GridEX.InternalFormatStyles[this.Table.GetClientKey() + global::a.asl("ᓐᓛᓘᓞᓙᓝᓘᓝᓊᓕᓛᓘᓠ")]);
						break;
					case RowType.TotalRow:
						defaultstyle = new GridEXFormatStyle(this.GridEX.InternalFormatStyles[this.Table.GetClientKey() + global::a.asl("ᓝᓘᓝᓊᓕ")]);
						break;
					case RowType.FilterRow:
						defaultstyle = new GridEXFormatStyle(this.GridEX.InternalFormatStyles[global::a.asl("ᓏᓒᓕᓝᓎᓛ")]);
						break;
				}
				if (defaultstyle != null)
				{
					// RowStyle is merged into the copy of the default, so the grid's stored
					// default is not changed.
					defaultstyle.MergeWith(this.RowStyle);
				}

				// Looks for a registered Row class with this style for this row type. Only when
				// none exists is a row-specific class created, with a name built from
				// ClientObjectName.
				this.styleClass = this.StyleManager.GetTable().FindRowStyleClass(StyleType.Row, defaultstyle, this.RowType);
				if (this.styleClass == null)
				{
					this.styleClass = new InternalStyleBase(this, defaultstyle, StyleType.Row, null);
					this.styleClass.ClassName = string.Format(global::a.asl("ᓤᒙᓦᒻᒸ"), this.ClientObjectName);
					if (!this.GridEX.AllowRegisterOnClick())
					{
						this.styleClass.ClassName = GridEXHelper.ToClientName(this.styleClass.ClassName);
					}

					// The child class name that applies to conform to the Outlook or Real style
					if (this.RowType == RowType.GroupHeader)
					{
						// Group headers also get a child class name, built from the same client
						// name.
						this.styleClass.ChildClassName = string.Format(global::a.asl("ᓤᒙᓦᒻᒸᒬ"), this.ClientObjectName);
					}
					this.StyleManager.GetTable().RegisterStyleClass(this.styleClass);
					// Creates the selected version of the style class.
					// get a new instance of the same style
					defaultstyle = new GridEXFormatStyle(defaultstyle);

					// Applies the selected style
					defaultstyle.MergeWith(this.GridEX.InternalFormatStyles[global::a.asl("ᓜᓎᓕᓎᓌᓝᓎᓍ")]);
					this.selectedStyleClass = new InternalStyleBase(this, defaultstyle, StyleType.SelectedRow, null);
					this.selectedStyleClass.ClassName = string.Format(global::a.asl("ᓤᒙᓦᒻᒸᒼ"), this.ClientObjectName);
					if (!this.GridEX.AllowRegisterOnClick())
					{
						this.selectedStyleClass.ClassName = GridEXHelper.ToClientName(this.selectedStyleClass.ClassName);
					}
					this.StyleManager.GetTable().RegisterStyleClass(this.selectedStyleClass);

					if (this.RowType == RowType.GroupFooter ||
						this.RowType == RowType.Record ||
						this.RowType == RowType.NewRecord ||
						this.RowType == RowType.TotalRow ||
						this.RowType == RowType.FilterRow)
					{
						// Now apply the style to cells to reinforce 
						// inherit properties linking
						foreach (GridEXCell cell in this.Cells)
						{
							if (this.Table.CellLayoutMode == CellLayoutMode.UseColumnSets)
							{
								if (cell.Column.ColumnSet != null)
								{
									((IStyleClassOwner)cell).SetStyleClass();
								}
							}
							else
								if (cell.Column.Visible)
							{
								((IStyleClassOwner)cell).SetStyleClass();
							}
						}
					}
				}
				else
				{
					// Applies the selected style
					defaultstyle = new GridEXFormatStyle(defaultstyle);
					// A shared normal class was found, so only the selected variant is looked up
					// by style and row type, or created and registered.
					defaultstyle.MergeWith(this.GridEX.InternalFormatStyles[global::a.asl("ᓜᓎᓕᓎᓌᓝᓎᓍ")]);

					this.selectedStyleClass = this.StyleManager.GetTable().FindRowStyleClass(StyleType.SelectedRow, defaultstyle, this.RowType);
					if (this.selectedStyleClass == null)
					{
						this.selectedStyleClass = new InternalStyleBase(this, defaultstyle, StyleType.SelectedRow, null);
						this.selectedStyleClass.ClassName = string.Format(global::a.asl("ᓤᒙᓦᒻᒸᒼ"), this.ClientObjectName);
						if (!this.GridEX.AllowRegisterOnClick())
						{
							this.selectedStyleClass.ClassName = GridEXHelper.ToClientName(this.selectedStyleClass.ClassName);
						}
						this.StyleManager.GetTable().RegisterStyleClass(this.selectedStyleClass);
					}

					if (this.RowType == RowType.GroupFooter ||
						this.RowType == RowType.Record ||
						this.RowType == RowType.NewRecord ||
						this.RowType == RowType.TotalRow ||
						this.RowType == RowType.FilterRow)
					{
						// Now apply the style to cells to reinforce 
						// inherit properties linking
						foreach (GridEXCell cell in this.Cells)
						{
							if (this.Table.CellLayoutMode == CellLayoutMode.UseColumnSets)
							{
								if (cell.Column.ColumnSet != null)
								{
									((IStyleClassOwner)cell).SetStyleClass();
								}
							}
							else
								if (cell.Column.Visible)
							{
								((IStyleClassOwner)cell).SetStyleClass();
							}
						}
					}
				}
			}
			else
			{
				// Empty style: the table's shared default classes are used. Records choose the
				// alternate or plain row class through IsAlternate, headers use the group row class
				// with its selected class, and footer, new-record, total and filter rows use their
				// kind's class, each with the selected row class.
				if (this.RowType == RowType.Record)
				{
					if (this.IsAlternate)
					{
						this.styleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.AlternateRowDefault);
					}
					else
					{
						this.styleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.RowDefault);
					}
					this.selectedStyleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.SelectedRowDefault);
				}
				else
					if (this.RowType == RowType.GroupHeader)
				{
					this.styleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.GroupRowDefault);
					this.selectedStyleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.SelectedGroupRowDefault);
				}
				else
					if (this.RowType == RowType.GroupFooter)
				{
					this.styleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.GroupFooterRowDefault);
					this.selectedStyleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.SelectedRowDefault);
				}
				else
					if (this.RowType == RowType.NewRecord)
				{
					this.styleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.NewRecordDefault);
					this.selectedStyleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.SelectedRowDefault);
				}
				else
					if (this.RowType == RowType.TotalRow)
				{
					this.styleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.TotalRowDefault);
					this.selectedStyleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.SelectedRowDefault);
				}
				else
					if (this.RowType == RowType.FilterRow)
				{
					this.styleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.FilterDefault);
					this.selectedStyleClass = this.StyleManager.GetTable().StyleClasses.GetFirst(StyleType.SelectedRowDefault);
				}
				if (this.RowType == RowType.GroupFooter ||
					this.RowType == RowType.Record ||
					this.RowType == RowType.NewRecord ||
					this.RowType == RowType.TotalRow ||
					this.RowType == RowType.FilterRow)
				{
					// Now apply the style to cells to reinforce 
					// inherit properties linking
					foreach (GridEXCell cell in this.Cells)
					{
						if (this.Table.CellLayoutMode == CellLayoutMode.UseColumnSets)
						{
							if (cell.Column.ColumnSet != null)
							{
								((IStyleClassOwner)cell).SetStyleClass();
							}
						}
						else
							if (cell.Column.Visible)
						{
							((IStyleClassOwner)cell).SetStyleClass();
						}
					}
				}
			}
		}

		void IStyleClassOwner.RegisterSelectedStyleSheetDefinition(StringBuilder styledefinition)
		{
			// Writes CSS only for a SelectedRow class and only while GridEX.IsCustom is false. Shared
			// selected classes from the style manager are of this type as well, so every row using
			// one of them writes its rule.
			if (this.selectedStyleClass.StyleType == StyleType.SelectedRow)
			{
				if (this.GridEX.IsCustom)
				{
					return;
				}

				string mainbackgroundcolor;
				GridEXFormatStyle formatstyle;

				if (this.RowType == RowType.GroupHeader)
				{
					mainbackgroundcolor = string.Empty;

					// The background text comes from ad() when GridEX.HasDownLevelVisualStyle is true and from b(true)
					// otherwise.
					if (this.GridEX.HasDownLevelVisualStyle)
					{
						mainbackgroundcolor = this.selectedStyleClass.StyleSheet.GetDownLevelCssText();
					}
					else
					{
						mainbackgroundcolor = this.selectedStyleClass.StyleSheet.b(true);
					}

					styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), this.selectedStyleClass.ClassName, mainbackgroundcolor);

					// If the style doesn't contain a background color to overwrite the one
					// inherited from the main style, extra css definitions are applied
					if (!this.selectedStyleClass.StyleSheet.HasOwnBackColor())
					{
						styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒽᒭᒉᓤᒚᓦ"), this.selectedStyleClass.ClassName, this.selectedStyleClass.StyleSheet.GetColorsCssText());
					}

					// Under GridEX.HasDownLevelVisualStyle only the header rule, a fixed rule and two derived selector
					// rules are written, and the method returns before the parent and child rules.
					if (this.GridEX.HasDownLevelVisualStyle)
					{
						mainbackgroundcolor = global::a.asl("ᓤᓑᓎᓒᓐᓑᓝᒣᒚᒙᒙᒎᒤᓦ");
						styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒽᒪᒫᒵᒮᒉᓤᒚᓦ"), this.selectedStyleClass.ClassName, mainbackgroundcolor);

						mainbackgroundcolor = global::a.asl("ᓤᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣ") + ColorTranslator.ToHtml(this.selectedStyleClass.StyleSheet.BackColor) + global::a.asl("ᒤᓌᓘᓕᓘᓛᒣ") + ColorTranslator.ToHtml(this.selectedStyleClass.StyleSheet.ForeColor) + global::a.asl("ᒤᓦ");
						styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒗᓐᓛᓘᓞᓙᒱᓎᓊᓍᓎᓛᒬᓑᓒᓕᓍᒉᓤᒚᓦ"), this.selectedStyleClass.ClassName, mainbackgroundcolor);

						styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒗᓐᓛᓘᓞᓙᒱᓎᓊᓍᓎᓛᒪᓌᓝᓒᓘᓗᒉᓤᒚᓦ"), this.selectedStyleClass.ClassName, mainbackgroundcolor);
						return;
					}

					// Prepares a new style to define the style of the parent object
					formatstyle = new GridEXFormatStyle(this.selectedStyleClass.StyleSheet);
					// The parent rule removes one border and sets padding: a fixed value when d()
					// is false, otherwise one of three fixed values chosen by GridEX.HasSchemeItems and the
					// Outlook2003 visual style.
					formatstyle.SetStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), global::a.asl("ᒙᓙᓡᒉᓗᓘᓗᓎ"));

					if (!formatstyle.HasLeftBorder())
					{
						formatstyle.SetStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒖᓕᓎᓏᓝ"), global::a.asl("ᒚᓙᓡ"));
					}
					else
					{
						if (this.GridEX.HasSchemeItems)
						{
							if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
							{
								formatstyle.SetStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒖᓕᓎᓏᓝ"), global::a.asl("ᒜᓙᓡ"));
							}
							else
							{
								formatstyle.SetStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒖᓕᓎᓏᓝ"), global::a.asl("ᒝᓙᓡ"));
							}
						}
						else
						{
							formatstyle.SetStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒖᓕᓎᓏᓝ"), global::a.asl("ᒛᓙᓡ"));
						}
					}

					// The same declarations are written for two selectors, each built from the
					// table prefix and a different fixed suffix.
					styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒗᓤᒚᓦᒉᓤᒛᓦ"), this.selectedStyleClass.ClassName, this.Table.GetClientKey() + global::a.asl("ᒰᒱᒪ"), formatstyle.ac());

					styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒗᓤᒚᓦᒉᓤᒛᓦ"), this.selectedStyleClass.ClassName, this.Table.GetClientKey() + global::a.asl("ᒰᒱᒳ"), formatstyle.ac());

					// Prepares a new style to define the style of the child object
					formatstyle = new GridEXFormatStyle(this.selectedStyleClass.StyleSheet);
					// The child rule removes one border, sets text alignment when GridEX.RightToLeft is
					// true and vertical alignment for Outlook2003, and targets this row's child
					// class name.
					formatstyle.SetStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), global::a.asl("ᒙᓙᓡᒉᓗᓘᓗᓎ"));

					if (this.GridEX.RightToLeft)
					{
						formatstyle.SetStyleAttribute(global::a.asl("ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), global::a.asl("ᓛᓒᓐᓑᓝ"));
					}

					if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
					{
						formatstyle.VerticalAlign = global::a.asl("ᓖᓒᓍᓍᓕᓎ");
					}

					styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒗᓤᒚᓦᒉᓤᒛᓦ"), this.selectedStyleClass.ClassName, this.styleClass.ChildClassName, formatstyle.ac());
				}
				else if (this.RowType != RowType.Record || ((this.RowType == RowType.Record) && !this.Table.o()))
				{
					string definition = string.Empty;

					if (!this.GridEX.HasDownLevelVisualStyle)
					{
						definition = this.selectedStyleClass.StyleSheet.ac();
					}
					else
					{
						definition = this.selectedStyleClass.StyleSheet.GetDownLevelCssText();
					}

					styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), this.selectedStyleClass.ClassName, definition);
				}
				else if (this.RowType == RowType.Record && this.Table.o())
				{
					string definition = string.Empty;

					if (!this.GridEX.HasDownLevelVisualStyle)
					{
						definition = this.selectedStyleClass.StyleSheet.ac();
					}
					else
					{
						definition = this.selectedStyleClass.StyleSheet.GetDownLevelCssText();
					}

					styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒽᒭᒉᒽᒪᒫᒵᒮᒉᓤᒚᓦ"), this.selectedStyleClass.ClassName, definition);

					// For expandable preview rows another rule targets RowControl.GetTableControl(). Under
					// GridEX.HasDownLevelVisualStyle the style's BackColorInCssText flag is turned off only while GetDownLevelCssText() builds the
					// text, and then turned back on.
					if (this.Table.PreviewRow && this.Table.ExpandablePreviewRows)
					{
						if (!this.GridEX.HasDownLevelVisualStyle)
						{
							definition = this.selectedStyleClass.StyleSheet.ac();
						}
						else
						{
							this.selectedStyleClass.StyleSheet.BackColorInCssText = false;
							definition = this.selectedStyleClass.StyleSheet.GetDownLevelCssText();
							this.selectedStyleClass.StyleSheet.BackColorInCssText = true;
						}

						styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒗᓤᒚᓦᒉᓤᒛᓦ"), this.selectedStyleClass.ClassName, this.RowControl.GetTableControl(), definition);
					}
				}
			}
		}

		void IStyleClassOwner.RegisterStyleSheetDefinition(StringBuilder styledefinition)
		{
			// Nothing is written while GridEX.IsCustom is true, but the row is still marked registered
			// at the end.
			if (!this.GridEX.IsCustom)
			{
				string mainbackgroundcolor;
				GridEXFormatStyle formatstyle;

				if (this.RowType == RowType.GroupHeader)
				{
					// Only allow to overwrite the styles, if this object
					// doesn't contain a custom style sheet.
					if (!this.styleClass.IsCustomClass || this.GridEX.HasDownLevelVisualStyle)
					{
						mainbackgroundcolor = string.Empty;

						if (this.GridEX.HasDownLevelVisualStyle)
						{
							// Under GridEX.HasDownLevelVisualStyle the back color of the class style is cleared before
							// the rule is built. This changes the style object of the class
							// itself, which other rows sharing the class also use.
							this.styleClass.StyleSheet.BackColor = Color.Empty;
							mainbackgroundcolor = this.styleClass.StyleSheet.GetDownLevelCssText();
						}
						else
						{
							mainbackgroundcolor = this.styleClass.StyleSheet.b(true);
						}
						styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), this.styleClass.ClassName, mainbackgroundcolor);

						// If the style doesn't contain a background color to overwrite the one
						// inherited from the main style, extra css definitions are applied
						if (!this.styleClass.StyleSheet.HasOwnBackColor())
						{
							styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒽᒭᒉᓤᒚᓦ"), this.styleClass.ClassName, this.styleClass.StyleSheet.GetColorsCssText());
						}

						if (!this.GridEX.HasDownLevelVisualStyle)
						{
							// Prepares a new style to define the style of the child object
							formatstyle = new GridEXFormatStyle(this.styleClass.StyleSheet);
							InternalStyleBase.GetGradientColor(formatstyle, this.GridEX.RightToLeft, this.styleClass.StyleSheet.DrawsGroupBorder);

							if (!this.GridEX.RightToLeft)
							{
								formatstyle.SetStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), global::a.asl("ᒙᓙᓡᒉᓗᓘᓗᓎ"));
							}
							else if (this.GridEX.RightToLeft || this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
							{
								formatstyle.SetStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), global::a.asl("ᒙᓙᓡᒉᓗᓘᓗᓎ"));
							}

							InternalStyleBase sk = this.selectedStyleClass;

							// For each of three border sides that this style has and the selected
							// style lacks, a border is added using the selected style's width and
							// border style with this style's back color.
							if (formatstyle.HasTopBorder() && !sk.StyleSheet.HasTopBorder())
							{
								formatstyle.SetStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙ"), string.Format(global::a.asl("ᓤᒙᓦᒉᓤᒚᓦᒉᓤᒛᓦ"), sk.StyleSheet.GetTopBorderWidth().ToString(), sk.StyleSheet.BorderStyle, ColorTranslator.ToHtml(formatstyle.BackColor)));
							}
							if (formatstyle.HasBottomBorder() && !sk.StyleSheet.HasBottomBorder())
							{
								formatstyle.SetStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), string.Format(global::a.asl("ᓤᒙᓦᒉᓤᒚᓦᒉᓤᒛᓦ"), sk.StyleSheet.GetBottomBorderWidth().ToString(), sk.StyleSheet.BorderStyle, ColorTranslator.ToHtml(formatstyle.BackColor)));
							}
							if (formatstyle.HasRightBorder() && !sk.StyleSheet.HasRightBorder())
							{
								formatstyle.SetStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), string.Format(global::a.asl("ᓤᒙᓦᒉᓤᒚᓦᒉᓤᒛᓦ"), sk.StyleSheet.GetRightBorderWidth().ToString(), sk.StyleSheet.BorderStyle, ColorTranslator.ToHtml(formatstyle.BackColor)));
							}

							if (this.GridEX.RightToLeft)
							{
								formatstyle.SetStyleAttribute(global::a.asl("ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), global::a.asl("ᓛᓒᓐᓑᓝ"));
							}

							// This one is for the child object
							styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), this.styleClass.ChildClassName, formatstyle.ac());
						}
					}
				}
				else
				{
					// Child Records or TotalRow or FilterRow or NewRecord Row
					if (!this.styleClass.IsCustomClass && !this.styleClass.a())
					{
						if (this.RowType != RowType.Record || ((this.RowType == RowType.Record) && !this.Table.o()))
						{
							string definition = string.Empty;

							if ((this.RowType == RowType.GroupFooter && this.GridEX.HasDownLevelVisualStyle))
							{
								this.styleClass.StyleSheet.BackColor = Color.Empty;
								definition = this.styleClass.StyleSheet.GetDownLevelCssText();
							}
							else if (!this.GridEX.HasDownLevelVisualStyle)
							{
								definition = this.styleClass.StyleSheet.ac();
							}
							else
							{
								definition = this.styleClass.StyleSheet.GetDownLevelCssText();
							}

							styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), this.styleClass.ClassName, definition);
						}
						else if (this.RowType == RowType.Record && this.Table.o())
						{
							string definition = string.Empty;

							if (!this.GridEX.HasDownLevelVisualStyle)
							{
								definition = this.styleClass.StyleSheet.ac();
							}
							else
							{
								definition = this.styleClass.StyleSheet.GetDownLevelCssText();
							}

							styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᒽᒭᒉᒽᒪᒫᒵᒮᒉᓤᒚᓦ"), this.styleClass.ClassName, definition);
						}

						this.styleClass.a(true);
					}
				}
			}

			this.isRegistered = true;
		}

		/// <summary>
		/// Gets the last group header row among the child rows in the current page.
		/// </summary>
		internal GridEXRow LastGroupHeader
		{
			get
			{
				// Only computed when GridEX.IsPagingAllowed() is true. It takes the last group header among this
				// row's direct children in the page rows.
				if (this.lastGroupHeader == null &&
					this.GridEX.IsPagingAllowed())
				{
					// Hierarchical mode
					GridEXRow[] rows = this.GetChildRowsOfType(this.GridEX.GetRowsInPage(), RowType.GroupHeader);
					if (rows.Length > 0)
					{
						this.lastGroupHeader = rows[rows.Length - 1];
						return this.lastGroupHeader;
					}
				}

				return this.lastGroupHeader;
			}
		}

		internal GridEXRow GetLastChildRow(GridEXTable table)
		{
			// Requires GridEX.IsPagingAllowed(); otherwise throws InvalidOperationException.
			if (!this.GridEX.IsPagingAllowed())
			{
				throw new InvalidOperationException();
			}

			if (this.lastChildRows == null)
			{
				// A group header stores its last record on the page under the table passed on the
				// first call. A record stores the last page child of each of its child tables.
				if (this.RowType == RowType.GroupHeader)
				{
					GridEXRow[] localrows = this.GetRecordsInRows(this.GridEX.GetRowsInPage());

					this.lastChildRows = new Hashtable();
					if (localrows.Length > 0)
					{
						this.lastChildRows.Add(table, localrows[localrows.Length - 1]);
					}
				}
				else
					if (this.RowType == RowType.Record)
				{
					this.lastChildRows = new Hashtable();
					foreach (GridEXTable c in this.Table.ChildTables)
					{
						GridEXRow[] localrows = this.GetChildRowsOfTable(this.GridEX.GetRowsInPage(), c);
						if (localrows.Length > 0)
						{
							this.lastChildRows.Add(c, localrows[localrows.Length - 1]);
						}
					}
				}
			}

			return (GridEXRow)this.lastChildRows[table];
		}

		/// <summary>
		/// Applies the format conditions to the row and its cells.
		/// </summary>
		internal void ApplyFormatConditions()
		{
			// A group header gets the group condition style as soon as one child record satisfies
			// the table's GroupCondition. The pass is opened, applied and ended on that first
			// match.
			if (this.RowType == RowType.GroupHeader)
			{
				if (this.Table.UseGroupCondition)
				{
					GridEXFormatCondition condition = this.Table.GroupCondition;

					foreach (GridEXRow row in this.GetChildRecords())
					{
						if (condition.EvaluateRow(row))
						{
							if (!((IStyleClassOwner)this).ConditionalFormatting)
							{
								((IStyleClassOwner)this).BeginFormatCondition();
							}
							((IStyleClassOwner)this).ApplyFormatCondition(condition.FormatStyle, condition.AllowMerge);
							((IStyleClassOwner)this).EndFormatCondition();
							break;
						}
					}
				}
			}

			// Every format condition is tested against a record. Conditions with a TargetColumn
			// open a pass on that cell and build a per-column key, and the rest feed the row's own
			// condition style and key.
			if (this.RowType == RowType.Record)
			{
				this.conditionCells = new ArrayList();
				GridEXCell cell = null;
				string clientKey = string.Empty;
				foreach (GridEXFormatCondition condition in this.Table.FormatConditions)
				{
					if (condition.EvaluateRow(this))
					{
						if (condition.TargetColumn != null)
						{
							cell = this.Cells[condition.TargetColumn];

							if (!((IStyleClassOwner)cell).ConditionalFormatting)
							{
								((IStyleClassOwner)cell).BeginFormatCondition();
								// Each cell is listed once, when its pass opens, so later matches
								// on the same cell only merge into its open pass.
								this.conditionCells.Add(cell);
							}

							if (this.conditionColumnKeys == null)
							{
								this.conditionColumnKeys = new Hashtable();
							}

							string ckey = (string)this.conditionColumnKeys[((JanusCollectionElement)condition.TargetColumn).Index];
							// Keys build up: the first matching condition for a column sets the
							// key from its Key, or from its index when Key is empty, and later
							// matches append their text only when they allow merging. Example: two
							// merging conditions without Key give the first index's text followed
							// by the second's.
							if (ckey == null || ckey == string.Empty)
							{
								if (condition.Key.Length > 0)
								{
									ckey = condition.Key;
								}
								else
								{
									ckey = string.Format(global::a.asl("ᓤᒙᓦ"), ((JanusCollectionElement)condition).Index);
								}
							}
							else
							{
								if (condition.AllowMerge)
								{
									if (condition.Key.Length > 0)
									{
										ckey = ckey + condition.Key;
									}
									else
									{
										ckey = ckey + string.Format(global::a.asl("ᓤᒙᓦ"), ((JanusCollectionElement)condition).Index);
									}
								}
							}

							// The map stays filled while the passes end below and is cleared at
							// the end of this method.
							this.conditionColumnKeys[((JanusCollectionElement)condition.TargetColumn).Index] = ckey;

							((IStyleClassOwner)cell).ApplyFormatCondition(condition.FormatStyle, condition.AllowMerge);
						}
						else
						{
							if (!((IStyleClassOwner)this).ConditionalFormatting)
							{
								((IStyleClassOwner)this).BeginFormatCondition();
							}

							// The row key follows the same rule as the column keys: the first
							// match sets it, and later merging matches append.
							if (clientKey.Length == 0)
							{
								if (condition.Key.Length > 0)
								{
									clientKey = condition.Key;
								}
								else
								{
									clientKey = string.Format(global::a.asl("ᓤᒙᓦ"), ((JanusCollectionElement)condition).Index);
								}
							}
							else
							{
								if (condition.AllowMerge)
								{
									if (condition.Key.Length > 0)
									{
										clientKey = clientKey + condition.Key;
									}
									else
									{
										clientKey = clientKey + string.Format(global::a.asl("ᓤᒙᓦ"), ((JanusCollectionElement)condition).Index);
									}
								}
							}

							((IStyleClassOwner)this).ApplyFormatCondition(condition.FormatStyle, condition.AllowMerge);
						}
					}
				}
				if (((IStyleClassOwner)this).ConditionalFormatting)
				{
					// Alternate rows get a fixed prefix on their key, so their condition class
					// name differs from that of normal rows matching the same conditions.
					if (this.IsAlternate)
					{
						this.conditionKey = string.Format(global::a.asl("ᓊᓕᓝᓤᒙᓦ"), clientKey);
					}
					else
					{
						this.conditionKey = clientKey;
					}

					((IStyleClassOwner)this).EndFormatCondition();
				}
				else
				{
					// Without a row-level match, the cell passes opened above are ended here.
					if (this.conditionCells != null)
					{
						for (int f = 0; f < this.conditionCells.Count; f++)
						{
							((IStyleClassOwner)(GridEXCell)this.conditionCells[f]).EndFormatCondition();
						}
					}
				}
			}

			// Keys only apply to one pass, so both are cleared and the next call starts fresh.
			this.conditionKey = string.Empty;
			if (this.conditionColumnKeys != null)
			{
				this.conditionColumnKeys.Clear();
			}
			this.conditionColumnKeys = null;
		}

		private string GetGroupHeaderTotals()
		{
			string extraGroupCaption = "";
			// Builds the text appended to group captions. Each header total aggregates its column,
			// or the first column when none is set, through GetSubTotal with its filter condition.
			if (this.Table.GroupHeaderTotals.Count > 0)
			{
				foreach (GridEXGroupHeaderTotal gridexgroupheaderTotal in this.Table.GroupHeaderTotals)
				{
					GridEXColumn column = gridexgroupheaderTotal.Column;

					if (column == null && this.Table.Columns.Count > 0)
						column = this.Table.Columns[0];
					if (column != null)
					{
						object subTotal = this.GetSubTotal(column, gridexgroupheaderTotal.AggregateFunction,
							gridexgroupheaderTotal.FilterCondition);
						string strSubTotal;
						if (!JNSBQ.a(subTotal))
						{
							// UseIFormattable applies the format string through IFormattable with
							// JNSBQ.a() as provider; the other mode uses string.Format. Example:
							// format {0} items, value 12, prefix ( and suffix ) give (12 items).
							if (gridexgroupheaderTotal.TotalFormatMode == FormatMode.UseIFormattable)
							{
								if (subTotal is IFormattable && gridexgroupheaderTotal.TotalFormatString.Length > 0)
								{
									strSubTotal = ((IFormattable)subTotal).ToString(gridexgroupheaderTotal.TotalFormatString,
										JNSBQ.a());
								}
								else
								{
									strSubTotal = JNSBQ.azh(subTotal);
								}
							}
							else
							{
								if (gridexgroupheaderTotal.TotalFormatString.Length > 0)
								{
									strSubTotal = string.Format(gridexgroupheaderTotal.TotalFormatString, subTotal);
								}
								else
								{
									strSubTotal = JNSBQ.azh(subTotal);
								}
							}
						}
						else
						{
							strSubTotal = "";
						}
						// Totals that format to empty text, including values for which JNSBQ.a is
						// true, are left out entirely, with no separator.
						if (strSubTotal.Length > 0)
						{
							strSubTotal = gridexgroupheaderTotal.TotalPrefix + strSubTotal;
							strSubTotal = strSubTotal + gridexgroupheaderTotal.TotalSuffix;

							extraGroupCaption = extraGroupCaption + global::a.asl("ᒉ") + strSubTotal;
						}
					}
				}
			}

			return extraGroupCaption;
		}

		/// <summary>
		/// Calculates the totals for a TotalRow by referring to the ParentRow.
		/// </summary>
		internal void CalculateTotals()
		{
			// Fills the cell of each aggregated column with the parent's total for that column,
			// passing false to the cell's SetValue(value, bool). It runs from the constructor, so the
			// parent must be set when the row is wrapped.
			foreach (GridEXColumn c in this.Table.Columns)
			{
				if (c.AggregateFunction != AggregateFunction.None)
				{
					object t = this.logicalRow.ParentRow.GetTotal(c, DataEnumConverter.ConvertIn(c.AggregateFunction));
					this.Cells[((JanusCollectionElement)c).Index].SetValue(t, false);
				}
			}
		}

		internal void ResetStyle()
		{
			// Undoes what SetStyleClass and the condition passes produced so they can run again
			// from the start. Cells are reset through ResetStyleClass(), except on group header and footer
			// rows. When no class was assigned, only styleIndex is reset.
			this.styleIndex = 0;

			if (this.styleClass != null)
			{
				// The group rows don't have cells in the control
				if (this.RowType != RowType.GroupHeader &&
					this.RowType != RowType.GroupFooter)
				{
					foreach (GridEXCell cell in this.Cells)
					{
						cell.ResetStyleClass();
					}
				}

				this.conditionStyle = null;
				this.isRegistered = false;
				this.conditionalFormatting = false;
				this.styleClass = null;
			}
		}

		internal int GetLevel()
		{
			// Depth counted through ancestors until the first group-header ancestor; a row whose
			// parent is a header is at level 0. Example: a record under a record under the root is
			// at level 1.
			if (this.ParentRow != null)
			{
				if (this.ParentRow.RowType != RowType.GroupHeader)
					return this.ParentRow.GetLevel() + 1;
			}

			return 0;
		}

		internal int GetTableLevel()
		{
			// Counts only consecutive ancestors in the same table that are not group headers, as
			// in self-referencing tables. A parent in another table gives 0.
			if (this.ParentRow != null)
			{
				if (this.ParentRow.Table == this.Table)
				{
					if (this.ParentRow.RowType != RowType.GroupHeader)
						return this.ParentRow.GetTableLevel() + 1;
				}

				return 0;
			}

			return 0;
		}

		internal void OnCellChanged(GridEXCell cell)
		{
		}

		internal void SetPreviewRowTemplate(GridEXPreviewRowTemplate previewTemplate)
		{
			// Replaces the reference and adds the given container to RowControl's controls.
			this.previewRowTemplate = previewTemplate;
			this.RowControl.Controls.Add(this.previewRowTemplate);
		}

		internal void SetExpanded(bool value)
		{
			// Writes the logical row directly, only for records and group headers and only on
			// change. Any exception from the logical row is swallowed, and the grid is not
			// involved, unlike the Expanded setter.
			if (this.RowType == RowType.Record ||
				this.RowType == RowType.GroupHeader)
			{
				try
				{
					if (this.logicalRow.Expanded != value)
					{
						this.logicalRow.Expanded = value;
					}
				}
				catch {}
			}
		}

		internal void SetSelected(bool value)
		{
			// false stores null, so Selected reads false and no extra entry stays in view state.
			if (!value)
			{
				this.ViewState[global::a.asl("ᒼᓎᓕᓎᓌᓝᓎᓍ")] = null;
			}
			else
			{
				this.ViewState[global::a.asl("ᒼᓎᓕᓎᓌᓝᓎᓍ")] = value;
			}
		}
	}
}
