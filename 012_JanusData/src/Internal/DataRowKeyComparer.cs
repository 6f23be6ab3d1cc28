/*
 * Orders rows by their key arrays for sorting and searching. Each argument may be an object[] of
 * keys or a JanusDataRow whose DataRowKeys supplies them. Anything else counts as having no keys,
 * and those sort first. Shorter arrays sort before longer ones; equal lengths are compared element
 * by element with DataUtility.Compare, ignoring case and without type coercion.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Janus.Data.Internal
{
    internal class DataRowKeyComparer : IComparer
    {
        private CultureInfo culture;

        internal DataRowKeyComparer(CultureInfo cultureInfo)
        {
            this.culture = cultureInfo;
        }

        /// <summary>
        /// For example, [1,"a"] against [1,"B"]: the first keys are equal and the second compare
        /// case-insensitively, so "a" sorts before "B".
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            object[] xKeys = null;
            xKeys = x as object[];
            if (xKeys == null)
            {
                JanusDataRow xRow;
                xRow = x as JanusDataRow;
                if (xRow != null)
                    xKeys = xRow.DataRowKeys;
            }
            object[] yKeys = null;
            yKeys = y as object[];
            if (yKeys == null)
            {
                JanusDataRow yRow;
                yRow = y as JanusDataRow;
                if (yRow != null)
                    yKeys = yRow.DataRowKeys;
            }

            // Missing keys on both sides count as equal; missing keys on one side sort before any
            // keys.
            if (xKeys == null)
            {
                if (yKeys == null)
                    return 0;
                else
                    return -1;
            }
            else if (yKeys == null)
            {
                return 1;
            }
            if (yKeys.Length != xKeys.Length)
                return xKeys.Length.CompareTo(yKeys.Length);
            int index = 0;
            int result;
            for (index = 0; index < xKeys.Length; index++)
            {
                // The first unequal key decides the result; the culture comes from the
                // constructor.
                result = DataUtility.Compare(this.culture, xKeys[index], yKeys[index], null, true, false);
                if (result != 0)
                    return result;
            }
            return 0;
        }
    }
}
