using System.Collections.Generic;
using System.Text;
using iTextSharp.text.pdf;

namespace PluginViewer.Tests
{
	/// <summary>Text strings shown on the pages of a PDF, joined by spaces (table cells wrap, so tests look for short words).</summary>
	internal static class PdfText
	{
		public static string Of(byte[] pdf)
		{
			PdfReader reader = new PdfReader(pdf);
			List<string> parts = new List<string>();
			for (int page = 1; page <= reader.NumberOfPages; page++)
			{
				byte[] content = reader.GetPageContent(page);
				StringBuilder sb = null;
				int depth = 0;
				for (int i = 0; i < content.Length; i++)
				{
					char c = (char)content[i];
					if (sb == null)
					{
						if (c == '(')
						{
							sb = new StringBuilder();
							depth = 1;
						}
						continue;
					}
					if (c == '\\' && i + 1 < content.Length)
					{
						char n = (char)content[++i];
						sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n == 't' ? '\t' : n);
						continue;
					}
					if (c == '(')
						depth++;
					else if (c == ')' && --depth == 0)
					{
						parts.Add(sb.ToString());
						sb = null;
						continue;
					}
					sb.Append(c);
				}
			}
			return string.Join(" ", parts);
		}

		public static bool IsLandscape(byte[] pdf)
		{
			iTextSharp.text.Rectangle size = new PdfReader(pdf).GetPageSize(1);
			return size.Width > size.Height;
		}
	}
}
