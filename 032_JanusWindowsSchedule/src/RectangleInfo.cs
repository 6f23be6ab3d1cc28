/*
 * Holds the layout data for one drawn region of the schedule: its pixel bounds, an optional date
 * range, grid position, owner, caption text and visual state flags. Each constructor fills one
 * kind of region: a date cell, an indexed item, or a text label. Column, Row and Index stay -1
 * until a caller assigns them. Index is the key by which RectangleInfoComparer orders instances.
 */
using System;
using System.Drawing;

namespace Janus.Windows.Schedule
{
    internal class RectangleInfo
    {
        public DateRange Range;
        public Rectangle Bounds = Rectangle.Empty;
        /// <summary>
        /// The value -1 means that no grid column has been assigned; row and index below use the
        /// same convention.
        /// </summary>
        private Int32 column = -1;
        private Int32 row = -1;
        private DayOfWeek dayOfWeek;
        private ScheduleAppointmentOwner owner;
        private StorageInfo ownerHeader;
        private String text = String.Empty;
        private Boolean selected;
        private Boolean highlighted;
        private Boolean marked;
        private DateTime date;
        private Boolean pressed;
        private Color color;
        private Int32 index = -1;

        internal RectangleInfo(DateTime date, Rectangle bounds)
            : base()
        {
            // This constructor sets only the date and bounds; every other member keeps its field
            // default.
            this.date = date;
            this.Bounds = bounds;
        }

        internal RectangleInfo(Int32 index, Rectangle bounds)
            : base()
        {
            // Index-based regions start with an empty color, which callers can replace through
            // Color.
            this.index = index;
            this.Bounds = bounds;
            this.color = Color.Empty;
        }

        internal RectangleInfo(Rectangle rect, String text)
            : base()
        {
            this.Bounds = rect;
            this.text = text;
        }

        public Int32 Column
        {
            get { return this.column; }
            set { this.column = value; }
        }

        public Int32 Row
        {
            get { return this.row; }
            set { this.row = value; }
        }

        public DayOfWeek DayOfWeek
        {
            get { return this.dayOfWeek; }
            set { this.dayOfWeek = value; }
        }

        public ScheduleAppointmentOwner Owner
        {
            get
            {
                // An owner set directly wins. Otherwise the owner is taken from the OwnerHeader
                // storage entry by a cast. If neither is set, the result is null.
                if (owner != null)
                { return this.owner; }
                if (ownerHeader != null)
                { return (ScheduleAppointmentOwner)ownerHeader.getOwner(); }
                return null;
            }
            set { this.owner = value; }
        }

        public StorageInfo OwnerHeader
        {
            get { return this.ownerHeader; }
            set { this.ownerHeader = value; }
        }

        public String Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        public Boolean Selected
        {
            get { return this.selected; }
            set
            {
                // The value is stored only when it differs; the setter has no other effect.
                if (this.selected != value)
                {
                    this.selected = value;
                }
            }
        }

        public Boolean Highlighted
        {
            get { return this.highlighted; }
            set { this.highlighted = value; }
        }

        /// <summary>
        /// RectangleInfoCollection.Sort orders rectangles by this value, ascending.
        /// </summary>
        public Int32 Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public Boolean Marked
        {
            get { return this.marked; }
            set { this.marked = value; }
        }

        public DateTime Date
        {
            get { return this.date; }
            set
            {
                if (this.date != value)
                {
                    this.date = value;
                }
            }
        }

        public Boolean Pressed
        {
            get { return this.pressed; }
            set { this.pressed = value; }
        }

        public Color Color
        {
            get { return this.color; }
            set
            {
                if (this.color != value)
                {
                    this.color = value;
                }
            }
        }
    }
}
