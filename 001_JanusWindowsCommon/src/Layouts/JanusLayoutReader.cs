using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Janus.Windows.Common.Layouts
{
    #region public Class JanusLayoutReader

    /// <summary>
	/// Allows to read Layout Property Values from a stream.
	/// </summary>
	/// <remarks>
	/// Layouts are divided into properties. Each is written separately and then retrieved by calling <see cref="GetValue"/>
	/// or <see cref="GetReader"/>. Layout information can also be retrieved from <see cref="JanusLayoutWriter"/> objects.
	/// To retrieve property values from this class, you must always specify the expected type. <see cref="JanusLayoutReader"/>
	/// is based on Xml content, hence it's not a validator per se: it only checks for compatibility between the Xml content
	/// and the class members. In order not to break compatibility with our already serialized content in older versions of
	/// our assemblies, this object will fail if we attempt to map double values into int variables. Because we want this to
	/// work in this specific scenario, it's specified that the conversion from double to int is a valid option.
	/// </remarks>
	public class JanusLayoutReader
	{
		#region Private Members
		private ArrayList m_properties;
		private IJanusLayout m_owner;
		#endregion

		#region Layout Information Retrieving

		/// <summary>
		/// Creates a new <see cref="JanusLayoutReader"/> based on layout string information.
		/// </summary>
		/// <param name="layout"><see cref="IJanusLayout"/> object that provides layout information.</param>
		/// <returns>A new <see cref="JanusLayoutReader"/> object containing the layout information.</returns>
		public static JanusLayoutReader FromLayout(IJanusLayout layout)
		{
			JanusLayoutReader reader = new JanusLayoutReader();
			reader.m_owner = layout;
			reader.LoadFromString(layout.LayoutString);
			return reader;
		}

        /// <summary>
        /// Creates a new <see cref="JanusLayoutReader"/> based on the <see cref="Stream"/> <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> containing the layout information.</param>
        /// <returns>A new <see cref="JanusLayoutReader"/> object containing the layout information.</returns>
        public static JanusLayoutReader FromStream(Stream stream)
		{
			var reader = new JanusLayoutReader();
			reader.LoadFromStream(stream);
			return reader;
		}

		/// <summary>
		/// Creates a new <see cref="JanusLayoutReader"/> based on the XML string <paramref name="xmlString"/>.
		/// </summary>
		/// <param name="xmlString">Xml string containing the layout information.</param>
		/// <returns>A new <see cref="JanusLayoutReader"/> object containing the layout information.</returns>
		public static JanusLayoutReader FromString(string xmlString)
		{
			var reader = new JanusLayoutReader();
			reader.LoadFromString(xmlString);
			return reader;
		}

		internal static JanusLayoutReader FromNode(XmlNode node, IJanusLayout owner)
		{
			var reader = new JanusLayoutReader();
			reader.m_owner = owner;
			reader.FromNodeChildren(node.ChildNodes);
			return reader;
		}

		/// <summary>
		/// Creates a new <see cref="JanusLayoutReader"/> based on the XML node <paramref name="parentNode"/>.
		/// </summary>
		/// <param name="parentNode">Xml node whose children contain the layout information.</param>
		/// <returns>A new <see cref="JanusLayoutReader"/> object containing the layout information.</returns>
		public static JanusLayoutReader FromParentNode(XmlNode parentNode)
		{
			var reader = new JanusLayoutReader();
			reader.FromNodeChildren(parentNode.ChildNodes);
			return reader;
		}
		#endregion

		/// <summary>
		/// Creates a new JanusLayoutReader.
		/// </summary>
		public JanusLayoutReader()
		{
			m_properties = new ArrayList();
		}

		/// <summary>
		/// Gets the number of first level properties found in the Xml.
		/// </summary>
		public int Count { get { return m_properties.Count; } }

		#region Layout Property Retrieving
        /// <summary>
        /// Gets the property value and converts it to the destination type.
        /// </summary>
        /// <param name="reader">Layout Reader object.</param>
        /// <param name="propertyName">PropertyValue name to read from xml.</param>
        /// <param name="destinationType">Type to use in return value.</param>
        /// <param name="defaultValue">Default value if the PropertyValue wasn't found.</param>
        /// <returns>The value of the property if found; otherwise, defaultValue is returned.</returns>
        /// <remarks>Reader can be null.</remarks>
        public static object GetPropertyValue(JanusLayoutReader reader, string propertyName, Type destinationType,
                                              object defaultValue)
        {
            try
            {
                PropertyValue pv = reader[propertyName];
                if (pv != null)
                {
                    object value = pv.GetValue(destinationType);
                    if (value == null && destinationType.IsValueType)
                    {
                        return defaultValue;
                    }

                    return value;
                }
                return defaultValue;
            }
            catch
            {
                return defaultValue;
            }
        }

		private void LoadFromStream(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(stream);
			FromNodeChildren(doc.ChildNodes);
		}

		private void LoadFromString(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			FromNodeChildren(doc.ChildNodes);
		}

		private void FromNodeChildren(XmlNodeList list)
		{
			foreach (XmlNode node in list)
			{
				if (node.NodeType == XmlNodeType.Element)
				{
					PropertyValue pv = PropertyValue.FromXmlNode(node, m_owner);
					m_properties.Add(pv);
				}
			}
		}

		/// <summary>
		/// Reads values from a property and deserializes them into an object.
		/// </summary>
		/// <returns>true if the propertyName could be read from the Xml.</returns>
		/// <remarks>
		/// Suppose you have a structure like this:
		/// <code>
		/// class MyTest
		/// {
		///		public string Name;
		///		public int Type;
		///		public float Height;
		///		public int Age;
		///		public bool Sex;
		///	}
		/// </code>
		/// and you have Xml information as shown below:
		/// <code>
		/// <Name type="string">Sample Name</Name>
		/// <Type type="String">4</Type>
		/// <Height type="double">1.56</Height>
		/// <Age type="int">32</Age>
		/// <Sex type="boolean">true</Sex>
		/// </code>
		/// then you can have the variable defined of type MyTest to be filled with the Xml information as follows:
		/// <code>
		/// myTest = new MyTest();
		/// DeserializeObject("myTest",myTest);
		/// </code>
		/// </remarks>
		public bool DeserializeObject(string propertyName, object targetInstance)
		{
			PropertyValue pv = this[propertyName];
			if (pv != null)
			{
				pv.DeserializeObject(targetInstance);
				return true;
			}

			return false;
		}



		/// <summary>
		/// Returns the value of a property.
		/// </summary>
		/// <param name="name">Name of the Property to retrieve.</param>
		/// <param name="destinationType">Type that will be used to convert the value of the property.</param>
		/// <returns>The value stored in the Xml converted to the specified type.</returns>
		public object GetValue(string name, Type destinationType)
        {
            PropertyValue pv = this[name];
            if (pv == null)
                throw new ArgumentException("Property '" + name + "' was not found in the layout.", "name");
            return pv.GetValue(destinationType);
        }

		/// <summary>
		/// Gets the nth element.
		/// </summary>
		public PropertyValue this[int index] { get { return (PropertyValue)m_properties[index]; } }

		/// <summary>
		/// Gets a property.
		/// </summary>
		public PropertyValue this[string propertyName]
		{
			get
			{
				foreach (PropertyValue propertyValue in m_properties)
				{
					if (string.Compare(propertyValue.Name, propertyName, StringComparison.OrdinalIgnoreCase) == 0)
						return propertyValue;
				}
				return null;
			}
        }
        #endregion
    }

    #endregion
}
