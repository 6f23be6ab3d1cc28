using System;
using System.ComponentModel;
using System.Globalization;
using Janus.Data;
namespace Janus.Data
{
	///<summary>
	///Base class of <see cref="JanusCondition">JanusCondition</see>.
	///</summary>
	public class JanusConditionBase : JanusCollectionElement, ICloneable, IJanusCondition, ICollectionOwner, IFilterCondition
	{
		private bool m_Enabled;
		private IConditionOwner m_Owner;
		private object m_Value1;
		private object m_Value2;
		private ConditionOperator m_ConditionOperator;
		private JanusFieldBase m_Field;
		private JanusFieldBase m_ValueField1;
		private JanusFieldBase m_ValueField2;
		private bool m_Negation;
		private LogicalOperator m_LogicalOperator;
		private JanusConditionCollectionBase m_Conditions;
		private bool m_DisableValidation;

		///<summary>
		///Initializes a new instance of the <see cref="JanusConditionBase">JanusConditionBase</see> class.
		///</summary>
		public JanusConditionBase()
			: this((JanusFieldBase)null, ConditionOperator.Equal, null)
		{
		}

		///<summary>
		///Initializes a new instance of the <see cref="JanusConditionBase">JanusConditionBase</see> class.
		///</summary>
		///<param name="field"><see cref="JanusFieldBase">Field</see> used in the condition.</param>
		///<param name="conditionOperator">Condition operator.</param>
		///<param name="value1">First field value. It can be <see cref="JanusFieldBase">JanusFieldBase</see> object.</param>
		public JanusConditionBase(JanusFieldBase field, ConditionOperator conditionOperator, object value1)
			: this(field, conditionOperator, value1, null)
		{
		}

		///<summary>
		///Initializes a new instance of the <see cref="JanusConditionBase">JanusConditionBase</see> class.
		///</summary>
		///<param name="field"><see cref="JanusFieldBase">Field</see> used in the condition.</param>
		///<param name="conditionOperator">Condition operator.</param>
		///<param name="value1">First field value. It can be <see cref="JanusFieldBase">JanusFieldBase</see> object.</param>
		///<param name="value2">Second field value. It can be <see cref="JanusFieldBase">JanusFieldBase</see> object.</param>
		public JanusConditionBase(JanusFieldBase field, ConditionOperator conditionOperator, object value1, object value2)
		{
			Init();
			m_Field = field;
			m_ConditionOperator = conditionOperator;
			JanusFieldBase jField1 = value1 as JanusFieldBase;
			JanusFieldBase jField2 = value2 as JanusFieldBase;
			if (jField1 != null)
				m_ValueField1 = jField1;
			else
				m_Value1 = value1;
			if (jField2 != null)
				m_ValueField2 = jField2;
			else
				m_Value2 = value2;
		}

		private IJanusField ConditionField
		{
			get
			{
				IJanusField jField = m_Field;
				return jField;
			}
		}

		private void Init()
		{
			m_Enabled = true;
			m_Conditions = CreateConditions();
			m_LogicalOperator = LogicalOperator.None;
			m_Negation = false;
		}

		///<summary>
		///Override this method to create <see cref="JanusConditionCollectionBase">JanusConditionCollectionBase</see> object for <see cref="JanusConditionBase.BaseConditions">BaseConditions</see> property.
		///</summary>
		protected virtual JanusConditionCollectionBase CreateConditions()
		{
			return JanusConditionCollectionBase.Create(this);
		}

		///<summary>
		///Override this method to create new <see cref="JanusConditionBase">JanusConditionBase</see> instance for <see cref="JanusConditionBase.BaseClone">BaseClone</see> method.
		///</summary>
		protected virtual JanusConditionBase CreateCondition()
		{
			return new JanusConditionBase();
		}

		///<summary>
		///Gets  sub <see cref="JanusConditionBase">JanusConditions</see> of this condition.
		///</summary>
		protected JanusConditionCollectionBase BaseConditions
		{
			get
			{
				return m_Conditions;
			}
		}

		///<summary>
		///Gets a reference to the <see cref="JanusTableBase">JanusTable</see> object which the underlying field belongs to.
		///</summary>
		protected JanusTableBase BaseTable
		{
			get
			{
				if (m_Owner != null)
				{
					return (JanusTableBase)m_Owner.Table;
				}
				else if (base.GetParentCollection() != null)
				{
					JanusConditionBase parent = (JanusConditionBase)base.GetParentCollection().GetOwner();
					return parent.BaseTable;
				}
				return null;
			}
		}

