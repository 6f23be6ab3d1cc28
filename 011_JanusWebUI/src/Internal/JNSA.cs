/*
 * Compares two values for sorting and builds the notice text a web control shows under a trial or
 * expired license. The license overload decides whether a notice is due, then hands the license's
 * message to the string overload.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Janus.Web.UI.Internal
{
	internal sealed class JNSA
	{
		/// <summary>
		/// Without a comparer, DBNull counts as null and null sorts first, so a(null, 5, null,
		/// false) gives -1. Unequal values that are not IComparable give 1, as does any exception.
		/// </summary>
		public static int a(object value1, object value2, IComparer comparer, bool ignoreCase) { int result=0; try { if (comparer == null) { if (value1 == System.DBNull.Value) { value1 = null; }
			if (value2 == System.DBNull.Value) { value2 = null; }
			if (value1 is string && value2 is string) { result = string.Compare((string)value1, (string)value2, ignoreCase, CultureInfo.InvariantCulture); }
			else { if (value1 != null) { if (value2 != null) { if (value1 is System.IComparable) { result = ((System.IComparable)value1).CompareTo(value2); }
			else { if (value1.Equals(value2)) { result = 0; }
			else { result = 1; } } }
			else { result = 1; } }
			else { if (value2 != null) { result = -1; } } } }
			else { result = comparer.Compare(value1, value2); } }
			catch { result = 1; }
			 return result; }

		public static string a(System.Web.UI.WebControls.WebControl control, string key, string licensee)
		{
			// The licensee text fills the format template returned by global::a.lh.
			string message=string.Empty; message=string.Format(global::a.lh("ᒥᓍᓒᓟᒉᓜᓝᓢᓕᓎᒦᒋᓋᓘᓛᓍᓎᓛᒣᒙᓙᓡᒉᓗᓘᓗᓎᒤᓌᓘᓕᓘᓛᒣᓛᓎᓍᒤᓏᓘᓗᓝᒖᓜᓒᓣᓎᒣᒡᓙᓝᒤᓏᓘᓗᓝᒖᓏᓊᓖᓒᓕᓢᒣᓝᓊᓑᓘᓖᓊᒤᓏᓘᓗᓝᒖᓠᓎᓒᓐᓑᓝᒣᓋᓘᓕᓍᒤᓙᓊᓍᓍᓒᓗᓐᒣᒜᓙᓡᒉᒜᓙᓡᒤᓠᓒᓍᓝᓑᒣᒚᒙᒙᒎᒤᒋᒧᓤᒙᓦᒥᒘᓍᓒᓟᒧ"),(object)  licensee); return message;
		}

		public static string a(System.Web.UI.WebControls.WebControl control, string key, UIBarsLicenseProvider.UIBarsLicense license)
		{
			// Only outside design mode: a loaded trial past its limit gets the notice, other
			// trials only when the clock's second is a multiple of 15.
			string message=string.Empty; if (license != null) { if (license.IsExpired || license.IsTrial) { if (control.Site == null || !control.Site.DesignMode) { if (license.IsTrial) { if (license.TrialLicense.Loaded && !license.TrialLicense.LoadFailed && license.TrialLicense.IsTimeOutOfLimit) { message = a(control, key, license.TrialLicense.Message); }
						else { if ((System.DateTime.Now.Second % 15) == 0) { message = a(control, key, license.TrialLicense.Message); } } }
					else { message = a(control, key, license.LicenseMessage); } } } }
			// An empty string means no notice is due.
			return message;
		}
	}
}
