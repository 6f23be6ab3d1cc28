/*
 * Parses a CFONB statement file line by line against a BkECFonbFichierDefinition and builds blocks
 * of header, movement and footer lines with formatted field values. ProcessLine classifies each
 * raw line by identifier prefix. AddLine then runs a small state machine around _currentBlock that
 * opens, fills and commits blocks to _blocks. BuildLine attaches the line to its group or parent
 * line before ParseLine fills its fields, because the converters read SourceLine and the
 * line-class numbering reads the line's place in its group. Each field is converted by the
 * function registered for its type in _computeFunctions, then optionally mapped through the
 * field's key/label list.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PluginViewer.CFONB
{
    public class BkECFonbFile
    {
        #region Constructeur/Destructeur -------------------------------------

        /// <summary>
        /// Constructeur à partir d'une definition
        /// </summary>
        public BkECFonbFile(BkECFonbFichierDefinition def)
        {
            _definition = def;
            _blocks = new List<BkECFonbBlock>();
            // This is a virtual call from the constructor, so an override in a derived class runs
            // before that class's constructor body. The dictionary must exist before any line is
            // parsed.
            CreateDataTypeFunction();
        }
        
        #endregion Constructeur/Destructeur

        #region Propriete ----------------------------------------------------

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string TypeMDP 
        {
            get { return _typeMDP; }
            set { _typeMDP=value; }
        }

        public string Banque
        {
            get { return _banque; }
            set { _banque = value; }
        }

        public string Service
        {
            get { return _service; }
            set { _service = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public IList<BkECFonbBlock> Blocks
        {
            // Returns a read-only wrapper over _blocks. Callers see blocks as they are committed
            // but cannot add or remove them, and the block still open in _currentBlock is not
            // listed.
            get { return _blocks.AsReadOnly();}
        }

        #endregion Propriete
    
        #region Methode ------------------------------------------------------

        /// <summary>
        /// Returns the raw value stored by ParseLine, where nField is the field's position in the
        /// line definition's ListeChamps. It is virtual so a subclass can reformat per field.
        /// </summary>
        public virtual string GetData(BkECFonbLine line, int nField)
        {
            return line.GetRawField(nField);
        }

        #region Traitement des lignes



        /// <summary>
        /// Routes a classified line by its definition type. A block reaches _blocks only when a
        /// footer closes it, or when a later header arrives while the block holds movement lines.
        /// </summary>
        protected virtual void AddLine(BkECFonbLigneDefinition defLine, string sLine)
        {
            if (defLine.TypeLigne == BkECFonbLigneType.entete)
            {
                // A header commits the open block only if that block has movement lines. An open
                // block holding just a header is dropped, so after several header lines in a row
                // only the block of the last one remains.
                if ((_currentBlock!=null) && (_currentBlock.Body.Count > 0))
                {
                    _blocks.Add(_currentBlock);  
                }
                // AddBlock does not register the block. Its Id is the count of committed blocks at
                // this moment.
                _currentBlock = AddBlock();
                BuildLine(_currentBlock.Header, defLine, sLine);                
            }
            else if (defLine.TypeLigne == BkECFonbLigneType.pied)
            {
                // A footer with no open block is ignored.
                if (_currentBlock != null)
                {
                    BuildLine(_currentBlock.Footer, defLine, sLine);
                    _blocks.Add(_currentBlock);
                    _currentBlock = null;
                }
            }
            else if (defLine.TypeLigne == BkECFonbLigneType.mouvement)
            {
                // A movement line with no preceding header still opens a block, whose header group
                // stays empty.
                if (_currentBlock == null)
                {
                    _currentBlock = AddBlock();
                }
                BuildLine(_currentBlock.Body,defLine, sLine);                
            }
            else if ((defLine.TypeLigne == BkECFonbLigneType.mouvementcomplement) && (_currentBlock!=null) && (_currentBlock.Body.Count > 0))
            {
                //{ Ajout de la line sur la dernière ligne non complémentaire du groupe "Detail" }
                BkECFonbLine parent = _currentBlock.Body[_currentBlock.Body.Count - 1];
                // A complement line arriving with no open block, or with an empty body, matches no
                // branch and is discarded.
                BuildLine(parent, defLine, sLine);
            }
        }



        /// <summary>
        /// Fonction de traitement d'une ligne
        /// </summary>
        public virtual void ProcessLine(string sLine)
        {
            // Checks kinds in a fixed order: header, movement, complement, footer. The first
            // definition whose identifier prefixes the line wins, so a line matching several kinds
            // is taken as the earliest. A line matching none is skipped without notice.
            BkECFonbLigneDefinition definitionLine;

            //{ on teste si c'est une ligne d'entête }
            if ((definitionLine = IsHeader(sLine)) != null)
            {
                AddLine(definitionLine, sLine);
            }
            //{ on teste si c'est une ligne de détail }
            else if ((definitionLine = IsBody(sLine)) != null)
            {
                AddLine(definitionLine, sLine);
            }
            //{ on teste si c'est une ligne de détail de détail }
            else if ((definitionLine = IsBodyDetail(sLine)) != null)
            {
                AddLine(definitionLine, sLine);
            }
            //{ on teste si c'est une ligne de pied }
            else if ((definitionLine = IsFooter(sLine)) != null)
            {
                AddLine(definitionLine, sLine);
            }
        }

        /// <summary>
        /// The line becomes a sub line of parentLine before it is parsed, so ParseLine sees it
        /// already attached and skips the group numbering.
        /// </summary>
        protected virtual BkECFonbLine BuildLine(BkECFonbLine parentLine, BkECFonbLigneDefinition def, string sLine)
        {
            BkECFonbLine line = parentLine.AddLine(def);
            ParseLine(sLine, line);
            return line;
        }

        /// <summary>
        /// The line must be in the group before ParseLine runs, so that Count and
        /// PositionInParentGroup already include it when the line class is computed.
        /// </summary>
        protected virtual BkECFonbLine BuildLine(BkECFonbGroup group, BkECFonbLigneDefinition def, string sLine)
        {
            BkECFonbLine line = group.AddLine(def);
            ParseLine(sLine, line);
            return line;
        }
        #endregion Traitement des lignes


        /// <summary>
        /// Maps each field type to its converter. A type with no entry makes the lookup in
        /// ComputeLineField throw, which ends in an empty value. Montant12 uses the field's own
        /// length, while Montant14 has a fixed 14-digit width.
        /// </summary>
        protected virtual void CreateDataTypeFunction()
        {
            _computeFunctions = new Dictionary<BkECFonbChampType,ComputeDataDelegate>();
            _computeFunctions[BkECFonbChampType.chaine] = ComputeDataToString;
            _computeFunctions[BkECFonbChampType.Montant16] = ComputeDataToSignedAmount;
            _computeFunctions[BkECFonbChampType.Montant14] = ComputeDataToAmount;
            _computeFunctions[BkECFonbChampType.Montant12] = ComputeDataToAmount14;   // montant en centimes sur la longueur du champ (formats 160)
            _computeFunctions[BkECFonbChampType.DateTime14] = ComputeDataToDateTime14;
            _computeFunctions[BkECFonbChampType.Date8] = ComputeDataToDate8;
            _computeFunctions[BkECFonbChampType.Date5] = ComputeDataToDate5;
            _computeFunctions[BkECFonbChampType.Date6] = ComputeDataToDate6;
            _computeFunctions[BkECFonbChampType.Custom] = ComputeCustomData;
            _computeFunctions[BkECFonbChampType.RIB] = ComputeDataToRIB;

        }

        /// <summary>
        /// Converts one field. When the definition carries a non-empty Liste, the converted text is
        /// replaced by the Valeur of the first entry whose Cle equals it exactly, or by an empty
        /// string if none matches. Any exception in the lookup or in the conversion is swallowed
        /// and yields an empty string.
        /// </summary>
        protected virtual string ComputeLineField(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            string rslt = "";

            try
            {
                //Récupération de la fonction de traitement
                rslt = _computeFunctions[def.TypeChamp](line, def);

                //Récupération du bon libellé
                if ((def.Liste != null) && (def.Liste.Count>0))
                {
                    // Example: converted text "X" with an entry X→"Label" gives "Label"; text "Y"
                    // with only that entry gives "".
                    string sTempo = rslt;
                    rslt = "";

                    for (int i = 0; i < def.Liste.Count; i++)
                    {
                        if (String.Equals(sTempo, def.Liste[i].Cle))
                        {
                            rslt = def.Liste[i].Valeur;
                            break;
                        }
                    }
                }
            }
            catch { }
            return rslt;
        }



        #region Decoupage des lignes

        /// <summary>
        /// Construit le champ ligneClass en numérotant les blocks de mouvements successifs d'un groupe 
        /// pour pouvoir par la suite associer les lignes complémentaire à la bonne ligne "complétée".
        /// </summary>
        protected virtual void ParseLine(string sLine, BkECFonbLine line)
        {
            // SourceLine must be set first, because every converter reads the raw text from it.
            line.SourceLine = sLine;
            //-- get champs suivant la definition de la ligne --//
            for (int i = 0; i < line.Definition.ListeChamps.Count; i++)
            {
                // Field i is stored at slot i, which is the index GetData expects.
                line.SetRawField(i, ComputeLineField(line, line.Definition.ListeChamps[i]));
            }

            //-- calcul LineClass --//
            if (!line.IsSubLine)
            {
                if (line.ParentGroup.Count == 1) 
                    _lineClassNum = 0;
                else
                {
                    BkECFonbLine lineBefore = line.ParentGroup[line.PositionInParentGroup - 1];
                    if (lineBefore.SubLines.Count > 0)
                    {
                        _lineClassNum++;
                    }
                }
            }
            // Sub lines skip the update and take the counter as left by the most recently parsed
            // top-level line.
            line.LineClass = _lineClassNum.ToString();
        }

        /// <summary>
        /// Retourne un RIB sous la forme banque guichet compte
        /// </summary>
        protected virtual string ComputeDataToRIB(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            // Needs 21 characters from PositionDepart (5 + 5 + 11), otherwise returns empty;
            // LongueurChamp is not used. Example: "AAAAABBBBBCCCCCCCCCCC" gives "AAAAA BBBBB
            // CCCCCCCCCCC".
            if (line.SourceLine.Length < def.PositionDepart + 10 + 11)
            {
                return "";
            }
            string rsOut = line.SourceLine.Substring(def.PositionDepart, 5) + " "
                    + line.SourceLine.Substring(def.PositionDepart + 5, 5) + " "
                    + line.SourceLine.Substring(def.PositionDepart + 10, 11);
            return rsOut;
        }

        /// <summary>
        /// Retourne le contenu brut du champ
        /// </summary>
        protected virtual string ComputeCustomData(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            // Clips at the end of the line. A start past the end gives "", and a field running
            // past the end gives what remains. Example: a 50-character line with start 45 and
            // length 10 returns the last 5 characters.
            if (line.SourceLine.Length < def.PositionDepart)
            {
                return "";
            }
            if (line.SourceLine.Length < def.PositionDepart + def.LongueurChamp)
            {
                return line.SourceLine.Substring(def.PositionDepart);
            }
            return line.SourceLine.Substring(def.PositionDepart, def.LongueurChamp);
        }


        /// <summary>
        /// retourne une date sous la forme jj/mm/aa
        /// </summary>
        protected string ComputeDataToDate5(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            StringBuilder Vsortie;
            int VlAnnee;

            if (line.SourceLine.Length < def.PositionDepart + 5)
            {
                return "";
            }
            //{ extraction du mois, de l'annee sous forme legale }
            string Vs = line.SourceLine.Substring(def.PositionDepart, 5);

            // Output layout: the first two source characters, '/', the next two, '/', then a
            // two-digit year built from the fifth character.
            Vsortie = new StringBuilder();
            Vsortie.Length = 8;
            Vsortie[0] = Vs[0];
            Vsortie[1] = Vs[1];
            Vsortie[2] = '/';
            Vsortie[3] = Vs[2];
            Vsortie[4] = Vs[3];
            Vsortie[5] = '/';

            //{ l'annee est sur un caratère }
            VlAnnee = DateTime.Now.Year - DateTime.Now.Year / 100 * 100;
            // VlAnnee is the current year modulo 100. The single year digit is placed in the
            // current decade unless it is greater than the current year's last digit; then the
            // previous decade is used, wrapping 0 to 9. Example: with the current year ending in
            // 34, digit 7 gives 27 and digit 3 gives 33; with the year ending in 02, digit 5 gives
            // 95.
            int VlDecennie = VlAnnee / 10;
            if (Vs[4] - '0' > VlAnnee % 10)
            {
                VlDecennie = (VlDecennie + 9) % 10;
            }
            Vsortie[6] = (char)('0' + VlDecennie);
            Vsortie[7] = Vs[4];

            // "00" in the first two positions marks an empty date and yields "".
            if (Vsortie[0] == '0' && Vsortie[1] == '0')
            {
                Vsortie.Length = 0;
            }
            return Vsortie.ToString();
        }

        /// <summary>
        /// Retourne une date sous la forme jj/mm/aa
        /// </summary>
        protected string ComputeDataToDate6(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            StringBuilder Vsortie;

            // Copies the six characters unchanged and inserts slashes after the second and fourth:
            // "ABCDEF" gives "AB/CD/EF". An empty result comes from the same "00" check as in
            // Date5.
            if (line.SourceLine.Length < def.PositionDepart + 6)
            {
                return "";
            }

            //{ extraction du mois, de l'annee sous forme legale }
            string Vs = line.SourceLine.Substring(def.PositionDepart, 6);

            Vsortie = new StringBuilder();
            Vsortie.Length = 8;
            Vsortie[0] = Vs[0];
            Vsortie[1] = Vs[1];
            Vsortie[2] = '/';
            Vsortie[3] = Vs[2];
            Vsortie[4] = Vs[3];
            Vsortie[5] = '/';
            Vsortie[6] = Vs[4];
            Vsortie[7] = Vs[5];
            if (Vsortie[0] == '0' && Vsortie[1] == '0')
            {
                Vsortie.Length = 0;
            }
            return Vsortie.ToString();
        }
        /// <summary>
        /// Retourne une date sous la forme jj/mm/aaaa
        /// </summary>
        protected string ComputeDataToDate8(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            StringBuilder Vsortie;

            if (line.SourceLine.Length < def.PositionDepart + 8)
            {
                return "";
            }

            //{ extraction du mois, de l'annee sous forme legale }
            string Vs = line.SourceLine.Substring(def.PositionDepart, 8);

            // Reorders eight characters from year-first to day-first form: "ABCDEFGH" gives
            // "GH/EF/ABCD". There is no all-zero check here, unlike Date5 and Date6.
            Vsortie = new StringBuilder();
            Vsortie.Length = 10;
            Vsortie[0] = Vs[6];
            Vsortie[1] = Vs[7];
            Vsortie[2] = '/';
            Vsortie[3] = Vs[4];
            Vsortie[4] = Vs[5];
            Vsortie[5] = '/';
            Vsortie[6] = Vs[0];
            Vsortie[7] = Vs[1];
            Vsortie[8] = Vs[2];
            Vsortie[9] = Vs[3];

            return Vsortie.ToString();
        }


        /// <summary>
        /// Retourne la chaîne de caractères du champ de la ligne
        /// </summary>
        protected string ComputeDataToString(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            if (line.SourceLine.Length < def.PositionDepart)
            {
                return "";
            }
            if (line.SourceLine.Length < def.PositionDepart + def.LongueurChamp)
            {
                return line.SourceLine.Substring(def.PositionDepart);
            }
            else
            {
                return line.SourceLine.Substring(def.PositionDepart, def.LongueurChamp);
            }
        }


        /// <summary>
        /// Retourne une date sous la forme jj/mm/aaaa à hh:mm:ss
        /// </summary>
        protected string ComputeDataToDateTime14(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            if (line.SourceLine.Length < def.PositionDepart + 14)
            {
                return "";
            }

            string s = line.SourceLine.Substring(def.PositionDepart, 14);

            // Template of 21 characters: the date in 0-9, " à " in 10-12 and the time in 13-20.
            // Example: "ABCDEFGHIJKLMN" maps to "GH/EF/ABCD à IJ:KL:MN".
            StringBuilder sb = new StringBuilder("  /  /     à   :  :  ");
            sb[0] = s[6]; sb[1] = s[7];
            sb[3] = s[4]; sb[4] = s[5];
            sb[6] = s[0]; sb[7] = s[1]; sb[8] = s[2]; sb[9] = s[3];
            sb[13] = s[8]; sb[14] = s[9];
            sb[16] = s[10]; sb[17] = s[11];
            sb[19] = s[12]; sb[20] = s[13];

            string r = sb.ToString();
            // A blank time part leaves only the 10-character date.
            if (r.EndsWith("   :  :  "))
            {
                r = r.Substring(0, 10);
            }
            if (r[0] == ' ')
            {
                r = "";
            }
            // The first eight characters hold the day, the month and the first two year digits;
            // all zeros clear the value.
            if (r.Substring(0, 8).Equals("00/00/00"))
            {
                r = "";
            }
            // A midnight time drops the 11 characters " à 00:00:00", which keeps the date.
            if (r.EndsWith("00:00:00"))
            {
                r = r.Substring(0, r.Length - 11);
            }

            return r;
        }


        /// <summary>
        /// Retourne un montant au format 9999999999,99 codé sur 16 caractères avec le signe de l'opération
        /// </summary>
        protected string ComputeDataToSignedAmount(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            string Vs = null;
            char ident;
            int offset = 0;
            bool positif = true;
            const int nbChiffreMontant = 14;

            // Reads a fixed 14-character zoned amount whose last character carries both the last
            // digit and the sign; LongueurChamp is ignored.
            if (line.SourceLine.Length < def.PositionDepart + nbChiffreMontant)
            {
                return "";
            }

            Vs = line.SourceLine.Substring(def.PositionDepart, nbChiffreMontant);

            //Suppression des zéros superflus
            int nbZero = 0;
            // Leading zeros are stripped before decoding. An all-zero field leaves Vs empty, and
            // the method returns "".
            foreach(char c in Vs)
            {
                if (c == '0')
                {
                    nbZero++;
                }
                else
                {
                    break;
                }
            }
            Vs = Vs.Substring(nbZero);

            
            // The sign character is the field's 14th character, which is also the last character
            // of Vs after stripping.
            ident = line.SourceLine[def.PositionDepart + 13];

            // Traced from the offsets: 'A'..'I' give digits '1'..'9' positive, '{' gives '0'
            // positive, '}' gives '0' negative, and 'J'..'R' give '1'..'9' negative. Example: 'E'
            // is 69, minus 16 gives 53, which is '5'.
            if ((ident > '@') && (ident < 'J')) // "A".."I"
            {
                offset = Convert.ToInt16(ident) - 16;
            }
            else if (ident == '{')
            {
                offset = 48;  // '{'
            }
            else if (ident == '}')
            {
                offset = 48;  // '}'
                positif = false;
            }
            else if ((ident > 'I') && (ident < 'S'))  // "J".."R"
            {
                positif = false;
                offset = Convert.ToInt16(ident) - 25;
            }

            if (!string.IsNullOrEmpty(Vs))
            {
                // Replaces the sign character with its decoded digit. Example: "0000000001234E"
                // becomes "1234E" after stripping, then "12345".
                Vs = Vs.Substring(0, Vs.Length-1) + Convert.ToChar(offset);

                //{ le nombre de décimales est en position 20 de l'enregistrement (2 par défaut) }
                int nDec = 2;
                // Reads position 19 of the whole line, not of the field.
                if (line.SourceLine.Length > 19 && char.IsDigit(line.SourceLine[19]))
                {
                    nDec = line.SourceLine[19] - '0';
                }
                if (nDec > 0)
                {
                    // Pads to at least nDec+1 digits so an integer digit always exists. Example
                    // with nDec 2: "12345" gives "123,45", and "0000000000000{" gives "0", padded
                    // to "000", then "0,00".
                    Vs = Vs.PadLeft(nDec + 1, '0');
                    Vs = Vs.Substring(0, Vs.Length - nDec) + "," + Vs.Substring(Vs.Length - nDec);
                }
                if (!positif)
                {
                    // Negative amounts get a " - " prefix, for example " - 123,45".
                    Vs = " - " + Vs;
                }
            }
            return Vs;
        }

        /// <summary>
        /// Retourne un montant au format 9999999999,99 sur 14 caractères avec le signe de l'opération
        /// </summary>
        protected string _computeDataToAmount(BkECFonbLine line, BkECFonbChampDefinition def, int nSize)
        {
            // Formats an nSize-digit unsigned amount into nSize+1 characters. Leading zeros become
            // spaces, and a comma is inserted nDec places from the end by shifting the decimals
            // into the extra trailing slot.
            if (line.SourceLine.Length < def.PositionDepart + nSize)
            {
                return "";
            }
            int nIndexDec = def.PositionDepart + nSize;
            int nIndexEndDec = nIndexDec + 1;
            int nDec = 0;

            StringBuilder Vsortie = new StringBuilder(line.SourceLine.Substring(def.PositionDepart, nSize) + " ");

            // The decimal count comes from the character right after the field. It is used only
            // when that character is not a space, the line reaches three characters beyond it, and
            // none of those three is a space; otherwise 2 is used.
            if (line.SourceLine.Length > nIndexEndDec + 2 && line.SourceLine[nIndexDec] != ' ')
            {
                if ((line.SourceLine[nIndexEndDec] == ' ') || (line.SourceLine[nIndexEndDec + 1] == ' ') || (line.SourceLine[nIndexEndDec + 2] == ' '))
                {
                    nDec = 2;
                }
                else
                {
                    nDec = line.SourceLine[nIndexDec] - 48;
                }
            }
            else
            {
                nDec = 2;
            }
            int j = 0;
            // Turns leading zeros into spaces, stopping at the first non-zero character.
            for (; j < nSize; j++)
            {
                if (Vsortie[j] != '0')
                    break;
                Vsortie[j] = ' ';
            }

            j = 0;
            // Copies the last nDec source digits one position to the right and puts the comma
            // where the first of them was. Example: "00000000012345" with nDec 2 gives "
            // 123,45".
            for (; j < nDec; j++)
            {
                Vsortie[nSize - j] = line.SourceLine[def.PositionDepart + (nSize - 1) - j];
            }
            Vsortie[nSize - j] = ',';

            // When the integer part is all zeros, the digit before the comma would be blank, so it
            // is set to '0': "00000000000000" gives "           0,00".
            if (Vsortie[nSize - 1 - j] == ' ')
            {
                Vsortie[nSize - 1 - j] = '0';
            }
            // Turns blanks at the start of the decimal part back into '0'. With nDec 2 this checks
            // only the first decimal position.
            for (int i = nSize + 1 - j; i < nSize && Vsortie[i] == ' '; i++)
                Vsortie[i] = '0';

            return Vsortie.ToString();
        }


        /// <summary>
        /// Retourne un montant au format 9999999999,99 sur 14 caractères avec le signe de l'operation
        /// </summary>
        protected virtual string ComputeDataToAmount(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            // Fixed 14-digit width; being virtual, a subclass can change how Montant14 fields are
            // read.
            int nSize = 14;
            return _computeDataToAmount(line, def, nSize);
        }

        /// <summary>
        /// Retourne un montant au format 9999999999,99 sur 14 caractères avec le signe de l'opération
        /// </summary>
        protected string ComputeDataToAmount14(BkECFonbLine line, BkECFonbChampDefinition def)
        {
            int i = 0;
            // Uses the field's own length, with the last two characters as decimals, and removes
            // leading zeros. Example: "000000012345" gives "123,45". An all-zero field gives
            // "00,00", because stripping stops at the comma and "00" is put back in front.
            if (line.SourceLine.Length < def.PositionDepart + def.LongueurChamp)
            {
                return "";
            }
            // extraction de la chaine
            string rs = line.SourceLine.Substring(def.PositionDepart, def.LongueurChamp - 2) + "," + line.SourceLine.Substring(def.PositionDepart + def.LongueurChamp - 2, 2);

            // suppression des 0
            foreach (char c in rs)
            {
                if (c != '0')
                    break;
                i++;
            }

            rs = rs.Substring(i);
            if (rs[0] == ',')
            {
                rs = "00" + rs;
            }

            return rs;
        }

        #endregion

        #region Methode protege ----------------------------------------------
        /// <summary>
        /// Creates a block without registering it; AddLine adds it to _blocks when the block is
        /// closed.
        /// </summary>
        protected BkECFonbBlock AddBlock()
        {
            BkECFonbBlock bloc = new BkECFonbBlock(this, _blocks.Count);
            return bloc;
        }

        /// <summary>
        /// Cette méthode dit si une chaîne de caractère elt correspond à une ligne de définition
        /// de la liste listDef (on regarde si elt débute par l'identifiant de la déinition)
        /// </summary>
        protected BkECFonbLigneDefinition IsKind(string elt, List<BkECFonbLigneDefinition> listDef)
        {
            // Returns the first definition in list order whose Identifiant is a prefix of elt, or
            // null when none matches. A shorter identifier listed earlier therefore shadows a
            // longer one that starts the same way.
            foreach(BkECFonbLigneDefinition lineDef in listDef)
            {
                if (elt.StartsWith(lineDef.Identifiant))
                {
                    return lineDef;
                }
            }
            return null;
        }

        protected BkECFonbLigneDefinition IsHeader(string elt)
        {
            return IsKind(elt, _definition.ListeEntete);          
        }

        protected BkECFonbLigneDefinition IsBody(string elt)
        {
            return IsKind(elt, _definition.ListeMouvement);
        }

        protected BkECFonbLigneDefinition IsBodyDetail(string elt)
        {
            // Builds a fresh flat list on every call from the complement definitions of all
            // movement definitions. A complement line is therefore matched regardless of which
            // movement line precedes it.
            List<BkECFonbLigneDefinition> listDetail = new List<BkECFonbLigneDefinition>();
            foreach (BkECFonbLigneDefinition l in _definition.ListeMouvement)
            {
                listDetail.AddRange(l.ListeMouvementComplement);
            }
            return IsKind(elt, listDetail);            
        }

        protected BkECFonbLigneDefinition IsFooter(string elt)
        {
            return IsKind(elt, _definition.ListePied); 
        }

        #endregion Methode protege
        
        #endregion Methode



        /// <summary>
        /// Collects lines of committed blocks only, in block order. Each block adds its header,
        /// body and footer lines, each followed by its sub lines.
        /// </summary>
        public List<BkECFonbLine> GetLines()
        {
            List<BkECFonbLine> rslt = new List<BkECFonbLine>();

            for (int i = 0; i < _blocks.Count; i ++)
            {
                _blocks[i].GetLines(rslt);
            }
            return rslt;
        }

        #region Member

        // variables de traitement de fichier
        protected List<BkECFonbBlock> _blocks;
        /// <summary>
        /// Block being filled and not yet in _blocks; null between a footer and the next header or
        /// movement line.
        /// </summary>
        protected BkECFonbBlock _currentBlock;
        protected BkECFonbFichierDefinition _definition;
        protected string _banque;
        protected string _service;
        protected string _fileName;
        protected string _title;
        protected string _typeMDP;

        protected Dictionary<BkECFonbChampType, ComputeDataDelegate> _computeFunctions;
        /// <summary>
        /// Shared across all ParseLine calls and reset to 0 whenever any group receives its first
        /// line.
        /// </summary>
        protected int _lineClassNum;

        protected delegate string ComputeDataDelegate(BkECFonbLine line, BkECFonbChampDefinition def);

        #endregion Member
    }
}
