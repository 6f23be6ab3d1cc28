using System;

namespace Janus.Web.UI.Dock
{
	/// <summary>
	/// Argument to a Docking Panel action event (close, hide, showpanel,...)
	/// </summary>
	public class PanelActionEventArgs : EventArgs
	{
		private UIPanelBase mPanel;

		/// <summary>
		/// Create a new PanelActionEventArgs object.
		/// </summary>
		/// <param name="panel">
		/// The focus of the event.
		/// </param>
		internal PanelActionEventArgs(UIPanelBase panel)
		{
			this.mPanel = panel;
		}

		/// <summary>
		/// Get the panel that was the focus of the event.
		/// </summary>
		public UIPanelBase Panel
		{
			get
			{
				return this.mPanel;
			}
		}
	}
}
