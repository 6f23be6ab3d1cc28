/*
 * Holds the cells of one export item, writes them all inside a single XML element and registers
 * their styles.
 */
using System.Collections.Generic;
using System.Xml;

namespace Janus.Web.GridEX.Export
{
	internal class ExportItemCollection
	{
		List<ExportCell> items;
		/// <summary>
		/// Values of 0 or 1 leave every written cell index at 0.
		/// </summary>
		internal int indexOffset;
		internal ExportItemCollection() {
			items = new List<ExportCell>();
		}
		internal List<ExportCell> GetItems() {
			return items;
		}
		internal void Write(XmlTextWriter writer, string firstValue, string secondValue) {
			writer.WriteStartElement("cxgñcしていdつさ");
			for (int i = 0; i < items.Count; i++) {
				int index = 0;
				// With indexOffset 3 the cells get indices 3, 4 and 5.
				if (indexOffset > 1) {
					index = i + indexOffset;
				}
				ExportCell item = items[i];
				item.Serialize(writer, firstValue, secondValue, index);
			}
			writer.WriteEndElement();
		}
		/// <summary>
		/// Each cell's scheme is added to source, and the result is stored as the cell's
		/// StyleClass.
		/// </summary>
		internal void Update(ExportStyleList source, bool flag) {
			foreach (ExportCell item in items) {
				item.Scheme.SetIncludeFormat(flag);
				item.CheckHAlign();
				item.StyleClass = source.Add(item.Scheme);
			}
		}
	}
}
