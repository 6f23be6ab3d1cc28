/*
 * Reads an MT940-style SWIFT statement text file into a list of blocks, each holding header, body
 * and footer lines whose raw fields are filled by position. Process stores the bank, service and
 * file name, reads the file as ISO-8859-1 one line at a time and hands each line to _processLine,
 * which routes each tag to a fixed group and field index of the current block. Every field write
 * goes through _setField, which remembers the last group and position so that untagged lines can
 * extend that field. GetLines then flattens all blocks into a single list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;

namespace PluginViewer.SWIFT
{
	public class BkESwiftFile
	{
		/////////////////////////////////////////////////
		#region Membres

		protected List<BkESwiftBlock> _blocks;
		/// <summary>
		/// Block receiving fields; null before the first ':20:' and after a '-' line, and while
		/// null every tag except ':20:' is ignored.
		/// </summary>
		protected BkESwiftBlock _currentBlock;

		protected string _banque;
		protected string _service;
		protected string _fileName;
		protected string _title;
		protected string _typeMDP;
		protected string _reportName;

		/// <summary>
		/// Group and position of the last field written through _setField; -1 means no field is
		/// open, so continuation lines are dropped.
		/// </summary>
		private BkESwiftGroupType _lastGroup;
		private int _lastField = -1;

		#endregion
		/////////////////////////////////////////////////
		#region Constructeur

		public BkESwiftFile()
		{
			_blocks = new List<BkESwiftBlock>();
		}

		#endregion
		/////////////////////////////////////////////////
		#region Propriétés
		
		public string ReportName
		{
			get { return _reportName; }
			set { _reportName = value; }
		}
		
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}
		
		public string TypeMDP
		{
			get { return _typeMDP; }
			set { _typeMDP = value; }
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

        public IList<BkESwiftBlock> Blocks
		{
			// The read-only wrapper stops callers from adding or removing blocks, but it still
			// shows blocks added later by Process.
			get { return _blocks.AsReadOnly(); }
		}

		#endregion
		/////////////////////////////////////////////////
		#region Méthodes Protected

		protected void SetField(BkESwiftGroupType type, int pos, string v)
		{
			// Writes into the last line of the chosen group, so that group must already hold at
			// least one line.
			switch (type)
			{
				case BkESwiftGroupType.Header: _currentBlock.Header[_currentBlock.Header.Count - 1].SetRawField(pos, v); break;
				case BkESwiftGroupType.Body: _currentBlock.Body[_currentBlock.Body.Count - 1].SetRawField(pos, v); break;
				case BkESwiftGroupType.Footer: _currentBlock.Footer[_currentBlock.Footer.Count - 1].SetRawField(pos, v); break;
			}
		}
		
		/// <summary>
		/// Returns the last line of the group, or null for a type outside the three cases.
		/// </summary>
		protected virtual BkESwiftLine GetLine(BkESwiftGroupType type)
		{
			BkESwiftLine line = null;
			
			switch (type)
			{
				case BkESwiftGroupType.Header: line = _currentBlock.Header[_currentBlock.Header.Count - 1]; break;
				case BkESwiftGroupType.Body: line = _currentBlock.Body[_currentBlock.Body.Count - 1]; break;
				case BkESwiftGroupType.Footer: line = _currentBlock.Footer[_currentBlock.Footer.Count - 1]; break;
			}
			
			return line;
		}
		
		/// <summary>
		/// The appended line becomes the last one, so following SetField and GetLine calls on that
		/// group target it.
		/// </summary>
		protected virtual BkESwiftLine AddLine(BkESwiftGroupType type)
        {
            BkESwiftLine line = null;

            switch (type)
            {
                case BkESwiftGroupType.Header: line = _currentBlock.Header.AddLine(); break;
                case BkESwiftGroupType.Body: line = _currentBlock.Body.AddLine(); break;
                case BkESwiftGroupType.Footer: line = _currentBlock.Footer.AddLine(); break;
            }
            return line;
        }

        protected virtual BkESwiftLine AddBodySubLine(BkESwiftLine parentLine)
        {
            BkESwiftLine line = parentLine.AddLine();
            
            return line;
        }

		protected virtual BkESwiftBlock AddBlock()
		{
			// The block takes its list index as its number and gets a header line at once, so that
			// ':20:' and later header tags have a line to write into.
			_currentBlock = new BkESwiftBlock(this, _blocks.Count);
			_currentBlock.Header.AddLine();

			_blocks.Add(_currentBlock);

			return _currentBlock;
		}

		public virtual string GetData(BkESwiftLine line, int nField)
        {
            return line.GetRawField(nField);
        }

		/// <summary>
		/// Traitement d'une ligne d'un relevé SWIFT (MT940) : ':20:' ouvre un bloc, ':25:', ':28C:' et ':60x:' remplissent l'entête,
		/// chaque ':61:' ajoute un mouvement, ':62x:' et ':64:' le pied ; ':86:' complète la ligne qui précède,
		/// une ligne sans étiquette prolonge le dernier champ et '-' ferme le bloc.
		/// </summary>
		protected virtual void _processLine(string sLine)
		{
			if (sLine == null)
				return;
			// Trailing spaces are removed before the '-' test and the tag match.
			string line = sLine.TrimEnd();
			// A line starting with '-' closes the block, and the field reset keeps later untagged
			// lines from being appended anywhere.
			if (line.StartsWith("-"))
			{
				_currentBlock = null;
				_lastField = -1;
				return;
			}
			// Example: ':60F:C231218EUR1000,00' gives code "60F" and value "C231218EUR1000,00".
			System.Text.RegularExpressions.Match tag = System.Text.RegularExpressions.Regex.Match(line, "^:([0-9]{2}[A-Z]?):(.*)$");
			if (!tag.Success)
			{
				// Continuation needs an open block, a remembered field and a non-empty line, and
				// the text is appended after a newline.
				if (_currentBlock != null && _lastField >= 0 && line.Length > 0)
				{
					BkESwiftLine last = GetLine(_lastGroup);
					last.SetRawField(_lastField, last.GetRawField(_lastField) + "\n" + line);
				}
				return;
			}
			string code = tag.Groups[1].Value;
			string value = tag.Groups[2].Value;
			// ':20:' always opens a new block, even if the previous one was never closed, and
			// stores its value in header field 0.
			if (code == "20")
			{
				AddBlock();
				_setField(BkESwiftGroupType.Header, 0, value);
				return;
			}
			if (_currentBlock == null)
				return;
			switch (code)
			{
				case "25": _setField(BkESwiftGroupType.Header, 1, value); break;
				case "28C": _setField(BkESwiftGroupType.Header, 2, value); break;
				case "60F":
				case "60M": _setField(BkESwiftGroupType.Header, 3, _formatBalance(value)); break;
				case "61":
					// The body line is added first so that the fields parsed from ':61:' land in
					// this movement.
					AddLine(BkESwiftGroupType.Body);
					_processStatementLine(value);
					break;
				case "62F":
				case "62M":
					// The single footer line is created by whichever of ':62x:' or ':64:' comes
					// first, and both then write into it.
					if (_currentBlock.Footer.Count == 0)
						AddLine(BkESwiftGroupType.Footer);
					_setField(BkESwiftGroupType.Footer, 0, _formatBalance(value));
					break;
				case "64":
					if (_currentBlock.Footer.Count == 0)
						AddLine(BkESwiftGroupType.Footer);
					_setField(BkESwiftGroupType.Footer, 1, _formatBalance(value));
					break;
				case "86":
					// ':86:' goes to footer field 2 once a footer exists, otherwise to body field
					// 6 of the last movement; with neither, nothing is written and _lastField
					// keeps its earlier value.
					if (_currentBlock.Footer.Count > 0)
						_setField(BkESwiftGroupType.Footer, 2, value);
					else if (_currentBlock.Body.Count > 0)
						_setField(BkESwiftGroupType.Body, 6, value);
					break;
				default:
					// Unknown tags reset _lastField, so their continuation lines are not appended
					// to an earlier field.
					_lastField = -1;
					break;
			}
		}

		private void _setField(BkESwiftGroupType type, int pos, string v)
		{
			SetField(type, pos, v);
			_lastGroup = type;
			_lastField = pos;
		}

		/// <summary>
		/// Solde 'C231218EUR1000,00' : sens, date, devise et montant
		/// </summary>
		private static string _formatBalance(string v)
		{
			// Values shorter than 11 characters are returned unchanged.
			if (v.Length < 11)
				return v;
			// Example: "C231218EUR1000,00" becomes "C 18/12/23 EUR 1000,00".
			return v.Substring(0, 1) + " " + _formatDate(v.Substring(1, 6)) + " " + v.Substring(7, 3) + " " + v.Substring(10);
		}

		private static string _formatDate(string yymmdd)
		{
			// Reorders yymmdd as dd/mm/yy, so "231218" gives "18/12/23"; the input must have at
			// least 6 characters.
			return yymmdd.Substring(4, 2) + "/" + yymmdd.Substring(2, 2) + "/" + yymmdd.Substring(0, 2);
		}

		/// <summary>
		/// Mouvement ':61:' : date de valeur, date comptable, sens, montant, code opération et références
		/// </summary>
		private void _processStatementLine(string v)
		{
			// Groups are the value date, an optional MMDD entry date, the R?C/D mark, an optional
			// letter that is not stored, the amount, an optional 4-character code and the rest.
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(v,
				"^([0-9]{6})([0-9]{4})?(R?[CD])([A-Z])?([0-9]+,[0-9]*)([A-Z][A-Z0-9]{3})?(.*)$");
			if (!m.Success)
			{
				// When the pattern fails, the whole value is stored in body field 5.
				_setField(BkESwiftGroupType.Body, 5, v);
				return;
			}
			// Example: "2312181218C100,00NTRFREF1" gives 18/12/23, 18/12, C, 100,00, NTRF and REF1
			// in fields 0 to 5.
			_setField(BkESwiftGroupType.Body, 0, _formatDate(m.Groups[1].Value));
			if (m.Groups[2].Success)
				_setField(BkESwiftGroupType.Body, 1, m.Groups[2].Value.Substring(2, 2) + "/" + m.Groups[2].Value.Substring(0, 2));
			_setField(BkESwiftGroupType.Body, 2, m.Groups[3].Value);
			_setField(BkESwiftGroupType.Body, 3, m.Groups[5].Value);
			_setField(BkESwiftGroupType.Body, 4, m.Groups[6].Value);
			// Field 5 is written last, so continuation lines extend the reference text.
			_setField(BkESwiftGroupType.Body, 5, m.Groups[7].Value);
		}

		#endregion
		/////////////////////////////////////////////////
		#region Méthodes Public

		public void Process(string banque, string service, string fileName)
		{
            _banque = banque;
            _service = service;
            _fileName = fileName;
            // _blocks is never cleared here, so a second call appends its blocks after those of
            // the first.
            using (StreamReader sr = new StreamReader(fileName, Encoding.GetEncoding("ISO-8859-1")))
            {
                while (!sr.EndOfStream)
                {
                    string sLine = sr.ReadLine();
                    _processLine(sLine);
                }
            }
		}

		public List<BkESwiftLine> GetLines()
		{
			List<BkESwiftLine> swiftlines = new List<BkESwiftLine>();
			for (int i = 0; i < _blocks.Count; i++)
			{
				// Each block appends its lines to the shared list, in block order.
				_blocks[i].GetLines(swiftlines);
			}
			return swiftlines;
		}

		#endregion
		/////////////////////////////////////////////////
	}
}
