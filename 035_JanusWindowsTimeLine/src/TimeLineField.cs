/*
 * A single timeline field: it binds to one data-source property and persists its settings as an
 * XML layout. It holds its own image, read-only, grouping-prefix, type and mapping state, and
 * passes the rest to the JanusFieldBase storage. The owning TimeLine is found through the base
 * table, and the parent TimeLineFieldCollection forwards edits to it. So redraws, image-field
 * registration and data-member resolution only take effect once the field has been added.
 * Deserialize restores the mapping before the data member, and TypeCode before Type, because each
 * later setter depends on the earlier value.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine.Data;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents field binding. An instance of this class can be bound to a column in a DataTable.
	/// </summary>
	public class TimeLineField : JanusFieldBase, IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// The field's Key serves as its identifier in the layout, so two fields with the same key
		/// cannot be told apart there.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier { get { return Key; } }

		/// <summary>
		/// A field is written as a single element; the enclosing TimeLineFieldCollection supplies
		/// the "Field" element names.
		/// </summary>
		bool IJanusXmlLayoutsSupport.IsCollection { get { return false; } }

		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		/// <summary>
		/// Each default passed to GetPropertyValue matches the value that Serialize leaves out, so
		/// an entry missing from the layout restores that default.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			CompareTarget = (FieldCompareTarget)JanusLayoutReader.GetPropertyValue(info, "CompareTarget", typeof(FieldCompareTarget), FieldCompareTarget.Value);
			// The mapping is read before DataMember because the DataMember setter forces the
			// mapping back to Custom. The explicit member name is therefore only read when the
			// mapping is Custom; otherwise UpdateDataMember takes the name from the TimeLine.
			this.DataMemberMapping = (DataMemberMapping)JanusLayoutReader.GetPropertyValue(info, "DataMemberMapping", typeof(DataMemberMapping), DataMemberMapping.Custom);
			if (this.dataMemberMapping == DataMemberMapping.Custom)
			{
				DataMember = (string)JanusLayoutReader.GetPropertyValue(info, "DataMember", typeof(string), string.Empty);
			}
			GroupEmptyString = (string)JanusLayoutReader.GetPropertyValue(info, "GroupEmptyString", typeof(string), "(none)");
			// The backing fields are written directly. The ImageIndex and ImageKey setters would
			// clear each other and redraw, and the TypeCode setter throws in update-list mode.
			this.imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageIndex", typeof(int), -1);
			this.imageKey = (string)JanusLayoutReader.GetPropertyValue(info, "ImageKey", typeof(string), "");
			this.type = (TypeCode)JanusLayoutReader.GetPropertyValue(info, "TypeCode", typeof(TypeCode), TypeCode.String);

			// Key is applied after DataMember. If the layout had no DataMember and the mapping is
			// Custom, the Key setter copies the key into the data member; for example, Key "Owner"
			// with no DataMember gives DataMember "Owner".
			Key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);
			ItemsImage = (bool)JanusLayoutReader.GetPropertyValue(info, "ItemsImage", typeof(bool), false);
			DefaultGroupFormatMode = (FormatMode)JanusLayoutReader.GetPropertyValue(info, "DefaultGroupFormatMode", typeof(FormatMode), FormatMode.UseDefault);
			DefaultGroupFormatString = (string)JanusLayoutReader.GetPropertyValue(info, "DefaultGroupFormatString", typeof(string), null);
			DefaultGroupInterval = (GroupInterval)JanusLayoutReader.GetPropertyValue(info, "DefaultGroupInterval", typeof(GroupInterval), GroupInterval.Value);
			this.groupPrefix = (string)JanusLayoutReader.GetPropertyValue(info, "DefaultGroupPrefix", typeof(string), "");
			this.readOnly = (bool)JanusLayoutReader.GetPropertyValue(info, "ReadOnly", typeof(bool), false);
			string typeFullName = (string)JanusLayoutReader.GetPropertyValue(info, "Type", typeof(string), null);
			// A concrete Type only applies to Object fields. For any other TypeCode, the stored
			// type is cleared so the getter maps the code itself.
			if (typeFullName != null && TypeCode == TypeCode.Object)
			{
				try
				{
					// If the type lookup or the setter throws, the stored type is cleared, and the
					// Type getter then reports typeof(Object).
					Type = TimeLineStoredFilter.FindTagType(typeFullName);
				}
				catch
				{
					this.type_ = null;
				}
			}
			else
			{
				this.type_ = null;
			}
			HasValueList = (bool)JanusLayoutReader.GetPropertyValue(info, "HasValueList", typeof(bool), false);
			// Value-list entries are read into the existing ValueList collection, and only when
			// HasValueList was stored as true.
			if (HasValueList)
			{
				info.DeserializeObject("ValueList", ValueList);
			}
		}

		/// <summary>
		/// Each setting is written only when it differs from the default that Deserialize assumes,
		/// so a field left at its defaults produces an almost empty element.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (CompareTarget != FieldCompareTarget.Value)
			{
				info.AddValue("CompareTarget", CompareTarget);
			}
			if (DataMember != string.Empty)
			{
				info.AddValue("DataMember", DataMember);
			}
			if (GroupEmptyString != "(none)")
			{
				info.AddValue("GroupEmptyString", GroupEmptyString);
			}
			if (this.imageIndex != -1)
			{
				info.AddValue("ImageIndex", this.imageIndex);
			}
			if (this.imageKey.Length > 0)
			{
				info.AddValue("ImageKey", this.imageKey);
			}
			if (Key != string.Empty)
			{
				info.AddValue("Key", Key);
			}
			if (this.itemsImage)
			{
				info.AddValue("ItemsImage", this.itemsImage);
			}
			if (TypeCode != TypeCode.String)
			{
				info.AddValue("TypeCode", TypeCode);
			}
			// The type is stored by its full name so that Deserialize can find it again through
			// TimeLineStoredFilter.FindTagType; a plain Object type needs no entry.
			if (TypeCode == TypeCode.Object && Type != typeof(Object))
			{
				info.AddValue("Type", Type.FullName);
			}
			if (HasValueList)
			{
				info.AddValue("HasValueList", HasValueList);
			}
			// The value list is written whenever it has entries, but Deserialize reads it back
			// only when HasValueList was also stored.
			if (ValueList != null && ValueList.Count > 0)
			{
				info.AddValue("ValueList", ValueList);
			}
			// With a Custom mapping, the DataMember written above carries the binding; any other
			// mapping is stored instead and resolved again from the TimeLine on load.
			if (this.dataMemberMapping != DataMemberMapping.Custom)
			{
				info.AddValue("DataMemberMapping", this.dataMemberMapping);
			}
			if (DefaultGroupFormatMode != FormatMode.UseDefault)
			{
				info.AddValue("DefaultGroupFormatMode", DefaultGroupFormatMode);
			}
			if (ShouldSerializeDefaultGroupFormatString())
			{
				info.AddValue("DefaultGroupFormatString", DefaultGroupFormatString);
			}
			if (DefaultGroupInterval != GroupInterval.Value)
			{
				info.AddValue("DefaultGroupInterval", DefaultGroupInterval);
			}
			if (this.groupPrefix != "")
			{
				info.AddValue("DefaultGroupPrefix", this.groupPrefix);
			}
			if (this.readOnly)
			{
				info.AddValue("ReadOnly", this.readOnly);
			}
		}

		/// <summary>
		/// May hold null; the DefaultGroupPrefix getter reports null as "".
		/// </summary>
		private string groupPrefix;

		public TimeLineField(string dataMember) : base(dataMember)
		{
			// The key starts out equal to the data member, so the field can be found by that name
			// through the collection's string indexer.
			Key = dataMember;
		}

		public TimeLineField()
		{
		}
        
		[
		Description("Determines how groups should be calculated"), 
		DefaultValue(GroupInterval.Value)
		]
		public GroupInterval DefaultGroupInterval
		{
			// The TimeLine's public GroupInterval enum is converted through DataEnumConverter to
			// and from the base class's own storage type.
			get { return Data.DataEnumConverter.ConvertToGroupInterval(BaseGroupInterval); }
			set
			{
				BaseGroupInterval = Data.DataEnumConverter.ConvertToGroupInterval(value);
			}
		}

		[
		DefaultValue(true),
		Description("Indicates whether the casing should be ignored when comparing text."),
         ]
		public bool CompareIgnoreCase
		{
			get { return BaseCompareIgnoreCase; }
			set { BaseCompareIgnoreCase = value; }
		}

		[
		Description("Determines how values will be formatted in total rows."),
		]
		public FormatMode DefaultGroupFormatMode
		{
			get { return Data.DataEnumConverter.ConvertToFormatMode(BaseGroupFormatMode); }
			set
			{
				BaseGroupFormatMode = Data.DataEnumConverter.ConvertToFormatMode(value);
			}
		}

		/// <summary>
		/// Following the ComponentModel ShouldSerialize/Reset naming pattern, the designer uses
		/// this pair in place of a DefaultValue attribute.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDefaultGroupFormatMode()
		{
			return (DefaultGroupFormatMode != FormatMode.UseDefault);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDefaultGroupFormatMode()
		{
			DefaultGroupFormatMode = FormatMode.UseDefault;
		}

		[
		Description("The format to use when rendering group row values."),
		]
		public string DefaultGroupFormatString
		{
			get { return BaseGroupFormatString; }
			set { BaseGroupFormatString = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDefaultGroupFormatString()
		{
			return DefaultGroupFormatString != "";
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDefaultGroupFormatString()
		{
			DefaultGroupFormatString = "";
		}

		[
        Description("Represents the string displayed in a group header row before the group row value."), 
        DefaultValue(null),
		]
		public string DefaultGroupPrefix
		{
			get
			{
				if (this.groupPrefix == null)
					return "";
				return this.groupPrefix;
			}
			set
			{
				// The comparison uses the raw field, so changing null to "" counts as a change and
				// triggers a redraw.
				if (value != this.groupPrefix)
				{
					this.groupPrefix = value;
					UpdateTextInAllGroupRows();
				}
			}
		}

		// The name of the property in the data source from which this object gets its data.
		[
         Description("Indicates the name of a property in the data source from which the field gets its data."),
		DefaultValue(""),
		]
		public string DataMember
		{
			get { return BaseDataMember; }
			set
			{
				// An explicit data member detaches the field from the TimeLine's member properties
				// by switching the mapping to Custom.
				this.dataMemberMapping = DataMemberMapping.Custom;
				BaseDataMember = value;
			}
		}

		internal TimeLineFieldCollection GetParentCollection()
		{
			return (TimeLineFieldCollection)BaseParentCollection;
		}
		internal void SetParentCollection(TimeLineFieldCollection collection)
		{
			BaseSetParentCollection(collection);
		}

		/// <summary>
		/// Reports this field as changed to the parent collection, which passes the edit to
		/// TimeLine.ApplyFieldEdit unless an AddRange is in progress.
		/// </summary>
		private void OnListChange()
		{
			if (GetParentCollection() != null)
			{
				GetParentCollection().OnListChange(this, EditType.Change);
			}
		}

		/// <summary>
		/// Nothing is redrawn while the field is outside a collection.
		/// </summary>
		private void InvalidateFieldView()
		{
			if (GetParentCollection() != null)
			{
				GetParentCollection().TimeLine.Invalidate();
			}
		}

		/// <summary>
		/// Group headers show the prefix, so the TimeLine is redrawn only if one of its groups is
		/// grouped by this field. The loop stops at the first match, so there is at most one
		/// Invalidate call.
		/// </summary>
		internal void UpdateTextInAllGroupRows()
		{
				if (GetParentCollection() != null)
				{
					foreach (TimeLineGroup g in TimeLine.Groups)
					{
						if (g.Field == this)
						{
							InvalidateFieldView();
							break;
						}
					}
				}
		}

		/// <summary>
		/// Indicates whether sort, find and filter operations sholud be done against the value
		/// or the display text of an item
		/// </summary>
		[
        Description("Indicates whether sort, find and filter operations sholud be done against the value or the display text of an item"),
		DefaultValue(FieldCompareTarget.Value)
		]
		public FieldCompareTarget CompareTarget
		{
			get { return Data.DataEnumConverter.ConvertToFieldCompareTarget(BaseCompareTarget); }
			set
			{
				BaseCompareTarget = Data.DataEnumConverter.ConvertToCompareTarget(value);
			}
		}

		/// <summary>
		/// Represents the text displayed in a group row when the value grouped is an empty string or null.
		/// </summary>
		[
         Description("Represents the text displayed in a group row when the value grouped is an empty string or null."),
		DefaultValue("(none)"), 
		]
		public string GroupEmptyString
		{
			get { return BaseGroupEmptyString; }
			set { BaseGroupEmptyString = value; }
		}

		private bool readOnly;

		[
		DefaultValue(false)
		]
		public bool ReadOnly
		{
			get { return this.readOnly; }
			set { this.readOnly = value; }
		}

		/// <summary>
		/// Custom means the data member is set explicitly; every other value copies the name from
		/// the matching TimeLine member property in UpdateDataMember.
		/// </summary>
		private DataMemberMapping dataMemberMapping = DataMemberMapping.Custom;
		[
        Description("Specifies to which property of a TimeLineItem the field is bound to."), 
		DefaultValue(DataMemberMapping.Custom), 
		]
		public DataMemberMapping DataMemberMapping
		{
			get { return this.dataMemberMapping; }
			set
			{
				// Only a real change re-resolves the data member.
				if (this.dataMemberMapping != value)
				{
					this.dataMemberMapping = value;
					UpdateDataMember();
				}
			}
		}

		/// <summary>
		/// Resolves a non-Custom mapping to the TimeLine's current member name. For example,
		/// StartTimeMember with TimeLine.StartTimeMember "Begin" binds the field to "Begin". It
		/// writes BaseDataMember rather than DataMember, because that setter would reset the
		/// mapping to Custom. It does nothing while the field has no TimeLine; the collection calls
		/// it again when the field is inserted.
		/// </summary>
		internal void UpdateDataMember()
		{
			if (this.TimeLine != null)
			{
				switch (dataMemberMapping)
				{
					case DataMemberMapping.Custom:
						return;
					case DataMemberMapping.EndTimeMember:
						BaseDataMember = this.TimeLine.EndTimeMember;
						return;
					case DataMemberMapping.StartTimeMember:
						BaseDataMember = this.TimeLine.StartTimeMember;
						return;
					case DataMemberMapping.DescriptionMember:
						BaseDataMember = this.TimeLine.TextMember;
						return;
					case DataMemberMapping.EstimatedStartTimeMember:
						BaseDataMember = this.TimeLine.EstimatedStartTimeMember;
						return;
					case DataMemberMapping.EstimatedEndTimeMember:
						BaseDataMember = this.TimeLine.EstimatedEndTimeMember;
						return;
				}
			}
		}
        
		private TypeCode type = TypeCode.String;
		/// <summary>
		/// Represents the TypeCode of the values in the field.
		/// </summary>
		[
        Description("Represents the TypeCode of the values in the field."),
		DefaultValue(TypeCode.String),
		]
		public TypeCode TypeCode
		{
			get { return this.type; }
			set
			{
				// In update-list mode the type comes from the bound property, so an explicit
				// TypeCode may only be set when unbound.
				if (this.TimeLine != null && this.TimeLine.UpdateListMode)
				{
					throw new InvalidOperationException("Changing 'TypeCode' is only possible in the unbound mode.");
				}
				this.type = value;
			}
		}

		private Type type_ = null;
		/// <summary>
		/// Represents a concrete type of the values in the field.
		/// </summary>
		[Browsable(false)]
        
		public Type Type
		{
			// Precedence: first the bound property's type in update-list mode, then the stored
			// concrete type for Object (or typeof(Object) when none is stored), then a fixed
			// mapping from the TypeCode. Empty yields null.
			get
			{
				TypeCode tc = this.type;
				if (TimeLine != null && TimeLine.UpdateListMode && BasePropertyDescriptor != null)
				{
					return BasePropertyDescriptor.PropertyType;
				}
				else if (tc == TypeCode.Object)
				{
					return this.type_ == null ? typeof(Object) : this.type_;
				}
				switch (tc)
				{
					case TypeCode.Boolean:
						return typeof(bool);
					case TypeCode.Byte:
						return typeof(byte);
					case TypeCode.Char:
						return typeof(char);
					case TypeCode.DateTime:
						return typeof(DateTime);
					case TypeCode.DBNull:
						return typeof(DBNull);
					case TypeCode.Decimal:
						return typeof(decimal);
					case TypeCode.Double:
						return typeof(double);
					case TypeCode.Empty:
						return null;
					case TypeCode.Int16:
						return typeof(short);
					case TypeCode.Int32:
						return typeof(int);
					case TypeCode.Int64:
						return typeof(long);
					case TypeCode.SByte:
						return typeof(sbyte);
					case TypeCode.Single:
						return typeof(float);
					case TypeCode.String:
						return typeof(string);
					case TypeCode.UInt16:
						return typeof(ushort);
					case TypeCode.UInt32:
						return typeof(uint);
					case TypeCode.UInt64:
						return typeof(ulong);
					// Every named TypeCode member is handled above, so only a value cast from
					// outside the enum falls back to string.
					default:
						return typeof(string);
				}
			}
			set
			{
				// Type can only be set after TypeCode is set to Object, which is why Deserialize
				// restores TypeCode first.
				if (TypeCode != TypeCode.Object)
				{
					throw new InvalidOperationException("Changing 'Type' is only possible when 'TypeCode' is 'Object'.");
				}
				if (this.type_ == null || this.type_ != value)
				{
					this.type_ = value;
				}
			}

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetType()
		{
            // Clearing the stored type makes the getter report typeof(Object) again; for other
            // TypeCodes the stored type is not consulted.
            if (this.TypeCode == TypeCode.Object)
                this.type_ = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeType()
		{
			return (this.TypeCode == TypeCode.Object && this.type_ != null);
		}
        
		[
         Browsable(false), 
        ]
		public TimeLine TimeLine
		{
			// The TimeLine is reached through the owning TimeLineTable and is null until the field
			// belongs to one, so callers check it before use.
			get
			{
				if (BaseTable != null)
					return ((TimeLineTable)BaseTable).OwnerTimeLine;
				return null;
			}
		}
        
		/// <summary>
		/// Indicates whether the field should have a ValueList.
		/// </summary>
		[
        Description("Indicates whether the field should have a ValueList."), 
		DefaultValue(false), 
		]
		public bool HasValueList
		{
			get { return BaseHasValueList; }
			set
			{
				BaseHasValueList = value;
			}
		}

		/// <summary>
		/// The TimeLineValueListItemCollection associated with the field.
		/// </summary>
		[
		DefaultValue(null), 
		Description("The TimeLineValueListItemCollection associated with the field."), 
		Browsable(false), 
		]
		public new TimeLineValueListItemCollection ValueList
		{
			// The cast holds because CreateValueList below is the factory the base class uses for
			// its value list.
			get { return (TimeLineValueListItemCollection)BaseValueList; }
		}

		protected override JanusValueItemCollectionBase CreateValueList()
		{
			return new TimeLineValueListItemCollection(this);
		}

		private int imageIndex = -1;
        
		[
		TypeConverter(typeof(Design.ImageIndexConverter)),
        Editor(typeof(Design.ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor)), 
		DefaultValue(-1), 
		]
		public int ImageIndex
		{
			get
			{
				return this.imageIndex;
			}
			set
			{
				// ImageIndex and ImageKey exclude each other: setting an index clears the key, so
				// the image lookups only ever find one of them set.
				if (this.imageIndex != value)
				{
					this.imageIndex = value;
					this.imageKey = "";
					InvalidateFieldView();
				}
			}
		}

		private string imageKey = "";
		
		[
		TypeConverter(typeof(Design.ImageKeyConverter)),
		Editor(typeof(Design.ImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor)), 
		DefaultValue(""), 
		]
		public string ImageKey
		{
			get
			{
				return this.imageKey;
			}
			set
			{
				// Null is stored as "" so that the Length checks in the image lookups and in
				// Serialize never meet null.
				if (value == null)
					value = "";
				if (this.imageKey != value)
				{
					this.imageKey = value;
					this.imageIndex = -1;
					InvalidateFieldView();
				}
			}
		}

		/// <summary>
		/// Resolves the item's image in the same order as GetItemImage but returns only its width.
		/// A value-list item's own Image gives its own width; a match in the ImageList gives
		/// ImageList.ImageSize.Width, which is one size for every image in the list. For example, a
		/// 16x16 ImageList that contains the field's key gives 16. It returns 0 when ItemsImage is
		/// off, when nothing matches, or when any step throws.
		/// </summary>
		internal int GetItemImageWidth(TimeLineItem item)
		{

			try
			{
				if (itemsImage)
				{

					if (HasValueList)
					{
						object value = item.GetValue(this);
						// When no value-list item matches the value, the lookup falls through to
						// the field's own key or index below.
						TimeLineValueListItem valueListItem = ValueList[value];
						if (valueListItem != null)
						{
							if (valueListItem.Image != null)
							{
								return valueListItem.Image.Width;
							}
							else
							{
								ImageList valueImage = TimeLine.ImageList;
								if (valueImage != null)
								{
									// A key is tried before an index, and an index only counts
									// when it lies within the list's bounds.
									if (valueListItem.ImageKey.Length > 0
										&& valueImage.Images.ContainsKey(valueListItem.ImageKey))
									{
										return valueImage.ImageSize.Width;
									}
									else if (valueListItem.ImageIndex >= 0 && valueListItem.ImageIndex < valueImage.Images.Count)
									{
										return valueImage.ImageSize.Width;
									}
								}
							}
						}
					}

					ImageList image = TimeLine.ImageList;
					if (image != null)
					{
						if (this.imageKey.Length > 0 && image.Images.ContainsKey(this.imageKey))
						{
							return image.ImageSize.Width;
						}
						else if (this.imageIndex >= 0 && this.imageIndex < image.Images.Count)
						{
							return image.ImageSize.Width;
						}
					}
				}
				return 0;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Picks the image that stands in for an item's own image. The value-list entry for the
		/// item's value wins: first its Image, then its ImageKey, then its ImageIndex in the
		/// TimeLine's ImageList. After that come the field's own key and index. It returns null
		/// when ItemsImage is off, when nothing matches, or on any exception.
		/// </summary>
		internal Image GetItemImage(TimeLineItem item)
		{

			try
			{
				if (itemsImage)
				{
					if (HasValueList)
					{
						object value = item.GetValue(this);
						TimeLineValueListItem valueListItem = ValueList[value];
						if (valueListItem != null)
						{
							if (valueListItem.Image != null)
							{
								return valueListItem.Image;
							}
							else
							{
								ImageList valueImage = TimeLine.ImageList;
								if (valueImage != null)
								{
									if (valueListItem.ImageKey.Length > 0
										&& valueImage.Images.ContainsKey(valueListItem.ImageKey))
									{
										return valueImage.Images[valueListItem.ImageKey];
									}
									else if (valueListItem.ImageIndex >= 0 && valueListItem.ImageIndex < valueImage.Images.Count)
									{
										return valueImage.Images[valueListItem.ImageIndex];
									}
								}
							}
						}
					}

					ImageList image = TimeLine.ImageList;
					if (image != null)
					{
						if (this.imageKey.Length > 0 && image.Images.ContainsKey(this.imageKey))
						{
							return image.Images[this.imageKey];
						}
						else if (this.imageIndex >= 0 && this.imageIndex < image.Images.Count)
						{
							return image.Images[this.imageIndex];
						}
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		private bool itemsImage;
		/// <summary>
		/// Indicates whether the image from this field will be used as the image of the item when the item has no image defined.
		/// </summary>
		[
		Description("Indicates whether the image from this field will be used as the image of the item when the item has no image defined."),
		DefaultValue(false)
		]

		public bool ItemsImage
		{
			get { return this.itemsImage; }
			set
			{
				// Only a change notifies the TimeLine. If the flag is set while the field has no
				// TimeLine, the collection registers the field when it is inserted.
				if (this.itemsImage != value)
				{
					this.itemsImage = value;
					if (this.TimeLine != null)
					{
						if (value)
						{
							this.TimeLine.SetItemsImageField(this);
						}
						else
						{
							// Turning the flag off clears the TimeLine's items-image field
							// whichever field is registered there.
							this.TimeLine.SetItemsImageField(null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Indicates a key that identifies a field in a collection.
		/// </summary>
		[
        Description("Represents the key used to identify this object in a colletion."), 
		DefaultValue(""),
		]
		public string Key
		{
			get { return BaseKey; }
			set
			{
				// The key doubles as a fallback binding. With a Custom mapping and an empty data
				// member, for example Key "Priority", the field binds to "Priority".
				// BaseDataMember is written directly so the mapping is left as it is.
				BaseKey = value;
				if ((this.dataMemberMapping == DataMemberMapping.Custom &&
					string.IsNullOrEmpty(DataMember)))
				{
					BaseDataMember = value;
				}
			}
		}

		/// <summary>
		/// Obtains or sets a custom IComparer object used on grouping values. Since grouping happens before sorting,
		/// the Group Comparer overrides any other comparer defined for sorting.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		]
		public IComparer GroupComparer
		{
			// The comparer is hidden from designer serialization and is not written by Serialize,
			// so it must be set again in code after a layout is loaded.
			get { return BaseGroupComparer; }
			set { BaseGroupComparer = value; }
		}

		protected override void Initialize(PropertyDescriptor propertyDescriptor)
		{
			// After the base class binds to the property descriptor, the field takes its TypeCode
			// from the data type the base class derived; when unbound, the TypeCode keeps its
			// existing value.
			base.Initialize(propertyDescriptor);
			if (propertyDescriptor != null)
			{
				TypeCode = this.BaseDataTypeCode;
			}
		}
	}
}
