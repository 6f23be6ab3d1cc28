using System;
using System.Collections;


namespace Janus.Windows.GridEX
{
    internal class HeaderOrderComparer : IComparer
    {
        private int type;

        private HeaderOrder headerOrder;
        internal HeaderOrderComparer(int objectType, HeaderOrder order)
        {
            this.type = objectType;
            headerOrder = order;
        }
        #region  IComparer Members
        int IComparer.Compare(object x, object y)
        {
            if (type == 0)
            {
                GridEXColumn g1, g2;
                g1 = (GridEXColumn)x;
                g2 = (GridEXColumn)y;
                switch (headerOrder)
                {
                    case HeaderOrder.Alphabetical:
                        return String.Compare(g1.Caption, g2.Caption, true);

                    case HeaderOrder.Index:
                        return ((Janus.Data.JanusCollectionElement)g1).Index.CompareTo(((Janus.Data.JanusCollectionElement)g2).Index);

                    case HeaderOrder.Position:
                        return g1.Position.CompareTo(g2.Position);
                }
            }
            else
            {
                GridEXColumnSet g1, g2;
                g1 = (GridEXColumnSet)x;
                g2 = (GridEXColumnSet)y;
                switch (headerOrder)
                {
                    case HeaderOrder.Alphabetical:
                        return String.Compare(g1.Caption, g2.Caption, true);

                    case HeaderOrder.Index:
                        return g1.Index.CompareTo(g2.Index);

                    case HeaderOrder.Position:
                        return g1.Position.CompareTo(g2.Position);
                }
            }
            return 0;
        }
        #endregion
    }
}
