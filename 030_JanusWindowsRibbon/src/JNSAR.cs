/*
 * Orders commands by Key, or by Name when Key is empty, using string.CompareTo, so a command keyed
 * "Copy" sorts before one with no key named "Paste".
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Janus.Windows.Ribbon
{
    internal class JNSAR : IComparer
    {
        internal JNSAR()
        {
        }
        public int Compare(object x, object y)
        {
            // Nulls and identical references compare equal, so a null ranks level with any
            // command.
            if (x == null || y == null || x == y)
            {
                return 0;
            }
            string keyX = this.GetSortKey(x as CommandBase);
            string keyY = this.GetSortKey(y as CommandBase);
            int num = keyX.CompareTo(keyY);
            return num;
        }
        private string GetSortKey(CommandBase command)
        {
            string text = "";
            if (command != null)
            {
                text = command.Key;
                if (text.Length == 0)
                {
                    text = command.Name;
                }
            }
            // Guards against a null Name. An argument that is not a CommandBase also ends with an
            // empty key, which sorts before any non-empty key.
            if (text == null)
            {
                text = "";
            }
            return text;
        }
    }
}
