/*
 * Models one column set of a grid table: a small matrix of grid columns under a shared caption,
 * where each sub-column has its own pixel width. The matrix `columns` has
 * `Table.ColumnSetRowCount` rows and `ColumnCount` columns, and a column that spans several cells
 * is stored in every cell it covers. `columnWidths` holds one width per sub-column; placing,
 * resizing or removing columns keeps those widths and each column's own width in step, and
 * `CalculateWidth` spreads a requested total width across them. `CreateColumnSetInternal` or
 * `LoadViewState` must build the widths and the matrix before columns are placed or rendered.
 * `ColumnsOrder` describes the set's row and cell walk as a list of tokens. Settings travel between postbacks as a `Triplet` of view state
 * and are written to saved layouts by key.
 */
namespace Janus.Web.GridEX
{
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Collections;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using System.Globalization;
	
  using Janus.Web.Common;
  using Janus.Windows.Common.Layouts;
  using Janus.Web.GridEX.Design;
  using Janus.Web.GridEX.Internal;
  using Janus.Data;

  public partial class GridEXColumnSet : IJanusXmlLayoutsSupport, IGridEXColumnSetDesigner, IStateManager
  {
  	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
    private GridEXTable gridEXTable;
    /// <summary>
    /// Token list built on the first read of `ColumnsOrder` and reused after that; a change to
    /// the matrix drops it, so the next read builds it again.
    /// </summary>
    private ArrayList columnsOrder;
    /// <summary>
    /// Indexed [row, sub-column]. A column with `RowSpan` or `ColSpan` above 1 is referenced from
    /// every cell it covers, so loops over the matrix meet the same column more than once and must
    /// skip repeats.
    /// </summary>
    private GridEXColumn[,] columns;
    private GridEXFormatStyle headerStyle;
    /// <summary>
    /// Set when the placement of columns changes while view state is tracked; it makes
    /// `SaveViewState` write the indexes of the placed columns.
    /// </summary>
    internal bool SavedColumns;
    /// <summary>
    /// Set by `AddColumnCore` while tracking; it makes `SaveViewState` copy the `ColumnWidths`
    /// string into the state bag.
    /// </summary>
    private bool modified;
    /// <summary>
    /// True once `TrackViewState` has run. Despite its name, it marks that view state is being
    /// tracked, not that it is being loaded.
    /// </summary>
    private bool loadingViewState;
    private StateBag stateBag;
    internal bool ReplaceNonDynamic;
    /// <summary>
    /// Pixel width of each sub-column. Its length normally equals `ColumnCount`, but after
    /// `TransformColumnWidth` or `Deserialize` it takes the length of the stored data.
    /// </summary>
    private int[] columnWidths;
    private GridEXColumnSetCollection columnSets;
    /// <summary>
    /// Pipe-separated widths given through `ColumnWidths`; they are applied only when
    /// `CreateColumnSetInternal` runs.
    /// </summary>
    private string customColumnWidths = string.Empty;
    /// <summary>
    /// True while the `Width` value stored in view state is current; the `Width` getter
    /// recalculates it when this is false.
    /// </summary>
    internal bool ValidWith;
    private int index = -1;    		
    /// <summary>
    /// Set by the collection while it replaces its sets: a set still marked afterwards was left out and is cleared.
    /// </summary>
    internal bool markedForRemoval;
    /// <summary>
    /// Set on a set the collection creates while it reads a layout.
    /// </summary>
    internal bool loadingLayout;
    /// <summary>
    /// Requested total width in pixels; -1 means `Width` is just the sum of the sub-column widths.
    /// </summary>
    private int width = -1;
    internal bool showColumnHeader;
    /// <summary>
    /// While true, `AddCore` narrows a sub-column's width to that of a narrower column placed in
    /// it; `CreateColumnSetInternal` turns it off while custom widths are in force.
    /// </summary>
    private bool tableColumns = true;
    /// <summary>
    /// Cached result of `GetLeftMostColumn`; -1 means it has not been computed yet.
    /// </summary>
    private int leftMostColumn = -1;

    public GridEXColumnSet()
    {
      // Two widths of 100 pixels, matching the default `ColumnCount` of 2.
      columnWidths = new int[]{100, 100};
    }

    internal GridEXColumnSet(GridEXTable table) : this()
    {
      this.gridEXTable = table;
    }

    /// <summary>
    /// Disposes every column in the matrix and drops the references. A spanning column is reached
    /// once for each cell it covers, so its `Dispose` runs more than once.
    /// </summary>
    internal void DisposeInternal()
    {
      if(columns != null)
      {
        for (int i = 0; i < columns.GetLength(0); i++)
        {
          for (int j = 0; j < columns.GetLength(1); j++)
          {
            GridEXColumn col = columns[i, j];
            if (col != null)
            {
              col.Dispose();
              col = null;
            }
          }
        }
      }

      columns = null;
      gridEXTable = null;
      stateBag = null;
    }

    [
    DefaultValue(true)
    ]
    public bool AllowSize
    {
      // True is the default, so it is stored as null and only false takes up view state; the
      // getter maps a missing entry back to true. `Caption`, `Key`, `Visible` and `ColumnCount`
      // follow the same pattern with their own defaults.
      set
      {
        if (value)
        {
           ViewState["AllowSize"] = null;
        }
        else
        {
          ViewState["AllowSize"] = value;
        }
      }
      get
      {
        object o = ViewState["AllowSize"];
        return o == null? true : (bool)o;
      }       
    }

