/*
 * Keeps an ordered list of JNSCJ items for an owner control and writes back into each item a
 * reference to this collection (cde) and its position (cdg). Adding appends with the next
 * position, while inserting and removing renumber every item so that cdg matches its list index.
 * Lookups find items by UICommand, by UITabPage or by cdg. InvalidateArea repaints a region of the
 * owner.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Internal
{
    class ControlItemCollection : System.Collections.CollectionBase
    {
        internal System.Windows.Forms.Control ownerControl;
        internal ControlItemCollection(System.Windows.Forms.Control parent) { ownerControl = parent; }
        /// <summary>
        /// Passing true also invalidates the owner's child controls inside the rectangle.
        /// </summary>
        internal void InvalidateArea(Rectangle c) { ownerControl.Invalidate(c, true); }
        public void Add(JNSCJ c)
        {
            c.cde = this;
            // The count before the add is the new item's index, so 3 items give 3 and no
            // renumbering is needed.
            c.cdg = this.List.Count;
            this.List.Add(c);
        }
        public void Insert(int c, JNSCJ d)
        {
            // An index past the end is clamped so the item is appended; later items shift, which
            // is why the renumber follows.
            if (c > this.List.Count) c = this.List.Count;
            d.cde = this;
            this.List.Insert(c, d);
            RenumberItems();
        }

        public int IndexOf(Janus.Windows.UI.Internal.JNSCJ c)
        {
            return this.List.IndexOf(c);
        }

        public void Remove(JNSCJ c)
        {
            if (this.List.Contains(c))
            {
                // The item is detached before removal, and OnRemoveComplete then renumbers the
                // remaining items.
                c.cde = null;
                c.cdg = -1;
                this.List.Remove(c);
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            // Runs after each removal through List, so later items close the gap, and index 2 of 4
            // removed turns 3 into 2.
            RenumberItems();
        }

        private void RenumberItems()
        {
            for (int i = 0; i < this.Count; i++)
            {
                ((JNSCJ)this.InnerList[i]).cdg = i;
            }
        }
        public Janus.Windows.UI.Internal.ControlItem GetCommandItem(int i)
        {
            return (Janus.Windows.UI.Internal.ControlItem)this.List[i];
        }
        public Janus.Windows.UI.Internal.ControlItem this[Janus.Windows.UI.CommandBars.UICommand c]
        {
            get
            {
                foreach (ControlItem _ in List)
                {
                    if (_.Command.Equals(c))
                        return _;
                }
                // Elements are cast to ControlItem; null means no item's Command equals c.
                return null;
            }
        }

        public JNSCQ this[Janus.Windows.UI.Tab.UITabPage c]
        {
            get
            {
                foreach (JNSCQ _ in List)
                {
                    if (_.a().Equals(c))
                        return _;
                }
                return null;
            }
        }
        public Internal.JNSCJ this[int c]
        {
            get
            {
                foreach (JNSCJ _ in List)
                {
                    // Renumbering keeps cdg equal to the index, so the positional fallback
                    // normally returns the same item and throws when c is out of range.
                    if (_.cdg == c)
                        return _;
                }
                return (JNSCJ)this.List[c];
            }
        }
        public bool Contains(Janus.Windows.UI.Internal.JNSCJ c)
        {
            return this.List.Contains(c);
        }
    }
}
