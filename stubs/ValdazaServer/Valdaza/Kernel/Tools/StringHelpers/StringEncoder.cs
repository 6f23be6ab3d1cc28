// Stand-in for the server's encoder of names into identifiers usable in markup.
using System;
using System.Text;

namespace Valdaza.Kernel.Tools.StringHelpers
{
	public static class StringEncoder
	{
		/// <summary>Letters, digits and '_' stay; every other char becomes '_' and its hex code.</summary>
		public static string EncodeName(string name)
		{
			if (name == null) return null;
			StringBuilder sb = new StringBuilder();
			foreach (char c in name)
			{
				if ((c < 128 && char.IsLetterOrDigit(c)) || c == '_') sb.Append(c);
				else sb.Append('_').Append(((int) c).ToString("x"));
			}
			return sb.ToString();
		}
	}
}
