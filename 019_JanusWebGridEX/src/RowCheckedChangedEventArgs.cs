/*
 * Immutable event data pairing a grid row with the checked-change action applied to it; the class
 * does not derive from EventArgs.
 */
namespace Janus.Web.GridEX
{
    using Janus.Web.GridEX;

    public class RowCheckedChangedEventArgs
    {
        // Fields
        private GridEXRow gexRow;
        private CheckedChangeAction action;

        // Methods
        internal RowCheckedChangedEventArgs(GridEXRow row, CheckedChangeAction action)
        {
            // Both values are fixed at construction and only read afterwards through Row and
            // ChangeAction.
            this.gexRow = row;
            this.action = action;
        }

        public GridEXRow Row
        {
            get
            {
                return this.gexRow;
            }
        }

        public CheckedChangeAction ChangeAction
        {
            get
            {
                return this.action;
            }
        }
    }
}
