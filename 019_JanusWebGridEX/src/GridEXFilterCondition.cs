/*
 * Models one grid filter condition, or a tree of them, on top of the base condition type. Each
 * public property converts its enum to and from the base form. Each setter also copies the value
 * into a private StateBag, and stores null there when the value is the default. A condition gets
 * its columns and values in three ways, and all three refer to columns by index. Page parsing
 * collects child conditions and pending index and text values, which InitializeParsedConditions
 * binds later. The layout Serialize/Deserialize pair writes and reads the non-default values. The
 * IStateManager members save a two-slot array: this bag's state, then the child collection's
 * state. GetFilterText and GetLeftFilterText render the tree as text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX {
	/// <summary>
	/// ParseChildren(false) makes the page parser hand each nested element to
	/// IParserAccessor.AddParsedSubObject as an object, instead of treating it as a property.
	/// </summary>
	[ParseChildren(false)]
	[ControlBuilder(typeof(Janus.Web.GridEX.Design.FilterConditionControlBuilder))]
	[PersistChildren(false)]
	public class GridEXFilterCondition : JanusConditionBase, ICloneable, IFilterCondition, IGridEXFilterConditionDesigner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager {
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		internal static string ErrorMessage = global::a.asl("ᒯᓒᓕᓝᓎᓛᒉᓌᓘᓗᓍᓒᓝᓒᓘᓗᒉᓙᓛᓘᓙᓎᓛᓝᓒᓎᓜᒉᓌᓊᓗᒉᓗᓘᓝᒉᓋᓎᒉᓌᓑᓊᓗᓐᓎᓍᒉᓘᓗᓌᓎᒉᓒᓝᒉᓒᓜᒉᓊᓙᓙᓕᓒᓎᓍᒉᓝᓘᒉᓊᓗᒉᓘᓋᓓᓎᓌᓝᒗ");

		/// <summary>
		/// Created lazily by the ViewState property. It stays null until a setter or LoadViewState
		/// touches it, and SaveViewState and MarkStateDirty check for that null before using it.
		/// </summary>
		private StateBag viewState;
		/// <summary>
		/// Set by TrackViewState or by the internal constructor. While it is true, new bags,
		/// children and collections are made tracking, and structural edits set isDirty.
		/// </summary>
		private bool isTrackingViewState;
		internal bool isDirty;
		// The condition's dirty state under the name its table and collection set it: a condition made at run time
		// (not from the page's markup) saves its values, and its collection its whole state, since nothing re-creates
		// them on the next request.
		internal bool vv { get { return isDirty; } set { isDirty = value; } }
		/// <summary>
		/// Raw text recorded by the UseValue1 and UseValue2 setters. ResolveColumns converts it
		/// with Column.Type and then clears it.
		/// </summary>
		internal string value1Text;
		internal string value2Text;
		/// <summary>
		/// Table returns this ahead of the base table. A child that is not attached yet, during
		/// parse initialization or a view-state load, can still resolve its columns through it.
		/// </summary>
		internal GridEXTable tableOverride;
		/// <summary>
		/// Children collected by AddParsedSubObject. InitializeParsedConditions attaches them and
		/// then empties the list.
		/// </summary>
		private ArrayList parsedConditions;
		/// <summary>
		/// Pending column indexes from the Use* setters; -1 means nothing is pending.
		/// </summary>
		internal int columnIndex = -1;
		internal int valueColumn1Index = -1;
		internal int valueColumn2Index = -1;
		/// <summary>
		/// Length of the saved state array: slot 0 holds this bag's state and slot 1 the child
		/// collection's. LoadViewState throws for any other length.
		/// </summary>
		private int viewStateSize = 2;

		public GridEXFilterCondition() : this(null, ConditionOperator.Equal, null, null) {
		}

		public GridEXFilterCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1) : this(column, conditionOperator, value1, null) {
		}

		public GridEXFilterCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1, object value2) : base(column, DataEnumConverter.ConvertIn(conditionOperator), value1, value2) {
		}

		/// <summary>
		/// Lets an owner create a condition that already counts as tracking, without a separate
		/// TrackViewState call, so a bag created later starts tracking at once.
		/// </summary>
		internal GridEXFilterCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1, bool isTrackingViewState) : this(column, conditionOperator, value1) {
			this.isTrackingViewState = isTrackingViewState;
		}

		private StateBag ViewState {
			get {
				if (viewState == null) {
					// A StateBag made with false as its argument treats keys as case-sensitive.
					viewState = new StateBag(false);
					// A bag created after tracking began must track as well. Otherwise values set
					// from now on would not be marked for saving.
					if (isTrackingViewState) {
						((IStateManager)viewState).TrackViewState();
					}
				}
				return viewState;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue((string)null)]
		public GridEXColumn Column {
			get {
				return (GridEXColumn)base.BaseField;
			}
			// The bag keeps the column's index, not the column object, because only the index is
			// carried to the next request. LoadStateValues maps it back through Table.Columns.
			set {
				base.BaseField = value;
				if (base.BaseField != null) {
					ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗ")] = base.BaseField.Index;
				} else {
					ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗ")] = null;
				}
			}
		}

		private void SetColumn(GridEXColumn column) {
			Column = column;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(-1)]
		public int UseColumn {
			get {
				if (Column != null) {
					return Column.Index;
				}
				return -1;
			}
			set {
				columnIndex = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DefaultValue((string)null)]
		public GridEXFilterConditionCollection Conditions {
			get {
				return (GridEXFilterConditionCollection)base.BaseConditions;
			}
		}

		/// <summary>
		/// Factory for the child collection, called by the base class. A collection made on a
		/// tracking condition tracks at once, and it is flagged hasUndefinedObjects if this
		/// condition is dirty.
		/// </summary>
		protected override JanusConditionCollectionBase CreateConditions() {
			GridEXFilterConditionCollection conditions = new GridEXFilterConditionCollection(this);
			if (isTrackingViewState) {
				if (isDirty) {
					conditions.hasUndefinedObjects = true;
				}
				((IStateManager)conditions).TrackViewState();
			}
			return conditions;
		}

		/// <summary>
		/// Factory for child conditions, called by the base class. A new child inherits tracking
		/// and the dirty flag so its later changes get saved.
		/// </summary>
		protected override JanusConditionBase CreateCondition() {
			GridEXFilterCondition condition = new GridEXFilterCondition();
			if (isTrackingViewState) {
				if (isDirty) {
					condition.isDirty = true;
				}
				((IStateManager)condition).TrackViewState();
			}
			return condition;
		}

		[DefaultValue(ConditionOperator.Equal)]
		[Description("Gets or sets the operator used for comparison.")]
		public ConditionOperator ConditionOperator {
			get {
				return DataEnumConverter.ConvertOut(base.BaseConditionOperator);
			}
			// Equal is the default, so the bag holds null instead of Equal. LogicalOperator and
			// Negation follow the same rule, with None and false as their defaults.
			set {
				base.BaseConditionOperator = DataEnumConverter.ConvertIn(value);
				if (this.ConditionOperator != ConditionOperator.Equal) {
					ViewState[global::a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗᒸᓙᓎᓛᓊᓝᓘᓛ")] = this.ConditionOperator;
				} else {
					ViewState[global::a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗᒸᓙᓎᓛᓊᓝᓘᓛ")] = null;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsComposite {
			get {
				return base.BaseIsComposite;
			}
		}

		[DefaultValue(LogicalOperator.None)]
		[Description("Gets or sets the logical conjunction operator to use with the previous condition in the collection.")]
		public LogicalOperator LogicalOperator {
			get {
				return DataEnumConverter.ConvertOut(base.BaseLogicalOperator);
			}
			set {
				base.BaseLogicalOperator = DataEnumConverter.ConvertIn(value);
				if (this.LogicalOperator != LogicalOperator.None) {
					ViewState[global::a.asl("ᒵᓘᓐᓒᓌᓊᓕᒸᓙᓎᓛᓊᓝᓘᓛ")] = this.LogicalOperator;
				} else {
					ViewState[global::a.asl("ᒵᓘᓐᓒᓌᓊᓕᒸᓙᓎᓛᓊᓝᓘᓛ")] = null;
				}
			}
		}

		[DefaultValue(false)]
		[Description("Gets or set a value that determines whether to apply a negation logical operator to the result of the filter condition.")]
		public bool Negation {
			get {
				return base.BaseNegation;
			}
			set {
				base.BaseNegation = value;
				if (Negation) {
					ViewState[global::a.asl("ᒷᓎᓐᓊᓝᓒᓘᓗ")] = Negation;
				} else {
					ViewState[global::a.asl("ᒷᓎᓐᓊᓝᓒᓘᓗ")] = null;
				}
			}
		}

		[DefaultValue((string)null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value1 {
			get {
				return base.BaseValue1;
			}
			set {
				base.BaseValue1 = value;
				if (base.BaseValue1 != null) {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒚ")] = Value1;
				} else {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒚ")] = null;
				}
			}
		}

		[DefaultValue((string)null)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string UseValue1 {
			get {
				if (JNSBQ.a(Value1)) {
					return null;
				}
				string text = PropertyValue.ConvertObjectToString(Value1);
				return text;
			}
			set {
				value1Text = value;
			}
		}

		[DefaultValue((string)null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value2 {
			get {
				return base.BaseValue2;
			}
			set {
				base.BaseValue2 = value;
				if (Value2 != null) {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒛ")] = Value2;
				} else {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒛ")] = null;
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue((string)null)]
		public string UseValue2 {
			get {
				if (JNSBQ.a(Value2)) {
					return null;
				}
				string text = PropertyValue.ConvertObjectToString(Value2);
				return text;
			}
			set {
				value2Text = value;
			}
		}

		[DefaultValue((string)null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEXColumn ValueColumn1 {
			get {
				return (GridEXColumn)base.BaseValueField1;
			}
			set {
				base.BaseValueField1 = value;
				if (base.BaseValueField1 != null) {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒚ")] = base.BaseValueField1.Index;
				} else {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒚ")] = null;
				}
			}
		}

		private void SetValueColumn1(GridEXColumn column) {
			ValueColumn1 = column;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(-1)]
		public int UseValueColumn1 {
			get {
				if (ValueColumn1 != null) {
					return ValueColumn1.Index;
				}
				return -1;
			}
			set {
				valueColumn1Index = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue((string)null)]
		public GridEXColumn ValueColumn2 {
			get {
				return (GridEXColumn)base.BaseValueField2;
			}
			set {
				base.BaseValueField2 = value;
				if (base.BaseValueField2 != null) {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒛ")] = base.BaseValueField2.Index;
				} else {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒛ")] = null;
				}
			}
		}

		private void SetValueColumn2(GridEXColumn column) {
			ValueColumn2 = column;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(-1)]
		public int UseValueColumn2 {
			get {
				if (ValueColumn2 != null) {
					return ValueColumn2.Index;
				}
				return -1;
			}
			set {
				valueColumn2Index = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Validate(GridEXTable table) {
			base.BaseValidate(table);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ConvertValues() {
			if (Column != null && Column.CompareTarget != ColumnCompareTarget.Text && Column.Type != typeof(object)) {
				object value1 = Value1;
				object value2 = Value2;
				if (!(value1 is Array)) {
					if (Column.Type != typeof(string)) {
						// Empty strings are cleared only in the locals, so for non-string columns
						// they are not sent to ConvertValue.
						if (value1 is string && ((string)value1).Length == 0) {
							value1 = null;
						}
						if (value2 is string && ((string)value2).Length == 0) {
							value2 = null;
						}
					}
					// Compares exact runtime types, so a value already of Column.Type is left
					// untouched.
					if (value1 != null && value1.GetType() != Column.Type) {
						Value1 = PropertyValue.ConvertValue(value1.ToString(), Column.Type);
					}
					if (value2 != null && value2.GetType() != Column.Type) {
						Value2 = PropertyValue.ConvertValue(value2.ToString(), Column.Type);
					}
				}
			}
			if (Conditions != null) {
				foreach (GridEXFilterCondition condition in Conditions) {
					condition.ConvertValues();
				}
			}
		}

		/// <summary>
		/// Gets the value a row offers for a column. Text comparison returns the cell's Text, an
		/// unbound column asks the cell's own column, and a bound column asks the column itself. A
		/// bound checkbox column gets CheckBoxFalseValue when the check on its value holds. A null
		/// column gives null.
		/// </summary>
		private object GetCompareValue(GridEXColumn column, GridEXRow row) {
			if (column == null) {
				return null;
			}
			if (column.CompareTarget == ColumnCompareTarget.Text || column.BoundMode != ColumnBoundMode.Bound) {
				if (column.CompareTarget == ColumnCompareTarget.Text) {
					return row.Cells[column.Index].Text;
				}
				GridEXColumn cellColumn = row.Cells[column.Index].Column;
				return cellColumn.GetValue(row, false);
			}
			object value = column.GetValue(row, false);
			if (column.ColumnType == ColumnType.CheckBox && JNSBQ.a(value)) {
				value = column.CheckBoxFalseValue;
			}
			return value;
		}

		/// <summary>
		/// Maps each listed operator to a fixed display string; any other operator gets the default
		/// branch's string.
		/// </summary>
		private string GetOperatorText(ConditionOperator conditionOperator) {
			switch (this.ConditionOperator) {
			case ConditionOperator.BeginsWith:
				return global::a.asl("ᒫᓎᓐᓒᓗᓜᓀᓒᓝᓑ");
			case ConditionOperator.Between:
				return global::a.asl("ᒫᓎᓝᓠᓎᓎᓗ");
			case ConditionOperator.Contains:
				return global::a.asl("ᒬᓘᓗᓝᓊᓒᓗᓜ");
			case ConditionOperator.EndsWith:
				return global::a.asl("ᒮᓗᓍᓜᓀᓒᓝᓑ");
			case ConditionOperator.Equal:
				return global::a.asl("ᒦ");
			case ConditionOperator.GreaterThan:
				return global::a.asl("ᒧ");
			case ConditionOperator.GreaterThanOrEqualTo:
				return global::a.asl("ᒧᒦ");
			case ConditionOperator.LessThan:
				return global::a.asl("ᒥ");
			case ConditionOperator.LessThanOrEqualTo:
				return global::a.asl("ᒥᒦ");
			case ConditionOperator.NotBetween:
				return global::a.asl("ᒷᓘᓝᒫᓎᓝᓠᓎᓎᓗ");
			case ConditionOperator.NotContains:
				return global::a.asl("ᒭᓘᓎᓜᓗᒐᓝᒉᓌᓘᓗᓝᓊᓒᓗ");
			case ConditionOperator.NotEqual:
				return global::a.asl("ᒥᒧ");
			case ConditionOperator.IsNull:
				return global::a.asl("ᒲᓜᒉᒷᓞᓕᓕ");
			case ConditionOperator.NotIsNull:
				return global::a.asl("ᒲᓜᓗᒐᓝᒉᒷᓞᓕᓕ");
			case ConditionOperator.IsEmpty:
				return global::a.asl("ᒲᓜᒉᓎᓖᓙᓝᓢ");
			case ConditionOperator.NotIsEmpty:
				return global::a.asl("ᒲᓜᓗᒐᓝᒉᓎᓖᓙᓝᓢ");
			default:
				return global::a.asl("");
			}
		}

		/// <summary>
		/// A composite condition renders as a fixed prefix, then its own condition text unless the
		/// base condition is empty, then each child's text, then a fixed suffix. Example: an empty
		/// base with children A (None) and B (And) gives prefix + A + And-connector + B + suffix.
		/// </summary>
		private string GetFilterText() {
			if (IsComposite) {
				string text = global::a.asl("ᒑ");
				if (!((IGridEXFilterConditionDesigner)this).IsBaseConditionEmpty) {
					text += GetConditionText();
				}
				foreach (GridEXFilterCondition condition in Conditions) {
					// A connector comes from the child's LogicalOperator. It is skipped only for
					// the first child when nothing precedes it, and None adds no connector
					// anywhere.
					if (Conditions.IndexOf(condition) != 0 || !((IGridEXFilterConditionDesigner)this).IsBaseConditionEmpty) {
						if (condition.LogicalOperator == LogicalOperator.And) {
							text += global::a.asl("ᒉᒪᓗᓍᒉ");
						} else if (condition.LogicalOperator == LogicalOperator.Xor) {
							text += global::a.asl("ᒉᓁᓘᓛᒉ");
						} else if (condition.LogicalOperator == LogicalOperator.Or) {
							text += global::a.asl("ᒉᒸᓛᒉ");
						}
					}
					text += condition.GetFilterText();
				}
				text += global::a.asl("ᒒ");
				return text;
			}
			return GetConditionText();
		}

		/// <summary>
		/// An empty base condition renders as one of two fixed texts, chosen by Negation. Otherwise
		/// the text is the column name, the operator text and the first operand, plus a second
		/// operand for Between and NotBetween, all wrapped in a negation form when Negation is set.
		/// </summary>
		private string GetConditionText() {
			if (((IGridEXFilterConditionDesigner)this).IsBaseConditionEmpty) {
				if (Negation) {
					return global::a.asl("ᒑᒯᓊᓕᓜᓎᒒ");
				}
				return global::a.asl("ᒑᒮᓖᓙᓝᓢᒒ");
			}
			string name, text;
			// A null column gets a fixed placeholder. A column whose Key matches the fixed string
			// on the next branch is shown by its Index, and any other column by its Key.
			if (Column == null) {
				name = global::a.asl("ᒑᓗᓞᓕᓕᒒ");
			} else if (Column.Key == global::a.asl("")) {
				name = Column.Index.ToString();
			} else {
				name = Column.Key;
			}
			text = string.Concat(new string[] {
				global::a.asl("ᒑᓄ"),
				name,
				global::a.asl("ᓆᒉ"),
				GetOperatorText(this.ConditionOperator),
				global::a.asl("ᒉ")
			});
			// The first operand is either Value1 in string form or a reference to ValueColumn1.
			// The column reference is named with the same Key-or-Index rule.
			if (ValueColumn1 == null) {
				text += PropertyValue.ConvertObjectToString(Value1);
			} else {
				if (ValueColumn1.Key == global::a.asl("")) {
					name = ValueColumn1.Index.ToString();
				} else {
					name = ValueColumn1.Key;
				}
				text = text + global::a.asl("ᓄ") + name + global::a.asl("ᓆ");
			}
			// Only the two range operators show a second operand, taken from ValueColumn2 if set
			// and otherwise from Value2.
			if (this.ConditionOperator == ConditionOperator.Between || this.ConditionOperator == ConditionOperator.NotBetween) {
				if (ValueColumn2 != null) {
					if (ValueColumn2.Key == global::a.asl("")) {
						name = ValueColumn2.Index.ToString();
					} else {
						name = ValueColumn2.Key;
					}
					text = text + global::a.asl("ᒉᒪᓗᓍᒉᓄ") + name + global::a.asl("ᓆ");
				} else {
					text = text + global::a.asl("ᒉᒪᓗᓍᒉ") + PropertyValue.ConvertObjectToString(Value2);
				}
			}
			text += global::a.asl("ᒒ");
			if (Negation) {
				text = global::a.asl("ᒑᒷᓘᓝᒉ") + text + global::a.asl("ᒒ");
			}
			return text;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		string IGridEXFilterConditionDesigner.GetLeftFilterText(GridEXFilterCondition childCondition, ref bool found) {
			if (found || this == childCondition) {
				found = true;
				return global::a.asl("");
			}
			found = false;
			if (!IsComposite) {
				return GetConditionText();
			}
			string text = global::a.asl("ᒑ");
			if (!((IGridEXFilterConditionDesigner)this).IsBaseConditionEmpty) {
				text += GetConditionText();
			}
			foreach (GridEXFilterCondition condition in Conditions) {
				if (Conditions.IndexOf(condition) != 0 || !((IGridEXFilterConditionDesigner)this).IsBaseConditionEmpty) {
					if (condition.LogicalOperator == LogicalOperator.And) {
						text += global::a.asl("ᒉᒪᓗᓍᒉ");
					} else if (condition.LogicalOperator == LogicalOperator.Xor) {
						text += global::a.asl("ᒉᓁᓘᓛᒉ");
					} else if (condition.LogicalOperator == LogicalOperator.Or) {
						text += global::a.asl("ᒉᒸᓛᒉ");
					}
				}
				text += ((IGridEXFilterConditionDesigner)condition).GetLeftFilterText(childCondition, ref found);
				if (found) {
					break;
				}
			}
			// When the child was found, the closing suffix is left off so the text ends where the
			// child begins.
			if (!found) {
				text += global::a.asl("ᒒ");
			}
			return text;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		GridEXFilterConditionCollection IGridEXFilterConditionDesigner.ParentConditions {
			get {
				return (GridEXFilterConditionCollection)base.BaseParentCollection;
			}
			set {
				base.BaseSetParentCollection(value);
			}
		}

		internal GridEXTable Table {
			get {
				if (tableOverride != null) {
					return tableOverride;
				}
				return (GridEXTable)base.BaseTable;
			}
		}

		internal IConditionOwner Owner {
			get {
				return base.BaseOwner;
			}
			set {
				base.BaseOwner = value;
			}
		}

		/// <summary>
		/// True only when there is no column, no Value1, no ValueColumn1 and the operator is Equal.
		/// Negation and LogicalOperator do not count, so a negated blank condition still reads as
		/// empty.
		/// </summary>
		bool IGridEXFilterConditionDesigner.IsBaseConditionEmpty {
			get {
				if (Column != null) {
					return false;
				}
				if (Value1 != null) {
					return false;
				}
				if (ValueColumn1 != null) {
					return false;
				}
				if (this.ConditionOperator != ConditionOperator.Equal) {
					return false;
				}
				if (this.ConditionOperator == ConditionOperator.Between || this.ConditionOperator == ConditionOperator.NotBetween) {
					if (Value2 != null) {
						return false;
					}
					if (ValueColumn2 != null) {
						return false;
					}
				}
				return true;
			}
		}

		public GridEXFilterCondition AddCondition() {
			GridEXFilterCondition condition = new GridEXFilterCondition();
			AddCondition(condition);
			return condition;
		}

		public void AddCondition(GridEXFilterCondition condition) {
			AddCondition(LogicalOperator.None, condition);
		}

		/// <summary>
		/// When this condition tracks, a child that was not tracking has all its state marked dirty
		/// first. Values it received earlier were never recorded as changes, so without this step
		/// they would be lost on the next request.
		/// </summary>
		public void AddCondition(LogicalOperator logicalOperator, GridEXFilterCondition condition) {
			base.BaseAddCondition(DataEnumConverter.ConvertIn(logicalOperator), condition);
			if (isTrackingViewState) {
				if (!((IStateManager)condition).IsTrackingViewState) {
					condition.MarkStateDirty();
				}
				((IStateManager)condition).TrackViewState();
				if (isDirty) {
					condition.isDirty = isDirty;
				}
			}
		}

		/// <summary>
		/// While tracking, clearing sets isDirty so the emptied tree replaces what an earlier
		/// request saved; RemoveCondition and RemoveConditionAt do the same.
		/// </summary>
		public void Clear() {
			base.BaseClear();
			if (isTrackingViewState) {
				isDirty = true;
			}
		}

		public GridEXFilterCondition Clone() {
			return (GridEXFilterCondition)base.BaseClone();
		}

		internal bool EvaluateDataRow(JanusRow row) {
			return base.BaseEvaluateRow(row);
		}

		/// <summary>
		/// Only Record rows are evaluated; every other row type returns false without running the
		/// condition.
		/// </summary>
		public bool EvaluateRow(GridEXRow row) {
			return row.RowType == RowType.Record && EvaluateDataRow(row.a());
		}

		public void RemoveCondition(GridEXFilterCondition condition) {
			base.BaseRemoveCondition(condition);
			if (isTrackingViewState) {
				isDirty = true;
			}
		}

		public void RemoveConditionAt(int index) {
			base.BaseRemoveConditionAt(index);
			if (isTrackingViewState) {
				isDirty = true;
			}
		}

		public override string ToString() {
			return GetFilterText();
		}

		/// <summary>
		/// Applies the pending indexes and value text recorded by the Use* setters. Indexes go
		/// straight into table.Columns. Value text is converted with Column.Type, so the column
		/// must be resolved by then, which the order of steps here ensures. Each text field is
		/// cleared after use.
		/// </summary>
		internal void ResolveColumns(GridEXTable table) {
			if (columnIndex != -1) {
				SetColumn(table.Columns[columnIndex]);
			}
			if (valueColumn1Index != -1) {
				SetValueColumn1(table.Columns[valueColumn1Index]);
			}
			if (valueColumn2Index != -1) {
				SetValueColumn2(table.Columns[valueColumn2Index]);
			}
			if (value1Text != null) {
				Value1 = PropertyValue.ConvertValue(value1Text, Column.Type);
				value1Text = null;
			}
			if (value2Text != null) {
				Value2 = PropertyValue.ConvertValue(value2Text, Column.Type);
				value2Text = null;
			}
		}

		/// <summary>
		/// Binds this condition first, then each parsed child in order. A child borrows this table
		/// through tableOverride so it can resolve its own columns and grandchildren before
		/// BaseAddCondition attaches it. The override is reset afterwards.
		/// </summary>
		internal void InitializeParsedConditions() {
			ResolveColumns(Table);
			if (parsedConditions != null) {
				for (int i = 0; i < parsedConditions.Count; i++) {
					GridEXFilterCondition condition = (GridEXFilterCondition)parsedConditions[i];
					condition.tableOverride = Table;
					condition.InitializeParsedConditions();
					condition.tableOverride = null;
					base.BaseAddCondition(condition);
				}
				parsedConditions.Clear();
			}
		}

		GridEXFilterCondition IFilterCondition.FilterCondition {
			get {
				return this;
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection {
			get {
				return false;
			}
		}

		string IJanusXmlLayoutsSupport.Identifier {
			get {
				return null;
			}
		}

		/// <summary>
		/// Writes only non-default values. Column references are written as column indexes, and
		/// children are written through the Conditions collection.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer) {
			if (this.ConditionOperator != ConditionOperator.Equal) {
				writer.AddValue(global::a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗᒸᓙᓎᓛᓊᓝᓘᓛ"), this.ConditionOperator);
			}
			if (this.LogicalOperator != LogicalOperator.None) {
				writer.AddValue(global::a.asl("ᒵᓘᓐᓒᓌᓊᓕᒸᓙᓎᓛᓊᓝᓘᓛ"), this.LogicalOperator);
			}
			if (Negation) {
				writer.AddValue(global::a.asl("ᒷᓎᓐᓊᓝᓒᓘᓗ"), Negation);
			}
			if (Value1 != null) {
				writer.AddValue(global::a.asl("ᒿᓊᓕᓞᓎᒚ"), Value1);
			}
			if (Value2 != null) {
				writer.AddValue(global::a.asl("ᒿᓊᓕᓞᓎᒛ"), Value2);
			}
			if (Conditions != null) {
				writer.AddValue(global::a.asl("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ"), Conditions);
			}
			int index = -1;
			if (Column != null) {
				index = Column.Index;
				writer.AddValue(global::a.asl("ᒬᓘᓕᓞᓖᓗᒲᓗᓍᓎᓡ"), index);
			}
			if (ValueColumn1 != null) {
				index = ValueColumn1.Index;
				writer.AddValue(global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒚᒲᓗᓍᓎᓡ"), index);
			}
			if (ValueColumn2 != null) {
				index = ValueColumn2.Index;
				writer.AddValue(global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒛᒲᓗᓍᓎᓡ"), index);
			}
		}

		/// <summary>
		/// Reads each value with its default. Column is set before the values because the value
		/// strings are converted with Column.Type; without a column they stay strings.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info) {
			this.ConditionOperator = (ConditionOperator)JanusLayoutReader.GetPropertyValue(info, global::a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗᒸᓙᓎᓛᓊᓝᓘᓛ"), typeof(ConditionOperator), ConditionOperator.Equal);
			this.LogicalOperator = (LogicalOperator)JanusLayoutReader.GetPropertyValue(info, global::a.asl("ᒵᓘᓐᓒᓌᓊᓕᒸᓙᓎᓛᓊᓝᓘᓛ"), typeof(LogicalOperator), LogicalOperator.None);
			Negation = (bool)JanusLayoutReader.GetPropertyValue(info, global::a.asl("ᒷᓎᓐᓊᓝᓒᓘᓗ"), typeof(bool), false);
			int index = (int)JanusLayoutReader.GetPropertyValue(info, global::a.asl("ᒬᓘᓕᓞᓖᓗᒲᓗᓍᓎᓡ"), typeof(int), -1);
			// An index is used only when Table exists and the index lies in 0..Count-1. Otherwise
			// Column keeps its current value.
			if (index != -1 && Table != null && index >= 0 && index < ((JanusCollectionBase)Table.Columns).Count) {
				Column = Table.Columns[index];
			}
			Value1 = JanusLayoutReader.GetPropertyValue(info, global::a.asl("ᒿᓊᓕᓞᓎᒚ"), typeof(string), null);
			if (Value1 != null && Column != null) {
				Value1 = PropertyValue.ConvertValue((string)Value1, Column.Type);
			}
			Value2 = JanusLayoutReader.GetPropertyValue(info, global::a.asl("ᒿᓊᓕᓞᓎᒛ"), typeof(string), null);
			if (Value2 != null && Column != null) {
				Value2 = PropertyValue.ConvertValue((string)Value2, Column.Type);
			}
			index = (int)JanusLayoutReader.GetPropertyValue(info, global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒚᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (index != -1 && Table != null && index >= 0 && index < ((JanusCollectionBase)Table.Columns).Count) {
				ValueColumn1 = Table.Columns[index];
			}
			index = (int)JanusLayoutReader.GetPropertyValue(info, global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒛᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (index != -1 && Table != null && index >= 0 && index < ((JanusCollectionBase)Table.Columns).Count) {
				ValueColumn2 = Table.Columns[index];
			}
			// Child conditions, when present, are read into the existing Conditions collection.
			PropertyValue conditionsValue = info[global::a.asl("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ")];
			if (conditionsValue != null) {
				conditionsValue.DeserializeObject(Conditions);
			}
		}

		/// <summary>
		/// Keeps only GridEXFilterCondition objects from the parser and ignores anything else. They
		/// are attached later, by InitializeParsedConditions.
		/// </summary>
		void IParserAccessor.AddParsedSubObject(object value) {
			if (value is GridEXFilterCondition) {
				if (parsedConditions == null) {
					parsedConditions = new ArrayList();
				}
				parsedConditions.Add(value as GridEXFilterCondition);
			}
		}

		/// <summary>
		/// Passes an existing bag to GridEXHelper.SetBagDirty and recurses into every child, so
		/// AddCondition can make a whole subtree save its state.
		/// </summary>
		internal void MarkStateDirty() {
			if (viewState != null) {
				GridEXHelper.SetBagDirty(viewState);
			}
			if (Conditions != null) {
				foreach (GridEXFilterCondition condition in Conditions) {
					condition.MarkStateDirty();
				}
			}
		}

		bool IStateManager.IsTrackingViewState {
			get {
				return isTrackingViewState;
			}
		}

		/// <summary>
		/// Tracking spreads to an existing bag and to every child present now. Children added later
		/// are handled by AddCondition and the factory methods.
		/// </summary>
		void IStateManager.TrackViewState() {
			isTrackingViewState = true;
			if (viewState != null) {
				((IStateManager)viewState).TrackViewState();
			}
			if (Conditions != null) {
				foreach (GridEXFilterCondition condition in Conditions) {
					((IStateManager)condition).TrackViewState();
				}
			}
		}

		/// <summary>
		/// Applies bag entries through the public setters, which write the same entries back.
		/// Column entries are indexes into Table.Columns, so Table, direct or borrowed through
		/// tableOverride, must be available.
		/// </summary>
		private void LoadStateValues() {
			if (ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗ")] != null) {
				Column = Table.Columns[(int)ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗ")]];
			}
			if (ViewState[global::a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗᒸᓙᓎᓛᓊᓝᓘᓛ")] != null) {
				this.ConditionOperator = (ConditionOperator)ViewState[global::a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗᒸᓙᓎᓛᓊᓝᓘᓛ")];
			}
			if (ViewState[global::a.asl("ᒵᓘᓐᓒᓌᓊᓕᒸᓙᓎᓛᓊᓝᓘᓛ")] != null) {
				this.LogicalOperator = (LogicalOperator)ViewState[global::a.asl("ᒵᓘᓐᓒᓌᓊᓕᒸᓙᓎᓛᓊᓝᓘᓛ")];
			}
			if (ViewState[global::a.asl("ᒷᓎᓐᓊᓝᓒᓘᓗ")] != null) {
				Negation = (bool)ViewState[global::a.asl("ᒷᓎᓐᓊᓝᓒᓘᓗ")];
			}
			if (ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒚ")] != null) {
				Value1 = ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒚ")];
			}
			if (ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒛ")] != null) {
				Value2 = ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒛ")];
			}
			if (ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒚ")] != null) {
				ValueColumn1 = Table.Columns[(int)ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒚ")]];
			}
			if (ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒛ")] != null) {
				ValueColumn2 = Table.Columns[(int)ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒛ")]];
			}
		}

		/// <summary>
		/// A null state means nothing was saved. The bag is loaded before LoadStateValues reads it.
		/// Child state, if any, is loaded with hasUndefinedObjects set and tableOverride lent to
		/// the collection, and isDirty is set so the next save writes the full state again.
		/// </summary>
		void IStateManager.LoadViewState(object savedState) {
			if (savedState == null) {
				return;
			}
			object[] state = (object[])savedState;
			if (state.Length != viewStateSize) {
				throw new InvalidOperationException(global::a.asl("ᒼᓝᓊᓝᓎᒉᒵᓎᓗᓐᓝᓑᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
			}
			if (state[0] != null) {
				((IStateManager)ViewState).LoadViewState(state[0]);
			}
			LoadStateValues();
			if (state[1] != null) {
				isDirty = true;
				Conditions.hasUndefinedObjects = true;
				Conditions.undefinedAssignedTable = tableOverride;
				((IStateManager)Conditions).LoadViewState(state[1]);
				Conditions.undefinedAssignedTable = null;
			}
		}

		/// <summary>
		/// Runs only when isDirty is set. It rewrites every entry from the current base fields, not
		/// from what earlier setters stored, so the saved state matches the condition as it is now.
		/// </summary>
		private void SaveStateValues() {
			if (isDirty) {
				if (base.BaseField != null) {
					ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗ")] = base.BaseField.Index;
				} else {
					ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗ")] = null;
				}
				if (this.ConditionOperator != ConditionOperator.Equal) {
					ViewState[global::a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗᒸᓙᓎᓛᓊᓝᓘᓛ")] = this.ConditionOperator;
				} else {
					ViewState[global::a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗᒸᓙᓎᓛᓊᓝᓘᓛ")] = null;
				}
				if (this.LogicalOperator != LogicalOperator.None) {
					ViewState[global::a.asl("ᒵᓘᓐᓒᓌᓊᓕᒸᓙᓎᓛᓊᓝᓘᓛ")] = this.LogicalOperator;
				} else {
					ViewState[global::a.asl("ᒵᓘᓐᓒᓌᓊᓕᒸᓙᓎᓛᓊᓝᓘᓛ")] = null;
				}
				if (Negation) {
					ViewState[global::a.asl("ᒷᓎᓐᓊᓝᓒᓘᓗ")] = Negation;
				} else {
					ViewState[global::a.asl("ᒷᓎᓐᓊᓝᓒᓘᓗ")] = null;
				}
				if (base.BaseValue1 != null) {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒚ")] = base.BaseValue1;
				} else {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒚ")] = null;
				}
				if (base.BaseValue2 != null) {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒛ")] = base.BaseValue2;
				} else {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒛ")] = null;
				}
				if (base.BaseValueField1 != null) {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒚ")] = base.BaseValueField1.Index;
				} else {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒚ")] = null;
				}
				if (base.BaseValueField2 != null) {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒛ")] = base.BaseValueField2.Index;
				} else {
					ViewState[global::a.asl("ᒿᓊᓕᓞᓎᒬᓘᓕᓞᓖᓗᒛ")] = null;
				}
			}
		}

		/// <summary>
		/// Returns null when neither the bag nor the children have anything to save, and
		/// LoadViewState treats null as nothing to load.
		/// </summary>
		object IStateManager.SaveViewState() {
			object[] state = new object[viewStateSize];
			SaveStateValues();
			state[0] = viewState != null ? ((IStateManager)viewState).SaveViewState() : null;
			state[1] = Conditions != null ? ((IStateManager)Conditions).SaveViewState() : null;
			if (state[0] == null && state[1] == null) {
				return null;
			}
			return state;
		}
	}
}
