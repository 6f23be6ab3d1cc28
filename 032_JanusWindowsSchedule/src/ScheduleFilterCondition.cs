/*
 * Represents one node of a filter tree over schedule appointments. Each node holds its own
 * comparison: a field, an operator, and either literal values or other fields to compare against.
 * It also holds an ordered collection of child nodes, each joined to the running result by its
 * LogicalOperator. EvaluateTree walks the tree for one appointment, BuildFilterText renders the
 * same tree as parenthesised text, and the layout Serialize/Deserialize pair persists it, storing
 * fields as indexes into the schedule's Fields collection. While a container is attached, the
 * guarded setters throw, and Clone returns a detached copy with its own child collection.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	[TypeConverter(typeof(Janus.Windows.Schedule.Design.ScheduleFilterConditionConverter))]
	public class ScheduleFilterCondition : ICloneable, IJanusXmlLayoutsSupport, IFilterCondition
	{
		/// <summary>
		/// Schedule that EvaluateOwn reads ValueField1 and ValueField2 through; the filter field
		/// itself is read through the Schedule property instead.
		/// </summary>
		internal Schedule ownerSchedule;
		/// <summary>
		/// Collection holding this node as a child; when set, Schedule resolves through the
		/// collection's owner and LogicalOperator cannot be set to None.
		/// </summary>
		internal ScheduleFilterConditionCollection parentCollection;
		/// <summary>
		/// While non-null, the setters for operator, field, values, negation and logical operator
		/// throw with ReadOnlyMessage; Deserialize also needs it to turn stored indexes back into
		/// fields.
		/// </summary>
		internal IConditionContainer container;
		private ConditionOperator filterOperator;
		private ScheduleField filterField;
		/// <summary>
		/// Literal comparison values; the constructor routes ScheduleField arguments to
		/// valueField1/valueField2 instead, so a value slot holds either a literal or a field.
		/// </summary>
		private object compareValue1;
		private object compareValue2;
		private ScheduleField valueField1;
		private ScheduleField valueField2;
		private bool negation;
		private LogicalOperator logicalOperator;
		/// <summary>
		/// Child nodes, created in the constructor with this node as owner and replaced with a
		/// re-owned copy by Clone.
		/// </summary>
		private ScheduleFilterConditionCollection conditions;

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return key; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			// The defaults here (false, Equal, None) are exactly the values Serialize leaves out,
			// so a property at its default round-trips without being written.
			negation = (bool) JanusLayoutReader.GetPropertyValue(info, "Negation", typeof (bool), false);
			filterOperator =
				(ConditionOperator)
				JanusLayoutReader.GetPropertyValue(info, "ConditionOperator", typeof (ConditionOperator),
					ConditionOperator.Equal);
			logicalOperator =
				(LogicalOperator)
				JanusLayoutReader.GetPropertyValue(info, "LogicalOperator", typeof (LogicalOperator), LogicalOperator.None);
			// Fields are stored as indexes, -1 meaning absent, and are only restored when an
			// attached container has a schedule; otherwise the current field references are kept.
			var num = -1;
			if (container != null && container.Schedule != null)
			{
				num = (int) JanusLayoutReader.GetPropertyValue(info, "FieldIndex", typeof (int), -1);
				if (num != -1)
					filterField = container.Schedule.Fields[num];
				num = (int) JanusLayoutReader.GetPropertyValue(info, "ValueField1Key", typeof (int), -1);
				if (num != -1)
					valueField1 = container.Schedule.Fields[num];
				num = (int) JanusLayoutReader.GetPropertyValue(info, "ValueField2Key", typeof (int), -1);
				if (num != -1)
					valueField2 = container.Schedule.Fields[num];
			}
			// A value is stored as text plus, for non-string values, its full type name; with no
			// type name the text is kept as a string, and if conversion to the named type throws
			// the raw text is kept as well.
			string text = (string) JanusLayoutReader.GetPropertyValue(info, "Value1", typeof (string), null);
			var text2 = "";
			if (text != null)
			{
				text2 = (string) JanusLayoutReader.GetPropertyValue(info, "Value1_Type", typeof (string), null);
				if (text2 == null)
					compareValue1 = text;
				else
					try
					{
						compareValue1 = PropertyValue.ConvertValue(text, Type.GetType(text2));
					}
					catch
					{
						compareValue1 = text;
					}
			}
			text = (string) JanusLayoutReader.GetPropertyValue(info, "Value2", typeof (string), null);
			if (text != null)
			{
				text2 = (string) JanusLayoutReader.GetPropertyValue(info, "Value2_Type", typeof (string), null);
				if (text2 == null)
					compareValue2 = text;
				else
					try
					{
						compareValue2 = PropertyValue.ConvertValue(text, Type.GetType(text2));
					}
					catch
					{
						compareValue2 = text;
					}
			}
			key = (string) JanusLayoutReader.GetPropertyValue(info, "Key", typeof (string), "");
			// Children are read into the existing collection rather than a new one.
			info.DeserializeObject("Conditions", conditions);
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			// Only non-default values are written, mirroring the defaults Deserialize falls back
			// on.
			if (negation)
				info.AddValue("Negation", negation);
			if (filterField != null)
				info.AddValue("FieldIndex", filterField.Index);
			if (filterOperator != ConditionOperator.Equal)
				info.AddValue("ConditionOperator", filterOperator);
			if (logicalOperator != LogicalOperator.None)
				info.AddValue("LogicalOperator", logicalOperator);
			if (compareValue1 != null)
			{
				// Strings get no type entry, so on reading they take the branch that keeps the
				// text unchanged.
				if (!(compareValue1 is string))
					info.AddValue("Value1_Type", compareValue1.GetType().FullName);
				info.AddValue("Value1", compareValue1);
			}
			if (compareValue2 != null)
			{
				if (!(compareValue2 is string))
					info.AddValue("Value2_Type", compareValue2.GetType().FullName);
				info.AddValue("Value2", compareValue2);
			}
			if (valueField1 != null)
				info.AddValue("ValueField1Key", valueField1.index);
			if (valueField2 != null)
				info.AddValue("ValueField2Key", valueField2.index);
			if (conditions.Count > 0)
				info.AddValue("Conditions", conditions);
			if (key != "")
				info.AddValue("Key", key);
		}

		/// <summary>
		/// Creates an empty condition: no field, Equal, no values, which IsEmptyCondition reports
		/// as empty and BuildOwnText renders as (1=1).
		/// </summary>
		public ScheduleFilterCondition()
			: this(null, ConditionOperator.Equal, null, null)
		{
		}

		public ScheduleFilterCondition(ScheduleField field, ConditionOperator conditionOperator, object value1)
			: this(field, conditionOperator, value1, null)
		{
		}

		private string key = "";

		public ScheduleFilterCondition(ScheduleField field, ConditionOperator conditionOperator, object value1, object value2)
		{
			filterField = field;
			filterOperator = conditionOperator;
			// A ScheduleField passed as a value makes this a field-to-field comparison; anything
			// else, including null, is stored as a literal.
			if (value1 is ScheduleField)
				valueField1 = (ScheduleField) value1;
			else
				compareValue1 = value1;
			if (value2 is ScheduleField)
				valueField2 = (ScheduleField) value2;
			else
				compareValue2 = value2;
			conditions = new ScheduleFilterConditionCollection(this);
		}

		/// <summary>
		/// Checks the filter field of this node and, recursively, of every descendant; value fields
		/// are not considered.
		/// </summary>
		internal bool UsesField(ScheduleField field)
		{
			if (filterField == field)
				return true;
			foreach (ScheduleFilterCondition condition in Conditions)
			{
				if (!condition.UsesField(field))
					continue;
				return true;
			}
			return false;
		}

		public Schedule Schedule
		{
			// Resolution order is the parent collection's owner, then the container, then the
			// filter field's own schedule when neither supplies one.
			get
			{
				Schedule schedule;
				if (parentCollection != null)
					schedule = parentCollection.GetOwner().Schedule;
				else if (container == null)
					schedule = null;
				else
					schedule = container.Schedule;
				if ((schedule == null) && (filterField != null))
					return filterField.Schedule;
				return schedule;
			}
		}

		[Description("Indicates the operator used for comparison.")]
		[DefaultValue(ConditionOperator.Equal)]
		public ConditionOperator ConditionOperator
		{
			get { return filterOperator; }
			set
			{
				// The same container guard appears on Field, Value1, Value2, Negation and
				// LogicalOperator, but not on ValueField1, ValueField2 or Key.
				if (container != null)
					throw new InvalidOperationException(ReadOnlyMessage);
				if (value != filterOperator)
					filterOperator = value;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[Description("The ScheduleField to compare the value(s).")]
		[TypeConverter(typeof (Janus.Windows.Schedule.Design.FieldConverter))]
		[Editor(typeof (Janus.Windows.Schedule.Design.FieldEditor), typeof (UITypeEditor))]
		[DefaultValue(null)]
		public ScheduleField Field
		{
			get { return filterField; }
			set
			{
				if (container != null)
					throw new InvalidOperationException(ReadOnlyMessage);
				if (value != filterField)
					filterField = value;
			}
		}

		[Description("The object value to compare")]
		[DefaultValue(null)]
		[TypeConverter(typeof (StringConverter))]
		public object Value1
		{
			get { return compareValue1; }
			set
			{
				if (container != null)
					throw new InvalidOperationException(ReadOnlyMessage);
				if (value != compareValue1)
					compareValue1 = value;
			}
		}

		[Description("The object value to compare when the condition operator requires two values.")]
		[DefaultValue(null)]
		[TypeConverter(typeof (StringConverter))]
		public object Value2
		{
			get { return compareValue2; }
			set
			{
				if (container != null)
					throw new InvalidOperationException(ReadOnlyMessage);
				if (value != compareValue2)
					compareValue2 = value;
			}
		}

		[Description("The ScheduleField object that has the value to compare.")]
		[DefaultValue(null)]
		public ScheduleField ValueField1
		{
			get { return valueField1; }
			set { valueField1 = value; }
		}

		[Description("The ScheduleField object that has the value to compare when the condition operator requires two values.")]
		[DefaultValue(null)]
		public ScheduleField ValueField2
		{
			get { return valueField2; }
			set { valueField2 = value; }
		}

		/// <summary>
		/// Entry point used by parents: EvaluateTree applies this node's negation, so each child
		/// contributes its already-negated result.
		/// </summary>
		internal bool Evaluate(ScheduleAppointment appointment)
		{
			return EvaluateTree(appointment);
		}

		public override string ToString()
		{
			return BuildFilterText();
		}

		/// <summary>
		/// A composite node is wrapped in parentheses: its own text first (left out when empty),
		/// then each child prefixed by its logical keyword. The keyword is skipped for the first
		/// child when the own condition is empty, so the text never starts with a dangling AND; a
		/// child whose operator is None gets no keyword at all.
		/// </summary>
		private string BuildFilterText()
		{
			if (IsComposite)
			{
				string text = "(";
				if (!this.IsEmptyCondition())
					text += BuildOwnText();
				foreach (ScheduleFilterCondition condition in conditions)
				{
					if ((conditions.IndexOf(condition) != 0) || !this.IsEmptyCondition())
					{
						if (condition.logicalOperator == LogicalOperator.And)
							text += " AND ";
						else if (condition.logicalOperator == LogicalOperator.Xor)
							text += " XOR ";
						else if (condition.logicalOperator == LogicalOperator.Or)
							text += " OR ";
					}
					text += condition.BuildFilterText();
				}
				text += ")";
				return text;
			}
			return BuildOwnText();
		}

		[DefaultValue(false)]
		public bool Negation
		{
			get { return negation; }
			set
			{
				if (container != null)
					throw new InvalidOperationException(ReadOnlyMessage);
				if (negation != value)
					negation = value;
			}
		}

		[Description("The key used to identify this object in a colletion.")]
		[DefaultValue("")]
		public string Key
		{
			get { return key; }
			set { key = value; }
		}

		/// <summary>
		/// An empty condition renders as an always-true (1=1), or its negation. A field is named by
		/// its Key, or by its index when Key is empty, or as Unknown when missing. Example: field
		/// key Priority, GreaterThan and value 3 give "(Priority &gt; " followed by the converted
		/// value and ")".
		/// </summary>
		private string BuildOwnText()
		{
			if (this.IsEmptyCondition())
			{
				if (negation)
					return "(NOT (1=1))";
				return "(1=1)";
			}
			string text;
			if (filterField == null)
				text = "Unknown";
			else if (filterField.Key == "")
				text = filterField.index.ToString();
			else
				text = filterField.Key;
			string text2;
			text2 = "(" + text + " " + GetOperatorText(filterOperator) + " ";
			if (valueField1 == null)
				text2 += PropertyValue.ConvertObjectToString(compareValue1);
			else
			{
				if (valueField1.Key == "")
					text = valueField1.index.ToString();
				else
					text = valueField1.Key;
				// When the compared value is another field, its key or index is written in place
				// of a value; the closing ")" added after this then completes the group.
				text2 += text;
			}
			// Only the two range operators use the second value, producing "(Start BETWEEN a AND
			// b)", where the bound comes from ValueField2 when set, else from Value2.
			if ((filterOperator == ConditionOperator.Between) || (filterOperator == ConditionOperator.NotBetween))
			{
				if (valueField2 != null)
				{
					if (valueField2.Key == "")
						text = valueField2.index.ToString();
					else
						text = valueField2.Key;
					text2 = text2 + " AND " + text;
				}
				else
					text2 = text2 + " AND " + PropertyValue.ConvertObjectToString(compareValue2);
			}
			text2 += ")";
			// Negation wraps the whole comparison, including both range bounds.
			if (negation)
				text2 = "(NOT " + text2 + ")";
			return text2;
		}

		/// <summary>
		/// Renders like BuildFilterText but stops at stopCondition. Once reached, stopped is set
		/// through the shared ref flag and nothing more is appended at any level, not even the
		/// closing parentheses of groups still open, so the result is the text that precedes
		/// stopCondition. Passing a null stopCondition that never matches yields the full text.
		/// </summary>
		internal string BuildFilterTextUntil(ScheduleFilterCondition stopCondition, ref bool stopped)
		{
			if (stopped || (this == stopCondition))
			{
				stopped = true;
				return "";
			}
			stopped = false;
			if (!IsComposite)
				return BuildOwnText();
			string text = "(";
			if (!this.IsEmptyCondition())
				text += BuildOwnText();
			foreach (ScheduleFilterCondition condition in conditions)
			{
				if ((conditions.IndexOf(condition) != 0) || !this.IsEmptyCondition())
				{
					if (condition.logicalOperator == LogicalOperator.And)
						text += " AND ";
					else if (condition.logicalOperator == LogicalOperator.Xor)
						text += " XOR ";
					else if (condition.logicalOperator == LogicalOperator.Or)
						text += " OR ";
				}
				text += condition.BuildFilterTextUntil(stopCondition, ref stopped);
				if (stopped)
					break;
			}
			if (!stopped)
				text += ")";
			return text;
		}

		/// <summary>
		/// True whenever there are children; the node may still carry its own comparison alongside
		/// them.
		/// </summary>
		public bool IsComposite
		{
			get { return (conditions.Count > 0); }
		}

		/// <summary>
		/// Empty means no field, no first literal, no first value field and the default Equal
		/// operator.
		/// </summary>
		internal bool IsEmptyCondition()
		{
			if (filterField != null)
				return false;
			if (compareValue1 != null)
				return false;
			if (valueField1 != null)
				return false;
			if (filterOperator != ConditionOperator.Equal)
				return false;
			if ((filterOperator == ConditionOperator.Between) || (filterOperator == ConditionOperator.NotBetween))
			{
				if (compareValue2 != null)
					return false;
				if (valueField2 != null)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Maps the operator to the keyword used in filter text; an unlisted value yields an empty
		/// string.
		/// </summary>
		private string GetOperatorText(ConditionOperator conditionOperator)
		{
			switch (filterOperator)
			{
				case ConditionOperator.BeginsWith:
					return "BEGINSWITH";
				case ConditionOperator.Between:
					return "BETWEEN";
				case ConditionOperator.Contains:
					return "CONTAINS";
				case ConditionOperator.EndsWith:
					return "ENDSWITH";
				case ConditionOperator.Equal:
					return "=";
				case ConditionOperator.GreaterThan:
					return ">";
				case ConditionOperator.GreaterThanOrEqualTo:
					return ">=";
				case ConditionOperator.LessThan:
					return "<";
				case ConditionOperator.LessThanOrEqualTo:
					return "<=";
				case ConditionOperator.NotBetween:
					return "NOT BETWEEN";
				case ConditionOperator.NotContains:
					return "NOT CONTAINS";
				case ConditionOperator.NotEqual:
					return "<>";
				case ConditionOperator.IsNull:
					return "IS NULL";
				case ConditionOperator.NotIsNull:
					return "IS NOT NULL";
				case ConditionOperator.IsEmpty:
					return "IS EMPTY";
				case ConditionOperator.NotIsEmpty:
					return "IS NOT EMPTY";
				case ConditionOperator.In:
					return "IN";
				case ConditionOperator.NotIn:
					return "NOT IN";
				default:
					return "";
			}
		}

		/// <summary>
		/// A node with no schedule or no field imposes no test and yields true; HasNoOwnCondition
		/// detects the same case so EvaluateTree can discard this placeholder.
		/// </summary>
		private bool EvaluateOwn(ScheduleAppointment appointment)
		{
			object dataRow = appointment.DataRow;
			if (Schedule == null || filterField == null)
				return true;
			object value;
			// Bound appointments read the field through the schedule; unbound ones supply the
			// value themselves.
			if (!appointment.IsUnbound())
			{
				// An appointment for which IsUnbound() is false and that has no data row fails the
				// condition outright instead of comparing a missing value.
				if (dataRow == null)
					return false;
				else
					value = Schedule.GetValue(appointment, filterField);
			}
			else
				value = appointment.GetValue(filterField);
			// Literals are used unless a value field is set, in which case the compared value is
			// read from the same appointment.
			object firstValue = compareValue1;
			object secondValue = compareValue2;
			if (valueField1 != null)
				firstValue = ownerSchedule.GetValue(appointment, valueField1);
			if (valueField2 != null)
				secondValue = ownerSchedule.GetValue(appointment, valueField2);
			bool flag;
			switch (filterOperator)
			{
				// Null and DBNull are both treated as missing.
				case ConditionOperator.IsNull:
					return (value == null || Convert.IsDBNull(value));
				case ConditionOperator.NotIsNull:
					return (value != null && !Convert.IsDBNull(value));
				// IsEmpty also accepts an empty string; NotIsEmpty below is its exact complement.
				case ConditionOperator.IsEmpty:
					flag = (value == null || Convert.IsDBNull(value));
					if (flag)
						return true;
					if (value is string && (string) value == "")
						return true;
					return false;
				case ConditionOperator.NotIsEmpty:
					flag = (value == null || Convert.IsDBNull(value));
					if (flag)
						return false;
					if (value is string && (string) value == "")
						return false;
					return true;
				case ConditionOperator.In:
					if (ScheduleUtility.ContainsValue(value, firstValue, null, filterField.CompareIgnoreCase))
						return true;
					return false;
				case ConditionOperator.NotIn:
					if (ScheduleUtility.ContainsValue(value, firstValue, null, filterField.CompareIgnoreCase))
						return false;
					return true;
				case ConditionOperator.Equal:
					// Only Equal, NotEqual, In and NotIn honour the field's CompareIgnoreCase; the
					// ordering operators use the other overload without it.
					return ScheduleUtility.CompareValues(value, firstValue, null, filterField.CompareIgnoreCase) == 0;
				case ConditionOperator.NotEqual:
					return (ScheduleUtility.CompareValues(value, firstValue, null, filterField.CompareIgnoreCase) != 0);
				// Inclusive at both ends: value 5 with bounds 1 and 5 passes. NotBetween below is
				// its exact complement.
				case ConditionOperator.Between:
					return ((ScheduleUtility.CompareValues(value, firstValue, null) >= 0) && (ScheduleUtility.CompareValues(value, secondValue, null) <= 0));
				case ConditionOperator.Contains:
					return ScheduleUtility.ContainsText(value, firstValue);
				case ConditionOperator.EndsWith:
					return ScheduleUtility.EndsWithText(value, firstValue);
				case ConditionOperator.BeginsWith:
					return ScheduleUtility.StartsWithText(value, firstValue);
				case ConditionOperator.GreaterThan:
					return (ScheduleUtility.CompareValues(value, firstValue, null) > 0);
				case ConditionOperator.GreaterThanOrEqualTo:
					return (ScheduleUtility.CompareValues(value, firstValue, null) >= 0);
				case ConditionOperator.LessThan:
					return (ScheduleUtility.CompareValues(value, firstValue, null) < 0);
				case ConditionOperator.LessThanOrEqualTo:
					return (ScheduleUtility.CompareValues(value, firstValue, null) <= 0);
				case ConditionOperator.NotBetween:
					return ((ScheduleUtility.CompareValues(value, firstValue, null) < 0) || (ScheduleUtility.CompareValues(value, secondValue, null) > 0));
				case ConditionOperator.NotContains:
					return !ScheduleUtility.ContainsText(value, firstValue);
				// Operators without a case never match.
				default:
					return false;
			}
		}

		[Description("The logical operator used when the filter condition is composed by two or more conditions.")]
		[DefaultValue(LogicalOperator.None)]
		public LogicalOperator LogicalOperator
		{
			get { return logicalOperator; }
			set
			{
				if (container != null)
					throw new InvalidOperationException(ReadOnlyMessage);
				// Undefined enum values are rejected before the None check; a node inside a
				// collection cannot be set to None.
				if (!Enum.IsDefined(typeof (LogicalOperator), value))
					throw new InvalidEnumArgumentException();
				if (value != logicalOperator)
				{
					if ((parentCollection != null) && (value == LogicalOperator.None))
						throw new ArgumentException(
							"A FilterConditionCollection cannot have an empty LogicalOperator on any of it's FilterCondition objects.");
					logicalOperator = value;
				}
			}
		}

		ScheduleFilterCondition IFilterCondition.FilterCondition
		{
			get { return this; }
		}

		public ScheduleFilterConditionCollection Conditions
		{
			get { return conditions; }
		}

		/// <summary>
		/// Mirrors the early return in EvaluateOwn: no schedule or no field means there is no own
		/// comparison.
		/// </summary>
		private bool HasNoOwnCondition()
		{
			if (Schedule == null)
				return true;
			if (filterField == null)
				return true;
			return false;
		}

		/// <summary>
		/// Combines the own result with each child strictly left to right, with no precedence: Or
		/// and Xor as named, And and any other value as And. If the node has no own comparison, the
		/// first child's result replaces the placeholder instead of being combined. Example: own
		/// true, then (And false), then (Or true) gives (true &amp;&amp; false) || true = true. And
		/// and Or short-circuit, so some children are never evaluated.
		/// </summary>
		internal bool EvaluateTree(ScheduleAppointment appointment)
		{
			var flag = EvaluateOwn(appointment);
			if (conditions.Count == 0)
				return negation ? !flag : flag;
			var flag2 = HasNoOwnCondition();
			foreach (ScheduleFilterCondition condition in conditions)
			{
				switch (condition.LogicalOperator)
				{
					case LogicalOperator.Or:
						if (flag2)
							flag = condition.Evaluate(appointment);
						else
							flag = (flag || condition.Evaluate(appointment));
						break;
					case LogicalOperator.Xor:
						if (flag2)
							flag = condition.Evaluate(appointment);
						else
							flag ^= condition.Evaluate(appointment);
						break;
					default:
						if (flag2)
							flag = condition.Evaluate(appointment);
						else
							flag = (flag && condition.Evaluate(appointment));
						break;
				}
				// Only the first child may replace the placeholder; later children always combine.
				flag2 = false;
			}
			// Negation applies to the combined result of the whole group, not just the own
			// comparison.
			if (negation)
				return !flag;
			return flag;
		}

		/// <summary>
		/// Reads each literal as a string and converts it to the property type of the field's data
		/// member, then repeats for every child; nodes without a bound field keep their values
		/// unchanged.
		/// </summary>
		internal void ConvertValuesToFieldType()
		{
			if (filterField != null && filterField.DataMemberPropertyDescriptor != null)
			{
				if (compareValue1 != null)
					compareValue1 = PropertyValue.ConvertValue((string) compareValue1, filterField.DataMemberPropertyDescriptor.PropertyType);
				if (compareValue2 != null)
					compareValue2 = PropertyValue.ConvertValue((string) compareValue2, filterField.DataMemberPropertyDescriptor.PropertyType);
			}
			if (conditions == null)
				return;
			foreach (ScheduleFilterCondition condition in conditions)
				condition.ConvertValuesToFieldType();
		}

		public object Clone()
		{
			// MemberwiseClone shares the values and field references; clearing container and
			// parentCollection detaches the copy, so its guarded setters no longer throw.
			var copy = (ScheduleFilterCondition) MemberwiseClone();
			copy.container = null;
			copy.parentCollection = null;
			if (conditions != null)
			{
				// Children are cloned through the collection and re-owned by the copy, so edits to
				// one tree's children don't reach the other.
				copy.conditions = (ScheduleFilterConditionCollection) ((ICloneable) conditions).Clone();
				copy.conditions.SetOwner(copy);
			}
			return copy;
		}

		public ScheduleFilterCondition AddCondition()
		{
			var condition = new ScheduleFilterCondition();
			AddCondition(condition);
			return condition;
		}

		/// <summary>
		/// Adds the child with LogicalOperator.None, which EvaluateTree treats as And and
		/// BuildFilterText renders with no keyword.
		/// </summary>
		public void AddCondition(ScheduleFilterCondition condition)
		{
			AddCondition(LogicalOperator.None, condition);
		}

		public void AddCondition(LogicalOperator logicalOperator, ScheduleFilterCondition condition)
		{
			conditions.Add(logicalOperator, condition);
		}

		public void RemoveCondition(ScheduleFilterCondition condition)
		{
			conditions.Remove(condition);
		}

		public void RemoveConditionAt(int index)
		{
			// Looks the child up by index and removes it by reference.
			RemoveCondition(conditions[index]);
		}

		/// <summary>
		/// Resets the own comparison to empty and removes all children; Key and LogicalOperator are
		/// kept, so the node keeps its identity and its link to a parent. Unlike the setters, this
		/// is not blocked by a container.
		/// </summary>
		public void Clear()
		{
			filterField = null;
			filterOperator = ConditionOperator.Equal;
			compareValue1 = null;
			compareValue2 = null;
			valueField1 = null;
			valueField2 = null;
			negation = false;
			conditions.RemoveAll();
		}

		/// <summary>
		/// A null schedule accepts anything; otherwise every field used by this node and by all
		/// descendants must belong to the given schedule, and the second value field only counts
		/// for range operators.
		/// </summary>
		internal bool IsFromSchedule(Schedule schedule)
		{
			if (schedule == null)
				return true;
			if (!this.IsEmptyCondition())
			{
				if ((filterField != null) && (schedule != filterField.Schedule))
					return false;
				if ((valueField1 != null) && (valueField1.Schedule != schedule))
					return false;
				if ((filterOperator == ConditionOperator.Between) || (filterOperator == ConditionOperator.NotBetween))
				{
					if ((valueField2 != null) && (valueField2.Schedule != schedule))
						return false;
				}
			}
			if (conditions != null)
			{
				foreach (ScheduleFilterCondition condition in conditions)
				{
					if (!condition.IsFromSchedule(schedule))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Message thrown by every guarded setter while a container is attached.
		/// </summary>
		internal static string ReadOnlyMessage = "FilterCondition cannot be modified because it is part of a CompositeCommand, or a FilterConditionCollection of a CompositeFilterCondition.";
	}
}
