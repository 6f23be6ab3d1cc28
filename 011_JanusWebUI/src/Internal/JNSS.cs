/*
 * Static helpers shared by the controls: a value comparison used for ordering, and the choice of
 * notice text for a control, which depends on a licence object and on design mode.
 */
using System;
using Janus.Windows.Common.Layouts;
using System.Collections;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace Janus.Web.UI.Internal
{
	internal sealed class JNSS
	{
		/// <summary>
		/// Without a comparer, DBNull counts as null. Two strings compare in the invariant culture,
		/// honouring ignoreCase; null sorts before any value and two nulls are equal. IComparable
		/// values use CompareTo, and other values give 0 when Equals holds and 1 otherwise. Any
		/// exception gives 1, so CompareValues(5, "5", null, false) returns 1 because
		/// Int32.CompareTo throws for a string. A supplied comparer receives the original
		/// arguments, DBNull included.
		/// </summary>
		public static int CompareValues(object first, object second, IComparer comparer, bool ignoreCase)
		{
			int result = 0;
			try
			{
				if (comparer == null)
				{
					if (first == System.DBNull.Value)
					{
						first = null;
					}
					if (second == System.DBNull.Value)
					{
						second = null;
					}
					if (first is string && second is string)
					{
						result = string.Compare((string)first, (string)second, ignoreCase, System.Globalization.CultureInfo.InvariantCulture);
					}
					else
					{
						if (first != null)
						{
							if (second != null)
							{
								if (first is System.IComparable)
								{
									result = ((System.IComparable)first).CompareTo(second);
								}
								else
								{
									if (first.Equals(second))
									{
										result = 0;
									}
									else
									{
										result = 1;
									}
								}
							}
							else
							{
								result = 1;
							}
						}
						else
						{
							if (second != null)
							{
								result = -1;
							}
						}
					}
				}
				else
				{
					result = comparer.Compare(first, second);
				}
			}
			catch
			{
				result = 1;
			}
			return result;
		}

		public static string GetNoticeText(System.Web.UI.WebControls.WebControl control, string key, string text)
		{
			string notice = string.Empty;
			notice = text;
			return notice;
		}

		/// <summary>
		/// Returns an empty string unless the licence is present, c or b() is true, and the control
		/// is not in design mode, where having no Site counts as not design mode. When b() is true
		/// and the checks on a() fail, text is returned only when the current second is 0, 15, 30
		/// or 45.
		/// </summary>
		public static string GetNoticeText(System.Web.UI.WebControls.WebControl control, string key, Janus.Web.UI.UIBarsLicenseProvider.r license)
		{
			string notice = string.Empty;
			if (license != null)
			{
				if (license.c || license.b())
				{
					if (control.Site == null || !control.Site.DesignMode)
					{
						if (license.b())
						{
							if (license.a().c() && !license.a().f && license.a().e())
							{
								notice = Janus.Web.UI.Internal.JNSS.GetNoticeText(control, key, license.a().b());
							}
							else
							{
								if (System.DateTime.Now.Second % 15 == 0)
								{
									notice = Janus.Web.UI.Internal.JNSS.GetNoticeText(control, key, license.a().b());
								}
							}
						}
						else
						{
							notice = Janus.Web.UI.Internal.JNSS.GetNoticeText(control, key, license.hb);
						}
					}
				}
			}
			return notice;
		}

		public JNSS()
		{
		}
	}
}
