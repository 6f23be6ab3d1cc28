/*
 * Reads CRPC files, a specialised form of the generic BkECFonbFile parser. When a footer line
 * arrives, it discards blocks that have header lines but no body lines, and it registers
 * ComputeDataToAmount for Montant14 fields. After the base parsing, body lines are rewritten. "BB"
 * lines get a request-type label from the code tables, values cut from fixed positions for Champ4
 * and Champ15, and status labels. "CC" lines take the last BB label as their title and have
 * Champ9, Champ10 and Champ3 rewritten. _sectionName carries that label from each BB line to the
 * CC lines after it, so lines must be parsed in file order.
 */
using System;

namespace PluginViewer.CFONB
{
    /// <summary>
    /// Utilitaire de lecture des fichiers CRPC : compte rendu des paiements
    /// </summary>
    public class BkECFonbFileCRPC : BkECFonbFile
    {
        /// <summary>
        /// _tabCode3 and _tabCode5 are parallel tables of 25 codes, matched by index. An index maps
        /// to a label in _labels1 only below 16, because _labels1 has 16 entries; codes from index
        /// 16 on, including the five-space entry, give an empty label.
        /// </summary>
        string[] _tabCode3 = new string[] { "W10", "W1A", "W1C", "W1D", "B20", "B2B", "B2A", "B21", "W2Y", "W2X", "W2A", "W20", "W6A", "W6B", "W6C", "W6D", "A60", "W6Z", "B80", "A85", "B81", "A8A", "A8B", "A70", "W80" };
        string[] _tabCode5 = new string[] { "10000", "10002", "10003", "10006", "20010", "20070", "20080", "20040", "20050", "20020", "20090", "20990", "60000", "60010", "60030", "60040", "60990", "60993", "80000", "80030", "80040", "80050", "     ", "80060", "80990" };
        string[] _labels1 = new string[] {   "Remise de chèques",
                                             "Demande de lettre chèques",
                                             "Remise d'opposition sur chèque",
                                             "Remise de chèques émis (pour rapprochement)",
                                             "Remise de virements domestiques",
                                             "Remise de virements domestiques à échéance (E-2)",
                                             "Remise de virements domestiques à échéance (E-3)",
                                             "Remise de virements de trésorerie domestiques",
                                             "Remise de virements de trésorerie internationaux",
                                             "Remise de transferts internationaux",
                                             "Remise de virements commerciaux",
                                             "Remise de virements (générique)",
                                             "Remise de LCR à l'encaissement",
                                             "Remise de LCR à l'escompte",
                                             "Remise de LCR (loi Dailly)",
                                             "Remise de LCR brûlantes" };
        /// <summary>
        /// Indices 0-5 hold the labels for B11 values 1-6, and indices 8-10 the labels for B12
        /// values 1-3. Indices 6 and 7 are not reached by either translator.
        /// </summary>
        string[] _labels2 = new string[] {   "Exécutable",
                                             "En suspens",
                                             "Rejetée",
                                             "Exécutée",
                                             "En cours",
                                             "Annulée",
                                             "Attente vignettes",
                                             "Abandonnée (vignettes non reçues)",
                                             "Aucune erreur au niveau transaction",
                                             "Erreurs ou rejets au niveau transaction avec détail des transactions",
                                             "Erreurs ou rejets au niveau transaction sans détail des transactions"
                                           };

        /// <summary>
        /// Indices 0-2 are the labels for the C7 codes 170, 203 and 228; indices 3-7 are the labels
        /// for C22 values 1-5.
        /// </summary>
        string[] _labels3 = new string[] {  "Date d'échéance):",
                                            "Date d'exécution demandée):",
                                            "Date de débit demandée):",
                                            "Transaction exécutable",
                                            "Transaction en suspens",
                                            "Transaction rejetée",
                                            "Transaction exécutée",
                                            "Transaction annulée" };

        /// <summary>
        /// Label of the most recent BB line, reused as the title of later CC lines and compared in
        /// the CC branch.
        /// </summary>
        string _sectionName = "";
        public BkECFonbFileCRPC(BkECFonbFichierDefinition def)
            : base(def)
        {
        }

