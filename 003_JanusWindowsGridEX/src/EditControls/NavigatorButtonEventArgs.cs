/*
 * Event data naming which navigator button was pressed; the constructor turns the button's integer
 * index straight into a NavigatorButton value.
 */
namespace Janus.Windows.GridEX.EditControls
{
    using System;

    internal class NavigatorButtonEventArgs : EventArgs
    {
        // Fields
        private readonly NavigatorButton button;

        // Methods
        internal NavigatorButtonEventArgs(int buttonIndex)
        {
            // The cast does no range check, so any integer is accepted as is.
            this.button = (NavigatorButton) buttonIndex;
        }

        // Properties
        public NavigatorButton Button
        {
            get
            {
                return this.button;
            }
        }
    }
}
