/*
 * Summarises SEPA credit-transfer files into one report row per XML document, after a wildcard
 * path has been merged into one temporary file. The file is first read as pain.001.001.02. If any
 * exception arises in that attempt, including during the summary, it is read again from the start
 * as pain.001.001.03. Each row carries the debtor account of the first payment block, the control
 * sum, the transaction count, the smallest and largest amount, and the currencies seen.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PluginViewer.CFONB;
using PluginViewer.SEPA.Xsd.pain00100102;
using PluginViewer.SEPA;


namespace PluginViewer.Signature
{
    public class ResumeSignatureVIRSEPA : ResumeSignature
    {
        #region Constructor
        public ResumeSignatureVIRSEPA()
        {
        }
        #endregion

        #region Public Methods
        public override void AnalyseFileSepa(object dataSource, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
            // A non-string or empty dataSource leaves rens as the caller passed it.
            String fileName = dataSource as String;
            if (!String.IsNullOrEmpty(fileName))
            {
                fileName = this.ManageFileWithJoker(fileName);

                List<Document> list;
                try
                {
                    list = new List<Document>();

                    // Init is called before each Deserialize so that every pass reads the next
                    // concatenated document in the file.
                    using (var reader = new MultiDocumentStreamReader(fileName))
                    {
                        while (!reader.EndOfStream)
                        {
                            reader.Init();
                            var serializer = new XmlSerializer(typeof(Document));
                            var document = (Document)serializer.Deserialize(reader);

                            list.Add(document);
                        }
                    }

                    // An empty list leaves rens unchanged.
                    if (list.Count > 0)
                    {
                        rens = new BkESignatureRens[list.Count];
                        int i = 0;
                        foreach (var document in list)
                        {
                            rens[i] = new BkESignatureRens();
                            rens[i].Parent = sf;
                            // Only PmtInf[0] supplies the account, even when a document has
                            // several payment blocks. Item holds whichever identifier choice was
                            // deserialised, and its ToString result is stored as is.
                            rens[i].Compte = document.pain00100102.PmtInf[0].DbtrAcct.Id.Item.ToString();

                            if (document.pain00100102.GrpHdr.CtrlSumSpecified)
                            {
                                // Left null when the header has no control sum. Otherwise it is
                                // formatted with "f2" under the current culture, for example 99.9
                                // becomes "99.90".
                                rens[i].MontantTotal = document.pain00100102.GrpHdr.CtrlSum.ToString("f2");
                            }
                            rens[i].NombreVirement = document.pain00100102.GrpHdr.NbOfTxs;
                            // The minimum starts at decimal.MaxValue and the maximum at 0. With no
                            // transactions the row shows decimal.MaxValue and "0.00". Amounts 500,
                            // 20 and 75 give "20.00" and "500.00".
                            decimal minimumAmount = decimal.MaxValue;
                            decimal maximumAmount = 0;
                            string devises = "";
                            foreach (var pmInfo in document.pain00100102.PmtInf)
                            {
                                decimal amount = 0;
                                // The try also covers this loop, so an exception here sends
                                // control to the pain.001.001.03 branch.
                                for (int iCdtTrfTxInf = 0; iCdtTrfTxInf < pmInfo.CdtTrfTxInf.Length; iCdtTrfTxInf++)
                                {
                                    var cdtTrfTxInf = pmInfo.CdtTrfTxInf[iCdtTrfTxInf];

                                    // Amt.Item must be a CurrencyAndAmount. Any other choice
                                    // throws InvalidCastException, which also triggers the
                                    // fallback branch.
                                    amount = ((CurrencyAndAmount)cdtTrfTxInf.Amt.Item).Value;
                                    if (String.IsNullOrEmpty(devises))
                                    {
                                        devises = ((CurrencyAndAmount)cdtTrfTxInf.Amt.Item).Ccy;
                                    }
                                    else if (devises.ToUpper().IndexOf(((CurrencyAndAmount)cdtTrfTxInf.Amt.Item).Ccy) == -1)
                                    {
                                        devises += ", " + ((CurrencyAndAmount)cdtTrfTxInf.Amt.Item).Ccy;
                                    }
                                    if (amount > maximumAmount)
                                    {
                                        maximumAmount = amount;
                                    }
                                    if (amount < minimumAmount)
                                    {
                                        minimumAmount = amount;
                                    }
                                }
                            }
                            rens[i].MontantInferieur = minimumAmount.ToString("f2");
                            rens[i].MontantSuperieur = maximumAmount.ToString("f2");
                            rens[i].Device = devises;
                            i++;
                        }
                    }
                }
                catch (Exception)
                {
                    // Fallback for pain.001.001.03. Any exception raised here propagates to the
                    // caller.
                    List<PluginViewer.SEPA.Xsd.pain00100103.Document> listDoc = new List<PluginViewer.SEPA.Xsd.pain00100103.Document>();
                  
                    using (var reader = new MultiDocumentStreamReader(fileName))
                    {
                        while (!reader.EndOfStream)
                        {
                            reader.Init();
                            var serializer = new XmlSerializer(typeof(PluginViewer.SEPA.Xsd.pain00100103.Document));
                            var document = (PluginViewer.SEPA.Xsd.pain00100103.Document)serializer.Deserialize(reader);
                            listDoc.Add(document);
                        }
                    }

                    if (listDoc.Count > 0)
                    {
                        // Rows from the first attempt, if any were assigned, are replaced here
                        // only when at least one document was read.
                        rens = new BkESignatureRens[listDoc.Count];
                        int i = 0;
                        foreach (var document in listDoc)
                        {
                            rens[i] = new BkESignatureRens();
                            rens[i].Parent = sf;
                            // As in the first branch, only the first payment block's debtor
                            // account is reported.
                            rens[i].Compte = document.CstmrCdtTrfInitn.PmtInf[0].DbtrAcct.Id.Item.ToString();

                            if (document.CstmrCdtTrfInitn.GrpHdr.CtrlSumSpecified)
                            {
                                rens[i].MontantTotal = document.CstmrCdtTrfInitn.GrpHdr.CtrlSum.ToString("f2");
                            }
                            rens[i].NombreVirement = document.CstmrCdtTrfInitn.GrpHdr.NbOfTxs;
                            // Same start values as the first branch: no transactions yield
                            // decimal.MaxValue and "0.00".
                            decimal minimumAmount = decimal.MaxValue;
                            decimal maximumAmount = 0;
                            string devises = "";
                            foreach (var pmInfo in document.CstmrCdtTrfInitn.PmtInf)
                            {
                                decimal amount = 0;
                                for (int iCdtTrfTxInf = 0; iCdtTrfTxInf < pmInfo.CdtTrfTxInf.Length; iCdtTrfTxInf++)
                                {
                                    var cdtTrfTxInf = pmInfo.CdtTrfTxInf[iCdtTrfTxInf];

                                    // Amt.Item must be an ActiveOrHistoricCurrencyAndAmount, and
                                    // here a failed cast reaches the caller.
                                    amount = ((PluginViewer.SEPA.Xsd.pain00100103.ActiveOrHistoricCurrencyAndAmount)cdtTrfTxInf.Amt.Item).Value;
                                    if (String.IsNullOrEmpty(devises))
                                    {
                                        devises = ((PluginViewer.SEPA.Xsd.pain00100103.ActiveOrHistoricCurrencyAndAmount)cdtTrfTxInf.Amt.Item).Ccy;
                                    }
                                    else if (devises.ToUpper().IndexOf(((PluginViewer.SEPA.Xsd.pain00100103.ActiveOrHistoricCurrencyAndAmount)cdtTrfTxInf.Amt.Item).Ccy) == -1)
                                    {
                                        devises += ", " + ((PluginViewer.SEPA.Xsd.pain00100103.ActiveOrHistoricCurrencyAndAmount)cdtTrfTxInf.Amt.Item).Ccy;
                                    }
                                    if (amount > maximumAmount)
                                    {
                                        maximumAmount = amount;
                                    }
                                    if (amount < minimumAmount)
                                    {
                                        minimumAmount = amount;
                                    }
                                }
                            }
                            // Minimum and maximum are formatted with "f2" under the current
                            // culture.
                            rens[i].MontantInferieur = minimumAmount.ToString("f2");
                            rens[i].MontantSuperieur = maximumAmount.ToString("f2");
                            rens[i].Device = devises;
                            i++;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
