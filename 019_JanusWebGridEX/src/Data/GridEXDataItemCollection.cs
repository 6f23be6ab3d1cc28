/*
 * Stores GridEXDataItem objects in a list-backed collection, adding them through a typed Add and
 * reading them back by position through a casting indexer.
 */
using System;
using System.Collections;
using System.Security.Cryptography;

namespace Janus.Web.GridEX.Data
{	   
	#region class GridEXDataItemCollection
	internal class GridEXDataItemCollection : CollectionBase
	{       
        public void Add(GridEXDataItem Range)
        {
            this.List.Add(Range);
        }

        public GridEXDataItem this[int index]
        {
            get
            {
                // An index outside zero to Count minus one throws ArgumentOutOfRangeException from
                // the inner list.
                return (GridEXDataItem)this.List[index];
            }
        }
    }
	#endregion	
}
