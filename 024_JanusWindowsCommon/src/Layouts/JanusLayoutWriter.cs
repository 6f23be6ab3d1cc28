/*
 * Collects PropertyValue entries and writes them as layout XML to a stream, a string or a layout's
 * LayoutString. Fill is the shared step, and every output path relies on it flushing the writer
 * before the result is read. StoreInLayout writes the entries once and wraps that text as raw XML
 * under a root element. It then writes again and rewrites the reference attributes in the result
 * to node paths.
 */
using System.Xml;
using System.IO;
using System.Text;
using System.Collections;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Common.Layouts
{
	/// <summary>
	/// Writes Xml in Layout format. 
	/// </summary>
	public class JanusLayoutWriter
	{
		ArrayList properties;
		
		/// <summary>
		/// When true, Fill wraps the output in an XML declaration and a document end.
		/// </summary>
		bool flag;
		
		public JanusLayoutWriter(PropertyValue root, bool isRoot)
		{
			flag = isRoot;
			properties = new ArrayList();
			AddValue(root);
		}
		
		public JanusLayoutWriter()
		{
			flag = false;
			properties = new ArrayList();
		}

		public void AddValue(string propertyName, object value)
		{
			properties.Add(new PropertyValue(propertyName, value));
		}
		
		public void AddValue(PropertyValue propertyValue)
		{
			properties.Add(propertyValue);
		}
		
		public void FillStream(Stream stream)
		{
			XmlTextWriter textWriter = new XmlTextWriter(stream, Encoding.UTF8);
			textWriter.Indentation = 4;
			textWriter.Formatting = Formatting.Indented;
			
			// Output is UTF-8, indented by four spaces, and no layout is passed to the entries.
			Fill(textWriter, null);
			textWriter.Flush();
			stream.Flush();
		}

		public static void StoreInLayout(string rootName, JanusLayoutWriter janusWriter, IJanusLayout layout)
		{
			StringWriter stream = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
			XmlTextWriter textWriter = new XmlTextWriter(stream);
			janusWriter.Fill(textWriter, layout);
			JanusLayoutWriter newWriter = new JanusLayoutWriter();
			// The first pass's text is embedded unchanged under rootName. The Flush at the end of
			// Fill is what makes stream.ToString() complete here.
			newWriter.AddValue(rootName, new RawXML(stream.ToString()));
			textWriter.Close();
			
			stream = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
			textWriter = new XmlTextWriter(stream);			
			newWriter.Fill(textWriter, null);			
			layout.LayoutString = stream.ToString();
			UpdateReferencedNodes(layout);
			textWriter.Close();
		}
		
		static void UpdateReferencedNodes(IJanusLayout layout)
		{
			// Without references, the string is left as written and is not parsed again.
			if (layout.LayoutReferences.Count == 0)
				return;

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(layout.LayoutString);
			UpdateReferencedNodes(layout.LayoutReferences, doc.ChildNodes);
			layout.LayoutString = doc.InnerXml;
		}
		
		static void UpdateReferencedNodes(JanusLayoutReferenceCollection layoutReferences, XmlNodeList childNodes)
		{
			foreach (System.Xml.XmlNode node in childNodes)
			{
				System.Xml.XmlNode referenceAttr = null;
				if (node.Attributes != null)
					referenceAttr = node.Attributes.GetNamedItem("JanusLayoutReference");
				// For a matching node, both the attribute and the reference's ReferenceId become
				// the node's path. Nodes that carry the attribute are not searched further, and
				// attribute values with no matching reference are left as they are.
				if (referenceAttr != null)
				{
					JanusLayoutReference reference = layoutReferences[referenceAttr.Value];
					if (reference != null)
					{
						referenceAttr.Value = GetNodePath(node);
						reference.ReferenceId = referenceAttr.Value;
					}
				}
				else
				{
					UpdateReferencedNodes(layoutReferences, node.ChildNodes);
				}
			}
		}
		
		static string GetNodePath(XmlNode node)
		{
			// The path runs from the root element: a Column under Columns under Layout gives
			// Layout/Columns/Column.
			if (node.ParentNode == null || node.ParentNode.NodeType == XmlNodeType.Document)
				return node.Name;
			return GetNodePath(node.ParentNode) + "/" + node.Name ;
		}
		
		public override string ToString()
		{
			MemoryStream stream = new MemoryStream();
			
			XmlTextWriter textWriter = new XmlTextWriter(stream, Encoding.UTF8);
			Fill(textWriter, null);
			
			stream.Flush();
			stream.Position = 0;
			
			StreamReader reader = new StreamReader(stream);			
			string value = reader.ReadToEnd();
			stream.Close();
			reader.Close();
			
			return value;
		}
		
		internal void Fill(XmlWriter xmlWriter, IJanusLayout layout)
		{
			if (flag)
				xmlWriter.WriteStartDocument();

			foreach (PropertyValue prop in properties)
				prop.Fill(xmlWriter, layout);

			if (flag)
				xmlWriter.WriteEndDocument(); 
				
			xmlWriter.Flush();
		}
	}
}
