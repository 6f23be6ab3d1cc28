/*
 * Defines a row with no record data that reports itself virtual and reads its table from the
 * manager passed in at construction.
 */
using Janus.Data;

namespace Janus.Windows.GridEX.Data {
    internal class JNSO : JanusRow
    {
        private GridEXDataSourceManager rowManager;

        internal JNSO(GridEXDataSourceManager manager)
        {
            this.rowManager = manager;
        }

        public override bool IsVirtualRow()
        {
            return true;
        }

        public override JanusTableBase Table
        {
            get
            {
                // This is read on each access, so it follows whatever RootTable the manager
                // currently holds.
                return (JanusTableBase)this.rowManager.RootTable;
            }
        }

        public override int RowManagerPosition
        {
            get
            {
                return -3;
            }
        }
    }
}