        /// <summary>
        /// A footer that closes a block with header lines but no body lines drops the whole block:
        /// the current block is cleared and the footer is never passed to the base class.
        /// </summary>
        protected override void AddLine(BkECFonbLigneDefinition defLine, string sLine)
        {
            if (defLine.TypeLigne == BkECFonbLigneType.pied)
            {
                if (_currentBlock != null && _currentBlock.Header.Count > 0 && _currentBlock.Body.Count == 0)
                {
                    _currentBlock = null;
                    return;
                }
            }
            base.AddLine(defLine, sLine);
        }

        /// <summary>
        /// Looks up the request type by the 3-character prefix first (iCas 0), then by the
        /// 5-character prefix (iCas 1). No match gives an empty label with iCas 1. For example,
        /// "W10..." gives "Remise de chèques" with iCas 0, and "20010..." finds no 3-character
        /// match but matches index 4 of the 5-character table, giving "Remise de virements
        /// domestiques" with iCas 1. pE needs at least 5 characters when the 3-character lookup
        /// fails, or Substring throws.
        /// </summary>
        private void _traduitDemandeCode3(ref string pS, string pE, ref Int32 iCas)
        {

            Int32 i = 0;
            while (i < 25)
            {
                if (string.Equals(_tabCode3[i], pE.Substring(0, 3)))
                {
                    pS = i < _labels1.Length ? _labels1[i] : "";
                    iCas = 0;
                    break;
                }
                i++;
            }
            if (i == 25)
            {
                i = 0;
                while (i < 25)
                {
                    if (string.Equals(_tabCode5[i], pE.Substring(0, 5)))
                    {
                        pS = i < _labels1.Length ? _labels1[i] : "";
                        iCas = 1;
                        break;
                    }
                    i++;
                }
                if (i == 25)
                {
                    iCas = 1;
                    pS = "";

                }
            }
        }

        /// <summary>
        /// Any text that does not parse gives 0 and an empty label; "3" gives _labels2[2],
        /// "Rejetée".
        /// </summary>
        private string _traduitCarB11(string s)
        {
            Int32 i = 0;
            string r = "";
            Int32.TryParse(s, out i);
            if (i > 0 && i < 7)
            {
                r = _labels2[i - 1];
            }
            return r;
        }
        /// <summary>
        /// Adds 7 to the value, so "2" gives _labels2[9]; values outside 1-3 give an empty string.
        /// </summary>
        private string _traduitCarB12(string s)
        {
            Int32 i = 0;
            string r = "";
            Int32.TryParse(s, out i);
            if (i > 0 && i < 4)
            {
                r = _labels2[7 + i];
            }
            return r;
        }
        /// <summary>
        /// Needs an exact match, so padded values such as " 170" give an empty string.
        /// </summary>
        private string _traduitCarC7(string s)
        {
            string r = "";
            if (string.Equals(s, "170"))
            {
                r = _labels3[0];
            }
            else if (string.Equals(s, "203"))
            {
                r = _labels3[1];
            }
            else if (string.Equals(s, "228"))
            {
                r = _labels3[2];
            }
            return r;
        }
        /// <summary>
        /// Adds 2 to the value, so "1" gives _labels3[3], "Transaction exécutable"; values outside
        /// 1-5 give an empty string.
        /// </summary>
        private string _traduitCarC22(string s)
        {
            Int32 i = 0;
            string r = "";
            Int32.TryParse(s, out i);
            if (i > 0 && i <= 5)
            {
                r = _labels3[2 + i];
            }
            return r;
        }

        protected override void CreateDataTypeFunction()
        {
            base.CreateDataTypeFunction();
            // Replaces the base handler for Montant14 fields; it must run after the base call so
            // the base does not overwrite it.
            _computeFunctions[BkECFonbChampType.Montant14] = ComputeDataToAmount;
        }

