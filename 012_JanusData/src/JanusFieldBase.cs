using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Globalization;

using Janus.Data.Internal;

namespace Janus.Data
{
	/// <summary>
	/// Represents the base implementation for table fields.
	/// </summary>
	public class JanusFieldBase : JanusCollectionElement, IJanusField, IValueConverter
	{
		internal bool isColumnForRowCollection;
		private FilterEditType _filterEditType;
		private FormatMode _groupFormatMode;
		private string _groupFormatString;
		private string _groupEmptyString;
		
		private Internal.MaskFormatter _grappaptionAnalyzer;

		private FormatMode _formatMode;
		private string _formatString;
		private string _nullText;
		private string _mask;
		private IComparer sortComparer;
		private ColumnBoundMode columnBoundMode;
		private GroupInterval _groupInterval;
		private string _dataMember;
		private string _key;
		private CompareTarget compareTarget;
		private CompareTarget multipleValuesSort;
		private bool compareIgnoreCase;
		private bool _multipleValues;
		private PropertyDescriptor _PropertyDescriptor;
		private IJanusTable _multipleValuesTable;
		private string _multipleValuesDataMember;
		private string displayName;
		private bool hasValueList;
		private JanusValueItemCollectionBase _valueList;
		private IComparer groupComparer;
		private JanusCustomGroupBase _customGroup;
		private TypeCode typeCode;
		private string filterEditorDisplayName;
		private bool finishedLoading;
		
		/// <summary>
		/// Initializes a new instance of the JanusFieldBase class with default values.
		/// </summary>
		public JanusFieldBase()
		{
			this.SetDefaultFieldValues();
		}
		
		/// <summary>
		/// Initializes a new instance of the JanusFieldBase class.
		/// </summary>
		/// <param name="dataMember">The field data member. For example: Posts.PostID</param>
		public JanusFieldBase( string dataMember )
		{
			this.SetDefaultFieldValues();
			this.Initialize( dataMember );
		}
		
		/// <summary>
		/// Sets the default field values.
		/// </summary>
		protected virtual void SetDefaultFieldValues()
		{
			this.isColumnForRowCollection = false;
			
			this._key = string.Empty;
			this._dataMember = string.Empty;
			this.displayName = string.Empty;
			this._multipleValuesDataMember = string.Empty;
			
			this.compareTarget = CompareTarget.Value;
			this.compareIgnoreCase = true;
			this._multipleValues = false;
			
			this._groupInterval = GroupInterval.Value;
			
			this._formatMode = FormatMode.UseIFormattable;
			this._formatString = "";
			this._nullText = "";
			this._mask = "";
			
			this._groupEmptyString = "(Empty)";
			this._groupFormatMode = FormatMode.UseDefault;
			this._groupFormatString = null;
			
			this.typeCode = TypeCode.Object;
			
			this._filterEditType = FilterEditType.Default;
			
			this.columnBoundMode = ColumnBoundMode.Bound;
			
			this.filterEditorDisplayName = string.Empty;
		}
		
		/// <summary>
		/// Creates the field value list.
		/// </summary>
		/// <returns>A JanusValueItemCollection for the current field.</returns>
		protected virtual JanusValueItemCollectionBase CreateValueList()
		{
			return JanusValueItemCollectionBase.XNewInstance(this);
		}
		
		/// <summary>
		/// Initializes the field from a data member.
		/// </summary>
		/// <param name="dataMember">The field data member.</param>
		protected virtual void Initialize( string dataMember )
		{
			this._key =
				this._dataMember =
				dataMember;

			this.displayName = Regex.Replace( dataMember, "(([a-z])([A-Z]))|(([A-Z])([A-Z][a-z]))", "$2$5 $3$6" );
		}
		
		/// <summary>
		/// Initializes the field from a property descriptor.
		/// </summary>
		/// <param name="propertyDescriptor">The property descriptor of the field.</param>
		protected virtual void Initialize( PropertyDescriptor propertyDescriptor )
		{
			if( propertyDescriptor != null )
			{
				this._key = propertyDescriptor.Name;
				
				TypeCode dataTypeCode = this.GetDataTypeCode( propertyDescriptor.PropertyType );
				
				if( dataTypeCode == TypeCode.DateTime )
				{
					this._groupInterval = GroupInterval.Date;
					this._formatString = "d";
				}
				else if( dataTypeCode == TypeCode.Decimal )
				{
					this._formatString = "f";
				}
				
				
				this.typeCode = dataTypeCode;
				
				this.displayName = Regex.Replace( propertyDescriptor.DisplayName, "(([a-z])([A-Z]))|(([A-Z])([A-Z][a-z]))", "$2$5 $3$6" );
			}
			else
			{
				this._key = "";
			}

			this._dataMember = this._key;
		}
		
		/// <summary>
		/// Gets the TypeCode for a given Type.
		/// </summary>
		/// <param name="type">The Type to analyze.</param>
		/// <returns>The TypeCode of the given Type.</returns>
		protected TypeCode GetDataTypeCode( Type type )
		{
			if( type == null )
			{
				return TypeCode.Object;
			}

			if( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( Nullable<> ) )
			{
				Type[] nullableTypes = type.GetGenericArguments();
				
				if( nullableTypes.Length == 1 )
				{
					Type nullableType = nullableTypes[0];
					
					if( nullableType == null )
					{
						return TypeCode.Object;
					}
					
					return Type.GetTypeCode( nullableType );
				}
				else
				{
					return TypeCode.Object;
				}
			}
			else
			{
				return Type.GetTypeCode( type );
			}
		}
		
