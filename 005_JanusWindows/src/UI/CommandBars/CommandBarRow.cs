/*
 * Holds a row's width, position, marked flag and an item list created on first request.
 */
using System.Collections;

namespace Janus.Windows.UI.CommandBars
{
    internal class CommandBarRow
    {
        internal CommandBarRow()
        {
        }

        public int Width;
        public int Position;

        private ArrayList items = null;

        public bool Marked = false;

        internal ArrayList GetItems()
        {
            // Later calls return this same list instance.
            if (this.items == null)
            {
                this.items = new ArrayList();
            }
            return this.items;
        }
    }

}
