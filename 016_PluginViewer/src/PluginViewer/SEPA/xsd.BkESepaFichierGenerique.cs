/*
 * Reads XML files into pain00100102 Document objects with XmlSerializer and accumulates them in a
 * list. Each successful LoadFile call adds one entry, and a failed load adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using PluginViewer.SEPA;
using PluginViewer.SEPA.Xsd;

namespace PluginViewer.SEPA
{
    public class BkESepaFichierGenerique
    {
        List<PluginViewer.SEPA.Xsd.pain00100102.Document> _sepaFile;
        public BkESepaFichierGenerique()
        {
            _sepaFile = new List<PluginViewer.SEPA.Xsd.pain00100102.Document>();
        }

        public List<PluginViewer.SEPA.Xsd.pain00100102.Document> SepaFile
        {
            get { return _sepaFile; }
        }

        public void LoadFile(string fileName)
        {
            try
            {

                PluginViewer.SEPA.Xsd.pain00100102.Document document;

                using (FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    using (XmlReader myXmlReader = new XmlTextReader(fileStream) { XmlResolver = null })
                {
                    XmlSerializer mySerializer = new XmlSerializer(typeof(PluginViewer.SEPA.Xsd.pain00100102.Document), "");
                    document = (PluginViewer.SEPA.Xsd.pain00100102.Document)mySerializer.Deserialize(myXmlReader);
                }
                // Added only after deserialization completes, so an exception leaves the list
                // unchanged.
                _sepaFile.Add(document);
            }
            catch (Exception)
            {
                // A bare rethrow keeps the original stack trace, so file and XmlSerializer errors
                // reach the caller unchanged.
                throw;
            }
        }

    }
}
