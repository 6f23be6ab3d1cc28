/*
 * Holds one saved filter: a key, a description, an arbitrary tag and one ScheduleFilterCondition
 * that it claims as its container. A ScheduleStoredFilterCollection attaches the filter through
 * SetStoredFilterCollection and maintains its index, and the Schedule property is reached through
 * that collection. Through IJanusXmlLayoutsSupport it writes only values that differ from the
 * field defaults and reads them back. The tag is stored with its type name so that a non-string
 * tag can be converted back on load.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Schedule.Design;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents a stored filter for a Schedule.
	/// </summary>
	[TypeConverter( typeof( ScheduleStoredFilterConverter ) )]
	public class ScheduleStoredFilter : ScheduleObject, IFilterCondition, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, IConditionContainer
	{
		/// <summary>
		/// Stays -1 while the filter is detached; the owning collection assigns the position on
		/// insert, renumbers after removals and resets it to -1 when the filter leaves.
		/// </summary>
		internal int				index		= -1;
		private string				key			= "";
		private string				description	= "";
		private object				tag			= null;
		private ScheduleFilterCondition filterCondition	= null;
		/// <summary>
		/// Null while detached; the collection's OnInsert refuses a filter whose owner is already
		/// set, so a filter belongs to at most one collection.
		/// </summary>
		private ScheduleStoredFilterCollection storedFilterCollection;
		/// <summary>
		/// Set from outside and read by the collection on remove or clear: a deleted filter that is
		/// the schedule's current FilterCondition makes the schedule's filter null.
		/// </summary>
		private bool isDeleted;
		

		/// <summary>
		/// Initializes a new instance of the <see cref="ScheduleStoredFilter" /> class. 
		/// </summary>
		public ScheduleStoredFilter ()
		{
		}

		/// <summary>
		/// Gets or sets the key name used to identify a stored filter in the stored filters collection.
		/// </summary>
		[Description("Represents the key used to identify an object in a colletion.")]
		[DefaultValue("")]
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


		/// <summary>
		/// Gets an integer representing the index of the stored filter in the stored filters collection.
		/// </summary>
		[Browsable(false)]
		public int Index 
		{
			get 
			{
				return index; 
			}
		}


		/// <summary>
		/// Gets or sets the description for this stored filter.
		/// </summary>
		[DefaultValue("")]
		[Description("Specifies the description of the stored filter")]
		public string Description 
		{
			get 
			{
				return description; 
			}

			set 
			{
				description = value; 
			}
		}

		/// <summary>
		/// Gets or sets additional information associated with this stored filter.
		/// </summary>
		[Description("Represents an object that contains data to associate with the ScheduleStoredFilter class.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		public object Tag 
		{
			get 
			{
				return tag; 
			}

			set 
			{
				tag = value; 
			}
		}

		/// <summary>
		/// Gets or sets the FilterCondition associated to this instance
		/// </summary>
		[DefaultValue(null)]
		[TypeConverter(typeof(FilterConditionConverter))]
		[Editor(typeof(FilterConditionEditor), typeof(UITypeEditor))]
		[Description("The ScheduleFilterCondition associated to this instance.")]
		public ScheduleFilterCondition FilterCondition
		{
			get 
			{ 
				return filterCondition; 
			}
			set
			{
				// Any condition whose container is already set is rejected, whether it is nested
				// in another condition or owned by another stored filter.
				if (value != null && value.container != null)
					throw new InvalidOperationException("Cannot assign a nested filter condition to a stored filter ");
				// Only a different, non-null condition gets its container pointed at this filter;
				// assigning null just detaches the reference.
				if (value != filterCondition) {
					filterCondition = value;
					if (filterCondition != null) {
						filterCondition.container = this;
					}
				}
			}
		}

		internal ScheduleStoredFilterCollection GetStoreFilterCollection()
		{
			return storedFilterCollection;
		}

		internal void SetStoredFilterCollection(ScheduleStoredFilterCollection value)
		{
			storedFilterCollection = value;
		}

		/// <summary>
		/// Gets the Schedule which holds this stored filter.
		/// </summary>
		[Browsable(false)]
		public Schedule Schedule
		{ 
			get 
			{ 
				// Returns null until the filter has been added to a collection.
				if (storedFilterCollection != null)
					return storedFilterCollection.Schedule;
				return null;
			}
		}

		internal bool GetIsDeleted()
		{
			return isDeleted;
		}

		internal void SetIsDeleted(bool value)
		{
			isDeleted = value;
		}

		#region IJanusXmlLayoutsSupport Members
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
		{
			// The layout identifies each stored filter by its Key.
			get { return Key; }
		}

		bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}
		
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize( Janus.Windows.Common.Layouts.JanusLayoutReader info )
		{
			// Description, IsDeleted and Key fall back to "", false and "" when absent. Tag and
			// Condition are only assigned when present, so otherwise they keep their current
			// values.
			this.description = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info,"Description",typeof(string),"");
			this.isDeleted = (bool) Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info,"IsDeleted",typeof(bool),false);
			this.key = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info,"Key",typeof(string),"");
			// When a TagType name was saved, the string is converted to that type; any exception
			// during the lookup or conversion leaves the raw string as the tag.
			string tagString = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info,"Tag",typeof(string),null);
			if(tagString != null ) {
				string tagTypeString = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info,"TagType",typeof(string),null);
				if(tagTypeString != null ) {
					try {
						Type tagType = Type.GetType( tagTypeString );
						this.tag = Janus.Windows.Common.Layouts.PropertyValue.ConvertValue( tagString, tagType );
					} catch {
						this.tag = tagString;
					}
				} else {
					this.tag = tagString;
				}
			}
			PropertyValue cValue = info["Condition"];
			if(cValue != null ) {
				filterCondition = new ScheduleFilterCondition();
				// The container is set before DeserializeObject, so the condition is already
				// attached while its contents load. The property setter and its nested-condition
				// check are bypassed here.
				filterCondition.container = this;
				cValue.DeserializeObject( filterCondition );
			}
		}
		
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize( Janus.Windows.Common.Layouts.JanusLayoutWriter info )
		{
			// Each value is written only when it differs from the default that Deserialize uses.
			// For example, an integer tag of 5 writes TagType "System.Int32" plus Tag, while a
			// string tag writes no TagType and so loads back as a string.
			if( description != "" )
				info.AddValue( "Description", this.description );
			if(filterCondition != null)
				info.AddValue("Condition", this.filterCondition );
			if( isDeleted )
				info.AddValue( "IsDeleted", this.isDeleted );
			if( key != "" )
				info.AddValue( "Key", this.key );
			if( tag != null ) {
				if(!(tag is string))
					info.AddValue( "TagType", this.tag.GetType().FullName );
				info.AddValue( "Tag", this.tag );
			}
		}
 		#endregion
	}
}
