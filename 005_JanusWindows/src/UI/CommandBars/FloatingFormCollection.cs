// FloatingFormCollection: the manager's list of floating bar windows (FloatingForm), looked up by their bar's key.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;
namespace Janus.Windows.UI.CommandBars
{
    [DefaultMember("Item")]
    internal class FloatingFormCollection : CollectionBase
    {
        private UICommandManager commandManager = null;

        internal FloatingFormCollection(UICommandManager commandManager)
        {
            this.commandManager = commandManager;
        }

        public void a(FloatingForm container)
        {
            base.List.Add(container);
        }

        /// <summary>
        /// Removing a window that is not in the list is ignored instead of throwing.
        /// </summary>
        public void b(FloatingForm container)
        {
            if (base.List.Contains(container))
                base.List.Remove(container);
        }

        /// <summary>
        /// Returns the first window whose key matches, ignoring case under the invariant culture,
        /// or null when none does.
        /// </summary>
        public FloatingForm a(string key)
        {
            foreach (FloatingForm commandBarContainer in this)
                if (String.Compare(commandBarContainer.d().Key, key, true, CultureInfo.InvariantCulture) == 0)
                    return commandBarContainer;

            return null;
        }
    }
}
