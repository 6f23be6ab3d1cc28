using System;
using System.Collections.Generic;
using System.Collections;


namespace Janus.Data
{
    internal class JNSR : IComparer
    {
        internal JNSR()
        {

        }

        #region IComparer Members

        int IComparer.Compare(object x, object y)
        {
            JNSQ t1 = x as JNSQ;
            JNSQ t2 = y as JNSQ;
            if (t1 != null && t2 != null)
                return t1.DataIndex.CompareTo(t2.DataIndex);
            else
                return 0;
        }

        #endregion
    }
}
