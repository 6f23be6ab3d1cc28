using System;
using System.Collections;
using System.Globalization;

namespace Janus.Data
{
	// Orders value items by their text, ascending or descending.
	internal class ValueItemTextComparer : IComparer
	{
		private CultureInfo culture;
		private bool descending;

		internal ValueItemTextComparer(CultureInfo culture, bool descending)
		{
			this.culture = culture;
			this.descending = descending;
		}

		int IComparer.Compare(object x, object y)
		{
			int result = DataUtility.Compare(this.culture, ((IJanusValueItem)x).Text, ((IJanusValueItem)y).Text, null, true, false);
			return this.descending ? -result : result;
		}
	}
}
