/*
 * Base ControlBuilder that resolves child tags through a name-to-type table, which derived
 * builders fill in by overriding FillFilteredProperties. Init calls that override after the base
 * initialisation. GetChildControlType then returns the mapped type for a tag matched
 * case-insensitively, and falls back to the default ControlBuilder lookup for any other tag.
 * It is public because the public panel builders derive from it (their first form names it
 * UIPanelBaseBuilder, with tableProperties and FillTableProperties).
 */
namespace Janus.Web.UI.Design
{
	using System;
	using System.Web.UI;
	using System.Collections;
	
	///	<summary>
	///	Provides a base implementation of <see cref="ControlBuilder" /> that indicates whether a property can be persisted
	///	as a child control or as an attribute.
	///	</summary>
	public class FilteredPropertiesBuilder: ControlBuilder
	{
		/// <summary>
		/// Empty here; filled only by overrides of FillFilteredProperties during Init.
		/// </summary>
		protected Hashtable filteredProperties;
		
		public FilteredPropertiesBuilder():base()
		{
			 this.filteredProperties = new Hashtable();
		}
		
		protected virtual void FillFilteredProperties()
		{
			
		}
		
		/// <summary>
		/// Compares every key case-insensitively. On a match it rewrites the caller's tagName to
		/// the stored spelling and returns the mapped type; otherwise it returns null.
		/// </summary>
		protected virtual Type FindProperty(ref string tagName)
		{
			foreach (string property in this.filteredProperties.Keys)
			{
				if (String.Compare(property, tagName, true) == 0)
				{
					tagName = property;
					return (Type)this.filteredProperties[property];

				}
			}
			return null;
		}
		
		///	<summary>
		///	Returns the type that should be used to instantiate a child control in the 
		///	type hierarchy to which this control is attached.
		///	</summary>
		public override Type GetChildControlType(string tagName, IDictionary attribs)
		{
			// The rewritten tag name stays local to this call; only the type is returned to the
			// parser.
			Type result = FindProperty(ref tagName);
			if (result != null)	return result;
			return base.GetChildControlType(tagName, attribs);
		}
		
		///	<summary>
		///	Initializes the <see cref="ControlBuilder" />.
		///	</summary>
		public override void Init(TemplateParser parser, ControlBuilder parentBuilder, System.Type type, string tagName, string id, IDictionary attribs)
		{
			base.Init(parser, parentBuilder, type, tagName, id, attribs);
			this.FillFilteredProperties();
		}
	}

}
