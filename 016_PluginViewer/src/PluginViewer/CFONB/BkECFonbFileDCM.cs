/*
 * Reads a fixed-width file line by line and turns it into report blocks, each with a header, body
 * lines and a totals footer. A line starting with "31" opens a new group, each "33" line adds a
 * signed transaction to it, and a "35" line closes it by setting contract, date and period. If a
 * closing group has the same contract, date and currency as the previous one, the two are merged
 * into one block. Otherwise the previous block is finished and a new one is started. All fields
 * are cut at fixed character offsets, and the helper methods turn them into dates, counts and
 * amounts as text.
 */
using System;
using System.Globalization;
using System.Text;
using System.Collections.Generic;

namespace PluginViewer.CFONB
{
    public class BkECFonbFileDCM : BkECFonbFile
    {
        #region ShareTransac
        /// <summary>
        /// The constructor copies the group's processing date and number and adds the new
        /// transaction to the group's list. The group must therefore already have those values from
        /// its "31" line before any transaction is built.
        /// </summary>
        private class GroupLineTransaction
        {
            public GroupRemise GroupRemise;
            public bool Credit;
            public decimal Montant;
            public decimal Commission;
            public string RefDocument;
            public string CarteBancaire;
            public string DateVente;
            public string DateTraitement;
            public string NumRemise;
            /// <summary>
            /// Body line that shows this transaction. It stays null until _updateLine first writes
            /// it, and is then reused, so later rewrites add no duplicate lines.
            /// </summary>
            public BkECFonbLine Line;


            public GroupLineTransaction(GroupRemise gr)
            {
                GroupRemise = gr;
                DateTraitement = gr.DateTraitement;
                NumRemise = gr.NumRemise;
                gr.Transactions.Add(this);
            }
        }

        private class GroupRemise
        {
            public string Label;
            public string Contrat;
            public string Date;
            public string Devise;
            public decimal Montant;
            public decimal Commission;
            public int NbFacture;
            public int NbRemise;
            public DateTime DebutPeriod;
            public DateTime FinPeriod;
            public string DateTraitement;
            public string NumRemise;
            public List<GroupLineTransaction> Transactions = new List<GroupLineTransaction>();

            public GroupRemise()
            {
            }

            /// <summary>
            /// Adds r's counters and amounts into this group. The value-date path uses this to
            /// carry running totals forward; transactions and period are left alone.
            /// </summary>
            public void Merge(GroupRemise r)
            {
                Montant += r.Montant;
                Commission += r.Commission;
                NbFacture += r.NbFacture;
                NbRemise += r.NbRemise;
            }

            /// <summary>
            /// Takes over r's transactions and widens this group's period to cover r's. For
            /// example, a 05/03 to 05/03 group merged with 07/03 becomes 05/03 to 07/03. Amounts
            /// are not summed, because the footer recomputes them from the transactions.
            /// </summary>
            public void MergeTransaction(GroupRemise r)
            {
                Transactions.AddRange(r.Transactions);

                if (DebutPeriod > r.DebutPeriod)
                {
                    DebutPeriod = r.DebutPeriod;
                }

                if (FinPeriod < r.FinPeriod)
                {
                    FinPeriod = r.FinPeriod;
                }
            }
        }

        /// <summary>
        /// Group being filled by the current "31" and "33" lines. _previousGroup holds the group it
        /// replaced, so the next "35" line can decide whether to merge.
        /// </summary>
        GroupRemise _currentGroup;
        GroupRemise _previousGroup;
        /// <summary>
        /// Maps the numeric currency codes found in the file to the alphabetic codes shown in the
        /// report. It is filled once, in the constructor.
        /// </summary>
        Dictionary<string, string> _dicoDevises = new Dictionary<string, string>();
        #endregion



        // Constructeur
        public BkECFonbFileDCM(BkECFonbFichierDefinition def)
            : base(def)
        {
            _dicoDevises.Add("124", "CAD");
            _dicoDevises.Add("840", "USD");
            _dicoDevises.Add("826", "GBP");
            _dicoDevises.Add("978", "EUR");
            _dicoDevises.Add("036", "AUD");
            _dicoDevises.Add("756", "CHF");
            _dicoDevises.Add("392", "JPY");
        }


