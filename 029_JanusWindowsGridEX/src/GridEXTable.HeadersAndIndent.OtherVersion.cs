using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Janus.Data;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public partial class GridEXTable
	{
        // Draw.
        internal bool LayoutNeeded
        {
            get
            {
                if (ShouldDisplayHeaderColumns)
                    return true;

                if (this.IsNewTable)
                    return true;

                if (this.CellLayoutMode == CellLayoutMode.UseColumnSets && (this == GridEX.RootTable || this.GridEX.RootTables.Contains(this)))
                    return true;

                return false;
            }
        }

        internal Janus.Windows.GridEX.Internal.LayoutRowInfo BuildLayout(System.Drawing.Graphics g, GridEXFormatStyle initialStyle)
        {
            InheritableBoolean oldTableHeader = this.columnSetHeadersValue;
            this.columnSetHeadersValue = InheritableBoolean.True;
            Janus.Windows.GridEX.Internal.LayoutRowInfo ROW = BuildColumnSetLayout(g, null, null, initialStyle, 0, false);
            this.columnSetHeadersValue = oldTableHeader;
            return ROW;
        }
	}
}
