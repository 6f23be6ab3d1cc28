using System;
using System.Collections;

namespace Janus.Windows.UI.CommandBars
{
    internal class CommandItemGroup
    {
        private ArrayList items;

        public bool Enabled;

        public int Index;

        public int Width;

        internal CommandItemGroup()
        {
        }

        // The group's thickness across the row (b), whether it is a row made only of a separator
        // (bgr), and its length along the row under the name the layout uses (bgs).
        internal int b;

        internal bool bgr;

        internal ref int bgs
        {
            get { return ref this.Width; }
        }

        internal ArrayList a()
        {
            return this.Items;
        }

        internal ArrayList Items
        {
            get
            {
                if (items == null)
                {
                    items = new ArrayList();
                }
                return items;
            }
        }
    }
}
