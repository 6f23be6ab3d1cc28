using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using JNSU = Janus.Web.GridEX.Design.GridEXTableBuilder;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
        internal Janus.Web.GridEX.GridLines GetGridLines()
        {
            Janus.Web.GridEX.GridLines result = GridLines;
            if (result == Janus.Web.GridEX.GridLines.Default)
            {
                if (ParentTable != null)
                    return ParentTable.GetGridLines();
                return az.GridLines;
            }
            return result;
        }

        internal GroupMode GetGroupMode()
        {
            GroupMode result = GroupMode;
            if (result == GroupMode.Default)
            {
                if (ParentTable != null)
                    return ParentTable.GetGroupMode();

                return az.GroupMode;
            }
            return result;
        }
	}
}
