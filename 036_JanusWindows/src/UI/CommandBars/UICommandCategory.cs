/*
 * Holds a command category's name and an arbitrary tag, and saves and restores both through the
 * Janus XML layout interface. Serialize writes the name only when it is non-empty, and writes the
 * tag with its type's full name when the tag is not a string. Deserialize reads the tag text,
 * resolves the recorded type, converts the text back, and otherwise keeps the raw string.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Design;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Represents a group of <see cref="UICommand"/>.
	/// </summary>
	[TypeConverter(typeof(UICommandCategoryConverter))]
	public class UICommandCategory : IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// Starts as empty rather than null, so a default instance serializes no name and reports
		/// an empty identifier.
		/// </summary>
		private string _categoryName = string.Empty;
		/// <summary>
		/// Initializes a new instance of the <see cref="UICommandCategory"/> class.
		/// </summary>
       public UICommandCategory()
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="UICommandCategory"/> class.
		/// </summary>
		/// <param name="category">The value of the category.</param>
		public UICommandCategory(string category)
		{
			// A null or empty category is accepted here and is simply not written by Serialize.
			this._categoryName = category;
		}

		/// <summary>
		/// Gets or sets a value that represents the name of the command category.
		/// </summary>
        [Localizable(true), DefaultValue(""), Description("Represents the name of the UICommandCategory.")]
		public string CategoryName
		{
			get { return _categoryName; }
            set
            {
                if (this._categoryName != value)
                {
                    this._categoryName = value;
                }
            }
		}

        [DefaultValue(null), Browsable(false), Editor(typeof(ObjectTypeEditor), typeof(UITypeEditor))]
        public object Tag
        {
            get { return this.tag; }
            set
            {
                if (tag != value)
                {
                    tag = value;
                }
            }
        }
        
        #region Persisting

        object tag = null;
        string IJanusXmlLayoutsSupport.Identifier
        {
            // The layout identifier is the category name itself, so it is empty for an unnamed
            // category.
            get { return this._categoryName ; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }


        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            // A missing Tag entry clears any existing tag to null.
            string tagValue = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null );
            if (tagValue != null)
            {
                string tagTypeValue = (string)JanusLayoutReader.GetPropertyValue(reader, "TagType", typeof(string), null );
                if (tagTypeValue != null)
                {
                    try
                    {
                        // Serialize stores only FullName without the assembly, so Type.GetType may
                        // fail; each loaded assembly is then searched and the first match is kept.
                        Type type = Type.GetType(tagTypeValue);
                        foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                            if (type == null) type = assembly.GetType(tagTypeValue);
                        tag = PropertyValue.ConvertValue(tagValue, type);
                    }
                    catch
                    {
                        // Any failure during resolution or conversion leaves the tag as the raw
                        // stored text.
                        tag = tagValue;
                    }
                }
                else
                {
                    tag = tagValue;
                }
            }
            else
            {
                tag = null;
            }


            this._categoryName = (string)JanusLayoutReader.GetPropertyValue(reader, "CategoryName", typeof(string), string.Empty );
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (!string.IsNullOrEmpty(this._categoryName))
            {
                info.AddValue("CategoryName", this._categoryName);
            }
            if (tag != null)
            {
                // String tags omit TagType so they round-trip unchanged; an int tag 5 writes
                // TagType "System.Int32" and Tag 5.
                if (tag.GetType() != typeof(string))
                    info.AddValue("TagType", tag.GetType().FullName);
                info.AddValue("Tag", tag);
            }
        }
        #endregion         
	}
}
