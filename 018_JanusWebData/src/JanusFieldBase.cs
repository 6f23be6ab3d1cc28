/*
 * Holds the settings of one data column, bound or unbound, and turns row data into values, display
 * text, comparison keys and filter lists. Reads go through BaseGetValue, which picks a path by the
 * effective bound mode: the row's stored value, an unbound hook, or a sorted id array built
 * through a nested multiple-values table. Text goes through FormatValue, which tries the value
 * list first, then the null text, then the mask, string-format or IFormattable path. The JNSO
 * factory, the property descriptor and the multiple-values table are created lazily and cached;
 * the factory and the table are dropped when the mask, the multiple-values flag or its data member
 * changes, so the next read rebuilds them. The explicit IJanusField members only forward to the
 * protected Base members.
 */
namespace Janus.Web.Data
{
	using System;
	using System.Data;
    using System.Drawing;
	using System.Globalization;
	using System.Runtime.Serialization;
	using System.Security.Permissions;
	using System.IO;
	using System.ComponentModel;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using System.Collections;
	using Janus.Web.Data.Internal;

	/// <summary>
	/// Derived fields customise behaviour through the virtual hooks (CreateValueList,
	/// GetUnboundValue, CreateMultipleValueItem, FormatValue, ParseText,
	/// InitializeDataColumnProperties), while the Base accessors hold the shared storage and
	/// validation.
	/// </summary>
	public class JanusFieldBase : JanusCollectionElement, IJanusField, IValueConverter
	{
		/// <summary>
		/// When set, BaseGetValue returns the row's DataRow itself and GetValue(object) returns its
		/// argument unchanged, bypassing bound mode and data member.
		/// </summary>
		internal bool b_temporary;

		private FilterEditType f_FilterEditType;

		private FormatMode f_GroupFormatMode;
		private string     f_GroupFormatString;
		/// <summary>
		/// Created on the first Factory read with the mask current at that moment, and cleared
		/// whenever BaseMask changes, so it never keeps an old mask.
		/// </summary>
		private JNSO       m_oFactory;

		private FormatMode f_FormatMode;
		private string     f_FormatString;
		private string     f_NullText;
		private string     f_Mask;

		private IComparer f_GroupComparer;

		private ColumnBoundMode f_BoundMode;
		private GroupInterval   f_GroupInterval;
		private string          f_GroupEmptyString;
		private string          f_DataMember;
		private string          f_UnboundName;

		private CompareTarget f_CompareTarget;
		private bool f_CompareIgnoreCase;
		private bool f_MultipleValues;

		/// <summary>
		/// Fetched from the table by BasePropertyDescriptor only while the field is bound;
		/// SetPropertyDescriptorValue can also set it directly.
		/// </summary>
		private PropertyDescriptor m_oPropertyDescriptor;
		/// <summary>
		/// Built on demand by CreateMultipleValuesTable and reset to null when MultipleValues or
		/// MultipleValuesDataMember change.
		/// </summary>
		private IJanusTable m_oMultipleValuesTable;

        private string     f_MultipleValuesDataMember;
		private string     f_DisplayName;
		private bool       f_HasValueList;
		private JanusValueItemCollectionBase m_oValueList;
		private IComparer  f_SortComparer;
		private JanusCustomGroupBase m_oCustomGroup;
		private TypeCode   f_DataTypeCode;
		/// <summary>
		/// True only inside SetMultipleValuesListProcessing; it makes SetMultipleValuesList edit
		/// the bound list directly even when the row is a JanusNewDataRow.
		/// </summary>
		private bool       m_bSetPropertyDescriptorValue;

		public JanusFieldBase()
		{
			// Defaults are applied first so that Initialize only needs to override the
			// member-specific settings.
			SetDefaultFieldValues();
		}

		public JanusFieldBase(string dataMember)
		{
			SetDefaultFieldValues();
			Initialize(dataMember);
		}

		/// <summary>
		/// The group empty string comes from localized resources, and the group format mode and
		/// string start as UseDefault and null so their getters fall back to the main format
		/// settings.
		/// </summary>
		protected virtual void SetDefaultFieldValues()
		{
			b_temporary = false;
			f_UnboundName = string.Empty;
			f_DataMember = string.Empty;
			f_DisplayName = string.Empty;
			f_MultipleValuesDataMember = string.Empty;
			f_CompareTarget = CompareTarget.Value;
			f_CompareIgnoreCase = true;
			f_MultipleValues = false;
			f_GroupInterval = GroupInterval.Value;
			f_FormatMode = FormatMode.UseIFormattable;
			f_FormatString = "";
			f_NullText = "";
			f_Mask = "";
			f_GroupEmptyString = JanusGridLocalizedResources.GetResource("GROUP_EMPTY_STRING");
			f_GroupFormatMode = FormatMode.UseDefault;
			f_GroupFormatString = null;
			f_DataTypeCode = TypeCode.Object;
			f_FilterEditType = FilterEditType.Default;
			f_BoundMode = ColumnBoundMode.Bound;
		}

		protected virtual JanusValueItemCollectionBase CreateValueList()
		{
			return JanusValueItemCollectionBase.CreateInstance(this);
		}

