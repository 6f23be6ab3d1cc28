/*
 * Immutable old and new page indexes for a page-change event; the class does not derive from
 * EventArgs.
 */
namespace Janus.Web.GridEX
{
    public class PageChangedEventArgs
    {
        // Fields
        private int oldPageIndex = -1;
        private int newPageIndex = -1;

        // Methods
        internal PageChangedEventArgs(int oldPageIndex, int newPageIndex)
        {
            // The -1 initialisers are always overwritten, since this is the only constructor.
            this.oldPageIndex = oldPageIndex;
            this.newPageIndex = newPageIndex;
        }

        public int NewPageIndex
        {
            get
            {
                return this.newPageIndex;
            }
        }

        public int OldPageIndex
        {
            get
            {
                return this.oldPageIndex;
            }
        }
    }
}
