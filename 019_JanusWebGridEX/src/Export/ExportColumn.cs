using System.Globalization;
using System.Xml;

namespace Janus.Web.GridEX.Export
{
	/// <summary>
	/// A column of the exported sheet: its width, written before the rows of the table.
	/// </summary>
	internal class ExportColumn
	{
		private float width;

		internal ExportColumn(float width)
		{
			this.width = width;
		}

		internal float Width
		{
			get { return width; }
		}

		internal void WriteToExcel(XmlTextWriter writer, string prefix, string ns)
		{
			writer.WriteStartElement(prefix, "Column", ns);
			if (width > 0)
				writer.WriteAttributeString(prefix, "Width", ns, width.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
	}
}
