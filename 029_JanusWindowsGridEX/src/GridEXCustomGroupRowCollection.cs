/*
 * Holds the GridEXCustomGroupRow items of a GridEXCustomGroup and passes add, insert, remove and
 * indexing on to the base collection. It also saves and restores those rows in layouts. Serialize
 * writes each row under the collection element name followed by a zero-based index. Deserialize
 * reads keys of the same form, starting at 0.
 */
using System.Drawing.Design;
using System.ComponentModel;
using Janus.Windows.GridEX.Design;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using ra=global::a;

namespace Janus.Windows.GridEX
{
	[Editor(typeof(CustomGroupRowsEditor), typeof(UITypeEditor))]
	public class GridEXCustomGroupRowCollection : JanusCustomGroupRowCollectionBase, IJanusXmlLayoutsSupport
	{
        internal GridEXCustomGroupRowCollection(GridEXCustomGroup owner)
            : base(owner)
        {
        }

        public int Add(GridEXCustomGroupRow customGroupRow)
		{
			return this.BaseAdd(customGroupRow);
		}

        public void  Insert(int index, GridEXCustomGroupRow customGroupRow)
		{
			this.BaseInsert(index, customGroupRow);
		}

        public void  Remove(GridEXCustomGroupRow customGroupRow)
		{
			this.BaseRemove(customGroupRow);
		}

		public void  RemoveAt(int index)
		{
			this.BaseRemoveAt(index);
		}

		/// <summary>
		/// The cast assumes every stored item is a GridEXCustomGroupRow, as the typed Add and
		/// Insert ensure.
		/// </summary>
		public GridEXCustomGroupRow this[int index] { get { return (GridEXCustomGroupRow) this.BaseGet(index); }}

        internal GridEXTable GetTable()
        {
            // An owner of any other type yields null, so rows would deserialize without a table.
            GridEXCustomGroup group = this.owner as GridEXCustomGroup;
            if (group != null)
                return group.MainTable;

            return null;
        }

        #region IJanusXmlLayoutsSupport Members

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader janusReader)
        {
            int i = 0;
            // Reading stops at the first missing index: keys for 0, 1 and 3 restore only two rows.
            PropertyValue pv = janusReader[ra.ciu("ᒻᓘᓠ") + i];
            while (pv != null)
            {
                GridEXCustomGroupRow customGroupRow = new GridEXCustomGroupRow();
                // The owner's main table is attached only while the row's values are read, then
                // cleared before the row is added.
                customGroupRow.Table = this.GetTable();
                pv.DeserializeObject(customGroupRow);
                customGroupRow.Table = null;
                BaseAdd(customGroupRow);
                i++;
                pv = janusReader[ra.ciu("ᒻᓘᓠ") + i];
            }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return ra.ciu("ᒻᓘᓠ"); }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter janusWriter)
        {
            int i = 0;
            foreach (GridEXCustomGroupRow customGroupRow in this)
            {
                janusWriter.AddValue(ra.ciu("ᒻᓘᓠ") + i, customGroupRow);
                i++;
            }
        }
        
        #endregion
	}
}
