using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using Eai.Services.BankEbics.PluginViewer;
using Eai.Services.BankEbics.ViewerFile;
using Xunit;

namespace PluginViewer.Tests
{
	/// <summary>The jobs, through the plug-in's interface as the banking module calls it.</summary>
	public class ReportViewerTests : FrenchCulture
	{
		private static readonly InterfaceViewer Viewer = new ReportViewer();

		private static string Load(string norme, string typeMDP, string file)
		{
			byte[] pdf = Viewer.LoadDocument(AppFolder, "BANQUE EXEMPLE", "Service EBICS", Sample(file), typeMDP, norme + " " + typeMDP, norme,
				"bandeau.png", "filler.png", "logo.png", Color.Navy, Color.SteelBlue, Color.LightGray, "Copyright exemple");
			return PdfText.Of(pdf);
		}

		private static string Signature(string norme, string typeMDP, string file)
		{
			byte[] pdf = Viewer.LoadDocumentSignature(AppFolder, "BANQUE EXEMPLE", "Service EBICS", Sample(file), typeMDP, "Signature " + typeMDP, norme,
				"Signataire Exemple", "filler.png", "logo.png", Color.Navy, Color.SteelBlue, "Copyright exemple");
			return PdfText.Of(pdf);
		}

		[Fact]
		public void CfonbFileBecomesBlocksOfHeaderMovementsAndFooter()
		{
			string text = Load("CFONB", "VIR", "virements.cfonb160");

			Assert.Contains("CFONB VIR", text);
			Assert.Contains("Header", text);
			Assert.Contains("Footer", text);
			Assert.Contains("FAC0002", text);
			Assert.Contains("25,50", text);
			Assert.Contains("1525,50", text);
			Assert.Contains("SAL0001", text);
		}

		[Fact]
		public void SepaFileWithSeveralDocumentsBecomesOneReport()
		{
			// pain.001.001.03: the pain.001.001.02 reading fails and the loader falls back to .03
			string text = Load("SEPA", "VIRSEPA", "virements2docs.pain.001.001.03.xml");

			Assert.Contains("MSG-0101-E2E", text);
			Assert.Contains("2100,00", text);
			Assert.Contains("MSG-0102-E2E", text);
			Assert.Contains("320,75", text);
		}

		[Fact]
		public void SwiftFileBecomesStatements()
		{
			string text = Load("SWIFT", "MT940", "releve.mt940");

			Assert.Contains("STMT231218A", text);
			Assert.Contains("STMT231219A", text);
			Assert.Contains("REF0002//BQ0002", text);
			Assert.Contains("2023-100", text);
			Assert.Contains("1674,50", text);
		}

		[Fact]
		public void OtherFileBecomesItsText()
		{
			string text = Load("DIVERS", "DIVERS", "notes.txt");

			Assert.Contains("accents éèà", text);
			Assert.Contains("BANQUE EXEMPLE", text);
			Assert.Contains("#000080", text);
		}

		[Fact]
		public void SignatureSummaryOfCfonbFileGivesTotalsPerAccount()
		{
			string text = Signature("CFONB", "VIR", "virements.cfonb160");

			Assert.Contains("Signataire Exemple", text);
			Assert.Contains("12345678901", text);
			Assert.Contains("98765432109", text);
			Assert.Contains("1525,50", text);
			Assert.Contains("2100,00", text);
		}

		[Theory]
		[InlineData("VIR", "virements.cfonb160", "25,50", "1500,00", "1525,50")]
		[InlineData("VIRS", "virements.cfonb160", "25,50", "1500,00", "1525,50")]
		[InlineData("VIT", "virements.cfonb160", "25,50", "1500,00", "1525,50")]
		[InlineData("PRE", "prelevements.cfonb160", "30,75", "50,00", "80,75")]
		[InlineData("LCR", "effets.cfonb160", "450,50", "1200,00", "1650,50")]
		[InlineData("BAP", "apayer.cfonb160", "20,25", "980,00", "1000,25")]
		[InlineData("VIE", "internationaux.cfonb320", "120,75", "2500,00", "2620,75")]
		[InlineData("VIET", "internationaux.cfonb320", "120,75", "2500,00", "2620,75")]
		public void EachCfonbTypeBecomesItsReportAndItsSignatureSummary(string typeMDP, string file, string lowest, string highest, string total)
		{
			string report = Load("CFONB", typeMDP, file);
			Assert.Contains("CFONB " + typeMDP, report);
			Assert.Contains(lowest, report);
			Assert.Contains(highest, report);
			Assert.Contains(total, report);

			string summary = Signature("CFONB", typeMDP, file);
			Assert.Contains(lowest, summary);
			Assert.Contains(highest, summary);
			Assert.Contains(total, summary);
		}

