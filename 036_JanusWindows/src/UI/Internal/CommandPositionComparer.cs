/*
 * Orders UICommand objects for sorting. A command's Index is used where it is set, and its insert
 * position where it is not. Remaining ties are broken by MergeOrder, then by IsMergedCommand, then
 * by insert position. The owner collection given to the constructor is kept in a field.
 */
using System;
using System.Collections;

namespace Janus.Windows.UI.Internal
{
    /// <summary>
    /// Command comparer.
    /// </summary>
    internal class CommandPositionComparer : IComparer
    {
        private CommandBars.UICommandCollection ownerCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandPositionComparer"/> class.
        /// </summary>
        /// <param name="ownerCollection">The owner collection.</param>
        internal CommandPositionComparer(CommandBars.UICommandCollection ownerCollection)
        {
            this.ownerCollection = ownerCollection;
        }

        #region IComparer Members
        /// <summary>
        /// Compares the specified command.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public int Compare(Object x, Object y)
        {
            // Nulls and the same instance compare as equal, so a command never gets ordered
            // against itself.
            if ((x == null) || (y == null) || (x == y))
                return 0;

            CommandBars.UICommand commandX = (CommandBars.UICommand)x;
            CommandBars.UICommand commandY = (CommandBars.UICommand)y;
            // An Index of -1 means the command has no set index, and the branches below treat that
            // case apart.
            int iAlignmentX = commandX.Index, iAlignmentY = commandY.Index;
            int iIndexX = commandX.GetInsertPosition(), iIndexY = commandY.GetInsertPosition();
            int iResult = 0;

            if(iAlignmentX != -1) 
            {
                if(iAlignmentY != -1) 
                    iResult = iAlignmentX.CompareTo(iAlignmentY);
                else 
                {
                    // Only x has an index, so it is compared with y's insert position. A tie puts
                    // x after y. X also goes after y when its index is lower but its own insert
                    // position is below that index. Example: x has Index 3 and insert 1, and y has
                    // insert 5, so 3 vs 5 is negative, 1 < 3, and the method returns 1.
                    int iAlignmentIndexY = commandY.GetInsertPosition();
                    iResult = iAlignmentX.CompareTo(iAlignmentIndexY);
                    if(iResult == 0) return 1;
                    if((iResult < 0) && (iIndexX < iAlignmentX)) return 1;
                }
            }
            else if(iAlignmentY != -1)	
            {
                // This mirrors the case above with y holding the index. A tie, or the matching
                // case, returns -1, so x sorts first.
                int iAlignmentIndexX = commandX.GetInsertPosition();
                iResult = iAlignmentIndexX.CompareTo(iAlignmentY);
                if(iResult == 0) return -1;
                if((iResult > 0) && (iIndexY < iAlignmentY)) return -1;
            }

            // If the index step gives no order, or neither command has an index, MergeOrder
            // decides. Next comes IsMergedCommand, with false before true, and then insert
            // position.
            if (iResult == 0)
            {
                int iMergeOrderX = commandX.MergeOrder, iMergeOrderY = commandY.MergeOrder;
                iResult = iMergeOrderX.CompareTo(iMergeOrderY);
                if (iResult == 0)
                {
                    Boolean boolX = commandX.IsMergedCommand, boolY = commandY.IsMergedCommand;
                    iResult = boolX.CompareTo(boolY);
                    if (iResult == 0)
                        iResult = commandX.GetInsertPosition().CompareTo(commandY.GetInsertPosition());
                }
            }

            return iResult;
        }
        #endregion
    }
}
