/*
 * Holds the grid's selected row and keeps it across postbacks by storing only the row's position
 * in a private state bag. Saving writes the current row's position under "Position". Loading reads
 * it back and looks the row up again through the owning grid's data row collection, so GridEX must
 * be assigned before state is loaded.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Provides information about the selected row of a GridEX control.
	/// </summary>
	public class GridEXSelectedItem : IStateManager
	{
		private bool _isTrackingViewState;
		private StateBag _stateBag;
		private GridEXRow _Row;
		private GridEX _GridEX;
		/// <summary>
		/// Starts at the empty marker. GetRow and LoadViewState compare against it to decide
		/// whether a row lookup is needed.
		/// </summary>
		private int _position = GridEX.emptyCurrentRow;

		internal GridEXSelectedItem() {}

		internal GridEXSelectedItem(GridEXRow row) : this()
		{
			this._Row = row;
		}

		internal void ClearState()
		{
			this._stateBag = null;
		}

		internal GridEX GridEX
		{
			get {
				return _GridEX;
			}
			set{
				_GridEX = value;
			}
		}

		private StateBag ViewState
		{
			get
			{
				// The bag is created on first use. If tracking has already started, the new bag
				// tracks too, so later writes get saved.
				if (this._stateBag == null)
				{
					this._stateBag = new StateBag(false);
					if (this._isTrackingViewState)
					{
						((IStateManager)this._stateBag).TrackViewState();
					}
				}
				return this._stateBag;
			}
		}

		/// <summary>
		/// Gets the selected position.
		/// </summary>
		/// <returns>Zero based position if exists, else -1.</returns>
		public int Position { get { if (_Row != null) return _Row.Position; return - 1;} }
  
		/// <summary>
		/// Gets the selected row type.
		/// </summary>
		/// <returns>
		/// An RowType value that denote the row type as record, group header, group footer, filter row, new record row, or tital.
		/// </returns>
		public RowType RowType { 
			// With no row, GetRow returns null and this line throws a NullReferenceException.
			// Table behaves the same way.
			get {return GetRow().RowType;}
		}

		/// <summary>
		/// Gets the <see cref="GridEXTable">GridEXTable</see> object that owns this row.
		/// </summary>
		/// <returns>
		/// An GridEXTable instance that contains the rows associated to this record.
		/// </returns>
		public GridEXTable Table { 
			get { return GetRow().Table;}
		}

		/// <summary>
		/// The row, when it is known or its grid can look it up; null for an item read back from view state that
		/// has no grid yet.
		/// </summary>
		internal GridEXRow FindRow()
		{
			if (_Row == null && _GridEX == null)
				return null;
			return GetRow();
		}

		/// <summary>
		/// Returns a GridEXRow instance that is associated to the selected row.
		/// </summary>
		/// <returns>A new instance of GridEXRow class.</returns>
		public GridEXRow GetRow()
		{
			// The row is looked up from the stored position and cached in _Row, so later calls
			// skip the lookup; the row found reads as selected.
			if (_Row == null && _position != GridEX.emptyCurrentRow)
			{
				_Row = GridEX.GetRow(_position);
				if (_Row != null)
					_Row.SetSelected(true);
			}
			return _Row;
		}

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this._isTrackingViewState;
			}
		}

		void IStateManager.TrackViewState()
		{
			this._isTrackingViewState = true;
			if (this._stateBag != null)
			{
				((IStateManager)this._stateBag).TrackViewState();
			}
		}

		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null)
			{
				return;
			}

			((IStateManager)this.ViewState).LoadViewState(savedState);
						
			//Row
			// The saved position is kept; GetRow looks the row up at it once the grid has its rows (view
			// state is read before the grid binds). A saved null yields the empty marker: no row.
			this._position = this.ViewState["Position"] != null ? (int)this.ViewState["Position"] : GridEX.emptyCurrentRow;
			this._Row = null;
		}

		object IStateManager.SaveViewState()
		{
			//Row
			if (_Row != null)
				this.ViewState["Position"] = _Row.Position;
			else if (_position != GridEX.emptyCurrentRow)
				this.ViewState["Position"] = _position;
			else 
				this.ViewState["Position"] = null;

			if (this._stateBag == null)
			{
				return null;
			}
			GridEXHelper.DiscardUnusedState(_stateBag);			
			return ((IStateManager)this._stateBag).SaveViewState();
		}

		#endregion
	}
}
