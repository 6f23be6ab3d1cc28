/*
 * Event data carrying a read-only expanded flag, exposed through IsExpanded.
 */
namespace Janus.Windows.EditControls
{
    using System;

    internal class ExpandedEventArgs : EventArgs
    {
        private readonly bool isExpanded;

        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }
        }
    }
}
