/*
 * Seven subclasses of ResumeSignature turn a parsed CFONB file into one summary record per block,
 * each overriding AnalyseFileCFonb. For every block the method counts the body lines, scans one
 * body field for the smallest and largest amount, and takes the account and currency from a lone
 * header line. It reads the total from a lone footer line, links the record to the given file
 * record, and stores it in the caller's array at the block's index. The subclasses differ only in
 * which fields they read and in what happens when an amount does not parse. No state is kept
 * between calls: rens is replaced each time.
 */
using System;
using System.Windows.Forms;

using PluginViewer.CFONB;
using PluginViewer.SWIFT;

namespace PluginViewer.Signature
{
    /// <summary>
    /// Summarises blocks whose line amount sits in Champ12 and whose header carries account and
    /// currency.
    /// </summary>
    public class ResumeSignatureBAP : ResumeSignature
    {
        public ResumeSignatureBAP()
            : base()
        { }

        /// <summary>
        /// Allocates rens with one slot per block and fills it in block order, so rens[k] always
        /// describes file.Blocks[k]; an empty file yields an empty array.
        /// </summary>
        public override void AnalyseFileCFonb(BkECFonbFile file, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
            // Line feed; amount fields are cut at the first one and only the text before it is
            // parsed.
            char[] c = new char[] { '\x0A' };
            int i = 0;
            rens = new BkESignatureRens[file.Blocks.Count];

            foreach (BkECFonbBlock bk in file.Blocks)
            {
                BkESignatureRens cr = new BkESignatureRens();
                // The count covers every body line, including lines whose amount was skipped
                // below.
                cr.NombreVirement = bk.Body.Count.ToString();

                // montantMin starts at -1 as a "not yet set" marker, and any negative value in it
                // counts as unset. With amounts 12.50, 3 and 40, min goes -1 → 12.50 → 3 and max
                // goes 0 → 12.50 → 40. An empty body leaves min at -1 and max at 0.
                decimal montantMax = 0.00M;
                decimal montantMin = -1M;
                // The try wraps the whole loop, so an exception on one line ends the scan for the
                // rest of the block, but the min and max found so far are kept.
                try
                {
                    foreach (BkECFonbLine l in bk.Body)
                    {
                        string[] str = l.Champ12.Split(c);
                        decimal montantLigne;
                        // Unparsable amounts are skipped without stopping the scan. The parse uses
                        // the current culture's number format.
                        if (!decimal.TryParse(str[0].Trim(), out montantLigne))
                            continue;
                        if (montantMax < montantLigne)
                            montantMax = montantLigne;
                        if (montantMin < 0 || montantMin > montantLigne)
                            montantMin = montantLigne;
                    }
                }
                catch (Exception) { }

                // Zero or several header lines leave Compte and Device untouched.
                if (bk.Header.Count == 1)
                {
                    BkECFonbLine l = bk.Header[0];
                    cr.Compte = l.Champ4;
                    cr.Device = l.Champ7;
                }

                // The total is set only when there is exactly one footer line and its field
                // parses; otherwise MontantTotal keeps its default.
                if (bk.Footer.Count == 1)
                {
                    BkECFonbLine l = bk.Footer[0];
                    Decimal montantTotal = 0;
                    if (Decimal.TryParse(l.Champ3.Trim(), out montantTotal))
                        cr.MontantTotal = montantTotal.ToString("f2");
                }

                // The "f2" format gives two decimals using the current culture's separator.
                cr.MontantInferieur = montantMin.ToString("f2");
                cr.MontantSuperieur = montantMax.ToString("f2");

                // Each summary points back to the file record passed in, so all records from one
                // call share the same parent.
                cr.Parent = sf;

                rens[i] = cr;
                i++;
            }
        }
    }

    /// <summary>
    /// Summarises blocks whose line amount sits in Champ10. The currency is fixed rather than read
    /// from the file.
    /// </summary>
    public class ResumeSignatureLCR : ResumeSignature
    {
        public ResumeSignatureLCR()
            : base()
        { }

