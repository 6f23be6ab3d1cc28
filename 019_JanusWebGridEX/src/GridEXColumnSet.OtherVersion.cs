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

  public partial class GridEXColumnSet
  {
    /// <summary>
    /// Start-up sequence: set the widths (custom or 100 each), build the matrix, place the table
    /// columns whose `PreviewRowProperty` equals this set's `Index`, then settle the widths.
    /// </summary>
    internal void CreateColumnSetInternal()
    {
      if(Table != null)
      {
        if(customColumnWidths.Length > 0)
        {
          // Custom widths must not be narrowed by `AddCore`, so narrowing is turned off while the
          // columns are placed.
          this.tableColumns = false;
          TransformColumnWidth(customColumnWidths);        
        }
        else
        {
          CreateColumnSetColumnWidths();
        }

        CreateColumnSetColumns();

        // add this column set to every column from the table that has this as a master column
        foreach(GridEXColumn col in Table.Columns)
        {
          if (col.PreviewRowProperty == Index)
          {
            ((IGridEXColumnSetDesigner) this).AddCore(col);
          }
        }

        if(customColumnWidths.Length > 0)
        {
          this.tableColumns = true;
        }        
        else
        {
          // Without custom widths, the widths are taken from the placed columns, and the stored
          // `Width` is left alone.
          RecalculateFromColumnsInternal(false);
        }

        ValidWith = true;
        tableColumns = true;
      }
    }
  }
}
