using System.Collections.Generic;

namespace PluginViewer.SWIFT
{
	/// <summary>
	/// Ligne d'un bloc SWIFT : champs par position, lignes complémentaires
	/// </summary>
	public class BkESwiftLine
	{
		BkESwiftGroup _parentGroup;
		List<BkESwiftLine> _subLines;
		List<string> _fields;

		public BkESwiftLine(BkESwiftGroup group)
		{
			_parentGroup = group;
			_subLines = new List<BkESwiftLine>();
			_fields = new List<string>();
		}

		public BkESwiftLine(BkESwiftLine parentLine)
			: this(parentLine.ParentGroup)
		{
		}

		public BkESwiftGroup ParentGroup
		{
			get { return _parentGroup; }
		}

		public IList<BkESwiftLine> SubLines
		{
			get { return _subLines.AsReadOnly(); }
		}

		public int Block
		{
			get { return _parentGroup.ParentBlock.Id; }
		}

		public string TypeName
		{
			get { return _parentGroup.TypeName; }
		}

		public string Champ1 { get { return GetField(0); } }
		public string Champ2 { get { return GetField(1); } }
		public string Champ3 { get { return GetField(2); } }
		public string Champ4 { get { return GetField(3); } }
		public string Champ5 { get { return GetField(4); } }
		public string Champ6 { get { return GetField(5); } }
		public string Champ7 { get { return GetField(6); } }

		public string GetRawField(int n)
		{
			return n < _fields.Count ? _fields[n] : string.Empty;
		}

		public void SetRawField(int n, string value)
		{
			while (_fields.Count <= n)
			{
				_fields.Add(string.Empty);
			}
			_fields[n] = value;
		}

		public string GetField(int n)
		{
			return _parentGroup.ParentBlock.ParentFile.GetData(this, n);
		}

		public BkESwiftLine AddLine()
		{
			BkESwiftLine line = new BkESwiftLine(this);
			_subLines.Add(line);
			return line;
		}
	}
}
