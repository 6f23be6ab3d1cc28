using System;
using System.Web.UI;
using System.Collections;

namespace Janus.Web.GridEX.EditControls.Design
{
    internal class PRIREREL : ControlBuilder
    {

        /// <summary>
        /// This hashtables contains the filtered properties.
        /// Key = the property name.
        /// Value = the type of the property
        /// </summary>
        protected Hashtable _filteredProperties;

        public PRIREREL()
            : base()
        {
            _filteredProperties = new Hashtable();
        }

        /// <summary>
        /// Populates the _filteredProperties object.
        /// </summary>
        protected virtual void FillFilteredProperties()
        {
            //Do nothing here.
        }

        /// <summary>
        /// Returns Type of the property named tagName or null if not found.
        /// </summary>
        /// <param name="tagName">Property name</param>
        /// <returns>Specific Type or null</returns>
        protected virtual Type FindProperty(ref string tagName)
        {
            foreach (string key in _filteredProperties.Keys)
            {
                if (String.Compare(key, tagName, true) == 0)
                {
                    tagName = key;
                    return (Type)_filteredProperties[key];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the Type of the specified tagName.
        /// </summary>
        /// <param name="tagName">The name of the property</param>
        /// <param name="attribs">The attributes of the property</param>
        /// <returns>The Type of the specified tagName</returns>
        public override Type GetChildControlType(string tagName, IDictionary attribs)
        {
            Type ret = FindProperty(ref tagName);
            if (ret != null)
                return ret;
            return base.GetChildControlType(tagName, attribs);
        }

        /// <summary>
        /// Used to initialize the control builder
        /// </summary>
        /// <param name="parser">The template parser</param>
        /// <param name="parentBuilder">The control builder object that created this object</param>
        /// <param name="type">The type of the control</param>
        /// <param name="tagName">The tag name of the control</param>
        /// <param name="id">The id attribute of the control on the page</param>
        /// <param name="attribs">The attributes parsed on the control's tag</param>

        public override void Init(TemplateParser parser, ControlBuilder parentBuilder, Type type, string tagName, string id, IDictionary attribs)
        {
            base.Init(parser, parentBuilder, type, tagName, id, attribs);
            FillFilteredProperties();
        }

    }
}
