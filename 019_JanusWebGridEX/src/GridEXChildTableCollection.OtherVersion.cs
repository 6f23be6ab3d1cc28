using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Web.UI;

using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{	
	///	GridEX class  for Janus.Web.GridEX
	///</summary>
	public class GridEXChildTableCollection : JanusChildTableCollectionBase , IJanusXmlLayoutsSupport, IStateManager
	{
        internal void RemoveResources()
		{
			for (int i = 0; i < List.Count; i++)
			{
				GridEXTable child = this[i];
				child.RemoveResources();
				child = null;
			}
		}
				
		internal bool IsDirty
		{
			get
			{
				foreach (GridEXTable child in List)
				{
					if (child.IsDirty)
					{
						return true;
					}
				}
				return false;
			}
		}
	}
}
