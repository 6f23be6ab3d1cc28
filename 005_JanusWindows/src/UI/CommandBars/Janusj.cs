/*
 * Holds two integer fields, a flag and an ArrayList that a() creates on its first call and returns
 * unchanged on every later call.
 */
using Janus.Windows.UI;
using System.Collections;

namespace Janus.Windows.UI.CommandBars
{
    internal class Janusj
    {
        public int c = 0;
        public int d = 0;
        private System.Collections.ArrayList items = null;

        internal System.Collections.ArrayList a()
        {
            if (items == null)
            {
                items = new System.Collections.ArrayList();
            }
            return items;
        }

        public bool b = false;
    }
}
