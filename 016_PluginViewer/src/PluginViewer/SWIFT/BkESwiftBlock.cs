using System.Collections.Generic;

namespace PluginViewer.SWIFT
{
	/// <summary>
	/// Bloc d'un fichier SWIFT (un relevé) : entête, mouvements et pied
	/// </summary>
	public class BkESwiftBlock
	{
		BkESwiftFile _parentFile;
		int _indexBlock;
		BkESwiftGroup _groupHeader;
		BkESwiftGroup _groupBody;
		BkESwiftGroup _groupFooter;

		public BkESwiftBlock(BkESwiftFile file, int indexBlock)
		{
			_parentFile = file;
			_indexBlock = indexBlock;
			_groupHeader = new BkESwiftGroup(this, BkESwiftGroupType.Header);
			_groupBody = new BkESwiftGroup(this, BkESwiftGroupType.Body);
			_groupFooter = new BkESwiftGroup(this, BkESwiftGroupType.Footer);
		}

		public int Id
		{
			get { return _indexBlock; }
		}

		public BkESwiftFile ParentFile
		{
			get { return _parentFile; }
		}

		public BkESwiftGroup Header
		{
			get { return _groupHeader; }
		}

		public BkESwiftGroup Body
		{
			get { return _groupBody; }
		}

		public BkESwiftGroup Footer
		{
			get { return _groupFooter; }
		}

		private void _getLines(BkESwiftGroup group, List<BkESwiftLine> dest)
		{
			for (int i = 0; i < group.Count; i++)
			{
				dest.Add(group[i]);
				for (int j = 0; j < group[i].SubLines.Count; j++)
				{
					dest.Add(group[i].SubLines[j]);
				}
			}
		}

		public void GetLines(List<BkESwiftLine> lines)
		{
			_getLines(_groupHeader, lines);
			_getLines(_groupBody, lines);
			_getLines(_groupFooter, lines);
		}
	}
}
