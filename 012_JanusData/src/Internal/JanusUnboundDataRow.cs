/*
 * Pairs a bookmark object, fixed at construction, with a JanusDataSourceRow that code in the same
 * assembly can set or replace later.
 */
namespace Janus.Data.Internal
{
    public class JanusUnboundDataRow
    {
        internal JanusDataSourceRow row;
        internal JanusDataSourceRow Row
        { get { return row; } set { row = value; } }
        private object bookmark;
        public JanusUnboundDataRow(object bookmark)
        { this.bookmark = bookmark; }
        public object Bookmark
        { get { return bookmark; } }
    }
}
