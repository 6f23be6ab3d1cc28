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
	}
}
