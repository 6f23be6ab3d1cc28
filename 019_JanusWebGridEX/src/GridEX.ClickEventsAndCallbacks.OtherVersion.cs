using System;
using System.IO;
using System.Text;
using System.Data;
using System.Security;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Xsl;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Util;
using Janus.Web;
using Janus.Web.Common;
using Janus.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
        internal string bdf(string argument)
        {
            return this.b(argument, true);
        }

        internal string bdl()
        {
            this.bda();
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            HtmlTextWriter hw = new HtmlTextWriter(sw);
            this.RenderControl(hw);
            return sb.ToString();
        }
	}
}
