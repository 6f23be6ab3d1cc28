/*
 * Holds one pivot cell: its row key, its column key, its aggregate value and a stale flag that
 * updateRootTotals uses to find cells no longer backed by a total.
 */
namespace Janus.Data
{
  using System.Globalization;

  internal class PivotCell
  {
    internal bool stale;
    private object janusRowKey;
    private object janusColKey;
    private object value;

    internal PivotCell(object rowKey, object colKey)
    {
      // Null keys become DBNull, so they compare the same as the DBNull key used for a missing
      // dimension.
      if (rowKey == null)
        rowKey = System.DBNull.Value;
      if (colKey == null)
        colKey = System.DBNull.Value;
      this.janusRowKey = rowKey;
      this.janusColKey = colKey;
    }

    internal object RowKey()
    {
      return this.janusRowKey;
    }

    internal object ColumnKey()
    {
      return this.janusColKey;
    }

    internal object GetValue()
    {
      return this.value;
    }

    internal void SetValue(object e)
    {
      this.value = e;
    }

    /// <summary>
    /// Compares values with the same culture-aware comparison used for keys; a zero result counts
    /// as equal.
    /// </summary>
    internal bool ValueEquals(CultureInfo cultureInfo, object total)
    {
      return (DataUtility.Compare(cultureInfo, this.value, total, null, true, false) == 0);
    }
  }
}
