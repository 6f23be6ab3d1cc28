using System;
using System.Collections;

namespace Janus.Windows.UI.CommandBars
{
    internal class JNSBN
    {
        private ArrayList items;

        public bool Enabled;

        public int Index;

        public int Width;

        internal JNSBN()
        {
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
