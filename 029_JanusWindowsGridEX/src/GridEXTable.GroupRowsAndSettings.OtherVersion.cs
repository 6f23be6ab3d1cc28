using System;
using System.ComponentModel;
using System.Drawing;
using Janus.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXTable
	{
        #region query builder        

        internal void RaiseQueryBuilderTableChanged()
        {
            GridEX src = GridEX;
            if (src != null)
            {
	            src.RaiseQueryBuilderTableChanged(this);
            }
        }
        internal void RaiseQueryBuilderColumnChanged()
        {
            GridEX src = GridEX;
            if (src != null)
            {
	            src.RaiseQueryBuilderColumnChanged(this);
            }
        }
        #endregion
	}
}
