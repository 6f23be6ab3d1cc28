namespace Janus.Web.GridEX {
    /// <summary>
    /// The type of the event methods invoked by the PageCountChanged event.
    /// </summary>
    public class PageCountChangedEventArgs
    {
        int _newPageCount;
        internal PageCountChangedEventArgs(int newPageCount)
        {
            _newPageCount = newPageCount;
        }
        /// <summary>
        /// New value of the PageCount property.
        /// </summary>
        public int NewPageCount
        {
            get{return _newPageCount;}
        }
    }
}