        #region ShareTransacMethods
        string _displayDevise(string s)
        {
            // Codes missing from the map, and null, are returned unchanged, so an unlisted code
            // still shows as it was read.
            if (s != null && _dicoDevises.ContainsKey(s))
            {
                return _dicoDevises[s];
            }
            return s;
        }
        #endregion


        // Méthodes
        DateTime _convertToDate(string s)
        {
            int d;
            int m;
            int y;

            // Reads the first six characters as day, month and two-digit year. Years above 50 go
            // to the 1900s and all others, 50 included, to the 2000s: "150324" gives 15 March 2024
            // and "010199" gives 1 January 1999. An invalid day or month makes the DateTime
            // constructor throw.
            d = int.Parse(s.Substring(0, 2));
            m = int.Parse(s.Substring(2, 2));
            y = int.Parse(s.Substring(4, 2));

            if (y > 50)
            {
                y += 1900;
            }
            else
            {
                y += 2000;
            }

            return new DateTime(y, m, d);
        }

        string _formatDate(string s)
        {
            StringBuilder sb = new StringBuilder();

            // Turns "DDMMYY" into "DD/MM/YY", so "150324" becomes "15/03/24". The input needs at
            // least six characters.
            sb.Length = 8;
            sb[0] = s[0];
            sb[1] = s[1];
            sb[2] = '/';
            sb[3] = s[2];
            sb[4] = s[3];
            sb[5] = '/';
            sb[6] = s[4];
            sb[7] = s[5];

            // A day of "00" marks an absent date, so "000000" gives an empty string.
            if (sb[0] == '0' && sb[1] == '0')
            {
                sb.Length = 0;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gives the same "DD/MM/YY" shape as the string overload, padding day and month to two
        /// digits: 5 March 2024 gives "05/03/24".
        /// </summary>
        string _formatDate(DateTime dt)
        {
            string szDay;
            string szMonth;
            int year;
            string szYear;
            szDay = dt.Day.ToString();
            if (szDay.Length == 1)
            {
                szDay = "0" + szDay;
            }

            szMonth = dt.Month.ToString();
            if (szMonth.Length == 1)
            {
                szMonth = "0" + szMonth;
            }

            // Keeps only the last two digits of the year: 2024 gives 24, and 2005 gives 5, which
            // is padded below to "05".
            year = dt.Year - (dt.Year / 100 * 100);
            szYear = year.ToString();

            if (szYear.Length == 1)
            {
                szYear = "0" + szYear;
            }

            return szDay + "/" + szMonth + "/" + szYear;
        }

        string _formatMontant(decimal d)
        {
            // Formats with two decimals and no grouping, using the current culture's decimal
            // separator. For example, 1234.5 gives "1234.50", or "1234,50" in a culture that uses
            // a comma.
            NumberFormatInfo f = CultureInfo.CurrentCulture.NumberFormat;
            return d.ToString("#0.00", f);
        }

        int _convertToInt(string s)
        {
            int i = 0;
            // Skips leading zeros and spaces but always keeps the last character, so "000042"
            // parses as 42 and "000000" as 0.
            while (i < s.Length - 1 && (s[i] == '0' || s[i] == ' '))
            {
                i++;
            }

            return int.Parse(s.Substring(i, s.Length - i));
        }

        decimal _convertToDecimal(string s)
        {
            int i = 0;
            // Trims the same way as _convertToInt and applies no implied decimal point, so
            // "0000000000012345" gives 12345. Parsing follows the current culture.
            while (i < s.Length - 1 && (s[i] == '0' || s[i] == ' '))
            {
                i++;
            }

            return decimal.Parse(s.Substring(i, s.Length - i));
        }

        /// <summary>
        /// Writes one value-date summary line: counts, date, currency, gross, commission and net.
        /// For example, Montant 100 and Commission 2.5 give a net of "97.50".
        /// </summary>
        void _updateLineDateValeur(GroupRemise r, BkECFonbLine lineBody)
        {
            lineBody.SetRawField(0, r.NbRemise.ToString());
            lineBody.SetRawField(1, r.NbFacture.ToString());
            lineBody.SetRawField(2, r.Date);
            lineBody.SetRawField(3, this._displayDevise(r.Devise));
            lineBody.SetRawField(4, this._formatMontant(r.Montant));
            lineBody.SetRawField(5, this._formatMontant(r.Commission));
            lineBody.SetRawField(6, this._formatMontant(r.Montant - r.Commission));
        }

        void _updateFooter(GroupRemise r, BkECFonbBlock block)
        {
            BkECFonbLine lineFooter = null;

            // The footer line is created only on the first call for a block. Later calls, after a
            // merge, overwrite that same line.
            if (block.Footer.Count == 0)
            {
                block.Footer.AddLine(_definition.ListePied[0]);
            }

            lineFooter = block.Footer[0];

            lineFooter.SetRawField(0, this._displayDevise(r.Devise));
            lineFooter.SetRawField(1, r.Date);

            decimal montantTotal = new decimal(0);
            decimal commissionTotale = new decimal(0);
            decimal netTotal = new decimal(0);

            // Recomputes totals from every transaction, adding credits and subtracting debits. A
            // credit of 100 with commission 1 and a debit of 30 with commission 0.5 give 70, 0.5
            // and a net of 69.5.
            for (int i = 0; i < r.Transactions.Count; i++)
            {
                montantTotal += ((r.Transactions[i].Credit) ? 1 : -1) * r.Transactions[i].Montant;
                commissionTotale += ((r.Transactions[i].Credit) ? 1 : -1) * r.Transactions[i].Commission;
            }

            netTotal = montantTotal - commissionTotale;

            lineFooter.SetRawField(2, this._formatMontant(montantTotal));
            lineFooter.SetRawField(3, this._formatMontant(commissionTotale));
            lineFooter.SetRawField(4, this._formatMontant(netTotal));
        }

        void _updateLine(GroupRemise r, BkECFonbBlock block)
        {
            // Lines already created are only rewritten, so calling this again after a merge adds
            // lines only for the newly taken-over transactions.
            for (int i = 0; i < r.Transactions.Count; i++)
            {
                if (r.Transactions[i].Line == null)
                {
                    r.Transactions[i].Line = block.Body.AddLine(_definition.ListeMouvement[0]);
                }

                BkECFonbLine lineBody = r.Transactions[i].Line;

                lineBody.SetRawField(0, r.Transactions[i].NumRemise);
                lineBody.SetRawField(1, r.Transactions[i].DateTraitement);
                lineBody.SetRawField(2, r.Transactions[i].RefDocument);
                lineBody.SetRawField(3, r.Transactions[i].CarteBancaire);
                lineBody.SetRawField(4, this._formatMontant(r.Transactions[i].Montant));
                lineBody.SetRawField(5, this._formatMontant(r.Transactions[i].Commission));
                lineBody.SetRawField(6, (r.Transactions[i].Credit) ? "C" : "D");
                lineBody.SetRawField(7, r.Transactions[i].DateVente);
            }
        }


        // * ProcessLine *
        /// <summary>
        /// Traite une ligne du fichier pour l'ajouter au BkECFonbFile.
        /// </summary>
        /// <param name="sLine">Ligne à traiter</param>
        public override void ProcessLine(string sLine)
        {

            // State between lines lives in _currentGroup, _previousGroup and _currentBlock, so
            // lines must be fed in file order.
            this._processLineTransaction(sLine);
        }

        void _processLineTransaction(string sLine)
        {
            if (sLine.StartsWith("35"))
            {

                BkECFonbLine lineBody;

                // No open group means a "35" line came before any "31" line. A block is still
                // opened, with a header but no transactions or footer.
                if (_currentGroup == null)
                {
                    _previousGroup = null;

                    _currentGroup = new GroupRemise();
                    _currentGroup.Contrat = sLine.Substring(49, 7);
                    _currentGroup.Date = _formatDate(sLine.Substring(56, 6));
                    _currentGroup.DebutPeriod = _convertToDate(sLine.Substring(81, 6));
                    _currentGroup.FinPeriod = _currentGroup.DebutPeriod;

                    _currentBlock = AddBlock();
                    _blocks.Add(_currentBlock);

                    _currentBlock.Header.AddLine(_definition.ListeEntete[0]);
                    lineBody = _currentBlock.Header[0];
                    lineBody.SetRawField(0, _currentGroup.Contrat);
                    lineBody.SetRawField(1, this._formatDate(_currentGroup.DebutPeriod));
                    lineBody.SetRawField(2, this._formatDate(_currentGroup.FinPeriod));
                    lineBody.SetRawField(3, _currentGroup.Label);
                }
                else
                {
                    _currentGroup.Contrat = sLine.Substring(49, 7);
                    _currentGroup.Date = _formatDate(sLine.Substring(56, 6));
                    _currentGroup.DebutPeriod = _convertToDate(sLine.Substring(81, 6));
                    _currentGroup.FinPeriod = _currentGroup.DebutPeriod;

                    // Groups merge only when contract, formatted date and raw currency code all
                    // equal the previous group's.
                    if (_previousGroup != null && _previousGroup.Contrat == _currentGroup.Contrat &&
                         _previousGroup.Date == _currentGroup.Date && _previousGroup.Devise == _currentGroup.Devise)
                    {
                        // The previous group becomes the current one again, so its block keeps
                        // growing: the header period is widened, and the lines and footer are
                        // rewritten.
                        _previousGroup.MergeTransaction(_currentGroup);
                        _currentGroup = _previousGroup;

                        _currentBlock.Header[0].SetRawField(1, this._formatDate(_currentGroup.DebutPeriod));
                        _currentBlock.Header[0].SetRawField(2, this._formatDate(_currentGroup.FinPeriod));

                        _updateLine(_currentGroup, _currentBlock);
                        _updateFooter(_currentGroup, _currentBlock);
                    }
                    else
                    {
                        if (_previousGroup != null)
                        {
                            // The previous group's block is brought up to date before
                            // _currentBlock moves on to a new block.
                            _updateLine(_previousGroup, _currentBlock);
                            _updateFooter(_previousGroup, _currentBlock);
                        }

                        _currentBlock = AddBlock();
                        _blocks.Add(_currentBlock);

                        _currentBlock.Header.AddLine(_definition.ListeEntete[0]);
                        lineBody = _currentBlock.Header[0];
                        lineBody.SetRawField(0, _currentGroup.Contrat);
                        lineBody.SetRawField(1, this._formatDate(_currentGroup.DebutPeriod));
                        lineBody.SetRawField(2, this._formatDate(_currentGroup.FinPeriod));
                        lineBody.SetRawField(3, _currentGroup.Label);

                        _updateLine(_currentGroup, _currentBlock);
                        _updateFooter(_currentGroup, _currentBlock);


                    }
                }
            }
            else if (sLine.StartsWith("31"))
            {
                // The group just closed becomes _previousGroup, so the coming "35" line can
                // compare against it.
                _previousGroup = _currentGroup;

                _currentGroup = new GroupRemise();
                // The fields are read at fixed offsets, so a "31" line must be at least 231
                // characters long.
                _currentGroup.Label = sLine.Substring(167, 64);
                _currentGroup.NumRemise = sLine.Substring(95, 6);
                _currentGroup.DateTraitement = _formatDate(sLine.Substring(101, 6));
                _currentGroup.Devise = sLine.Substring(121, 3);
            }
            else if (sLine.StartsWith("33"))
            {
                GroupLineTransaction transac = new GroupLineTransaction(_currentGroup);

                transac.RefDocument = sLine.Substring(118, 12);
                transac.CarteBancaire = sLine.Substring(56, 19);
                // Character 117 gives the direction: 'C' is a credit, and anything else counts as
                // a debit.
                transac.Credit = (sLine[117] == 'C');
                transac.Montant = _convertToDecimal(sLine.Substring(101, 16));
                transac.Commission = _convertToDecimal(sLine.Substring(81, 16));
                transac.DateVente = _formatDate(sLine.Substring(75, 6));
            }
        }


        /**
         * Edition par date de Valeur
         **/
        void _processLineDateValue(string sLine)
        {
            // Builds one summary line per group, in one block per contract, instead of one line
            // per transaction. Here "33" lines only add signed amounts to the open group's totals.
            if (sLine.StartsWith("35"))
            {
                // With no open group, the totals come from the "35" line itself. Gross is the
                // field at offset 103 minus the one at 87, and commission is the field at 119
                // minus the one at 135.
                if (_currentGroup == null)
                {
                    _previousGroup = null;
                    _currentGroup = new GroupRemise();
                    _currentGroup.NbRemise = 1;
                    _currentGroup.Label = "";
                    _currentGroup.Devise = sLine.Substring(151, 3);
                    _currentGroup.Montant = _convertToDecimal(sLine.Substring(103, 16))
                        - _convertToDecimal(sLine.Substring(87, 16));
                    _currentGroup.Commission = _convertToDecimal(sLine.Substring(119, 16))
                        - _convertToDecimal(sLine.Substring(135, 16));
                }

                _currentGroup.Contrat = sLine.Substring(49, 7);
                _currentGroup.Date = _formatDate(sLine.Substring(56, 6));
                // The invoice count is the sum of two six-character counts: "000012" and "000003"
                // give 15.
                _currentGroup.NbFacture = _convertToInt(sLine.Substring(220, 6)) + _convertToInt(sLine.Substring(226, 6));

                if (_previousGroup != null && _previousGroup.Contrat == _currentGroup.Contrat
                         && _previousGroup.Date == _currentGroup.Date
                         && _previousGroup.Devise == _currentGroup.Devise)
                {
                    // Merge adds the previous running totals into this group. After three matching
                    // groups, the same last body line shows NbRemise 3 and the summed amounts.
                    _currentGroup.Merge(_previousGroup);
                    this._updateLineDateValeur(_currentGroup, _currentBlock.Body[_currentBlock.Body.Count - 1]);
                }
                else
                {
                    _currentGroup.NbRemise = 1;
                    // A new block opens only for the first group or for a new contract. Before
                    // that, the previous group's values are written into the last body line of its
                    // block.
                    if (_previousGroup == null || _previousGroup.Contrat != _currentGroup.Contrat)
                    {
                        if (_previousGroup != null)
                        {
                            this._updateLineDateValeur(_previousGroup, _currentBlock.Body[_currentBlock.Body.Count - 1]);
                        }

                        _currentBlock = AddBlock();
                        _blocks.Add(_currentBlock);

                        _currentBlock.Header.AddLine(_definition.ListeEntete[0]);
                        BkECFonbLine lineHeader = _currentBlock.Header[0];

                        lineHeader.SetRawField(0, _currentGroup.Contrat);
                        lineHeader.SetRawField(1, this._formatDate(sLine.Substring(81, 6)));    // Date de valeur
                        lineHeader.SetRawField(2, _currentGroup.Label);

                        _currentBlock.Body.AddLine(_definition.ListeMouvement[0]);

                        this._updateLineDateValeur(_currentGroup, _currentBlock.Body[_currentBlock.Body.Count - 1]);
                    }
                }
            }
            else if (sLine.StartsWith("31"))
            {
                _previousGroup = _currentGroup;

                _currentGroup = new GroupRemise();
                // NbRemise is 0 on a new group, so this sets it to 1.
                _currentGroup.NbRemise++;
                _currentGroup.Label = sLine.Substring(167, 64);
                _currentGroup.Devise = sLine.Substring(121, 3);
            }
            else if (sLine.StartsWith("33"))
            {
                bool credit = (sLine[117] == 'C');

                // Credits add and debits subtract: a credit of 100 followed by a debit of 40
                // leaves Montant at 60.
                _currentGroup.Montant += (credit ? 1 : -1) * _convertToDecimal(sLine.Substring(101, 16));
                _currentGroup.Commission += (credit ? 1 : -1) * _convertToDecimal(sLine.Substring(81, 16));
            }
        }
    }
}
