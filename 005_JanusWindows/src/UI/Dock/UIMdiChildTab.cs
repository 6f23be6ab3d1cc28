// The tab of one MDI child form in a UIMdiTabGroup: no part defines it. Written from its callers
// (UIMdiTabGroupManager, MdiTabInfo, the MDI tab event args, the painters).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
	public class UIMdiChildTab
	{
		private Form _form;

		internal UIMdiChildTab(Form form)
		{
			this._form = form;
		}

		public Form Form
		{
			get { return this._form; }
		}
	}
}
