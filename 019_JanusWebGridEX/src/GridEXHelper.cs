// Internal helper class GridEXHelper: unit sizes in pixels, null tests, value compare, CSS class and client names, and
// view-state bag upkeep.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
	internal static class GridEXHelper
	{
		#region Units

		internal static bool IsPixelUnit(Unit unit)
		{
			return !unit.IsEmpty && unit.Type == UnitType.Pixel;
		}

		internal static int GetUnitValue(Unit unit)
		{
			if (unit.IsEmpty)
			{
				return 0;
			}
			return (int)unit.Value;
		}

		internal static bool JNSAX(Unit unit)
		{
			return IsPixelUnit(unit);
		}

		internal static int JNSAY(Unit unit)
		{
			return GetUnitValue(unit);
		}

		internal static int toPixels(Unit unit)
		{
			return GetUnitValue(unit);
		}

		internal static int ToPixels(this Unit unit)
		{
			return GetUnitValue(unit);
		}

		internal static bool IsPixel(this Unit unit)
		{
			return IsPixelUnit(unit);
		}

		internal static int GetPixelValue(this Unit unit)
		{
			return GetUnitValue(unit);
		}

		internal static int ParseInt(Unit unit)
		{
			return GetUnitValue(unit);
		}

		internal static bool IsNotNothing(Unit unit)
		{
			return !unit.IsEmpty && unit.Value != 0;
		}

		#endregion

		#region Values

		internal static bool IsNothing(object value)
		{
			return value == null || value == DBNull.Value;
		}

		internal static bool IsNotNothing(object value)
		{
			return !IsNothing(value);
		}

		internal static string ConvertToString(object value)
		{
			if (IsNothing(value))
			{
				return string.Empty;
			}
			return Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		internal static T ConvertToType<T>(object value)
		{
			if (value is Unit)
			{
				value = GetUnitValue((Unit)value);
			}
			if (IsNothing(value))
			{
				return default(T);
			}
			if (value is T)
			{
				return (T)value;
			}
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.CurrentCulture);
		}

		internal static bool EqualValue(object value1, object value2)
		{
			return Compare(value1, value2, null, false) == 0;
		}

		internal static int Compare(object value1, object value2, CultureInfo culture, bool ignoreCase)
		{
			bool null1 = IsNothing(value1);
			bool null2 = IsNothing(value2);
			if (null1 || null2)
			{
				return null1 == null2 ? 0 : (null1 ? -1 : 1);
			}
			if (culture == null)
			{
				culture = CultureInfo.CurrentCulture;
			}
			if (value1 is string || value2 is string)
			{
				return string.Compare(Convert.ToString(value1, culture), Convert.ToString(value2, culture), ignoreCase, culture);
			}
			if (value1.GetType() != value2.GetType())
			{
				try
				{
					value2 = Convert.ChangeType(value2, value1.GetType(), culture);
				}
				catch (Exception)
				{
					return string.Compare(Convert.ToString(value1, culture), Convert.ToString(value2, culture), ignoreCase, culture);
				}
			}
			IComparable comparable = value1 as IComparable;
			if (comparable != null)
			{
				return comparable.CompareTo(value2);
			}
			return value1.Equals(value2) ? 0 : 1;
		}

		#endregion

		#region Names

		/// <summary>
		/// Makes a CSS class or client name from a generated one: characters other than letters, digits,
		/// '_' and '-' become '_'.
		/// </summary>
		internal static string ToClientName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return name;
			}
			StringBuilder sb = new StringBuilder(name.Length);
			foreach (char c in name)
			{
				sb.Append(char.IsLetterOrDigit(c) || c == '_' || c == '-' ? c : '_');
			}
			return sb.ToString();
		}

		internal static void a(ref string name)
		{
			name = ToClientName(name);
		}

		internal static string fixKeyName(string name)
		{
			return ToClientName(name);
		}

		internal static string CorrectClassName(string name)
		{
			return ToClientName(name);
		}

		internal static string EscapeClientName(string name)
		{
			return ToClientName(name);
		}

		internal static string GetClassName(string name)
		{
			return ToClientName(name);
		}

		/// <summary>
		/// Escapes a string for a single-quoted client script literal.
		/// </summary>
		internal static string EscapeScriptLiteral(string text)
		{
			if (text == null)
			{
				return string.Empty;
			}
			return text.Replace("\\", "\\\\").Replace("'", "\\'");
		}

		/// <summary>
		/// The name of the design-time assembly to load, from its path or display name.
		/// </summary>
		internal static AssemblyName GetAssemblyName(string assembly)
		{
			if (System.IO.File.Exists(assembly))
			{
				return AssemblyName.GetAssemblyName(assembly);
			}
			return new AssemblyName(assembly);
		}

		internal static AssemblyName ToAssemblyName(string assembly)
		{
			return GetAssemblyName(assembly);
		}

		internal static AssemblyName JNSCU(string assembly)
		{
			return GetAssemblyName(assembly);
		}

		#endregion

		#region State bags

		/// <summary>
		/// Marks every item of the bag dirty, so that the whole bag is saved.
		/// </summary>
		/// <summary>
		/// The address a background image style gives, without a url(...) around it: the writer puts that around
		/// the address itself (Mono's writer always does, so an address given with it would be wrapped twice).
		/// </summary>
		internal static string BackgroundImageAddress(string value)
		{
			if (value != null && value.StartsWith("url(", StringComparison.OrdinalIgnoreCase) && value.EndsWith(")", StringComparison.Ordinal))
			{
				return value.Substring(4, value.Length - 5);
			}
			return value;
		}

		internal static void SetBagDirty(StateBag bag)
		{
			bag.SetDirty(true);
		}

		internal static void SetStateBagCopy(StateBag source, StateBag target)
		{
			if (source == null || target == null)
			{
				return;
			}
			foreach (string key in source.Keys)
			{
				target[key] = source[key];
			}
		}

		internal static void ClearBag(StateBag bag)
		{
			if (bag != null)
			{
				bag.Clear();
			}
		}

		internal static void ClearViewState(StateBag bag)
		{
			ClearBag(bag);
		}

		internal static void ClearStateBag(StateBag bag)
		{
			ClearBag(bag);
		}

		/// <summary>
		/// Drops the items whose value is null, so that only set values stay in the bag.
		/// </summary>
		internal static void DiscardUnusedState(StateBag bag)
		{
			if (bag == null)
			{
				return;
			}
			System.Collections.ArrayList unused = new System.Collections.ArrayList();
			foreach (string key in bag.Keys)
			{
				if (bag[key] == null)
				{
					unused.Add(key);
				}
			}
			foreach (string key in unused)
			{
				bag.Remove(key);
			}
		}

		internal static void CompactStateBag(StateBag bag)
		{
			DiscardUnusedState(bag);
		}

		internal static void SetDefinedInViewState(StateBag bag)
		{
			DiscardUnusedState(bag);
		}

		internal static void SaveCollectionToDictionary(StateBag bag)
		{
			DiscardUnusedState(bag);
		}

		#endregion
	}
}
