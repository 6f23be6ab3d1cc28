/*
 * Four IComparer classes order UICommand objects. They use each command's Index, where -1 means
 * none, the position from GetInsertPosition, MergeOrder and IsMergedCommand. JNSCO, JNSCP and
 * JNSCR compare Index with Index when both are set, otherwise the set Index against the other
 * command's insert position, and they differ in how they break ties. JNSCQ never reads Index and
 * starts from MergeOrder. All four return 0 when either argument is null. JNSCO and JNSCQ also
 * carry an unrelated static helper.
 */
using System;
using System.Collections.Generic;
using Janus.Windows.UI.CommandBars;
using System.Collections;

namespace Janus.Windows.UI.Internal
{
    internal class JNSCO :  IComparer
    {
        // Whether drop shadows can be shown (layered windows), as the popup menu asks before making its own.
        internal static bool b()
        {
            return ThemeSupport.c();
        }

        private UICommandCollection _OwnerCollection = null;

        internal JNSCO(UICommandCollection ownerCollection)
        {
            this._OwnerCollection = ownerCollection;
        }

        /// <summary>
        /// When neither command has an Index, the result stays 0 and merge order and insert
        /// position alone decide. Example: X.Index 2 and Y with no Index and insert position 2 tie
        /// at 0. With merge orders 1 and 3, X then sorts first.
        /// </summary>
        public int Compare(object x, object y)
        {
            // There is no x == y shortcut here, but a command compared with itself still ends at
            // 0, since every step compares equal values.
            if (x == null || y == null) return 0;

            UICommand cmdX = (UICommand)x;
            UICommand cmdY = (UICommand)y;

            int index1 = cmdX.Index;
            int index2 = cmdY.Index;

            int result = 0;
            if (index1 != -1)
            {
                if (index2 != -1)
                {
                    result = index1.CompareTo(index2);
                }
                else
                {
                    int insertPosition = cmdY.GetInsertPosition();
                    result = index1.CompareTo(insertPosition);
                }
            }
            else if (index2 != -1)
            {
                result = cmdX.GetInsertPosition().CompareTo(index2);
            }

            if (result == 0)
            {
                // Merge order breaks ties only when both are non-negative; otherwise the insert
                // position decides.
                if (cmdX.MergeOrder >= 0 && cmdY.MergeOrder >= 0)
                {
                    result = cmdX.MergeOrder.CompareTo(cmdY.MergeOrder);
                }

                if (result == 0)
                {
                    result = cmdX.GetInsertPosition().CompareTo(cmdY.GetInsertPosition());
                }
            }

            return result;
        }
    }

    internal class JNSCP : IComparer
    {
        private UICommandCollection _OwnerCollection = null;

        internal JNSCP(UICommandCollection ownerCollection)
        {
            this._OwnerCollection = ownerCollection;
        }

        #region IComparer Members

        /// <summary>
        /// Differs from JNSCO in three ways. A tie between one Index and the other command's insert
        /// position is settled at once, with the placed command last. MergeOrder is compared even
        /// when negative. Merged-ness then breaks the tie before insert position does.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null || y == null || x == y) return 0;

            UICommand cmdX = (UICommand)x;
            UICommand cmdY = (UICommand)y;

            int index1 = cmdX.Index;
            int index2 = cmdY.Index;

            int result = 0;
            if (index1 != -1)
            {
                if (index2 != -1)
                {
                    result = index1.CompareTo(index2);
                }
                else
                {
                    int insertPosition = cmdY.GetInsertPosition();
                    result = index1.CompareTo(insertPosition);
                    if (result == 0)
                    {
                        // The placed X sorts after the unplaced Y on this tie.
                        return 1;
                    }
                }
            }
            else if (index2 != -1)
            {
                result = cmdX.GetInsertPosition().CompareTo(index2);
                if (result == 0)
                {
                    // The mirror of the tie above: the unplaced X sorts before the placed Y.
                    return -1;
                }
            }

