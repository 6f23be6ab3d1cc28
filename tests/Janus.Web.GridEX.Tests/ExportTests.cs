using System;
using System.Text.RegularExpressions;
using System.Xml;
using Janus.Web.UI.Tests;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// The export page (GridEX/Export.aspx): its grid of four products goes to a spreadsheet as the user asks,
	// by posting the page's form with the Export or Copy button.
	[Collection("Site")]
	public class ExportTests
	{
		SiteFixture site;

		public ExportTests(SiteFixture site)
		{
			this.site = site;
		}

		string Export(string mode, string checkedIDs = "", string selectedID = "")
		{
			string html = site.Get("GridEX/Export.aspx");
			return site.Post("GridEX/Export.aspx", html, "Mode", mode, "CheckedIDs", checkedIDs, "SelectedID", selectedID, "Export", "Export to a spreadsheet");
		}

		// The products' names in the exported cells, in order.
		static string Names(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml.Substring(xml.IndexOf("<?xml", StringComparison.Ordinal)));
			string names = "";
			foreach (XmlNode data in document.GetElementsByTagName("data"))
				if (Regex.IsMatch(data.InnerText, "^(Chair|Desk|Lamp|Shelf)$"))
					names += (names.Length == 0 ? "" : ",") + data.InnerText;
			return names;
		}

		[Fact]
		public void ExportWritesEveryRowAsASpreadsheet()
		{
			string xml = Export("AllRows");
			Assert.Contains("urn:schemas-microsoft-com:office:spreadsheet", xml);
			Assert.Equal("Chair,Desk,Lamp,Shelf", Names(xml));
			Assert.Contains("<data ss:type=\"number\">120</data>", xml);
			Assert.Contains("<data ss:type=\"dateTime\">2024-03-21T00:00:00</data>", xml);
		}

		// With the format styles asked for, the export writes every row, though the grid's rendering in the click
		// (which gathers the styles) stops at its column headers.
		[Fact]
		public void ExportWithTheFormatStylesWritesEveryRow()
		{
			string html = site.Get("GridEX/Export.aspx");
			string xml = site.Post("GridEX/Export.aspx", html, "Mode", "AllRows", "FormatStyles", "on", "Export", "Export to a spreadsheet");
			Assert.Contains("urn:schemas-microsoft-com:office:spreadsheet", xml);
			Assert.Contains(">Shelf</data>", xml);
		}

		[Fact]
		public void ExportOfCheckedRowsLeavesTheOthersOut()
		{
			Assert.Equal("Desk,Shelf", Names(Export("CheckedRows", checkedIDs: "2,4")));
		}

		[Fact]
		public void ExportOfSelectedRowsWritesTheSelectedRow()
		{
			Assert.Equal("Lamp", Names(Export("SelectedRows", selectedID: "3")));
		}

		[Fact]
		public void CopyGivesTheRowsAsTabSeparatedText()
		{
			string html = site.Get("GridEX/Export.aspx");
			string result = site.Post("GridEX/Export.aspx", html, "SelectedID", "2", "Copy", "Copy as text");
			// Text values are quoted (the page encodes the quotes).
			Assert.Matches("2\t&quot;Desk&quot;\t120", result);
			Assert.DoesNotContain("Chair", result.Substring(result.IndexOf("<pre>", StringComparison.Ordinal)));
		}
	}
}
