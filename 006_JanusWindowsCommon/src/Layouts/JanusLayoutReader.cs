/*
 * Parses layout XML and exposes its top-level elements as PropertyValue entries that callers look
 * up by name, either reading a typed value or filling an existing object. The factory methods
 * differ only in where the XML comes from and whether a layout is kept. A reader built by
 * FromLayout or FromXmlRootNode passes that layout to every PropertyValue it creates; the other
 * factories pass null. Lookup by name is case-insensitive, and a missing name gives null, false, a
 * default or an exception depending on the method used.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;
namespace Janus.Windows.Common.Layouts {
	public class JanusLayoutReader
	{
		private JanusLayoutReader()
		{
			
		}

		/// <summary>
		/// The layout is stored before parsing because LoadLayout hands layoutEu to each
		/// PropertyValue it builds; setting it afterwards would leave those values without it.
		/// </summary>
		public static JanusLayoutReader FromLayout(IJanusLayout layout)
		{
			JanusLayoutReader goReader = new JanusLayoutReader();
			goReader.layoutEu = layout;
			goReader.LoadXML(layout.LayoutString);
			return goReader;
		}

		public static JanusLayoutReader FromStream(Stream stream)
		{
			JanusLayoutReader goReader = new JanusLayoutReader();
			goReader.LoadLayout(stream);
			return goReader;
		}

		public static JanusLayoutReader FromString(string xmlString)
		{
			JanusLayoutReader goReader = new JanusLayoutReader();
			goReader.LoadXML(xmlString);
			return goReader;
		}

		/// <summary>
		/// Reads the children of rootNode rather than a whole document, so each child element
		/// becomes its own property instead of the root becoming the only one.
		/// </summary>
		internal static JanusLayoutReader FromXmlRootNode(XmlNode rootNode, IJanusLayout layoutEu) {
			JanusLayoutReader goReader = new JanusLayoutReader();
			goReader.layoutEu = layoutEu;
			goReader.LoadLayout(rootNode.ChildNodes);
			return goReader;
		}

		public static JanusLayoutReader FromParentNode(XmlNode parentNode)
		{
			JanusLayoutReader goReader = new JanusLayoutReader();
			goReader.LoadLayout(parentNode.ChildNodes);
			return goReader;
		}

		

		IJanusLayout layoutEu;
		/// <summary>
		/// The number of properties loaded from the layout
		/// </summary>
		public Int32 Count{ get {  return properties.Count; } }

		/// <summary>
		/// Returns defaultValue both when the property is absent and when lookup or conversion
		/// throws, because the catch swallows every exception.
		/// </summary>
		public static Object GetPropertyValue(JanusLayoutReader reader, string propertyName, Type destinationType, Object defaultValue) {
			try {
				PropertyValue prop = reader[propertyName];
				if(prop != null)
					return prop.GetValue(destinationType);
				return defaultValue;

			} catch {
				return defaultValue;
			}
		}

		private void LoadLayout(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			// With a null resolver, external DTDs and entities referenced by the XML are not
			// fetched during parsing.
			doc.XmlResolver = null;
			doc.Load(stream);
			LoadLayout(doc.ChildNodes);
		}
		private void LoadXML(string xmlString) 
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xmlString);
			LoadLayout(doc.ChildNodes);
			
		}

		private void LoadLayout(XmlNodeList xmlNodes) 
		{
			// Only element nodes become properties; the XML declaration, comments, whitespace and
			// text are skipped. A parsed document has exactly one root element, so readers built
			// from a string or stream hold a single property.
			foreach(XmlNode child in xmlNodes) 
			{
				if(child.NodeType == XmlNodeType.Element) {
					PropertyValue pv = PropertyValue.FromXmlNode(child, layoutEu);
					properties.Add(pv);
				}
			}
		}

		public bool DeserializeObject(string propertyName, object targetInstance)
		{
			PropertyValue pValue = this[propertyName];
			if(pValue != null)
			{
				pValue.DeserializeObject(targetInstance);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the value of a named Property in the File
		/// </summary>
		/// <param name="name">The name assigned to the property in the file. If iteration is necessary, then the index should be
		/// appended to the property</param>
		/// <param name="destinationType">The type requested</param>
		/// <remarks>Use a StreamReader to access more complex data</remarks>
		public object GetValue(string name, Type destinationType) 
		{
			// Unlike GetPropertyValue, a missing name is treated as an error here rather than
			// yielding a default.
			PropertyValue prop = this[name];
			if(prop == null)
				throw new ArgumentException("Property '" + name + "' was not found in the layout.", "name");
			return prop.GetValue(destinationType);
		}
		
		
		public PropertyValue this[int index] { get { return (PropertyValue)properties[index]; } }
		/// <summary>
		/// This is a linear, case-insensitive invariant-culture search, so the first property with
		/// a matching name wins and null means no match.
		/// </summary>
		public PropertyValue this[string propertyName] 
		{ 
			get 
			{ 
				foreach(PropertyValue prop in properties)
					if(String.Compare(prop.Name, propertyName, true, CultureInfo.InvariantCulture) == 0)
						return prop;
				return null;
			} 
		}
		ArrayList properties = new ArrayList();
	}
}
