/// <summary>
/// Shifts every character down by 5225 and returns the interned string, so repeated calls with
/// equal input share one instance.
/// </summary>
internal static class StringDecoder
{
    internal static string Decode(string text)
    {
        char[] result = text.ToCharArray();
        char[] temp = result;
        for (int i = result.Length; i > 0; i--)
        {
            int cur;
            int next = (cur = i - 1);
            result[cur] = (char)(temp[next] - 5225);
            result = temp;
        }
        return string.Intern(new string(result));
    }
}
