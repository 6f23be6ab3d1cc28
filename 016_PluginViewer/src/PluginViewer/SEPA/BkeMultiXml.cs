using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace PluginViewer.SEPA
{
    internal class BkeMultiXml
    {
        private const string XML_BALISE = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";

        public List<System.Xml.XmlDocument> listXmlDoc { get; private set; }
        public bool isMulti { get; private set; }
    
        public BkeMultiXml()
        {
            listXmlDoc = new List<System.Xml.XmlDocument>();
            isMulti = false;
        }

        public void LoadFile(string fileName)
        {
            string text = File.ReadAllText(fileName);
            System.Text.RegularExpressions.MatchCollection matchesDoc = System.Text.RegularExpressions.Regex.Matches(text, "<document", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            if (matchesDoc.Count > 1)
            {
                isMulti = true;

                int startIndex = 0;

                string balise = XML_BALISE;

                foreach (System.Text.RegularExpressions.Match m in matchesDoc)
                {
                    // The declaration is searched for only between the previous closing tag and
                    // this match. If none is found there, the last declaration found, or the UTF-8
                    // default, is reused.
                    int debutBalise = text.IndexOf("<?xml", startIndex, m.Index - startIndex);
                    if (debutBalise > -1)
                    {
                        int finBalise = text.IndexOf("?>", debutBalise, m.Index - debutBalise);
                        if (finBalise > debutBalise)
                        {
                            balise = text.Substring(debutBalise, finBalise - debutBalise + 2);
                        }
                    }

                    int fin = text.IndexOf("/Document>", m.Index);
                    if (fin > -1)
                    {
                        // The extra 10 characters take in "/Document>" itself, so each piece ends
                        // with its closing tag.
                        string docText = text.Substring(m.Index, fin - m.Index + 10);

                        try
                        {
                            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                            // With no resolver, LoadXml does not fetch external resources named in
                            // the text.
                            xmlDoc.XmlResolver = null;
                            xmlDoc.LoadXml(balise + docText);
                            listXmlDoc.Add(xmlDoc);
                        }
                        catch
                        {
                            // A piece that fails to parse is skipped after the message, so
                            // listXmlDoc can hold fewer documents than there were matches.
                            System.Windows.Forms.MessageBox.Show("Une erreur de lecture est survenue. Le résultat de cette édition sera incomplet.", "Erreur", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }

                    startIndex = fin;
                }
            }
            else
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.PreserveWhitespace = false;

                // In the single-document case, a parse error is not caught and reaches the caller.
                xmlDoc.LoadXml(text);
                listXmlDoc.Add(xmlDoc);
            }
        }
    }
}