		internal IConditionOwner Owner
		{
			get
			{
				return m_Owner;
			}
			set
			{
				m_Owner = value;
			}
		}
		///<summary>
		///Gets or sets the owner object of this object.
		///</summary>
		protected IConditionOwner BaseOwner
		{
			get
			{
				return m_Owner;
			}
			set
			{
				m_Owner = value;
			}
		}

		internal void Validate(IJanusTable table)
		{
			IJanusField fld = ConditionField;
			IJanusTable fieldsTable = null;
			if (fld != null)
				fieldsTable = fld.Table;
			if (fld != null && fieldsTable != table && !((JanusTableBase)table).IsParentTableOf((JanusTableBase)fieldsTable))
				throw new InvalidOperationException(L.G(10));
			if (m_ValueField1 != null)
			{
				if (((IJanusField)m_ValueField1).Table != fieldsTable)
					throw new InvalidOperationException(L.G(11));
			}
			if (m_ValueField2 != null)
			{
				if (((IJanusField)m_ValueField2).Table != fieldsTable)
					throw new InvalidOperationException(L.G(12));
			}
			foreach (JanusConditionBase condition in m_Conditions)
			{
				condition.Validate(table);
			}
		}

		///<summary>
		///Checks the validity of this condition. This method will be called from the extend classes of this class in order to validate different values. 
		///</summary>
		///<param name="table"><see cref="JanusTableBase">JanusTableBase</see> object which will be validated.</param>
		protected void BaseValidate(JanusTableBase table)
		{
			Validate((IJanusTable)table);
		}

		///<summary>
		///Disables validation support of the condition. If you need to disable checking values of the condition, set this property to true.
		///</summary>
		protected bool DisableValidation
		{
			get
			{
				return m_DisableValidation;
			}
			set
			{
				m_DisableValidation = value;
			}
		}

		private bool CanChange()
		{
			if (m_DisableValidation)
				return true;
			if (Owner != null)
				return false;
			return true;
		}
		private void Validate()
		{
			if (!CanChange())
				throw new InvalidOperationException(L.G(13));
		}

		///<summary>
		///Gets or sets the field of this condition.
		///</summary>
		protected JanusFieldBase BaseField
		{
			get
			{
				return m_Field;
			}
			set
			{
				Validate();
				m_Field = value;
			}
		}

		///<summary>
		///Gets or sets whether this condition is enabled or not.
		///</summary>
		protected bool BaseEnabled
		{
			get
			{
				return m_Enabled;
			}
			set
			{
				Validate();
				m_Enabled = value;
			}
		}

		///<summary>
		///Gets or sets first fields value of this condition.
		///</summary>
		protected object BaseValue1
		{
			get
			{
				return m_Value1;
			}
			set
			{
				Validate();
				m_Value1 = value;
			}
		}

		///<summary>
		///Gets or sets second fields value of this condition.
		///</summary>
		protected object BaseValue2
		{
			get
			{
				return m_Value2;
			}
			set
			{
				Validate();
				m_Value2 = value;
			}
		}

		///<summary>
		///Gets or sets condition operator of this condition.
		///</summary>
		protected ConditionOperator BaseConditionOperator
		{
			get
			{
				return m_ConditionOperator;
			}
			set
			{
				Validate();
				if (!Enum.IsDefined(typeof(ConditionOperator), value))
					throw new InvalidEnumArgumentException();
				m_ConditionOperator = value;
			}
		}

		///<summary>
		///If negation is true, condition will be evaluated as reverse.
		///</summary>
		protected bool BaseNegation
		{
			get
			{
				return m_Negation;
			}
			set
			{
				Validate();
				m_Negation = value;
			}
		}

		///<summary>
		///Gets or sets logical operator of this condition.
		///</summary>
		protected LogicalOperator BaseLogicalOperator
		{
			get
			{
				return m_LogicalOperator;
			}
			set
			{
				Validate();
				if (!Enum.IsDefined(typeof(LogicalOperator), value))
					throw new InvalidEnumArgumentException();
				m_LogicalOperator = value;
			}
		}

		///<summary>
		///Gets or sets the right-hand field of this condition.
		///</summary>
		protected JanusFieldBase BaseValueField1
		{
			get
			{
				return m_ValueField1;
			}
			set
			{
				Validate();
				m_ValueField1 = value;
			}
		}

