/*
 * Exposes the three panel events through the Control's shared EventHandlerList, keyed by the
 * static objects declared with the fields, so a control with no subscribers stores no delegates.
 * The mouse handlers find the panel, wrap it in StatusBarEventArgs and call the protected On
 * methods. Derived classes can override those methods to act before the subscribers are called, or
 * instead of them.
 */
namespace Janus.Windows.UI.StatusBar
{
	using System.ComponentModel;
	
	/// <summary>
	/// Represents a container for panels that display information.
	/// </summary>
	partial class UIStatusBar : System.Windows.Forms.Control, Janus.Windows.UI.Internal.IFormatStyleOwner, System.Windows.Forms.IMessageFilter
	{
		#region PanelHover

		/// <summary>
		/// Occurs when the mouse pointer hovers over one of the panels.
		/// </summary>
		[Description("Occurs when the mouse pointer hovers over one of the panels.")]
		public event StatusBarEventHandler PanelHover 
		{
			// AddHandler combines delegates under the key, so all subscribers are called, in the
			// order they subscribed.
			add { base.Events.AddHandler(_PanelHover, value); }
			remove { base.Events.RemoveHandler(_PanelHover, value); }
		}

		/// <summary>
		/// Raises the <see cref="PanelHover"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPanelHover(StatusBarEventArgs e)
		{
			// The list returns null when nothing is subscribed, hence the check before invoking.
			StatusBarEventHandler handler = (StatusBarEventHandler)Events[_PanelHover];
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region PanelClick

		/// <summary>
		/// Occurs when the user clicks on one of the panels.
		/// </summary>
		[Description("Occurs when the user clicks on one of the panels.")]
		public event StatusBarEventHandler PanelClick 
		{
			// This must be the same static key that OnPanelClick reads, or handlers would be
			// stored where they are never looked up.
			add { base.Events.AddHandler(_PanelClick, value); }
			remove { base.Events.RemoveHandler(_PanelClick, value); }
		}

		/// <summary>
		/// Raises the <see cref="PanelClick"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPanelClick(StatusBarEventArgs e)
		{
			StatusBarEventHandler handler = (StatusBarEventHandler)Events[_PanelClick];
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region PanelDoubleClick

		/// <summary>
		/// Occurs when a panel is double-clicked.
		/// </summary>
		[Description("Occurs when a panel is double-clicked.")]
		public event StatusBarEventHandler PanelDoubleClick 
		{
			add { base.Events.AddHandler(_PanelDoubleClick, value); }
			remove { base.Events.RemoveHandler(_PanelDoubleClick, value); }
		}

		/// <summary>
		/// Raises the <see cref="PanelDoubleClick"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPanelDoubleClick(StatusBarEventArgs e)
		{
			StatusBarEventHandler handler = (StatusBarEventHandler)Events[_PanelDoubleClick];
			if (handler != null)
				handler(this, e);
		}

		#endregion
	}
}
