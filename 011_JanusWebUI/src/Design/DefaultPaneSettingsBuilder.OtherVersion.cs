using System;
using System.Collections;
using System.Web.UI;

using Janus.Web.UI.Dock;

namespace Janus.Web.UI.Design
{
	/// <summary>
	/// Builder for default pane settings.
	/// </summary>
	public class DefaultPaneSettingsBuilder : ControlBuilder
	{
		protected internal Hashtable tableProperties;

		/// <summary>
		/// Create a new DefaultPaneSettingsBuilder object.
		/// </summary>
		public DefaultPaneSettingsBuilder()
		{
			tableProperties = new Hashtable();
		}

		/// <summary>
		/// Fill the mapping of tags to associated properties.
		/// </summary>
		protected virtual void FillTableProperties()
		{
			tableProperties.Add("DefaultPaneSettingsCustomStyles", typeof(UIFormatStyle));
			tableProperties.Add("DefaultPaneSettingsCustomStyle", typeof(UIFormatStyle));
			tableProperties.Add("DefaultPaneSettingsActiveStyles", typeof(UIFormatStyle));
			tableProperties.Add("DefaultPaneSettingsInactiveStyles", typeof(UIFormatStyle));
			tableProperties.Add("DefaultPaneSettingsHoverStyles", typeof(UIFormatStyle));
			tableProperties.Add("DefaultPaneSettingsStateStyles", typeof(UIStateStyles));
		}

		protected virtual Type FindPropertyType(ref string tagName)
		{
			foreach (string tag in tableProperties.Keys)
			{
				if (0 == String.Compare(tag, tagName, true))
				{
					tagName = tag;
					return (Type)tableProperties[tag];
				}
			}
			return null;
		}

		/// <summary>
		/// Prepares the nested tags for rendering.
		/// </summary>
		/// <param name="tagName">Name of nested tag.</param>
		/// <param name="attribs">Attributes of tag.</param>
		/// <returns>Type to create for nested tag.</returns>
		public override Type GetChildControlType(
			string tagName, 
			IDictionary attribs)
		{
			Type propType = FindPropertyType(ref tagName);

			if (propType != null)
			{
				
				if (propType.IsAssignableFrom(typeof(UIFormatStyle)) && !attribs.Contains("Selector"))
					attribs.Add("Selector",tagName);
			}
			else
			{
				propType = base.GetChildControlType(tagName, attribs);
			}
			return propType;
		}

		public override void Init(TemplateParser parser, 
			ControlBuilder parentBuilder, 
			Type type, 
			string tagName, 
			string id,
			IDictionary attribs)
		{
			base.Init(parser, parentBuilder, type, tagName, id, attribs);
			FillTableProperties();
		}

	}
}