		protected virtual void Initialize(string dataMember)
		{
			f_UnboundName = dataMember;
			f_DataMember = dataMember;
			// Inserts a space at each lower-to-upper and letter-to-digit boundary, e.g.
			// "unitPrice2" becomes "unit Price 2".
			f_DisplayName = Regex.Replace(dataMember, "((?<lower>[a-z])(?<upper>[A-Z]))|((?<alpha>[a-zA-Z])(?<digit>[0-9]))", @"${lower}${alpha} ${upper}${digit}");
		}

		/// <summary>
		/// Takes the key, type-driven format defaults, type code and display name from a
		/// descriptor; a null descriptor leaves the key empty. Either way the data member ends
		/// equal to the key.
		/// </summary>
		protected virtual void Initialize(PropertyDescriptor propertyDescriptor)
		{
			if (propertyDescriptor != null)
			{
				f_UnboundName = propertyDescriptor.Name;
				TypeCode typeCode = GetDataTypeCode(propertyDescriptor.PropertyType);

				// DateTime columns group by date and use the short date pattern "d"; decimals use
				// the number pattern "n"; other types keep the format defaults already set.
				if (typeCode == TypeCode.DateTime)
				{
					f_GroupInterval = GroupInterval.Date;
					f_FormatString = "d";
				}
				else if (typeCode == TypeCode.Decimal)
				{
					f_FormatString = "n";
				}

				f_DataTypeCode = typeCode;
				f_DisplayName = Regex.Replace(propertyDescriptor.DisplayName, "((?<lower>[a-z])(?<upper>[A-Z]))|((?<alpha>[a-zA-Z])(?<digit>[0-9]))", @"${alpha} ${lower}");
			}
			else
			{
				f_UnboundName = "";
			}

			f_DataMember = f_UnboundName;
		}

		/// <summary>
		/// Unwraps Nullable&lt;T&gt; to T so nullable columns report their underlying code, e.g.
		/// typeof(int?) yields TypeCode.Int32; a null type reports Object.
		/// </summary>
		protected TypeCode GetDataTypeCode(Type type)
		{
			if (type == null)
			{
				return TypeCode.Object;
			}
			
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				Type[] genericArguments = type.GetGenericArguments();

				if (genericArguments.Length == 1)
				{
					Type value = genericArguments[0];
				
					if (value == null)
					{
						return TypeCode.Object;
					}

					return Type.GetTypeCode(value);
				}
				else
				{
					return TypeCode.Object;
				}
			}
			else
			{
				return Type.GetTypeCode(type);
			}
		}
    
		/// <summary>
		/// Null when the field has no owning table or the table has no manager.
		/// </summary>
		DataSourceManager DataSourceManager
		{
			get
			{
				IJanusTable table = BaseTable;
				
                if (table != null)
                {
                    return table.DataSourceManager;
                }
                else
                {
                    return null;
                }
			}
		}
    
		/// <summary>
		/// The mask is copied into the factory only at creation, which is why a mask change must
		/// clear the cached instance.
		/// </summary>
		JNSO Factory
		{
			get
			{
				if (m_oFactory == null)
				{
					m_oFactory = new JNSO(DataSourceManager);
					m_oFactory.BaseMask = f_Mask;
				}
				
				return m_oFactory;
			}
		}

		void ClearFactory()
		{
			m_oFactory = null;
		}

		/// <summary>
		/// Resolution order: the first field of the multiple-values table when MultipleValues is on
		/// and that table has fields, then the bound descriptor's property type, and only then the
		/// stored code. The setter writes only the stored code, which is reported only when neither
		/// earlier source applies, but which BaseSetValue still uses for conversion.
		/// </summary>
		protected TypeCode BaseDataTypeCode
		{
			get
			{
				if (f_MultipleValues)
				{
					IJanusTable multipleValuesTable = BaseMultipleValuesTable;
					if (multipleValuesTable != null && multipleValuesTable.Fields.Count > 0)
					{
						return multipleValuesTable.Fields[0].DataTypeCode;
					}
				}
            
				PropertyDescriptor propertyDescriptor = BasePropertyDescriptor;
			
				if (propertyDescriptor != null)
				{
					return GetDataTypeCode(m_oPropertyDescriptor.PropertyType);
				}
				else
				{
                    return f_DataTypeCode;
				}
			}
			set
			{
				f_DataTypeCode = value;
			}
		}
        
		/// <summary>
		/// Checked in order: DateTime compared by value gets a calendar combo; strings or text
		/// comparison get a combo box; a value list also gets a combo box; anything else gets an
		/// edit box. E.g. an Int32 field compared by value with no value list yields EditBox.
		/// </summary>
		protected virtual FilterEditType BaseDefaultFilterEditType
		{
			get
			{
                if (BaseDataTypeCode == TypeCode.DateTime && f_CompareTarget == CompareTarget.Value)
                {
                    return FilterEditType.CalendarCombo;
                }
                else if (BaseDataTypeCode == TypeCode.String || f_CompareTarget == CompareTarget.Text)
                {
                    return FilterEditType.ComboBox;
                }
                else if (BaseHasValueList)
                {
                    return FilterEditType.ComboBox;
                }
                else
                {
                    return FilterEditType.EditBox;
                }
			}
		}

		protected virtual FilterEditType BaseFilterEditType
		{
			get
			{
				return f_FilterEditType;
			}
			set
			{
				f_FilterEditType = value;
			}
		}
        
		protected IComparer BaseGroupComparer
		{
			get
			{
				return f_GroupComparer;
			}
			set
			{
				f_GroupComparer = value;
			}
		}

