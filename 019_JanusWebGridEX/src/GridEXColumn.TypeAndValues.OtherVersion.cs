using System;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Internal;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEXColumn
	{

        internal int ActualWidth(bool isFirstInSet)
		{
			int value = 0;
			if (Visible)
			{
				// Hidden columns count as zero; a visible 100-pixel column that is first in its
				// set gets 118 when the table uses design header mode with expandable preview
				// rows.
				value = Width.GetWidth();
				if (isFirstInSet && (Table.DesignHeaderMode == InheritableBoolean.True) &&
                    Table.PreviewRow && Table.ExpandablePreviewRows)
				{
                    value += 18;
				}
			}
			return value;
		}

		internal int ActualWidth(int currentWidth, bool isFirstColumn)
		{
			int value = 0;
			// A currentWidth of -1 means nothing has been accumulated yet; with a running 50 and a
			// fixed 80 the result is 130, and with a non-fixed width it stays 50.
			if (currentWidth != -1)
			{
				value = currentWidth;
				if (Width.ParseFixedUnit())
				{
					value += Width.GetWidth();
				}
			}
			else if (isFirstColumn && (Table.DesignHeaderMode == InheritableBoolean.False))
			{
				// For the first column of a table whose DesignHeaderMode is False, a fixed 80
				// gives 98, while a non-fixed width gives 0.
				if (Width.ParseFixedUnit())
				{
					value += Width.GetWidth();
                    value += 18;
				}
			}
			else
			{
				value = Width.GetWidth();
			}
			return value;
		}

		private string GetPostBackClientHyperlink(string id)
		{
            // Ids match case-insensitively; for a table path T and column path C, colindex yields
            // the argument T1|-1|C and valuelistindex yields T2|-1|C, while an unknown id returns
            // an empty string.
            if (string.Compare(id, "colindex", true) == 0)
            {
                return this.GridEX.Page.ClientScript.GetPostBackClientHyperlink(this.GridEX, string.Format("{0}1|-1|{1}", this.Table.FullIndexPath, this.FullIndexPath));
            }
            if (string.Compare(id, "valuelistindex", true) == 0)
            {
                return this.GridEX.Page.ClientScript.GetPostBackClientHyperlink(this.GridEX, string.Format("{0}2|-1|{1}", this.Table.FullIndexPath, this.FullIndexPath));
            }
            if (string.Compare(id, "valuelistcolindex", true) == 0)
            {
                // The group's own hyperlink builder handles this id.
                return GridEXGroup.GetPostBackClientHyperlink(this.Group);
            }
            if (string.Compare(id, "sortcolumn", true) == 0)
            {
                // The sort link carries no column path: it is T8|1 when the table sorts ascending
                // and T8|-1 otherwise.
                return this.GridEX.Page.ClientScript.GetPostBackClientHyperlink(this.GridEX, string.Format("{0}8|{1}", this.Table.FullIndexPath, (this.Table.SortAscending ? "1" : "-1")));
            }
            return string.Empty;
		}

		internal string FullIndexPath
		{
			get
			{
				// The path is built once from the table's path followed by this column's Index, so
				// a table path 0 and index 3 give 03, and later calls return the value kept in jz.
				if (jz == string.Empty)
				{
					jz = string.Format("{0}{1}", Table.FullIndexPath, this.Index);
				}
				return jz;
			}
		}
	}
}
