// Stand-in for the server's string helpers.
using System;
using System.Text;

namespace Valdaza.Kernel.Tools.StringHelpers
{
	public static class ValdazaStringHelper
	{
		public static string Decode64(string s) { return s == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(s)); }
	}
}
