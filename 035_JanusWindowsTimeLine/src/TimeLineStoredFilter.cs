/*
 * Keeps a stored filter's key, description, tag, filter condition and current flag in the shared
 * base-class state, and saves and restores them as an XML layout. Serialize writes only values
 * that differ from their defaults. Deserialize reads each value back with a default, rebuilds a
 * typed Tag from the type name saved beside it, and creates a new TimeLineFilterCondition owned by
 * this filter. The owning TimeLine is found through the base table, not held directly.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.TimeLine.Design;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents a Stored Filter.
	/// </summary>
	public class TimeLineStoredFilter : JanusStoredFilterBase, IFilterCondition, IJanusXmlLayoutsSupport
	{
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return this.Key;
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Any value missing from the layout falls back to the default passed to GetPropertyValue,
		/// so a filter saved with only a key comes back with an empty description and IsCurrent
		/// false.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.Description = (string)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"), typeof(string), (object)global::a.apr(""));
			this.IsCurrent = (bool)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒲᓜᒬᓞᓛᓛᓎᓗᓝ"), typeof(bool), (object)false);
			this.Key = (string)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒴᓎᓢ"), typeof(string), (object)global::a.apr(""));

			string tagString = (string)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒽᓊᓐ"), typeof(string), null);
			if (tagString != null)
			{
				string tagTypeName = (string)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ"), typeof(string), null);
				if (tagTypeName != null)
				{
					// If finding the type or converting throws for any reason, the raw string is
					// kept as the Tag, so a bad type name never stops the layout from loading.
					try
					{
						Type tagType = FindTagType(tagTypeName);
						this.Tag = PropertyValue.ConvertValue(tagString, tagType);
					}
					catch
					{
						this.Tag = tagString;
					}
				}
				else this.Tag = tagString;
			}
			// A condition object is created only when one was saved; otherwise the current
			// FilterCondition is left unchanged. Its owner is set before its own values are read
			// in.
			PropertyValue cond = info[global::a.apr("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ")];
			if (cond != null)
			{
				this.FilterCondition = new TimeLineFilterCondition();
				this.FilterCondition.BaseOwner = this;
				cond.DeserializeObject(this.FilterCondition);
			}
		}

		/// <summary>
		/// Type.GetType is tried first. If it returns null, each assembly loaded in the current
		/// AppDomain is searched by that full name, and the first match wins. The result is null
		/// when nothing matches, so callers must handle a missing type.
		/// </summary>
		internal static Type FindTagType(string typeName)
		{
			Type type = Type.GetType(typeName);
			if (type != null) return type;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(typeName);
				if (type != null) return type;
			}
			return null;
		}

		/// <summary>
		/// Only non-default values are written, which pairs with the defaults used in Deserialize.
		/// For a non-string Tag, such as an int 5, the type's FullName is written too, so
		/// Deserialize can convert the text back to that type; a string Tag is written alone and
		/// comes back as a string.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (this.Description != global::a.apr("")) info.AddValue(global::a.apr("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"), this.Description);
			if (this.FilterCondition != null) info.AddValue(global::a.apr("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), this.FilterCondition);
			if (this.IsCurrent) info.AddValue(global::a.apr("ᒲᓜᒬᓞᓛᓛᓎᓗᓝ"), this.IsCurrent);
			if (this.Key != global::a.apr("")) info.AddValue(global::a.apr("ᒴᓎᓢ"), this.Key);
			if (this.Tag != null)
			{
				if (!(this.Tag is string))
				{
					info.AddValue(global::a.apr("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ"), this.Tag.GetType().FullName);
				}
				info.AddValue(global::a.apr("ᒽᓊᓐ"), this.Tag);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeLineStoredFilter"/> class.
		/// </summary>
		public TimeLineStoredFilter() : base()
		{
		}

		/// <summary>
		/// Gets or sets the key used on to id the object in a collection.
		/// </summary>
		[DefaultValue("")]
		[Description("Represents the key used to identify an object in a colletion.")]
		public string Key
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

        /// <summary>
        /// Returns or sets the description. Default is null.
        /// </summary>
        [Description("The description of the stored filter.")]
        [DefaultValue("")]
        public string Description
        {
            get
            {
                return this.BaseDescription;
            }
            set
            {
                this.BaseDescription = value;
            }
        }

        /// <summary>
        /// Gets or sets an object associated with a <see cref="FilterCondition"/>.
        /// </summary>
		[DefaultValue(null)]
        [TypeConverter(typeof(StringConverter))]
        [Description("Represents an object that contains data to associate with the field.")]
        public object Tag
        {
            get
            {
                return this.BaseTag;
            }
            set
            {
                this.BaseTag = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="FilterCondition"/> associated to this instance.
        /// </summary>
		[DefaultValue(null)]
        [Description("The TimeLineFilterCondition instance associated to this instance.")]
        [TypeConverter(typeof(FilterConditionConverter))]
        [Editor(typeof(FilterConditionEditor), typeof(UITypeEditor))]
        public TimeLineFilterCondition FilterCondition
        {
            get
            {
                return (TimeLineFilterCondition)base.BaseFilterCondition;
            }
            set
            {
				base.BaseFilterCondition = value;
            }
        }

		internal TimeLineStoredFilterCollection ParentCollection
		{
			get
			{
				return (TimeLineStoredFilterCollection)base.BaseParentCollection;
			}
			set { base.BaseSetParentCollection(value); }
		}

		/// <summary>
		/// Gets the <see cref="TimeLine"/> instance that owns this object. 
		/// </summary>
        [Browsable(false)]
		public TimeLine TimeLine
		{
			get
			{
				// Returns null while the filter is not attached to a TimeLineTable, so callers
				// must check before using the result.
				TimeLineTable dv = this.BaseTable as TimeLineTable;
				if (dv != null)
				{
					return dv.OwnerTimeLine;
				}
				return null;
			}
		}

        /// <summary>
        /// Hides the base member behind an internal property, so it cannot be reached through this
        /// type's public surface.
        /// </summary>
        internal new bool IsCurrent
        {
            get
            {
                return base.BaseIsCurrent;
            }
            set
            {
                base.BaseIsCurrent = value;
            }
        }
    }
}