        public override void AnalyseFileCFonb(BkECFonbFile file, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
            int i = 0;
            char[] c = new char[] { '\x0A' };
            rens = new BkESignatureRens[file.Blocks.Count];

            foreach (BkECFonbBlock bk in file.Blocks)
            {
                BkESignatureRens cr = new BkESignatureRens();
                cr.NombreVirement = bk.Body.Count.ToString();

                decimal montantMax = 0.00M;
                decimal montantMin = -1M;
                // Here the try sits inside the loop, so a bad line is skipped on its own and later
                // lines are still scanned.
                foreach (BkECFonbLine l in bk.Body)
                {
                    try
                    {
                        // A line without a line feed gives a one-element array, so str[0] is the
                        // whole field.
                        string[] str = l.Champ10.Split(c);
                        decimal montantLigne = decimal.Parse(str[0].Trim());
                        if (montantMax < montantLigne)
                            montantMax = montantLigne;
                        if (montantMin < 0 || montantMin > montantLigne)
                            montantMin = montantLigne;
                    }
                    catch { }
                }

                // Only the account is taken from the header. Device is set unconditionally further
                // down.
                if (bk.Header.Count == 1)
                {
                    BkECFonbLine l = bk.Header[0];
                    cr.Compte = l.Champ3;
                }

                if (bk.Footer.Count == 1)
                {
                    BkECFonbLine l = bk.Footer[0];
                    Decimal montantTotal = 0;
                    if (Decimal.TryParse(l.Champ2.Trim(), out montantTotal))
                        cr.MontantTotal = montantTotal.ToString("f2");
                }

                // Every block from this class reports the same currency, whatever its header
                // holds.
                cr.Device = "EURO";
                cr.MontantInferieur = montantMin.ToString("f2");
                cr.MontantSuperieur = montantMax.ToString("f2");

                cr.Parent = sf;

                rens[i] = cr;
                i++;
            }
        }

    }

    /// <summary>
    /// Summarises blocks whose line amount sits in Champ8, parsed whole without cutting at a line
    /// feed.
    /// </summary>
    public class ResumeSignaturePRE : ResumeSignature
    {
        public ResumeSignaturePRE()
            : base()
        { }

        public override void AnalyseFileCFonb(BkECFonbFile file, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
            int i = 0;
            rens = new BkESignatureRens[file.Blocks.Count];

            foreach (BkECFonbBlock bk in file.Blocks)
            {
                BkESignatureRens cr = new BkESignatureRens();
                cr.NombreVirement = bk.Body.Count.ToString();

                decimal montantMax = 0.00M;
                decimal montantMin = -1M;
                foreach (BkECFonbLine l in bk.Body)
                {
                    try
                    {
                        // A parse failure is caught per line and the line is dropped from min and
                        // max, but it still counts in NombreVirement.
                        decimal montantLigne = decimal.Parse(l.Champ8.Trim());
                        if (montantMax < montantLigne)
                            montantMax = montantLigne;
                        if (montantMin < 0 || montantMin > montantLigne)
                            montantMin = montantLigne;
                    }
                    catch { }
                }

                if (bk.Header.Count == 1)
                {
                    BkECFonbLine l = bk.Header[0];
                    // The account is three header fields joined by single spaces, e.g. "A B C"
                    // from "A", "B" and "C".
                    cr.Compte = l.Champ4 + " " + l.Champ5 + " " + l.Champ6;
                    cr.Device = l.Champ7;
                }

                if (bk.Footer.Count == 1)
                {
                    BkECFonbLine l = bk.Footer[0];
                    Decimal montantTotal = 0;
                    if (Decimal.TryParse(l.Champ2.Trim(), out montantTotal))
                        cr.MontantTotal = montantTotal.ToString("f2");
                }

                cr.MontantInferieur = montantMin.ToString("f2");
                cr.MontantSuperieur = montantMax.ToString("f2");

                cr.Parent = sf;

                rens[i] = cr;
                i++;
            }
        }
    }

