using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Design;
using System.Security.Permissions;
using Janus.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.Common;
using System.Configuration;
using Janus.Windows.Common.Layouts;
using System.Runtime.Versioning;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
        /// <summary>
        /// Chooses between two GetImage indexes depending on whether edit controls are themed; the
        /// indexes are passed through unchanged.
        /// </summary>
        internal Image GetButtonImage()
        {
            if (IsThemeEnabled(ThemedArea.EditControls))
                return GetImage(14);
            return GetImage(2);
        }
	}
}
