using System.Collections.Generic;
using System.Xml;

namespace Janus.Web.GridEX.Export
{
	internal class ExportItemCollection
	{
		List<JNSAE> items;
		internal int indexOffset;
		internal ExportItemCollection() {
			items = new List<JNSAE>();
		}
		internal List<JNSAE> GetItems() {
			return items;
		}
		internal void Write(XmlTextWriter writer, string firstValue, string secondValue) {
			writer.WriteStartElement("cxgñcしていdつさ");
			for (int i = 0; i < items.Count; i++) {
				int index = 0;
				if (indexOffset > 1) {
					index = i + indexOffset;
				}
				JNSAE item = items[i];
				item.Serialize(writer, firstValue, secondValue, index);
			}
			writer.WriteEndElement();
		}
		internal void Update(JNSBI source, bool flag) {
			foreach (JNSAE item in items) {
				item.Scheme.SetIncludeFormat(flag);
				item.CheckHAlign();
				item.StyleClass = source.Add(item.Scheme);
			}
		}
	}
}
