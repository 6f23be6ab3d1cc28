using System.Xml;
using System.Globalization;

namespace Janus.Windows.GridEX.Export
{
    class ExcelXmlColumn
    {
        private float width;
        internal ExcelXmlColumn(float width)
        {
            if (width > 1000f)
            {
                width = 1000f;
            }
            this.width = width;
        }
        internal void a(XmlTextWriter xmlWriter, string prefix, string ns)
        {
            xmlWriter.WriteStartElement(global::a.ciu("ᒬᓘᓕᓞᓖᓗ"));
            xmlWriter.WriteAttributeString(prefix, global::a.ciu("ᒪᓞᓝᓘᒯᓒᓝ"), ns, global::a.ciu("ᒙ"));
            xmlWriter.WriteAttributeString(prefix, global::a.ciu("ᓀᓒᓍᓝᓑ"), ns, width.ToString(global::a.ciu(""), CultureInfo.InvariantCulture));
            xmlWriter.WriteEndElement();
        }
    }
}
