using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using Xunit;

namespace Janus.Windows.GridEX.Tests
{
	// The jobs of the stand-alone edit controls, the exporter and the print document.
	public partial class GridEXTests
	{
		// Controls made while a timer closes the trial notice their licence check shows, on a shown form.
		private void ShowWithNoticesClosed(params Func<Control>[] makers)
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate { CloseOpenNotices(); };
			timer.Start();
			form = new Form();
			form.ClientSize = new Size(420, 320);
			try
			{
				FlowLayoutPanel row = new FlowLayoutPanel();
				row.Dock = DockStyle.Fill;
				foreach (Func<Control> make in makers)
					row.Controls.Add(make());
				form.Controls.Add(row);
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			form.Show();
			Application.DoEvents();
		}

		[Fact]
		public void EditControlsHoldTheValuesTheyAreGivenWithinTheirRange()
		{
			IntegerUpDown upDown = null;
			NumericEditBox numeric = null;
			ShowWithNoticesClosed(
				delegate { upDown = new IntegerUpDown(); upDown.Maximum = 10; upDown.Value = 5; return upDown; },
				delegate { numeric = new NumericEditBox(); numeric.Value = 12.5m; return numeric; });

			Assert.Equal(5, upDown.Value);
			Assert.Throws<ArgumentOutOfRangeException>(delegate { upDown.Value = 11; });
			Assert.Equal(5, upDown.Value);
			Assert.Equal(12.5m, Convert.ToDecimal(numeric.Value));

			// An empty list up-down whose range leaves zero out takes a value within its range when nulls are turned off.
			upDown.UpDownStyle = UpDownStyle.UpDownList;
			upDown.Minimum = 5;
			upDown.NullBehavior = NumericEditNullBehavior.AllowNull;
			upDown.BindableValue = null;
			upDown.NullBehavior = NumericEditNullBehavior.NoNulls;
			Assert.Equal(5, upDown.Value);
		}

		[Fact]
		public void EditControlsTakeTheirValuesFromClicksAndTyping()
		{
			IntegerUpDown upDown = null;
			NumericEditBox numeric = null;
			NumericEditBox negative = null;
			EditBox edit = null;
			ShowWithNoticesClosed(
				delegate { upDown = new IntegerUpDown(); upDown.Value = 5; return upDown; },
				delegate { numeric = new NumericEditBox(); return numeric; },
				delegate { negative = new NumericEditBox(); negative.AllowParentheses = TriState.True; return negative; },
				delegate { edit = new EditBox(); return edit; });

			// The up button is the upper half of the buttons at the up-down's right end.
			ClickAt(upDown, new Point(upDown.Width - 6, 4));
			ClickAt(numeric, new Point(10, numeric.Height / 2), "key ctrl+a type 42.5");
			ClickAt(edit, new Point(10, edit.Height / 2), "type hello");
			// A number box that takes parentheses reads a number typed in them as negative.
			ClickAt(negative, new Point(10, negative.Height / 2), "key ctrl+a type (12)");

			Assert.Equal(6, upDown.Value);
			Assert.Equal(42.5m, Convert.ToDecimal(numeric.Value));
			Assert.Equal(-12m, Convert.ToDecimal(negative.Value));
			Assert.Equal("hello", edit.Text);
		}

		[Fact]
		public void MaskEditGivesTheSelectedPartOfAPartlyFilledMask()
		{
			MaskEdit mask = null;
			ShowWithNoticesClosed(delegate { mask = new MaskEdit(); mask.Mask = "|||-|||"; return mask; });

			ClickAt(mask, new Point(10, mask.Height / 2), "key Home type 1");
			mask.Select(0, 5);

			Assert.Equal("1__-_", mask.SelectedText);
		}

