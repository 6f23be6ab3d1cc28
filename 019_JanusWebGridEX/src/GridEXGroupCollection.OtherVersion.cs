using System;
using System.Web.UI;
using System.Collections;

namespace Janus.Web.GridEX
{
	public partial class GridEXGroupCollection
	{
		internal void EscapeColumns()
		{
			for (int i = 0; i < List.Count; i++)
			{
				GridEXGroup group = (GridEXGroup)this.List[i];
				group.EscapeColumns();
				group = null;
			}
		}

		internal void UnescapeColumns()
		{
            for (int i = 0; i < List.Count; i++)
            {
                GridEXGroup group = (GridEXGroup) List[i];
                group.UnescapeColumn( );
            }
		}
	}
}
