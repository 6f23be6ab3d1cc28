/*
 * Collects named values in insertion order and serializes them as PropertyValue output inside one
 * XML document, sent to a caller's stream, a string, or a layout's LayoutString. StoreInLayout
 * writes the values with the layout as context and wraps that text as a single raw value named
 * after the root. It then writes a second time and rewrites reference attributes, so that each
 * matching JanusLayoutReference id becomes the dotted element path where it appears.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
namespace Janus.Windows.Common.Layouts {
	public class JanusLayoutWriter
    {
        ArrayList _values = new ArrayList();
        bool first = true;

        /// <summary>
        /// Adds a new value to the layout writer
        /// </summary>
        public void AddValue(string propertyName,Object value) 
        {
            _values.Add(new PropertyValue(propertyName, value));
        }

        /// <summary>
        /// Adds a property value
        /// </summary>
        public void AddValue(PropertyValue propertyValue)
        {
            _values.Add(propertyValue);
        }

		/// <summary>
		/// Writes the File to the passed Stream using UTF-8 encoding.
		/// </summary>
        public void FillStream(Stream stream)
        {
            XmlTextWriter textWriter = new XmlTextWriter(stream, Encoding.UTF8);
			textWriter.Indentation = 4;
			// Output is indented by four spaces. The writer is flushed but not closed, so the
			// caller's stream remains open and positioned after the XML.
			textWriter.Formatting = Formatting.Indented;
            this.FillXmlWriter(textWriter, null);
            textWriter.Flush();
            stream.Flush();
        }

		/// <summary>
		/// Stores the key/value pair in layout using janusWriter
		/// </summary>
		/// <param name="rootName">The XML root name</param>
		/// <param name="janusWriter">The a JanusLayoutWriter.</param>
		/// <param name="layout">A IJanusLayout to store the xml</param>
		public static void StoreInLayout(string rootName,JanusLayoutWriter janusWriter, IJanusLayout layout) {
            
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            XmlTextWriter textWriter = new XmlTextWriter(sw);
            janusWriter.FillXmlWriter(textWriter, layout);

            // The first pass produced the inner XML. This second writer emits it once more as a
            // single value named rootName, which forms the final layout string.
            JanusLayoutWriter composerLW = new JanusLayoutWriter();
            composerLW.AddValue(rootName, new RawXML(sw.ToString()));

            textWriter.Close();

            sw = new StringWriter(CultureInfo.InvariantCulture);
            textWriter = new XmlTextWriter(sw);
            composerLW.FillXmlWriter(textWriter, null);

            layout.LayoutString = sw.ToString();
            // This must follow the LayoutString assignment because FillJanusLayout re-parses that
            // string.
            FillJanusLayout(layout);
            
            textWriter.Close();

        }

        static void FillJanusLayout(IJanusLayout layout)
        {
            // With no references the string stays as written, avoiding a second parse.
            if (layout.LayoutReferences.Count > 0)
            {
                XmlDocument mergedDoc = new XmlDocument();
                mergedDoc.LoadXml(layout.LayoutString);
                
                FillJanusLayoutRefs(layout.LayoutReferences, mergedDoc.ChildNodes);

                layout.LayoutString = mergedDoc.InnerXml;
            }
        }

        static void FillJanusLayoutRefs(JanusLayoutReferenceCollection lrc, XmlNodeList nodes)
        {
            foreach (XmlNode xValueNode in nodes)
            {
                XmlNode refIdNode = null;
                if (xValueNode.Attributes != null)
                    refIdNode = xValueNode.Attributes.GetNamedItem("Reference");
                // A node carrying a Reference attribute is not descended into; all other nodes are
                // searched recursively. When the attribute names an entry in the collection
                // (matched case-insensitively), both the attribute and that entry's ReferenceId
                // become the node's path, keeping the two matched. For example, #reference1# on
                // Appearance inside Grid under root Layout becomes Layout.Grid.Appearance.
                if (refIdNode != null)
                {
                    JanusLayoutReference iujlr = lrc[refIdNode.Value];
                    if (iujlr != null)
                    {
                        refIdNode.Value = GetInstance(xValueNode);
                        iujlr.ReferenceId = refIdNode.Value;
                    }
                }
                else
                    FillJanusLayoutRefs(lrc, xValueNode.ChildNodes);
            }
        }
        static string GetInstance(XmlNode node)
        {
            // Recursion stops at the root element, whose parent is the document, so every path
            // begins with the root element's name.
            if (node.ParentNode == null || node.ParentNode.NodeType == XmlNodeType.Document)
                return node.Name;
            return GetInstance(node.ParentNode) + "." + node.Name;
        }
        
        /// <summary>
		/// Returns the file as a string
		/// </summary>
        public override string ToString()
        {
            MemoryStream stream = new MemoryStream();
            XmlTextWriter textWriter = new XmlTextWriter(stream, Encoding.UTF8);
			
            this.FillXmlWriter(textWriter, null);

            stream.Flush();
            // The stream must be rewound before reading, or ReadToEnd returns nothing. Equal value
            // lists produce equal strings, which CreateIncrementalLayout compares to drop
            // references that did not change.
            stream.Position = 0;
            StreamReader streamReader = new StreamReader(stream);
            string s = streamReader.ReadToEnd();

            stream.Close();
            streamReader.Close();

            return s;
        }

		internal void FillXmlWriter(XmlWriter textWriter, IJanusLayout layout) 
		{
            if (first)
                textWriter.WriteStartDocument();

			// Each value serializes itself. The layout is null except during StoreInLayout's first
			// pass, where it is passed through to each value.
			foreach(PropertyValue pValue in _values) {
				pValue.Serialize(textWriter, layout);
			}
			
            if (first)
			    textWriter.WriteEndDocument();
			textWriter.Flush();
		}

	}
}
