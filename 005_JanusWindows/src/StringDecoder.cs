/*
 * Restores text from an encoded string by subtracting one fixed offset from every character code,
 * then returns the interned copy of the result.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using System.Windows.Forms.Design;
internal static class StringDecoder
{
    internal static string Decode(string encoded)
    {
        char[] smth = encoded.ToCharArray();
        char[] array = smth;
        int length = smth.Length;
        while (length > 0)
        {
            int num = length - 1;
            int num2 = num;
            // The loop runs from the last index to the first, and array and smth share one buffer.
            smth[num] = (char)((int)array[num2] - 5225);
            smth = array;
            length = num2;
        }

        return string.Intern(new string(smth));
    }
}
