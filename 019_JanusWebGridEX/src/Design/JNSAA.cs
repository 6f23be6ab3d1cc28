/*
 * Maps child tag names found under the grid's markup to the types the page parser should build for
 * them. Init runs the base setup and then FillTableProperties, which fills a shared name-to-type
 * table. GetChildControlType then looks up each child tag case-insensitively through
 * FindPropertyType and returns the mapped type, adding attributes on the way for some types. Tags
 * with no entry go to the base ControlBuilder. Init must come before any lookup, since until then
 * the table is empty and every tag falls through to the base.
 */
using System;
using System.Web.UI;
using System.Collections;

namespace Janus.Web.GridEX.Design
{
	internal class JNSAA : ControlBuilder
    {
        /// <summary>
        /// Keys are the strings returned by a.asl and values are Type objects. Lookup goes through
        /// FindPropertyType rather than the indexer, so key case does not need to match.
        /// </summary>
        Hashtable _propertyTypes;

        public JNSAA() : base()
        {
            // The table starts empty and is filled in Init, not here.
            _propertyTypes = new Hashtable();
        }

        /// <summary>
        /// Called once per Init. Hashtable.Add throws on a duplicate key, so each name may appear
        /// only once and a second call on the same instance would fail. Because the method is
        /// virtual, an override can change the set.
        /// </summary>
        protected virtual void FillTableProperties()
        {
            _propertyTypes.Add(a.asl("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒮᓍᓒᓝᓘᓛᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒯᓒᓕᓝᓎᓛᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒯᓘᓌᓞᓜᒬᓎᓕᓕᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒰᓛᓘᓞᓙᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒰᓛᓘᓞᓙᒲᓗᓍᓎᓗᓝᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒰᓛᓘᓞᓙᒻᓘᓠᒲᓗᓍᓎᓗᓝᒳᓞᓗᓌᓝᓒᓘᓗᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒷᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒹᓊᓐᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒼᓎᓕᓎᓌᓝᓎᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));

            _propertyTypes.Add(a.asl("ᒬᓊᓕᓕᒫᓊᓌᓔᒬᓕᓒᓎᓗᓝᒼᓒᓍᓎᒽᓎᓖᓙᓕᓊᓝᓎᓜ"), typeof(GridEXCallBackClientSideTemplates));
            _propertyTypes.Add(a.asl("ᒬᓕᓒᓎᓗᓝᒮᓟᓎᓗᓝᓜ"), typeof(GridEXClientEvents));
            _propertyTypes.Add(a.asl("ᒹᓊᓐᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒼᓎᓝᓝᓒᓗᓐᓜ"), typeof(GridEXPageNavigatorSettings));
            _propertyTypes.Add(a.asl("ᒼᓌᓛᓘᓕᓕᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXScrollBarFormatStyle));
            _propertyTypes.Add(a.asl("ᒻᓘᓘᓝᒽᓊᓋᓕᓎ"), typeof(GridEXTable));

            _propertyTypes.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒭᓛᓘᓙᒭᓘᓠᓗ"), typeof(GridEXDropDown));
            _propertyTypes.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            _propertyTypes.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒵᓊᓢᓘᓞᓝ"), typeof(GridEXLayout));
            _propertyTypes.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒼᓝᓘᓛᓎᓍᒫᓞᓒᓕᓝᒲᓗᒽᓎᓡᓝ"), typeof(GridEXStoredBuiltInText));
            _propertyTypes.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒼᓝᓘᓛᓎᓍᒼᓌᓑᓎᓖᓎᒲᓝᓎᓖ"), typeof(StoredSchemeItem));
        }

        protected virtual Type FindPropertyType(ref string tagName)
        {
            // Linear scan with a case-insensitive compare, so "Foo" and "FOO" both match a key
            // "Foo". The first match in Hashtable enumeration order wins.
            foreach (string name in _propertyTypes.Keys)
            {
                if (string.Compare(name, tagName, true) == 0)
                {
                    // Writes the key's own spelling back through ref, so callers see the canonical
                    // tag name.
                    tagName = name;
                    return (Type)_propertyTypes[name];
                }
            }
            return null;
        }

        public override Type GetChildControlType(string tagName, IDictionary attribs)
        {
            Type type = FindPropertyType(ref tagName);
            if (type != null)
            {
                // True only when the mapped type is GridEXFormatStyle or one of its base types.
                if (type.IsAssignableFrom(typeof(GridEXFormatStyle)))
                {
                    // The canonical tag name is added only when the markup has not set this
                    // attribute itself, which keeps explicit values and avoids a duplicate-key
                    // Add.
                    if (!attribs.Contains(a.asl("ᒷᓊᓖᓒᓗᓐᒹᓛᓘᓙᓎᓛᓝᓢ")))
                        attribs.Add(a.asl("ᒷᓊᓖᓒᓗᓐᒹᓛᓘᓙᓎᓛᓝᓢ"), tagName);
                }
                else if (type.IsAssignableFrom(typeof(GridEXLayout)) && InDesigner)
                {
                    // The cast yields null when the attribute is absent, and the Length check also
                    // skips an empty value.
                    string layout = (string)attribs[a.asl("ᒭᓊᓝᓊᒼᓘᓞᓛᓌᓎ")];
                    if (layout != null && layout.Length != 0)
                    {
                        string ly = layout;
                        ly = ly.Replace(a.asl("ᒥᒎᒌ"), string.Empty);
                        ly = ly.Replace(a.asl("ᒎᒧ"), string.Empty);
                        ly = ly.Trim();
                        // The value is copied only after removing two substrings and trimming it.
                        // The original attribute is left as it was.
                        attribs.Add(a.asl("ᒫᓒᓗᓍᓒᓗᓐᒮᓡᓙᓛᓎᓜᓜᓒᓘᓗ"), ly);
                    }
                }
                // Mapped types are returned whether or not either branch above ran.
                return type;
            }
            return base.GetChildControlType(tagName, attribs);
        }

		public override void Init(TemplateParser parser, ControlBuilder parentBuilder, Type type, string tagName, string id, IDictionary attribs)
		{
			base.Init (parser, parentBuilder, type, tagName, id, attribs);
			FillTableProperties();
		}
	}
}
