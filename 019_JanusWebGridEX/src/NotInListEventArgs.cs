/*
 * Event data holding the column and the text a not-in-list event reports, plus a Cancel flag a
 * handler can set.
 */
using System;

namespace Janus.Web.GridEX
{

    using System;

    public class NotInListEventArgs : EventArgs
    {
        // Fields
        private bool cancel;
        private GridEXColumn column;
        private string text;

        // Methods
        internal NotInListEventArgs(GridEXColumn column, string text)
        {
            // Column and text are fixed here; only Cancel changes afterwards, and it starts false.
            this.column = column;
            this.text = text;
        }

        // Properties
        public bool Cancel
        {
            get
            {
                return this.cancel;
            }
            set
            {
                this.cancel = value;
            }
        }

        public GridEXColumn Column
        {
            get
            {
                return this.column;
            }
        }

        public string Text
        {
            get
            {
                return this.text;
            }
        }
    }
}
