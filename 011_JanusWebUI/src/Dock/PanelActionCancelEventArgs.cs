/*
 * Carries the panel a cancelable action applies to and a Cancel flag. The flag starts false and
 * changes only through its setter, and because the constructor is internal, only this library
 * creates instances.
 */
namespace Janus.Web.UI.Dock
{
    /// <summary>
    /// Provides data for a cancelable panel action.
    /// </summary>
    public class PanelActionCancelEventArgs
    {
        private UIPanelBase panel;
        private bool cancel;

        internal PanelActionCancelEventArgs(UIPanelBase panel)
        {
            this.panel = panel;
        }

        /// <summary>
        /// Gets the panel the action applies to.
        /// </summary>
        public UIPanelBase Panel
        {
            get { return this.panel; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to cancel this operation.
        /// </summary>
        public bool Cancel
        {
            get { return this.cancel; }
            set { this.cancel = value; }
        }
    }
}
