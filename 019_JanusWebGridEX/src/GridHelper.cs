/*
 * Static helpers for a grid control. They convert Unit widths to pixels, compare and test cell
 * values, read values from DataRows or by property path, and compute column aggregates over row
 * arrays. They also copy StateBag entries and clean name strings. No state is shared between
 * calls, and CompareValues, AreEqual and Aggregate treat DBNull and failing comparisons in their
 * own fixed ways.
 */
namespace Janus.Web.GridEX {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Drawing.Drawing2D;
    using Janus.Data;
    using Janus.Web.GridEX;
    using Janus.Web.GridEX.Internal;

    internal sealed class GridHelper {
        public static DateTime DT = new DateTime(2006, 10, 30);

        public GridHelper() {
        }

        /// <summary>
        /// Opens the file at path d, reads as many bytes as its length into a buffer of that size,
        /// closes the stream and returns the buffer.
        /// </summary>
        internal static byte[] ReadFile(string d) {
            FileStream f = new FileStream(d, FileMode.Open);
            byte[] d1 = new byte[(int) f.Length];
            f.Read(d1, 0, d1.Length);
            f.Close();
            return d1;
        }

        public static void ReplaceSeparator(ref string s) {
            s = s.Replace(global::a.asl("ᒖ"), global::a.asl("ᓈ"));
        }

        /// <summary>
        /// Goes through UnitToInteger, so a non-pixel unit becomes 100 - 16 = 84 pixels and an
        /// empty pixel unit becomes -16.
        /// </summary>
        public static Unit Shrink(Unit u) {
            u = Unit.Pixel(UnitToInteger(u) - 16);
            return u;
        }

        /// <summary>
        /// Same rule as Shrink in the other direction: a 50px unit gives 66px and a non-pixel unit
        /// gives 116px.
        /// </summary>
        public static Unit Grow(Unit u) {
            u = Unit.Pixel(UnitToInteger(u) + 16);
            return u;
        }

        /// <summary>
        /// Returns a sign-style result: with no comparer, DBNull counts as null and null sorts
        /// before any value, so (null, 5) gives -1 and (5, DBNull) gives 1. A supplied comparer
        /// skips the DBNull mapping and gets the raw values.
        /// </summary>
        public static int CompareValues(object val1, object val2, IComparer comp, bool ic) {
            int compResult = 0;
            try {
                if (comp == null) {
                    if (val1 == System.DBNull.Value)
                        val1 = null;
                    if (val2 == System.DBNull.Value)
                        val2 = null;
                    if (val1 is string && val2 is string) {
                        // Only when both values are strings does ic (ignore case) apply, using the
                        // current culture.
                        compResult = string.Compare((string) val1, (string) val2, ic, CultureInfo.CurrentCulture);
                    } else if (val1 != null) {
                        if (val2 != null) {
                            // A non-comparable value is 0 only when it is the same reference as
                            // val2, otherwise always 1.
                            if (val1 is IComparable)
                                compResult = ((IComparable) val1).CompareTo(val2);
                            else if (val1 == val2)
                                compResult = 0;
                            else
                                compResult = 1;
                        } else
                            compResult = 1;
                    } else if (val2 != null)
                        compResult = -1;
                } else {
                    compResult = comp.Compare(val1, val2);
                }
            } catch {
                // Any exception, such as CompareTo rejecting a value of another type, gives 1, as
                // though val1 were greater.
                compResult = 1;
            }
            return compResult;
        }

        /// <summary>
        /// Removes the prefix only when s starts with it, then drops one trailing marker character
        /// if it is the last one; strings without the prefix come back unchanged.
        /// </summary>
        public static string StripPrefix(string s) {
            string prefix = global::a.asl("ᓈᓈᓍᓘᒹᓘᓜᓝᒫᓊᓌᓔᒑ");
            if (s.IndexOf(prefix) == 0) {
                s = s.Remove(0, prefix.Length);
                if (s.Length > 0 && s.LastIndexOf(global::a.asl("ᒒ")) == s.Length - 1)
                    s = s.Remove(s.Length - 1, 1);
            }
            return s;
        }

