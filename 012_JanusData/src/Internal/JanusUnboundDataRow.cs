namespace Janus.Data.Internal
{
    public class JanusUnboundDataRow
    {
        internal JanusDataSourceRow a;
        internal JanusDataSourceRow Row
        { get { return a; } set { a = value; } }
        private object bookmark;
        public JanusUnboundDataRow(object bookmark)
        { this.bookmark = bookmark; }
        public object Bookmark
        { get { return bookmark; } }
    }
}
