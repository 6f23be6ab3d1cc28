// The host's list writer of this start: writes each row of a list as text (the device layer is not rebuilt).
using System.Text;
using System.Xml;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tags.Render.Helpers;

namespace ValdazaHost
{
	public class TextListRenderer : ListHelper.ListRenderer
	{
		private readonly StringBuilder _text = new StringBuilder();

		public string Text { get { return _text.ToString(); } }

		public void RenderListStart(RenderingContext ctx, ListHelper.ListData data) { }
		public void RenderListEnd(RenderingContext ctx, ListHelper.ListData data) { }
		public void RenderDefaultRow(RenderingContext ctx, ListHelper.ListData data) { _text.Append(" (no rows)"); }

		public void RenderRowStart(RenderingContext ctx, ListHelper.RowData rowData, ListHelper.ListData data)
		{
			XmlElement row = ctx.EvalContext.ThisObj as XmlElement;
			_text.Append(" [").Append(row != null ? row.GetAttribute("name") : "row " + rowData.rowIndex);
		}

		public void RenderRowEnd(RenderingContext ctx, ListHelper.RowData rowData, ListHelper.ListData data) { _text.Append("]"); }

		public void RenderCell(RenderingContext ctx, ListHelper.RowData rowData, ListHelper.CellData cellData, ListHelper.ListData data)
		{
			if (cellData.value != null) _text.Append(" ").Append(cellData.value);
		}

		public void RenderHeadersStart(RenderingContext ctx, ListHelper.ListData data) { }
		public void RenderHeadersCell(RenderingContext ctx, ListHelper.CellData cellData, ListHelper.ListData data) { }
		public void RenderHeadersEnd(RenderingContext ctx, ListHelper.ListData data) { }
		public void RenderFootersStart(RenderingContext ctx, ListHelper.ListData data) { }
		public void RenderFootersCell(RenderingContext ctx, ListHelper.CellData cellData, ListHelper.ListData data) { }
		public void RenderFootersEnd(RenderingContext ctx, ListHelper.ListData data) { }
	}
}
