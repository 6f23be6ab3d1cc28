using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Janus.Windows.Common.Layouts
{
	/// <summary>
	/// Allows to write Layout Property Values into a stream.
	/// </summary>
	/// <remarks>
	/// Layouts are divided into properties. Each top level property is added to this object
	/// and then an Xml representing the property is written and output to a stream.
	/// </remarks>
	public class JanusLayoutWriter
	{
		#region Private Members
		private ArrayList m_properties;
		private bool m_isRootWriter;
		#endregion

		// The name, followed by its position, under which a collection writes each of its items.
		public const string DefaultPropertyName = "Item";

		/// <summary>
		/// Creates a new JanusLayoutWriter.
		/// </summary>
		/// <param name="root"><see cref="PropertyValue"/> that contains the information to be written to the stream.</param>
		/// <param name="isRoot">Specifies whether to write XML document header and closing node for the root items.</param>
		public JanusLayoutWriter(PropertyValue root, bool isRoot)
		{
			m_isRootWriter = isRoot;
			m_properties = new ArrayList();
			AddValue(root);
		}

		/// <summary>
		/// Creates a new JanusLayoutWriter.
		/// </summary>
		public JanusLayoutWriter()
		{
			m_isRootWriter = false;
			m_properties = new ArrayList();
		}

		/// <summary>
		/// Adds a new top level value.
		/// </summary>
		/// <param name="propertyName">Represents the XML Tag name.</param>
		/// <param name="value">Represents the value of the property.</param>
		public void AddValue(string propertyName, object value)
		{
			m_properties.Add(new PropertyValue(propertyName, value));
		}

		/// <summary>
		/// Adds a <see cref="PropertyValue"/> to the array.
		/// </summary>
		/// <param name="propertyValue"><see cref="PropertyValue"/> to add.</param>
		public void AddValue(PropertyValue propertyValue)
		{
			m_properties.Add(propertyValue);
		}
		/// <summary>
		/// Dumps the information that was previously added via <see
		/// cref="AddValue(PropertyValue)"/> or <see cref="AddValue(string,object)"/> to the <see
		/// cref="Stream"/>.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> to which to write the information.</param>
		/// <remarks>
		/// Output is in UTF8 format.  Caller is responsible for closing/or disposing of the stream.
		/// </remarks>
		public void FillStream(Stream stream)
		{
			XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
			writer.Indentation = 4;
			writer.Formatting = Formatting.Indented;
			this.Write(writer, null);
			writer.Flush();
			stream.Flush();
		}

		/// <summary>
		/// Saves all the properties to the specified reference placeholder or general placeholder.
		/// </summary>
		/// <param name="rootName">Writer root name</param>
		/// <param name="janusWriter">Writer DOM</param>
		/// <param name="layout">Layout destination</param>
		/// <remarks>References inside the layout are replaced too.</remarks>
		public static void StoreInLayout(string rootName, JanusLayoutWriter janusWriter, IJanusLayout layout)
		{
			StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
			XmlTextWriter writer = new XmlTextWriter(sw);
			janusWriter.Write(writer, layout);

			JanusLayoutWriter newRoot = new JanusLayoutWriter();
			newRoot.AddValue(rootName, new RawXML(sw.ToString()));
			writer.Close();

			sw = new StringWriter(CultureInfo.InvariantCulture);
			writer = new XmlTextWriter(sw);
			newRoot.Write(writer, null);
			layout.LayoutString = sw.ToString();

			ProcessReferences(layout);
			writer.Close();
		}

		private static void ProcessReferences(IJanusLayout layout)
		{
			if (layout.LayoutReferences.Count > 0)
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(layout.LayoutString);
				ChangeReferences(layout.LayoutReferences, doc.ChildNodes);
				layout.LayoutString = doc.InnerXml;
			}
		}

		private static void ChangeReferences(JanusLayoutReferenceCollection references, XmlNodeList nodeList)
		{            
			foreach (XmlNode node in nodeList)
			{
				XmlNode referenceNode = null;
				if (node.Attributes != null)
				{
                    referenceNode = node.Attributes.GetNamedItem(a.iq("ᒻᓎᓏᓎᓛᓎᓗᓌᓎ"));
				}
				if (referenceNode != null)
				{
					JanusLayoutReference janusReference = references[referenceNode.Value];
                    if (janusReference != null)
                    {
                        referenceNode.Value = GetCompleteName(node);
                        janusReference.ReferenceId = referenceNode.Value;
                        
                    }
				}
				else
				{
					ChangeReferences(references, node.ChildNodes);
				}
			}
		}


       

		private static string GetCompleteName(XmlNode node)
		{
			if (node.ParentNode == null || node.ParentNode.NodeType == XmlNodeType.Document)
			{
				return node.Name;
			}
            return GetCompleteName(node.ParentNode) + a.iq("ᒗ") + node.Name;

        }

		/// <summary>
		/// Returns the string representing all the stored information.
		/// </summary>
		public override string ToString()
		{
			MemoryStream mem = new MemoryStream();
			XmlTextWriter xmlWriter = new XmlTextWriter(mem, System.Text.Encoding.UTF8);
			this.Write(xmlWriter, null);
			mem.Flush();
			mem.Position = 0;
			StreamReader reader = new StreamReader(mem);
			string result = reader.ReadToEnd();
			mem.Close();
			reader.Close();
			return result;
		}

		internal void Write(XmlWriter writer, IJanusLayout owner)
		{
			if (m_isRootWriter) writer.WriteStartDocument();

			foreach (PropertyValue propertyValue in m_properties)
			{
				propertyValue.Serialize(writer, owner);
			}

			if (m_isRootWriter) writer.WriteEndDocument();

			writer.Flush();
		}
	}
}
