/*
 * Holds the state of one day cell in a month layout: its date, drawing bounds, display text,
 * format style and a set of flags (selected, enabled, hot, focused, trailing, visible). Every
 * member is a plain field with a pass-through property, so the cell runs no logic of its own, and
 * the code that fills it decides what the values mean.
 */
using System;
using System.Drawing;

namespace Janus.Windows.Schedule
{
    internal class MonthLayoutCell
    {
        #region Member Variables
        private DateTime date;
        private bool selected;
        /// <summary>
        /// Starts true, as does visible; the other flags start false, so a new cell is enabled and
        /// visible but not selected, hot, focused or trailing.
        /// </summary>
        private bool enabled = true;
        private bool hot;

        private Rectangle bounds;
        private String text;
        private bool focused;
        private bool trailing;
        // false for the days of the adjacent months when they are not shown
        private bool visible = true;
        /// <summary>
        /// Null until assigned; nothing in the cell creates a default style.
        /// </summary>
        private ScheduleFormatStyle formatStyle;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the MonthLayoutCell class.
        /// </summary>
        internal MonthLayoutCell()
        {
        }
        #endregion Constructors

        #region Properties

        internal DateTime Date
        {
            get { return this.date; }
            set { this.date = value; }
        }
        internal bool Selected
        {
            get { return this.selected; }
            set { this.selected = value; }
        }
        internal bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }
        internal bool Hot
        {
            get { return this.hot; }
            set { this.hot = value; }
        }
        internal Rectangle Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }
        internal String Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
        internal bool Focused
        {
            get { return this.focused; }
            set { this.focused = value; }
        }
        internal bool Trailing
        {
            get { return this.trailing; }
            set { this.trailing = value; }
        }

        internal bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        public ScheduleFormatStyle FormatStyle
        {
            get { return this.formatStyle; }
            set { this.formatStyle = value; }
        }
        #endregion Properties
    }
}
