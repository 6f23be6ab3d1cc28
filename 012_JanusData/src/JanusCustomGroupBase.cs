using System;
using System.ComponentModel;
namespace Janus.Data
{
	///<summary>
	///Provides a base class of custom group objects.
	///</summary>
	public class JanusCustomGroupBase : JanusCollectionElement, ICollectionOwner, IJanusCustomGroup
	{
		private CustomGroupType m_CustomGroupType;
		private JanusCustomGroupRowCollectionBase m_GroupRows;
		private JanusFieldBase[] m_CompositeFields;
		private string m_Key;

		///<summary>
		///Initializes a new instance of the JanusCustomGroupBase class.
		///</summary>
		protected JanusCustomGroupBase()
		{
			m_GroupRows = CreateGroupRows();
			m_Key = string.Empty;
			m_CustomGroupType = CustomGroupType.ConditionalGroupRows;
		}

		internal JanusFieldBase[] GetCompositeFields()
		{
			return this.BaseCompositeFields;
		}

		///<summary>
		///Gets or sets fields of this custom group that will be used to group rows in the table. BaseCompositeFields property is used with <see cref="JanusCustomGroupBase.CustomGroupType"/> property.
		///</summary>
		protected JanusFieldBase[] BaseCompositeFields
		{
			get
			{
				return m_CompositeFields;
			}
			set
			{
				if (value != null)
				{
					IJanusTable table = null;
					for (int i = 0; i < value.Length; i++)
					{
						if (value[i] == null)
							throw new ArgumentException(L.G(15));
						IJanusField chk = value[i];
						if (chk.MultipleValues && value.Length > 1)
							throw new ArgumentException(L.G(16));
						if (table == null)
							table = chk.Table;
						else if (table != chk.Table)
							throw new InvalidOperationException(L.G(17));
					}
				}
				m_CompositeFields = value;
			}
		}
		///<summary>
		///Gets or sets key of this custom group.
		///</summary>
		protected string BaseKey
		{
			get
			{
				return m_Key;
			}
			set
			{
				m_Key = value;
			}
		}
		///<summary>
		///Gets or sets how custom group will create its rows.
		///</summary>
		protected CustomGroupType BaseCustomGroupType
		{
			get
			{
				return m_CustomGroupType;
			}
			set
			{
				if (!Enum.IsDefined(typeof(CustomGroupType), value))
					throw new InvalidEnumArgumentException();
				if (m_CustomGroupType != value)
				{
					m_CustomGroupType = value;
				}
			}
		}

		///<summary>
		///Override this method to create a custom group collection.
		///</summary>
		protected virtual JanusCustomGroupRowCollectionBase CreateGroupRows()
		{
			return JanusCustomGroupRowCollectionBase.Create(this);
		}

		///<summary>
		///A collection containing objects inheriting JanusTable.CustomGroupRow class if CreateGroupRows method was overridden.
		///</summary>
		protected JanusCustomGroupRowCollectionBase BaseGroupRows
		{
			get
			{
				return m_GroupRows;
			}
		}

		#region IJanusCustomGroup Members

		IJanusCustomGroupRowCollection IJanusCustomGroup.GroupRows
		{
			get { return BaseGroupRows; }
		}

		CustomGroupType IJanusCustomGroup.CustomGroupType
		{
			get
			{
				return BaseCustomGroupType;
			}
			set
			{
				BaseCustomGroupType = value;
			}
		}

		IJanusField[] IJanusCustomGroup.CompositeFields
		{
			get
			{
				return BaseCompositeFields;
			}
			set
			{
				if (value != null)
				{
					JanusFieldBase[] array = new JanusFieldBase[value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						array[i] = (JanusFieldBase)value[i];
					}
					BaseCompositeFields = array;
				}
				else
				{
					BaseCompositeFields = null;
				}
			}
		}

		string IJanusCustomGroup.Key
		{
			get
			{
				return BaseKey;
			}
			set
			{
				BaseKey = value;
			}
		}

		#endregion

		#region ICollectionOwner Members

		void ICollectionOwner.OnCollectionChanged(object collection, CollectionChangeType change, object item)
		{
		}

		CollectionChangingAction ICollectionOwner.OnCollectionChanging(JanusCollectionBase collection, CollectionChangeType change, object item)
		{
			return CollectionChangingAction.Continue;
		}

		#endregion
	}
}
