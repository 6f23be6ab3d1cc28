using System;
using System.Collections.Generic;

namespace PluginViewer.SEPA
{
    /// <summary>
    /// Ligne d'édition d'un fichier SEPA : bloc, type de ligne (Header, Entry, Body, Footer) et champs
    /// </summary>
    public class BkESepaLine
    {
        int _block;
        string _type;
        int _parentIndex;
        string[] _fields;

        public BkESepaLine(int block, string type, BkESepaFile file)
            : this(block, type, file, -1)
        {
        }

        public BkESepaLine(int block, string type, BkESepaFile file, int parentIndex)
        {
            _block = block;
            _type = type;
            _parentIndex = parentIndex;
            _fields = new string[12];
        }

        public int Block
        {
            get { return _block; }
        }

        public string Type
        {
            get { return _type; }
        }

        public int ParentIndex
        {
            get { return _parentIndex; }
        }

        public string Champ1 { get { return _fields[0]; } set { _fields[0] = value; } }
        public string Champ2 { get { return _fields[1]; } set { _fields[1] = value; } }
        public string Champ3 { get { return _fields[2]; } set { _fields[2] = value; } }
        public string Champ4 { get { return _fields[3]; } set { _fields[3] = value; } }
        public string Champ5 { get { return _fields[4]; } set { _fields[4] = value; } }
        public string Champ6 { get { return _fields[5]; } set { _fields[5] = value; } }
        public string Champ7 { get { return _fields[6]; } set { _fields[6] = value; } }
        public string Champ8 { get { return _fields[7]; } set { _fields[7] = value; } }
        public string Champ9 { get { return _fields[8]; } set { _fields[8] = value; } }
        public string Champ10 { get { return _fields[9]; } set { _fields[9] = value; } }
        public string Champ11 { get { return _fields[10]; } set { _fields[10] = value; } }
        public string Champ12 { get { return _fields[11]; } set { _fields[11] = value; } }
    }
}
