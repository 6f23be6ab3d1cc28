/*
 * Sorts pivot row or column keys with a culture-aware comparison and reverses the result when the
 * group sorts descending.
 */
namespace Janus.Data
{
  using System.Collections;
  using System.Globalization;

  internal class PivotKeyComparer: IComparer
  {
    private SortOrder order;
    private CultureInfo janusCulture;

    internal PivotKeyComparer(CultureInfo cultureInfo, SortOrder order)
    {
      this.janusCulture = cultureInfo;
      this.order = order;
    }

    int IComparer.Compare(object x, object y)
    {
      int g = DataUtility.Compare(this.janusCulture, x, y, null, true, false);
      // Negating the result reverses the order for binary search and insertion into the key lists.
      if (this.order == SortOrder.Descending)
        g = -g;
      return g;
    }
  }
}
