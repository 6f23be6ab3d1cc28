using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
    /// <internalonly/>
    internal GridEXRow CurrentFilterRow
    {
      get
      {
        JanusRow jr = this.DataSourceManager.FilterRow;
        if (jr != null)
          return this.b(jr);
        else
          return null;

      }
    }

    internal bool HasPendingUpdates
    {
      get
      {
        if (this.TracksPendingUpdates && this.PendingUpdateCount > 0)
          return true;
        return false;
      }
    }
	
    // The FilterMode setter of another version also dropped two cached members, which this version's grid does
    // not hold (its filter row comes from the data manager).
    private void ResetFilterModeCaches()
    {
          aei = null;
          aej = null;
    }
}
}