		///<summary>
		///Gets or sets the right-hand field of this condition.
		///</summary>
		protected JanusFieldBase BaseValueField2
		{
			get
			{
				return m_ValueField2;
			}
			set
			{
				Validate();
				m_ValueField2 = value;
			}
		}

		internal bool _Evaluate(JanusRow row)
		{
			bool result;
			if (!BaseIsComposite)
				result = evaluateField(GetCulture(), row);
			else
				result = evaluateComposite(GetCulture(), row);
			if (m_Negation)
				return !result;
			return result;
		}

		private bool IsRoot()
		{
			return m_Field == null;
		}

		private bool evaluateComposite(CultureInfo culture, JanusRow row)
		{
			bool result = evaluateField(culture, row);
			bool isRoot = IsRoot();
			foreach (JanusConditionBase subCondition in m_Conditions)
			{
				if (isRoot)
				{
					result = subCondition._Evaluate(row);
				}
				else
				{
					switch (subCondition.m_LogicalOperator)
					{
						case LogicalOperator.Or:
							result = result || subCondition._Evaluate(row);
							break;
						case LogicalOperator.Xor:
							result = result ^ subCondition._Evaluate(row);
							break;
						default:
							result = result && subCondition._Evaluate(row);
							break;
					}
				}
				isRoot = false;
			}
			return result;
		}

		/// <summary>
		/// Evaluates a condition with specified row. Extend classes can override this method to create custom conditions.
		/// </summary>
		/// <param name="row">A <see cref="JanusRow">JanusRow</see> that should be evaluated.</param>
		protected bool BaseEvaluateRow(JanusRow row)
		{
			return this._Evaluate(row);
		}

