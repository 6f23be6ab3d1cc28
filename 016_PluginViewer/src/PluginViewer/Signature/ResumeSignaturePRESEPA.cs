/*
 * Summarises SEPA direct-debit files into one report row per XML document, after a wildcard path
 * has been merged into one temporary file. The file is first read as pain.008.001.01. If anything
 * in that attempt throws, whether deserialising or summarising, the whole file is read again from
 * the start as pain.008.001.02. Both branches compute the same fields through the two generated
 * schemas: the control sum, the transaction count, the smallest and largest instructed amount, and
 * the list of currencies.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PluginViewer.CFONB;
using PluginViewer.SEPA;
using PluginViewer.SEPA.Xsd.pain00800101;

namespace PluginViewer.Signature
{
    public class ResumeSignaturePRESEPA : ResumeSignature
    {
        #region constructor
        public ResumeSignaturePRESEPA()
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
                List<Document> list = new List<Document>();
                try
                {
                    // Each loop pass calls Init and then deserialises exactly one Document, so a
                    // file holding several concatenated documents yields one list entry per
                    // document.
                    using (var reader = new MultiDocumentStreamReader(fileName))
                    {
                        while (!reader.EndOfStream)
                        {
                            reader.Init();
                            var serializer = new XmlSerializer(typeof(Document));
                            list.Add((Document)serializer.Deserialize(reader));
                        }
                    }
                    // An empty list leaves rens unchanged.
                    if (list.Count > 0)
                    {
                        rens = new BkESignatureRens[list.Count];
                        int i = 0;
                        foreach (Document document in list)
                        {
                            rens[i] = new BkESignatureRens();
                            PluginViewer.SEPA.Xsd.pain00800101.GroupHeader1 grpHeader = document.pain00800101.GrpHdr;
                            rens[i].Parent = sf;
                            if (grpHeader.CtrlSumSpecified)
                            {
                                // MontantTotal stays null when the header has no control sum. "f2"
                                // uses the current culture, so 1234.5 becomes "1234.50", or
                                // "1234,50" under a French culture.
                                rens[i].MontantTotal = grpHeader.CtrlSum.ToString("f2");
                            }
                            rens[i].NombreVirement = grpHeader.NbOfTxs;
                            // The minimum starts at decimal.MaxValue and the maximum at 0. A
                            // document with no transactions therefore reports decimal.MaxValue as
                            // its minimum and "0.00" as its maximum. Amounts 10, 250.5 and 3 give
                            // "3.00" and "250.50".
                            decimal minimumAmount = decimal.MaxValue;
                            decimal maximumAmount = 0;
                            // Currencies are collected in order of first appearance, for example
                            // "EUR" then "EUR, CHF". A code is added only if it is not already a
                            // case-insensitive substring of the list.
                            string devises = "";
                            foreach (PluginViewer.SEPA.Xsd.pain00800101.PaymentInstructionInformation2 pmInfo in document.pain00800101.PmtInf)
                            {
                                decimal amount = 0;
                                // The try also covers this loop, so an exception here, for
                                // instance from a null DrctDbtTxInf array, sends control to the
                                // pain.008.001.02 branch.
                                for (int iCdtTrfTxInf = 0; iCdtTrfTxInf < pmInfo.DrctDbtTxInf.Length; iCdtTrfTxInf++)
                                {
                                    PluginViewer.SEPA.Xsd.pain00800101.DirectDebitTransactionInformation1 cdtTrfTxInf = pmInfo.DrctDbtTxInf[iCdtTrfTxInf];

                                    amount = cdtTrfTxInf.InstdAmt.Value;
                                    if (String.IsNullOrEmpty(devises))
                                    {
                                        devises = cdtTrfTxInf.InstdAmt.Ccy;
                                    }
                                    else if (devises.ToUpper().IndexOf(cdtTrfTxInf.InstdAmt.Ccy.ToUpper()) == -1)
                                    {
                                        devises += ", " + cdtTrfTxInf.InstdAmt.Ccy;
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
                    // Fallback for pain.008.001.02. Any exception raised here, including a parse
                    // failure, propagates to the caller.
                    List<PluginViewer.SEPA.Xsd.pain00800102.Document> listDoc = new List<PluginViewer.SEPA.Xsd.pain00800102.Document>();
                    

                    using (var reader = new MultiDocumentStreamReader(fileName))
                    {
                        while (!reader.EndOfStream)
                        {
                            reader.Init();
                            var serializer = new XmlSerializer(typeof(PluginViewer.SEPA.Xsd.pain00800102.Document));
                            listDoc.Add((PluginViewer.SEPA.Xsd.pain00800102.Document)serializer.Deserialize(reader));
                        }
                    }

                    if (listDoc.Count > 0)
                    {
                        // Rows from the first attempt, if any were assigned, are replaced here
                        // only when at least one document was read.
                        rens = new BkESignatureRens[listDoc.Count];
                        int i = 0;
                        foreach (PluginViewer.SEPA.Xsd.pain00800102.Document document in listDoc)
                        {
                            rens[i] = new BkESignatureRens();
                            PluginViewer.SEPA.Xsd.pain00800102.GroupHeader39 grpHeader = document.CstmrDrctDbtInitn.GrpHdr;
                            rens[i].Parent = sf;
                            if (grpHeader.CtrlSumSpecified)
                            {
                                rens[i].MontantTotal = grpHeader.CtrlSum.ToString("f2");
                            }
                            rens[i].NombreVirement = grpHeader.NbOfTxs;
                            // Same start values as the first branch, with the same results for
                            // documents that have no transactions.
                            decimal minimumAmount = decimal.MaxValue;
                            decimal maximumAmount = 0;
                            // Same first-appearance, case-insensitive substring rule for the
                            // currency list as in the first branch.
                            string devises = "";
                            foreach (PluginViewer.SEPA.Xsd.pain00800102.PaymentInstructionInformation4 pmInfo in document.CstmrDrctDbtInitn.PmtInf)
                            {
                                decimal amount = 0;
                                for (int iCdtTrfTxInf = 0; iCdtTrfTxInf < pmInfo.DrctDbtTxInf.Length; iCdtTrfTxInf++)
                                {
                                    PluginViewer.SEPA.Xsd.pain00800102.DirectDebitTransactionInformation9 cdtTrfTxInf = pmInfo.DrctDbtTxInf[iCdtTrfTxInf];

                                    amount = cdtTrfTxInf.InstdAmt.Value;
                                    if (String.IsNullOrEmpty(devises))
                                    {
                                        devises = cdtTrfTxInf.InstdAmt.Ccy;
                                    }
                                    else if (devises.ToUpper().IndexOf(cdtTrfTxInf.InstdAmt.Ccy.ToUpper()) == -1)
                                    {
                                        devises += ", " + cdtTrfTxInf.InstdAmt.Ccy;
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
                            // culture, like the control sum.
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
