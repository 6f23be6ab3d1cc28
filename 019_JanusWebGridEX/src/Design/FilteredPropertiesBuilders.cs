/*
 * Control builders for the page parser that map chosen child tag names to fixed control types
 * before the base lookup runs. Init runs the base initialisation and then lets a subclass fill the
 * name-to-type table. GetChildControlType consults that table case-insensitively and falls back to
 * the base builder. The item-template builder maps ItemTemplate to a content-discarding type in
 * the designer and to GridEXTemplatePanel at run time.
 */
namespace Janus.Web.GridEX.Design
{
    using System;
    using System.Collections;
    using System.ComponentModel.Design.Serialization;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.Design;
    using Janus.Web.GridEX;

    internal class FilteredPropertiesBuilder : ControlBuilder
    {
        // Fields
        protected Hashtable filteredProperties;

        public FilteredPropertiesBuilder()
        {
            this.filteredProperties = new Hashtable();
        }

        protected virtual void FillFilteredProperties()
        {
        }

        /// <summary>
        /// Linear, case-insensitive search over the keys; on a match it rewrites tagName to the
        /// key's spelling (for example "itemtemplate" becomes "ItemTemplate") and returns the
        /// mapped type, otherwise null.
        /// </summary>
        protected virtual Type FindProperty(ref string tagName)
        {
            foreach (string s in this.filteredProperties.Keys)
            {
                if (string.Compare(s, tagName, true) == 0)
                {
                    tagName = s;
                    return (Type) this.filteredProperties[s];
                }
            }
            return null;
        }

        /// <summary>
        /// The table is filled once per Init; a second fill of the same builder would make
        /// Hashtable.Add throw on the duplicate key.
        /// </summary>
        public override void Init(TemplateParser parser, ControlBuilder parentBuilder, Type type, string tagName, string id, IDictionary attribs)
        {
            base.Init(parser, parentBuilder, type, tagName, id, attribs);
            this.FillFilteredProperties();
        }

        /// <summary>
        /// Mapped names win over the base lookup; the rewritten tagName stays local to this call.
        /// </summary>
        public override Type GetChildControlType(string tagName, IDictionary attribs)
        {
            Type retType = this.FindProperty(ref tagName);
            if (retType != null)
            {
                return retType;
            }
            return base.GetChildControlType(tagName, attribs);
        }
    }

    internal class ItemTemplateControlBuilder : FilteredPropertiesBuilder
    {
        // Methods
        public ItemTemplateControlBuilder()
        {
        }

        /// <summary>
        /// Exactly one entry is added, and its type depends on whether parsing happens in the
        /// designer.
        /// </summary>
        protected override void FillFilteredProperties()
        {
            if (base.InDesigner)
            {
                base.filteredProperties.Add("ItemTemplate", typeof(DesignTimeTemplateContent));
            }
            else
            {
                base.filteredProperties.Add("ItemTemplate", typeof(GridEXTemplatePanel));
            }
        }
    }
}