		private bool checkBetween(CultureInfo culture, object v, object v1, object v2, bool ignoreCase, System.Collections.IComparer comparer)
		{
			if (compare(culture, v1, v2, comparer, ignoreCase) <= 0)
				return compare(culture, v, v1, comparer, ignoreCase) >= 0 && compare(culture, v, v2, comparer, ignoreCase) <= 0;
			else
				return compare(culture, v, v2, comparer, ignoreCase) >= 0 && compare(culture, v, v1, comparer, ignoreCase) <= 0;
		}
		private bool evaluateField(CultureInfo culture, JanusRow row)
		{
			if (m_Field == null || m_Enabled == false || ((IJanusField)m_Field).Table == null)
				return true;
			JanusTableBase table = (JanusTableBase)this.ConditionField.Table;
			if ((object)table != (object)row.Table)
			{
				DataHolderRow holder = row as DataHolderRow;
				if (holder == null)
				{
					JanusDataRow janusRow = row as JanusDataRow;
					if (janusRow != null)
						holder = janusRow.DataHolder;
				}
				if (holder != null)
				{
					System.Collections.IList rows = holder.GetRelatedRows(table);
					foreach (JanusRow holderRow in rows)
					{
						if (evaluateField(culture, holderRow))
							return true;
					}
					return false;
				}
			}
			object value = ((JanusFieldBase)this.ConditionField)._getValue(row);
			object v1 = m_Value1;
			object v2 = m_Value2;
			if (m_ValueField1 != null)
				v1 = m_ValueField1._getValue(row);
			if (m_ValueField2 != null)
				v2 = m_ValueField2._getValue(row);
			if (v1 == null)
				v1 = DBNull.Value;
			if (v2 == null)
				v2 = DBNull.Value;
			bool ignoreCase = ((IJanusField)m_Field).CompareIgnoreCase;
			System.Collections.IComparer cmpr = ((IJanusField)m_Field).SortComparer;
			if (((IJanusField)m_Field).MultipleValues)
			{
				System.Collections.IList vc = value as System.Collections.IList;
				if (vc != null)
				{
					switch (m_ConditionOperator)
					{
						case ConditionOperator.BeginsWith:
							foreach (object v in vc)
							{
								if (beginsWith(v, v1, ignoreCase))
									return true;
							}
							return false;
						case ConditionOperator.Between:
							foreach (object v in vc)
							{
								if (checkBetween(culture, v, v1, v2, ignoreCase, cmpr))
									return true;
							}
							return false;
						case ConditionOperator.Contains:
							foreach (object v in vc)
							{
								if (contains(v, v1, ignoreCase))
									return true;
							}
							return false;
						case ConditionOperator.EndsWith:
							foreach (object v in vc)
							{
								if (endsWith(v, v1, ignoreCase))
									return true;
							}
							return false;
						case ConditionOperator.Equal:
							foreach (object v in vc)
							{
								if (compare(culture, v, v1, cmpr, ignoreCase) == 0)
									return true;
							}
							return false;
						case ConditionOperator.GreaterThan:
							foreach (object v in vc)
							{
								if (compare(culture, v, v1, cmpr, ignoreCase) > 0)
									return true;
							}
							return false;
						case ConditionOperator.GreaterThanOrEqualTo:
							foreach (object v in vc)
							{
								if (compare(culture, v, v1, cmpr, ignoreCase) >= 0)
									return true;
							}
							return false;
						case ConditionOperator.IsEmpty:
							foreach (object v in vc)
							{
								if (!isEmpty(v))
									return false;
							}
							return true;
						case ConditionOperator.IsNull:
							return false;
						case ConditionOperator.LessThan:
							foreach (object v in vc)
							{
								if (compare(culture, v, v1, cmpr, ignoreCase) < 0)
									return true;
							}
							return false;
						case ConditionOperator.LessThanOrEqualTo:
							foreach (object v in vc)
							{
								if (compare(culture, v, v1, cmpr, ignoreCase) <= 0)
									return true;
							}
							return false;
						case ConditionOperator.NotBetween:
							foreach (object v in vc)
							{
								if (checkBetween(culture, v, v1, v2, ignoreCase, cmpr))
									return false;
							}
							return true;
						case ConditionOperator.NotContains:
							foreach (object v in vc)
							{
								if (contains(v, v1, ignoreCase))
									return false;
							}
							return true;
						case ConditionOperator.NotEqual:
							foreach (object v in vc)
							{
								if (compare(culture, v, v1, cmpr, ignoreCase) == 0)
									return false;
							}
							return true;
						case ConditionOperator.NotIsEmpty:
							foreach (object v in vc)
							{
								if (!isEmpty(v))
									return true;
							}
							return false;
						case ConditionOperator.NotIsNull:
							return true;
						case ConditionOperator.In:
							foreach (object v in vc)
							{
								if (checkInClause(culture, v, v1, cmpr, ignoreCase))
									return true;
							}
							return false;
						case ConditionOperator.NotIn:
							foreach (object v in vc)
							{
								if (checkInClause(culture, v, v1, cmpr, ignoreCase))
									return false;
							}
							return true;
						default:
							return true;
					}
				}
				switch (m_ConditionOperator)
				{
					case ConditionOperator.IsNull:
					case ConditionOperator.IsEmpty:
						return true;
					default:
						return false;
				}
			}
			switch (m_ConditionOperator)
			{
				case ConditionOperator.BeginsWith:
					return beginsWith(value, v1, ignoreCase);
				case ConditionOperator.Between:
					return checkBetween(culture, value, v1, v2, ignoreCase, cmpr);
				case ConditionOperator.Contains:
					return contains(value, v1, ignoreCase);
				case ConditionOperator.EndsWith:
					return endsWith(value, v1, ignoreCase);
				case ConditionOperator.Equal:
					return compare(culture, value, v1, cmpr, ignoreCase) == 0;
				case ConditionOperator.GreaterThan:
					return compare(culture, value, v1, cmpr, ignoreCase) > 0;
				case ConditionOperator.GreaterThanOrEqualTo:
					return compare(culture, value, v1, cmpr, ignoreCase) >= 0;
				case ConditionOperator.IsEmpty:
					return isEmpty(value);
				case ConditionOperator.IsNull:
					return value == DBNull.Value;
				case ConditionOperator.LessThan:
					return compare(culture, value, v1, cmpr, ignoreCase) < 0;
				case ConditionOperator.LessThanOrEqualTo:
					return compare(culture, value, v1, cmpr, ignoreCase) <= 0;
				case ConditionOperator.NotBetween:
					return !checkBetween(culture, value, v1, v2, ignoreCase, cmpr);
				case ConditionOperator.NotContains:
					return !contains(value, v1, ignoreCase);
				case ConditionOperator.NotEqual:
					return !(compare(culture, value, v1, cmpr, ignoreCase) == 0);
				case ConditionOperator.NotIsEmpty:
					return !isEmpty(value);
				case ConditionOperator.NotIsNull:
					return !(value == DBNull.Value);
				case ConditionOperator.In:
					return checkInClause(culture, value, v1, cmpr, ignoreCase);
				case ConditionOperator.NotIn:
					return !checkInClause(culture, value, v1, cmpr, ignoreCase);
			}
			return true;
		}
		private static bool checkInClause(CultureInfo culture, object value, object conditionValue, System.Collections.IComparer comparer, bool ignoreCase)
		{
			System.Collections.IEnumerable values = conditionValue as System.Collections.IEnumerable;
			if (values != null && !(conditionValue is string))
			{
				foreach (object v in values)
				{
					if (compare(culture, value, v, comparer, ignoreCase) == 0)
						return true;
				}
				return false;
			}
			else
			{
				return compare(culture, value, conditionValue, comparer, ignoreCase) == 0;
			}
		}
		private static bool isEmpty(object value)
		{
			if (value == DBNull.Value || value == null)
				return true;
			string str = value as string;
			if (str != null && str.Length == 0)
				return true;
			return false;
		}

