/*
 * Holds one key tip shown over the ribbon: its letters, the command object and layout item it
 * stands for, the KeyTipWindow that shows it, and whether it can be used. Everything is fixed by
 * the constructor except KeyTip, which can be replaced later.
 */
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class KeyTipItem
    {
        private string keyTip;
        private object command;
        private KeyTipWindow toolTip;
        private bool isEnabled;
        private LayoutItem layoutItem;

        public KeyTipItem(string keyTip, object command, LayoutItem layoutItem, KeyTipWindow toolTip, bool enabled)
        {
            this.keyTip = keyTip;
            this.command = command;
            this.toolTip = toolTip;
            this.isEnabled = enabled;
            this.layoutItem = layoutItem;
        }

        /// <summary>
        /// Does nothing when no window was given; the reference to the destroyed window is kept.
        /// </summary>
        public void ReleaseToolTip()
        {
            if (this.toolTip != null)
            {
                this.toolTip.Destroy();
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
        }

        public string KeyTip
        {
            get
            {
                return this.keyTip;
            }
            set
            {
                this.keyTip = value;
            }
        }

        public object Command
        {
            get
            {
                return this.command;
            }
        }

        public LayoutItem LayoutItem
        {
            get
            {
                return this.layoutItem;
            }
        }

        public KeyTipWindow ToolTip
        {
            get
            {
                return this.toolTip;
            }
        }
    }
}
