using System.Collections.Generic;
using System.IO;
using System.Linq;
using PluginViewer.CFONB;
using PluginViewer.SEPA;
using Xunit;

namespace PluginViewer.Tests
{
	/// <summary>The rules the jobs rest on: CFONB layouts, the CRPC and DCM readers, the SEPA message types.</summary>
	public class LoaderTests : FrenchCulture
	{
		private static BkECFonbFile LoadCfonb(string modele, string longueur, string file)
		{
			BkECFonbLoader loader = new BkECFonbLoader("B", "S", longueur);
			loader.LoadModele(Path.Combine(AppFolder, "rdlc", modele));
			return loader.LoadFile(file, "t", "x");
		}

		[Fact]
		public void CfonbRecordsOnOneLineAreCutByRecordLengthAndComplementsJoinTheirMovement()
		{
			BkECFonbFile file = LoadCfonb("cfonb120.releve.xml", "120", Sample("releve.cfonb120"));

			BkECFonbBlock block = Assert.Single(file.Blocks);
			Assert.Equal("01/12/23", block.Header[0].Champ5);
			Assert.Equal(2, block.Body.Count);
			Assert.Equal("1000,00", block.Header[0].Champ6);
			Assert.Equal(" - 150,00", block.Body[0].Champ5);
			Assert.Equal("250,00", block.Body[1].Champ5);
			Assert.Equal("ECHEANCE DECEMBRE", Assert.Single(block.Body[0].SubLines).Champ2.Trim());
			Assert.Equal("REF0002", block.Body[1].Champ6.Trim());
			Assert.Equal("1100,00", block.Footer[0].Champ6);
		}

		[Theory]
		[InlineData('2', "12500,00", " - 84,37")]
		[InlineData('0', "1250000", " - 8437")]
		[InlineData('3', "1250,000", " - 8,437")]
		public void StatementAmountsTakeTheNumberOfDecimalsOfTheirRecord(char decimals, string credit, string debit)
		{
			string path = Path.Combine(Path.GetTempPath(), "pv-decimales-" + decimals + ".cfonb120");
			string header = Record120("01", decimals, "011223", "0000000125000{");
			string movement = Record120("04", decimals, "021223", "0000000000843P");
			string footer = Record120("07", decimals, "031223", "0000000124156M");
			File.WriteAllText(path, header + "\r\n" + movement + "\r\n" + footer + "\r\n");

			BkECFonbBlock block = Assert.Single(LoadCfonb("cfonb120.releve.xml", "120", path).Blocks);
			Assert.Equal(credit, block.Header[0].Champ6);
			Assert.Equal(debit, block.Body[0].Champ5);
		}

		[Fact]
		public void TransferDateWithOneYearDigitFallsInTheCurrentDecade()
		{
			string path = Path.Combine(Path.GetTempPath(), "pv-annee.cfonb160");
			byte[] file = File.ReadAllBytes(Sample("virements.cfonb160"));
			file[29] = (byte)('0' + System.DateTime.Now.Year % 10);
			File.WriteAllBytes(path, file);

			BkECFonbBlock block = LoadCfonb("cfonb160.vir.xml", "160", path).Blocks[0];
			Assert.Equal("18/12/" + (System.DateTime.Now.Year % 100).ToString("00"), block.Header[0].Champ2);
		}

		// a CFONB 120 record: code, bank, branch, currency, number of decimals, account, date, amount (positions 91-104)
		private static string Record120(string code, char decimals, string date, string amount)
		{
			string r = code + "30004    00012EUR" + decimals + " 12345678901  " + date;
			r = r.PadRight(90) + amount;
			return r.PadRight(120);
		}

		[Fact]
		public void EveryCfonbTypeOfTheSignatureSummariesHasItsDefinition()
		{
			foreach (string typeMDP in new[] { "BAP", "LCR", "PRE", "VIE", "VIET", "VIR", "VIRS", "VIT" })
			{
				Assert.NotNull(PluginViewer.Signature.ResumeSignature.GetResumeByType(typeMDP));
				BkECServiceType service = PluginViewer.Signature.EditionSignatureCFonbHelper.GetServiceType(Path.Combine(AppFolder, "rdlc"), typeMDP);
				Assert.True(service != null, typeMDP + " has no definition");
				BkECFonbLoader loader = new BkECFonbLoader("B", "S", service.Longueur);
				loader.LoadModele(service.FileName);
				Assert.Equal(typeMDP, loader.DefinitionFile.TypeMDP);
			}
		}

		[Fact]
		public void CfonbFileNameWithWildcardJoinsTheFiles()
		{
			string dir = Path.Combine(Path.GetTempPath(), "pv-wildcard");
			Directory.CreateDirectory(dir);
			File.Copy(Sample("virements.cfonb160"), Path.Combine(dir, "v1.cfonb160"), true);
			File.Copy(Sample("virements.cfonb160"), Path.Combine(dir, "v2.cfonb160"), true);

			BkECFonbFile file = LoadCfonb("cfonb160.vir.xml", "160", Path.Combine(dir, "v*.cfonb160"));

			Assert.Equal(4, file.Blocks.Count);
		}