        /// <summary>
        /// Builds an identifying string: a column's key is its table's key combined with the column
        /// Key, or with its collection Index when Key is empty. The root table with an empty Key
        /// gets a fixed name, any other table just its Key, and any other object an empty string.
        /// </summary>
        public static string GetKey(GridEX g, object o) {
            string key = string.Empty;
            if (o is GridEXColumn) {
                GridEXColumn c = (GridEXColumn) o;
                if (c.Key.Length > 0)
                    key = string.Format(global::a.asl("ᓤᒙᓦᒗᓤᒚᓦ"), GetKey(g, c.Table), c.Key);
                else
                    key = string.Format(global::a.asl("ᓤᒙᓦᒗᓄᓤᒚᓦᓆ"), GetKey(g, c.Table), ((JanusCollectionElement) c).Index.ToString());
            } else if (o is GridEXTable) {
                GridEXTable t = (GridEXTable) o;
                if (t.GridEX != null && g.RootTable == t) {
                    if (t.Key.Length > 0)
                        key = t.Key;
                    else
                        key = global::a.asl("ᒻᓘᓘᓝᒽᓊᓋᓕᓎ");
                } else
                    key = t.Key;
            }
            return key;
        }

        /// <summary>
        /// Resolves a separator-delimited property path by recursion: the first segment is looked
        /// up case-insensitively with TypeDescriptor and the rest is resolved on its value. A
        /// missing property or a null object at any step gives null.
        /// </summary>
        public static object GetPropertyValue(object o, string s) {
            string k;
            int i = s.IndexOf(global::a.asl("ᒗ"));
            if (i == -1) {
                k = s;
            } else {
                k = s.Substring(0, i);
            }
            object r = null;
            if (o != null) {
                PropertyDescriptorCollection ps = TypeDescriptor.GetProperties(o);
                if (ps != null) {
                    PropertyDescriptor p = ps.Find(k, true);
                    if (p != null) {
                        r = p.GetValue(o);
                        if (i >= 0)
                            return GetPropertyValue(r, s.Substring(i + 1));
                    }
                }
            }
            return r;
        }

        public static object GetFieldValue(string s, object o) {
            if (s == global::a.asl("") || s == string.Empty)
                return null;
            if (JNSBQ.a(o))
                return null;
            // DataRow sources are indexed by column name and throw ArgumentOutOfRangeException
            // when the column is absent; any other object goes through the property path lookup.
            if (typeof(DataRow).IsAssignableFrom(o.GetType())) {
                DataRow dr = (DataRow) o;
                if (dr.Table.Columns.IndexOf(s) < 0)
                    throw new ArgumentOutOfRangeException(s, global::a.asl("ᓞᓗᓊᓋᓕᓎᒉᓝᓘᒉᓏᓒᓗᓍᒉᓝᓑᓎᒉᓏᓒᓎᓕᓍᒉᓒᓗᒉᓝᓑᓎᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓜᓘᓞᓛᓌᓎ"));
                return dr[s];
            } else
                return GetPropertyValue(o, s);
        }

        /// <summary>
        /// Null equals null or DBNull, but DBNull as val1 is compared through IComparable and is
        /// not mapped to null. Strings are compared ordinally by case, and exceptions give false.
        /// </summary>
        public static bool AreEqual(object val1, object val2) {
            try {
                if (val1 == null)
                    return ((val2 == null) || (val2 == System.DBNull.Value));
                else if (val1 is string && val2 is string)
                    return string.Compare((string) val1, (string) val2) == 0;
                else if (val1 is IComparable)
                    return ((IComparable) val1).CompareTo(val2) == 0;
                else
                    return val1 == val2;
            } catch {
                return false;
            }
        }

        public static bool IsBoolean(object o) {
            if (JNSBQ.a(o))
                return false;
            return o is bool;
        }

        public static bool IsPixel(Unit u) {
            return u.Type == UnitType.Pixel;
        }

        /// <summary>
        /// Non-pixel units such as percentages always map to 100, which Shrink and Grow then
        /// adjust.
        /// </summary>
        public static int UnitToInteger(Unit u) {
            if (IsPixel(u)) {
                if (u.IsEmpty)
                    return 0;
                return (int) u.Value;
            } else {
                return 100;
            }
        }

        public static bool IsNumeric(object value) {
            if (JNSBQ.a(value))
                return false;
            return TypeDescriptor.GetConverter(value).CanConvertTo(typeof(double));
        }

