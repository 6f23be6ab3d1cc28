using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Web.GridEX.Internal;
using System.Xml.Serialization;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	public partial class GridEXFormatStyle
	{
        internal static int GetAppearanceCellAmount(GridEXFormatStyle formatStyle, GridEXCell cell) 
        {
            // Framed appearances always add 1. Otherwise the result depends on grid lines. For a
            // visible preview row it is 1 only with Vertical or Both lines and a border-left-color
            // entry in the cell style attributes. For a column without a ColumnSet it is 1
            // whenever that entry exists, and inside a ColumnSet it also needs Vertical or Both
            // lines.
            switch (formatStyle.Appearance)
            {
                case Appearance.Sunken:
                case Appearance.SunkenLight:
                case Appearance.Raised:
                case Appearance.RaisedLight:
                    return 1;

                default:                    
                    if (cell.Column.Table.PreviewRow && cell.Row.PreviewRowVisible)
                    {
                        switch (cell.Column.Table.GetGridLinesToRender())
                        {
                            case GridLines.Vertical :
                            case GridLines.Both :
                                if (cell.Row.Table.GetGridLinesToRender().GetCellStyleAttributes()["border-left-color"] != null)
                                {
                                    return 1;                        
                                }
                                break;
                        }                        
                    }
                    else
                    {
                        if (cell.Column.ColumnSet == null)
                        {
                            if (cell.Row.Table.GetGridLinesToRender().GetCellStyleAttributes()["border-left-color"] != null)
                            {
                                return 1;
                            }
                        }
                        else 
                        {
                            if ((cell.Row.Table.GetGridLinesToRender() == GridLines.Vertical || cell.Row.Table.GetGridLinesToRender() == GridLines.Both) && (cell.Row.Table.GetGridLinesToRender().GetCellStyleAttributes()["border-left-color"] != null))
                            {
                                return 1;                        
                            }
                        }
                    }
                    break;
            }
            return 0;        
        }
	}
}