		/// <summary>
		/// An Unbound data source manager forces UnboundKeepValues on every field not set to
		/// UnboundFetch, whatever mode was stored.
		/// </summary>
		protected ColumnBoundMode BaseBoundMode
		{
			get
			{
				IJanusTable table = BaseTable;
				if (table != null && table.DataSourceManager != null && 
					table.DataSourceManager.BoundMode == BoundMode.Unbound && f_BoundMode != ColumnBoundMode.UnboundFetch)
				{
					return ColumnBoundMode.UnboundKeepValues;
				}
				else
				{
					return f_BoundMode;
				}
			}
			set
			{
				if (!Enum.IsDefined(typeof(ColumnBoundMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				else
				{
					f_BoundMode = value;
				}
			}
		}

		/// <summary>
		/// UseDefault in the group mode means follow the main FormatMode, which the main setter
		/// stores as a concrete mode.
		/// </summary>
		protected FormatMode BaseGroupFormatMode
		{
			get
			{
				if (f_GroupFormatMode == FormatMode.UseDefault)
				{
					return f_FormatMode;
				}
				else
				{
					return f_GroupFormatMode;
				}
			}
			set
			{
				f_GroupFormatMode = value;
			}
		}

		/// <summary>
		/// ShouldSerialize and Reset pairs follow the designer convention: a group mode or string
		/// still at its inherit marker is not persisted.
		/// </summary>
		protected bool BaseShouldSerializeGroupFormatMode()
		{
			return f_GroupFormatMode != FormatMode.UseDefault;
		}

		protected void BaseResetGroupFormatMode()
		{
			f_GroupFormatMode = FormatMode.UseDefault;
		}

		protected bool BaseShouldSerializeGroupFormatString()
		{
			return f_GroupFormatString != null;
		}

		protected void BaseResetGroupFormatString()
		{
			f_GroupFormatString = null;
		}

		/// <summary>
		/// Null means inherit FormatString; an empty string is kept as is and, unlike null, does
		/// not fall back.
		/// </summary>
		protected string BaseGroupFormatString
		{
			get
			{
				if (f_GroupFormatString == null)
				{
					return f_FormatString;
				}
				else
				{
					return f_GroupFormatString;
				}
			}
			set
			{
				f_GroupFormatString = value;
			}
		}

		protected FormatMode BaseFormatMode
		{
			get
			{
				return f_FormatMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(FormatMode), value))
				{
					throw new InvalidEnumArgumentException();
				}

				// UseDefault is stored as UseIFormattable so the main mode has a concrete value
				// for the group mode to inherit.
				if (value == FormatMode.UseDefault)
				{
					value = FormatMode.UseIFormattable;
				}
				
				f_FormatMode = value;
			}
		}
    
		protected string BaseGroupEmptyString
		{
			get
			{
				return f_GroupEmptyString;
			}
			set
			{
				f_GroupEmptyString = value;
			}
		}
    
		protected string BaseMask
		{
			get
			{
				return f_Mask;
			}
			set
			{
				// Null becomes empty; only a real change drops the factory, which is rebuilt with
				// the new mask on the next Factory read.
				if (value == null)
				{
					value = "";
				}
				
				if (f_Mask != value)
				{
					f_Mask = value;
					ClearFactory();
				}
			}
		}
    
		protected string BaseFormatString
		{
			get
			{
				return f_FormatString;
			}
			set
			{
				if (value == null)
				{
					value = "";
				}
				
				f_FormatString = value;
			}
		}
    
		protected string BaseNullText
		{
			get
			{
				return f_NullText;
			}
			set
			{
				if (value == null)
				{
					value = "";
				}
				
				f_NullText = value;
			}
		}
    
		protected System.Collections.IComparer BaseSortComparer
		{
			get
			{
				return f_SortComparer;
			}
			set
			{
				f_SortComparer = value;
			}
		}
    
		/// <summary>
		/// Turning the flag off discards the list; turning it on creates a new one through
		/// CreateValueList, replacing any earlier list. Setting the same value again does nothing.
		/// </summary>
		protected bool BaseHasValueList
		{
			get
			{
				return f_HasValueList;
			}
			set
			{
				if (f_HasValueList != value)
				{
					if (f_HasValueList)
					{
						m_oValueList = null;
					}
					
					f_HasValueList = value;
					
					if (f_HasValueList)
					{
						m_oValueList = CreateValueList();
					}
				}
			}
		}

		protected GroupInterval BaseGroupInterval
		{
			get
			{
				return f_GroupInterval;
			}
			set
			{
				if (!Enum.IsDefined(typeof(GroupInterval), value))
				{
					throw new InvalidEnumArgumentException();
				}

				// Default is stored as Value, so the getter returns a concrete interval.
				if (value == GroupInterval.Default)
				{
					value = GroupInterval.Value;
				}
				
				f_GroupInterval = value;
			}
		}
    
		protected JanusValueItemCollectionBase BaseValueList
		{
			get
			{
				return m_oValueList;
			}
		}
    
		protected string BaseDataMember
		{
			get
			{
				return f_DataMember;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
			
				if (f_DataMember != value)
				{
					f_DataMember = value;
				}
			}
		}
    
		protected string BaseDisplayName
		{
			get
			{
				return f_DisplayName;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				
				if (f_DisplayName != value)
				{
					f_DisplayName = value;
					OnDisplayNameChanged();
				}
			}
		}

		protected virtual void OnDisplayNameChanged()
		{
		}
    
		/// <summary>
		/// The key is the unbound name, set at initialization from the data member or descriptor
		/// name; later DataMember changes do not update it.
		/// </summary>
		protected string BaseKey
		{
            set
            {
                f_UnboundName = value;
            }
			get
			{
				return f_UnboundName;
			}
		}

		/// <summary>
		/// Looks the descriptor up by data member only while the effective mode is Bound and a
		/// table exists; once found it is cached, and a null result is retried on the next read.
		/// </summary>
		protected PropertyDescriptor BasePropertyDescriptor
		{
			get
			{
				if ((BaseBoundMode == ColumnBoundMode.Bound) && 
                    m_oPropertyDescriptor == null && 
                    BaseTable != null)
                {
					m_oPropertyDescriptor = BaseTable.GetPropertyDescriptor(f_DataMember);
				}
			
				return m_oPropertyDescriptor;
			}
		}
    
		/// <summary>
		/// Hook for UnboundFetch fields: BaseGetValue calls it instead of reading the row, and the
		/// base returns null.
		/// </summary>
		protected virtual object GetUnboundValue(JanusRow row)
		{
			return null;
		}
    
		/// <summary>
		/// Byte arrays are decoded with Image.FromStream; if decoding fails the stream is closed
		/// and the raw value is tried as an Image instead, giving that Image or null. On success
		/// the stream stays open because the decoded image keeps reading from it.
		/// </summary>
		protected Image BaseGetImageValue(JanusRow row)
		{
			object value = BaseGetValue(row);
			
			byte[] bValue = value as byte[];

			Image image = null;

            if (bValue != null)
            {
                MemoryStream stream = new MemoryStream(bValue, 0, bValue.Length, true, true);            

                try
                {
                    image = Image.FromStream(stream);
                }
                catch
                {
                    image = null;
                }

				if (image == null)
				{
					stream.Close();
				}
				stream = null;
            }
			
			if (image == null)
			{
				image = value as Image;
			}
			
			return image;
		}
        
		/// <summary>
		/// Maps each item of the row's child list through the first field of the multiple-values
		/// table and sorts the ids when they are mutually comparable; a failing sort keeps list
		/// order. E.g. items with ids 7, 3, 5 become {3, 5, 7}. A missing list or table yields an
		/// empty array.
		/// </summary>
		protected object BaseGetMultipleValuesList(JanusRow row)
		{
			IList list = row.GetValue(this) as IList;

			IJanusTable multipleValuesTable = BaseMultipleValuesTable;
			
			if (list != null && multipleValuesTable != null)
			{
				ArrayList values = new ArrayList(list.Count);

				for (int i = 0; i < list.Count; i++)
				{
					values.Add(((JanusFieldBase)multipleValuesTable.Fields[0]).GetValue(list[i]));
				}

				try
				{
					values.Sort();
				}
				catch {}

				object[] newValues = new object[values.Count];

				for (int i = 0; i < values.Count; i++)
				{
					newValues[i] = values[i];
				}

				return newValues;
			}
			else
			{
				return new object[0];
			}
		}        

		/// <summary>
		/// A null row yields null and a temporary field yields the whole DataRow. UnboundKeepValues
		/// reads the row's stored value, except in a nested table whose parent is also
		/// UnboundKeepValues, where the DataRow itself is the value. Bound reads by data member or
		/// builds the multiple-values array; UnboundFetch defers to GetUnboundValue.
		/// </summary>
		protected object BaseGetValue(JanusRow row)
		{
			if (row != null)
			{
				if (b_temporary)
				{
					return row.DataRow;
				}
				
				switch (BaseBoundMode)
				{
					case ColumnBoundMode.UnboundKeepValues:
						if (BaseTable.HasNestedTable && 
							BaseTable.ParentTable.BaseBoundMode == ColumnBoundMode.UnboundKeepValues)
						{
							return row.DataRow;
						}

						return row.GetValue(this, f_DataMember);
					case ColumnBoundMode.Bound:
						if (!f_MultipleValues)
						{
							return row.GetValue(this, f_DataMember);
						}
						else
						{
							return BaseGetMultipleValuesList(row);
						}
					case ColumnBoundMode.UnboundFetch:
						return GetUnboundValue(row);
				}
			}
			
			return null;
		}

		/// <summary>
		/// Only when the bound property is byte[] is an Image encoded as BMP bytes before storing;
		/// any other value or property type is stored unchanged.
		/// </summary>
		protected void BaseSetImageValue(JanusRow row, object value)
		{
			if (BasePropertyDescriptor != null)
			{
				Image image = value as Image;

				if (image != null && (BasePropertyDescriptor.PropertyType == typeof(byte[])))
				{
					MemoryStream ms = new MemoryStream();

					image.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
					ms.Flush();
					ms.Position = 0;

					byte[] bImage = new byte[ms.Length];
					ms.Read(bImage, 0, (int)ms.Length);
					ms.Close();

					BaseSetValue(row, ms.ToArray());
					return;
				}
			}

			BaseSetValue(row, value);           
		}
        
		internal void SetMultipleValuesListProcessing(JanusRow row, object value)
		{
			// The flag brackets the call so the JanusNewDataRow branch is skipped and the bound
			// list is edited in place.
			m_bSetPropertyDescriptorValue = true;
			
			SetMultipleValuesList(row, value);

			m_bSetPropertyDescriptorValue = false;
		}

		/// <summary>
		/// Brings the row's bound child list in line with the given id list: null means remove
		/// every item and a value that is not an IList throws. The bound list is first unwrapped
		/// from BindableList or IListSource.
		/// </summary>
		private void SetMultipleValuesList(JanusRow row, object value)
		{
			object values = row.GetValue(this, f_DataMember);
			
			IList multipleValues = null;
			
			if (value == null)
			{
				multipleValues = new ArrayList();
			}
			else
			{
				multipleValues = value as IList;
			}

			if (multipleValues == null)
			{
				throw new InvalidOperationException("Value for MultipleValues field must implement IList interface.");
			}
            
			IList bindingList = null;
			
			if (values is BindableList)
			{
				bindingList = ((BindableList)values).List;
			}
			else if (values is IListSource)
			{
				bindingList = ((IListSource)values).GetList();
			}
			else
			{
				bindingList = values as IList;
			}

			if (bindingList != null && multipleValues != null)
			{
				// New rows take the values themselves unless the call came through
				// SetMultipleValuesListProcessing.
				if (row is JanusNewDataRow && !m_bSetPropertyDescriptorValue)
				{
					((JanusNewDataRow)row).SetMultipleValuesList(this, value);
				}
				else
				{
					bool[] found = new bool[multipleValues.Count];

					for (int i = 0; i < multipleValues.Count; i++)
					{
						found[i] = false;
					}

					JanusFieldBase idField = (JanusFieldBase)BaseMultipleValuesTable.Fields[0];
					
					// Walks backwards so RemoveAt does not shift items still to be visited. E.g.
					// bound ids {1, 2, 3} and new ids {2, 4}: 3 and 1 are removed, 2 is marked
					// found, 4 is left to add. IndexOf marks only the first copy of a duplicate
					// id, so later copies are added again.
					for (int i = bindingList.Count - 1; i >= 0 ; i--)
					{
						object item = bindingList[i];
						
						object itemValue = idField.GetValue(item);
                    
						int index = multipleValues.IndexOf(itemValue);
                    
						if (index < 0)
						{
							bindingList.RemoveAt(i);
						}
						else
						{
							found[index] = true;
						}
					}

					// Each unmatched id gets an item from CreateMultipleValueItem, else a
					// JanusRowCache when the list is a List<JanusRowCache>, else an AddNew item
					// with its id property set and the edit ended, else the raw id itself.
					for (int i = 0; i < found.Length; i++)
					{
						if (found[i] == false)
						{
							object value2 = CreateMultipleValueItem(multipleValues[i]);

							if (value2 == null && (bindingList.GetType() == typeof(System.Collections.Generic.List<JanusRowCache>)))
							{
								value2 = new JanusRowCache();
								((JanusRowCache)value2).Values = new object[]{multipleValues[i]};
							}

							if (value2 != null)
							{
								bindingList.Add(value2);
							}
							else
							{
								IBindingList bindingList2 = bindingList as IBindingList;
								if (bindingList2 != null)
								{
									value2 = bindingList2.AddNew();
									JNSP.SetValue(JNSP.GetCulture(this.Factory), value2, idField.BasePropertyDescriptor, idField.BaseDataMember, multipleValues[i]);

									if (bindingList2 is JNSB)
									{
										((JNSB)bindingList2).EndNew(value2);
									}
									else
									{
										IEditableObject bindingItem = value2 as IEditableObject;

										if (bindingItem != null)
										{
											bindingItem.EndEdit();
										}
									}
								}
								else
								{
									bindingList.Add(multipleValues[i]);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Hook for building a child item from an id; null lets SetMultipleValuesList fall back to
		/// its own item creation.
		/// </summary>
		protected virtual object CreateMultipleValueItem(object value)
		{
			return null;
		}
        
		/// <summary>
		/// Bound multiple-values fields rewrite the child list instead of setting a value.
		/// UnboundKeepValues values are converted to the stored type code first, e.g. "42" with
		/// Int32 becomes 42; null, DBNull and an Object code pass through, and an unconvertible
		/// value throws from Convert.ChangeType.
		/// </summary>
		protected void BaseSetValue(JanusRow row, object value)
		{
			if (f_MultipleValues && BaseBoundMode == ColumnBoundMode.Bound)
			{
				SetMultipleValuesList(row, value);
				return;
			}
			else if (BaseBoundMode == ColumnBoundMode.UnboundKeepValues && 
				value != null && value != DBNull.Value && f_DataTypeCode != TypeCode.Object)
			{
				value = Convert.ChangeType(value, f_DataTypeCode);
			}
		
			row.SetValue(this, value);
		}

		/// <summary>
		/// Reads this field from one raw child item: temporary fields return the item, a
		/// JanusRowCache is read by this field's Index, and anything else is read by data member
		/// through JNSP.
		/// </summary>
		internal object GetValue(object data)
		{
		    if (b_temporary)
			{
				return data;
			}
			else if (data is JanusRowCache)
			{
				return ((JanusRowCache)data).GetValue(this.Index);
			}
			else
			{
				return JNSP.GetValue(data, null, f_DataMember);
			}
		}

		/// <summary>
		/// A row without a DataRow compares as DBNull. Value comparison maps null to DBNull; text
		/// comparison returns an array of per-item texts for multiple values, else the row's
		/// display text.
		/// </summary>
		protected virtual object BaseGetValueToCompare(JanusRow row)
		{
			object dataRow = row.DataRow;
			
			if (dataRow != null)
			{
				if (f_CompareTarget == CompareTarget.Value)
				{
					object value = BaseGetValue(row);

					if (value == null)
					{
						return DBNull.Value;
					}
					else
					{
						return value;
					}
				}
				else
				{
					if (f_MultipleValues)
					{
						Array arr = BaseGetValue(row) as Array;
						if (arr != null)
						{
							string[] v = new string[arr.Length];
							for (int i = 0; i < v.Length; i++)
							{
								v[i] = FormatValue(arr.GetValue(i));
							}
							return v;
						}
					}
					
					return BaseGetText(row);
				}
			}
			else
			{
				return DBNull.Value;
			}
		}
	
		/// <summary>
		/// The owner is cast without a check, so when present it must be a JanusTableBase.
		/// </summary>
		protected JanusTableBase BaseTable
		{
			get
			{
				if (CollectionOwner == null)
				{
					return null;
				}
				else
				{
					return (JanusTableBase)CollectionOwner;
				}
			}
		}

		string IValueConverter.FormatValue(object value)
		{
			return FormatValue(value);
		}

		/// <summary>
		/// Requires an owning table. Nested tables format through the parent table's FormatValue,
		/// so the parent's format settings apply.
		/// </summary>
		protected virtual string BaseGetText(JanusRow row)
		{
			if (BaseTable.HasNestedTable)
			{
				return BaseTable.ParentTable.FormatValue(BaseGetValue(row));
			}
			
			return FormatValue(BaseGetValue(row));
		}
		
		internal string FormatSingleValue(object o)
		{
			return FormatValue(o, f_FormatMode, f_FormatString, f_NullText);            
		}
        
		internal string ApplyFormat(object o, FormatMode formatMode, string formatString, string nullText)
		{
			return FormatValue(o, formatMode, formatString, nullText);
		}

		/// <summary>
		/// Multiple-values arrays are joined item by item with "; ", e.g. {1, 2, 3} gives "1; 2;
		/// 3"; any other value uses the field's own format settings.
		/// </summary>
		protected string FormatValue(object value)
		{
			if (f_MultipleValues)
			{
				Array arr = value as Array;
				
				if (arr != null)
				{
					string values = "";
                
					for (int i = 0; i < arr.Length; i++)
					{
						values += FormatValue(arr.GetValue(i), f_FormatMode, f_FormatString, f_NullText);
						if (i < arr.Length - 1)
							values += "; ";
					}
                
					return values;
				}
				else
				{
					return FormatValue(value, f_FormatMode, f_FormatString, f_NullText);
				}
			}
			else
			{
				return FormatValue(value, f_FormatMode, f_FormatString, f_NullText);
			}
		}



		/// <summary>
		/// Order: the value-list text when the list replaces values and has an item for the value;
		/// nullText for null or DBNull; mask text from the factory for UseInputMask; string.Format
		/// for UseStringFormat; IFormattable.ToString with the factory culture for other modes.
		/// Otherwise, when the format string is empty or formatting throws, value.ToString() is
		/// used.
		/// </summary>
		protected virtual string FormatValue(object value, FormatMode formatMode, string formatString, string nullText)
		{
			if (f_HasValueList && m_oValueList != null)
			{
				IJanusValueItemCollection valueList = m_oValueList;
				
				if (valueList.ReplaceValues)
				{
					IJanusValueItem valueItem = valueList[value];
					
					if (valueItem != null)
					{
						return valueItem.Text;
					}
				}
			}
            
			if (value == null || value == DBNull.Value)
			{
				return nullText;
			}

			if (formatMode == FormatMode.UseInputMask)
			{
				return Factory.BaseGetText(value);
			}
			else if (formatMode == FormatMode.UseStringFormat)
			{
				// The value is the only argument, so the format string needs placeholders such as
				// "{0:N2}"; an empty string falls through to ToString.
				if (formatString.Length > 0)
				{
					return string.Format(formatString, value);
				}
			}
			else if (formatString.Length > 0)
			{
				IFormattable formattable = value as IFormattable;
				if (formattable != null)
				{
					try
					{
						return formattable.ToString(formatString, Factory.CurrentCulture);
					}
					catch {}
				}
			}

			return value.ToString();
		}
        
		object IValueConverter.ParseText(string text)
		{
			return ParseText(text);
		}

		/// <summary>
		/// Null or empty text parses to null; any other text is returned as is, leaving typed
		/// parsing to overrides.
		/// </summary>
		protected virtual object ParseText(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			else
			{
				return text;
			}
		}        

		protected bool BaseCompareIgnoreCase
		{
			get
			{
				return f_CompareIgnoreCase;
			}
			set
			{
				if (f_CompareIgnoreCase != value)
				{
					f_CompareIgnoreCase = value;
				}
			}
		}
        
		protected CompareTarget BaseCompareTarget
		{
			get
			{
				return f_CompareTarget;
			}
			set
			{
				if (f_CompareTarget != value)
				{
					f_CompareTarget = value;
				}
			}
		}
    
		protected bool BaseMultipleValues
		{
			get
			{
				return f_MultipleValues;
			}
			// Changing the flag drops the cached multiple-values table so the next read rebuilds
			// it, or leaves it null when the flag is now off.
			set
			{
				if (f_MultipleValues != value)
				{
					f_MultipleValues = value;
					
					if (m_oMultipleValuesTable != null)
					{
						m_oMultipleValuesTable = null;
					}
				}
			}
		}
    
		/// <summary>
		/// Builds only while MultipleValues is on, so BaseMultipleValuesTable is null for
		/// single-value fields.
		/// </summary>
		void CreateMultipleValuesTable()
		{
			if (f_MultipleValues && m_oMultipleValuesTable == null)
            {
                m_oMultipleValuesTable = new JanusTableBase(this);
            }
		}
    
		protected string BaseMultipleValuesDataMember
		{
			get
			{
				return f_MultipleValuesDataMember;
			}
			set
			{
				if (f_MultipleValuesDataMember != value)
				{
					f_MultipleValuesDataMember = value;
					
					if (m_oMultipleValuesTable != null)
					{
						m_oMultipleValuesTable = null;
					}
				}
			}
		}

		internal IJanusTable BaseMultipleValuesTable
		{
			get
			{
				CreateMultipleValuesTable();
				return m_oMultipleValuesTable;
			}
		}

		protected JanusCustomGroupBase BaseCustomGroup
		{
			get
			{
				return m_oCustomGroup;
			}
			// A non-null group must belong to this field's table, checked through its owner's
			// owner; null clears the group.
			set
			{
				if (value != null)
				{
					if (((JanusCollectionElement)value).BaseOwner.BaseOwner != CollectionOwner)
					{
						throw new InvalidOperationException("Cannot set field's CustomGroup to a CustomGroup object that does not belong to the field's GroupDescriptors.");
					}
				}

				m_oCustomGroup = value;
			}
		}

		/// <summary>
		/// Reinitializes key, data member, type code, format defaults and display name from the
		/// descriptor, but does not put it in the descriptor cache.
		/// </summary>
		internal void SetPropertyDescriptor(PropertyDescriptor value)
		{
			Initialize(value);
		}

		/// <summary>
		/// Applies column metadata only to bound fields whose data member names a column of the
		/// schema.
		/// </summary>
		internal void SetTableSchema(DataTable schemaTable)
		{
            if (schemaTable != null && 
                BaseBoundMode == ColumnBoundMode.Bound && 
                schemaTable.Columns.Contains(f_DataMember))
            {
				InitializeDataColumnProperties(schemaTable.Columns[f_DataMember]);
			}
		}

		/// <summary>
		/// Only a non-empty caption replaces the display name, and it does so without raising
		/// OnDisplayNameChanged.
		/// </summary>
		protected virtual void InitializeDataColumnProperties(DataColumn column)
		{
			if (column != null && !string.IsNullOrEmpty(column.Caption))
			{
				f_DisplayName = Regex.Replace(column.Caption, "((?<lower>[a-z])(?<upper>[A-Z]))|((?<alpha>[a-zA-Z])(?<digit>[0-9]))", @"${alpha} ${lower}");
			}
		}

		internal object GetValue(JanusRow row)
		{
			return BaseGetValue(row);
		}

        internal string GetText(JanusRow row)
        {
			return BaseGetText(row);
        }

		internal object GetValueToCompare(JanusRow row)
		{
			return BaseGetValueToCompare(row);
		}

		/// <summary>
		/// Multiple-values fields compare element by element; others use JNSP.Compare with the sort
		/// comparer, the case flag and the factory culture.
		/// </summary>
		internal int Compare(object o1, object o2)
		{
			if (f_MultipleValues)
			{
				return CompareArrays(o1, o2);
			}
			else
			{
				return JNSP.Compare(JNSP.GetCulture(Factory), o1, o2, f_SortComparer, f_CompareIgnoreCase, false);
			}
		}

		/// <summary>
		/// Lexicographic: the first unequal pair decides, and a list sorts after its own prefix.
		/// E.g. {1, 2} against {1, 2, 3} returns -1, {1, 2, 3} against {1, 2} returns 1. A list
		/// sorts after a non-list, and two non-lists are equal.
		/// </summary>
		private int CompareArrays(object o1, object o2)
		{
			IList arr1 = o1 as IList;
			IList arr2 = o2 as IList;

			if (arr1 != null)
			{
				if (arr2 != null)
				{
					CultureInfo culture = JNSP.GetCulture(this.Factory);
					
					for (int i = 0; i < arr1.Count; i++)
					{
						if (i < arr2.Count)
						{
							int result = JNSP.Compare(culture, arr1[i], arr2[i], f_SortComparer, f_CompareIgnoreCase, false);

							if (result != 0)
							{
								return result;
							}
						}
						else
						{
							return 1;
						}
					}
                    
					if (arr2.Count == arr1.Count)
					{
						return 0;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return 1;
				}
			}
            
			if (arr2 != null)
			{
				return -1;
			}
            
			return 0;
		}

		protected virtual Image BaseGetDisplayImage()
		{
			return null;
		}

		/// <summary>
		/// With a value list, text comparison gets a new sorted list of the item texts used as both
		/// value and text, and value comparison gets the field's own list. Without one, the table's
		/// data source manager fills and populates a new list; with no table or manager the result
		/// is null.
		/// </summary>
		protected virtual JanusValueItemCollectionBase BaseGetFilterValueList()
		{
			if (f_HasValueList)
			{
				if (f_CompareTarget == CompareTarget.Text)
				{
					IJanusValueItemCollection valueList = CreateValueList();
				
					foreach (IJanusValueItem item in m_oValueList)
					{
						valueList.Add(item.Text, item.Text);
					}

					valueList.Sort();
                
					return valueList as JanusValueItemCollectionBase;
				}
				else
				{
					return m_oValueList;
				}
			}
			else
			{
				DataSourceManager manager = null;

				if (BaseTable != null)
				{
					manager = ((IJanusTable)BaseTable).DataSourceManager;

					if (manager != null)
					{
						JanusValueItemCollectionBase valueList = CreateValueList();
                    		
						manager.GetFilterValueList(this, valueList);
                    		
						valueList.Populate();

						return valueList;
					}
				}

                return null;
			}
		}

		#region IJanusField Members
		/// <summary>
		/// Each explicit member forwards to the matching protected Base member, so validation and
		/// fallbacks apply equally to both entry points.
		/// </summary>
		bool IJanusField.CompareIgnoreCase
		{
			get
			{
				return BaseCompareIgnoreCase;
			}
			set
			{
				BaseCompareIgnoreCase = value;
			}
		}

		string IJanusField.DataMember
		{
			get
			{
				return BaseDataMember;
			}
			set
			{
				BaseDataMember = value;
			}
		}

		string IJanusField.DisplayName
		{
			get
			{
				return BaseDisplayName;
			}
			set
			{
				BaseDisplayName = value;
			}
		}

		Image IJanusField.GetDisplayImage()
		{
			return BaseGetDisplayImage();
		}
		
		CompareTarget IJanusField.CompareTarget
		{
			get
			{
				return BaseCompareTarget;
			}
			set
			{
				BaseCompareTarget = value;
			}
		}

		bool IJanusField.MultipleValues
		{
			get
			{
				return BaseMultipleValues;
			}
			set
			{
				BaseMultipleValues = value;
			}
		}

		string IJanusField.Key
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

		TypeCode IJanusField.DataTypeCode
		{
			get
			{
				return BaseDataTypeCode;
			}
			set
			{
				BaseDataTypeCode = value;
			}
		}

		IJanusTable IJanusField.Table
		{
			get
			{
				return BaseTable;
			}
		}

		string IJanusField.MultipleValuesDataMember
		{
			get
			{
				return BaseMultipleValuesDataMember;
			}
			set
			{
				BaseMultipleValuesDataMember = value;
			}
		}

		FormatMode IJanusField.FormatMode
		{
			get
			{
				return BaseFormatMode;
			}
			set
			{
				BaseFormatMode = value;
			}
		}

		string IJanusField.FormatString
		{
			get
			{
				return BaseFormatString;
			}
			set
			{
				BaseFormatString = value;
			}
		}

		string IJanusField.NullText
		{
			get
			{
				return BaseNullText;
			}
			set
			{
				BaseNullText = value;
			}
		}

		string IJanusField.Mask
		{
			get
			{
				return BaseMask;
			}
			set
			{
				BaseMask = value;
			}
		}

		IComparer IJanusField.GroupComparer
		{
			get
			{
				return BaseGroupComparer;
			}
			set
			{
				BaseGroupComparer = value;
			}
		}

		IJanusCustomGroup IJanusField.CustomGroup
		{
			get
			{
				return BaseCustomGroup;
			}
			set
			{
				BaseCustomGroup = (JanusCustomGroupBase)value;
			}
		}

		ColumnBoundMode IJanusField.BoundMode
		{
			get
			{
				return BaseBoundMode;
			}
			set
			{
				BaseBoundMode = value;
			}
		}

		string IJanusField.GroupEmptyString
		{
			get
			{
				return BaseGroupEmptyString;
			}
			set
			{
				BaseGroupEmptyString = value;
			}
		}


		string IJanusField.GroupFormatString
		{
			get
			{
				return BaseGroupFormatString;
			}
			set
			{
				BaseGroupFormatString = value;
			}
		}

		FormatMode IJanusField.GroupFormatMode
		{
			get
			{
				return BaseGroupFormatMode;
			}
			set
			{
				BaseGroupFormatMode = value;
			}
		}

		GroupInterval IJanusField.GroupInterval
		{
			get
			{
				return BaseGroupInterval;
			}
			set
			{
				BaseGroupInterval = value;
			}
		}
    
		IComparer IJanusField.SortComparer
		{
			get
			{
				return BaseSortComparer;
			}
			set
			{
				BaseSortComparer = value;
			}
		}
		
		FilterEditType IJanusField.FilterEditType
		{
			get
			{
				return BaseFilterEditType;
			}
			set
			{
				BaseFilterEditType = value;
			}
		}

		FilterEditType IJanusField.DefaultFilterEditType
		{
			get
			{
				return BaseDefaultFilterEditType;
			}
		}


		bool IJanusField.HasValueList
		{
			get
			{
				return BaseHasValueList;
			}
			set
			{
				BaseHasValueList = value;
			}
		}
        
		IJanusValueItemCollection IJanusField.ValueList
		{
			get
			{
				return BaseValueList;
			}
		}

		IJanusValueItemCollection IJanusField.GetFilterValueList()
		{
			return BaseGetFilterValueList();
		}
        #endregion

		/// <summary>
		/// Sets the cached descriptor directly, without Initialize, so key, format defaults and
		/// display name stay unchanged.
		/// </summary>
		internal void SetPropertyDescriptorValue(PropertyDescriptor value)
		{
			m_oPropertyDescriptor = value;
		}
    }
}
