/*
 * Holds the state of one cell of a month grid: its date, pixel bounds and day text, plus flags for
 * fill, text painting, selection, drag presence and range membership. Every property just reads or
 * writes its backing field with no checks. MonthGridLayout creates a 6-by-7 array of these plus
 * seven day headers. It assigns Bounds in Set, and on each Fit it resets Date, Bound and the
 * flags.
 */
using System;
using System.Drawing;

namespace Janus.Windows.TimeLine
{
	class MonthGridCell
	{
        private DateTime dateTime;
        private bool fillCell;
        private bool isPaintText;
        private Rectangle rectBounds;
        private string strText;
        private bool isSelected;

        /// <summary>
        /// Starts true, so a cell counts as inside the range until Fit checks its date against the
        /// month start and end.
        /// </summary>
        private bool isBound = true;
        private bool hasDragItem;

        internal MonthGridCell()
        {
        }

        internal DateTime Date
        {
            get
            {
                return this.dateTime;
            }
            set
            {
                this.dateTime = value;
            }
        }

        internal bool Fill
        {
            get
            {
                return this.fillCell;
            }
            set
            {
                this.fillCell = value;
            }
        }

        internal bool Bound
        {
            get
            {
                return this.isBound;
            }
            set
            {
                this.isBound = value;
            }
        }

        internal bool IsPaintText
        {
            get
            {
                return this.isPaintText;
            }
            set
            {
                this.isPaintText = value;
            }
        }

        internal Rectangle Bounds
        {
            get
            {
                return this.rectBounds;
            }
            set
            {
                this.rectBounds = value;
            }
        }

        /// <summary>
        /// Null until Fit assigns the day number. Fit leaves this value unchanged for cells whose
        /// IsPaintText is false.
        /// </summary>
        internal string Text
        {
            get
            {
                return this.strText;
            }
            set
            {
                this.strText = value;
            }
        }

        internal bool HasDragItem
        {
            get
            {
                return this.hasDragItem;
            }
            set
            {
                this.hasDragItem = value;
            }
        }

        internal bool Selected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.isSelected = value;
            }
        }
	}
}
