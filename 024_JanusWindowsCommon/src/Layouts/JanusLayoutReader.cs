/*
 * Parses layout XML from a stream, a string or a node list into a flat list of PropertyValue
 * entries, one for each element at that level, and looks them up by name. Only FromLayout and
 * FromNode pass a layout on to each PropertyValue; the other factories leave it null. When a whole
 * document is loaded, its children are the declaration and the root element, so the reader ends up
 * with a single entry for the root.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;

namespace Janus.Windows.Common.Layouts
{
	/// <summary>
	/// Reads Xml produced by Layout format.
	/// </summary>
	public class JanusLayoutReader
	{
		ArrayList _properties;
		
		IJanusLayout layout;
		
		public static JanusLayoutReader FromLayout(IJanusLayout layout)
		{
			JanusLayoutReader reader = new JanusLayoutReader();
			reader.layout = layout;
			reader.Load(layout.LayoutString);
			return reader;
		}
		
		public static JanusLayoutReader FromStream(Stream stream)
		{
			JanusLayoutReader reader = new JanusLayoutReader();
			reader.Load(stream);
			return reader;
		}
		
		public static JanusLayoutReader FromString(string xmlString)
		{
			JanusLayoutReader reader = new JanusLayoutReader();
			reader.Load(xmlString);
			return reader;
		}
		
		internal static JanusLayoutReader FromNode(XmlNode node, IJanusLayout layout)
		{
			JanusLayoutReader reader = new JanusLayoutReader();
			reader.layout = layout;
			reader.Load(node.ChildNodes);
			return reader;
		}
		
		public static JanusLayoutReader FromParentNode(XmlNode parentNode)
		{
			JanusLayoutReader reader = new JanusLayoutReader();
			reader.Load(parentNode.ChildNodes);
			return reader;
		}

		public JanusLayoutReader()
		{
			_properties = new ArrayList();
		}
		
		public int Count
		{
			get { return _properties.Count; }
		}
		
		/// <summary>
		/// Returns defaultValue when the property is missing, when conversion throws, or when a
		/// value type converts to null.
		/// </summary>
		public static object GetPropertyValue(JanusLayoutReader reader, string propertyName, Type destinationType, object defaultValue)
		{
			try
			{
				PropertyValue value = reader[propertyName];
				if (value != null)
				{
					object result = value.GetValue(destinationType);
					if (result == null && destinationType.IsValueType)
						return defaultValue;
					return result;
				}
				return defaultValue;
			}
			catch
			{
				return defaultValue;
			}
		}
		
		void Load(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			doc.XmlResolver = null;
			doc.Load(stream);
			Load(doc.ChildNodes);
		}
		
		void Load(string xmlString)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xmlString);
			Load(doc.ChildNodes);
		}
		
		void Load(XmlNodeList nodes)
		{
			foreach (XmlNode node in nodes)
			{
				// Text, comments and the XML declaration are skipped, so Count counts elements
				// only.
				if (node.NodeType != XmlNodeType.Element)
					continue;
				
				PropertyValue value = PropertyValue.FromXmlNode(node, layout);
				_properties.Add(value);
			}
		}
		
		/// <summary>
		/// Fills targetInstance from the named entry and reports whether that entry existed.
		/// </summary>
		public bool DeserializeObject(string propertyName, object targetInstance)
		{
			PropertyValue layoutProperty = this[propertyName];
			if (layoutProperty != null)
			{
				layoutProperty.DeserializeObject(targetInstance);
				return true;
			}
			return false;
		}
		
		public object GetValue(string name, Type destinationType)
		{
			PropertyValue value = this[name];			
			if (value == null)
				return null;
			return value.GetValue(destinationType);
		}
		
		public PropertyValue this[int index]
		{
			get
			{
				return (PropertyValue)_properties[index];
			}
		}
		
		/// <summary>
		/// Searches in order and compares names case-insensitively. With duplicate names the first
		/// entry wins, and a missing name gives null.
		/// </summary>
		public PropertyValue this[string propertyName]
		{
			get
			{
				foreach (PropertyValue value in _properties)
				{
					if (string.Compare(value.Name, propertyName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
						return value;
				}
				return null;
			}
		}
	}
}