		private CultureInfo GetCulture()
		{
			DataSourceManager DsManager = null;
			if (m_Owner != null)
			{
				IJanusTable table = m_Owner.Table;
				if (table != null)
					DsManager = table.DataSourceManager;
			}
			return DataUtility.GetCulture(DsManager);
		}

		private static int compare(CultureInfo culture, object a, object b, System.Collections.IComparer comparer, bool ignoreCase)
		{
			return DataUtility.Compare(culture, a, b, comparer, ignoreCase, true);
		}
		private static bool beginsWith(object value, object text, bool ignoreCase)
		{
			string str1 = string.Concat(value);
			string str2 = string.Concat(text);
			if (ignoreCase)
			{
				str1 = str1.ToUpper();
				str2 = str2.ToUpper();
			}
			return str1.StartsWith(str2);
		}

		private static bool contains(object value, object text, bool ignoreCase)
		{
			string str1 = string.Concat(value);
			string str2 = string.Concat(text);
			if (ignoreCase)
			{
				str1 = str1.ToUpper();
				str2 = str2.ToUpper();
			}
			int i = str1.IndexOf(str2);
			if (i > -1)
				return true;
			else
				return false;
		}

		private static bool endsWith(object value, object text, bool ignoreCase)
		{
			string str1 = string.Concat(value);
			string str2 = string.Concat(text);
			if (ignoreCase)
			{
				str1 = str1.ToUpper();
				str2 = str2.ToUpper();
			}
			return str1.EndsWith(str2);
		}

		///<summary>
		///Adds a new condition to this condition.
		///</summary>
		protected JanusConditionBase BaseAddCondition()
		{
			JanusConditionBase condition = CreateCondition();
			BaseAddCondition(condition);
			return condition;
		}

		///<summary>
		///Adds a new condition to this condition. Extend classes should use this method in order to create new condition and add it to this condition.
		///</summary>
		///<param name="condition"><see cref="JanusConditionBase">JanusConditionBase</see> condition to be added.</param>
		protected void BaseAddCondition(JanusConditionBase condition)
		{
			m_Conditions._Add(condition);
		}

		///<summary>
		///Adds a new condition to this condition.
		///</summary>
		///<param name="logicalOperator"><see cref="LogicalOperator">LogicalOperator</see> that should be used when adding a condition.</param>
		///<param name="condition"><see cref="JanusConditionBase">JanusConditionBase</see> condition to be added.</param>
		protected void BaseAddCondition(LogicalOperator logicalOperator, JanusConditionBase condition)
		{
			m_Conditions._Add(logicalOperator, condition);
		}

		///<summary>
		///Removes a condition from this conditions sub conditions.
		///</summary>
		///<param name="condition"><see cref="JanusConditionBase">JanusConditionBase</see> condition to be removed.</param>
		protected void BaseRemoveCondition(JanusConditionBase condition)
		{
			m_Conditions._Remove(condition);
		}

		///<summary>
		///Removes a condition from this conditions sub conditions at the specified index.
		///</summary>
		///<param name="index">Index of the condition to be removed.</param>
		protected void BaseRemoveConditionAt(int index)
		{
			((System.Collections.IList)m_Conditions).RemoveAt(index);
		}

		///<summary>
		///Clears sub conditions of this condition.
		///</summary>
		protected void BaseClear()
		{
			Validate();
			m_Field = null;
			m_Value1 = null;
			m_Value2 = null;
			m_ValueField1 = null;
			m_ValueField2 = null;
			m_ConditionOperator = ConditionOperator.Equal;
			m_Negation = false;
			m_LogicalOperator = LogicalOperator.None;
			m_Conditions.Clear();
		}

