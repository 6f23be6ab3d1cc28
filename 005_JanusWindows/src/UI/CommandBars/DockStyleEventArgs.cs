using System;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Contains the event data of a DockStyleChanged event.
	/// </summary>
    public class DockStyleEventArgs : EventArgs
    {
		/// <summary>
		/// Holds the dock style before and after the change. Both are fixed once the event data is
		/// built.
		/// </summary>
		BarsDockStyle prevDockStyle, dockStyle;

		internal DockStyleEventArgs(BarsDockStyle prevDockStyle, BarsDockStyle dockStyle)
		{
			this.prevDockStyle = prevDockStyle;
			this.dockStyle = dockStyle;
		}


		/// <summary>
		/// The previous dock style
		/// </summary>
		public BarsDockStyle PreviousDockStyle
		{
			get { return prevDockStyle; }
		}

		/// <summary>
		/// The current dock style
		/// </summary>
		public BarsDockStyle DockStyle
		{
			get { return dockStyle; }
		}
    }
}