		#region Private helpers
		
		private DataSourceManager _getDataSourceManager()
		{
			IJanusTable baseTable = this.BaseTable;

			if( baseTable != null )
			{
				return baseTable.DataSourceManager;
			}
			else
			{
				return null;
			}
		}
		
		private Internal.MaskFormatter _getCaptionAnalyzer()
		{
			if( this._grappaptionAnalyzer == null )
			{
				this._grappaptionAnalyzer = 
					new Internal.MaskFormatter( this._getDataSourceManager() );

				this._grappaptionAnalyzer.Mask = this._mask;
			}
			
			return this._grappaptionAnalyzer;
		}
		
		private void _clearCaptionAnalyzer()
		{
			this._grappaptionAnalyzer = null;
		}
		
		#endregion
		
		#region Base properties
	
		/// <summary>
		/// Gets or sets the field data type code.
		/// </summary>
		protected TypeCode BaseDataTypeCode
		{
			get
			{
				if( this._multipleValues )
				{
					IJanusTable multipleValuesTable = this._getMultipleValuesTable();
					
					if( multipleValuesTable != null && multipleValuesTable.Fields.Count > 0 )
					{
						return multipleValuesTable.Fields[0].DataTypeCode;
					}
				}
				PropertyDescriptor propertyDescriptor = this.BasePropertyDescriptor;
				
				if( propertyDescriptor != null )
				{
					return this.GetDataTypeCode( this._PropertyDescriptor.PropertyType );
				}
				else
				{
					return this.typeCode;
				}
			}

			set
			{
				this.typeCode = value;
			}
		}

		/// <summary>
		/// Gets the default <see cref="FilterEditType"/> for the current field.
		/// </summary>
		protected virtual FilterEditType BaseDefaultFilterEditType
		{
			get
			{
				if( this.BaseDataTypeCode == TypeCode.DateTime && this.compareTarget == CompareTarget.Value )
				{
					return FilterEditType.CalendarCombo;
				}
				else if( this.BaseDataTypeCode == TypeCode.String || this.compareTarget == CompareTarget.Text )
				{
					return FilterEditType.ComboBox;
				}
				else if( this.BaseHasValueList )
				{
					return FilterEditType.ComboBox;
				}
				else
				{
					return FilterEditType.EditBox;
				}
			}
		}

		/// <summary>
		/// Gets ot sets the <see cref="FilterEditType"/> for the current field.
		/// </summary>
		protected virtual FilterEditType BaseFilterEditType
		{
			get
			{
				return this._filterEditType;
			}

			set
			{
				this._filterEditType = value;
			}
		}

		/// <summary>
		/// Gets or sets the comparer used to compare values when grouping.
		/// </summary>
		protected IComparer BaseGroupComparer
		{
			get
			{
				return this.groupComparer;
			}

			set
			{
				this.groupComparer = value;
			}
		}
		
		/// <summary>
		/// Gets or sets how the field is bound to its data.
		/// </summary>
		protected ColumnBoundMode BaseBoundMode
		{
			get
			{
				IJanusTable baseTable = this.BaseTable;

				if( baseTable != null && baseTable.DataSourceManager != null &&
				    baseTable.DataSourceManager.BoundMode == BoundMode.Unbound &&
				    this.columnBoundMode != ColumnBoundMode.UnboundFetch )
				{
					return ColumnBoundMode.UnboundKeepValues;
				}
				
				return this.columnBoundMode;
			}

			set
			{
				if( !Enum.IsDefined( typeof( ColumnBoundMode ), value ) )
				{
					throw new InvalidEnumArgumentException();
				}
				
				this.columnBoundMode = value;
			}
		}
		
		/// <summary>
 		/// Gets or sets the <see cref="FormatMode" /> for group captions.
		/// </summary>
		protected FormatMode BaseGroupFormatMode
		{
			get
			{
				if( this._groupFormatMode == FormatMode.UseDefault )
				{
					return this._formatMode;
				}
				else
				{
					return this._groupFormatMode;
				}
			}
			
			set
			{
				this._groupFormatMode = value;
			}
		}
		
		/// <summary>
		/// Returns true if GroupFormatMode should be serialized.
		/// </summary>
		protected bool BaseShouldSerializeGroupFormatMode()
		{
			return this._groupFormatMode != FormatMode.UseDefault;
		}

		/// <summary>
		/// Resets GroupFormatMode to its default value.
		/// </summary>
		protected void BaseResetGroupFormatMode()
		{
			this._groupFormatMode = FormatMode.UseDefault;
		}
		
		/// <summary>
		/// Returns true if GroupFormatString should be serialized.
		/// </summary>
		protected bool BaseShouldSerializeGroupFormatString()
		{
			return this._groupFormatString != null;
		}

		/// <summary>
		/// Resets GroupFormatString to its default value.
		/// </summary>
		protected void BaseResetGroupFormatString()
		{
			this._groupFormatString = null;
		}