		///<summary>
		///Returns true if this condition is composite.
		///</summary>
		protected bool BaseIsComposite
		{
			get
			{
				return m_Conditions.Count > 0;
			}
		}

		///<summary>
		///Clones this condition object.
		///</summary>
		protected JanusConditionBase BaseClone()
		{
			JanusConditionBase condition = CreateCondition();
			condition.m_Field = m_Field;
			condition.m_ConditionOperator = m_ConditionOperator;
			condition.m_LogicalOperator = m_LogicalOperator;
			condition.m_Negation = m_Negation;
			condition.m_Value1 = m_Value1;
			condition.m_Value2 = m_Value2;
			condition.m_ValueField1 = m_ValueField1;
			condition.m_ValueField2 = m_ValueField2;
			condition.m_Enabled = m_Enabled;
			condition.BaseConditions._Add(m_Conditions);
			return condition;
		}

		object ICloneable.Clone()
		{
			return BaseClone();
		}

		internal JanusTableBase _GetTable()
		{
			if (m_Field != null)
				return (JanusTableBase)((IJanusField)m_Field).Table;
			foreach (JanusConditionBase c in m_Conditions)
			{
				IJanusTable table = c._GetTable();
				if (table != null)
					return (JanusTableBase)table;
			}
			return null;
		}
		#region IJanusCondition Members

		IJanusCondition IFilterCondition.FilterCondition
		{
			get { return this; }
		}

		bool IJanusCondition.Enabled
		{
			get
			{
				return BaseEnabled;
			}
			set
			{
				BaseEnabled = value;
			}
		}

		IJanusCondition IJanusCondition.AddCondition()
		{
			return BaseAddCondition();
		}

		void IJanusCondition.AddCondition(IJanusCondition condition)
		{
			BaseAddCondition((JanusConditionBase)condition);
		}

		void IJanusCondition.AddCondition(LogicalOperator logicalOperator, IJanusCondition condition)
		{
			BaseAddCondition(logicalOperator, (JanusConditionBase)condition);
		}

		void IJanusCondition.Clear()
		{
			BaseClear();
		}

		ConditionOperator IJanusCondition.ConditionOperator
		{
			get
			{
				return BaseConditionOperator;
			}
			set
			{
				BaseConditionOperator = value;
			}
		}

		IJanusField IJanusCondition.Field
		{
			get
			{
				return BaseField;
			}
			set
			{
				BaseField = (JanusFieldBase)value;
			}
		}

		bool IJanusCondition.IsComposite
		{
			get
			{
				return BaseIsComposite;
			}
		}

		LogicalOperator IJanusCondition.LogicalOperator
		{
			get
			{
				return BaseLogicalOperator;
			}
			set
			{
				BaseLogicalOperator = value;
			}
		}

		bool IJanusCondition.Negation
		{
			get
			{
				return BaseNegation;
			}
			set
			{
				BaseNegation = value;
			}
		}

		IJanusConditionCollection IJanusCondition.Conditions
		{
			get { return BaseConditions; }
		}

		void IJanusCondition.RemoveCondition(IJanusCondition condition)
		{
			BaseRemoveCondition((JanusConditionBase)condition);
		}

		void IJanusCondition.RemoveConditionAt(int index)
		{
			BaseRemoveConditionAt(index);
		}

		object IJanusCondition.Value1
		{
			get
			{
				return BaseValue1;
			}
			set
			{
				BaseValue1 = value;
			}
		}

		object IJanusCondition.Value2
		{
			get
			{
				return BaseValue2;
			}
			set
			{
				BaseValue2 = value;
			}
		}

		IJanusField IJanusCondition.ValueField1
		{
			get
			{
				return BaseValueField1;
			}
			set
			{
				BaseValueField1 = (JanusFieldBase)value;
			}
		}

		IJanusField IJanusCondition.ValueField2
		{
			get
			{
				return BaseValueField2;
			}
			set
			{
				BaseValueField2 = (JanusFieldBase)value;
			}
		}

		#endregion

		#region ICollectionOwner Members

		CollectionChangingAction ICollectionOwner.OnCollectionChanging(JanusCollectionBase collection, CollectionChangeType change, object item)
		{
			if (!CanChange())
				return CollectionChangingAction.Cancel;
			return CollectionChangingAction.Continue;
		}

		void ICollectionOwner.OnCollectionChanged(object collection, CollectionChangeType change, object item)
		{
		}

		#endregion
	}
}
