using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Janus.Data;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using DictionaryEntry = System.Collections.DictionaryEntry;
using System.Security.Permissions;
using Janus.Windows.Common.Layouts;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
        /// <summary>
        /// Besides the relayout, accessibility clients are told the rows were reordered when agc is
        /// set.
        /// </summary>
        internal void aM()
        {
            Relayout();
            if (agc != null)
                agc.NotifyClients(AccessibleEvents.Reorder);
        }
	}
}
