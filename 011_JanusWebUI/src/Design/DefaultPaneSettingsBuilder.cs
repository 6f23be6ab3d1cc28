/*
 * Parses the nested tags of a default pane settings element. It maps a fixed set of child tag
 * names, matched case-insensitively, to style types. For those tags it can add a "type" attribute
 * carrying the tag's canonical name, and it leaves every other tag to the base ControlBuilder. The
 * table is filled in Init, after the base has initialised.
 */
namespace Janus.Web.UI.Design
{
	using System;
	using System.Web.UI;
	using System.Collections;
	using System.Windows.Forms;
	using Janus.Web.UI.Design;
	using System.Reflection;
	
/// <summary>
	/// Summary description for DefaultPaneSettingsBuilder.
	/// </summary>
	public class DefaultPaneSettingsBuilder: ControlBuilder
	{
		/// <summary>
		/// Maps a canonical tag name to the Type that the child is built as; it is empty until Init
		/// runs FillTableProperties.
		/// </summary>
		protected internal Hashtable tableProperties;
		
		public DefaultPaneSettingsBuilder():base()
		{
			 this.tableProperties = new Hashtable();
		}
		
		protected virtual void FillTableProperties()
		{
			tableProperties.Add("AppearanceNormal", typeof(UIFormatStyle)); 
			tableProperties.Add("Focused", typeof(UIFormatStyle)); 
			tableProperties.Add("FocusedGroup", typeof(UIFormatStyle));
			tableProperties.Add("GroupCanClose", typeof(UIFormatStyle));
			tableProperties.Add("GroupNormal", typeof(UIFormatStyle));
			tableProperties.Add("States", typeof(UIStateStyles));
		}
		/// <summary>
		/// Scans the keys linearly so the match ignores case. On a match it rewrites tagName to the
		/// stored spelling, so "focused" becomes "Focused"; otherwise it returns null and leaves
		/// tagName as it was.
		/// </summary>
		protected virtual Type FindPropertyType(ref string tagName)
		{
			foreach (string property in tableProperties.Keys)
			{
				if (String.Compare(property, tagName, true) == 0)
				{
					tagName = property;
					return (Type)tableProperties[property];

				}
			}
			return null;
		}
	
		public override Type GetChildControlType(string tagName, IDictionary attribs)
		{
			Type result = FindPropertyType(ref tagName);
			if (result != null) 
			{
				// True when the mapped type is UIFormatStyle or one of its base types. For
				// example, the tag <focused> resolves to UIFormatStyle and gets attribs["type"] =
				// "Focused" unless markup already supplied a "type".
				if (result.IsAssignableFrom(typeof(UIFormatStyle)))
				{
					if (!attribs.Contains("type"))
						attribs.Add("type", tagName);
				}

			}
			else
				result = base.GetChildControlType(tagName,attribs);
			return result;
		}
		/// <summary>
		/// The base Init has to run before the table is filled; the table is needed only once the
		/// parser starts asking for child types.
		/// </summary>
		public override void Init(TemplateParser parser, ControlBuilder parentBuilder, System.Type type, string tagName, string id, IDictionary attribs)
		{
			base.Init(parser, parentBuilder, type, tagName, id, attribs);
			this.FillTableProperties();
		}
	}
}
