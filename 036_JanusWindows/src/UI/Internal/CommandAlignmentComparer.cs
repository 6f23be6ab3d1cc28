using System;
using System.Collections;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
    internal class CommandAlignmentComparer : IComparer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandAlignmentComparer"/> class.
        /// </summary>
        internal CommandAlignmentComparer()
        {
        }

        #region IComparer Members

        public int Compare(object x, object y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            UICommand commandX = (UICommand)x;
            UICommand commandY = (UICommand)y;
            CommandAlignment alignmentX = commandX.J();
            CommandAlignment alignmentY = commandY.J();
            if (alignmentX == alignmentY)
            {
                return commandX.Q().CompareTo(commandY.Q());
            }
            if (alignmentX == CommandAlignment.Near)
            {
                return -1;
            }
            return 1;
        }
        #endregion
    }
}
