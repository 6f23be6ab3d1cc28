/*
 * A grid table's sort key pairs a column with an ascending or descending order, kept in the base
 * sort field and mirrored in a private, lazily created StateBag under "_oColumnIndex" and
 * "_oSortOrder" so it survives postbacks through IStateManager. The column is held as its index in
 * the table's Columns collection, and only a descending order is written to state, so a missing
 * entry means ascending. After LoadViewState, Initialize rebuilds Column and SortOrder from those
 * entries. The key also saves and loads layouts, writing only a non-ascending order and the column
 * index, and validates that its column belongs to a given table.
 */
using System;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Data;

namespace Janus.Web.GridEX
{
	public class GridEXSortKey : JanusSortFieldBase, IJanusXmlLayoutsSupport, IJanusValidate, IStateManager
	{
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		private bool _fIsTrackingViewState;
		private StateBag _objViewState;
		/// <summary>
		/// A pending column index set through UseColumn, separate from the state entry;
		/// SetColumnByIndex consumes it and resets it to -1.
		/// </summary>
		internal int _oColumnIndex = -1;
		internal GridEXTable _oTable;

		public GridEXSortKey() : this(null)
		{
		}

		public GridEXSortKey(GridEXColumn column) : this(column, SortOrder.Ascending)
		{
		}

		public GridEXSortKey(GridEXColumn column, SortOrder sortOrder) : base(column, Janus.Web.GridEX.Data.DataEnumConverter.ConvertIn(sortOrder))
		{
			// A null column stores -1, and any order other than Descending stores null, so a
			// default key carries no order entry.
			if(base.BaseField != null)
				ViewState["_oColumnIndex"] = ((JanusCollectionElement)base.BaseField).Index;
			else
				ViewState["_oColumnIndex"] = -1;

			if(sortOrder == SortOrder.Descending)
				ViewState["_oSortOrder"] = sortOrder;
			else
				ViewState["_oSortOrder"] = null;
		}

		[DefaultValue(null)]
		[Editor(typeof(Design.ColumnEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(Design.ColumnConverter))]
		public GridEXColumn Column
		{
			get { return (GridEXColumn)base.BaseField; }
			set
			{
				base.BaseField = value;
				// Clearing the column stores null, which EffectiveColumnIndex reads as -1.
				if(base.BaseField != null)
					ViewState["_oColumnIndex"] = ((JanusCollectionElement)value).Index;
				else
					ViewState["_oColumnIndex"] = null;
			}
		}

		internal int EffectiveColumnIndex
		{
			get
			{
				object o = ViewState["_oColumnIndex"];
				return o != null ?
				       (int)o :
				       -1;
			}
		}

		[DefaultValue(-1)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int UseColumn
		{
			// The getter reports the current column's index, while the setter only fills the
			// pending field, so a value set here is not read back until SetColumnByIndex resolves
			// it.
			get { return Column != null ? ((JanusCollectionElement)Column).Index : -1; }
			set { _oColumnIndex = value; }
		}

		[DefaultValue(SortOrder.Ascending)]
		[Description("Gets a value that represents the order in which values will be sorted.")]
		public SortOrder SortOrder
		{
			get { return Janus.Web.GridEX.Data.DataEnumConverter.ConvertOut(base.BaseSortOrder); }
			set
			{
				// Unsorted is rejected with InvalidOperationException; the state entry is then set
				// from the getter, after conversion back from the base order.
				if(value == SortOrder.Unsorted)
					throw new System.InvalidOperationException();

				base.BaseSortOrder = Janus.Web.GridEX.Data.DataEnumConverter.ConvertIn(value);

				if(SortOrder == SortOrder.Descending)
					ViewState["_oSortOrder"] = SortOrder;
				else
					ViewState["_oSortOrder"] = null;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public GridEXTable Table
		{
			get { return _oTable != null ? _oTable : SortKeys.Table; }
		}

		private StateBag ViewState
		{
			get
			{
				// Created on first use; if tracking has already begun, the new bag starts tracking
				// at once so later entries are marked dirty and saved.
				if(_objViewState == null)
				{
					_objViewState = new StateBag(false);

					if(_fIsTrackingViewState)
						((IStateManager)_objViewState).TrackViewState();
				}

				return _objViewState;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public GridEXSortKeyCollection SortKeys
		{
			get { return (GridEXSortKeyCollection)base.BaseParentCollection; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSortKeysTemp(GridEXSortKeyCollection sortKeys)
		{
			base.BaseSetParentCollection(sortKeys);
		}

		internal void ToggleSortOrder()
		{
			SortOrder = SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
		}

		internal void SetColumnByIndex()
		{
			// Acts only when no column is set and a pending index exists, taking the column from
			// Table.Columns.
			if(base.BaseField == null && _oColumnIndex != -1)
			{
				base.BaseField = Table.Columns[_oColumnIndex];
				_oColumnIndex = -1;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool IJanusValidate.Validate(object objToValidate)
		{
			// A null table passes; otherwise the key is valid only if it has a column whose Table
			// is that object.
			if(objToValidate == null)
				return true;

			GridEXTable objTable = (GridEXTable)objToValidate;

			if(Column == null || (Column.Table != objTable))
				return false;

			return true;
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			// Ascending is the default and is not written; the column is stored as its index under
			// "Column:Index".
			if(SortOrder != SortOrder.Ascending)
				writer.AddValue("SortOrder", SortOrder);

			if(Column != null)
				writer.AddValue("Column:Index", ((JanusCollectionElement)Column).Index);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			SortOrder = (SortOrder)JanusLayoutReader.GetPropertyValue(info, "SortOrder", typeof(SortOrder), SortOrder.Ascending);

			int columnIndex = (int)JanusLayoutReader.GetPropertyValue(info, "Column:Index", typeof(int), -1);
			// An index of -1, one outside Columns, or a null Table leaves the current column
			// unchanged.
			if(Table != null && columnIndex >= 0 && columnIndex < Table.Columns.Count)
				Column = Table.Columns[columnIndex];
		}

		private void Initialize()
		{
			// For example, a saved "_oSortOrder" of Descending sets that order, while no entry
			// resets a descending key to Ascending.
			if(Column == null && EffectiveColumnIndex != -1)
				Column = Table.Columns[(int)ViewState["_oColumnIndex"]];

			if(ViewState["_oSortOrder"] != null)
				SortOrder = (SortOrder)ViewState["_oSortOrder"];
			else
			{
				if(SortOrder != SortOrder.Ascending)
					SortOrder = SortOrder.Ascending;
			}
		}

		void IStateManager.LoadViewState(object savedState)
		{
			// A null saved state skips both the load and Initialize.
			if(savedState == null)
				return;

			((IStateManager)ViewState).LoadViewState(savedState);

			Initialize();
		}

		void IStateManager.TrackViewState()
		{
			_fIsTrackingViewState = true;

			// With no bag yet, the flag alone records tracking, and the ViewState getter applies
			// it when the bag is created.
			if(_objViewState != null)
				((IStateManager)ViewState).TrackViewState();
		}

		// Marks every entry of the key's state as changed, so that the key saves all of it.
		internal void SetDirty()
		{
			GridEXHelper.SetBagDirty(ViewState);
		}

		internal void ClearViewState()
		{
			if(_objViewState != null)
				GridEXHelper.ClearViewState(_objViewState);
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return _fIsTrackingViewState; }
		}

		object IStateManager.SaveViewState()
		{
			// Returns null when the bag was never created.
			if(_objViewState != null)
				return ((IStateManager)_objViewState).SaveViewState();

			return null;
		}
	}
}
