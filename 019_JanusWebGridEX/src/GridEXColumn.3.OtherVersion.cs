using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Reflection;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.EditControls.Design;

namespace Janus.Web.GridEX
{
	public partial class GridEXColumn
	{
		internal string GetFilterEditorName()
		{
			if (this.FilterEditType == FilterEditType.Combo)
			{
				return string.Format(StringTable.Decode("ᓏᓒᓕᓝᓎᓛᓈᓌᓘᓖᓋᓘᓈᓤᒙᓦ"), GetClientKey());
			}
			if (this.FilterEditType == FilterEditType.DropDownList)
			{
				return string.Format(StringTable.Decode("ᓏᓒᓕᓝᓎᓛᓈᓕᓒᓜᓝᓈᓤᒙᓦ"), GetClientKey());
			}
			return string.Empty;
		}

        internal CellToolTip getCellToolTip()
        {
            return (this.CellToolTip == CellToolTip.Default) ? this.Table.getCellToolTip() : this.CellToolTip;
        }

        internal string getColToolTipText()
        {
            if (this.CellToolTip == CellToolTip.Default)
                return this.Table.getTableToolTipText();
            else if (this.CellToolTip == CellToolTip.UseCellToolTipText)
                return this.CellToolTipText;
            else
                return string.Empty;
        }
	}
}