    /// <summary>
    /// Summarises blocks whose amount sits in Champ4 of each body line. The currency comes from the
    /// footer, not the header.
    /// </summary>
    public class ResumeSignatureVIET : ResumeSignature
    {
        public ResumeSignatureVIET()
            : base()
        { }

        public override void AnalyseFileCFonb(BkECFonbFile file, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
            int i = 0;
            rens = new BkESignatureRens[file.Blocks.Count];

            foreach (BkECFonbBlock bk in file.Blocks)
            {
                BkESignatureRens cr = new BkESignatureRens();
                cr.NombreVirement = bk.Body.Count.ToString();

                decimal montantMax = 0.00M;
                decimal montantMin = -1M;
                foreach (BkECFonbLine l in bk.Body)
                {
                    // No try here: an amount that does not parse throws out of the method, leaving
                    // rens only partly filled.
                    decimal montantLigne = decimal.Parse(l.Champ4.Trim());
                    if (montantMax < montantLigne)
                        montantMax = montantLigne;
                    if (montantMin < 0 || montantMin > montantLigne)
                        montantMin = montantLigne;
                }

                if (bk.Header.Count == 1)
                {
                    BkECFonbLine l = bk.Header[0];
                    cr.Compte = l.Champ4;
                }

                if (bk.Footer.Count == 1)
                {
                    BkECFonbLine l = bk.Footer[0];
                    // Device is read only when there is exactly one footer line, the same
                    // condition as the total.
                    cr.Device = l.Champ3;
                    Decimal montantTotal = 0;
                    if (Decimal.TryParse(l.Champ2.Trim(), out montantTotal))
                        cr.MontantTotal = montantTotal.ToString("f2");
                }

                cr.MontantInferieur = montantMin.ToString("f2");
                cr.MontantSuperieur = montantMax.ToString("f2");

                cr.Parent = sf;

                rens[i] = cr;
                i++;
            }
        }
    }

    /// <summary>
    /// Summarises blocks with the amount in Champ7 of each body line and the total in Champ1 of the
    /// footer.
    /// </summary>
    public class ResumeSignatureVIR : ResumeSignature
    {
        public ResumeSignatureVIR()
            : base()
        { }

        public override void AnalyseFileCFonb(BkECFonbFile file, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
            int i = 0;
            rens = new BkESignatureRens[file.Blocks.Count];

            foreach (BkECFonbBlock bk in file.Blocks)
            {
                BkESignatureRens cr = new BkESignatureRens();
                cr.NombreVirement = bk.Body.Count.ToString();

                decimal montantMax = 0.00M;
                decimal montantMin = -1M;
                foreach (BkECFonbLine l in bk.Body)
                {
                    // As in the classes below, a parse failure is not caught and ends the whole
                    // call.
                    decimal montantLigne = decimal.Parse(l.Champ7.Trim());
                    if (montantMax < montantLigne)
                        montantMax = montantLigne;
                    if (montantMin < 0 || montantMin > montantLigne)
                        montantMin = montantLigne;
                }

                if (bk.Header.Count == 1)
                {
                    BkECFonbLine l = bk.Header[0];
                    cr.Compte = l.Champ4 + " " + l.Champ5 + " " + l.Champ6;
                    cr.Device = l.Champ7;
                }

                if (bk.Footer.Count == 1)
                {
                    BkECFonbLine l = bk.Footer[0];
                    Decimal montantTotal = 0;
                    // The total is trimmed before parsing, so padded fields still parse. Empty or
                    // blank text leaves MontantTotal unset.
                    if (Decimal.TryParse(l.Champ1.Trim(), out montantTotal))
                        cr.MontantTotal = montantTotal.ToString("f2");
                }

                cr.MontantInferieur = montantMin.ToString("f2");
                cr.MontantSuperieur = montantMax.ToString("f2");

                cr.Parent = sf;

                rens[i] = cr;
                i++;
            }
        }
    }

