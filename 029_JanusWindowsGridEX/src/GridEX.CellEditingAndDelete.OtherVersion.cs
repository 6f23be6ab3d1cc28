using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using Janus.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		private void OnControlEnter(System.Object sender, System.EventArgs e)
		{
			F();
		}

		private void OnControlLeave(System.Object sender, System.EventArgs e)
		{
			G();
		}
	}
}
