/*
 * Holds three grid helpers: a collection of sort keys tied to a table, a set of scrollbar colors,
 * and a row comparer. The sort-key collection saves its keys to XML layouts as numbered entries
 * and reads them back until the first missing number. It also saves them to ASP.NET view state,
 * either as a full list after a clear or as a Pair of changed indexes and their states. The
 * scrollbar style keeps seven colors in a StateBag it creates on first use, and writes only the
 * non-empty colors to CSS and to layouts. The comparer orders rows by position, by a column's
 * value or text, or by group value, and flips the sign for descending order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Sort keys for one table, which the constructor passes to the base as BaseTable. Three flags
	/// decide how view state is saved and loaded and when the grid is told that its data changed.
	/// </summary>
	public class GridEXSortKeyCollection: JanusSortFieldCollectionBase, IJanusXmlLayoutsSupport, IStateManager
	{
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		/// <summary>
		/// Set by TrackViewState. While it is true, each newly inserted key starts tracking and is
		/// marked dirty.
		/// </summary>
		bool tracking = false;
		/// <summary>
		/// Set when a Clear completes while tracking. It makes SaveViewState write every key
		/// instead of only the changed indexes.
		/// </summary>
		bool clearChanges = false;
		/// <summary>
		/// True only while LoadViewState runs, so that rebuilding keys from view state does not set
		/// the grid's DataChanged flag.
		/// </summary>
		bool parsing = false;

		internal GridEXSortKeyCollection(GridEXTable table) : base(table) {}


		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public GridEXTable Table
		{
			get { return (GridEXTable) this.BaseTable; }
		}

		/// <summary>
		/// Searches in order and returns the first key whose Column equals the argument under ==,
		/// or null if none does.
		/// </summary>
		public GridEXSortKey this[GridEXColumn column]
		{
			get
			{
				foreach (GridEXSortKey sk in this)
					if (sk.Column == column)
						return sk;
				return null;
			}
		}

		public new GridEXSortKey this[int index] 
		{
			get
			{
				return (GridEXSortKey) this.BaseGet(index);
			}
		}

		/// <summary>
		/// Compares the column key without regard to case and skips keys that have no column. For
		/// example, "OrderDate" matches a column keyed "orderdate". Returns null when nothing
		/// matches.
		/// </summary>
		public GridEXSortKey this[string key]
		{
			get
			{
				foreach (GridEXSortKey sk in this) 
					if (sk.Column != null && string.Compare(sk.Column.Key, key, true) == 0)
						return sk;
				return null;
			}
		}

		/// <summary>
		/// Returns null when the collection has no table.
		/// </summary>
		internal GridEX _GetGridEX()
		{
			if (Table != null)
				return Table.GridEX;
			return null;
		}

		public void Add(GridEXSortKey sortKey)
		{
			this.BaseAdd(sortKey);
		}
		
		/// <summary>
		/// Uses ascending order.
		/// </summary>
		public GridEXSortKey Add(GridEXColumn column)
		{
			return this.Add(column, SortOrder.Ascending);
		}

		public GridEXSortKey Add(GridEXColumn column, SortOrder sortOrder)
		{
			GridEXSortKey sortKey = new GridEXSortKey(column, sortOrder);
			this.Add(sortKey);
			return sortKey;
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException when the table has no column with that key, so no key
		/// is added for an unknown name.
		/// </summary>
		public GridEXSortKey Add(string columnKey, SortOrder sortOrder)
		{
			GridEXColumn column = Table.Columns[columnKey];
			if (column == null)
				throw new ArgumentOutOfRangeException("The column with key '" + columnKey + "' cannot be found");
			return this.Add(column, sortOrder);
		}

		/// <summary>
		/// Adds the keys one at a time, in array order.
		/// </summary>
		public void AddRange(GridEXSortKey[] sortKeys)
		{
			foreach (GridEXSortKey sk in sortKeys)
				this.BaseAdd(sk);
		}

		public void Remove(GridEXSortKey sortKey)
		{
			this.BaseRemove(sortKey);
		}

		/// <summary>
		/// Finds the key at that index, then removes it through Remove.
		/// </summary>
		public void RemoveAt(int index)
		{
			this.Remove(this[index]);
		}

		#region IJanusXmlLayoutsSupport Members

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Writes each key under the same prefix followed by its zero-based position, giving
		/// prefix+"0", prefix+"1" and so on. Deserialize relies on this unbroken numbering.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			int i = 0;
			foreach(GridEXSortKey sk in this)
			{
				writer.AddValue(_UISR.asl("双格叚匃ʮ") + i, sk);
				++i;
			}
		}

		/// <summary>
		/// Replaces the contents. It reads entries numbered from 0 and stops at the first number
		/// that is missing, so any entries after a gap are never read.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.Clear();
			int i = 0;
			PropertyValue pv;
			do
			{
				pv= info[_UISR.asl("双格叚匃ʮ") + i];
				if(pv!=null)
				{
					GridEXSortKey sk = new GridEXSortKey();
					// The key can reach the table only while its values are read. The reference is
					// removed before the key is added.
					sk._oTable = Table;
					pv.DeserializeObject(sk);
					sk._oTable = null;
					this.BaseAdd(sk);
					++i;
				}
			}
			while (pv!=null);
		}

		#endregion

		#region IStateManager Members

		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get
			{
				return tracking;
			}
		}

		/// <summary>
		/// Takes one of two formats. A Pair holds changed indexes and their states, written by the
		/// delta branch of SaveViewState. An ArrayList holds every key's state, written after a
		/// clear.
		/// </summary>
		void System.Web.UI.IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null)
				return;
			this.parsing = true;
			GridEXSortKey item = null;
			if (savedState is Pair)
			{
				// a new item or a modified one
				ArrayList savedIndexes = (ArrayList) (((Pair) savedState).First);
				ArrayList savedStates = (ArrayList) (((Pair) savedState).Second);

				for (int i = 0; i < savedIndexes.Count; ++i)
				{
					// An index below Count updates the key already at that index. Any other index
					// builds a new key and appends it. For example, with Count 2 and saved indexes
					// [1, 3], the second key is updated and a new key is appended at position 2.
					if ((int) (savedIndexes[i]) < this.Count)
					{
						item = (GridEXSortKey) this[(int)(savedIndexes[i])];
						item._oTable = Table;
						(item as IStateManager).LoadViewState(savedStates[i]);
						item._oTable = null;
					}
					else
					{
						item = new GridEXSortKey();
						item._oTable = Table;
						(item as IStateManager).LoadViewState(savedStates[i]);
						item._oTable = null;
						this.BaseAdd(item);
					}
				}
			}
			else
			{
				// only values
				this.Clear();
				ArrayList savedStates = (ArrayList) savedState;
				for (int i = 0; i < savedStates.Count; ++i)
				{
					item = new GridEXSortKey();
					item._oTable = Table;
					(item as IStateManager).LoadViewState(savedStates[i]);
					item._oTable = null;
					this.BaseAdd(item);
				}
			}
			this.parsing = false;
		}
		internal void setTable() 
		{
			foreach (GridEXSortKey colSk in this)
				colSk.SetColumnByIndex();
		}
		/// <summary>
		/// After a tracked clear, it saves every key's state in order but returns the list only if
		/// at least one state is non-null, and otherwise returns null. Without a clear, it returns
		/// only the keys whose state is non-null. For example, three keys where only the third
		/// changed give Pair([2], [state]). It returns null when no key changed.
		/// </summary>
		object System.Web.UI.IStateManager.SaveViewState()
		{
			if (this.clearChanges)
			{
				ArrayList vsList = new ArrayList();
				foreach(GridEXSortKey item in this)
					vsList.Add((item as IStateManager).SaveViewState());
				for (int i = 0; i < vsList.Count; ++i)
					if (vsList[i] != null)
						return vsList;
			}
			else
			{
				ArrayList savedIndexes = new ArrayList();
				ArrayList savedStates = new ArrayList();
				object modifiedState = null;
				for (int i = 0; i < Count; ++i)
				{
					modifiedState = ((IStateManager) this[i]).SaveViewState();
					if (modifiedState != null)
					{
						savedIndexes.Add(i);
						savedStates.Add(modifiedState);
					}
				}
				if (savedIndexes.Count == 0)
					return null;
				return new Pair(savedIndexes, savedStates);
			}
			return null;
		}

		/// <summary>
		/// Starts tracking on the collection and on each existing key. Keys added later begin
		/// tracking in OnInsertComplete.
		/// </summary>
		void System.Web.UI.IStateManager.TrackViewState()
		{
			this.tracking = true;
			foreach (GridEXSortKey sk in this)
			{
				((IStateManager) sk).TrackViewState();
			}
		}

		#endregion

		#region overrides

		protected override bool OnClear()
		{
			bool cleared = base.OnClear();
			return cleared;
		}

		/// <summary>
		/// Each completed clear asks the grid to rebind. If the clear happens while tracking, the
		/// next SaveViewState writes the full list so that loading clears first.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			_GetGridEX().RequireRebind();
			if (tracking)
				this.clearChanges = true;
		}

		/// <summary>
		/// A key inserted while tracking first calls SetColumnByIndex if it is not already
		/// tracking, then starts tracking and is marked dirty.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			GridEXSortKey sk = (GridEXSortKey) value;
			if (this.tracking)
			{
				if (!(sk as IStateManager).IsTrackingViewState)
					sk.SetColumnByIndex();
				(sk as IStateManager).TrackViewState();
				// The key's column and order, set before it tracked its state, are saved with it.
				sk.SetDirty();
			}


			// Inserts made while loading view state leave the grid's DataChanged flag untouched.
			if (!this.parsing && this._GetGridEX() != null)
				this._GetGridEX().DataChanged = true;
		}
		#endregion
	}

	/// <summary>
	/// Represents the color formatting for ScrollBar display.
	/// </summary>
	public class GridEXScrollBarFormatStyle: IJanusXmlLayoutsSupport,IStateManager
	{
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		/// <summary>
		/// Stays null until a color is first read or set, or until view state is loaded. Several
		/// members treat null as "no colors".
		/// </summary>
		StateBag vs;
		bool tracking = false;

		public GridEXScrollBarFormatStyle()
		{
		}
		/// <summary>
		/// Creates the bag on first access with case-sensitive keys. If tracking has already
		/// started, the new bag tracks at once, so later sets are recorded as changes and saved.
		/// </summary>
		StateBag VS
		{
			get
			{
				if (vs == null)
				{
					vs = new StateBag(false);
					if (this.tracking)
						(vs as IStateManager).TrackViewState();
				}
				return vs;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the arrow color to use in the scrollbar.
		/// </summary>
		[Description("Gets or sets a value containing the arrow color to use in the scrollbar.")]
		[DefaultValue(typeof(Color), "")]
		public Color ArrowColor
		{
			get
			{
				object result = VS["gJRZk"];
				if (result != null)
					return (Color) result;
				return Color.Empty;
			}
			// Setting Color.Empty stores null instead of a value, so the getter falls back to
			// Color.Empty. The other six colors follow the same pattern.
			set
			{
				if (value == Color.Empty)
					VS["gJRZk"] = null;
				else
					VS["gJRZk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the base color to use in the scrollbar.
		/// </summary>
		[Description("Gets or sets a value containing the base color to use in the scrollbar.")]
		[DefaultValue(typeof(Color), "")]
		public Color BaseColor
		{
			get
			{
				object result = VS["gvijnc"];
				if (result != null)
					return (Color) result;
				return Color.Empty;
			}
			set
			{
				if (value == Color.Empty)
					VS["gvijnc"] = null;
				else
					VS["gvijnc"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the dark shadow color to use in the scrollbar.
		/// </summary>
		[Description("Gets or sets a value containing the dark shadow color to use in the scrollbar.")]
		[DefaultValue(typeof(Color), "")]
		public Color DarkShadowColor
		{
			get
			{
				object result = VS["pvJbpxvvJRZk"];
				if (result != null)
					return (Color) result;
				return Color.Empty;
			}
			set
			{
				if (value == Color.Empty)
					VS["pvJbpxvvJRZk"] = null;
				else
					VS["pvJbpxvvJRZk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the face color to use in the scrollbar.
		/// </summary>
		[Description("Gets or sets a value containing the face color to use in the scrollbar.")]
		[DefaultValue(typeof(Color), "")]
		public Color FaceColor
		{
			get
			{
				object result = VS["llfjnc"];
				if (result != null)
					return (Color) result;
				return Color.Empty;
			}
			set
			{
				if (value == Color.Empty)
					VS["llfjnc"] = null;
				else
					VS["llfjnc"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the highlight color to use in the scrollbar.
		/// </summary>
		[Description("Gets or sets a value containing the highlight color to use in the scrollbar.")]
		[DefaultValue(typeof(Color), "")]
		public Color HighlightColor
		{
			get
			{
				object result = VS["lvcylcnJRZk"];
				if (result != null)
					return (Color) result;
				return Color.Empty;
			}
			set
			{
				if (value == Color.Empty)
					VS["lvcylcnJRZk"] = null;
				else
					VS["lvcylcnJRZk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the shadow color to use in the scrollbar.
		/// </summary>
		[Description("Gets or sets a value containing the shadow color to use in the scrollbar.")]
		[DefaultValue(typeof(Color), "")]
		public Color ShadowColor
		{
			get
			{
				object result = VS["vvgqdxJRZk"];
				if (result != null)
					return (Color) result;
				return Color.Empty;
			}
			set
			{
				if (value == Color.Empty)
					VS["vvgqdxJRZk"] = null;
				else
					VS["vvgqdxJRZk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the 3dlight color to use in the scrollbar.
		/// </summary>
		[Description("Gets or sets a value containing the 3dlight color to use in the scrollbar.")]
		[DefaultValue(typeof(Color), "")]
		public Color LightShadowColor
		{
			get
			{
				object result = VS["lvcylcnvvgqdxJRZk"];
				if (result != null)
					return (Color) result;
				return Color.Empty;
			}
			set
			{
				if (value == Color.Empty)
					VS["lvcylcnvvgqdxJRZk"] = null;
				else
					VS["lvcylcnvvgqdxJRZk"] = value;
			}
		}

		/// <summary>
		/// True when the bag was never created, or when every entry in it is null or Color.Empty.
		/// Null entries come from setting a color to Empty.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				if (vs == null) return true;
				foreach(string key in vs.Keys)
				{
					Color c = (vs[key] == null) ? Color.Empty : (Color)vs[key];
					if (!c.IsEmpty) return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Sets all seven colors to Empty through their setters, which creates the bag if it does
		/// not exist yet.
		/// </summary>
		internal void Reset()
		{
			this.ArrowColor = Color.Empty;
			this.BaseColor = Color.Empty;
			this.DarkShadowColor = Color.Empty;
			this.FaceColor = Color.Empty;
			this.HighlightColor = Color.Empty;
			this.LightShadowColor = Color.Empty;
			this.ShadowColor = Color.Empty;
		}

		/// <summary>
		/// Adds a CSS scrollbar-* style attribute for each color that is not empty, using
		/// ColorTranslator.ToHtml. For example, Color.FromArgb(255, 0, 0) becomes "#FF0000" and the
		/// named color Red becomes "Red".
		/// </summary>
		internal void AddAttributesToRender(HtmlTextWriter writer)
		{
			Color c = this.ArrowColor;
			if (!c.IsEmpty)
				writer.AddStyleAttribute("scrollbar-arrow-color", System.Drawing.ColorTranslator.ToHtml(ArrowColor));
			c = this.BaseColor;
			if (!c.IsEmpty)
				writer.AddStyleAttribute("scrollbar-base-color", System.Drawing.ColorTranslator.ToHtml(BaseColor));
			c = this.DarkShadowColor;
			if (!c.IsEmpty)
				writer.AddStyleAttribute("scrollbar-darkshadow-color", System.Drawing.ColorTranslator.ToHtml(DarkShadowColor));
			c = this.FaceColor;
			if (!c.IsEmpty)
				writer.AddStyleAttribute("scrollbar-face-color", System.Drawing.ColorTranslator.ToHtml(FaceColor));
			c = this.HighlightColor;
			if (!c.IsEmpty)
				writer.AddStyleAttribute("scrollbar-highlight-color", System.Drawing.ColorTranslator.ToHtml(HighlightColor));
			c = this.ShadowColor;
			if (!c.IsEmpty)
				writer.AddStyleAttribute("scrollbar-shadow-color", System.Drawing.ColorTranslator.ToHtml(ShadowColor));
			if (!this.LightShadowColor.IsEmpty)
				writer.AddStyleAttribute("scrollbar-3dlight-color", System.Drawing.ColorTranslator.ToHtml(LightShadowColor));
		}

		#region IStateManager Members

		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get
			{
				return this.tracking;
			}
		}

		/// <summary>
		/// If the bag does not exist yet, the VS getter starts its tracking when it creates it.
		/// </summary>
		void System.Web.UI.IStateManager.TrackViewState()
		{
			this.tracking = true;
			if (vs != null)
				(vs as IStateManager).TrackViewState();
		}

		/// <summary>
		/// Ignores null. Otherwise it creates the bag if needed and loads into it.
		/// </summary>
		void System.Web.UI.IStateManager.LoadViewState(object state)
		{
			if (state == null)
				return;
			(VS as IStateManager).LoadViewState(state);
		}

		/// <summary>
		/// Returns null when no color was ever read or set.
		/// </summary>
		object System.Web.UI.IStateManager.SaveViewState()
		{
			if (vs == null)
				return null;
			return (vs as IStateManager).SaveViewState();
		}

		#endregion

		#region IJanusXmlLayoutsSupport Members

		/// <summary>
		/// Clears any stored colors, then reads each one, using Color.Empty for a value the reader
		/// lacks. Colors missing from the layout therefore end up empty.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			if (vs != null)
				vs.Clear();
			ArrowColor = (Color) JanusLayoutReader.GetPropertyValue(reader, "gJRZk", typeof(Color), Color.Empty);
			BaseColor = (Color) JanusLayoutReader.GetPropertyValue(reader, "gvijnc", typeof(Color), Color.Empty);
			DarkShadowColor = (Color) JanusLayoutReader.GetPropertyValue(reader, "pvJbpxvvJRZk", typeof(Color), Color.Empty);
			FaceColor = (Color) JanusLayoutReader.GetPropertyValue(reader, "llfjnc", typeof(Color), Color.Empty);
			HighlightColor = (Color) JanusLayoutReader.GetPropertyValue(reader, "lvcylcnJRZk", typeof(Color), Color.Empty);
			ShadowColor = (Color) JanusLayoutReader.GetPropertyValue(reader, "vvgqdxJRZk", typeof(Color), Color.Empty);
			LightShadowColor = (Color) JanusLayoutReader.GetPropertyValue(reader, "lvcylcnvvgqdxJRZk", typeof(Color), Color.Empty);
		}

		/// <summary>
		/// Writes only non-empty colors. Deserialize turns the missing ones back into Empty.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			Color c = this.ArrowColor;
			if (!c.IsEmpty)
				writer.AddValue("gJRZk", ArrowColor);
			c = this.BaseColor;
			if (!c.IsEmpty)
				writer.AddValue("gvijnc", BaseColor);
			c = this.DarkShadowColor;
			if (!c.IsEmpty)
				writer.AddValue("pvJbpxvvJRZk", DarkShadowColor);
			c = this.FaceColor;
			if (!c.IsEmpty)
				writer.AddValue("llfjnc", FaceColor);
			c = this.HighlightColor;
			if (!c.IsEmpty)
				writer.AddValue("lvcylcnJRZk", HighlightColor);
			c = this.ShadowColor;
			if (!c.IsEmpty)
				writer.AddValue("vvgqdxJRZk", ShadowColor);
			if (!this.LightShadowColor.IsEmpty)
				writer.AddValue("lvcylcnvvgqdxJRZk", LightShadowColor);
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}

		#endregion

	}
	/// <summary>
	/// Compares values from a GridEXColumn for sorting rows.
	/// </summary>
	class GridEXRowComparer: IComparer
	{
		/// <summary>
		/// Read only in ByCell mode. It can be set by a constructor or by SetColumn.
		/// </summary>
		GridEXColumn column;
		RowModeComparer rowComparer = RowModeComparer.ByCell;
		SortOrder sortOrder = SortOrder.Ascending;
		GridEXGroup group;
		/// <summary>
		/// In ByPosition mode, makes the comparer treat the rows as JanusRow and read positions
		/// through RowPositionTag instead of GridEXRow.Position.
		/// </summary>
		bool janusRows;

		public GridEXRowComparer(RowModeComparer rowComparer, SortOrder sortOrder)
		{
			this.rowComparer = rowComparer;
			this.sortOrder = sortOrder;
		}

		public GridEXRowComparer(RowModeComparer rowComparer, bool janusRows) : this (rowComparer)
		{
			this.janusRows = janusRows;
		}

		public GridEXRowComparer(RowModeComparer rowComparer) : this(rowComparer, SortOrder.Ascending)
		{
		}

		public GridEXRowComparer(RowModeComparer rowComparer, SortOrder sortOrder, GridEXColumn column) 
		{
			this.rowComparer = rowComparer;
			this.sortOrder = sortOrder;
			this.column = column;
		}

		/// <summary>
		/// Takes the sort order and column from the group.
		/// </summary>
		public GridEXRowComparer(RowModeComparer rowComparer, GridEXGroup group) : this(rowComparer, group.SortOrder, group.Column)
		{
			this.group = group;
		}

		public void SetColumn(GridEXColumn value)
		{
			column = value;
		}

		public void SetSortOrder(SortOrder value)
		{
			sortOrder = value;
		}

		/// <summary>
		/// Computes a raw result for the current mode, then applies the sort order. Zero is
		/// returned unchanged so equal rows stay equal. For descending order, any positive result
		/// becomes -1 and any negative result becomes 1. For ascending order, the raw value is
		/// returned, so a result of 5 stays 5.
		/// </summary>
		int IComparer.Compare(object x, object y)
		{
			int result = 0;
			switch(rowComparer)
			{
				case RowModeComparer.ByPosition:
					if (janusRows)
						result = Comparer.Default.Compare(Janus.Web.GridEX.Data.RowPositionTag.GetRowPosition(x as JanusRow), Janus.Web.GridEX.Data.RowPositionTag.GetRowPosition(y as JanusRow));
					else
						result = Comparer.Default.Compare(((GridEXRow)x).Position, ((GridEXRow)y).Position);
					break;
				case RowModeComparer.ByCell:
					// Value mode compares the column's values for both rows, and Text mode
					// compares the cells' displayed text, both through the column's CompareValues.
					// Any other CompareTarget leaves the result at 0.
					if (column.CompareTarget == ColumnCompareTarget.Value)
						result = column.CompareValues(column.GetValue((GridEXRow)x), column.GetValue((GridEXRow)y));
					else if (column.CompareTarget == ColumnCompareTarget.Text)
					{
						GridEXCell c1 = ((GridEXRow)x).Cells[column];
						GridEXCell c2 = ((GridEXRow)y).Cells[column];
						result = column.CompareValues(c1.Text, c2.Text);
					}
					break;
				// Uses the group of x for both rows. It replaces the stored sortOrder with that
				// group's order, and the new order stays in effect for later calls.
				case RowModeComparer.ByGroup:
					GridEXGroup group = ((GridEXRow)x).Group;
					result = group.Column.CompareValues(((GridEXRow)x).GroupValue, ((GridEXRow)y).GroupValue);
					this.sortOrder = group.SortOrder;
					break;
			}
			if (result == 0)
				return result;
			if (sortOrder == SortOrder.Descending)
				if (result > 0)
					return -1;
				else
					return 1;
			return result;
		}
	}
}
