/*
 * A row with no stored data behind it: it always reports itself as virtual and uses the root table
 * of the manager given at construction.
 */
namespace Janus.Web.GridEX.Data
{
	using Janus.Web.GridEX;
	using Janus.Data;

    internal class VirtualRow : JanusRow
    {
        private DataSourceManager m_manager;
        internal VirtualRow(DataSourceManager manager)
        {
            m_manager = manager;
        }

        public override bool IsVirtualRow()
        {
            return true;
        }
        public override JanusTableBase Table
        {
            get
            {
                return (JanusTableBase)m_manager.RootTable;
            }
        }
        public override int RowManagerPosition
        {
            get
            {
                // A constant -2, which can never equal a zero-based row index.
                return -2;
            }
        }
	}
}
