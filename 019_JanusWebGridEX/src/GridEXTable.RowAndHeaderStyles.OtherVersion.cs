using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security;
using System.Runtime.CompilerServices;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		internal string ResolveTotalImage()
		{
			if (GridEX.HasVisualStyleVersion || GridEX.HasDownLevelVisualStyle)
			{
				if (!GridEX.IsCustom)
				{
					return GridEX.a().a(global::a.asl("ᓜᓞᓖᒗᓐᓒᓏ"));
				}
			}
			string str = TotalImage;

			if (str.Length == 0)
			{
				if (ParentTable != null)
				{
					return ParentTable.ResolveTotalImage();
				}
				return GridEX.l();
			}
			return str;
		}






	}
}
