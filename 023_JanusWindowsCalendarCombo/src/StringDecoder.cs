/*
 * Turns an encoded literal back into text by XOR-ing each character code with one fixed constant;
 * CalendarCombo decodes its format-related literals through it.
 */
using System.Windows.Forms;

using Janus.Windows.Common;
using Janus.Windows.CalendarCombo.Design;

namespace Janus.Windows.CalendarCombo
{
    static class StringDecoder
    {
        public static string Decode(string encoded)
        {
            System.Text.StringBuilder decoded = new System.Text.StringBuilder();
            foreach (char character in encoded.ToCharArray()) decoded.Append((char)((int)character ^ 0x1369));
            return decoded.ToString();
        }
    }
}