		[Fact]
		public void CardRemittancesOfOneContractDateAndCurrencyAreMerged_ZeroCommissionIncluded()
		{
			BkECFonbFile file = LoadCfonb("cfonb240.dcm.xml", "240", Sample("cartes.cfonb240"));

			Assert.IsType<BkECFonbFileDCM>(file);
			Assert.Equal(2, file.Blocks.Count);
			BkECFonbBlock first = file.Blocks[0];
			Assert.Equal(3, first.Body.Count);
			Assert.Equal("D", first.Body[1].Champ7);
			// the merged remittances' value dates give the block's period
			Assert.Equal(new[] { "05/12/23", "07/12/23" }, new[] { first.Header[0].GetRawField(1), first.Header[0].GetRawField(2) });
			Assert.Equal(new[] { "EUR", "05/12/23", "13000,00", "195,00", "12805,00" }, Enumerable.Range(1, 5).Select(i => first.Footer[0].GetRawField(i - 1)));
			// a card sale without commission (all zeros) reads as 0
			Assert.Equal(new[] { "USD", "06/12/23", "1500,00", "0,00", "1500,00" }, Enumerable.Range(1, 5).Select(i => file.Blocks[1].Footer[0].GetRawField(i - 1)));
		}

		[Fact]
		public void PaymentReportCodesBecomeLabels()
		{
			BkECFonbFile file = LoadCfonb("cfonb320.crpc.xml", "320", Sample("compterendu.cfonb320"));

			Assert.IsType<BkECFonbFileCRPC>(file);
			BkECFonbLine remise = Assert.Single(file.Blocks[0].Body);
			Assert.Equal("B20 Remise de virements domestiques", remise.Champ1);
			Assert.Equal("00012345678901", remise.Champ4.Trim());
			Assert.Equal("Exécutée", remise.Champ16);
			Assert.Equal("Aucune erreur au niveau transaction", remise.Champ17);
			Assert.Equal(2, remise.SubLines.Count);
			Assert.Equal("Date d'exécution demandée):", remise.SubLines[0].Champ3);
			Assert.Equal("Transaction exécutée", remise.SubLines[0].Champ10);
			Assert.Equal("Transaction rejetée", remise.SubLines[1].Champ10);

			// a request code past the labels' list shows alone
			string path = Path.Combine(Path.GetTempPath(), "pv-a60.cfonb320");
			File.WriteAllText(path, File.ReadAllText(Sample("compterendu.cfonb320")).Replace("B20  ", "A60  "));
			Assert.Equal("A60 ", Assert.Single(LoadCfonb("cfonb320.crpc.xml", "320", path).Blocks[0].Body).Champ1);
		}

		[Fact]
		public void CreditTransferOfFirstVersionIsRead()
		{
			List<BkESepaPaymentTransaction> lines = (List<BkESepaPaymentTransaction>)new BkESepaLoader("VIRSEPA", "B", "S").CreateDatasource(Sample("virements.pain.001.001.02.xml"));

			Assert.Equal(new[] { "1500,00", "25,50" }, lines.Select(l => l.Amount));
			Assert.Equal("FR7630004000120001234567890", lines[0].PaymentInfo.DebtorAccount);
			Assert.Equal("1525,50", lines[1].PaymentInfo.TotalAmount);
			Assert.Equal("FACTURE 0002", lines[1].Info);
		}

		[Fact]
		public void DirectDebitOfSecondVersionGivesHeaderBodyAndFooter()
		{
			List<BkESepaLine> lines = (List<BkESepaLine>)new BkESepaLoader("PRESEPA", "B", "S").CreateDatasource(Sample("prelevements.pain.008.001.02.xml"));

			Assert.Equal(new[] { "Header", "Body", "Body", "Footer" }, lines.Select(l => l.Type));
			Assert.Equal("EXEMFRPPXXX", lines[0].Champ2);
			Assert.Equal("FR7630004000120001234567890", lines[0].Champ4);
			// a debtor account given as <Othr> shows its identifier
			Assert.Equal("CLIENT UN\n13807000010000111222333\nCCBPFRPPXXX", lines[1].Champ3);
			Assert.Equal("CLIENT DEUX\nFR7618206000020000444555666\nAGRIFRPPXXX", lines[2].Champ3);
			Assert.Equal("MANDAT-02", lines[2].Champ7);
			Assert.Equal("80,00", lines[3].Champ1);
		}

		[Fact]
		public void StatusReportGivesOriginalMessageAndStatus()
		{
			List<BkESepaLine> lines = (List<BkESepaLine>)new BkESepaLoader("PSR", "B", "S").CreateDatasource(Sample("statut.pain.002.001.02.xml"));

			BkESepaLine line = Assert.Single(lines);
			Assert.Equal(new[] { "MSG-0001", "18/12/2023", "BANQUE EXEMPLE", "pain.001.001.02", "ACCP" }, new[] { line.Champ1, line.Champ2, line.Champ3, line.Champ4, line.Champ5 });
		}

		[Fact]
		public void NotificationFileWithSeveralDocumentsIsSplitAndRead()
		{
			BkESepaLoader loader = new BkESepaLoader("REOPVI", "B", "S");
			List<BkESepaLine> lines = (List<BkESepaLine>)loader.CreateDatasource(Sample("avis2docs.camt.054.001.02.xml"));

			Assert.Equal(6, lines.Count);
			Assert.Equal(new[] { "AVIS-0001", "AVIS-0002" }, lines.Where(l => l.Type == "Header").Select(l => l.Champ6).OrderBy(s => s));
			// received credit transfer (PMNT/RCDT): the creditor is shown, not the debtor
			Assert.Contains(lines, l => l.Type == "Body" && l.Champ4 == "SOCIETE EXEMPLE" && l.Champ5 == "SIREN123456789");
			Assert.Equal("Virements SEPA - Received Credit Transfers", loader.SubTitle);
			Assert.Empty(Directory.GetFiles(Ubiquis.Kernel.IO.UbiFile.GetTempPath("SD"), "avis2docs*"));
		}
	}
}
