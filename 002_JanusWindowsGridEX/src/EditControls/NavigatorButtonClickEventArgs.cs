/*
 * Carries the clicked button to ButtonClick handlers, turning the 0 to 4 button index into a
 * NavigatorButton value.
 */
using System;

namespace Janus.Windows.GridEX.EditControls
{
    internal class NavigatorButtonClickEventArgs : EventArgs
    {
        private readonly NavigatorButton button;

        internal NavigatorButtonClickEventArgs(int buttonIndex)
        {
            button = (NavigatorButton)buttonIndex;
        }
        public NavigatorButton Button
        {
            get
            {
                return button;
            }
        }
    }
}
