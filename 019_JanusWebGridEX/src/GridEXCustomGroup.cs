/*
 * Defines one custom grouping of the web grid, either by composite columns or by conditional group
 * rows, and persists it through page parsing, ASP.NET view state and Janus XML layouts. Parsed
 * markup supplies a comma-separated index string and buffered group rows, which init applies once
 * a table can be reached. View state saves a Triplet of the private StateBag, the group rows'
 * state and the composite column indices. Composite columns are always persisted as column indices
 * and resolved against GetTable. Key, CustomGroupType and HeaderCaption are mirrored into the bag
 * only when they differ from their defaults.
 */
namespace Janus.Web.GridEX
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using Janus.Web.GridEX.Design;
	using Janus.Data;
	using Janus.Web.Common;
	using Janus.Windows.Common.Layouts;

	[
	ControlBuilder(typeof(CustomGroupControlBuilder))
	]
	public class GridEXCustomGroup
		: JanusCustomGroupBase, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager {
			string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		/// <summary>
		/// SaveCompositeColumns writes indices only when this flag is set, so columns assigned
		/// before tracking while the group already sits in a parent collection are not saved to
		/// view state.
		/// </summary>
		private bool usingCompositeColumns = false;
		/// <summary>
		/// Raw comma-separated index string taken from markup by the UseCompositeColumns setter,
		/// kept until init resolves it into columns.
		/// </summary>
		internal string uses_CompositeColumns;
		/// <summary>
		/// Explicit table that GetTable prefers over the owning collection.
		/// </summary>
		internal GridEXTable uses_Table;
		private StateBag uses_StateBag;
		/// <summary>
		/// Group rows parsed from markup, held here until init adds them to GroupRows.
		/// </summary>
		private System.Collections.ArrayList uses_GroupRows;
		private bool uses_IsTrackingViewState;

		public GridEXCustomGroup() : base () {}

		[
		Description("Gets or sets the columns to be used that contains the values to be grouped."),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Editor(typeof(CompositeColumnsEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(CompositeColumnConverter))
		]
		public GridEXColumn[] CompositeColumns {
			get {
				// Builds a new typed array on every call, so replacing its elements does not
				// change the stored fields; the cast throws if a stored field is not a
				// GridEXColumn.
				JanusFieldBase[] jfbase = this.BaseCompositeFields;
				if(jfbase == null)
					return null;
				GridEXColumn[] result = new GridEXColumn[jfbase.Length];
				for(int i = 0; i < result.Length; i++)
					result[i] = (GridEXColumn) jfbase[i];
				return result;
			}
			set {
				this.BaseCompositeFields = (JanusFieldBase[]) value;
				// Changes made during tracking, or before the group joins a collection, are marked
				// for saving to view state.
				if (this.uses_IsTrackingViewState || this.BaseParentCollection == null)
					this.usingCompositeColumns = true;
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(""),
		Browsable(false)
		]
		public string UseCompositeColumns {
			// Produces the current columns' indices, e.g. columns at indices 2 and 5 give "2,5";
			// the setter only stores the string, which takes effect in init.
			get {
				if(this.CompositeColumns == null || this.CompositeColumns.Length == 0)
					return String.Empty;
				string[] l = new string[this.CompositeColumns.Length];
				GridEXColumn[] columns = this.CompositeColumns;
				for(int i = 0; i < columns.Length; i++)
					l[i] = columns[i].Index.ToString();
				return String.Join(",", l);
				}
			set {
				this.uses_CompositeColumns = value;
			}
		}

		internal void init() {
			// Entries whose parse or lookup throws are skipped, as are null columns, so "2,x,5"
			// yields columns 2 and 5; if none resolve, CompositeColumns becomes an empty array.
			if (!string.IsNullOrEmpty(this.uses_CompositeColumns)) {
				string[] sColumns = this.uses_CompositeColumns.Split(new char[] {','});
				System.Collections.ArrayList columns = new System.Collections.ArrayList();
				for(int i = 0; i < sColumns.Length; i++)
					try {
						GridEXColumn column = this.GetTable().Columns[int.Parse(sColumns[i])];
						if (column != null)
							columns.Add(column);
					} catch {}
				this.CompositeColumns = (GridEXColumn[]) columns.ToArray(typeof(GridEXColumn));
			}
			if (this.uses_GroupRows != null)
				for(int i = 0; i < this.uses_GroupRows.Count; i++) {
					GridEXCustomGroupRow gr = (GridEXCustomGroupRow) this.uses_GroupRows[i];
					// The row is given this group's table only for UpdateConditionColumn and is
					// left without an explicit table when added.
					gr.SetTable(this.GetTable());
					gr.UpdateConditionColumn();
					gr.SetTable(null);
					this.GroupRows.Add(gr);
				}
		}

		[
		DefaultValue(CustomGroupType.ConditionalGroupRows)
		]
		public CustomGroupType CustomGroupType {
			get {
				return Janus.Web.GridEX.Data.DataEnumConverter.ConvertOut(this.BaseCustomGroupType);
			}
			set {
				this.BaseCustomGroupType = Janus.Web.GridEX.Data.DataEnumConverter.ConvertIn(value);
				// Reads the type back after conversion and stores only a non-default value, so the
				// default leaves no entry in view state.
				if (this.CustomGroupType != CustomGroupType.ConditionalGroupRows)
					this.ViewState["CustomGroupType"] = this.CustomGroupType;
				else
					this.ViewState["CustomGroupType"] = null;
			}
		}

		[
		Description("Gets the collection of GroupRows associated to the custom group."),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true)
		]
		public GridEXCustomGroupRowCollection GroupRows {
			get {
				return (GridEXCustomGroupRowCollection) this.BaseGroupRows;
			}
		}

		[
		Description("Gets or sets the text displayed in the group by box header.")
		]
		public string HeaderCaption {
			get {
				string caption = (string) this.ViewState["HeaderCaption"];
				// An explicit caption wins; otherwise the CompositeColumns type joins column
				// captions with " - ", e.g. "Country - City", and every other type gives an empty
				// string.
				if (string.IsNullOrEmpty(caption))
					switch (this.CustomGroupType) {
						case CustomGroupType.CompositeColumns: {
							GridEXColumn[] colums = this.CompositeColumns;
							string result = string.Empty;
							if (colums != null)
								for (int i = 0; i < colums.Length; i++) {
									if (i > 0)
										result += " - ";
									result += colums[i].Caption;
								}
							return result;
						}
					}
					else
						return caption;
					return string.Empty;
			}
			set {
				// An empty value removes the entry, so the computed caption is shown again.
				if (string.IsNullOrEmpty( value))
					this.ViewState["HeaderCaption"] = null;
				else
					this.ViewState["HeaderCaption"] = value;
			}
		}

		[
		DefaultValue(""),
		Description("Gets or sets the key used to identify an object in a collection.")
		]
		public string Key {
			get {
				return this.BaseKey;
			}
			set {
				this.BaseKey = value;
				// An empty key removes the view state entry rather than storing an empty string.
				if ( this.Key != String.Empty)
					this.ViewState["Key"] = this.Key;
				else
					this.ViewState["Key"] = null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GridEXTable GetTable(){
			// Returns null when no table was set and the collection owner is not a GridEXTable.
			if (this.uses_Table != null)
				return this.uses_Table;
			else
				return this.CollectionOwner as GridEXTable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTable(GridEXTable table){
			this.uses_Table = table;
		}

		// Marks all recorded values dirty, so the next SaveViewState writes them even if they were set before
		// tracking began.
		internal void SetDirty() {
			GridEXHelper.SetBagDirty(this.ViewState);
		}

		private StateBag ViewState {
			get {
				// The bag is created on first use; if tracking has already begun it starts
				// tracking at once, so later changes are saved. Keys are case-sensitive.
				if (this.uses_StateBag == null) {
					this.uses_StateBag = new StateBag(false);
					if (this.uses_IsTrackingViewState)
						((IStateManager) this.uses_StateBag).TrackViewState();
				}
				return this.uses_StateBag;
			}
		}

		protected override JanusCustomGroupRowCollectionBase CreateGroupRows()
		{
			GridEXCustomGroupRowCollection customGroupRows = new GridEXCustomGroupRowCollection(this);
			// A collection created after tracking began must track too, or its changes would not
			// be saved.
			if (this.uses_IsTrackingViewState)
				((IStateManager)customGroupRows).TrackViewState();
			return customGroupRows;
		}

		void IParserAccessor.AddParsedSubObject(object obj)
		{
			// Other parsed child objects are ignored; rows are buffered rather than added, because
			// init needs the table to update their condition columns.
			if ( obj is GridEXCustomGroupRow) {
				if (this.uses_GroupRows == null)
					this.uses_GroupRows = new System.Collections.ArrayList();
				this.uses_GroupRows.Add(obj);
			}
		}


	#region IJanusXmlLayoutsSupport Implementation

		string IJanusXmlLayoutsSupport.Identifier {
			get {
				return null;
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection {
			get {
				return false;
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer) {
			// Writes a count and one index per column, e.g. indices 3 and 7 give Count=2,
			// CompositeColumns0=3, CompositeColumns1=7; default values are omitted.
			GridEXColumn[] cols = this.CompositeColumns;
			if (cols != null) {
				writer.AddValue("CompositeColumns.Count", cols.Length);
				for (int i = 0; i < cols.Length; i++) {
					writer.AddValue("CompositeColumns" + i, cols[i].Index);
				}
			}
			if (!String.IsNullOrEmpty(this.Key)) {
				writer.AddValue("Key", this.Key);
			}
			if (this.CustomGroupType != CustomGroupType.ConditionalGroupRows) {
				writer.AddValue("CustomGroupType", this.CustomGroupType);
			}
			if (this.GroupRows != null) {
				writer.AddValue("GroupRows", this.GroupRows);
			}
			// Reads the bag directly, so a caption computed from column names is not written.
			if (!String.IsNullOrEmpty((string) this.ViewState["HeaderCaption"])) {
				writer.AddValue("HeaderCaption", this.ViewState["HeaderCaption"]);
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader) {
			// Missing entries fall back to defaults; columns are restored only when a count was
			// written and a table is available.
			this.Key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), string.Empty);
			this.CustomGroupType = (CustomGroupType)JanusLayoutReader.GetPropertyValue(reader, "CustomGroupType", typeof(CustomGroupType), CustomGroupType.ConditionalGroupRows);
			int colCount = (int)JanusLayoutReader.GetPropertyValue(reader, "CompositeColumns.Count", typeof(int), -1);
			GridEXTable table = this.GetTable();
			if (colCount >= 0 && table != null) {
				GridEXColumn[] cols = new GridEXColumn[colCount];
				for (int i = 0; i < colCount; i++) {
					int index = (int) JanusLayoutReader.GetPropertyValue(reader,
						"CompositeColumns" + i.ToString() , typeof(int), -1);
					// Indices outside the table's columns leave a null slot in the array.
					if (index >= 0 && index < table.Columns.Count) {
						cols[i] = table.Columns[index];
					}
				}
				this.CompositeColumns = cols;
			}
			PropertyValue groups = reader["GroupRows"];
			if (groups != null) {
				groups.DeserializeObject(this.GroupRows);
			}
			// An absent caption sets the empty string, which clears any explicit caption.
			HeaderCaption = (string) JanusLayoutReader.GetPropertyValue(reader, "HeaderCaption", typeof(string), String.Empty);
		}

	#endregion

	#region IStateManager Members

		bool IStateManager.IsTrackingViewState {
			get {
				return uses_IsTrackingViewState;
			}
		}

		void IStateManager.TrackViewState() {
			// Propagates tracking to the bag, if it exists yet, and to the group rows.
			this.uses_IsTrackingViewState = true;
			if (this.uses_StateBag != null) {
				((IStateManager) this.uses_StateBag).TrackViewState();
			}
			if (this.GroupRows != null)
				((IStateManager) this.GroupRows).TrackViewState();
		}

		private object SaveCompositeColumns() {
			if (!this.usingCompositeColumns)
				return null;
			GridEXColumn[] columns = this.CompositeColumns;
			if (columns == null)
				return null;
			object[] values = new object[columns.Length];
			for (int i = 0; i < columns.Length; i++)
				values[i] = columns[i].Index;
			return values;
		}

		object IStateManager.SaveViewState() {
			// Returns null when all three parts are null, so an unchanged group adds nothing to
			// the page's view state.
			Triplet state = new Triplet();
			state.First = ((IStateManager) this.ViewState).SaveViewState();
			state.Second = ((IStateManager) this.GroupRows).SaveViewState();
			state.Third = this.SaveCompositeColumns();
			if (state.First == null && state.Second == null && state.Third == null)
				return null;
			else
				return state;
		}

		/// <summary>
		/// Re-applies Key and type through their setters so the base fields match the restored bag.
		/// </summary>
		private void LoadViewStateCustomGroup() {
			if ( this.ViewState["Key"] != null)
				this.Key = (string) this.ViewState["Key"];
			if ( this.ViewState["CustomGroupType"] != null)
				this.CustomGroupType = (CustomGroupType) this.ViewState["CustomGroupType"];
		}

		private void LoadCompositeColumns(object savedState) {
			if (savedState == null)
				return;
			// Without a table the saved indices cannot be resolved and are dropped; indices are
			// looked up by position in the current table's columns.
			GridEXTable table = this.GetTable();
			if (table == null)
				return;
			object[] values = (object[]) savedState;
			GridEXColumn[] columns = new GridEXColumn[values.Length];
			for (int i = 0; i < values.Length; i++) {
				int index = (int) values[i];
				columns[i] = table.Columns[index];
			}
			this.CompositeColumns = columns;
		}

		void IStateManager.LoadViewState(object state) {
			if (state == null)
				return;
			// The bag must load before LoadViewStateCustomGroup reads Key and CustomGroupType from
			// it.
			Triplet savedState = (Triplet) state;
			((IStateManager) this.ViewState).LoadViewState(savedState.First);
			this.LoadViewStateCustomGroup();
			((IStateManager) this.GroupRows).LoadViewState(savedState.Second);
			this.LoadCompositeColumns(savedState.Third);
		}

	#endregion

		/// <summary>
		/// Empties the bag and the group rows; composite columns and the base key are left as they
		/// are.
		/// </summary>
		internal void Clear() {
			if (this.uses_StateBag != null)
				this.uses_StateBag.Clear();
			if (this.GroupRows != null)
				this.GroupRows.Clear();
		}
	}
}
