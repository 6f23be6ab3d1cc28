/*
 * Exposes one grid row to accessibility clients as a selectable object with a leading child plus
 * one child per column; GetChild builds each child lazily and caches it in one array keyed by
 * column index rather than by on-screen position.
 */
using Janus.Data;
using System;
using System.Windows.Forms;
namespace Janus.Windows.GridEX.Accessibility
{
    internal class JNSBJ : PRIREREL
    {
        /// <summary>
        /// Slot 0 holds the leading child, and slot i+1 holds the child for the column whose Index
        /// is i.
        /// </summary>
        private AccessibleObject[] _children;
        internal JNSBJ(GridEX gridEXOwner, JanusRow dataRow) : base(gridEXOwner, dataRow)
        {
        }

        public override string Name
        {
            get {
                string simplename = a.cim("ᒽᓘᓝᓊᓕᒻᓘᓠ");
                return simplename;
            }
        }
        public override int GetChildCount()
        {
            int childCount = GridEX.Columns.Count + 1;
            return childCount;
        }
        public override AccessibleObject GetChild(int index)
        {
            if (_children == null)
            {
                _children = new AccessibleObject[GridEX.Columns.Count + 1];
            }
            else if (_children.Length < GridEX.Columns.Count + 1)
            {
                Array.Resize(ref _children, GridEX.Columns.Count + 1);
            }
            if (index >= 0 && index < _children.Length)
            {
                GridEXColumn column = null;
                if (index > 0)
                {
                    column = GridEX.Columns.GetColumnInPosition(index - 1);
                    // For example, if position 0 shows the column with Index 3, a request for
                    // child 1 is stored in and reused from slot 4.
                    index = column.Index + 1;
                }
                if (_children[index] ==null)
                {
                    _children[index] = new JNSU(Owner, column);
                }
                return _children[index];
            }

            return null;
        }
        public override AccessibleStates State
        {
            get {
                return AccessibleStates.Selectable;
            }
        }
    }
}
