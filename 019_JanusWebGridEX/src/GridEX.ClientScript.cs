using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Resources;
using System.Text;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Janus.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	public partial class GridEX : DataBoundControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler, IJanusXmlLayoutsSupport
	{
		internal static string EncodeScriptStringLiteral(string value)
		{
			// Null and empty input both yield an empty string, so callers never get null back.
			if (string.IsNullOrEmpty(value)) return string.Empty;
			StringBuilder encoded = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				switch (c)
				{
					case '\\': encoded.Append("\\\\"); break;
					case '"': encoded.Append("\\\""); break;
					case '\'': encoded.Append("\\'"); break;
					case '\r': encoded.Append("\\r"); break;
					case '\n': encoded.Append("\\n"); break;
					case '\t': encoded.Append("\\t"); break;
					default:
						if (c < ' ' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
						{
							encoded.AppendFormat("\\u{0:x4}", (int)c);
						}
						else
						{
							encoded.Append(c);
						}
						break;
				}
			}
			return encoded.ToString();
		}
	}
}
