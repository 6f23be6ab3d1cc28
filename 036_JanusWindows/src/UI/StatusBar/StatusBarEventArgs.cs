/*
 * Carries the panel an event concerns, set once by the internal constructor and read through
 * Panel.
 */
namespace Janus.Windows.UI.StatusBar
{
	public class StatusBarEventArgs
	{
		private UIStatusBarPanel panel;


		internal StatusBarEventArgs(UIStatusBarPanel panel)
		{
			this.panel = panel;
		}


		public UIStatusBarPanel Panel
		{
			get
			{
				return this.panel;
			}
		}
	}
}
