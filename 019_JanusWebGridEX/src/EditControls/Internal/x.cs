// Stand-in for the missing string decoder class `x`: it turns each code into its character unchanged (no string
// is decoded here; the first argument is not used).
namespace Janus.Web.GridEX.EditControls
{
	internal static class x
	{
		internal static string h(int key, params int[] codes)
		{
			char[] chars = new char[codes.Length];
			for (int i = 0; i < codes.Length; i++)
				chars[i] = (char)codes[i];
			return new string(chars);
		}
	}
}