		/// <summary>
		/// Gets or sets the format used to format group captions.
		/// </summary>
		protected string BaseGroupFormatString
		{
			get
			{
				if( this._groupFormatString == null )
				{
					return this._formatString;
				}
				else
				{
					return this._groupFormatString;
				}
			}
			
			set
			{
				this._groupFormatString = value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FormatMode" /> used to format the value.
		/// </summary>
		protected FormatMode BaseFormatMode
		{
			get
			{
				return this._formatMode;
			}
			
			set
			{
				if( !Enum.IsDefined( typeof( FormatMode ), value ) )
				{
					throw new InvalidEnumArgumentException();
				}
				
				if( value == FormatMode.UseDefault )
				{
					value = FormatMode.UseIFormattable;
				}
				this._formatMode = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the string to be displayed instead of empty groups.
		/// </summary>
		protected string BaseGroupEmptyString
		{
			get
			{
				return this._groupEmptyString;
			}

			set
			{
				this._groupEmptyString = value;
			}
		}

		/// <summary>
		/// Gets or sets a Mask to format values that require a specific input mask. For example, Phone numbers.
		/// </summary>
		protected string BaseMask
		{
			get
			{
				return this._mask;
			}

			set
			{
				if( value == null )
				{
					value = "";
				}
				
				if( this._mask != value )
				{
					this._mask = value;

					this._clearCaptionAnalyzer();
				}
			}
		}

		/// <summary>
		/// Gets or sets the format used to format values.
		/// </summary>
		protected string BaseFormatString
		{
			get
			{
				return this._formatString;
			}

			set
			{
				if( value == null )
				{
					value = "";
				}
				
				this._formatString = value;
			}
		}

		/// <summary>
		/// Gets or sets the string to be displayed instead of a <see cref="DBNull" /> value.
		/// </summary>
		protected string BaseNullText
		{
			get
			{
				return this._nullText;
			}

			set
			{
				if( value == null )
				{
					value = "";
				}
				
				this._nullText = value;
			}
		}
	
		/// <summary>
		/// Gets or sets the comparer used to sort values.
		/// </summary>
		protected IComparer BaseSortComparer
		{
			get
			{
				return this.sortComparer;
			}

			set
			{
				this.sortComparer = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the field has a list of values to replace the actual field values.
		/// </summary>
		protected bool BaseHasValueList
		{
			get
			{
				return this.hasValueList;
			}

			set
			{
				if( this.hasValueList != value )
				{
					if( this.hasValueList )
					{
						this._valueList = null;
					}
					
					this.hasValueList = value;
					
					if( this.hasValueList )
					{
						this._valueList = this.CreateValueList();
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="GroupInterval" /> for numeric or dates fields.
		/// </summary>
		protected GroupInterval BaseGroupInterval
		{
			get
			{
				return this._groupInterval;
			}

			set
			{
				if( !Enum.IsDefined( typeof( GroupInterval ), value ) )
				{
					throw new InvalidEnumArgumentException();
				}
				
				if( value == GroupInterval.Default )
				{
					value = GroupInterval.Value;
				}
				this._groupInterval = value;
			}
		}

		/// <summary>
		/// Gets the value list of the current field.
		/// </summary>
		protected JanusValueItemCollectionBase BaseValueList
		{
			get
			{
				return this._valueList;
			}
		}

		/// <summary>
		/// Gets or sets the field data member.
		/// </summary>
		protected string BaseDataMember
		{
			get
			{
				return this._dataMember;
			}

			set
			{
				if( value == null )
				{
					value = string.Empty;
				}
				
				if( this._dataMember != value )
				{
					this._dataMember = value;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the column header text.
		/// </summary>
		protected string BaseDisplayName
		{
			get
			{
				return this.displayName;
			}

			set
			{
				if( value == null )
				{
					value = string.Empty;
				}
				
				if( this.displayName != value )
				{
					this.displayName = value;
					this.OnDisplayNameChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the field display text on the Janus filter editor.
		/// </summary>
		protected string BaseFilterEditorDisplayName
		{
			get
			{
				return this.filterEditorDisplayName;
			}

			set
			{
				if( value == null )
				{
					value = string.Empty;
				}
				
				if( this.filterEditorDisplayName != value )
				{
					this.filterEditorDisplayName = value;
				}
			}
		}
		
		/// <summary>
		/// Raises the DisplayNameChanged event.
		/// </summary>
		protected virtual void OnDisplayNameChanged()
		{
		}

		/// <summary>
		/// Gets or sets the field key.
		/// </summary>
		protected string BaseKey
		{
			get
			{
				return this._key;
			}

			set
			{
				this._key = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the PropertyDescriptor of the field if the field BoundMode is Bound and the underlying List provides type information.
		/// </summary>
		protected PropertyDescriptor BasePropertyDescriptor
		{
			get
			{
				if( this.BaseBoundMode == ColumnBoundMode.Bound && this._PropertyDescriptor == null && this.BaseTable != null )
				{
					this._PropertyDescriptor =
						this.BaseTable.GetPropertyDescriptor( ( this._dataMember ) );
				}
				
				return this._PropertyDescriptor;
			}
		}
		#endregion
		
		/// <summary>
		/// Gets the unbound value assosiated with a table row.
		/// </summary>
		/// <param name="row">The table row</param>
		/// <returns>The unbound value.</returns>
		protected virtual object GetUnboundValue( JanusRow row )
		{
			return null;
		}
		
		/// <summary>
		/// Gets the field value as an Image.
		/// </summary>
		/// <param name="row">The row to get the value from.</param>
		/// <returns>The Image value.</returns>
		protected Image BaseGetImageValue( JanusRow row )
		{
			object value = this.BaseGetValue( row );
			
			byte[] imageBytes = value as byte[];
			
			Image image = null;
			
			if( imageBytes != null )
			{
				MemoryStream stream = new MemoryStream( imageBytes, 0, imageBytes.Length, true, true );
				
				try
				{
					using( Image streamImage = Image.FromStream( stream ) )
					{
						image = new Bitmap( streamImage );
					}
				}
				catch
				{
					image = null;
				}
				
				stream.Close();
				stream = null;
			}
			
			if( image == null )
			{
				image = value as Image;
			}
			
			return image;
		}

		private System.Globalization.CultureInfo _getCultureInfo()
		{
			DataSourceManager manager = null;

			IJanusTable baseTable = this.BaseTable;
			
			if( baseTable != null )
			{
				manager = ( DataSourceManager )(baseTable).DataSourceManager;
			}

			return DataUtility.GetCulture( manager );
		}
		
		/// <summary>
		/// Gets the multiple values from a row as a string[].
		/// </summary>
		/// <param name="row">The row to get the values from.</param>
		/// <returns>The string[] containing the values.</returns>
		protected object BaseGetMultipleValuesList( JanusRow row )
		{
			IList value = row.GetValue( this ) as IList;

			IJanusTable multipleValuesTable = this._getMultipleValuesTable();

			if( value != null && multipleValuesTable != null )
			{
				ArrayList arrayList = new ArrayList(value.Count);

				for (int i = 0; i < value.Count; i++)
				{
					arrayList.Add(((JanusFieldBase)multipleValuesTable.Fields[0]).GetBaseValue(value[i]));
				}

				object[] values = new object[arrayList.Count];

				if( this.multipleValuesSort == CompareTarget.Text )
				{
					if( arrayList.Count > 0 )
					{
						ArrayList list = new ArrayList( arrayList.Count );
						
						for( int i = 0; i < arrayList.Count; i++ )
						{
							list.Add( new JanusValueItemBase( arrayList[i], this.FormatValue( arrayList[i] ), -1 ) );
						}
								
						try
						{
							list.Sort( new ValueItemTextComparer( this._getCultureInfo(), false ) );
						}
						catch
						{
						}
						
						for( int i = 0; i < list.Count; i++ )
						{
							values[i] = ((IJanusValueItem)list[i]).Value;
						}
					}
				}
				else
				{
					try
					{
						arrayList.Sort();
					}
					catch
					{
					}
					
					for( int i = 0; i < arrayList.Count; i++ )
					{
						values[i] = arrayList[i];
					}
				}

				return values;
			}
			else
			{
				return new object[0];
			}
		}	

		/// <summary>
		/// Gets the field Value associated with a table row.
		/// </summary>
		/// <param name="row">The table row.</param>
		/// <returns>The Value associated with the row.</returns>
		protected object BaseGetValue( JanusRow row )
		{
			if( row != null )
			{
				if( this.isColumnForRowCollection )
				{
					return row.DataRow;
				}
				else
				{
					switch( this.BaseBoundMode )
					{
						case ColumnBoundMode.UnboundKeepValues:

							if( this.BaseTable.HasOwnerField() && this.BaseTable.OwnerField.BaseBoundMode == ColumnBoundMode.UnboundKeepValues )
							{
								return row.DataRow;
							}

							return row.GetValueOfField( this, this._dataMember );
							
						case ColumnBoundMode.Bound:
							
							if( !this._multipleValues )
							{
								return row.GetValueOfField( this, this._dataMember );
							}
							else
							{
								return this.BaseGetMultipleValuesList( row );
							}
							
						case ColumnBoundMode.UnboundFetch:

							return this.GetUnboundValue( row );
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Sets an Image value in a row.
		/// </summary>
		/// <param name="row">The row to set.</param>
		/// <param name="value">The Image value.</param>
		protected void BaseSetImageValue( JanusRow row, object value )
		{
			if( this.BasePropertyDescriptor != null )
			{
				Image image = value as Image;
				
				if( image != null && this.BasePropertyDescriptor.PropertyType == typeof( byte[] ) )
				{
					MemoryStream stream =  new MemoryStream();
					image.Save( stream, System.Drawing.Imaging.ImageFormat.Bmp );
					stream.Flush();
					stream.Position = 0;
					
					byte[] imageAsByteArray = new byte[ stream.Length ];

					stream.Read( imageAsByteArray, 0, ( int )stream.Length );
					
					stream.Close();
					
					this.BaseSetValue( row, stream.ToArray() );
					
					return;
				}
			}
			
			this.BaseSetValue( row, value );
		}

		internal void BaseSetMultipleValuesList( JanusRow row, object value )
		{
			this.finishedLoading = true;
			
			try
			{
				this.InternalBaseSetMultipleValuesList( row, value );
			}
			finally
			{
				this.finishedLoading = false;
			}
		}
		
		private void InternalBaseSetMultipleValuesList( JanusRow row, object value )
		{
			object rowValue = row.GetValueOfField( this, this._dataMember );
			
			IList list = null;
			
			if( value == null )
			{
				list = new ArrayList();
			}
			else
			{
				list = value as IList;
			}
			
			if( list == null )
			{
				throw new InvalidOperationException( "Only IList are supported as multiple values" );
			}

			IList iList;
			
			if( rowValue is BindableList )
			{
				iList = ((BindableList)rowValue).List;
			}
			else
			{
				iList = rowValue as IList;
			}
			
			if( iList != null && list != null )
			{
				if( row is JanusNewDataRow && !this.finishedLoading )
				{
					( ( JanusNewDataRow )row ).SetUnboundValue( this, value );
					return;
				}
				
				bool[] processedItems = new bool[ list.Count ];
				
				for( int i = 0; i < list.Count; i++ )
				{
					processedItems[i] = false;
				}
				
				JanusFieldBase fieldItem = ( JanusFieldBase )this._getMultipleValuesTable().Fields[0];
				
				for( int i = iList.Count - 1; i >= 0; i-- )
				{
					object item = iList[i];
					
					object itemValue = fieldItem.GetBaseValue( item );

					int index = list.IndexOf( itemValue );
					
					if( index == - 1 )
					{
						iList.RemoveAt( i );
					}
					else
					{
						processedItems[ index ] = true;
					}
				}
				
				for( int i = 0; i < processedItems.Length; i++ )
				{
					if( !processedItems[i] )
					{
						object newRowValue = this.CreateMultipleValueItem( list[i] );

						if( newRowValue == null && iList.GetType() == typeof( List<JanusRowCache> ) )
						{
							newRowValue = new JanusRowCache();
							( ( JanusRowCache )newRowValue ).fieldValues = new object[]{list[i]};
						}

						if( newRowValue != null )
						{
							iList.Add( newRowValue );
						}
						else
						{
							IBindingList bindingList = iList as IBindingList;

							if( bindingList != null )
							{
								newRowValue = bindingList.AddNew();

								DataUtility.SetPropertyValue( DataUtility.GetCulture( this._getDataSourceManager() ), newRowValue, fieldItem.BasePropertyDescriptor, fieldItem.BaseDataMember, list[i] );
								
								if( bindingList is ICancelAddNew )
								{
									( ( ICancelAddNew )bindingList ).EndNew( bindingList.IndexOf( newRowValue ) );
								}
								else
								{
									IEditableObject editableObject = newRowValue as IEditableObject;
									
									if( editableObject != null )
									{
										editableObject.EndEdit();
									}
								}
							}
							else
							{
								iList.Add( list[i] );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates a new item for the underlying list of values.
		/// </summary>
		/// <param name="value">The value of the new item.</param>
		/// <returns>The new item, or null to use the default behavior.</returns>
		protected virtual object CreateMultipleValueItem( object value )
		{
			return null;
		}

		/// <summary>
		/// Sets the field Value associated with a table row.
		/// </summary>
		/// <param name="row">The table row.</param>
		/// <param name="value">The value.</param>
		protected void BaseSetValue( JanusRow row, object value )
		{
			if( this._multipleValues && this.BaseBoundMode == ColumnBoundMode.Bound )
			{
				this.InternalBaseSetMultipleValuesList( row, value );
				return;
			}
			else if( this.BaseBoundMode == ColumnBoundMode.UnboundKeepValues && value != null && value != DBNull.Value && this.typeCode != TypeCode.Object)
			{
				value = Convert.ChangeType( value, this.typeCode );
			}
			
			row.SetValue( this, value );
		}
		
		internal object GetBaseValue( object rowValue )
		{
			if( isColumnForRowCollection )
			{
				return rowValue;
			}

			JanusRowCache cache = rowValue as JanusRowCache;
			
			if( cache != null )
			{
				return cache.GetFieldValue( this.Index );
			}
			
			return DataUtility.GetPropertyValue( rowValue, ( PropertyDescriptor )null, this._dataMember );
		}
		
		/// <summary>
		/// Gets the comparable field Value associated with a table row.
		/// </summary>
		/// <param name="row">The table row.</param>
		/// <returns>The Value to be compared against another field value.</returns>
		protected virtual object BaseGetValueToCompare( JanusRow row )
		{
			object value = row.DataRow;

			if( value != null )
			{
				if( this.compareTarget == CompareTarget.Value )
				{
					object val = this.BaseGetValue( row );
					
					if( val == null )
					{
						return DBNull.Value;
					}

					return val;
				}
				else
				{
					if( this._multipleValues )
					{
						Array arrayVal = this.BaseGetValue( row ) as Array;
						
						if( arrayVal != null )
						{
							string[] values = new string[ arrayVal.Length ];
							
							for( int i = 0 ; i < values.Length; i++ )
							{
								values[i] = this.FormatValue( arrayVal.GetValue( i ) );
							}
							
							return values;
						}
					}
					
					return this.BaseGetText( row );
				}
			}
			else
			{
				return DBNull.Value;
			}
		}
		
		/// <summary>
		/// Gets the Table associated with this field.
		/// </summary>
		protected JanusTableBase BaseTable
		{
			get
			{
				if( this.CollectionOwner == null )
				{
					return null;
				}
				
				return ( JanusTableBase )this.CollectionOwner;
			}
		}
		
		string IValueConverter.FormatValue( object value )
		{
			return this.FormatValue( value );
		}
		
		/// <summary>
		/// Gets the text associated with a table row.
		/// </summary>
		/// <param name="row">The table row.</param>
		/// <returns>The text to be displayed by the cell.</returns>
		protected virtual string BaseGetText( JanusRow row )
		{
			if( this.BaseTable.HasOwnerField() )
			{
				return this.BaseTable.OwnerField.FormatValue( this.BaseGetValue( row ) );
			}
			else
			{
				return this.FormatValue( this.BaseGetValue( row ) );
			}
		}

		internal string ConvertValueToText( object value )
		{
			return this.FormatValue( value, this._formatMode, this._formatString, this._nullText );
		}

		internal string ConvertValueToText( object value, FormatMode formatMode, string formatString, string nullText )
		{
			return this.FormatValue( value, formatMode, formatString, nullText );
		}
		
		/// <summary>
		/// Gets the text bassed on a value using the current formatting settings.
		/// </summary>
		/// <param name="value">The value to format.</param>
		/// <returns>The formatted text.</returns>
		protected string FormatValue( object value )
		{
			if( this._multipleValues )
			{
				Array array = value as Array;
				if( array != null )
				{
					string val = "";
					for (int i = 0; i < array.Length; i++)
					{
						val += this.FormatValue( array.GetValue( i ), this._formatMode, this._formatString, this._nullText );

						if( i < array.Length - 1 )
						{
							val += ", ";
						}
					}
					
					return val;
				}
			}
			
			return this.FormatValue( value, this._formatMode, this._formatString, this._nullText );
		}
		
		/// <summary>
		/// Gets the text bassed on a value using the specified formatting parameters.
		/// </summary>
		/// <param name="value">The value to format.</param>
		/// <param name="formatMode">The format mode.</param>
		/// <param name="formatString">The format string.</param>
		/// <param name="nullText">The values to use when the value is null or DBNull.</param>
		/// <returns>The formatted text.</returns>
		protected virtual string FormatValue( object value, FormatMode formatMode, string formatString, string nullText )
		{
			if( this.hasValueList && this._valueList != null )
			{
				IJanusValueItemCollection currentCustomGroupValueItemCollection = this._valueList;
				
				if( currentCustomGroupValueItemCollection.ReplaceValues )
				{
					IJanusValueItem valueItem = currentCustomGroupValueItemCollection[value];
					
					if( valueItem != null )
					{
						return valueItem.Text;
					}
				}
			}
			
			if( value == null || value == DBNull.Value )
			{
				return nullText;
			}

			if( formatMode == FormatMode.UseInputMask )
			{
				return this._getCaptionAnalyzer().FormatValue( value );
			}
			else if( formatMode == FormatMode.UseStringFormat )
			{
				if( formatString.Length > 0 )
				{
					return string.Format( formatString, value );
				}
			}
			else
			{
				if( formatString.Length > 0 )
				{
					IFormattable formattable = value as IFormattable;
					
					if( formattable != null )
					{
						try
						{
							return formattable.ToString( formatString, DataUtility.GetCulture( this._getDataSourceManager() ) );
						}
						catch
						{
						}
					}
				}
			}
			
			return value.ToString();
		}

		object IValueConverter.ParseText( string text )
		{
			return this.ParseText( text );
		}

		/// <summary>
		/// Gets the parsed value of an string using the current parsing settings.
		/// </summary>
		/// <param name="text">The text to parse.</param>
		/// <returns>The parsed value.</returns>
		protected virtual object ParseText( string text )
		{
			if( string.IsNullOrEmpty( text ) )
			{
				return null;
			}

			return text;
		}

		/// <summary>
		/// Gets or sets a value indicating whether you ignore case when comparing values.
		/// </summary>
		protected bool BaseCompareIgnoreCase
		{
			get
			{
				return this.compareIgnoreCase;
			}

			set
			{
				if( this.compareIgnoreCase != value )
				{
					this.compareIgnoreCase = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the actual field value or the text associated with the field value to be used when grouping and sorting for a field that has a value list.
		/// </summary>
		protected CompareTarget BaseCompareTarget
		{
			get
			{
				return this.compareTarget;
			}

			set
			{
				if( this.compareTarget != value )
				{
					this.compareTarget = value;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the field is a list of values or a single value.
		/// </summary>
		protected bool BaseMultipleValues
		{
			get
			{
				return this._multipleValues;
			}

			set
			{
				if( this._multipleValues != value )
				{
					this._multipleValues = value;
					
					if( this._multipleValuesTable != null )
					{
						this._multipleValuesTable = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating what to use to compare values when sorting a field that contains a list of values.
		/// </summary>
		protected CompareTarget BaseMultipleValuesSort
		{
			get
			{
				return this.multipleValuesSort;
			}

			set
			{
				if( !Enum.IsDefined( typeof( CompareTarget ), value ) )
				{
					throw new InvalidEnumArgumentException();
				}
				
				if( this.multipleValuesSort != value )
				{
					this.multipleValuesSort = value;
				}
			}
		}

		private void _createMultipleValuesTable()
		{
			if( this._multipleValues && this._multipleValuesTable == null )
			{
				this._multipleValuesTable = new JanusTableBase( this );
			}		
		}
		
		/// <summary>
		/// Gets or sets the field data member that identifies a member of the underlying colleccion of the list of values.
		/// </summary>
		protected string BaseMultipleValuesDataMember
		{
			get
			{
				return this._multipleValuesDataMember;
			}

			set
			{
				if( this._multipleValuesDataMember != value )
				{
					this._multipleValuesDataMember = value;
					
					if( this._multipleValuesTable != null )
					{
						this._multipleValuesTable = null;
					}
				}
			}
		}

		internal IJanusTable _getMultipleValuesTable()
		{
			this._createMultipleValuesTable();
			return this._multipleValuesTable;
		}
		
		/// <summary>
		/// Gets or sets the custom group associated with the field.
		/// </summary>
		protected JanusCustomGroupBase BaseCustomGroup
		{
			get
			{
				return this._customGroup;
			}

			set
			{
				if( value != null )
				{
					if( value.CollectionOwner != this.CollectionOwner )
					{
						throw new InvalidOperationException( "The specified custom group must belong to the same table." );
					}
				}
				this._customGroup = value;
			}
		}
		
		internal void SetPropertyDescriptorFromColumn( PropertyDescriptor propertyDescriptor )
		{
			this.Initialize( propertyDescriptor );
		}

		internal void SetPropertyDescriptorFromColumn( DataTable dataTable )
		{
			if( dataTable != null && this.BaseBoundMode == ColumnBoundMode.Bound && dataTable.Columns.Contains( this._dataMember ) )
			{
				this.InitializeDataColumnProperties( dataTable.Columns[this._dataMember] );
			}
		}
		
		/// <summary>
		/// Initializes the properties with the information provided by a DataColumn.
		/// </summary>
		/// <param name="column">The column to initialize from.</param>
		protected virtual void InitializeDataColumnProperties( DataColumn column )
		{
			if( column != null )
			{
				if( !string.IsNullOrEmpty( column.Caption ) )
				{
					this.displayName = Regex.Replace( column.Caption, "(([a-z])([A-Z]))|(([A-Z])([A-Z][a-z]))", "$2$5 $3$6" );
				}
			}
		}

		internal object _getValue( JanusRow row )
		{
			return this.BaseGetValue( row );
		}
		
		internal string _getText( JanusRow row )
		{
			return this.BaseGetText( row );
		}
		
		internal object _getValueToCompare( JanusRow row )
		{
			return this.BaseGetValueToCompare( row );
		}
		
		private int CompareMultiple( object x, object y )
		{
			IList xList = x as IList;
			IList yList = y as IList;
			
			if( xList != null )
			{
				if( yList != null )
				{
					CultureInfo currentCultureInfo = this._getCultureInfo();
					
					for( int i = 0; i < xList.Count; i++ )
					{
						if( i < yList.Count )
						{
							int comparisonResult = DataUtility.Compare( currentCultureInfo, xList[i], yList[i], this.sortComparer, this.compareIgnoreCase, false );
							
							if( comparisonResult != 0 )
							{
								return comparisonResult;
							}
						}
						else
						{
							return 1;
						}
					}
					
					if( yList.Count == xList.Count )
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
			else if( yList != null )
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets an image for a field cell.
		/// </summary>
		/// <returns>The image to be displayed in the cell.</returns>
		protected virtual Image BaseGetDisplayImage()
		{
			return null;
		}

		/// <summary>
		/// Gets the <see cref="IJanusValueItemCollection" /> to be used when displaying the Janus filter editor.
		/// </summary>
		/// <returns>The JanusValueItemCollectionBase to be used when displaying the Janus filter editor.</returns>
		protected virtual JanusValueItemCollectionBase BaseGetFilterValueList()
		{
			if( this.hasValueList )
			{
				if( this.compareTarget == CompareTarget.Text )
				{
					IJanusValueItemCollection actualValueList = this.CreateValueList();
					
					foreach( IJanusValueItem valueItem in this._valueList )
					{
						actualValueList.Add( valueItem.Text, valueItem.Text );
					}
					
					actualValueList.Sort();
					
					return actualValueList as JanusValueItemCollectionBase;
				}
				else
				{
					return this._valueList;
				}
			}
			else
			{
				DataSourceManager manager;
				JanusValueItemCollectionBase valueItems;
				
				if( this.BaseTable != null )
				{
					manager = this.BaseTable.DataSourceManager as DataSourceManager;

					if( manager != null )
					{
						valueItems = this.CreateValueList();
						
						manager.LoadFieldValueList( this, valueItems );
						
						((IJanusValueItemCollection)valueItems).Sort();
						
						return valueItems;
					}
				}

				return null;
			}
		}

		internal int _compareValues( object x, object y )
		{
			if( this._multipleValues )
			{
				return this.CompareMultiple( x, y );
			}
			else
			{
				return DataUtility.Compare( DataUtility.GetCulture( this._getDataSourceManager() ), x, y, this.sortComparer, this.compareIgnoreCase, false );
			}
		}
		
		#region IJanusFieldProperties implementations

		bool IJanusField.CompareIgnoreCase
		{
			get
			{
				return this.BaseCompareIgnoreCase;
			}

			set
			{
				this.BaseCompareIgnoreCase = value;
			}
		}
		
		string IJanusField.DataMember
		{
			get
			{
				return this.BaseDataMember;
			}

			set
			{
				this.BaseDataMember = value;
			}
		}
		
		string IJanusField.DisplayName
		{
			get
			{
				return this.BaseDisplayName;
			}

			set
			{
				this.BaseDisplayName = value;
			}
		}
		
		string IJanusField.FilterEditorDisplayName
		{
			get
			{
				return this.BaseFilterEditorDisplayName;
			}

			set
			{
				this.BaseFilterEditorDisplayName = value;
			}
		}
		
		Image IJanusField.GetDisplayImage()
		{
			return this.BaseGetDisplayImage();
		}

		CompareTarget IJanusField.CompareTarget
		{
			get
			{
				return this.BaseCompareTarget;
			}

			set
			{
				this.BaseCompareTarget = value;
			}
		}
		
		bool IJanusField.MultipleValues
		{
			get
			{
				return this.BaseMultipleValues;
			}

			set
			{
				this.BaseMultipleValues = value;
			}
		}

		string IJanusField.Key
		{
			get
			{
				return this.BaseKey;
			}

			set
			{
				this.BaseKey = value;
			}
		}
	
		TypeCode IJanusField.DataTypeCode
		{
			get
			{
				return this.BaseDataTypeCode;
			}

			set
			{
				this.BaseDataTypeCode = value;
			}
		}
		
		IJanusTable IJanusField.Table
		{
			get
			{
				return this.BaseTable;
			}
		}

		string IJanusField.MultipleValuesDataMember
		{
			get
			{
				return this.BaseMultipleValuesDataMember;
			}

			set
			{
				this.BaseMultipleValuesDataMember = value;
			}
		}
		
		FormatMode IJanusField.FormatMode
		{
			get
			{
				return this.BaseFormatMode;
			}

			set
			{
				this.BaseFormatMode = value;
			}
		}
		
		string IJanusField.FormatString
		{
			get
			{
				return this.BaseFormatString;
			}

			set
			{
				this.BaseFormatString = value;
			}
		}
		
		string IJanusField.NullText
		{
			get
			{
				return this.BaseNullText;
			}

			set
			{
				this.BaseNullText = value;
			}
		}

		string IJanusField.Mask
		{
			get
			{
				return this.BaseMask;
			}

			set
			{
				this.BaseMask = value;
			}
		}
		
		IComparer IJanusField.GroupComparer
		{
			get
			{
				return this.BaseGroupComparer;
			}

			set
			{
				this.BaseGroupComparer = value;
			}
		}
		
		IJanusCustomGroup IJanusField.CustomGroup
		{
			get
			{
				return this.BaseCustomGroup;
			}

			set
			{
				this.BaseCustomGroup = ( JanusCustomGroupBase )value;
			}
		}
		
		ColumnBoundMode IJanusField.BoundMode
		{
			get
			{
				return this.BaseBoundMode;
			}

			set
			{
				this.BaseBoundMode = value;
			}
		}
				
		string IJanusField.GroupEmptyString
		{
			get
			{
				return this.BaseGroupEmptyString;
			}

			set
			{
				this.BaseGroupEmptyString = value;
			}
		}
		
		string IJanusField.GroupFormatString
		{
			get
			{
				return this.BaseGroupFormatString;
			}

			set
			{
				this.BaseGroupFormatString = value;
			}
		}
		
		FormatMode IJanusField.GroupFormatMode
		{
			get
			{
				return this.BaseGroupFormatMode;
			}

			set
			{
				this.BaseGroupFormatMode = value;
			}
		}
		
		GroupInterval IJanusField.GroupInterval
		{
			get
			{
				return this.BaseGroupInterval;
			}

			set
			{
				this.BaseGroupInterval = value;
			}
		}

		IComparer IJanusField.SortComparer
		{
			get
			{
				return this.BaseSortComparer;
			}

			set
			{
				this.BaseSortComparer = value;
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
				this.BaseFilterEditType = value;
			}
		}
		
		FilterEditType IJanusField.DefaultFilterEditType
		{
			get
			{
				return this.BaseDefaultFilterEditType;
			}
		}
		
		bool IJanusField.HasValueList
		{
			get
			{
				return this.BaseHasValueList;
			}

			set
			{
				this.BaseHasValueList = value;
			}
		}

		IJanusValueItemCollection IJanusField.ValueList
		{
			get
			{
				return this.BaseValueList;
			}
		}
		
		IJanusValueItemCollection IJanusField.GetFilterValueList()
		{
			return this.BaseGetFilterValueList();
		}

		#endregion

		internal void SetPropertyDescriptor(PropertyDescriptor propertyDescriptor)
		{
			this._PropertyDescriptor = propertyDescriptor;
		}

		#region Members the rows and the data source manager call
		internal object GetValue( JanusRow row )
		{
			return this._getValue( row );
		}

		internal object GetValue( object dataRow )
		{
			return this.GetBaseValue( dataRow );
		}

		internal void SetValue( JanusRow row, object value )
		{
			this.BaseSetValue( row, value );
		}

		internal string GetText( JanusRow row )
		{
			return this._getText( row );
		}

		internal object GetSortValue( JanusRow row )
		{
			return this._getValueToCompare( row );
		}

		internal void Attach( PropertyDescriptor propertyDescriptor )
		{
			this.SetPropertyDescriptorFromColumn( propertyDescriptor );
			this.SetPropertyDescriptor( propertyDescriptor );
		}

		internal void SetKey( string key )
		{
			this._key = key;
		}

		internal PropertyDescriptor[] GetProperties( JanusTableBase table, bool includeFields, bool includeChildLists )
		{
			DataSourceManager manager = this._getDataSourceManager();
			if( manager == null )
			{
				return null;
			}
			return manager.GetSourceProperties( table, includeFields, includeChildLists );
		}
		#endregion
	}
}
