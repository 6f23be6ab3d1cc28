namespace Janus.Data.Internal
{
    public class JanusUnboundDataRow
    {
        internal JNSY a;
        private object bookmark;
        public JanusUnboundDataRow(object bookmark)
        { this.bookmark = bookmark; }
        public object Bookmark
        { get { return bookmark; } }
    }
}
