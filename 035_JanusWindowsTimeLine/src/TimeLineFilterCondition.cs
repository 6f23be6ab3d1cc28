/*
 * Defines a filter condition for a timeline that can stand alone or hold a tree of child
 * conditions joined by logical operators. It wraps a Janus.Data condition base and converts the
 * timeline's operator enums to and from the data-layer ones on every get and set. Items are tested
 * through EvaluateItem, which passes the item's data row to the base evaluation. For XML layouts
 * the condition writes only non-default settings, with field references stored as table indexes
 * and non-string values stored with their type name, and reads them back using matching defaults.
 * BaseToString renders a single node as text, while ToString and GetQuery walk the child tree and
 * join those pieces.
 */
namespace Janus.Windows.TimeLine
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using Janus.Data;
	using Janus.Windows.Common.Layouts;
	using Janus.Windows.TimeLine.Design;

	/// <summary>
	/// Filter condition
	/// </summary>
	public class TimeLineFilterCondition : JanusConditionBase, ICloneable, IJanusXmlLayoutsSupport, IFilterCondition
	{
		#region IJanusXmlLayoutsSupport Members

		/// <summary>
		/// The layout identifier is the condition's Key, so keyed conditions can be told apart in a
		/// saved layout.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return Key; }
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
			// Validation is switched off while properties are restored one at a time, so partial
			// combinations such as a Between operator read before its second value are not
			// checked; it is switched back on only at the end of the method.
			base.DisableValidation = true;
			this.Negation = (bool)JanusLayoutReader.GetPropertyValue(info, "Negation", typeof(bool), false);
			this.ConditionOperator = (ConditionOperator)JanusLayoutReader.GetPropertyValue(info, "Condition_Operator", typeof(ConditionOperator), ConditionOperator.Equal);
			this.LogicalOperator = (LogicalOperator)JanusLayoutReader.GetPropertyValue(info, "Logical_Operator", typeof(LogicalOperator), LogicalOperator.None);
			this.Enabled = (bool)JanusLayoutReader.GetPropertyValue(info, "Enabled", typeof(bool), true);
			// Field references are saved as indexes into the owning timeline's fields, so they are
			// resolved only when the condition is already attached to a timeline table; otherwise
			// all three stay unset. A read value of -1 means the entry was absent.
			int index = -1;
			if (this.Table != null)
			{
				index = (int)JanusLayoutReader.GetPropertyValue(info, "Field_Index", typeof(int), -1);
				if (index != -1)
				{
					this.Field = this.Table.Fields[index];
				}
				index = (int)JanusLayoutReader.GetPropertyValue(info, "Value_Field1_Index", typeof(int), -1);
				if (index != -1)
				{
					this.ValueField1 = this.Table.Fields[index];
				}
				index = (int)JanusLayoutReader.GetPropertyValue(info, "Value_Field2_Index", typeof(int), -1);
				if (index != -1)
				{
					this.ValueField2 = this.Table.Fields[index];
				}
			}
			string valueStr = (string)JanusLayoutReader.GetPropertyValue(info, "Value1", typeof(string), null);
			string typeStr = "";
			// A value saved without a type name is kept as a string. With a type name, the type is
			// looked up and the text converted, and the raw string is kept if the lookup or
			// conversion throws; for example, "5" saved with an integer type name comes back as
			// the integer 5.
			if (valueStr != null)
			{
				typeStr = (string)JanusLayoutReader.GetPropertyValue(info, "Value1_Type", typeof(string), null);
				if (typeStr == null)
				{
					this.Value1 = valueStr;
				}
				else
				{
					try
					{
						this.Value1 = PropertyValue.ConvertValue(valueStr, TimeLineStoredFilter.FindTagType(typeStr));
					}
					catch
					{
						this.Value1 = valueStr;
					}
				}
			}

			valueStr = (string)JanusLayoutReader.GetPropertyValue(info, "Value2", typeof(string), null);
			if (valueStr != null)
			{
				typeStr = (string)JanusLayoutReader.GetPropertyValue(info, "Value2_Type", typeof(string), null);
				if (typeStr == null)
				{
					this.Value2 = valueStr;
				}
				else
				{
					try
					{
						this.Value2 = PropertyValue.ConvertValue(valueStr, TimeLineStoredFilter.FindTagType(typeStr));
					}
					catch
					{
						this.Value2 = valueStr;
					}
				}
			}

			// The key is assigned to the backing field directly, and the empty default matches
			// Serialize writing the key only when it is not empty.
			this.key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), "");
			// Child conditions are restored last, into the collection this condition already owns.
			info.DeserializeObject("Conditions", this.Conditions);
			base.DisableValidation = false;
		}

		/// <summary>
		/// Each entry is written only when it differs from the default that Deserialize assumes for
		/// a missing entry (Negation false, Enabled true, no field, no values, empty key). Both
		/// methods must therefore keep the same names and defaults.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (this.Negation)
			{
				info.AddValue("Negation", this.Negation);
			}
			if (this.Field != null)
			{
				info.AddValue("Field_Index", this.Field.Index);
			}
			// An operator whose value is 0 is not written, and a missing entry reads back as
			// Equal.
			if (this.ConditionOperator != 0)
			{
				info.AddValue("Condition_Operator", this.ConditionOperator);
			}
			if (this.LogicalOperator != 0)
			{
				info.AddValue("Logical_Operator", this.LogicalOperator);
			}
			if (this.Value1 != null)
			{
				// The full type name is stored only for non-string values so Deserialize knows to
				// convert the text back; string values round-trip unchanged.
				if (!(this.Value1 is string))
				{
					info.AddValue("Value1_Type", this.Value1.GetType().FullName);
				}
				info.AddValue("Value1", this.Value1);
			}
			if (this.Value2 != null)
			{
				if (!(this.Value2 is string))
				{
					info.AddValue("Value2_Type", this.Value2.GetType().FullName);
				}
				info.AddValue("Value2", this.Value2);
			}

			if (!this.Enabled)
			{
				info.AddValue("Enabled", this.Enabled);
			}

			if (this.ValueField1 != null)
			{
				info.AddValue("Value_Field1_Index", this.ValueField1.Index);
			}

			if (this.ValueField2 != null)
			{
				info.AddValue("Value_Field2_Index", this.ValueField2.Index);
			}

			if (this.Conditions.Count > 0)
			{
				info.AddValue("Conditions", this.Conditions);
			}

			if (this.key != "")
			{
				info.AddValue("Key", this.key);
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Depth-first search over this condition and all descendants, comparing each Field with
		/// ==; it returns true at the first match.
		/// </summary>
		internal bool HasField(TimeLineField field)
		{
			if (this.Field == field)
			{
				return true;
			}
			foreach (TimeLineFilterCondition condition in this.Conditions)
			{
				if (condition.HasField(field))
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Properties

		// The designer checks that no other condition beside it has the same key.
		internal bool IsUnqiue(TimeLine owner)
		{
			return TimeLineHelper.IsKeyUnique(this, this.Key, base.BaseParentCollection);
		}

		/// <summary>
		/// The key used to identify this object in a colletion.
		/// </summary>
		[Description("The key used to identify this object in a colletion.")]
		[DefaultValue("")]
		public string Key
		{
			get { return this.key; }
			set { this.key = value; }
		}
		#endregion

		#region Constructor
		/// <summary>
		/// The parameterless constructor yields an empty condition with no field, the Equal
		/// operator and no values.
		/// </summary>
		public TimeLineFilterCondition()
			: this(null, ConditionOperator.Equal, null, null)
		{
		}

		public TimeLineFilterCondition(TimeLineField field, ConditionOperator conditionOperator, object value1)
			: this(field, conditionOperator, value1, null)
		{
		}

		private string key = "";
		/// <summary>
		/// The timeline operator is translated to the data-layer enum before it reaches the base
		/// constructor.
		/// </summary>
		public TimeLineFilterCondition(TimeLineField field, ConditionOperator conditionOperator, object value1, object value2)
			: base(field, Data.DataEnumConverter.ConvertToConditionOperator(conditionOperator), value1, value2)
		{
		}
		#endregion

		#region  Base Class Overrides

		/// <summary>
		/// These factory overrides let the base class build typed children, and the cast in
		/// Conditions relies on CreateConditions returning this collection type.
		/// </summary>
		protected override JanusConditionCollectionBase CreateConditions()
		{
			return new TimeLineFilterConditionCollection(this);
		}

		protected override JanusConditionBase CreateCondition()
		{
			return new TimeLineFilterCondition();
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// The TimeLineField to compare the value(s).
		/// </summary>
		[Editor(typeof(FieldEditor), typeof(UITypeEditor))]
		[DefaultValue(null)]
		[TypeConverter(typeof(FieldConverter))]
		[Description("The TimeLineField to compare the value(s).")]
		public TimeLineField Field
		{
			get { return (TimeLineField)this.BaseField; }
			set { this.BaseField = value; }
		}

		[DefaultValue(true)]
		public bool Enabled
		{
			get { return this.BaseEnabled; }
			set { this.BaseEnabled = value; }
		}

		/// <summary>
		/// The TimeLineField object that has the value to compare.
		/// </summary>
		[DefaultValue(null)]
		[Description("The TimeLineField object that has the value to compare.")]
		public TimeLineField ValueField1
		{
			get { return (TimeLineField)this.BaseValueField1; }
			set { this.BaseValueField1 = value; }
		}

		/// <summary>
		/// Determines whether to apply a negation logical operator to the result of the filter condition.
		/// </summary>
		[DefaultValue(false)]
		[Description("Determines whether to apply a negation logical operator to the result of the filter condition.")]
		public bool Negation
		{
			get { return this.BaseNegation; }
			set { this.BaseNegation = value; }
		}

		/// <summary>
		/// The TimeLineField object that has the value to compare when the condition operator requires two values.
		/// </summary>
		[DefaultValue(null)]
		[Description("The TimeLineField object that has the value to compare when the condition operator requires two values.")]
		public TimeLineField ValueField2
		{
			get { return (TimeLineField)this.BaseValueField2; }
			set { this.BaseValueField2 = value; }
		}

		#endregion
		#region Internal Properties

		/// <summary>
		/// Resolves the owning TimeLine through the base table and returns null when the table is
		/// missing or is not a timeline table; Deserialize depends on this to resolve field
		/// indexes.
		/// </summary>
		internal new TimeLine Table
		{
			get
			{
				Data.TimeLineTable table = base.BaseTable as Data.TimeLineTable;
				if (table != null)
				{
					return table.OwnerTimeLine;
				}
				return null;
			}
		}

		#endregion

		#region IConditionOwner Members
		/// <summary>
		/// Indicates the operator used for comparison.
		/// </summary>
		[Description("Indicates the operator used for comparison.")]
		[DefaultValue(ConditionOperator.Equal)]
		public ConditionOperator ConditionOperator
		{
			// The base stores the data-layer enum, so both the getter and the setter convert.
			get { return Data.DataEnumConverter.ConvertToConditionOperator(base.BaseConditionOperator); }
			set { base.BaseConditionOperator = Data.DataEnumConverter.ConvertToConditionOperator(value); }
		}

		/// <summary>
		/// The logical operator used when the filter condition is composed by two or more conditions.
		/// </summary>
		[Description("The logical operator used when the filter condition is composed by two or more conditions.")]
		[DefaultValue(LogicalOperator.None)]
		public LogicalOperator LogicalOperator
		{
			get { return Data.DataEnumConverter.ConvertToLogicalOperator(base.BaseLogicalOperator); }
			set { base.BaseLogicalOperator = Data.DataEnumConverter.ConvertToLogicalOperator(value); }
		}

		/// <summary>
		/// The object value to compare
		/// </summary>
		[DefaultValue(null)]
		[Description("The object value to compare")]
		[TypeConverter(typeof(StringConverter))]
		public object Value1
		{
			get { return base.BaseValue1; }
			set { base.BaseValue1 = value; }
		}

		/// <summary>
		/// The object value to compare when the condition operator requires two values.
		/// </summary>
		[Description("The object value to compare when the condition operator requires two values.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		public object Value2
		{
			get { return base.BaseValue2; }
			set { base.BaseValue2 = value; }
		}

		public new TimeLineFilterConditionCollection Conditions
		{
			get { return (TimeLineFilterConditionCollection)base.BaseConditions; }
		}

		/// <summary>
		/// Any exception thrown by base validation against the timeline's table is reported as
		/// false rather than passed on.
		/// </summary>
		internal bool ValidateWith(TimeLine timeLine)
		{
			try
			{
				base.BaseValidate(timeLine.GetTimeLineTable());
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Creates a Copy of this object.
		/// </summary>
		/// <returns>A copy of the object.</returns>
		public object Clone()
		{
			return base.BaseClone();
		}

		// Private methods
		private string GetInnerProperties()
		{
			// A composite is wrapped in parentheses: its own test comes first unless it is empty,
			// then each child follows, joined by that child's logical operator. For example, an
			// empty own part with children A (None) and B (And) gives "(" + A + " AND " + B + ")".
			if (this.IsComposite)
			{
				string cond = "(";
				if (!this.IsEmptyCondition)
				{
					cond += this.BaseToString();
				}
				foreach (TimeLineFilterCondition condition in this.Conditions)
				{
					// The first child gets no joiner when the own part is empty, and a child whose
					// operator is None is appended with no joiner at all. IndexOf scans the
					// collection once per child.
					if (this.Conditions.IndexOf(condition) != 0 || !this.IsEmptyCondition)
					{
						if (condition.LogicalOperator == LogicalOperator.And)
						{
							cond += " AND ";
						}
						else if (condition.LogicalOperator == LogicalOperator.Xor)
						{
							cond += " XOR ";
						}
						else if (condition.LogicalOperator == LogicalOperator.Or)
						{
							cond += " OR ";
						}
					}
					cond += condition.GetInnerProperties();
				}
				cond += ")";
				return cond;
			}

			return this.BaseToString();
		}

		public bool EvaluateItem(TimeLineItem item)
		{
			// An item without a data row never matches.
			JanusRow row = item.dataRow;
			return row != null && base.BaseEvaluateRow(row);
		}


		private string BaseToString()
		{
			// An empty condition renders only as an EMPTY marker, negated or not, with no field or
			// operator text.
			if (this.IsEmptyCondition)
			{
				if (this.Negation)
				{
					return "[If !EMPTY]";
				}
				return "[If EMPTY]";
			}

			string fieldStr;
			// The field label falls back to the field's index when its key is empty, and to
			// "[FIELD]" when no field is set.
			if (this.Field == null)
			{
				fieldStr = "[FIELD]";
			}
			else if (this.Field.Key == "")
			{
				fieldStr = this.Field.Index.ToString();
			}
			else
			{
				fieldStr = this.Field.Key;
			}

			// For a field keyed "Start" with GreaterThan and Value1 of 10, this builds "[If Start
			// > " and then appends the value text from PropertyValue.ConvertObjectToString, then
			// "]".
			string str = "[If " + fieldStr + " " + this.OperatorAsString(this.ConditionOperator) + " ";

			if (this.ValueField1 == null)
			{
				str += PropertyValue.ConvertObjectToString(this.Value1);
			}
			else
			{
				if (this.ValueField1.Key == "")
				{
					fieldStr = this.ValueField1.Index.ToString();
				}
				else
				{
					fieldStr = this.ValueField1.Key;
				}

				str += " " + fieldStr;
			}

			// A second operand is added only for Between and NotBetween, giving for example "[If
			// Start Between 1 AND 5]"; a second value field takes precedence over Value2.
			if (this.ConditionOperator == ConditionOperator.Between || this.ConditionOperator == ConditionOperator.NotBetween)
			{
				if (this.ValueField2 != null)
				{
					if (this.ValueField2.Key == "")
					{
						fieldStr = this.ValueField2.Index.ToString();
					}
					else
					{
						fieldStr = this.ValueField2.Key;
					}

					str += " AND " + fieldStr;
				}
				else
				{
					str += " AND " + PropertyValue.ConvertObjectToString(this.Value2);
				}
			}

			str += "]";

			// Negation wraps the whole bracketed text, for example "[If ![If Start > 10]]".
			if (this.Negation)
			{
				str = "[If !" + str + "]";
			}

			return str;
		}

		/// <summary>
		/// Produces the condition text of this tree up to, but not including, fc. The stop flag is
		/// shared by reference through the recursion so that every node visited after fc
		/// contributes nothing.
		/// </summary>
		internal string GetQuery(TimeLineFilterCondition fc, ref bool stop)
		{
			// When fc is reached, or a stop was already signalled, the call returns an empty
			// string and sets stop so the caller's loop breaks.
			if (stop || this == fc)
			{
				stop = true;
				return "";
			}
			stop = false;

			if (!this.IsComposite)
			{
				return this.BaseToString();
			}
			string cond = "(";
			if (!this.IsEmptyCondition)
			{
				cond += this.BaseToString();
			}
			foreach (TimeLineFilterCondition condition in this.Conditions)
			{
				if (this.Conditions.IndexOf(condition) != 0 || !this.IsEmptyCondition)
				{
					if (condition.LogicalOperator == LogicalOperator.And)
					{
						cond += " AND ";
					}
					else if (condition.LogicalOperator == LogicalOperator.Xor)
					{
						cond += " XOR ";
					}
					else if (condition.LogicalOperator == LogicalOperator.Or)
					{
						cond += " OR ";
					}
				}
				cond += condition.GetQuery(fc, ref stop);
				if (stop)
				{
					break;
				}
			}
			// After a stop the closing parenthesis is left off, so the result is an open prefix.
			// For a tree with children A and B (And) and fc = B, the result is "(" + A + " AND ".
			if (!stop)
			{
				cond += ")";
			}

			return cond;
		}


		/// <summary>
		/// Maps operators to the labels used in the condition text; any operator not listed yields
		/// an empty label.
		/// </summary>
		private string OperatorAsString(ConditionOperator conditionOperator)
		{
			switch (this.ConditionOperator)
			{
				case ConditionOperator.BeginsWith:
					return "BeginsWith";

				case ConditionOperator.Between:
					return "Between";

				case ConditionOperator.Contains:
					return "Contains";

				case ConditionOperator.EndsWith:
					return "EndsWith";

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
					return "Not Between";

				case ConditionOperator.NotContains:
					return "Does Not Contain";

				case ConditionOperator.NotEqual:
					return "<>";

				case ConditionOperator.IsNull:
					return "Is Null";

				case ConditionOperator.NotIsNull:
					return "Is Not Null";

				case ConditionOperator.IsEmpty:
					return "Is Empty";

				case ConditionOperator.NotIsEmpty:
					return "Is Not Empty";

				default:
					return "";
			}
		}
		#endregion

		#region IFilterCondition Members

		/// <summary>
		/// The condition serves as its own filter condition.
		/// </summary>
		TimeLineFilterCondition IFilterCondition.FilterCondition
		{
			get { return this; }
		}

		#endregion

		#region ToString method
		public override string ToString()
		{
			return this.GetInnerProperties();
		}
		#endregion

		/// <summary>
		/// Creates a child condition with no logical operator, adds it, and returns it so the
		/// caller can set its field and values.
		/// </summary>
		new public TimeLineFilterCondition AddCondition()
		{
			TimeLineFilterCondition fc = new TimeLineFilterCondition();
			this.AddCondition(fc);
			return fc;
		}

		public void AddCondition(TimeLineFilterCondition condition)
		{
			this.AddCondition(LogicalOperator.None, condition);
		}

		public void AddCondition(LogicalOperator logicalOperator, TimeLineFilterCondition condition)
		{
			// The logical operator is converted to the data-layer enum before the child is handed
			// to the base.
			base.BaseAddCondition(Data.DataEnumConverter.ConvertToLogicalOperator(logicalOperator), (JanusConditionBase)condition);
		}

		public void RemoveCondition(TimeLineFilterCondition condition)
		{
			this.BaseRemoveCondition(condition);
		}

		public void RemoveConditionAt(int index)
		{
			this.BaseRemoveConditionAt(index);
		}

		public void Clear()
		{
			this.BaseClear();
		}

		public bool IsComposite
		{
			get { return this.BaseIsComposite; }
		}


		/// <summary>
		/// Empty means no field, no first value, no first value field and an operator value of 0.
		/// Such a condition adds no text of its own when it is part of a composite.
		/// </summary>
		internal bool IsEmptyCondition
		{
			get
			{
				if (this.Field != null)
				{
					return false;
				}
				if (this.Value1 != null)
				{
					return false;
				}
				if (this.ValueField1 != null)
				{
					return false;
				}
				if (this.ConditionOperator != 0)
				{
					return false;
				}
				if (this.ConditionOperator == ConditionOperator.Between || this.ConditionOperator == ConditionOperator.NotBetween)
				{
					if (this.Value2 != null)
					{
						return false;
					}
					if (this.ValueField2 != null)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Value1 and Value2 are cast to string here, so they must still hold text when this runs.
		/// They are converted to the field's type unless the field compares as text, and the
		/// conversion then repeats for every child.
		/// </summary>
		internal void ConvertValuesToFieldType()
		{
			if (this.Field != null && this.Field.Type != null && this.Field.CompareTarget != FieldCompareTarget.Text)
			{
				if (this.Value1 != null)
				{
					this.Value1 = PropertyValue.ConvertValue((string)this.Value1, this.Field.Type);
				}
				if (this.Value2 != null)
				{
					this.Value2 = PropertyValue.ConvertValue((string)this.Value2, this.Field.Type);
				}
			}
			if (this.Conditions != null)
			{
				foreach (TimeLineFilterCondition condition in this.Conditions)
				{
					condition.ConvertValuesToFieldType();
				}
			}
		}

		/// <summary>
		/// The parent is the owner of the collection that holds this condition, or null for a root
		/// condition.
		/// </summary>
		internal TimeLineFilterCondition ParentCondition
		{
			get
			{
				if (base.BaseParentCollection != null)
				{
					return ((TimeLineFilterConditionCollection)base.BaseParentCollection).Owner;
				}
				return null;
			}
		}

		internal new IConditionOwner BaseOwner
		{
			get { return base.BaseOwner; }

			set { base.BaseOwner = value; }
		}

		internal static string ErrorMessage = "\u009e\u0329\u3ec9\u57bc\u732d\u070e\uac62\u7ecf\u5ee4\u74ab\u2a60\uaf34\u8213\u3298\u63af\u0a87\ueb18\u1a36\uaf3f\uf228\u4ed1\ucd48\u2d27\u7a90\u8cc3\uf9ad\u75bf\ua004\uafe9\u0cd0\uefef\uf748\u5d77\ubf25\uc1b7\uf346\ub86b\u2301\u62b4\u7b30\uc9c8\u332c\ua8ef\u0c22\uecb1\uba97\u1f3d\uaf6a\ufdd0\u7f19\u3fdb\u273c\ua7ae\u099e\ue98f\u5f74\u4f87\u218b\u2c7e\ue7e8\u6c85\u9e72\u54c2\u4f1a\u24a7\u663c\u333c\u80ca\u91d0\u4842\u3716\u286c\u1100\u6640\uf96c\ud2ed\u3812\u313e\u4eda\u857c\u00ac\u5349\ubc1e\u4ecd\u5471\ued04\u1d15\u3c94\ub336\u5ed9\uc03e\u785d\ubf30\u3218\u577e\uafb8\u6f0d\u0cda\u114b\uaf8a\u986c\u44bf\ub4cf\u5786";
	}
}