        protected override void ParseLine(string sLine, BkECFonbLine line)
        {
            base.ParseLine(sLine, line);
            // Cleared for every line, so only body lines end up with a class, which is their
            // definition identifier.
            line.LineClass = string.Empty;
            if (line.ParentGroup.Type == BkECFonbGroupType.Titre)
            {
                // Title lines show Champ12 under Champ11, joined by a newline.
                line.Champ11 = line.Champ11 + "\n" + line.Champ12;
            }
            else if (line.ParentGroup.Type == BkECFonbGroupType.Body)
            {
                line.LineClass = line.Definition.Identifiant;
                if (string.Equals(line.Definition.Identifiant, "BB"))
                {
                    Int32 i = 0;
                    string pS = "";
                    // Uses the parsed Champ1 as the request code and keeps its label as the
                    // current section for the CC lines that follow.
                    _traduitDemandeCode3(ref pS, line.Champ1, ref i);
                    _sectionName = pS;
                    if (i == 1)
                    {
                        // The visible code is taken from position 41 of the raw line: 5 characters
                        // when the match came from the 5-character table or nothing matched,
                        // otherwise 3. For example, "W10" becomes "W10 Remise de chèques".
                        line.Champ1 = line.SourceLine.Substring(41, 5) + " " + pS;
                    }
                    else
                    {
                        line.Champ1 = line.SourceLine.Substring(41, 3) + " " + pS;
                    }
                    bool isCrediteur = false;
                    // Only the "W10" request type uses the alternative layout for Champ4 and
                    // Champ15.
                    if (string.Equals(line.SourceLine.Substring(41, 3), "W10"))
                        isCrediteur = true;
                    // Champ4 is 24 characters at position 242 for W10, and 16 characters at
                    // position 24 otherwise.
                    if (isCrediteur)
                        line.Champ4 = line.SourceLine.Substring(242, 24);
                    else
                        line.Champ4 = line.SourceLine.Substring(24, 16);
                    // Champ15 is two raw segments joined by a newline: 43 and 33 characters for
                    // W10, 50 and 50 otherwise. Either way the raw line must be at least 299
                    // characters or Substring throws.
                    if (isCrediteur)
                    {
                        line.Champ15 = line.SourceLine.Substring(199, 43);
                        line.Champ15 = line.Champ15 + "\n";
                        line.Champ15 = line.Champ15 + line.SourceLine.Substring(266, 33);
                    }
                    else
                    {
                        line.Champ15 = line.SourceLine.Substring(199, 50);
                        line.Champ15 = line.Champ15 + "\n";
                        line.Champ15 = line.Champ15 + line.SourceLine.Substring(249, 50);
                    }
                    // Replaces the raw B11 and B12 status codes with their labels.
                    line.Champ16 = _traduitCarB11(line.Champ16);
                    line.Champ17 = _traduitCarB12(line.Champ17);

                    line.LineTitle = _sectionName;
                }
                else if (string.Equals(line.Definition.Identifiant, "CC"))
                {
                    line.LineTitle = _sectionName;
                    // True only after a BB line whose label was "Remise de chèques", which comes
                    // from code W10 or 10000.
                    bool A34Bis = string.Equals("Remise de chèques", _sectionName);
                    if (A34Bis)
                    {
                        // Champ9 is two raw segments joined by a newline: 24 and 31 characters in
                        // the cheque layout, 50 and 50 otherwise. The second case needs a raw line
                        // of at least 312 characters.
                        line.Champ9 = line.SourceLine.Substring(212, 24);
                        line.Champ9 = line.Champ9 + "\n";
                        line.Champ9 = line.Champ9 + line.SourceLine.Substring(236, 31);
                    }
                    else
                    {
                        line.Champ9 = line.SourceLine.Substring(212, 50);
                        line.Champ9 = line.Champ9 + "\n";
                        line.Champ9 = line.Champ9 + line.SourceLine.Substring(262, 50);
                    }
                    line.Champ10 = _traduitCarC22(line.Champ10);
                    line.Champ3 = _traduitCarC7(line.Champ3);
                }
            }
        }

    }
}
