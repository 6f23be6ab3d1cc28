/*
 * Holds the data model for parsed bank files. BkECServiceType is a plain record of per-service
 * settings, and BkECFonbGroup is an ordered list of BkECFonbLine inside a BkECFonbBlock; each line
 * can own sub-lines. A line keeps 30 raw string fields. Champ1 to Champ30 read them through the
 * owning file's GetData, reached by the line's group, the group's block and the block's file, and
 * write them straight into the raw list. Group and line ids are worked out from positions, so they
 * change when lines or groups are removed or reordered.
 */
using System;
using System.Collections.Generic;


namespace PluginViewer.CFONB
{
    /// <summary>
    /// Définition d'un type de service 
    /// </summary>
    public class BkECServiceType
    {
        /// <summary>
        /// The empty constructor leaves every field null, to be filled by assignment.
        /// </summary>
        public BkECServiceType() { }
        public BkECServiceType(string type, string rapport, string fileName, string longueur)
        {
            TypeMDP = type;
            Rapport = rapport;
            FileName = fileName;
            Longueur = longueur;
        }

        public string TypeMDP;
        public string Rapport;
        public string FileName;
        public string Longueur;
    }

    /// <summary>
    /// Ordered, enumerable list of the lines of one group type inside a block.
    /// </summary>
    public class BkECFonbGroup : IEnumerable<BkECFonbLine>
    {
        List<BkECFonbLine> _lines;
        private BkECFonbGroupType _type;
        private BkECFonbBlock _parentBlock;

        private string _groupName;

        public BkECFonbGroup(BkECFonbBlock block, BkECFonbGroupType type)
        {
            _parentBlock = block;
            _type = type;
            _lines = new List<BkECFonbLine>();
        }

        /// <summary>
        /// Computed on each call from this group's position in its block, so removing an earlier
        /// group changes it.
        /// </summary>
        public int Id
        {
            get { return _parentBlock.IndexOf(this); }
        }

        public string GroupName 
        {
            get { return _groupName; }
            set{ _groupName = value;}
        }

        public BkECFonbBlock ParentBlock
        {
            get { return _parentBlock; }
        }

        public BkECFonbGroupType Type
        {
            get { return _type; }
        }
        public string TypeName
        {
            get { return _type.ToString(); }
        }

        public BkECFonbLine this[int i]
        {
            get { return _lines[i]; }
        }

        public int Count
        {
            get { return _lines.Count; }
        }
        public int IndexOf(BkECFonbLine line)
        {
            return _lines.IndexOf(line);
        }

        /// <summary>
        /// Creates a top-level line owned by this group and appends it, so its position is the
        /// count before the call.
        /// </summary>
        public BkECFonbLine AddLine(BkECFonbLigneDefinition def) 
        {
            BkECFonbLine line = new BkECFonbLine(def, this);
            _lines.Add(line);
            return line;
        }

        /// <summary>
        /// Later lines move up by one, which changes their PositionInParentGroup and Id.
        /// </summary>
        public bool RemoveLine(BkECFonbLine line)
        {
            return _lines.Remove(line);
        }

        #region IEnumerable<BkECFonbLine> Membres

        public IEnumerator<BkECFonbLine> GetEnumerator()
        {
            return _lines.GetEnumerator();
        }

        #endregion

        #region IEnumerable Membres

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _lines.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// One parsed record: its raw text, its definition, up to 30 field values and any sub-lines.
    /// </summary>
    public class BkECFonbLine
    {
        private bool _isError;
        string _sLine;
        List<BkECFonbLine> _subLines;
        BkECFonbGroup _parentGroup;
        BkECFonbLine _parentLine;
        List<string> _fields;
        int _posInParentLine;
        string _lineClass;
        string _lineTitle;
        BkECFonbLigneDefinition _definition;

        /// <summary>
        /// A top-level line has no parent line, and its position in a parent line is -1.
        /// </summary>
        public BkECFonbLine(BkECFonbLigneDefinition def, BkECFonbGroup group)
        {
            _definition = def;
            _parentGroup = group;
            _parentLine = null;
            _posInParentLine = -1;
            _isError = false;

            _subLines = new List<BkECFonbLine>();
            _fields = new List<string>();
        }

        /// <summary>
        /// A sub-line shares its parent's group but is never added to the group's list; it is
        /// reached only through the parent's SubLines.
        /// </summary>
        public BkECFonbLine(BkECFonbLigneDefinition def, BkECFonbLine line, int index)
        {
            _definition = def;
            _parentGroup = line.ParentGroup;
            _parentLine = line;
            _posInParentLine = index;
            _isError = false;

            _subLines = new List<BkECFonbLine>();
            _fields = new List<string>();
        }

        /// <summary>
        /// Packs the group index and position into one number. Group 2, position 3 gives (2
        /// &lt;&lt; 14) + (3 &lt;&lt; 10) = 32768 + 3072 = 35840, and its first sub-line gets 35840
        /// + 0 + 1 = 35841. Sub-lines nested deeper add their index to their parent's Id.
        /// </summary>
        public int Id
        {
            get 
            {
                if (_parentLine != null)
                {
                    return _parentLine.Id + _posInParentLine + 1;
                }
                else
                {
                    return (_parentGroup.Id << 14) + (this.PositionInParentGroup << 10);
                }
            }
        }

        public string LineClass
        {
            get { return _lineClass; }
            set { _lineClass = value; }
        }

        public string LineTitle
        {
            get { return _lineTitle; }
            set { _lineTitle = value; }
        }

