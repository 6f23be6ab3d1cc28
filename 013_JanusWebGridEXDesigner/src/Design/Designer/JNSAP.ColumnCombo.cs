// The web multi-column combo of JNSAP (moved out of JNSAP.cs): a field and accessor of another version that
// nothing reads; its type exists in no part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.EditControls;
using Janus.Web.GridEX.Designer.Internal;
using System.Web.UI.Design;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	internal partial class JNSAP
	{
		private Janus.Web.GridEX.EditControls.MultiColumnCombo multiColumnCombo;

		internal Janus.Web.GridEX.EditControls.MultiColumnCombo ColumnCombo
		{
			get {return multiColumnCombo;}
			set {multiColumnCombo = value;}
		}
	}
}
