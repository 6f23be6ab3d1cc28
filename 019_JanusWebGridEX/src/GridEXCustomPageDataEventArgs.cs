/*
 * Carries data between the grid and a handler that supplies paged data itself.
 * GetCustomPageDataEventArgs tells the handler which page is wanted and takes back that page's
 * rows and item index range. GetCustomPagesEventArgs takes back the page count, row count,
 * top-page records and page limits.
 */
namespace Janus.Web.GridEX {
    using System;
    using System.Collections;
	using Janus.Web.GridEX;

    public class GetCustomPageDataEventArgs {
        /// <summary>
        /// The initializer of 1 is always replaced by the constructor argument.
        /// </summary>
        private int pageIndex = 1;
        private IList dataSource;
        private int firstItemIndex;
        private int lastItemIndex;

        internal GetCustomPageDataEventArgs(int pageIndex) {
            this.pageIndex = pageIndex;
        }

        public int PageIndex {
            get { return this.pageIndex; }
        }

        public IList DataSource {
            get { return dataSource; }
            set { dataSource = value; }
        }

        public int FirstItemIndex {
            get { return firstItemIndex; }
            set { firstItemIndex = value; }
        }

        public int LastItemIndex {
            get { return lastItemIndex; }
            set { lastItemIndex = value; }
        }
    }

    public class GetCustomPagesEventArgs {
        private int pageCount = 1;
        private int rowsCount;
        private IList topPageRecords;
        private ArrayList pageLimits;

        public int RowsCount {
            get { return this.rowsCount; }
            set { this.rowsCount = value; }
        }

        public int PageCount {
            get { return pageCount; }
            set {
                // PageCount stays at 1 or more; for example, setting 0 throws ArgumentException
                // with the JNSA.e8 message.
                if (value < 1)
                    throw new ArgumentException(Design.JNSA.e8);
                pageCount = value;
            }
        }

        public IList TopPageRecords {
            get { return topPageRecords; }
            set { topPageRecords = value; }
        }

        public ArrayList PageLimits {
            get { return pageLimits; }
            set { pageLimits = value; }
        }

    }
}
