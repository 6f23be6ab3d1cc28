// Internal helper class JNSBQ: null and empty tests, value compare and text, the culture used for masks,
// style resource names and the licence notice.
using System;
using System.Globalization;
using System.Web.UI;

namespace Janus.Web.GridEX.Internal
{
	internal static class JNSBQ
	{
		internal static bool a(object value)
		{
			return GridEXHelper.IsNothing(value);
		}

		internal static bool IsNull(object value)
		{
			return GridEXHelper.IsNothing(value);
		}

		internal static bool IsEmpty(object value)
		{
			return GridEXHelper.IsNothing(value) || (value is string && ((string)value).Length == 0);
		}

		internal static bool IsEmptyValue(object value)
		{
			return IsEmpty(value);
		}

		internal static int a(object value1, object value2, CultureInfo culture, bool ignoreCase)
		{
			return GridEXHelper.Compare(value1, value2, culture, ignoreCase);
		}

		internal static int CompareValues(object value1, object value2, CultureInfo culture, bool ignoreCase)
		{
			return GridEXHelper.Compare(value1, value2, culture, ignoreCase);
		}

		internal static bool IsDifferent(object value1, object value2)
		{
			return GridEXHelper.Compare(value1, value2, null, false) != 0;
		}

		internal static string azh(object value)
		{
			return GridEXHelper.ConvertToString(value);
		}

		internal static string ConvertToString(object value)
		{
			return GridEXHelper.ConvertToString(value);
		}

		/// <summary>
		/// The culture whose separators the masks and totals use.
		/// </summary>
		internal static CultureInfo a()
		{
			return CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// The embedded resource name of an edit-control image for a visual style.
		/// </summary>
		internal static string a(string resourceName, VisualStyle style)
		{
			return string.Format("Janus.Web.GridEX.EditControls.Images.{0}.{1}", style.ToString().ToLower(), resourceName);
		}

		/// <summary>
		/// The licence notice a control shows in the page: empty with a full licence; with a trial or no
		/// licence, the trial message (or, without trial data, a notice naming the control); a trial that the
		/// provider flagged as run out gives the message the provider set.
		/// </summary>
		internal static string a(Control control, string controlName, JNSAU license)
		{
			if (license != null && license.bValidated)
			{
				return license.oTimebomb;
			}
			if (license != null && !license.Trial)
			{
				return string.Empty;
			}
			if (license != null && license.LicData != null)
			{
				return license.LicData.Msg;
			}
			if (string.IsNullOrEmpty(controlName))
			{
				controlName = control.GetType().Name;
			}
			return string.Format("{0}: unlicensed copy.", controlName);
		}
	}
}