    /// <summary>
    /// Same fields and steps as ResumeSignatureVIR: amount in Champ7, account from three header
    /// fields, total in footer Champ1.
    /// </summary>
    public class ResumeSignatureVIRS : ResumeSignature
    {
        public ResumeSignatureVIRS()
            : base()
        { }

        public override void AnalyseFileCFonb(BkECFonbFile file, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
            int i = 0;
            rens = new BkESignatureRens[file.Blocks.Count];

            foreach (BkECFonbBlock bk in file.Blocks)
            {
                BkESignatureRens cr = new BkESignatureRens();
                cr.NombreVirement = bk.Body.Count.ToString();

                decimal montantMax = 0.00M;
                decimal montantMin = -1M;
                foreach (BkECFonbLine l in bk.Body)
                {
                    decimal montantLigne = decimal.Parse(l.Champ7.Trim());
                    if (montantMax < montantLigne)
                        montantMax = montantLigne;
                    if (montantMin < 0 || montantMin > montantLigne)
                        montantMin = montantLigne;
                }

                if (bk.Header.Count == 1)
                {
                    BkECFonbLine l = bk.Header[0];
                    cr.Compte = l.Champ4 + " " + l.Champ5 + " " + l.Champ6;
                    cr.Device = l.Champ7;
                }

                if (bk.Footer.Count == 1)
                {
                    BkECFonbLine l = bk.Footer[0];
                    Decimal montantTotal = 0;
                    if (Decimal.TryParse(l.Champ1.Trim(), out montantTotal))
                        cr.MontantTotal = montantTotal.ToString("f2");
                }

                cr.MontantInferieur = montantMin.ToString("f2");
                cr.MontantSuperieur = montantMax.ToString("f2");

                cr.Parent = sf;

                rens[i] = cr;
                i++;
            }
        }
    }

    /// <summary>
    /// Same fields and steps as ResumeSignatureVIR and ResumeSignatureVIRS; a line whose amount
    /// does not parse makes the call throw.
    /// </summary>
    public class ResumeSignatureVIT : ResumeSignature
    {
        public ResumeSignatureVIT()
            : base()
        { }

        public override void AnalyseFileCFonb(BkECFonbFile file, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
            int i = 0;
            rens = new BkESignatureRens[file.Blocks.Count];

            foreach (BkECFonbBlock bk in file.Blocks)
            {
                BkESignatureRens cr = new BkESignatureRens();
                cr.NombreVirement = bk.Body.Count.ToString();

                decimal montantMax = 0.00M;
                decimal montantMin = -1M;
                foreach (BkECFonbLine l in bk.Body)
                {
                    decimal montantLigne = decimal.Parse(l.Champ7.Trim());
                    if (montantMax < montantLigne)
                        montantMax = montantLigne;
                    if (montantMin < 0 || montantMin > montantLigne)
                        montantMin = montantLigne;
                }

                if (bk.Header.Count == 1)
                {
                    BkECFonbLine l = bk.Header[0];
                    cr.Compte = l.Champ4 + " " + l.Champ5 + " " + l.Champ6;
                    cr.Device = l.Champ7;
                }

                if (bk.Footer.Count == 1)
                {
                    BkECFonbLine l = bk.Footer[0];
                    Decimal montantTotal = 0;
                    if (Decimal.TryParse(l.Champ1.Trim(), out montantTotal))
                        cr.MontantTotal = montantTotal.ToString("f2");
                }

                cr.MontantInferieur = montantMin.ToString("f2");
                cr.MontantSuperieur = montantMax.ToString("f2");

                cr.Parent = sf;

                rens[i] = cr;
                i++;
            }
        }
    }

}
