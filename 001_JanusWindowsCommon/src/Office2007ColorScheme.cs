/*
 * Obsolete enum with explicit values 0 to 4, matching the implicit order of OfficeColorScheme;
 * helpers convert between the two by name.
 */
using System;
using System.ComponentModel;

namespace Janus.Windows.Common
{
    /// <summary>
    /// A color scheme for Office2007 visual style.
    /// </summary>
    [Obsolete("Office2007ColorScheme enum was replaced by OfficeColorScheme"), EditorBrowsable(EditorBrowsableState.Never)]
	public enum Office2007ColorScheme
	{
		Default = 0,
		Blue = 1,
		Silver = 2,
		Black = 3,
		Custom = 4
	}
}