    [
    DefaultValue("")
    ]
    public string Caption
    {
      // A missing or empty entry both give `string.Empty`, so callers never get null.
      get
      {        
        string s = (string)ViewState["Caption"];
        if(!string.IsNullOrEmpty(s))
        {
          return s;
        }
        return string.Empty;
      }
      set
      {
        if(string.IsNullOrEmpty(value))
        {
          ViewState["Caption"] = null;
        }
        else
        {
          ViewState["Caption"] = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the number of columns in the column set.
    /// </summary>
    [DefaultValue(2)]
    public int ColumnCount
    {
      // Keeps existing widths by index and gives new sub-columns 100 pixels. For example,
      // [80,120,60] grown to 5 becomes [80,120,60,100,100], and shrunk to 2 becomes [80,120]. Zero
      // or negative counts throw, and setting the current count does nothing.
      set
      {
        if (value <= 0)
        {
          throw new ArgumentOutOfRangeException("ColumnCount");
        }

        if (ColumnCount != value)
        {
          int[] widths = new int[value];
          // Runs only when growing, because it starts at the old count.
          for(int i = ColumnCount; i < value; i++)
          {
            widths[i] = 100;
          }
          for(int i = 0; i < ColumnCount && i < value; i++)
          {
            widths[i] = columnWidths[i];
          }
          columnWidths = widths;

          // 2 is the default, so it is stored as null and left out of view state.
          if (value == 2)
          {
            ViewState["ColumnCount"] = null;
          }
          else
          {
            ViewState["ColumnCount"] = value;
          }

          // The width array must already have its new length here, because the rebuild sets each
          // surviving column's width from `columnWidths`. Resetting `width` to -1 makes
          // `CalculateWidth` store the plain sum of the widths as the new total.
          CreateColumnSetColumns();
          width = -1;
          CalculateWidth();
        }
      }
      get
      {
        object columnCount = ViewState["ColumnCount"];
        if (columnCount != null)
        {
          return (int) columnCount;
        }
        else
        {
          return 2;
        }
      }
    }

    [
	  DefaultValue(""),
	  EditorBrowsable(EditorBrowsableState.Never),
    Browsable(false)
    ]
    public string ColumnWidths
    {
      // Joins the widths with "|" in invariant culture; for example, [80,120,60] gives
      // "80|120|60". The setter only stores a pending value, so this getter does not show it until
      // `CreateColumnSetInternal` applies it.
      get
      {
        if (columnWidths == null || columnWidths.Length == 0)
        {
          return string.Empty;
        }
        else
        {
          string result = string.Empty;
          for (int i = 0; i < columnWidths.Length; i++)
          {
            if (result.Length > 0)
            {
              result += "|";
            }
            result += columnWidths[i].ToString(CultureInfo.InvariantCulture);
          }

          return result;
        }
      }
      set
      {
        // Null or empty input is ignored, so the pending custom widths cannot be cleared through
        // this setter.
        if (value == null || value.Length == 0)
        {
          return;
        }

        customColumnWidths = value;
      }
    }

    /// <summary>
    /// Writes the count straight into view state, unlike the `ColumnCount` setter: the width array
    /// and the matrix are not resized here.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IGridEXColumnSetDesigner.SetColumnCount(int columnCount)
    {
      if (columnCount == 2)
      {
        ViewState["ColumnCount"] = null;
      }
      else
      {
        ViewState["ColumnCount"] = columnCount;
      }
    }

    GridEXColumnSetCollection IGridEXColumnSetDesigner.ColumnSets
    {
      // Attaching to or moving between collections changes `Table`, so the matrix is cleared or
      // rebuilt for the new table's row count.
      set
      {
        if (value != this.columnSets)
        {
          this.columnSets = value;
          OnColumnSetParentChanged();
        }
      }
      get
      {
        return columnSets;
      }
    }

    [
    DefaultValue("")
    ]
    public string Key
    {
      get
      {
        string s = (string)ViewState["Key"];
        if(!string.IsNullOrEmpty(s))
        {
          return s;
        }
        return string.Empty;
      }
      set
      {
        if(string.IsNullOrEmpty(value))
        {
          ViewState["Key"] = null;
        }
        else
        {
          ViewState["Key"] = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the style for the ColumnSetHeader.
    /// </summary>
    [
    PersistenceMode(PersistenceMode.InnerProperty),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
    NotifyParentProperty(true)
    ]
    public GridEXFormatStyle HeaderStyle
    {
      // Created on first use. If view state is already tracked, the new style starts tracking at
      // once, so changes made to it are saved.
      get
      {
        if(headerStyle == null)
        {
          headerStyle = new GridEXFormatStyle();
          if(loadingViewState)
          {
            ((IStateManager)headerStyle).TrackViewState();
          }
        }
        return headerStyle;
      }
    }

    /// <summary>
    /// Gets the index of the column set in the table's ColumnSets collection.
    /// </summary>
    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Browsable(false)
    ]
    public int Index
    {
      // Stays -1 until the owning collection calls `SetIndex`.
      get
      {
        return index;
      }
    }			

    [
    Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)  
    ]
    public int Position
    {
      // -1 when no position has been stored.
      get
      {
        object o = ViewState["Position"];
        if(o != null)
        {
          return (int)o;
        }

        return -1;
      }
      set
      {
        // Moving needs the owning collection, which frees the old slot and takes the new one
        // before the value is stored; the value must lie between 0 and `ColumnSets.Count - 1`.
        if(this.columnSets == null || Table == null)
        {
          throw new InvalidOperationException();
        }

        if(value < 0 || value >= Table.ColumnSets.Count)
        {
          throw new IndexOutOfRangeException();
        }

        if (value != Position)
        {
          this.columnSets.DecrementPositionsAfter(Position);
          this.columnSets.IncrementPositionsAfter(value);
          ViewState["Position"] = value;
        }
      }
    }

    /// <summary>
    /// Returns the <see cref="GridEXTable" /> to which this instance is associated.
    /// </summary>
    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Browsable(false)
    ]
    public GridEXTable Table
    {
      get
      {
        if (this.columnSets != null)
        {
          return this.columnSets.Table;
        }
        else
        {
          return this.gridEXTable;
        }
      }
    }

    [
    DefaultValue(true)
    ]
    public bool Visible
    {
      get
      {
        object o = ViewState["Visible"];
        return (o == null) ? true : (bool)o;
      }
      set
      {
        if(value)
        {
          ViewState["Visible"] = null;
        }
        else
        {
          ViewState["Visible"] = value;
        }
      }
    }

    [
    EditorBrowsable(EditorBrowsableState.Never),
    Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public bool ValidWidth
    {
      // Public access to the `ValidWith` flag; setting it false makes the next `Width` read
      // recalculate.
      get
      {
        return ValidWith;
      }
      set
      {
        ValidWith = value;
      }
    }				

		/// <summary>
		/// Sum of every entry in `columnWidths`; for example, [80,120] gives 200. It sums the whole
		/// array, not the first `ColumnCount` entries.
		/// </summary>
		internal int ColumnSetWidth
		{
			get
			{
				int width = 0;
				for(int i = 0; i < columnWidths.Length; i++)
				{
					width += columnWidths[i];
				}
				return width;
			}
		}

    /// <summary>
    /// Width of the column set. 
    /// </summary>
    [DefaultValue(typeof(Unit), "")]
    public Unit Width
    {
      // Recalculates first when the stored width is stale; the value is kept in view state under
      // the key `ConstantRenderNE.m_encodingph`.
      get
      {
        if(!ValidWith)
        {
          CalculateWidth();
        }
        return (Unit)ViewState[ConstantRenderNE.m_encodingph];
      }
      set
      {
        // Only pixel units are accepted; any other unit throws `ArgumentException`.
        if (value.Type != UnitType.Pixel)
        {
          throw new ArgumentException();
        }

        // When `GridEXHelper.IsPixelUnit` accepts the value, the value differs from the current target (or is
        // Pixel(-1)) and the matrix exists, the value becomes the new target and `CalculateWidth`
        // spreads it over the sub-columns. A target of -1 makes `CalculateWidth` fall back to the
        // sum of the widths.
        if (GridEXHelper.IsPixelUnit(value))
        {
          if (GridEXHelper.GetUnitValue(value) != width || value == Unit.Pixel(-1))
          {
            if (columns != null)
            {
              width = GridEXHelper.GetUnitValue(value);
              ValidWith = false;
              CalculateWidth();
              return;
            }
          }
        }
        
        // In every other case the value is stored as given and treated as current, without
        // changing any sub-column width.
        ViewState[ConstantRenderNE.m_encodingph] = value;
        ValidWith = true;
      }
    }

    /// <summary>
    /// Returns the column covering the cell, so a spanning column is returned for each cell it
    /// covers, and null for an empty cell. Indexes outside the matrix throw from the array access.
    /// </summary>
    public GridEXColumn this[int row, int col]
    {
      get
      {
        if (columns == null)
        {
          throw new InvalidOperationException();
        }

        return columns[row, col];
      }

    }

    /// <summary>
    /// Gets the StateBag corresponding to the current ColumnSet
    /// </summary>
    private StateBag ViewState
    {
      // Created on first use with case-sensitive keys; if `TrackViewState` has already run, the
      // bag starts tracking at once so later writes are saved.
      get
      {
        if (stateBag == null)
        {
          stateBag = new StateBag(false);
          if (loadingViewState)
          {
            ((IStateManager) stateBag).TrackViewState();
          }
        }

        return stateBag;
      }
    }

    /// <summary>
    /// Builds the same row and cell walk that `Render` performs, but as text tokens: row open and
    /// close tags, column tokens with the grid column index, footer tokens and empty-cell tokens
    /// with their coordinates.
    /// </summary>
    internal ArrayList ColumnsOrder
    {
      get
      {
        if (columnsOrder == null)
        {
          GridEXColumn currentColumn = null;
          columnsOrder = new ArrayList();
          // With one sub-column, rows are walked by span. Example: 3 rows, A at row 0 with RowSpan
          // 2, B at row 2 gives tr, column A, columnfooter A, /tr, tr, columnfooter A, /tr, tr,
          // column B, columnfooter B, /tr. B gets a footer because some column spans rows.
          if (ColumnCount == 1)
          {
            bool columnRowSpan = HaveColumnRowSpan();					
            for (int i = 0; i < Table.ColumnSetRowCount; )
            {
              currentColumn = columns[i, 0];
              if (currentColumn != null)
              {
                if (currentColumn.RowSpan > 1)
                {
                  columnsOrder.Add("<tr>");
                  columnsOrder.Add(string.Format("<column index=\"{0}\"/>", currentColumn.Index));
                  columnsOrder.Add(string.Format("<columnfooter index=\"{0}\"/>", currentColumn.Index));           
                  columnsOrder.Add("</tr>");

                  for (int k = 0; k < currentColumn.RowSpan - 1; k++)
                  {
                    columnsOrder.Add("<tr>");
                    columnsOrder.Add(string.Format("<columnfooter index=\"{0}\"/>", currentColumn.Index));
                    columnsOrder.Add("</tr>");         
                  }

                  // Jumps past the rows already covered by this column.
                  i = i + currentColumn.RowSpan;
                }
                else
                {
                  columnsOrder.Add("<tr>");
                  columnsOrder.Add(string.Format("<column index=\"{0}\"/>", currentColumn.Index));
            			
                  if (columnRowSpan)
                  {
                    columnsOrder.Add(string.Format("<columnfooter index=\"{0}\"/>", currentColumn.Index));
                  }
            			
                  columnsOrder.Add("</tr>");
                  i++;							
                }
              }
              else
              {
                // An empty first row adds nothing; any later empty row gets a footer-only row.
                if (i > 0)
                {
                  columnsOrder.Add("<tr>");
                  columnsOrder.Add("<columnfooter/>");
                  columnsOrder.Add("</tr>");
                }
                i++;
              }
            }
          }
          else
          {
            // `cells` is a flat occupancy map indexed by row * ColumnCount + sub-column; with 3
            // sub-columns, row 1 sub-column 2 is slot 5. A slot is set to 1 once any column claims
            // it.
            ArrayList addedColumns = new ArrayList();
            int[] cells = new int[Table.ColumnSetRowCount*ColumnCount];

            for (int i = 0; i < Table.ColumnSetRowCount; i++)
            {
              columnsOrder.Add("<tr>");
              object[] entireRow = new object[ColumnCount];
              for (int j = 0; j < ColumnCount; j++)
              {
                currentColumn = columns[i, j];
                // `addedColumns` stops a spanning column from being emitted again when its other
                // cells are reached later in the walk.
                if (currentColumn != null && !addedColumns.Contains(currentColumn))
                {
                  if (currentColumn.RowSpan > 1 || currentColumn.ColSpan > 1)
                  {
                    // Marks every covered slot that lies inside the map; if a slot is already
                    // taken, `isUsed` becomes false and the column is not emitted.
                    bool isUsed = true;
                    //row and col span
                    if (currentColumn.RowSpan > 1 && currentColumn.ColSpan > 1)
                    {
                      //marcam toate celulele ca folosite apoi adaugam coloana
                      for (int k = i; k < i + currentColumn.RowSpan; k++)
                      {
                        for (int l = j; l < j + currentColumn.ColSpan; l++)
                        {
                          if (k*ColumnCount + l < cells.Length)
                          {
                            if (cells[k*ColumnCount + l] == 0)
                            {
                              cells[k*ColumnCount + l] = 1;
                              addedColumns.Add(currentColumn);
                            }
                            else
                            {
                              isUsed = false;
                              break;
                            }
                          }
                        }
                      }
                    }
                    else if (currentColumn.RowSpan > 1)
                    {
                      for (int k = i; k < i + currentColumn.RowSpan; k++)
                      {
                        if (k*ColumnCount + j < cells.Length)
                        {
                          if (cells[k*ColumnCount + j] == 0)
                          {
                            cells[k*ColumnCount + j] = 1;
                            addedColumns.Add(currentColumn);
                          }
                          else
                          {
                            isUsed = false;
                            break;
                          }
                        }
                      }
                    }
                    else if (currentColumn.ColSpan > 1)
                    {
                      for (int k = j; k < j + currentColumn.ColSpan; k++)
                      {
                        if (i*ColumnCount + k < cells.Length)
                        {
                          if (cells[i*ColumnCount + k] == 0)
                          {
                            cells[i*ColumnCount + k] = 1;
                            addedColumns.Add(currentColumn);
                          }
                          else
                          {
                            isUsed = false;
                            break;
                          }
                        }
                      }
                    }
                        		
                    if (isUsed)
                    {
                      columnsOrder.Add(string.Format("<column index=\"{0}\"/>", currentColumn.Index.ToString()));
                      // A column that reaches the last sub-column and spans rows is followed by a
                      // footer token for the trailing cell. For example, with 2 sub-columns, a
                      // column at sub-column 1 with ColSpan 1 qualifies because 1 + 1 >= 2.
                      if (currentColumn.ColumnSetColumn + currentColumn.ColSpan >= ColumnCount && currentColumn.RowSpan > 1)
                      {
                        columnsOrder.Add("<columnfooter/>");
                      }
         			
                    }
                  }
                  else if (cells[i*ColumnCount + j] == 0)
                  {
                    cells[i*ColumnCount + j] = 1;
                    addedColumns.Add(currentColumn);
                    columnsOrder.Add(string.Format("<column index=\"{0}\"/>", currentColumn.Index.ToString()));
                    if (currentColumn.ColumnSetColumn + currentColumn.ColSpan >= ColumnCount && currentColumn.RowSpan > 1)
                    {
                      columnsOrder.Add("<columnfooter/>");
                    }
                  }
                }
                else if (cells[i*ColumnCount + j] == 0)
                {
                  // A free slot with no column becomes an empty token that carries its sub-column
                  // and row.
                  columnsOrder.Add(string.Format("<empty col=\"{0}\" row=\"{1}\"/>", j.ToString(), i.ToString()));
                }
                else if (currentColumn != null)
                {
                  // A cell already claimed by a span from an earlier row is noted for the footer
                  // check below.
                  entireRow[j] = currentColumn;
                }
              }

              // Footers are added only when every cell in the row is covered by spans from earlier
              // rows; then there is one footer per run of cells held by the same column. For
              // example, A, A, B gives two footers.
              bool footer = true;
              for (int j = 0; j < entireRow.Length; j++)
              {
                if (entireRow[j] == null)
                {
                  footer = false;
                  break;
                }
              }

              if (footer)
              {
                currentColumn = null;						
                for (int j = 0; j < entireRow.Length; j++)
                {
                  if (entireRow[j] != currentColumn)
                  {
                    columnsOrder.Add("<columnfooter/>");
                    currentColumn = (GridEXColumn) entireRow[j];
                  }                  
                }
              }

              columnsOrder.Add("</tr>");

            }			
          }
        }

        return columnsOrder;
      }

    }

    /// <summary>
    /// Places the column in a single cell.
    /// </summary>
    public void Add(GridEXColumn column, int row, int col)
    {
      Add(column, row, col, 1, 1);
    }

    /// <summary>
    /// Row and column must be inside the matrix, and the row span must not run past the last row. A
    /// column span that is too long is cut instead; for example, with 3 sub-columns, col 2 with
    /// colSpan 4 becomes colSpan 1. Spans of 0 pass the checks, and `Table` must be set.
    /// </summary>
    public void Add(GridEXColumn column, int row, int col, int rowSpan, int colSpan)
    {
      if (row < 0 || row >= Table.ColumnSetRowCount)
      {
        throw new ArgumentOutOfRangeException();
      }

      if (col < 0 || col >= ColumnCount)
      {
        throw new ArgumentOutOfRangeException();
      }

      if (rowSpan < 0 || rowSpan + row > Table.ColumnSetRowCount)
      {
        throw new ArgumentOutOfRangeException();
      }

      if (colSpan < 0)
      {
        throw new ArgumentOutOfRangeException("colSpan");
      }

      if (col + colSpan > ColumnCount)
      {
        colSpan = ColumnCount - col;
      }

      AddColumnCore(column, row, col, rowSpan, colSpan);
    }

    /// <summary>
    /// Detaches every occupied cell. A spanning column has `Reset` called once for each
    /// cell it covers. The matrix size and the widths stay as they are.
    /// </summary>
    public void Clear()
    {
      if (columns != null)
      {
        for (int i = 0; i < columns.GetLength(0); i++)
        {
          for (int j = 0; j < columns.GetLength(1); j++)
          {
            if (columns[i, j] != null)
            {
              columns[i, j].Reset();
              columns[i, j] = null;
            }
          }
        }
      }

      columnsOrder = null;
      if (loadingViewState)
      {
        SavedColumns = true;
      }
    }

    public void Remove(GridEXColumn column)
    {
      // The column must belong to this set; its own row, column and span values decide which cells
      // are emptied.
      if (column == null)
      {
        throw new ArgumentNullException();
      }

      if (columns == null || column.ColumnSet != this)
      {
        throw new InvalidOperationException();
      }

      // remove the column from the matrix
      for(int i = column.ColumnSetRow; i < column.ColumnSetRow + column.RowSpan; i++)
      {
        for(int j = column.ColumnSetColumn; j < column.ColumnSetColumn + column.ColSpan; j++)
        {
          columns[i, j] = null;
        }
      }

      // remove column information
      column.Reset();
      // `Reset` runs after the loop because the loop still reads the column's position
      // and span.
      columnsOrder = null;
      if (loadingViewState)
      {
        SavedColumns = true;
      }
    }

    /// <summary>
    /// Unlike `Add`, this places the column from the row, column and spans it already carries, with
    /// no range checks; indexes outside the matrix throw. Used when rebuilding from the table's
    /// columns or from view state.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IGridEXColumnSetDesigner.AddCore(GridEXColumn column)
    {
      try
      {
        int row = column.ColumnSetRow;
        int rowSpan = column.RowSpan;
        int col = column.ColumnSetColumn;
        int colSpan = column.ColSpan;

        for (int i = row; i < row + rowSpan; i++)
        {
          for (int j = col; j < col + colSpan; j++)
          {
            columns[i, j] = column;
          }
        }

        // set the column information
        column.SetColumnSetInternal(this);
        columnsOrder = null;

        if (columnSets != null)
        {
          columnSets.Initialize();
        }

        // While `tableColumns` is on, only the first sub-column of the span is narrowed to the
        // column's width when that is smaller; for example, 100 with an 80-pixel column becomes
        // 80. It is never widened here.
        if (tableColumns)
        {
          if (GridEXHelper.GetUnitValue(column.Width) < columnWidths[col])
          {
            columnWidths[col] = GridEXHelper.GetUnitValue(column.Width);
          }
        }

        if (loadingViewState)
        {
          SavedColumns = true;
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Fills the covered cells and then writes position, span and width onto the column. The width
    /// is the sum of the covered sub-column widths; for example, widths [80,120,60] with col 1 and
    /// span 2 give 180.
    /// </summary>
    private void AddColumnCore(GridEXColumn column, int row, int col, int rowSpan, int colSpan)
    {
      for (int i = row; i < row + rowSpan; i++)
      {
        for (int j = col; j < col + colSpan; j++)
        {
          columns[i, j] = column;
        }
      }

      // set the column information
      column.SetColumnSetInternal(this);
      columnsOrder = null;
      ((IGridEXColumnDesigner) column).SetWidth(GetColumnSetWidthInColumns(col, colSpan));
      ((IGridEXColumnDesigner) column).SetColumnSetRow(row);
      ((IGridEXColumnDesigner) column).SetColumnSetColumn(col);
      ((IGridEXColumnDesigner) column).SetRowSpan(rowSpan);
      ((IGridEXColumnDesigner) column).SetColSpan(colSpan);

      // The owning collection refreshes its layout after each placement.
      if (columnSets != null)
      {
        columnSets.Initialize();
      }

      if (loadingViewState)
      {
        SavedColumns = true;
        modified = true;
      }
    }

    /// <summary>
    /// Gets the column width between indexes col and col + colSpan
    /// </summary>
    /// <param name="col">First column</param>
    /// <param name="colSpan">span</param>
    /// <returns>The column width between indexes col and col + colSpan</returns>
    private int GetColumnSetWidthInColumns(int col, int colSpan)
    {
      int width = 0;
      if (columnWidths != null)
      {
        for (int i = col; i < col + colSpan; i++)
        {
          width += columnWidths[i];
        }
      }

      return width;
    }

    public int GetColumnWidth(int column)
    {
      return columnWidths[column];
    }

    /// <summary>
    /// Returns the first column found from the top in the given sub-column, or null when that
    /// sub-column is empty or the matrix is missing.
    /// </summary>
    internal GridEXColumn GetColumnAt(int columnIndex)
    {
      if (columns != null)
      {
        for (int i = 0; i < columns.GetLength(0); i++)
        {
          if (columns[i, columnIndex] != null)
          {
            return columns[i, columnIndex];
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Computed once and cached in `leftMostColumn`; nothing in this class resets it. The scan
    /// keeps the sub-column whose top column has the greatest `Position` among visible ones, and it
    /// stops at the first empty sub-column. For example, top columns with Positions 2, 5 and 3, all
    /// visible, give 1.
    /// </summary>
    internal int GetLeftMostColumn()    
    {
      if (leftMostColumn == -1)
      {        
        int leftMostIndex = 0;
        for (int i = 0; i < ColumnCount; i++)
        {
          GridEXColumn column = GetColumnAt(i);
          GridEXColumn leftMost = GetColumnAt(leftMostIndex);
          if (column == null || leftMost == null)
          {
            break;
          }
          if (column.Position > leftMost.Position && column.Visible)
          {
            leftMostIndex = i;
          }
        }
        leftMostColumn = leftMostIndex;
      }
      return leftMostColumn;
    }
		

    /// <summary>
    /// An explicit sub-column width cancels any requested total, so `CalculateWidth` then stores
    /// the sum of the widths.
    /// </summary>
    public void SetColumnWidth(int column, int width)
    {
      SetColumnWidthInternal(column, width);
      this.width = -1;
      CalculateWidth();
    }

    /// <summary>
    /// Shifts each column that starts in this sub-column by the same amount as the sub-column. For
    /// example, going from 100 to 130 adds 30, so a 180-pixel spanning column becomes 210. The
    /// `ColumnSetRow == i` check stops a row-spanning column from being shifted once per row.
    /// Nothing happens when there is no table.
    /// </summary>
    private void SetColumnWidthInternal(int column, int width)
    {

      if(Table != null)
      {
        int delta = width - columnWidths[column];
        GridEXColumn col = null;
        for(int i = 0; i < Table.ColumnSetRowCount; i++)
        {
          col = columns[i, column];
          if (col != null && col.ColumnSetRow == i)
          {
            ((IGridEXColumnDesigner) col).SetWidth(GridEXHelper.GetUnitValue(col.Width) + delta);
          }
        }

        columnWidths[column] = width;
      }
    }

    internal void RecalculateFromColumns()
    {
      RecalculateFromColumnsInternal(true);
    }

    /// <summary>
    /// Derives each sub-column's width from the columns that start in it. The first column found
    /// sets the value, and a later one replaces it when its `width` is smaller. The value taken
    /// is `width`, or the column's `Width` when `width` is -1. Sub-columns with no column
    /// keep their old width.
    /// </summary>
    private void RecalculateFromColumnsInternal(bool setColumnWith) 
    {
      try
      {
        object[] widths = new object[columnWidths.Length];
        
        for(int i = 0; i < Table.ColumnSetRowCount; i++)
        {
          for(int j = 0; j < ColumnCount; j++)
          {
            GridEXColumn column = columns[i, j];
            if(column != null )
            {
              if(widths[column.ColumnSetColumn] == null || column.width < (int)widths[column.ColumnSetColumn])
              {
                if(column.width == -1)
                {
                  widths[column.ColumnSetColumn] = GridEXHelper.GetUnitValue(column.Width);
                }
                else
                {
                  widths[column.ColumnSetColumn] = column.width;               
                }
              }
            }
          }
        }

        for(int i = 0; i < widths.Length; i++)
        {
          if(widths[i] != null)
          {
            columnWidths[i] = (int)widths[i];
          }
        }

        // When asked, the new sum becomes the stored `Width`; `CreateColumnSetInternal` passes
        // false so the stored `Width` is left alone.
        if (setColumnWith)
        {
          int totalWidth = 0;
          for (int i = 0; i < ColumnCount; i++)
          {
            totalWidth += columnWidths[i];
          }

          ViewState[ConstantRenderNE.m_encodingph] = Unit.Pixel(totalWidth);          
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// The array length comes from the string, not from `ColumnCount`; for example, "80|120" gives
    /// [80,120]. A token that is not an integer makes `int.Parse` throw.
    /// </summary>
    private void TransformColumnWidth(string widths)
    {
      string[] values = widths.Split('|');
      columnWidths = new int[values.Length];
      for(int i = 0; i < values.Length; i++)
      {
        columnWidths[i] = int.Parse(values[i], CultureInfo.InvariantCulture);
      }
    }

		/// <summary>
		/// Checks that no other column placed at the same column set column with the same span disallows sizing
		/// </summary>
		/// <param name="column">Column to verify</param>
		/// <returns>True - if no other column with the same position and span has AllowSize set to false
		///          False - otherwise</returns>
		internal bool VerifyConsistentColumnWidth(GridEXColumn column)
		{
			// Throws `InvalidOperationException` when the matrix has not been built.
			if(columns != null)
			{
				for(int i = 0; i < columns.GetLength(0); i++)
				{
					for(int j = 0; j < columns.GetLength(1); j++)
					{
						GridEXColumn col = columns[i, j];
						if(col != null && col != column)
						{
							if(col.ColumnSetColumn == column.ColumnSetColumn
								&& col.ColSpan == column.ColSpan 
								&& !col.AllowSize)
							{
								return false;
							}
						}
					}
				}

				return true;
			} 
			else
			{
				throw new InvalidOperationException();
			}
		}

    /// <summary>
    /// Spreads the requested total over the sub-columns in proportion to their current widths.
    /// Example: widths [100,100,100] and a target of 400 give correctedWidth 100 and toAdd
    /// (int)(100*100/300) = 33 each, so [133,133,133]. The 99 pixels added leave 1 over, which goes
    /// to the last sub-column: [133,133,134], totalling 400. Without a target, the total is just
    /// the sum of the widths.
    /// </summary>
    internal void CalculateWidth()
    {
      if (columns == null)
      {
        return;
      }
      ValidWith = true;
      int width = 0;
      if (columns != null)
      {
        if(this.width == -1)
        {
          width = this.GetColumnSetWidthInColumns(0, ColumnCount);
        }
        else
        {
          // Each sub-column gets at least 10 pixels, so the target is raised to at least 10 per
          // sub-column.
          if(this.width < ColumnCount*10)
          {
            this.width = ColumnCount*10;
          }

          // we need to recalclulate the size of the columns 
          // to fit to this.width
          int[] actualWidths = new int[ColumnCount];        
          for(int i = 0; i < ColumnCount; i++)
          {
            actualWidths[i] = columnWidths[i];
          }
          int totalColumnSetWidth = GetColumnSetWidthInColumns(0, ColumnCount);
          int roundWidthCorrection = 0;
          int correctedWidth = this.width - totalColumnSetWidth;
          for(int i = 0; i < ColumnCount; i++)
          {
            int toAdd = (int) ( (float) correctedWidth * (float) actualWidths[i]/ (float) totalColumnSetWidth);
            // A sub-column that would drop below 10 pixels is held at 10.
            if(actualWidths[i] + toAdd < 10)
            {
              toAdd = 10 - actualWidths[i];              
            }
            actualWidths[i] = actualWidths[i] + toAdd;
            roundWidthCorrection += toAdd;
          }

          // adjust the actual last column size
          actualWidths[ColumnCount - 1] = actualWidths[ColumnCount - 1] + (correctedWidth - roundWidthCorrection);
          for(int i = 0; i < ColumnCount; i++)
          {
            // Goes through `SetColumnWidthInternal` so the placed columns change width along with
            // their sub-columns.
            SetColumnWidthInternal(i, actualWidths[i]);
          }

          width = this.width;
        }
      }

      ((IGridEXColumnSetDesigner)this).SetWidth(width);
    }

    /// <summary>
    /// Resets every sub-column to 100 pixels and rebuilds the matrix for the current table; nothing
    /// happens when no table is attached.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IGridEXColumnSetDesigner.ResetObject()
    {
      if(Table != null)
      {
        CreateColumnSetColumnWidths();
        CreateColumnSetColumns();
        ValidWith = true;
      }
    }

    internal void ResetColumnSetInternal()
    {
      CreateColumnSetColumns();
    }

    /// <summary>
    /// Without a table there is no row count, so the set is cleared instead of rebuilt.
    /// </summary>
    private void OnColumnSetParentChanged()
    {
      GridEXTable table = Table;
      if (table == null)
      {
        this.Clear();
        return;
      }

      CreateColumnSetColumns();
    }

    private void CreateColumnSetColumnWidths()
    {
      int[] widths = new int[ColumnCount];
      for(int i = 0; i < ColumnCount; i++)
      {
        widths[i] = 100;
      }
      columnWidths = widths;
    }

    /// <summary>
    /// Rebuilds the matrix for the table's current row count and `ColumnCount`. Cells in the
    /// overlap of the old and new sizes are copied, and spans that now run past the edge are cut.
    /// Columns whose top-left cell fell outside are detached. Example: shrinking from 3 to 2
    /// sub-columns cuts a column at col 1 with span 2 to span 1, and resets a column at col 2.
    /// </summary>
    private void UpdateColumnSetColumns(bool setColumnWidth)
    {
      try
      {
        if (Table == null)
        {
          this.Clear();
          return;
        }

        int rows = Table.ColumnSetRowCount;
        GridEXColumn[,] newColumns = new GridEXColumn[rows, ColumnCount];

        if (columns != null)
        {
          // save the columns before detect them
          ArrayList savedColumns = new ArrayList();
          // Every placed column is first detached, so the surviving ones can be found afterwards
          // by their `ColumnSet` being set again.
          for (int i = 0; i < columns.GetLength(0); i++)
          {
            for (int j = 0; j < columns.GetLength(1); j++)
            {
              if (columns[i, j] != null)
              {
                savedColumns.Add(columns[i, j]);
                columns[i, j].SetColumnSetInternal(null);
              }
            }
          }

          // first copy the valid columns
          int columnsLenght = columns.GetLength(1);
          int rowLength = columns.GetLength(0);

          if (columnsLenght > ColumnCount)
          {
            columnsLenght = ColumnCount;
          }

          if (rowLength > rows)
          {
            rowLength = rows;
          } 
					 
          for(int j = 0; j < columnsLenght; j++)
          {
            for(int i = 0; i < rowLength; i++)
            {
              newColumns[i, j] = columns[i, j];
            }
          }
          // fix the column set informations about invalid columns
          foreach(GridEXColumn column in savedColumns)
          {
            if(column.ColumnSetRow < rowLength && column.ColumnSetColumn < columnsLenght)
            {              
              // fix rowspan and colspan if columns are detected outside the colset
              if(column.ColumnSetRow + column.RowSpan > Table.ColumnSetRowCount)
              {
                ((IGridEXColumnDesigner) column).SetRowSpan(Table.ColumnSetRowCount - column.ColumnSetRow);
              }
              
              if(column.ColumnSetColumn + column.ColSpan > ColumnCount)
              {
                ((IGridEXColumnDesigner) column).SetColSpan(ColumnCount - column.ColumnSetColumn);
              }
              column.SetColumnSetInternal(this);
            }
          }

          // reset the non valid columns
          foreach(GridEXColumn column in savedColumns)
          {
            // Still detached means its start cell is gone; the rest get their width re-derived
            // from the sub-columns they cover when `setColumnWidth` is true.
            if(column.ColumnSet == null)
              column.Reset();
            else if(setColumnWidth)
            {
              ((IGridEXColumnDesigner) column).SetWidth(GetColumnSetWidthInColumns(column.ColumnSetColumn, column.ColSpan));
            }
          }
          savedColumns.Clear();
          savedColumns = null;
        }

        // The new matrix replaces the old one only after all fix-ups, and the fix-ups still read
        // the old sizes.
        columns = newColumns;
        columnsOrder = null;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    private void CreateColumnSetColumns()
    {
      UpdateColumnSetColumns(true);
    }

    internal void SetIndex(int index)
    {
      this.index = index;
    }

    /// <summary>
    /// Stores the position directly, without the collection bookkeeping the `Position` setter does.
    /// </summary>
    internal void SetPosition(int position)
    {
      this.ViewState["Position"] = position;
    }

    internal void SetTable(GridEXTable table)
    {
      this.gridEXTable = table;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    void IGridEXColumnSetDesigner.SetWidth(int width)
    {
      ((IGridEXColumnSetDesigner)this).SetWidth(Unit.Pixel(width));
    }

    /// <summary>
    /// Stores the width directly, without changing the requested target or the `ValidWith` flag.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IGridEXColumnSetDesigner.SetWidth(Unit width)
    {
      ViewState[ConstantRenderNE.m_encodingph] = width;
    }

    #region Render methods
    /// <summary>
    /// Checks whether any column in the column set spans more than one row
    /// </summary>
    /// <returns>
    /// True - if at least one column has RowSpan greater than 1
    /// False - otherwise
    /// </returns>
    private bool HaveColumnRowSpan()
    {
      for (int i = 0; i < Table.ColumnSetRowCount; i++)
      {
        for (int j = 0; j < ColumnCount; j++)
        {
          GridEXColumn column = columns[i, j];
          if (column != null && column.RowSpan > 1)
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// True when the column in the bottom-left cell spans more than one row, reaches the last row
    /// and reaches the last sub-column. For example, 2 rows, 1 sub-column and a column at row 0
    /// with RowSpan 2 give true. `Render` then gives the inner table 100% height.
    /// </summary>
    private bool IsLastCellRequired
    {
      get
      {  
        GridEXColumn column = columns[Table.ColumnSetRowCount - 1, 0];
        if (column != null && column.ColumnSetRow + column.RowSpan >= Table.ColumnSetRowCount && column.RowSpan > 1 && column.ColumnSetColumn + column.ColSpan >= ColumnCount)
        {
          return true;
        }

        return false;
      }
    }

    #endregion

    #region IJanusXmlLayoutsSupport Members

    string IJanusXmlLayoutsSupport.Identifier
    {
      get { return Key; }
    }

    bool IJanusXmlLayoutsSupport.IsCollection
    {
      get { return false; }
    }

    /// <summary>
    /// Writes only values that differ from their defaults. The widths are written as a count
    /// followed by numbered entries.
    /// </summary>
    void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
    {
      if (!AllowSize)
      {
        writer.AddValue("AllowSize", AllowSize);
      }
      if (Caption != string.Empty)
      {
        writer.AddValue("Caption", Caption);
      }
      if (ColumnCount != 2)
      {
        writer.AddValue("ColumnCount", ColumnCount);
      }

      if (Key != string.Empty)
      {
        writer.AddValue("Key", Key);
      }
      if (Position != -1)
      {
        writer.AddValue("Position", Position);
      }

      if (!Visible)
      {
        writer.AddValue("Visible", Visible);
      }

      if (columnWidths != null)
      {
        writer.AddValue("ColumnWidths.Count", columnWidths.Length);
        for (int i = 0; i < columnWidths.Length; i++)
        {
          writer.AddValue("ColumnWidths" + i, columnWidths[i]);
        }
      }

      // Columns are found through `Table.Columns`, so a spanning column is written once with its
      // start cell and spans. The key names, including their spelling, must match the ones
      // `Deserialize` reads.
      int columnsCount = 0;
      foreach (GridEXColumn col in Table.Columns)
      {
        if (col.ColumnSet == this)
        {
          columnsCount++;
        }
      }
      if (columnsCount > 0)
      {
        writer.AddValue("Columns.Count", columnsCount);
        int i = 0;
        foreach (GridEXColumn col in Table.Columns)
        {
          if (col.ColumnSet == this)
          {
            writer.AddValue("ColumnIndex" + i, col.Index);
            writer.AddValue("ColumnRow" + i, col.ColumnSetRow);
            writer.AddValue("ColumnCol" + i, col.ColumnSetColumn);
            writer.AddValue("ColumRowSpan" + i, col.RowSpan);
            writer.AddValue("ColumColSpan" + i, col.ColSpan);

            i++;
          }
        }
      }

      if (headerStyle != null && !headerStyle.IsEmpty)
      {
        writer.AddValue("HeaderStyle", headerStyle);
      }

            
    }

    /// <summary>
    /// Reads the values back in dependency order: first the plain values, then the widths, then the
    /// matrix rebuild, then the column placement, then the header style. `ColumnCount` is written
    /// straight into view state, so the setter's width resizing does not run.
    /// </summary>
    void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
    {
      AllowSize = (bool)JanusLayoutReader.GetPropertyValue(info, "AllowSize", typeof(bool), true);
      Caption = (string)JanusLayoutReader.GetPropertyValue(info, "Caption", typeof(string), string.Empty);
      ViewState["ColumnCount"] = JanusLayoutReader.GetPropertyValue(info, "ColumnCount", typeof(int), null);
      Key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);
      int i = (int)JanusLayoutReader.GetPropertyValue(info, "Position", typeof(int), -1);
      if (i == -1)
      {
        ViewState["Position"] = null;
      }
      else
      {
        ViewState["Position"] = i;
      }
      Visible = (bool)JanusLayoutReader.GetPropertyValue(info, "Visible", typeof(bool), true);

      // A missing count defaults to `ColumnCount` entries, and a missing entry defaults to 100.
      int columnWidthCount = (int) JanusLayoutReader.GetPropertyValue(info, "ColumnWidths.Count", typeof(int), this.ColumnCount);
      this.columnWidths = new int[columnWidthCount];
      for (i = 0; i < this.columnWidths.Length; i++)
      {
        this.columnWidths[i] = (int) JanusLayoutReader.GetPropertyValue(info, "ColumnWidths" + i, typeof(int), 100);
      }
      CreateColumnSetColumns();

      if (Table != null)
      {
        int columnsCount = (int)JanusLayoutReader.GetPropertyValue(info, "Columns.Count", typeof(int), 0);
        for (i = 0; i < columnsCount; i++)
        {
          int colIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ColumnIndex" + i, typeof(int), -1);
          if (colIndex >= 0 && colIndex < Table.Columns.Count)
          {
            int colRow = (int)JanusLayoutReader.GetPropertyValue(info, "ColumnRow" + i, typeof(int), -1);
            int colCol = (int)JanusLayoutReader.GetPropertyValue(info, "ColumnCol" + i, typeof(int), -1);
            int colRowSpan = (int)JanusLayoutReader.GetPropertyValue(info, "ColumRowSpan" + i, typeof(int), -1);
            int colColSpan = (int)JanusLayoutReader.GetPropertyValue(info, "ColumColSpan" + i, typeof(int), -1);

            // A placement that fails validation, for example one stored as -1 or one outside the
            // matrix, is skipped so the remaining columns are still restored.
            try
            {
              this.Add(Table.Columns[colIndex], colRow, colCol, colRowSpan, colColSpan);
            }
            catch { }
          }
        }
      }

      PropertyValue headerStyleValue = info["HeaderStyle"];
      if (headerStyleValue != null)
      {
        // create header style
        headerStyleValue.DeserializeObject(this.HeaderStyle);
      }
    }

    /// <summary>
    /// Copies the column's `width` into the width of each column's start sub-column when it is not -1; in
    /// the row-by-row scan, the last such column wins. Sub-columns with no such column keep their
    /// width.
    /// </summary>
    private void RecalculateFromColumnBaseWidths()
    {            
      object[] widths = new object[this.columnWidths.Length];

      for (int i = 0; i < Table.ColumnSetRowCount; i++)
      {
        for (int j = 0; j < ColumnCount; j++)
        {
          GridEXColumn column = columns[i, j];
          if (column != null)
          {
            if (column.width != -1)
            {
              widths[column.ColumnSetColumn] = column.width;
            }            
          }
        }
      }

      for (int i = 0; i < widths.Length; i++)
      {
        if (widths[i] != null)
        {
          this.columnWidths[i] = (int) widths[i];
        }
      }            
    }
    #endregion

    /// <summary>
    /// Marks the state bag and the header style so their whole content is saved, not just the
    /// changes.
    /// </summary>
    internal void SetDirty()
    {
      if (this.stateBag != null)
      {
        GridEXHelper.SetBagDirty(this.stateBag);
      }

      if (this.headerStyle != null)
      {
        this.headerStyle.AddStyleAttributesToRenderIfDefined();
      }
    }

    #region IStateManager Members
    bool IStateManager.IsTrackingViewState
    {
      get { return this.loadingViewState; }
    }

    /// <summary>
    /// The state is a `Triplet`: First holds the state bag, Second holds the indexes of the placed
    /// columns, and Third holds the header style state.
    /// </summary>
    void IStateManager.LoadViewState(object savedState)
    {
      if (savedState == null)
      {
        return;
      }

      // The count before loading shows whether the loaded state changed it; if it did, the widths
      // are reset to 100 each, unless a stored `ColumnWidths` string then replaces them.
      int columnNo = this.ColumnCount;   
      
      Triplet tripleState = (Triplet) savedState;
      if (tripleState.First != null)
      {
        
        ((IStateManager) this.ViewState).LoadViewState(tripleState.First);
      }

      if (this.ColumnCount != columnNo)
      {
        CreateColumnSetColumnWidths();
      }

      if (this.ViewState["ColumnWidths"] != null)
      {
        TransformColumnWidth((string)this.ViewState["ColumnWidths"]);
      }
      if (tripleState.Second != null || columnNo != this.ColumnCount)
      {
        // The matrix is rebuilt without overwriting column widths, then the saved columns are
        // placed again from the positions they carry. `Table` must be set for the index lookup.
        UpdateColumnSetColumns(false);
      }
      if (tripleState.Second != null)
      {
        ArrayList cols = (ArrayList)tripleState.Second;
        for (int i = 0; i < cols.Count; i++)
        {
          ((IGridEXColumnSetDesigner)this).AddCore(this.Table.Columns[(int)cols[i]]);
        }
      }
      if (tripleState.Third != null)
      {
        ((IStateManager)HeaderStyle).LoadViewState(tripleState.Third);
      }

      //recalculate the width      
      RecalculateFromColumnBaseWidths();
    }

    /// <summary>
    /// Returns null when there is nothing to save. The column list holds one index per occupied
    /// cell, read row by row, so a spanning column appears once for each cell it covers.
    /// </summary>
    object IStateManager.SaveViewState()
    {
      if(columns == null || (columns.GetLength(0) == 0 && stateBag == null))
      {
        return null;
      }

      object modifedColumns = null;

      if (SavedColumns)
      {
        GridEXColumn column = null;
        ArrayList cols = new ArrayList();
        for (int i = 0; i < columns.GetLength(0); i++)
        {
          for (int j = 0; j < columns.GetLength(1); j++)
          {
            column = columns[i, j];
            if (column != null)
            {
              cols.Add(column.Index);
            }
          }
        }

        if (cols.Count == 0)
        {
          modifedColumns = null;
        }
        else
        {
          modifedColumns = cols;
        }
      }

      // The widths are saved as a pipe-separated string only after a column has been placed while
      // tracking.
      if (modified)
      {
        ViewState["ColumnWidths"] = this.ColumnWidths;
      }

      object stackState = ((IStateManager)this.stateBag).SaveViewState();
      Triplet tripleState = new Triplet();
      tripleState.First = stackState;
      tripleState.Second = modifedColumns;
      tripleState.Third = this.headerStyle != null ? ((IStateManager) headerStyle).SaveViewState() : null;
    
      if (tripleState.First == null && tripleState.Second == null && tripleState.Third == null)
      {
        return null;
      }

      return tripleState;
    }

    /// <summary>
    /// Starts tracking on this object and on any state bag and header style that already exist;
    /// ones created later start tracking when they are first used.
    /// </summary>
    void IStateManager.TrackViewState()
    {
      this.loadingViewState = true;
      if (this.stateBag != null)
      {
        ((IStateManager) this.stateBag).TrackViewState();
      }

      if (this.headerStyle != null)
      {
        ((IStateManager) this.headerStyle).TrackViewState();
      }
    }

    #endregion
  }
}