		[Fact]
		public void ExporterWritesTheGridsColumnsAndRowsAsSpreadsheetXml()
		{
			GridEX grid = CreateShownGrid();
			grid.DataSource = CreateCustomers();
			grid.DataMember = "Customers";
			grid.RetrieveStructure();
			// A custom number format without a percent sign: the spreadsheet shows the plain number.
			grid.RootTable.Columns["Id"].FormatString = "0.00";
			Application.DoEvents();

			GridEXExporter exporter = new GridEXExporter();
			exporter.GridEX = grid;
			MemoryStream stream = new MemoryStream();
			exporter.Export(stream);
			string xml = Encoding.UTF8.GetString(stream.ToArray());

			Assert.Contains("Workbook", xml);
			Assert.Contains("Name", xml);
			Assert.Contains("Alpha", xml);
			Assert.Contains("Gamma", xml);
			Assert.Contains("NumberFormat", xml);
			Assert.DoesNotContain("Percent", xml);
			// The spreadsheet holds a named worksheet with the rows in its table.
			int sheet = xml.IndexOf("<o:Worksheet o:Name=\"");
			int table = xml.IndexOf("<Table>");
			Assert.True(sheet >= 0 && sheet < table);
			Assert.True(table < xml.IndexOf("Alpha") && xml.IndexOf("Alpha") < xml.IndexOf("</Table>"));
			Assert.True(xml.IndexOf("</Table>") < xml.IndexOf("</o:Worksheet>"));
		}

		[Fact]
		public void ExporterInCheckedRowsModeWritesOnlyTheCheckedRows()
		{
			GridEX grid = CreateBoundCustomers();
			grid.GetRow(1).IsChecked = true;

			GridEXExporter exporter = new GridEXExporter();
			exporter.GridEX = grid;
			exporter.ExportMode = ExportMode.CheckedRows;
			MemoryStream stream = new MemoryStream();
			exporter.Export(stream);
			string xml = Encoding.UTF8.GetString(stream.ToArray());

			Assert.Contains("Beta", xml);
			Assert.DoesNotContain("Alpha", xml);
			Assert.DoesNotContain("Gamma", xml);
		}


		[Fact]
		public void GetClipStringGivesTheSelectedRowUnderItsColumnHeaders()
		{
			GridEX grid = CreateBoundCustomers();
			grid.Row = 2;
			Application.DoEvents();

			string clip = grid.GetClipString();

			Assert.Contains("Name", clip);
			Assert.Contains("Gamma", clip);
			Assert.DoesNotContain("Alpha", clip);
		}

		[Fact]
		public void PrintDocumentPrintsTheGridsRowsOnPages()
		{
			GridEX grid = CreateShownGrid();
			grid.DataSource = CreateCustomers();
			grid.DataMember = "Customers";
			grid.RetrieveStructure();
			Application.DoEvents();

			GridEXPrintDocument document = new GridEXPrintDocument();
			document.GridEX = grid;
			PreviewPrintController preview = new PreviewPrintController();
			document.PrintController = preview;
			int pages = 0;
			document.PrintPage += delegate { pages++; };
			document.Print();

			Assert.True(pages >= 1);
			// The first page holds the headers and the rows' text: dark pixels on the white page.
			Bitmap page = new Bitmap(preview.GetPreviewPageInfo()[0].Image);
			int dark = 0;
			for (int y = 0; y < page.Height; y += 2)
				for (int x = 0; x < page.Width; x += 2)
					if (page.GetPixel(x, y).GetBrightness() < 0.4f)
						dark++;
			Assert.True(dark > 50);
		}

		// A one-line column set whose second cell spans two of its columns prints with its group totals.
		[Fact]
		public void AColumnSetWithACellSpanningColumnsPrintsItsGroupTotals()
		{
			GridEX grid = CreateBoundSales();
			grid.RootTable.Columns["Amount"].AggregateFunction = Janus.Data.AggregateFunction.Sum;
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Region"]));
			grid.GroupTotals = GroupTotals.Always;
			GridEXColumnSet set = new GridEXColumnSet();
			grid.RootTable.ColumnSets.Add(set);
			set.ColumnCount = 3;
			set.Add(grid.RootTable.Columns["Region"], 0, 0);
			set.Add(grid.RootTable.Columns["Amount"], 0, 1);
			grid.RootTable.Columns["Amount"].ColumnSpan = 2;
			grid.RootTable.ColumnSetRowCount = 1;
			grid.RootTable.CellLayoutMode = CellLayoutMode.UseColumnSets;
			Application.DoEvents();

			GridEXPrintDocument document = new GridEXPrintDocument();
			document.GridEX = grid;
			document.PrintController = new PreviewPrintController();
			int pages = 0;
			document.PrintPage += delegate { pages++; };
			document.Print();

			Assert.Equal(1, pages);
		}
	}
}
