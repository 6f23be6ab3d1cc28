// A docking panel.
using System;
using System.ComponentModel;

namespace Janus.Windows.UI.Dock
{
	public class UIPanel : UIPanelBase
	{
		public UIPanel()
		{
		}

		public UIPanel(string text) : this()
		{
			this.Text = text;
		}
	}
}
