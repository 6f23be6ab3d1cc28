/*
 * Holds one block of a parsed CFONB file as three line groups (header, movement body, footer), all
 * created in the constructor and tied to the owning file and an index. The file's parser fills the
 * groups. GetLines flattens them into a caller-supplied list in header, body, footer order, with
 * each line followed by its sub lines.
 */
using System.Collections.Generic;

namespace PluginViewer.CFONB
{
    public class BkECFonbBlock
    {
        #region Constructeur -------------------------------------------------

        /// <summary>
        /// indexBlock becomes Id. The file passes the number of blocks it has already committed, so
        /// the Id matches the block's position in the file's block list once the block is
        /// committed.
        /// </summary>
        public BkECFonbBlock(BkECFonbFile file, int indexBlock)
        {
            _groupBody = new BkECFonbGroup(this,BkECFonbGroupType.Body);
            _groupHeader = new BkECFonbGroup(this, BkECFonbGroupType.Header);
            _groupFooter = new BkECFonbGroup(this,BkECFonbGroupType.Footer );
            _parentFile = file;
            _indexBlock = indexBlock;
        }

        #endregion Constructeur
        

        #region Propriete getter/setter --------------------------------------

        public string BlockName
        {
            get { return _blockName; }
            set { _blockName = value; }
        }

        public int Id
        {
            get { return _indexBlock; }
        }

        /// <summary>
        /// Getteur sur le fichier parent
        /// </summary>
        public BkECFonbFile ParentFile
        {
            get { return _parentFile; }
        }

        /// <summary>
        /// Getteur sur le groupe des lignes d'entête du bloc
        /// </summary>
        public BkECFonbGroup Header
        {
            get { return _groupHeader; }
        }

        /// <summary>
        /// Getteur sur le groupe des lignes de mouvement du bloc
        /// </summary>
        public BkECFonbGroup Body
        {
            get { return _groupBody; }
        }

        /// <summary>
        /// Getteur sur le groupe des lignes de fin du bloc
        /// </summary>
        public BkECFonbGroup Footer
        {
            get { return _groupFooter; }
        }
        
        #endregion Propriete getter/setter

        #region Methodes -----------------------------------------------------

        /// <summary>
        /// Compares by reference with the three owned groups. Only these exact instances give 1
        /// (header), 2 (body) or 3 (footer); any other group, including null, gives -1.
        /// </summary>
        public int IndexOf(BkECFonbGroup group)
        {
            if (group == _groupHeader)
            {
                return 1;
            }
            if (group == _groupBody)
            {
                return 2;
            }
            if (group == _groupFooter)
            {
                return 3;
            }
            return -1;
        }

        /// <summary>
        /// Appends each line of the group, directly followed by its sub lines. Only one level of
        /// nesting is walked; sub lines of sub lines are not visited.
        /// </summary>
        private void _getLines(BkECFonbGroup group, List<BkECFonbLine> dest)
        {
            for (int i = 0; i < group.Count; i ++ )
            {
                dest.Add(group[i]);
                for(int j = 0; j < group[i].SubLines.Count; j ++ )
                {
                    dest.Add(group[i].SubLines[j]);
                }
            }
        }

        /// <summary>
        /// Appends to the given list without clearing it, which lets the file gather every block
        /// into one list in order.
        /// </summary>
        public void GetLines(List<BkECFonbLine> lines)
        {
            _getLines(_groupHeader, lines);
            _getLines(_groupBody, lines);
            _getLines(_groupFooter, lines);
        }

        #endregion Methodes

        #region Member

        private BkECFonbFile _parentFile;
        private BkECFonbGroup _groupBody;
        private BkECFonbGroup _groupHeader;
        private BkECFonbGroup _groupFooter;
        private string _blockName;
        private int _indexBlock;

        #endregion Member
    }
}
