/*
 * Children are cached in one array sized from the column count (grown as columns are added), with slot 0 for
 * the leading child and every other slot keyed by the column's Index plus one, not by its
 * on-screen position.
 */
using System;
using System.Windows.Forms;
using Janus.Data;

namespace Janus.Windows.GridEX.Accessibility
{
    internal class JNSEY : PRIREREL
    {
        private AccessibleObject[] _GridHeaderObject;

        internal JNSEY(GridEX gridEXOwner, JanusRow dataRow)
            : base(gridEXOwner, dataRow)
        {
        }

        public override string Name
        {
            get
            {
                return "Column Header";
            }
        }


        public override int GetChildCount()
        {
            int count = Gx.Columns.Count + 1;

            return count;
        }

        public override AccessibleObject GetChild(int index)
        {
            if (_GridHeaderObject == null)
            {
                _GridHeaderObject = new AccessibleObject[Gx.Columns.Count + 1];
            }
            else if (_GridHeaderObject.Length < Gx.Columns.Count + 1)
            {
                Array.Resize(ref _GridHeaderObject, Gx.Columns.Count + 1);
            }

            if (index >= 0 && index < _GridHeaderObject.Length)
            {
                // The child at index 0 keeps a null column.
                GridEXColumn header = null;

                // Positions count after the leading child; for example, index 3 reads the column
                // at position 2, and if that column's Index is 5, the cached object is stored in
                // slot 6.
                if (index > 0)
                {
                    header = Gx.Columns.GetColumnInPosition(--index);

                    index = header.Index + 1;
                }

                if (_GridHeaderObject[index] == null)
                {
                    _GridHeaderObject[index] = new JNSEG(Owner, header);
                }

                return (_GridHeaderObject[index]);
            }


            return null;
        }

        public override AccessibleStates State
        {
            get { return AccessibleStates.Selectable; }
        }
    }
}
