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
		protected BkESwiftBlock _currentBlock;

		protected string _banque;
		protected string _service;
		protected string _fileName;
		protected string _title;
		protected string _typeMDP;
		protected string _reportName;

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
			get { return _blocks.AsReadOnly(); }
		}

		#endregion
		/////////////////////////////////////////////////
		#region Méthodes Protected

		protected void SetField(BkESwiftGroupType type, int pos, string v)
		{
			switch (type)
			{
				case BkESwiftGroupType.Header: _currentBlock.Header[_currentBlock.Header.Count - 1].SetRawField(pos, v); break;
				case BkESwiftGroupType.Body: _currentBlock.Body[_currentBlock.Body.Count - 1].SetRawField(pos, v); break;
				case BkESwiftGroupType.Footer: _currentBlock.Footer[_currentBlock.Footer.Count - 1].SetRawField(pos, v); break;
			}
		}
		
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
			_currentBlock = new BkESwiftBlock(this, _blocks.Count);
			_currentBlock.Header.AddLine();

			_blocks.Add(_currentBlock);

			return _currentBlock;
		}

		public virtual string GetData(BkESwiftLine line, int nField)
        {
            return line.GetRawField(nField);
        }

		protected virtual void _processLine(string sLine)
		{ }

		#endregion
		/////////////////////////////////////////////////
		#region Méthodes Public

		public void Process(string banque, string service, string fileName)
		{
            _banque = banque;
            _service = service;
            _fileName = fileName;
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
				_blocks[i].GetLines(swiftlines);
			}
			return swiftlines;
		}

		#endregion
		/////////////////////////////////////////////////
	}
}
