using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
        /// <summary>
        /// Runs the three root-table steps in a fixed order: prepare, then update, then complete.
        /// </summary>
        private void RefreshRootTable()
		{
			this.PrepareRootTable();
			this.UpdateRootTable();
			this.CompleteRootTable();
		}

        /// <summary>
        /// This step does nothing while ul is true or when RootTable is null, so it can be called
        /// before a root table exists. The update and complete steps use the same guard.
        /// </summary>
        internal void PrepareRootTable()
        {
            if (!(this.ul || this.RootTable == null))
                this.RootTable.cks();
        }

        /// <summary>
        /// Has the same ul and null guard as PrepareRootTable. RefreshRootTable calls it between
        /// the prepare and complete steps.
        /// </summary>
        internal void UpdateRootTable()
        {
            if (!(this.ul || this.RootTable == null))
                this.RootTable.cjz();
        }

        /// <summary>
        /// Last of the three root-table steps, with the same ul and null guard.
        /// </summary>
        internal void CompleteRootTable()
        {
            if (!(this.ul || this.RootTable == null))
                this.RootTable.ckb();
        }
	}
}
