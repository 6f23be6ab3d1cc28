using System;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Web;
using Janus.Web.GridEX.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
      internal Array GetColumnsArray()
      {
          return this.Columns.a();
      }  

   /// <summary>
   /// Empties the array that the column collection keeps in ub and drops the reference. The same is
   /// then done for every child table, so the whole subtree below this table is reset together.
   /// </summary>
   internal void ClearColumnCache()
   {
      if (Columns.ub!=null)
       {
          Array.Clear(Columns.ub,0,Columns.ub.Length);
          Columns.ub=null;
       }
            
     if (ChildTables!=null && ChildTables.Count>0)
     {
        foreach(GridEXTable c in this.ChildTables)
            c.ClearColumnCache();
     }  
   }

        /// <summary>
        /// Gives false whenever the layout mode is UseColumnSets. In any other mode it reports
        /// whether the column set from GetColumnSet has a Height other than Unit.Empty.
        /// </summary>
        internal bool HasColumnSetHeight()
        {
            if (this.CellLayoutMode == CellLayoutMode.UseColumnSets)
                return false;

            return this.GetColumnSet().Height != Unit.Empty;
        }

  internal string GetFullCollapseImagePreviewRow()
  {
      // Only the built-in default name, compared without regard to case, is turned into a URL
      // through the grid's CreateUrl. Any custom value is returned as it is, so it must already be
      // usable as a path. This needs a reachable grid.
      if (string.Compare(this.PreviewRowCollapseImage, global::a.asl("ᓓᓜᓙᓛᓎᓟᓍᓘᓠᓗᒗᓐᓒᓏ"), true) == 0)
          return this.GridEX.CreateUrl(this.PreviewRowCollapseImage);
      else
          return this.PreviewRowCollapseImage;
  }

      internal GridEXRow[] SelectRows()
      {
        return this.GridEX.SelectRows(this); 
      }

      internal JanusRow[] SelectRows(GridEXGroup group)
      {
            return this.GridEX.bbx(this, group);
      }

      internal GridEXRow[] SelectRowsInPage(GridEXGroup group)
      {
        return this.GridEX.SelectRows(this, group); 
      }

      internal  string  GetColumnPositions()
      {
   		// The positions list is built only when editing resolves to allowed for this table.
   		// Otherwise the same fixed fallback string is returned as when no column qualifies.
   		if (this.allowEditValue())
		{
			StringBuilder sb=new StringBuilder();
			string position;
			// A column is included only if it has a position (not -1), is visible and is
			// selectable. Each entry is formatted from Position and GetName(), a separator is
			// placed between entries, and the joined text is wrapped by a final format string.
			foreach (GridEXColumn c in this.GetColumnsArray())
				if (c.Position!=-1 && c.Visible && c.Selectable)
				{
					position=string.Format(global::a.asl("ᓤᒙᓦᒕᒐᓤᒚᓦᒐ"),c.Position,c.GetName());
				    if (sb.Length>0)
						sb.Append(global::a.asl("ᒕ"));
					sb.Append(position);
 				}
             if (sb.Length==0)
            return global::a.asl("ᓗᓞᓕᓕ");
            return string.Format(global::a.asl("ᓄᓤᒙᓦᓆ"),sb.ToString());
		}
		else
  			return global::a.asl("ᓗᓞᓕᓕ");
   }
	}
}
