/*
 * Describes one data-bound field of a schedule: which data-source property it reads, how text is
 * compared, and the .NET type of its values. The source is either a custom name or, through
 * DataMemberMapping, one of the owning schedule's standard member names. The field reaches its
 * Schedule only through the collection that holds it, so while detached its settings are simply
 * stored. Changing the member, mapping or case rule drops a matching applied filter and then calls
 * SaveSchedule. Layout serialization writes only non-default values, and reading fills in the same
 * defaults for anything left out.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Schedule.Design;

namespace Janus.Windows.Schedule
{
	[TypeConverter(typeof(ScheduleFieldConverter))]
	public class ScheduleField : IJanusXmlLayoutsSupport
	{
		private string dataMember = string.Empty;

		private bool compareIgnoreCase = true;

		private DataMemberMapping dataMemberMapping = DataMemberMapping.Custom;

		/// <summary>
		/// Position in the owning collection, kept by that collection; -1 means the field is in
		/// none.
		/// </summary>
		internal int index = -1;

		internal ScheduleFieldCollection list;

		private System.TypeCode type = System.TypeCode.String;

		private Type userType;

		private string key = string.Empty;

		private bool includeInCopy;

		bool IJanusXmlLayoutsSupport.IsCollection => false;

		string IJanusXmlLayoutsSupport.CollectionElementName => null;

		string IJanusXmlLayoutsSupport.Identifier => key;

		public ScheduleField()
		{
		}

		public ScheduleField(string dataMember)
		{
			this.dataMember = dataMember;
			// Key starts equal to the member name, so the DataMember setter can keep the two in
			// step later.
			key = dataMember;
		}

		[Description("Indicates the name of a property in the data source from which the field gets its data.")]
		[Editor(typeof(DataMemberEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		public string DataMember
		{
			get
			{
				// A mapped field reports the schedule's current member name, so it follows later
				// changes to that schedule property; while detached, the stored name is returned
				// instead.
				if (dataMemberMapping != DataMemberMapping.Custom && Schedule != null)
				{
					switch (dataMemberMapping)
					{
						case DataMemberMapping.EndTimeMember:
							return Schedule.EndTimeMember;
						case DataMemberMapping.StartTimeMember:
							return Schedule.StartTimeMember;
						case DataMemberMapping.OwnerMember:
							return Schedule.OwnerMember;
						case DataMemberMapping.TextMember:
							return Schedule.TextMember;
						case DataMemberMapping.DescriptionMember:
							return Schedule.DescriptionMember;
					}
				}
				return dataMember;
			}
			set
			{
				// Assigning a name to a mapped field switches it to Custom and stores the name
				// without touching Key, even if the name is unchanged.
				if (dataMemberMapping != DataMemberMapping.Custom)
				{
					dataMemberMapping = DataMemberMapping.Custom;
					dataMember = value;
					if (Schedule != null)
					{
						if (Schedule.FilterConditionApplied != null && Schedule.FilterConditionApplied.Condition(this))
						{
							Schedule.RemoveFilter();
						}
						Schedule.SaveSchedule();
					}
					return;
				}
				if (dataMember != value)
				{
					// A key that only mirrored the old member name is cleared here so that it is
					// reset below; a key the user set differently is kept.
					if (key == dataMember)
					{
						key = string.Empty;
					}
					if (Schedule != null)
					{
						// A filter is dropped only when one is applied and its Condition returns
						// true for this field; SaveSchedule runs whenever a schedule is attached.
						if (Schedule.FilterConditionApplied != null && Schedule.FilterConditionApplied.Condition(this))
						{
							Schedule.RemoveFilter();
						}
						Schedule.SaveSchedule();
					}
					dataMember = value;
					// Example: Key "Room" and DataMember "Room", then DataMember = "Location",
					// gives Key "Location"; with Key "MyKey", Key stays "MyKey".
					if (key == string.Empty)
					{
						key = dataMember;
					}
				}
			}
		}

		[Description("Indicates whether the casing should be ignored when comparing text.")]
		[DefaultValue(true)]
		public bool CompareIgnoreCase
		{
			get
			{
				return compareIgnoreCase;
			}
			set
			{
				if (compareIgnoreCase != value)
				{
					compareIgnoreCase = value;
					if (Schedule != null)
					{
						if (Schedule.FilterConditionApplied != null && Schedule.FilterConditionApplied.Condition(this))
						{
							Schedule.RemoveFilter();
						}
						Schedule.SaveSchedule();
					}
				}
			}
		}

		[Description("Specifies to which property of a ScheduleAppointment the field is bound to.")]
		[DefaultValue(DataMemberMapping.Custom)]
		public DataMemberMapping DataMemberMapping
		{
			get
			{
				return dataMemberMapping;
			}
			set
			{
				if (dataMemberMapping != value)
				{
					dataMemberMapping = value;
					if (Schedule != null)
					{
						// This check compares the filter's Field with this field, while the other
						// setters ask the filter's Condition.
						if (Schedule.FilterConditionApplied != null && Schedule.FilterConditionApplied.Field.Equals(this))
						{
							Schedule.RemoveFilter();
						}
						Schedule.SaveSchedule();
					}
				}
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal PropertyDescriptor GetPropertyDescriptor()
		{
			try
			{
				if (Schedule != null)
				{
					// The lookup uses the stored custom name, not the mapped name returned by
					// DataMember, and ignores case; any exception from the source gives null.
					return Schedule.ScheduleSource.GetItemProperties().Find(dataMember, true);
				}
				return null;
			}
			catch
			{
			}
			return null;
		}

		[Browsable(false)]
		public int Index => index;

		private void OnPropertyChanged()
		{
			if (list != null)
			{
				list.OnFieldChanged(this, FieldEditType.Change);
			}
		}

		private void InvalidateSchedule()
		{
			if (list != null)
			{
				list.Schedule.Invalidate();
			}
		}

		[Description("Represents the TypeCode of the values in the field.")]
		[DefaultValue(System.TypeCode.String)]
		public System.TypeCode TypeCode
		{
			get
			{
				// While attached and not loading, the cached code is refreshed from the schedule
				// on every read, so the stored value matters only when detached or during loading.
				if (list != null && !list.Schedule.Loading)
				{
					type = list.Schedule.GetFieldTypeCode(this);
				}
				return type;
			}
			set
			{
				// Writes are accepted only while detached or while the schedule is loading.
				if (list != null && !list.Schedule.Loading)
				{
					throw new InvalidOperationException("The type can only be changed at design time.");
				}
				type = value;
			}
		}

		[Browsable(false)]
		public Type Type
		{
			get
			{
				// Reading TypeCode here may refresh the cached type from the schedule before the
				// switch reads it; Object with no user type gives object, Empty gives null, and
				// unlisted codes fall back to string.
				if (TypeCode == System.TypeCode.Object)
				{
					if (userType == null)
					{
						return typeof(object);
					}
					return userType;
				}
				switch (type)
				{
					case System.TypeCode.Boolean:
						return typeof(bool);
					case System.TypeCode.Byte:
						return typeof(byte);
					case System.TypeCode.Char:
						return typeof(char);
					case System.TypeCode.DateTime:
						return typeof(DateTime);
					case System.TypeCode.DBNull:
						return typeof(DBNull);
					case System.TypeCode.Decimal:
						return typeof(Decimal);
					case System.TypeCode.Double:
						return typeof(double);
					case System.TypeCode.Empty:
						return null;
					case System.TypeCode.Int16:
						return typeof(short);
					case System.TypeCode.Int32:
						return typeof(int);
					case System.TypeCode.Int64:
						return typeof(long);
					case System.TypeCode.SByte:
						return typeof(sbyte);
					case System.TypeCode.Single:
						return typeof(float);
					case System.TypeCode.String:
						return typeof(string);
					case System.TypeCode.UInt16:
						return typeof(ushort);
					case System.TypeCode.UInt32:
						return typeof(uint);
					case System.TypeCode.UInt64:
						return typeof(ulong);
					default:
						return typeof(string);
				}
			}
			set
			{
				// The check uses the cached code without refreshing it, so TypeCode must be set to
				// Object first.
				if (type != System.TypeCode.Object)
				{
					throw new InvalidOperationException("You can set the Type only when the TypeCode is TypeCode.Object, if you want to associate a .Net type with a field use the TypeCode property.");
				}
				if (userType == null || userType != value)
				{
					userType = value;
				}
			}
		}

		/// <summary>
		/// Reset and ShouldSerialize methods named after a property are picked up by component
		/// designers, so Type is persisted only when a user type exists under TypeCode.Object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetType()
		{
			if (type == System.TypeCode.Object)
			{
				userType = null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeType()
		{
			if (type == System.TypeCode.Object)
			{
				return userType != null;
			}
			return false;
		}

		[Browsable(false)]
		public Schedule Schedule
		{
			get
			{
				if (list != null)
				{
					return list.Schedule;
				}
				return null;
			}
		}

		[DefaultValue("")]
		[Description("Represents the key used to identify this object in a colletion.")]
		public string Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		[DefaultValue(false)]
		[Description("Indicates whether the value of the field is also copied when the user is copying an appointment.")]
		public bool IncludeInCopy
		{
			get
			{
				return includeInCopy;
			}
			set
			{
				includeInCopy = value;
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			// Each value falls back to the same default that Serialize skips writing, so omitted
			// entries read back unchanged.
			dataMember = (string)JanusLayoutReader.GetPropertyValue(info, "DataMemberName", typeof(string), string.Empty);
			dataMemberMapping = (DataMemberMapping)JanusLayoutReader.GetPropertyValue(info, "mapping", typeof(DataMemberMapping), DataMemberMapping.Custom);
			type = (System.TypeCode)JanusLayoutReader.GetPropertyValue(info, "TypeCode", typeof(System.TypeCode), System.TypeCode.String);
			key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);
			includeInCopy = (bool)JanusLayoutReader.GetPropertyValue(info, "IncludeInCopy", typeof(bool), false);
			string text = (string)JanusLayoutReader.GetPropertyValue(info, "fieldTypeName", typeof(string), null);
			// The stored type name is used only when the code resolves to Object; otherwise any
			// old user type is cleared.
			if (text == null || TypeCode != System.TypeCode.Object)
			{
				userType = null;
				return;
			}
			try
			{
				// If the name cannot be resolved, Type.GetType returns null and the user type
				// becomes null; any exception thrown here also leaves it null.
				Type = System.Type.GetType(text);
			}
			catch
			{
				userType = null;
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (dataMember != string.Empty)
			{
				info.AddValue("DataMemberName", dataMember);
			}
			if (dataMemberMapping != DataMemberMapping.Custom)
			{
				info.AddValue("mapping", dataMemberMapping);
			}
			if (key != string.Empty)
			{
				info.AddValue("Key", key);
			}
			if (TypeCode != System.TypeCode.String)
			{
				info.AddValue("TypeCode", type);
			}
			// The type name is written only for a user type other than object, and Deserialize
			// reads it back only under TypeCode.Object.
			if (TypeCode == System.TypeCode.Object && Type != typeof(object))
			{
				info.AddValue("fieldTypeName", Type.FullName);
			}
			if (includeInCopy)
			{
				info.AddValue("IncludeInCopy", includeInCopy);
			}
		}
	}
}
