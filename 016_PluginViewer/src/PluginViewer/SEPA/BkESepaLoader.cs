/*
 * Turns SEPA XML files into report rows, choosing the message format from a payment-type code
 * given at construction. CreateDatasource is the entry point. It first merges wildcard matches
 * into one temporary file. Then, for the type code, it deserializes each document in that stream
 * with XmlSerializer and hands it to the matching _processFile overload, which fills a BkESepaFile
 * with header, body, entry and footer rows or payment infos. Credit transfers and direct debits
 * try an older schema first and re-read the whole input with a newer one if that throws.
 * ReportName gives the report definition paired with the type code, and Title and SubTitle expose
 * captions chosen while parsing bank notifications.
 */
namespace PluginViewer.SEPA
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    //Bug 46134
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using Ubiquis.Kernel.IO;
    //Bug 48760
    using System.Windows.Forms;

    using PluginViewer.SEPA.Xsd;
    using PluginViewer.SEPA.Xsd.pain00100102;
    using PluginViewer.SEPA.Xsd.pain00200102;
    using PluginViewer.SEPA.Xsd.pain00800101;
    using PluginViewer.SEPA.Xsd.pain00800102;
    using PluginViewer.SEPA.Xsd.camt05400102;
    using PluginViewer.SEPA.Xsd.pain00100103;

    /// <summary>
    /// One loader serves one type code. The bank and service strings are copied onto every
    /// BkESepaFile it creates. _title and _subtitle persist across CreateDatasource calls because
    /// only the notification parser assigns them.
    /// </summary>
    public class BkESepaLoader
    {
        /// <summary>
        /// _banque and _service are only copied onto each new BkESepaFile in _createFile; nothing
        /// else in this class reads them.
        /// </summary>
        protected string _banque;
        protected string _service;
        /// <summary>
        /// Compared by exact, case-sensitive string equality in ReportName and CreateDatasource.
        /// Recognised values are VIRSEPA, PSR, PRESEPA and the four notification codes REOPVI,
        /// REVIRE, REPIMP and REVREJ.
        /// </summary>
        protected string _typeMDP;
        // titre du cadre
        protected string _title;
        // sous titre du cadre
        protected string _subtitle;

        /// <summary>
        /// No validation happens here. An unrecognised code is accepted silently: CreateDatasource
        /// then returns null, and only ReportName throws for it.
        /// </summary>
        public BkESepaLoader(string typeMDP, string banque, string service)
        {
            _typeMDP = typeMDP;
            _banque = banque;
            _service = service;
        }

        public string ReportName
        {
            get
            {
                // The four notification codes share the camt.054 report. Any other value,
                // including null or a different casing such as virsepa, reaches the final else and
                // throws.
                if (_typeMDP == "VIRSEPA")
                    return "pain.001.001.02.rdlc";
                else if (_typeMDP == "PSR")
                    return "pain.002.001.02.rdlc";
                else if (_typeMDP == "PRESEPA")
                    return "pain.008.001.01.rdlc";
                else if (_typeMDP == "REOPVI" || _typeMDP == "REVIRE" || _typeMDP == "REPIMP" || _typeMDP == "REVREJ")
                    return "camt.054.001.02.rdlc";
                else
                    throw new Exception("Type de fichier SEPA inconnu.");
            }
        }

        /// <summary>
        /// Null until a notification document matches one of the transaction-code combinations in
        /// the camt _processFile. After that it keeps the caption from the latest match, even
        /// across later CreateDatasource calls.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
        }

        /// <summary>
        /// Every branch that sets the title also sets this subtitle, so both come from the same
        /// matched document.
        /// </summary>
        public string SubTitle
        {
            get
            {
                return _subtitle;
            }
        }

        /// <summary>
        /// Returns the text after the last backslash, so C:\in\pay.xml gives pay.xml. A name with
        /// no backslash, or one using only forward slashes, comes back unchanged.
        /// </summary>
        private string _getName(string fileName)
        {
            int index = fileName.LastIndexOf('\\');
            // Length minus index minus one is the count of characters after the separator, so a
            // path ending in a backslash yields an empty name.
            if (index > -1)
                return fileName.Substring(index + 1, fileName.Length - index - 1);
            return fileName;
        }

        /// <summary>
        /// CreateDatasource calls this once with the path as passed, and again for every
        /// notification file, so each notification file gets its own BkESepaFile with its own bare
        /// name.
        /// </summary>
        private BkESepaFile _createFile(string fileName)
        {
            BkESepaFile file = new BkESepaFile();
            file.Banque = _banque;
            file.Service = _service;
            file.FileName = _getName(fileName);
            return file;
        }

        /// <summary>
        /// Fills the file's payment-info model from a pain.001.001.02 credit-transfer initiation:
        /// one payment info per PmtInf block and one transaction per CdtTrfTxInf inside it. Unlike
        /// the direct-debit overloads, it adds nothing to file.Lines. CreateDatasource reads the
        /// rows afterwards through GetLines.
        /// </summary>
        private void _processFile(BkESepaFile file, Xsd.pain00100102.Document doc)
        {
            // When one stream holds several documents, each call overwrites the creation date, so
            // the last document's date remains.
            file.Header.DateCreate = doc.pain00100102.GrpHdr.CreDtTm.ToShortDateString();
            for (int i = 0; i < doc.pain00100102.PmtInf.Length; i++)
            {
                Xsd.pain00100102.PaymentInstructionInformation1 PmtInf = doc.pain00100102.PmtInf[i];
                BkESepaPaymentInfo payInfo = file.AddInfo();
                payInfo.DatePref = PmtInf.ReqdExctnDt.ToShortDateString();
                payInfo.DebtorName = PmtInf.Dbtr.Nm;
                // A SimpleIdentificationInformation2 choice yields its Id. Any other account
                // choice is shown through its ToString text.
                if (PmtInf.DbtrAcct.Id.Item is Xsd.pain00100102.SimpleIdentificationInformation2) // IBAN
                    payInfo.DebtorAccount = ((Xsd.pain00100102.SimpleIdentificationInformation2)PmtInf.DbtrAcct.Id.Item).Id.ToString();
                else
                    payInfo.DebtorAccount = PmtInf.DbtrAcct.Id.Item.ToString();
                // The total restarts for every PmtInf, so TotalAmount is per payment block.
                // Amounts 100 and 25.5 in one block give 125.50 for that block only; the next
                // block starts again from zero.
                decimal total = 0;
                for (int j = 0; j < PmtInf.CdtTrfTxInf.Length; j++)
                {
                    Xsd.pain00100102.CreditTransferTransactionInformation1 TrfTxInf = PmtInf.CdtTrfTxInf[j];
                    BkESepaPaymentTransaction tx = payInfo.AddTransactions();
                    // The 0.00 format rounds to two decimals and uses the current culture's
                    // decimal separator, so 125.5 shows as 125,50 under a French culture. The Amt
                    // choice must hold a CurrencyAndAmount, or the cast throws
                    // InvalidCastException.
                    tx.Amount = ((Xsd.pain00100102.CurrencyAndAmount)TrfTxInf.Amt.Item).Value.ToString("0.00");
                    tx.Currency = ((Xsd.pain00100102.CurrencyAndAmount)TrfTxInf.Amt.Item).Ccy;
                    tx.CreditorName = TrfTxInf.Cdtr.Nm;
                    // Unlike the debtor account above, a null creditor choice is tolerated here
                    // and leaves CreditorAccount unset.
                    if (TrfTxInf.CdtrAcct.Id.Item is Xsd.pain00100102.SimpleIdentificationInformation2) // IBAN
                        tx.CreditorAccount = ((Xsd.pain00100102.SimpleIdentificationInformation2)TrfTxInf.CdtrAcct.Id.Item).Id.ToString();
                    else if (TrfTxInf.CdtrAcct.Id.Item != null)
                        tx.CreditorAccount = TrfTxInf.CdtrAcct.Id.Item.ToString();
                    tx.Ref = TrfTxInf.PmtId.InstrId;
                    tx.RefTrade = TrfTxInf.PmtId.EndToEndId;
                    // Only the first unstructured remittance line is kept and later Ustrd lines
                    // are dropped, whereas the direct-debit overloads join all of them.
                    if (TrfTxInf.RmtInf != null && TrfTxInf.RmtInf.Ustrd != null && TrfTxInf.RmtInf.Ustrd.Length > 0)
                        tx.Info = TrfTxInf.RmtInf.Ustrd[0];
                    total += ((Xsd.pain00100102.CurrencyAndAmount)TrfTxInf.Amt.Item).Value;
                }
                // Written once per PmtInf after its transactions are summed, with the same
                // two-decimal culture formatting as each amount.
                payInfo.TotalAmount = total.ToString("0.00");
            }
        }

        /// <summary>
        /// Ensures a credit-transfer file has a root element named Document. If the first element
        /// has another name, its whole outer XML is wrapped in a Document element bound to ns and
        /// written to a new temporary file; the method then returns true and gives back that path,
        /// which the caller must delete. If the root is already Document, nothing is written,
        /// resultFileName stays null and the result is false.
        /// </summary>
        private bool _normalizeDoc(string fileName, string ns, out string resultFileName)
        {
            bool deleteNeeded = false;
            resultFileName = null;
            // The true argument lets StreamReader detect the encoding from a byte order mark
            // before the content is re-encoded below.
            using (StreamReader reader = new StreamReader(fileName, true))
            {
                // Skipping whitespace and comments keeps them out of the outer XML copied below,
                // so the wrapped file holds only the element content.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                {
                    // se positionner sur l'élément racine
                    while (xmlReader.NodeType != XmlNodeType.Element)
                        xmlReader.Read();
                    // Name is the qualified name as read, so a prefixed root such as p:Document
                    // does not equal Document and also gets wrapped.
                    if (!String.Equals(xmlReader.Name, "Document"))
                    {
                        // ReadOuterXml copies the root element with all its descendants as text,
                        // and the reader advances past it.
                        string content = xmlReader.ReadOuterXml();
                        // Reassigning the parameter only changes the local copy. The caller learns
                        // the new path through resultFileName.
                        fileName = Path.GetTempFileName();
                        deleteNeeded = true;
                        // The writer's ISO-8859-1 encoding matches the declaration on the next
                        // line and the encoding CreateDatasource uses when it reads the file back
                        // for merging.
                        using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.GetEncoding("ISO-8859-1")))
                        {
                            writer.WriteLine("<?xml version='1.0' encoding='ISO-8859-1'?>");
                            // The wrapper declares ns as the default namespace. ns is inserted
                            // verbatim inside single quotes, so it must not contain one.
                            writer.Write("<Document xmlns='" + ns + "'>");
                            writer.Write(content);
                            writer.Write("</Document>");
                        }
                        resultFileName = fileName;
                    }
                }
            }
            // True only when a temporary file was written, which tells the caller a deletion is
            // due.
            return deleteNeeded;
        }

        /// <summary>
        /// Scans the party's identification choices in order and returns the first usable number. A
        /// usable number is a PersonIdentification3 whose chosen element is CstmrNb, or an
        /// OrganisationIdentification2 with a proprietary id. A PersonIdentification3 holding
        /// another element kind is skipped, not returned. If nothing qualifies, including with an
        /// empty Items array, the result is an empty string.
        /// </summary>
        private string _parseNumEmetteur(Xsd.pain00800101.Party2Choice p)
        {
            for (int i = 0; i < p.Items.Length; i++)
            {
                object item = p.Items[i];
                if (item is Xsd.pain00800101.PersonIdentification3) // Id de l’émetteur est la propriété Item d’un PersonIdentification3
                {
                    Xsd.pain00800101.PersonIdentification3 personId = (Xsd.pain00800101.PersonIdentification3)item;
                    if (personId.ItemElementName == Xsd.pain00800101.ItemChoiceType.CstmrNb)
                        return personId.Item.ToString();
                }
                else if (item is Xsd.pain00800101.OrganisationIdentification2) // Id de l’émetteur est la propriété Id.PrtrtyId.Id d’un OrganisationIdentification2
                {
                    Xsd.pain00800101.OrganisationIdentification2 organisationId = (Xsd.pain00800101.OrganisationIdentification2)item;
                    if (organisationId.PrtryId != null && organisationId.PrtryId.Id != null)
                        return organisationId.PrtryId.Id.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Turns one pain.008.001.01 direct-debit initiation into a block of rows on file.Lines: a
        /// Header, then one Body per transaction across every PmtInf, then a Footer with the grand
        /// total. All rows of the block carry the current file.NbBlocks, which rises only after the
        /// footer is created. Several documents in one stream therefore produce blocks n, n+1 and
        /// so on.
        /// </summary>
        private void _processFile(BkESepaFile file, Xsd.pain00800101.Document doc)
        {
            // The header is added before its fields are final, because the PmtInf loop below may
            // still overwrite Champ2 and set Champ4.
            BkESepaLine headerLine = new BkESepaLine(file.NbBlocks, "Header", file);
            file.Lines.Add(headerLine);

            string dateCreate = doc.pain00800101.GrpHdr.CreDtTm.ToShortDateString();
            string nameInit = doc.pain00800101.GrpHdr.InitgPty.Nm;
            string numInit = "";
            // Without an Id, the ICS column stays empty unless a PmtInf whose creditor has the
            // initiator's name supplies one.
            if (doc.pain00800101.GrpHdr.InitgPty.Id != null)
                numInit = _parseNumEmetteur(doc.pain00800101.GrpHdr.InitgPty.Id);
            decimal total = 0;
            headerLine.Champ3 = dateCreate;       // date
            headerLine.Champ1 = nameInit;         // donneur d'ordre
            headerLine.Champ2 = numInit;          // ICS

            for (int i = 0; i < doc.pain00800101.PmtInf.Length; i++)
            {
                Xsd.pain00800101.PaymentInstructionInformation2 info = doc.pain00800101.PmtInf[i];

                string nameCred = info.Cdtr.Nm;
                string accountCred = "";
                // An IBAN choice yields its Id. Other account choices fall back to their ToString
                // text.
                if (info.CdtrAcct.Id.Item is Xsd.pain00800101.SimpleIdentificationInformation2) // IBAN
                    accountCred = ((Xsd.pain00800101.SimpleIdentificationInformation2)info.CdtrAcct.Id.Item).Id.ToString();
                else
                    accountCred = info.CdtrAcct.Id.Item.ToString();
                string creditBank = "";
                // The creditor agent may be a plain string or a GenericIdentification3. Any other
                // agent content, or no agent at all, leaves creditBank empty.
                if (info.CdtrAgt != null)
                {
                    if (info.CdtrAgt.FinInstnId.Item is string)
                        creditBank = info.CdtrAgt.FinInstnId.Item.ToString();
                    else if (info.CdtrAgt.FinInstnId.Item is Xsd.pain00800101.GenericIdentification3)
                        creditBank = ((Xsd.pain00800101.GenericIdentification3)info.CdtrAgt.FinInstnId.Item).Id;
                }
                // An exact, case-sensitive name match between initiating party and creditor marks
                // the PmtInf as the initiator's own collection, and its account and creditor id
                // replace the header values. If several PmtInf match, the last one wins. A match
                // whose creditor has no Id keeps the earlier ICS.
                if (nameInit == nameCred)
                {
                    headerLine.Champ4 = accountCred;    // credit account
                    if (info.Cdtr.Id != null)
                        headerLine.Champ2 = _parseNumEmetteur(info.Cdtr.Id);    // ICS (Identifiant Créancier SEPA) 
                }
                // The collection date belongs to the PmtInf and is repeated on every Body row it
                // contains.
                string dateColl = info.ReqdColltnDt.ToShortDateString();
                for (int j = 0; j < info.DrctDbtTxInf.Length; j++)
                {
                    Xsd.pain00800101.DirectDebitTransactionInformation1 DrctDbtTxInf = info.DrctDbtTxInf[j];

                    string InstrId = DrctDbtTxInf.PmtId.InstrId;
                    string EndToEndId = DrctDbtTxInf.PmtId.EndToEndId;
                    string Info = "";
                    // All unstructured remittance lines are joined, so two lines become one field
                    // with a line break between them.
                    if (DrctDbtTxInf.RmtInf != null && DrctDbtTxInf.RmtInf.Ustrd != null && DrctDbtTxInf.RmtInf.Ustrd.Length > 0)
                        Info = String.Join("\n", DrctDbtTxInf.RmtInf.Ustrd);
                    decimal amount = DrctDbtTxInf.InstdAmt.Value;
                    string currency = DrctDbtTxInf.InstdAmt.Ccy;
                    // When the instruction id is null or empty, the mandate id stands in as the
                    // order reference. A non-empty InstrId is never replaced.
                    if (DrctDbtTxInf.DrctDbtTx != null && DrctDbtTxInf.DrctDbtTx.MndtRltdInf != null)
                    {
                        if (String.IsNullOrEmpty(InstrId))
                        {
                            if (DrctDbtTxInf.DrctDbtTx.MndtRltdInf.MndtId != null)
                                InstrId = DrctDbtTxInf.DrctDbtTx.MndtRltdInf.MndtId;
                        }
                    }
                    // The grand total spans every PmtInf of the document: two PmtInf with 40.00
                    // and 60.00 give a footer of 100.00.
                    total += amount;

                    string nameDbtr = DrctDbtTxInf.Dbtr.Nm;
                    string accountDbr = "";
                    if (DrctDbtTxInf.DbtrAcct.Id.Item is Xsd.pain00800101.SimpleIdentificationInformation2) // IBAN
                        accountDbr = ((Xsd.pain00800101.SimpleIdentificationInformation2)DrctDbtTxInf.DbtrAcct.Id.Item).Id.ToString();
                    else
                        accountDbr = DrctDbtTxInf.DbtrAcct.Id.Item.ToString();
                    string debitBank = "";
                    if (DrctDbtTxInf.DbtrAgt != null)
                    {
                        if (DrctDbtTxInf.DbtrAgt.FinInstnId.Item is string)
                            debitBank = DrctDbtTxInf.DbtrAgt.FinInstnId.Item.ToString();
                        else if (DrctDbtTxInf.DbtrAgt.FinInstnId.Item is Xsd.pain00800101.GenericIdentification3)
                            debitBank = ((Xsd.pain00800101.GenericIdentification3)DrctDbtTxInf.DbtrAgt.FinInstnId.Item).Id;
                    }

                    // Body rows share the header's block number because NbBlocks is not touched
                    // until after the footer.
                    BkESepaLine bodyLine = new BkESepaLine(file.NbBlocks, "Body", file);
                    file.Lines.Add(bodyLine);

                    bodyLine.Champ1 = dateColl;  // date
                    // Party columns pack name, account and bank into one field separated by line
                    // breaks. A missing bank still leaves the second line break in place.
                    bodyLine.Champ2 = nameCred + "\n" + accountCred + "\n" + creditBank;  // creancier
                    bodyLine.Champ3 = nameDbtr + "\n" + accountDbr + "\n" + debitBank;    // debiteur
                    bodyLine.Champ4 = Info;   // libelle
                    bodyLine.Champ5 = amount.ToString("0.00");  // montant
                    bodyLine.Champ6 = currency;  //devise
                    bodyLine.Champ7 = InstrId;  // ref ordre
                    bodyLine.Champ8 = EndToEndId;  // ref operation

                }
            }
            BkESepaLine footerLine = new BkESepaLine(file.NbBlocks, "Footer", file);
            file.Lines.Add(footerLine);

            // Incrementing after the footer keeps header, bodies and footer on one number and
            // makes the next document start a new block.
            file.NbBlocks++;
            footerLine.Champ1 = total.ToString("0.00");
        }

        /// <summary>
        /// Splits a file that BkeMultiXml reports as holding several XML documents into one file
        /// per document under the SD temporary folder, and returns a wildcard pattern naming them.
        /// A single-document file comes back unchanged. For example, notif.xml with three documents
        /// yields notif_01.xml, notif_02.xml and notif_03.xml and the pattern notif_*.xml.
        /// CreateDatasource treats a changed return value as the sign that the copies must be
        /// deleted.
        /// </summary>
        private string fixMultiXml(string fileName)
        {
            BkeMultiXml mXml = new BkeMultiXml();
            mXml.LoadFile(fileName);
            if (mXml.isMulti)
            {
                // The folder is created on first use so the numbered copies have somewhere to go.
                string path = UbiFile.GetTempPath("SD");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                int i = 1;

                foreach (XmlDocument doc in mXml.listXmlDoc)
                {
                    // The index is padded to two digits, so 1 becomes 01 while 100 stays 100. The
                    // original extension is kept so the returned pattern matches the copies.
                    string newFilePath = Path.Combine(path, Path.GetFileNameWithoutExtension(fileName) + "_" + i.ToString().PadLeft(2, '0') + Path.GetExtension(fileName));
                    // A copy with the same name left from an earlier run is deleted before being
                    // rewritten.
                    if (File.Exists(newFilePath))
                    {
                        File.Delete(newFilePath);
                    }
                    //Bug 65574 Mettre les donnees en 1 ligne
                    try
                    {
                        // Copies are encoded as UTF-8 regardless of the source file's encoding.
                        using (XmlTextWriter writer = new XmlTextWriter(newFilePath, Encoding.UTF8))
                        {
                            writer.Formatting = Formatting.None;
                            doc.Save(writer);
                        }
                    }
                    catch
                    {
                        // A failed write only shows a message. The loop goes on and the index
                        // still advances, so later copies keep their numbers.
                        MessageBox.Show("Une erreur de lecture sur disque empêche l’édition normale de ce document.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    i++;
                }
                // The _* pattern lets Directory.GetFiles in CreateDatasource pick up every
                // numbered copy in the folder.
                fileName = Path.Combine(path, Path.GetFileNameWithoutExtension(fileName) + "_*" + Path.GetExtension(fileName));
            }
            return fileName;
        }

        /// <summary>
        /// Builds the report data source for fileName, which may be one path or a path whose last
        /// part contains * or ?. Returns a List of BkESepaLine for PSR and the notification codes,
        /// the result of GetLines for VIRSEPA, and f.Lines for PRESEPA. In the PSR path, and on the
        /// second schema attempt, deserialization errors propagate to the caller.
        /// </summary>
        public object CreateDatasource(string fileName)
        {
            // The result stays null if the type code matches no branch below. f is named after the
            // path as passed, so with a wildcard its FileName is the pattern's last part, such as
            // pay_*.xml.
            object result = null;

            //Caractéris du handler ESEPA
            BkESepaFile f = _createFile(fileName);

            // Marks fileName as a merged temporary copy that the cleanup at the end must delete.
            bool isTemp = false;

            // concaténation des fichiers
            if (fileName.Contains("*") || fileName.Contains("?"))
            {
                // Only the last path segment may carry wildcards; the directory part is used
                // literally. No match raises IOException before any temporary file exists.
                string[] files = Directory.GetFiles(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
                if (files.Length == 0)
                    throw new IOException("Aucun fichier correspond au chemin : " + fileName);
                // All matches are merged into one temporary file so the multi-document readers
                // below can walk them as one stream. ISO-8859-1 maps each byte to one character,
                // so the reads and writes copy the content byte for byte.
                string sourcePath = Path.GetTempFileName();
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(sourcePath, false, Encoding.GetEncoding("ISO-8859-1")))
                {
                    foreach (string s in files)
                    {
                        string s2 = s;
                        bool deleteNeeded = false;
                        // Only credit-transfer files are normalized before merging, so a piece
                        // whose root is not Document gets a pain.001.001.02 Document wrapper.
                        if (_typeMDP == "VIRSEPA")
                        {
                            string fileName2;
                            if (_normalizeDoc(s, "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02", out fileName2))
                            {
                                s2 = fileName2;
                                deleteNeeded = true;
                            }
                        }
                        // Each piece, original or normalized, is read as ISO-8859-1 whatever its
                        // own declaration says and appended whole.
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(s2, Encoding.GetEncoding("ISO-8859-1")))
                            writer.Write(reader.ReadToEnd());
                        // A normalized copy is removed as soon as its text has been appended.
                        if (deleteNeeded && File.Exists(s2))
                            File.Delete(s2);
                    }
                }
                // From here on fileName points at the merged copy, and the final cleanup deletes
                // it.
                isTemp = true;
                fileName = sourcePath;
            }

            // Payment status reports: each document in the stream becomes exactly one Body row
            // with block number 1. The row holds the creation date and, when present, the
            // initiating party name, the original message type name, the group status and the
            // original message id, which is taken only when the status choice holds an OrgnlMsgId.
            if (_typeMDP == "PSR")
            {
                using (MultiDocumentStreamReader streamReader = new MultiDocumentStreamReader(fileName))
                {
                    List<BkESepaLine> lines = new List<BkESepaLine>();
                    // Init runs before each Deserialize, and the loop repeats once per document
                    // until the reader reports the end of the stream.
                    while (!streamReader.EndOfStream)
                    {
                        streamReader.Init();
                        //Lecture du fichier XML
                        XmlSerializer serializer = new XmlSerializer(typeof(Xsd.pain00200102.Document00200102));
                        Xsd.pain00200102.Document00200102 doc = (Xsd.pain00200102.Document00200102)serializer.Deserialize(streamReader);
                        BkESepaLine line = new BkESepaLine(1, "Body", f);
                        line.Champ2 = doc.pain00200102.GrpHdr.CreDtTm.ToShortDateString();
                        if (doc.pain00200102.GrpHdr.InitgPty != null)
                            line.Champ3 = doc.pain00200102.GrpHdr.InitgPty.Nm;
                        if (doc.pain00200102.OrgnlGrpInfAndSts != null)
                        {
                            if (doc.pain00200102.OrgnlGrpInfAndSts.ItemElementName == Xsd.pain00200102.ItemChoiceType2.OrgnlMsgId)
                            {
                                line.Champ1 = doc.pain00200102.OrgnlGrpInfAndSts.Item;
                            }
                            line.Champ4 = doc.pain00200102.OrgnlGrpInfAndSts.OrgnlMsgNmId;
                            line.Champ5 = doc.pain00200102.OrgnlGrpInfAndSts.GrpSts.ToString();
                        }
                        lines.Add(line);
                    }
                    result = lines;
                }
            }
            else if (_typeMDP == "VIRSEPA")
            {
                //multi-doc
                try
                {
                    // The whole stream is first read as pain.001.001.02. If any document throws,
                    // the stream is reopened and every document is read again as pain.001.001.03.
                    using (MultiDocumentStreamReader streamReader = new MultiDocumentStreamReader(fileName))
                    {
                        while (!streamReader.EndOfStream)
                        {
                            streamReader.Init();
                            XmlSerializer serializer = new XmlSerializer(typeof(Xsd.pain00100102.Document));
                            Xsd.pain00100102.Document doc = (Xsd.pain00100102.Document)serializer.Deserialize(streamReader);
                            _processFile(f, doc);
                        }
                    }
                }
                catch (Exception)
                {
                    using (MultiDocumentStreamReader streamReader = new MultiDocumentStreamReader(fileName))
                    {
                        while (!streamReader.EndOfStream)
                        {
                            streamReader.Init();
                            XmlSerializer serializer = new XmlSerializer(typeof(Xsd.pain00100103.Document));
                            Xsd.pain00100103.Document doc = (Xsd.pain00100103.Document)serializer.Deserialize(streamReader);
                            _processFile(f, doc);
                        }
                    }
                }
                // Rows come from f.GetLines because the credit-transfer overloads fill payment
                // infos rather than f.Lines.
                result = f.GetLines();
            }
            else if (_typeMDP == "PRESEPA")
            {
                // Same two-attempt scheme as for credit transfers: pain.008.001.01 first, then
                // pain.008.001.02 from the start of the stream.
                try
                {
                    //Bug 55418
                    using (MultiDocumentStreamReader streamReader = new MultiDocumentStreamReader(fileName))
                    {
                        while (!streamReader.EndOfStream)
                        {
                            streamReader.Init();
                            //Lecture du fichier XML
                            XmlSerializer serializer = new XmlSerializer(typeof(Xsd.pain00800101.Document));
                            Xsd.pain00800101.Document doc = (Xsd.pain00800101.Document)serializer.Deserialize(streamReader);
                            _processFile(f, doc);
                        }
                    }
                }
                catch (Exception)
                {
                    using (MultiDocumentStreamReader streamReader = new MultiDocumentStreamReader(fileName))
                    {
                        while (!streamReader.EndOfStream)
                        {
                            streamReader.Init();
                            //Lecture du fichier XML
                            XmlSerializer serializer = new XmlSerializer(typeof(Xsd.pain00800102.Document));
                            Xsd.pain00800102.Document doc = (Xsd.pain00800102.Document)serializer.Deserialize(streamReader);
                            _processFile(f, doc);
                        }
                    }
                }
                // Direct-debit overloads append rows to f.Lines directly, so that list is the
                // result.
                result = f.Lines;
            }
            else if (_typeMDP == "REOPVI" || _typeMDP == "REVIRE" || _typeMDP == "REPIMP" || _typeMDP == "REVREJ")
            {
                // Bank notifications: a multi-document file is split first, each resulting file
                // gets its own BkESepaFile, and all rows are collected into one list in file
                // order.
                bool deleteNeeded = false;
                // A changed path means the file was split into numbered copies, which are deleted
                // after each one is read.
                string resultFileName = fixMultiXml(fileName);
                if (resultFileName != fileName)
                    deleteNeeded = true;
                // fileName holds no wildcard at this point, since a wildcard input was already
                // replaced by the merged copy, so a pattern here can only come from the split.
                string[] files = new string[1];
                // concaténation des fichiers
                if (resultFileName.Contains("*") || resultFileName.Contains("?"))
                {
                    files = Directory.GetFiles(Path.GetDirectoryName(resultFileName), Path.GetFileName(resultFileName));
                    if (files.Length == 0)
                        throw new IOException("Aucun fichier correspond au chemin : " + resultFileName);
                }
                else
                    files[0] = resultFileName;

                List<BkESepaLine> lines = new List<BkESepaLine>();
                // Carries the block counter from one notification file to the next so block
                // numbers keep rising across files.
                int nbBlocks = 0;
                foreach (string resFileName in files)
                {
                    try
                    {
                        f = _createFile(resFileName);
                        f.NbBlocks = nbBlocks;

                        // vérification namespace attendu
                        XmlDocument doc = new XmlDocument();
                        // A null resolver stops the load from fetching external DTDs or entities.
                        doc.XmlResolver = null;
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(resFileName))
                            doc.LoadXml(reader.ReadToEnd());
                        // The namespace comparison ignores case and only warns. Processing
                        // continues, and deserialization then accepts or rejects the file.
                        if (!doc.DocumentElement.NamespaceURI.Equals("urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", StringComparison.InvariantCultureIgnoreCase))
                        {
                            MessageBox.Show("Format du fichier non conforme : référence à la norme et au type de fichier absente dans le document.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }

                        using (MultiDocumentStreamReader streamReader = new MultiDocumentStreamReader(resFileName))
                        {
                            while (!streamReader.EndOfStream)
                            {
                                streamReader.Init();
                                XmlSerializer serializer = new XmlSerializer(typeof(Xsd.camt05400102.Document));
                                Xsd.camt05400102.Document doc2 = (Xsd.camt05400102.Document)serializer.Deserialize(streamReader);
                                _processFile(f, doc2);
                                // This is a post-increment. If a document with one notification
                                // moved NbBlocks from 2 to 3, nbBlocks becomes 3 and NbBlocks 4,
                                // and the next file's counter starts at 3.
                                nbBlocks = f.NbBlocks++;
                            }
                        }

                        // Rows are appended only after every document in the file has parsed, so a
                        // file that throws adds nothing.
                        lines.AddRange(f.Lines);
                    }
                    catch (Exception e)
                    {
                        // Disk errors show a message and fall through to the cleanup below. Any
                        // other exception jumps to the next file and skips that cleanup.
                        if (e is IOException || e is FileNotFoundException || e is DirectoryNotFoundException)
                        {
                            MessageBox.Show("Une erreur de lecture sur disque empêche l’édition normale de ce document.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Deletion failures are ignored, so the remaining files are still processed.
                    try
                    {
                        //Suppression du fichier temporaire
                        if (deleteNeeded && File.Exists(resFileName))
                            File.Delete(resFileName);
                    }
                    catch
                    {
                    }
                }
                result = lines;
            }
            // Removes the merged copy made for a wildcard input. Errors are swallowed so the
            // parsed result is still returned.
            try
            {
                //Suppression du fichier temporaire
                if (isTemp && File.Exists(fileName))
                    File.Delete(fileName);
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Same mapping as the pain.001.001.02 overload, for the newer schema whose message element
        /// is CstmrCdtTrfInitn and whose accounts use GenericAccountIdentification1.
        /// </summary>
        private void _processFile(BkESepaFile file, Xsd.pain00100103.Document doc)
        {
            file.Header.DateCreate = doc.CstmrCdtTrfInitn.GrpHdr.CreDtTm.ToShortDateString();
            for (int i = 0; i < doc.CstmrCdtTrfInitn.PmtInf.Length; i++)
            {
                Xsd.pain00100103.PaymentInstructionInformation3 PmtInf = doc.CstmrCdtTrfInitn.PmtInf[i];
                BkESepaPaymentInfo payInfo = file.AddInfo();
                payInfo.DatePref = PmtInf.ReqdExctnDt.ToShortDateString();
                payInfo.DebtorName = PmtInf.Dbtr.Nm;
                // A GenericAccountIdentification1 yields its Id. Any other choice, such as an IBAN
                // string, is shown through ToString.
                if (PmtInf.DbtrAcct.Id.Item is Xsd.pain00100103.GenericAccountIdentification1) // IBAN
                    payInfo.DebtorAccount = ((Xsd.pain00100103.GenericAccountIdentification1)PmtInf.DbtrAcct.Id.Item).Id.ToString();
                else
                    payInfo.DebtorAccount = PmtInf.DbtrAcct.Id.Item.ToString();
                // The total again restarts for each PmtInf, so TotalAmount is per payment block.
                decimal total = 0;
                for (int j = 0; j < PmtInf.CdtTrfTxInf.Length; j++)
                {
                    Xsd.pain00100103.CreditTransferTransactionInformation10 TrfTxInf = PmtInf.CdtTrfTxInf[j];
                    BkESepaPaymentTransaction tx = payInfo.AddTransactions();
                    // The Amt choice must hold an ActiveOrHistoricCurrencyAndAmount, or this cast
                    // throws.
                    tx.Amount = ((Xsd.pain00100103.ActiveOrHistoricCurrencyAndAmount)TrfTxInf.Amt.Item).Value.ToString("0.00");
                    tx.Currency = ((Xsd.pain00100103.ActiveOrHistoricCurrencyAndAmount)TrfTxInf.Amt.Item).Ccy;
                    tx.CreditorName = TrfTxInf.Cdtr.Nm;
                    if (TrfTxInf.CdtrAcct.Id.Item is Xsd.pain00100103.GenericAccountIdentification1) // IBAN
                        tx.CreditorAccount = ((Xsd.pain00100103.GenericAccountIdentification1)TrfTxInf.CdtrAcct.Id.Item).Id.ToString();
                    else
                        tx.CreditorAccount = TrfTxInf.CdtrAcct.Id.Item.ToString();
                    tx.Ref = TrfTxInf.PmtId.InstrId;
                    tx.RefTrade = TrfTxInf.PmtId.EndToEndId;
                    if (TrfTxInf.RmtInf != null && TrfTxInf.RmtInf.Ustrd != null && TrfTxInf.RmtInf.Ustrd.Length > 0)
                        tx.Info = TrfTxInf.RmtInf.Ustrd[0];
                    total += ((Xsd.pain00100103.ActiveOrHistoricCurrencyAndAmount)TrfTxInf.Amt.Item).Value;
                }
                payInfo.TotalAmount = total.ToString("0.00");
            }
        }

        /// <summary>
        /// Variant for the newer schema with a single choice instead of a list. A person
        /// identification yields an empty string, an organisation yields its BICOrBEI value, and
        /// anything else, including a null Item, yields an empty string.
        /// </summary>
        private string _parseNumEmetteur(Xsd.pain00800102.Party6Choice p)
        {
            object item = p.Item;
            if (item is Xsd.pain00800102.PersonIdentification5)
            {
                return "";
            }
            else if (item is Xsd.pain00800102.OrganisationIdentification4) // Id de l’émetteur est le BIC ou BEI d’un OrganisationIdentification4
            {
                Xsd.pain00800102.OrganisationIdentification4 organisationId = (Xsd.pain00800102.OrganisationIdentification4)item;
                return organisationId.BICOrBEI;
            }
            return "";
        }

        /// <summary>
        /// Same row layout and block numbering as the pain.008.001.01 overload. The differences are
        /// the message element CstmrDrctDbtInitn, GenericAccountIdentification1 accounts, agents
        /// identified by BIC or else Othr.Id, and the creditor id taken from BICOrBEI.
        /// </summary>
        private void _processFile(BkESepaFile file, Xsd.pain00800102.Document doc)
        {
            BkESepaLine headerLine = new BkESepaLine(file.NbBlocks, "Header", file);
            file.Lines.Add(headerLine);

            string dateCreate = doc.CstmrDrctDbtInitn.GrpHdr.CreDtTm.ToShortDateString();
            string nameInit = doc.CstmrDrctDbtInitn.GrpHdr.InitgPty.Nm;
            string numInit = "";
            // Without an Id, the ICS stays empty unless a PmtInf whose creditor has the
            // initiator's name supplies one below.
            if (doc.CstmrDrctDbtInitn.GrpHdr.InitgPty.Id != null)
                numInit = _parseNumEmetteur(doc.CstmrDrctDbtInitn.GrpHdr.InitgPty.Id);
            decimal total = 0;
            headerLine.Champ3 = dateCreate;       // date
            headerLine.Champ1 = nameInit;         // donneur d'ordre
            headerLine.Champ2 = numInit;          // ICS

            for (int i = 0; i < doc.CstmrDrctDbtInitn.PmtInf.Length; i++)
            {
                Xsd.pain00800102.PaymentInstructionInformation4 info = doc.CstmrDrctDbtInitn.PmtInf[i];

                string nameCred = info.Cdtr.Nm;
                string accountCred = "";

                // A GenericAccountIdentification1 yields its Id. Other account choices fall back
                // to their ToString text.
                if (info.CdtrAcct.Id.Item is Xsd.pain00800102.GenericAccountIdentification1) // IBAN
                    accountCred = ((Xsd.pain00800102.GenericAccountIdentification1)info.CdtrAcct.Id.Item).Id.ToString();
                else
                    accountCred = info.CdtrAcct.Id.Item.ToString();

                string creditBank = "";
                if (info.CdtrAgt != null)
                {
                    // BIC takes precedence over the Othr identifier when both are present. With
                    // neither, creditBank stays empty.
                    if (info.CdtrAgt.FinInstnId.BIC != null)
                        creditBank = info.CdtrAgt.FinInstnId.BIC;
                    else if (info.CdtrAgt.FinInstnId.Othr != null)
                        creditBank = info.CdtrAgt.FinInstnId.Othr.Id;

                }
                // Same rule as the older overload: an exact name match with the initiator copies
                // this PmtInf's account and creditor id into the header, and the last match wins.
                if (nameInit == nameCred)
                {
                    headerLine.Champ4 = accountCred;    // credit account
                    if (info.Cdtr.Id != null)
                        headerLine.Champ2 = _parseNumEmetteur(info.Cdtr.Id);    // ICS (Identifiant Créancier SEPA) 
                }
                string dateColl = info.ReqdColltnDt.ToShortDateString();
                for (int j = 0; j < info.DrctDbtTxInf.Length; j++)
                {
                    Xsd.pain00800102.DirectDebitTransactionInformation9 DrctDbtTxInf = info.DrctDbtTxInf[j];

                    string InstrId = DrctDbtTxInf.PmtId.InstrId;
                    string EndToEndId = DrctDbtTxInf.PmtId.EndToEndId;
                    string Info = "";
                    if (DrctDbtTxInf.RmtInf != null && DrctDbtTxInf.RmtInf.Ustrd != null && DrctDbtTxInf.RmtInf.Ustrd.Length > 0)
                        Info = String.Join("\n", DrctDbtTxInf.RmtInf.Ustrd);
                    decimal amount = DrctDbtTxInf.InstdAmt.Value;
                    string currency = DrctDbtTxInf.InstdAmt.Ccy;
                    // An empty order reference is taken from the mandate id when mandate
                    // information exists.
                    if (DrctDbtTxInf.DrctDbtTx != null && DrctDbtTxInf.DrctDbtTx.MndtRltdInf != null)
                    {
                        if (String.IsNullOrEmpty(InstrId))
                        {
                            if (DrctDbtTxInf.DrctDbtTx.MndtRltdInf.MndtId != null)
                                InstrId = DrctDbtTxInf.DrctDbtTx.MndtRltdInf.MndtId;
                        }
                    }
                    // One total over every PmtInf of the document feeds the single footer below.
                    total += amount;

                    string nameDbtr = DrctDbtTxInf.Dbtr.Nm;
                    string accountDbr = "";
                    if (DrctDbtTxInf.DbtrAcct.Id.Item is Xsd.pain00800102.GenericAccountIdentification1) // IBAN
                        accountDbr = ((Xsd.pain00800102.GenericAccountIdentification1)DrctDbtTxInf.DbtrAcct.Id.Item).Id.ToString();
                    else
                        accountDbr = DrctDbtTxInf.DbtrAcct.Id.Item.ToString();
                    string debitBank = "";
                    if (DrctDbtTxInf.DbtrAgt != null)
                    {
                        if (DrctDbtTxInf.DbtrAgt.FinInstnId.BIC != null)
                            debitBank = DrctDbtTxInf.DbtrAgt.FinInstnId.BIC;
                        else if (DrctDbtTxInf.DbtrAgt.FinInstnId.Othr != null)
                            debitBank = DrctDbtTxInf.DbtrAgt.FinInstnId.Othr.Id;
                    }

                    // Body rows use the header's block number; NbBlocks changes only after the
                    // footer.
                    BkESepaLine bodyLine = new BkESepaLine(file.NbBlocks, "Body", file);
                    file.Lines.Add(bodyLine);

                    bodyLine.Champ1 = dateColl;  // date
                    bodyLine.Champ2 = nameCred + "\n" + accountCred + "\n" + creditBank;  // creancier
                    bodyLine.Champ3 = nameDbtr + "\n" + accountDbr + "\n" + debitBank;    // debiteur
                    bodyLine.Champ4 = Info;   // libelle
                    bodyLine.Champ5 = amount.ToString("0.00");  // montant
                    bodyLine.Champ6 = currency;  //devise
                    bodyLine.Champ7 = InstrId;  // ref ordre
                    bodyLine.Champ8 = EndToEndId;  // ref operation

                }
            }
            BkESepaLine footerLine = new BkESepaLine(file.NbBlocks, "Footer", file);
            file.Lines.Add(footerLine);

            // Moves the counter past this block so the next document in the stream starts a new
            // one.
            file.NbBlocks++;
            footerLine.Champ1 = total.ToString("0.00");
        }

        /// <summary>
        /// Turns one bank-to-customer debit/credit notification into rows. Each notification gets a
        /// Header, each entry an Entry row, and each transaction detail a Body row that carries the
        /// entry index j. Each notification forms its own block, and NbBlocks rises by one per
        /// notification. The method also sets the loader's _title and _subtitle.
        /// </summary>
        private void _processFile(BkESepaFile file, Xsd.camt05400102.Document doc)
        {
            // The caption comes from the bank transaction code of the first entry of the first
            // notification only. Any exception here, for example a notification without entries or
            // an entry without Domn, is swallowed. That case, like a combination missing from this
            // list, leaves the previous caption in place.
            try
            {
                // Type de domaine de payement - Header
                if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "RCDT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "DMCT")
                {
                    //bug51194 
                    _title = "Avis d’opéré de virements reçus";
                    // Captions are stored on the loader, not on the file, so with several files
                    // the last matching document decides what Title and SubTitle return.
                    _subtitle = "Virements domestiques - Received Credit Transfers";
                }
                else if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "RCDT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "ESCT")
                {
                    _title = "Avis d’opéré de virements reçus";
                    _subtitle = "Virements SEPA - Received Credit Transfers";
                }
                else if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "RCDT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "OTHR")
                {
                    _title = "Avis d’opéré de virements reçus";
                    _subtitle = "Virements Autres - Received Credit Transfers";
                }
                else if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "ICDT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "RRTN")
                {
                    // ICDT with RRTN is the only issued-credit combination listed and selects the
                    // returned-transfers caption.
                    _title = "Relevé de virements retournés";
                    _subtitle = "Virements retournés - Reversal Due Return";
                }
                else if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "RCCN" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "ICCT")
                {
                    //Bug 52875
                    _title = "Avis d’opéré de virements reçus";
                    _subtitle = "Virements de trésorerie - Received Cash Concentration Transaction";
                }
                else if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "RCDT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "XBCT")
                {
                    //Bug 52875
                    _title = "Avis d’opéré de virements reçus";
                    _subtitle = "Virements vers/en provenance de l'étranger - Cross-Border Credit Transfer";
                }
                else if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "RDDT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "OTHR")
                {
                    _title = "Avis d’opéré de prélèvements reçus";
                    _subtitle = "Prélèvements, TIP et télérèglements domiciliés - Received Direct Debits";
                }
                else if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "RDDT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "PMDD")
                {
                    // Bug 52875
                    _title = "Avis d’opéré de prélèvements reçus";
                    _subtitle = "Prélèvements domiciliés - Direct Debit Payment";
                }
                else if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "RDDT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "ESDD")
                {
                    _title = "Avis d’opéré de prélèvements reçus";
                    _subtitle = "Prélèvements SEPA domiciliés - SEPA Core Direct Debit";
                }
                else if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "RDDT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "BBDD")
                {
                    _title = "Avis d’opéré de prélèvements reçus";
                    _subtitle = "Prélèvements SEPA interentreprise domiciliés - SEPA B2B Direct Debit";
                }
                else if (doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Cd == "PMNT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.Cd == "IDDT" &&
                    doc.BkToCstmrDbtCdtNtfctn.Ntfctn[0].Ntry[0].BkTxCd.Domn.Fmly.SubFmlyCd == "UPDD")
                {
                    // IDDT with UPDD selects the unpaid direct-debit caption. No further
                    // combinations are checked after it.
                    _title = "Relevé de Prélèvements impayés";
                    _subtitle = "Prélèvements SEPA rejetés/impayés reçus (par le créancier) - Reversal Due To Return/Unpaid Direct Debit";
                }
            }
            catch
            {
            }

            // Each notification yields one Header row. The servicer name and BIC are taken only
            // when Svcr exists, while the account id choice is always converted with ToString.
            for (int i = 0; i < doc.BkToCstmrDbtCdtNtfctn.Ntfctn.Length; i++)
            {
                Xsd.camt05400102.AccountNotification2 Ntfctn = doc.BkToCstmrDbtCdtNtfctn.Ntfctn[i];
                BkESepaLine headerLine = new BkESepaLine(file.NbBlocks, "Header", file);
                file.Lines.Add(headerLine);
                //Infos banque
                //NOM
                if (Ntfctn.Acct.Svcr != null)
                {
                    headerLine.Champ1 = Ntfctn.Acct.Svcr.FinInstnId.Nm;
                }
                //IBAN
                headerLine.Champ2 = Ntfctn.Acct.Id.Item.ToString();
                //BIC
                if (Ntfctn.Acct.Svcr != null)
                {
                    headerLine.Champ3 = Ntfctn.Acct.Svcr.FinInstnId.BIC;
                }
                //Nom du compte
                if (Ntfctn.Acct.Nm != null)
                {
                    headerLine.Champ4 = Ntfctn.Acct.Nm;
                }
                //Monnaie du compte
                if (Ntfctn.Acct.Ccy != null)
                {
                    headerLine.Champ5 = Ntfctn.Acct.Ccy;
                }
                //Infos fichier
                //Reférence
                headerLine.Champ6 = doc.BkToCstmrDbtCdtNtfctn.GrpHdr.MsgId;
                //Reférence fichier
                headerLine.Champ7 = Ntfctn.Id;
                //Date fichier
                headerLine.Champ8 = Ntfctn.CreDtTm.ToString();
                //Nb et montant des crédits
                if (Ntfctn.TxsSummry != null)
                {
                    // Entry counts are copied as text when present. Sums are converted with plain
                    // ToString rather than the 0.00 format used for amounts elsewhere, so they are
                    // not forced to two decimals.
                    if (Ntfctn.TxsSummry.TtlCdtNtries != null)
                    {
                        if (Ntfctn.TxsSummry.TtlCdtNtries.NbOfNtries != null)
                        {
                            headerLine.Champ9 = Ntfctn.TxsSummry.TtlCdtNtries.NbOfNtries;
                        }
                        //Montant total des crédits
                        headerLine.Champ10 = Ntfctn.TxsSummry.TtlCdtNtries.Sum.ToString();
                    }
                    //Nb et montant des débits
                    if (Ntfctn.TxsSummry.TtlDbtNtries != null)
                    {
                        if (Ntfctn.TxsSummry.TtlDbtNtries.NbOfNtries != null)
                        {
                            headerLine.Champ11 = Ntfctn.TxsSummry.TtlDbtNtries.NbOfNtries;
                        }
                        //Montant total des débits
                        headerLine.Champ12 = Ntfctn.TxsSummry.TtlDbtNtries.Sum.ToString();
                    }
                }

                //Infos écritures
                if (Ntfctn.Ntry != null)
                {
                    // Entries are optional; a notification without any still yields its Header
                    // row.
                    for (int j = 0; j < Ntfctn.Ntry.Length; j++)
                    {
                        Xsd.camt05400102.ReportEntry2 ControlNtfctnNtry = Ntfctn.Ntry[j];
                        // j is the entry's position within this notification and is also passed to
                        // the entry's detail Body rows below.
                        BkESepaLine entryLine = new BkESepaLine(file.NbBlocks, "Entry", file, j);
                        file.Lines.Add(entryLine);
                        //Reférence écriture
                        if (ControlNtfctnNtry.NtryRef != null)
                        {
                            entryLine.Champ1 = ControlNtfctnNtry.NtryRef;
                        }
                        //Montant écriture
                        entryLine.Champ2 = ControlNtfctnNtry.Amt.Value.ToString("0.00") + " " + ControlNtfctnNtry.Amt.Ccy;
                        //Sens de l'écriture
                        switch (ControlNtfctnNtry.CdtDbtInd)
                        {
                            // Only CRDT and DBIT are translated. Any other code leaves Champ3
                            // unset.
                            case Xsd.camt05400102.CreditDebitCode.CRDT:
                                entryLine.Champ3 = "Crédit";
                                break;
                            case Xsd.camt05400102.CreditDebitCode.DBIT:
                                entryLine.Champ3 = "Débit";
                                break;
                            default:
                                break;
                        }
                        //Statut de l'écriture
                        entryLine.Champ4 = ControlNtfctnNtry.Sts.ToString();

                        //Date comptable
                        if (ControlNtfctnNtry.BookgDt != null && ControlNtfctnNtry.BookgDt.Item != null)
                        {
                            entryLine.Champ5 = ControlNtfctnNtry.BookgDt.Item.ToShortDateString();
                        }
                        //Date de valeur
                        if (ControlNtfctnNtry.ValDt != null && ControlNtfctnNtry.ValDt.Item != null)
                        {
                            entryLine.Champ6 = ControlNtfctnNtry.ValDt.Item.ToShortDateString();
                        }
                        //Domaine de la transaction
                        if (ControlNtfctnNtry.BkTxCd.Domn != null)
                        {
                            // The domain, family and sub-family codes fill three separate columns.
                            // The same three codes later choose which party is shown on each
                            // detail row.
                            entryLine.Champ7 = ControlNtfctnNtry.BkTxCd.Domn.Cd;
                            entryLine.Champ8 = ControlNtfctnNtry.BkTxCd.Domn.Fmly.Cd;
                            entryLine.Champ9 = ControlNtfctnNtry.BkTxCd.Domn.Fmly.SubFmlyCd;
                        }
                        //Code transaction patrimonial
                        if (ControlNtfctnNtry.BkTxCd.Prtry != null)
                        {
                            // The proprietary transaction code has its own column, set only when
                            // present.
                            entryLine.Champ10 = ControlNtfctnNtry.BkTxCd.Prtry.Cd;
                        }
                        //Infos sur écritures
                        if (ControlNtfctnNtry.NtryDtls != null && ControlNtfctnNtry.NtryDtls[0].TxDtls != null)
                        {
                            // Only the first NtryDtls group is read. Transaction details in
                            // further groups produce no rows.
                            for (int k = 0; k < ControlNtfctnNtry.NtryDtls[0].TxDtls.Length; k++)
                            {
                                Xsd.camt05400102.EntryTransaction2 ControlNtfctnNtryTxDtls = ControlNtfctnNtry.NtryDtls[0].TxDtls[k];
                                BkESepaLine lineDtl = new BkESepaLine(file.NbBlocks, "Body", file, j);
                                file.Lines.Add(lineDtl);
                                //References
                                if (ControlNtfctnNtryTxDtls.Refs != null)
                                {
                                    if (ControlNtfctnNtryTxDtls.Refs.AcctSvcrRef != null)
                                    {
                                        lineDtl.Champ1 = ControlNtfctnNtryTxDtls.Refs.AcctSvcrRef;
                                    }
                                    if (ControlNtfctnNtryTxDtls.Refs.EndToEndId != null)
                                    {
                                        lineDtl.Champ2 = ControlNtfctnNtryTxDtls.Refs.EndToEndId;
                                    }
                                }
                                //Montant
                                if (ControlNtfctnNtryTxDtls.AmtDtls != null && ControlNtfctnNtryTxDtls.AmtDtls.InstdAmt != null)
                                {
                                    // The instructed amount comes first. If it is absent and the
                                    // entry has a single detail, the entry's own amount is used,
                                    // since it then covers that one transaction. With two or more
                                    // details and no instructed amount, the column stays empty.
                                    lineDtl.Champ3 = ControlNtfctnNtryTxDtls.AmtDtls.InstdAmt.Amt.Value.ToString("0.00") + " " + ControlNtfctnNtryTxDtls.AmtDtls.InstdAmt.Amt.Ccy;
                                }
                                else if (ControlNtfctnNtry.NtryDtls[0].TxDtls.Length == 1)
                                {
                                    lineDtl.Champ3 = ControlNtfctnNtry.Amt.Value.ToString("0.00") + " " + ControlNtfctnNtry.Amt.Ccy;
                                }

                                //Bug 48421: Virement ressort dans prélèvement et vice versa
                                if (ControlNtfctnNtryTxDtls.RltdPties != null)
                                {
                                    try
                                    {
                                        // Families RDDT and IDDT show the debtor, and families
                                        // RCDT, ICDT and RCCN show the creditor. Any other family
                                        // shows the debtor if one exists, else the creditor. The
                                        // party name goes to Champ4 and its identifier to Champ5.
                                        if (ControlNtfctnNtry.BkTxCd.Domn.Cd == "PMNT" && (ControlNtfctnNtry.BkTxCd.Domn.Fmly.Cd == "RDDT" || ControlNtfctnNtry.BkTxCd.Domn.Fmly.Cd == "IDDT"))
                                        {
                                            //Le débiteur est soit le payeur (pour engagement à l'origine), soit l'émetteur du prélèvement (pour les impayés)
                                            getDbtr(ControlNtfctnNtryTxDtls, lineDtl);
                                        }
                                        else if (ControlNtfctnNtry.BkTxCd.Domn.Cd == "PMNT" && (ControlNtfctnNtry.BkTxCd.Domn.Fmly.Cd == "RCDT" || ControlNtfctnNtry.BkTxCd.Domn.Fmly.Cd == "ICDT" || ControlNtfctnNtry.BkTxCd.Domn.Fmly.Cd == "RCCN"))
                                        {
                                            //Le créancier est soit le receveur (pour engagement à l'origine), soit l'émetteur du virement créditeur (pour les impayés et trésorerie)
                                            getCdtr(ControlNtfctnNtryTxDtls, lineDtl);
                                        }
                                        else
                                        {
                                            if (!getDbtr(ControlNtfctnNtryTxDtls, lineDtl))
                                            {
                                                getCdtr(ControlNtfctnNtryTxDtls, lineDtl);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // Reached when reading the codes or a party throws, for
                                        // example with BkTxCd.Domn null. It applies the same
                                        // debtor-then-creditor fallback.
                                        if (!getDbtr(ControlNtfctnNtryTxDtls, lineDtl))
                                        {
                                            getCdtr(ControlNtfctnNtryTxDtls, lineDtl);
                                        }
                                    }
                                }

                                //Date de remboursement
                                if (ControlNtfctnNtryTxDtls.RtrInf != null)
                                {
                                    if (ControlNtfctnNtryTxDtls.RtrInf.Rsn != null)
                                    {
                                        if (ControlNtfctnNtryTxDtls.RtrInf.Rsn.Item != null)
                                        {
                                            // The return reason choice, whether code or
                                            // proprietary, is stored through ToString.
                                            lineDtl.Champ6 = ControlNtfctnNtryTxDtls.RtrInf.Rsn.Item.ToString();
                                        }
                                    }
                                }
                                //Libellé
                                if (ControlNtfctnNtryTxDtls.RmtInf != null)
                                {
                                    // Unstructured text takes priority. Only when it is absent is
                                    // the structured creditor reference used.
                                    if (ControlNtfctnNtryTxDtls.RmtInf.Ustrd != null && ControlNtfctnNtryTxDtls.RmtInf.Ustrd.Length > 0)
                                    {
                                        lineDtl.Champ7 = ControlNtfctnNtryTxDtls.RmtInf.Ustrd[0];
                                    }
                                    else
                                    {
                                        if (ControlNtfctnNtryTxDtls.RmtInf.Strd != null && ControlNtfctnNtryTxDtls.RmtInf.Strd.Length > 0 && ControlNtfctnNtryTxDtls.RmtInf.Strd[0].CdtrRefInf != null)
                                        {
                                            if (ControlNtfctnNtryTxDtls.RmtInf.Strd[0].CdtrRefInf.Tp != null)
                                            {
                                                if (ControlNtfctnNtryTxDtls.RmtInf.Strd[0].CdtrRefInf.Tp.CdOrPrtry != null)
                                                {
                                                    if (ControlNtfctnNtryTxDtls.RmtInf.Strd[0].CdtrRefInf.Tp.CdOrPrtry.Item != null)
                                                    {
                                                        lineDtl.Champ7 = ControlNtfctnNtryTxDtls.RmtInf.Strd[0].CdtrRefInf.Tp.CdOrPrtry.Item.ToString();
                                                    }
                                                }
                                            }
                                            if (ControlNtfctnNtryTxDtls.RmtInf.Strd[0].CdtrRefInf.Ref != null)
                                            {

                                                // The separator is added only when a type was
                                                // written, so type T with reference R gives T / R,
                                                // and a missing type gives just R.
                                                if (!string.IsNullOrEmpty(lineDtl.Champ7))
                                                {
                                                    lineDtl.Champ7 += " / ";
                                                }

                                                lineDtl.Champ7 += ControlNtfctnNtryTxDtls.RmtInf.Strd[0].CdtrRefInf.Ref;
                                            }
                                        }
                                    }
                                }
                            }//fin For lignes du corps
                        }//fin si lignes du corps != null
                    }//fin For lignes d'ecritures
                }
                // Incremented once per notification, so two notifications in one document give two
                // consecutive block numbers.
                file.NbBlocks++;
            }//fin For notifications
        }

        /// <summary>
        /// Writes the creditor's name to Champ4 and its first other identifier to Champ5, using
        /// UltmtCdtr only when Cdtr is absent. Returns true whenever either party exists, even if
        /// neither field could be filled, and false when both are missing.
        /// </summary>
        private bool getCdtr(Xsd.camt05400102.EntryTransaction2 TxDtls, BkESepaLine lineDtls)
        {
            if(TxDtls.RltdPties.Cdtr != null)
            {
                if (TxDtls.RltdPties.Cdtr.Nm != null)
                {
                    lineDtls.Champ4 = TxDtls.RltdPties.Cdtr.Nm;
                }

                // The type check uses exact GetType equality, so a subclass of either
                // identification type sets no identifier.
                if (TxDtls.RltdPties.Cdtr.Id != null && TxDtls.RltdPties.Cdtr.Id.Item != null && TxDtls.RltdPties.Cdtr.Id.Item.GetType() == typeof(Xsd.camt05400102.OrganisationIdentification4))
                {
                    Xsd.camt05400102.OrganisationIdentification4 OrganisationIdentification = (Xsd.camt05400102.OrganisationIdentification4)TxDtls.RltdPties.Cdtr.Id.Item;
                    lineDtls.Champ5 = OrganisationIdentification.Othr[0].Id;
                }
                else if (TxDtls.RltdPties.Cdtr.Id != null && TxDtls.RltdPties.Cdtr.Id.Item != null && TxDtls.RltdPties.Cdtr.Id.Item.GetType() == typeof(Xsd.camt05400102.PersonIdentification5))
                {
                    Xsd.camt05400102.PersonIdentification5 PersonIdentification = (Xsd.camt05400102.PersonIdentification5)TxDtls.RltdPties.Cdtr.Id.Item;
                    lineDtls.Champ5 = PersonIdentification.Othr[0].Id;
                }
                // Returning here means UltmtCdtr is never consulted once Cdtr exists, even if Cdtr
                // has no name.
                return true;
            }
            else if (TxDtls.RltdPties.UltmtCdtr != null)
            {
                if (TxDtls.RltdPties.UltmtCdtr.Nm != null)
                {
                    lineDtls.Champ4 = TxDtls.RltdPties.UltmtCdtr.Nm;
                }

                if (TxDtls.RltdPties.UltmtCdtr.Id != null && TxDtls.RltdPties.UltmtCdtr.Id.Item != null && TxDtls.RltdPties.UltmtCdtr.Id.Item.GetType() == typeof(Xsd.camt05400102.OrganisationIdentification4))
                {
                    Xsd.camt05400102.OrganisationIdentification4 OrganisationIdentification = (Xsd.camt05400102.OrganisationIdentification4)TxDtls.RltdPties.UltmtCdtr.Id.Item;
                    lineDtls.Champ5 = OrganisationIdentification.Othr[0].Id;
                }
                else if (TxDtls.RltdPties.UltmtCdtr.Id != null && TxDtls.RltdPties.UltmtCdtr.Id.Item != null && TxDtls.RltdPties.UltmtCdtr.Id.Item.GetType() == typeof(Xsd.camt05400102.PersonIdentification5))
                {
                    Xsd.camt05400102.PersonIdentification5 PersonIdentification = (Xsd.camt05400102.PersonIdentification5)TxDtls.RltdPties.UltmtCdtr.Id.Item;
                    lineDtls.Champ5 = PersonIdentification.Othr[0].Id;
                }
                return true;
            }
            // False is returned only when neither Cdtr nor UltmtCdtr exists; no field is written
            // in that case.
            return false;
        }

        /// <summary>
        /// Debtor counterpart of getCdtr, preferring Dbtr over UltmtDbtr. Its false result is what
        /// triggers the creditor fallback in the caller.
        /// </summary>
        private bool getDbtr(Xsd.camt05400102.EntryTransaction2 TxDtls, BkESepaLine lineDtls)
        {
            if(TxDtls.RltdPties.Dbtr != null)
            {
                if(TxDtls.RltdPties.Dbtr.Nm != null)
                {
                    lineDtls.Champ4 = TxDtls.RltdPties.Dbtr.Nm;
                }

                if (TxDtls.RltdPties.Dbtr.Id != null && TxDtls.RltdPties.Dbtr.Id.Item != null && TxDtls.RltdPties.Dbtr.Id.Item.GetType() == typeof(Xsd.camt05400102.OrganisationIdentification4))
                {
                    Xsd.camt05400102.OrganisationIdentification4 OrganisationIdentification = (Xsd.camt05400102.OrganisationIdentification4)TxDtls.RltdPties.Dbtr.Id.Item;

                    // The identifier is taken only if an Othr entry with an Id exists; otherwise
                    // Champ5 keeps its previous value.
                    if (OrganisationIdentification.Othr != null && OrganisationIdentification.Othr.Length > 0 && OrganisationIdentification.Othr[0].Id != null)
                    {
                        lineDtls.Champ5 = OrganisationIdentification.Othr[0].Id;
                    }
                }
                else if (TxDtls.RltdPties.Dbtr.Id != null && TxDtls.RltdPties.Dbtr.Id.Item != null && TxDtls.RltdPties.Dbtr.Id.Item.GetType() == typeof(Xsd.camt05400102.PersonIdentification5))
                {
                    Xsd.camt05400102.PersonIdentification5 PersonIdentification = (Xsd.camt05400102.PersonIdentification5)TxDtls.RltdPties.Dbtr.Id.Item;

                    if (PersonIdentification.Othr != null && PersonIdentification.Othr.Length > 0 && PersonIdentification.Othr[0].Id != null)
                    {
                        lineDtls.Champ5 = PersonIdentification.Othr[0].Id;
                    }
                }
                // True even when no name or identifier was found, which stops the caller from
                // falling back to the creditor.
                return true;
            }
            else if (TxDtls.RltdPties.UltmtDbtr != null)
            {
                if (TxDtls.RltdPties.UltmtDbtr.Nm != null)
                {
                    lineDtls.Champ4 = TxDtls.RltdPties.UltmtDbtr.Nm;
                }

                if (TxDtls.RltdPties.UltmtDbtr.Id != null && TxDtls.RltdPties.UltmtDbtr.Id.Item != null && TxDtls.RltdPties.UltmtDbtr.Id.Item.GetType() == typeof(Xsd.camt05400102.OrganisationIdentification4))
                {
                    Xsd.camt05400102.OrganisationIdentification4 OrganisationIdentification = (Xsd.camt05400102.OrganisationIdentification4)TxDtls.RltdPties.UltmtDbtr.Id.Item;
                    lineDtls.Champ5 = OrganisationIdentification.Othr[0].Id;
                }
                else if (TxDtls.RltdPties.UltmtDbtr.Id != null && TxDtls.RltdPties.UltmtDbtr.Id.Item != null && TxDtls.RltdPties.UltmtDbtr.Id.Item.GetType() == typeof(Xsd.camt05400102.PersonIdentification5))
                {
                    Xsd.camt05400102.PersonIdentification5 PersonIdentification = (Xsd.camt05400102.PersonIdentification5)TxDtls.RltdPties.UltmtDbtr.Id.Item;
                    lineDtls.Champ5 = PersonIdentification.Othr[0].Id;
                }
                return true;
            }
            // Only this false result, meaning neither Dbtr nor UltmtDbtr exists, makes the caller
            // try the creditor side.
            return false;
        }
    }
}