        /// <summary>
        /// Reads column c's cell from every row by the column's collection Index. A null or empty
        /// row array gives null for every function.
        /// </summary>
        public static object Aggregate(GridEXColumn c, AggregateFunction function, GridEXRow[] rs) {
            if (rs != null && rs.Length != 0) {
                object o = null;
                double summ = 0;
                int valueCount = 0;
                switch (function) {
                    // Only values that IsNumeric accepts are averaged: 2, 4 and 9 give 15 / 3 = 5;
                    // with no numeric value the result is null.
                    case AggregateFunction.Average:
                        foreach (GridEXRow r in rs) {
                            o = r.Cells[((JanusCollectionElement) c).Index].Value;
                            if (IsNumeric(o)) {
                                summ += Convert.ToDouble(o);
                                valueCount += 1;
                            }
                        }
                        if (valueCount > 0)
                            return ((double) summ / valueCount);
                        else
                            return null;
                    case AggregateFunction.Count:
                        // Counts every row, whatever its value, unlike ValueCount below.
                        return rs.Length;
                    // Values for which JNSBQ.a is true are skipped, and o replaces max when
                    // c.a(max, o) is negative; Min mirrors this with a positive result.
                    case AggregateFunction.Max:
                        object max = null;
                        foreach (GridEXRow r in rs) {
                            o = r.Cells[((JanusCollectionElement) c).Index].Value;
                            if (!JNSBQ.a(o)) {
                                if (max == null)
                                    max = o;
                                else if (c.a(max, o) < 0)
                                    max = o;
                            }
                        }
                        return max;
                    case AggregateFunction.Min:
                        object min = null;
                        foreach (GridEXRow r in rs) {
                            o = r.Cells[((JanusCollectionElement) c).Index].Value;
                            if (!JNSBQ.a(o)) {
                                if (min == null)
                                    min = o;
                                else if (c.a(min, o) > 0)
                                    min = o;
                            }
                        }
                        return min;
                    // Sample standard deviation, sqrt((n*sum(x^2) - sum(x)^2) / (n*(n-1))): for 2,
                    // 4 and 6, n = 3, sum = 12 and squares = 56, so (168 - 144) / 6 = 4 and the
                    // result is 2. Fewer than two numeric values give null.
                    case AggregateFunction.StdDeviation:
                        double num = 0;
                        double sumSquare = 0;
                        foreach (GridEXRow r in rs) {
                            o = r.Cells[((JanusCollectionElement) c).Index].Value;
                            if (IsNumeric(o)) {
                                num = Convert.ToDouble(o);
                                summ += num;
                                sumSquare += num * num;
                                valueCount += 1;
                            }
                        }
                        if (valueCount > 1)
                            return Math.Sqrt((valueCount * sumSquare - summ * summ) / (valueCount * (valueCount - 1)));
                        else
                            return null;
                    case AggregateFunction.Sum:
                        foreach (GridEXRow r in rs) {
                            o = r.Cells[((JanusCollectionElement) c).Index].Value;
                            if (IsNumeric(o))
                                summ += Convert.ToDouble(o);
                        }
                        // Returns 0.0 rather than null when no numeric value was found.
                        return summ;
                    case AggregateFunction.ValueCount:
                        foreach (GridEXRow r in rs) {
                            o = r.Cells[((JanusCollectionElement) c).Index].Value;
                            if (!JNSBQ.a(o))
                                valueCount += 1;
                        }
                        return valueCount;
                    default:
                        return null;
                }
            } else
                return null;
        }

        /// <summary>
        /// Clears the destination first, then copies every source key not listed in ignore; a null
        /// or empty ignore array copies all keys.
        /// </summary>
        public static void CopyStateBag(StateBag bagSource, StateBag bagDestination, string[] ignore) {
            bagDestination.Clear();
            ICollection c = bagSource.Keys;
            foreach (string key in c) {
                if (ignore == null || ignore.Length == 0 || (ignore != null && Array.IndexOf(ignore, key) < 0))
                    bagDestination.Add(key, bagSource[key]);
            }
        }

        public static void CopyStateBag(StateBag bagSource, StateBag bagDestination) {
            CopyStateBag(bagSource, bagDestination, null);
        }

        /// <summary>
        /// Marks every key dirty so that all entries are saved into view state again.
        /// </summary>
        public static void SetDirty(StateBag bag) {
            if (bag == null)
                return;
            ICollection c = bag.Keys;
            foreach (string key in c)
                bag.SetItemDirty(key, true);
        }

        public static object NullIfEmpty(object o) {
            if (JNSBQ.a(o))
                return null;
            return o;
        }

        public static string CleanName(string s) {
            return CleanName(s, true);
        }

        /// <summary>
        /// With n true, every occurrence of the marker string is removed; with n false, a string
        /// starting with it gets another string put in front. In both cases a second substring is
        /// then removed everywhere.
        /// </summary>
        public static string CleanName(string s, bool n) {
            if (n) {
                s = s.Replace(global::a.asl("ᓈ"), string.Empty);
            } else if (s.IndexOf(global::a.asl("ᓈ")) == 0) {
                s = global::a.asl("ᓐ") + s;
            }
            if (s.IndexOf(global::a.asl("ᒣ")) != -1) {
                s = s.Replace(global::a.asl("ᒣ"), string.Empty);
            }
            return s;
        }
    }
}
