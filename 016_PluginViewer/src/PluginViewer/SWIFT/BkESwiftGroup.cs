using System.Collections.Generic;

namespace PluginViewer.SWIFT
{
	/// <summary>
	/// Groupe de lignes (entête, mouvements ou pied) d'un bloc SWIFT
	/// </summary>
	public class BkESwiftGroup
	{
		List<BkESwiftLine> _lines;
		BkESwiftGroupType _type;
		BkESwiftBlock _parentBlock;

		public BkESwiftGroup(BkESwiftBlock block, BkESwiftGroupType type)
		{
			_parentBlock = block;
			_type = type;
			_lines = new List<BkESwiftLine>();
		}

		public BkESwiftBlock ParentBlock
		{
			get { return _parentBlock; }
		}

		public string TypeName
		{
			get { return _type.ToString(); }
		}

		public BkESwiftLine this[int i]
		{
			get { return _lines[i]; }
		}

		public int Count
		{
			get { return _lines.Count; }
		}

		public BkESwiftLine AddLine()
		{
			BkESwiftLine line = new BkESwiftLine(this);
			_lines.Add(line);
			return line;
		}
	}
}
