/*
 * Event data for retrieving a row's child data, fixing the row and child table at construction.
 * The handler can set Cancel or supply a ChildDataSource.
 */
namespace Janus.Web.GridEX {
	using	System;
	using Janus.Web.GridEX;

	public class RetrieveActionCancelEventArgs {
		private bool cancel = false;
		private GridEXRow row;
		private GridEXTable childTable;
		private object childDataSource;

        internal RetrieveActionCancelEventArgs(GridEXRow row, GridEXTable childTable) {
            this.row = row;
            this.childTable = childTable;
		}

		public bool Cancel {
			get { return this.cancel; }
			set { this.cancel = value; }
		}
        
        public GridEXTable ChildTable {
            get { return this.childTable; }
        }

        public object ChildDataSource {
            get { return this.childDataSource; }
            set {
                // Null is rejected, so once a source is set it can be replaced but not cleared;
                // before any set it reads as null.
                if (value == null)
                    throw new ArgumentNullException();
                this.childDataSource = value;
            }
        }

        public GridEXRow Row {
            get { return this.row; }
        }

    }


}