            if (result == 0)
            {
                result = cmdX.MergeOrder.CompareTo(cmdY.MergeOrder);
                if (result == 0)
                {
                    bool mergedX = cmdX.IsMergedCommand;
                    bool mergedY = cmdY.IsMergedCommand;
                    // bool.CompareTo puts false before true, so commands that are not merged come
                    // first.
                    result = mergedX.CompareTo(mergedY);
                    if (result == 0)
                    {
                        result = cmdX.GetInsertPosition().CompareTo(cmdY.GetInsertPosition());
                    }
                }
            }

            return result;
        }

        #endregion
    }

    internal class JNSCQ : IComparer
    {
        // A floating bar's window shown again when the application becomes active is raised above the others
        // without taking the activation.
        internal static void dga(IntPtr handle)
        {
            BRARORA.SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0, 0x13);
        }

        private UICommandCollection _OwnerCollection = null;

        internal JNSCQ(UICommandCollection ownerCollection)
        {
            this._OwnerCollection = ownerCollection;
        }

        #region IComparer Members

        /// <summary>
        /// Only merge order, then merged-ness, then insert position decide. Example: merge orders 0
        /// and 0, with X merged and Y not, give 1, so Y sorts first.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null || y == null || x == y) return 0;

            UICommand cmdX = (UICommand)x;
            UICommand cmdY = (UICommand)y;

            int result = 0;
            if (result == 0)
            {
                result = cmdX.MergeOrder.CompareTo(cmdY.MergeOrder);
                if (result == 0)
                {
                    bool mergedX = cmdX.IsMergedCommand;
                    bool mergedY = cmdY.IsMergedCommand;
                    result = mergedX.CompareTo(mergedY);
                    if (result == 0)
                    {
                        result = cmdX.GetInsertPosition().CompareTo(cmdY.GetInsertPosition());
                    }
                }
            }

            return result;
        }

        #endregion
    }

    internal class JNSCR : System.Collections.IComparer
    {
        private UICommandCollection _OwnerCollection = null;

        internal JNSCR(UICommandCollection ownerCollection)
        {
            this._OwnerCollection = ownerCollection;
        }

        /// <summary>
        /// Follows JNSCP, with one more early return when exactly one command has an Index. The
        /// placed command also yields when its own insert position is lower than its Index.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null || y == null || x == y) return 0;

            UICommand cmdX = (UICommand)x;
            UICommand cmdY = (UICommand)y;

            int index1 = cmdX.Index;
            int index2 = cmdY.Index;
            // Each command's insert position is read up front, for the early-return checks below.
            int index3 = cmdX.GetInsertPosition();
            int index4 = cmdY.GetInsertPosition();

            int result = 0;
            if (index1 != -1)
            {
                if (index2 != -1)
                {
                    result = index1.CompareTo(index2);
                }
                else
                {
                    int insertPosition = cmdY.GetInsertPosition();
                    result = index1.CompareTo(insertPosition);
                    if (result == 0)
                    {
                        return 1;
                    }
                    else if (result < 0 && index3 < index1)
                    {
                        // X's Index is lower than Y's insert position, yet X still sorts after Y
                        // because X's own insert position is below its Index. Example: X.Index 3,
                        // X insert position 1, Y insert position 5 gives 1.
                        return 1;
                    }
                }
            }
            else if (index2 != -1)
            {
                result = cmdX.GetInsertPosition().CompareTo(index2);
                if (result == 0)
                {
                    return -1;
                }
                else if (result > 0 && index4 < index2)
                {
                    // The mirror case. When X's insert position is above Y's Index but Y's own
                    // insert position is below that Index, X sorts first.
                    return -1;
                }
            }

            if (result == 0)
            {
                result = cmdX.MergeOrder.CompareTo(cmdY.MergeOrder);
                if (result == 0)
                {
                    bool mergedX = cmdX.IsMergedCommand;
                    bool mergedY = cmdY.IsMergedCommand;
                    result = mergedX.CompareTo(mergedY);
                    if (result == 0)
                    {
                        result = cmdX.GetInsertPosition().CompareTo(cmdY.GetInsertPosition());
                    }
                }
            }

            return result;
        }
    }
}