        public BkECFonbGroup ParentGroup
        {
            get { return _parentGroup;}
        }

        public BkECFonbLine ParentLine
        {
            get { return _parentLine;}
        }

        public BkECFonbLigneDefinition Definition
        {
            get { return _definition; }
        }

        /// <summary>
        /// A read-only view; sub-lines are added only through AddLine.
        /// </summary>
        public IList<BkECFonbLine> SubLines
        {
            get { return _subLines.AsReadOnly(); }
        }

        public string SourceLine
        {
            get { return _sLine; }
            set { _sLine = value; }
        }


        /// <summary>
        /// Found by searching the group's list on each call.
        /// </summary>
        public int PositionInParentGroup
        {
            get { return _parentGroup.IndexOf(this); }
        }

        public int PositionInParentLine
        {
            get { return _posInParentLine; }
        }

        public bool HasSubLines
        {
            get { return _subLines.Count > 0;}
        }

        public bool IsSubLine
        {
            get { return _parentLine != null; }
        }

        public bool IsError
        {
            get { return _isError; }
        }

        /// <summary>
        /// Reads go through the file's GetData. Writes index the raw list directly and need the 30
        /// slots created by the first SetRawField call; on a fresh line the list is empty and the
        /// assignment throws ArgumentOutOfRangeException.
        /// </summary>
        public string Champ1
        {
            get { return GetField(0); }
            set { _fields[0] = value; }
        }
        public string Champ2
        {
            get { return GetField(1); }
            set { _fields[1] = value; }
        }
        public string Champ3
        {
            get { return GetField(2); }
            set { _fields[2] = value; }
        }
        public string Champ4
        {
            get { return GetField(3); }
            set { _fields[3] = value; }
        }
        public string Champ5
        {
            get { return GetField(4); }
            set { _fields[4] = value; }
        }
        public string Champ6
        {
            get { return GetField(5); }
            set { _fields[5] = value; }
        }
        public string Champ7
        {
            get { return GetField(6); }
            set { _fields[6] = value; }
        }
        public string Champ8
        {
            get { return GetField(7); }
            set { _fields[7] = value; }
        }
        public string Champ9
        {
            get { return GetField(8); }
            set { _fields[8] = value; }
        }
        public string Champ10
        {
            get { return GetField(9); }
            set { _fields[9] = value; }
        }
        public string Champ11
        {
            get { return GetField(10); }
            set { _fields[10] = value; }
        }

        public string Champ12
        {
            get { return GetField(11); }
            set { _fields[11] = value; }
        }
        public string Champ13
        {
            get { return GetField(12); }
            set { _fields[12] = value; }
        }
        public string Champ14
        {
            get { return GetField(13); }
            set { _fields[13] = value; }
        }
        public string Champ15
        {
            get { return GetField(14); }
            set { _fields[14] = value; }
        }
        public string Champ16
        {
            get { return GetField(15); }
            set { _fields[15] = value; }
        }
        public string Champ17
        {
            get { return GetField(16); }
            set { _fields[16] = value; }
        }
        public string Champ18
        {
            get { return GetField(17); }
            set { _fields[17] = value; }
        }
        public string Champ19
        {
            get { return GetField(18); }
            set { _fields[18] = value; }
        }
        public string Champ20
        {
            get { return GetField(19); }
            set { _fields[19] = value; }
        }
        public string Champ21
        {
            get { return GetField(20); }
            set { _fields[20] = value; }
        }
        public string Champ22
        {
            get { return GetField(21); }
            set { _fields[21] = value; }
        }

        public string Champ23
        {
            get { return GetField(22); }
            set { _fields[22] = value; }
        }
        public string Champ24
        {
            get { return GetField(23); }
            set { _fields[23] = value; }
        }
        public string Champ25
        {
            get { return GetField(24); }
            set { _fields[24] = value; }
        }
        public string Champ26
        {
            get { return GetField(25); }
            set { _fields[25] = value; }
        }
        public string Champ27
        {
            get { return GetField(26); }
            set { _fields[26] = value; }
        }
        public string Champ28
        {
            get { return GetField(27); }
            set { _fields[27] = value; }
        }
        public string Champ29
        {
            get { return GetField(28); }
            set { _fields[28] = value; }
        }
        public string Champ30
        {
            get { return GetField(29); }
            set { _fields[29] = value; }
        }

        /// <summary>
        /// Returns the stored value without going through the file's GetData.
        /// </summary>
        public string GetRawField(int n)
        {
            return _fields[n];
        }

        /// <summary>
        /// The first call fills 30 empty slots, so n must be 0-29; later calls only overwrite one
        /// slot.
        /// </summary>
        public void SetRawField(int n, string value)
        {
            if (_fields.Count == 0)
            {
                for (int i = 0; i < 30; i++)
                {
                    _fields.Add(string.Empty);
                }
            }
            _fields[n] = value;
        }

        /// <summary>
        /// The line must belong to a group whose block is linked to a file, since the file decides
        /// how the stored value is returned.
        /// </summary>
        public string GetField(int n)
        { 
            return _parentGroup.ParentBlock.ParentFile.GetData(this,n);
        }

        /// <summary>
        /// The new sub-line's index is the count before it is added, so sub-lines are numbered 0,
        /// 1, 2 and so on, which feeds their Id.
        /// </summary>
        public BkECFonbLine AddLine(BkECFonbLigneDefinition def)
        {
           BkECFonbLine line = new BkECFonbLine(def, this, _subLines.Count);
           _subLines.Add(line);
           return line;
        }
    }

}
