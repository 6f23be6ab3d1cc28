using System;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// The helpers the input mask dialog calls.
	/// </summary>
	internal partial class JNSCK
	{
		/// <summary>
		/// Gets whether a format string formats dates: a standard date and time pattern (d, D, f, F, g, G,
		/// m, M, o, O, r, R, s, t, T, u, U, y, Y) or a custom pattern of day, month, year or time fields.
		/// </summary>
		internal static bool IsDateFormat(string format)
		{
			if (string.IsNullOrEmpty(format))
				return false;
			if (format.Length == 1)
				return "dDfFgGmMoOrRstTuUyY".IndexOf(format[0]) >= 0;
			bool quoted = false;
			foreach (char c in format)
			{
				if (c == '\'' || c == '"')
					quoted = !quoted;
				else if (!quoted && "dMyHhmsf".IndexOf(c) >= 0)
					return true;
			}
			return false;
		}
	}
}
