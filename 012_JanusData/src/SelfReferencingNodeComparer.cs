/*
 * Orders nodes by DataIndex, that is, by their position in the source list. If either operand is
 * not a SelfReferencingNode, the two compare as equal.
 */
using System;
using System.Collections.Generic;
using System.Collections;


namespace Janus.Data
{
    internal class SelfReferencingNodeComparer : IComparer
    {
        internal SelfReferencingNodeComparer()
        {

        }

        #region IComparer Members

        int IComparer.Compare(object x, object y)
        {
            SelfReferencingNode t1 = x as SelfReferencingNode;
            SelfReferencingNode t2 = y as SelfReferencingNode;
            if (t1 != null && t2 != null)
                return t1.DataIndex.CompareTo(t2.DataIndex);
            else
                return 0;
        }

        #endregion
    }
}