		[Fact]
		public void SignatureSummaryOfSepaFileGivesOneRowPerDocument()
		{
			string text = Signature("SEPA", "VIRSEPA", "virements2docs.pain.001.001.03.xml");

			Assert.Contains("320,75", text);
			Assert.Contains("2100,00", text);
		}

		// The id of the last job the printers' queue has seen (CI installs a PDF printer); ids grow by one a job, while
		// the count of jobs kept stops growing at the server's MaxJobs.
		private static int PrintJobs()
		{
			using (System.Diagnostics.Process lpstat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("lpstat", "-W all -o") { RedirectStandardOutput = true, UseShellExecute = false }))
			{
				string jobs = lpstat.StandardOutput.ReadToEnd();
				lpstat.WaitForExit();
				int last = 0;
				foreach (string job in jobs.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string id = job.Split(' ')[0];
					last = Math.Max(last, int.Parse(id.Substring(id.LastIndexOf('-') + 1)));
				}
				return last;
			}
		}

		[Fact]
		public void PrintSendsThePageImagesToThePrinter()
		{
			int jobs = PrintJobs();
			Viewer.Print(AppFolder, "BANQUE EXEMPLE", "Service EBICS", Sample("virements.cfonb160"), "VIR", "CFONB VIR", "CFONB",
				"", "", "", Color.Navy, Color.SteelBlue, Color.LightGray, "Copyright exemple");
			Assert.Equal(jobs + 1, PrintJobs());
			// the page images are removed once printed
			Assert.Empty(Directory.GetFiles(Path.Combine(Path.GetTempPath(), "reportSD"), "page*"));
		}

		[Fact]
		public void PrintOfOtherFileSendsItsPagesToThePrinter()
		{
			int jobs = PrintJobs();
			Viewer.Print(AppFolder, "BANQUE EXEMPLE", "Service EBICS", Sample("notes.txt"), "DIVERS", "DIVERS", "DIVERS",
				"", "", "", Color.Navy, Color.SteelBlue, Color.LightGray, "Copyright exemple");
			Assert.Equal(jobs + 1, PrintJobs());
		}

		[Fact]
		public void ReportWiderThanA4PortraitIsRenderedLandscape()
		{
			byte[] wide = Viewer.LoadDocument(AppFolder, "B", "S", Sample("virements.cfonb160"), "VIR", "t", "CFONB", "", "", "", Color.Black, Color.Black, Color.Black, "");
			byte[] narrow = Viewer.LoadDocument(AppFolder, "B", "S", Sample("notes.txt"), "DIVERS", "t", "DIVERS", "", "", "", Color.Black, Color.Black, Color.Black, "");

			Assert.True(PdfText.IsLandscape(wide));
			Assert.False(PdfText.IsLandscape(narrow));

			// a definition written without whitespace, its width after its body
			string app = Path.Combine(Path.GetTempPath(), "pv-compact");
			Directory.CreateDirectory(Path.Combine(app, "rdlc"));
			string rdlc = File.ReadAllText(Path.Combine(AppFolder, "rdlc", "divers.rdlc")).Replace("<Width>19cm</Width>", "").Replace("</Body>", "</Body><Width>27cm</Width>");
			File.WriteAllText(Path.Combine(app, "rdlc", "divers.rdlc"), System.Text.RegularExpressions.Regex.Replace(rdlc, ">\\s+<", "><"));
			Assert.True(PdfText.IsLandscape(Viewer.LoadDocument(app, "B", "S", Sample("notes.txt"), "DIVERS", "t", "DIVERS", "", "", "", Color.Black, Color.Black, Color.Black, "")));
		}

		[Fact]
		public void UnknownSepaTypeIsRefused()
		{
			Exception e = Assert.Throws<Exception>(() => Load("SEPA", "XXX", "virements.pain.001.001.02.xml"));
			Assert.Equal("Type de fichier SEPA inconnu.", e.Message);
		}
	}
}
