/*
 * Exposes a JNSDI popup menu to accessibility clients as a read-only menu popup whose children
 * come from the menu's cof collection.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Internal
{
    internal class PopupMenuAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
    {
        private JNSDI popupMenu;
        public PopupMenuAccessibleObject(JNSDI puMenu) : base(puMenu)
        {
            popupMenu = puMenu;
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get
            {
                return System.Windows.Forms.AccessibleRole.MenuPopup;
            }
        }

        public override System.Windows.Forms.AccessibleStates State
        {
            get
            {
                return System.Windows.Forms.AccessibleStates.ReadOnly;
            }
        }

        /// <summary>
        /// Matches cof.Count, so valid child indexes run from 0 to Count minus 1.
        /// </summary>
        public override int GetChildCount()
        {
            return popupMenu.cof.Count;
        }

        public override System.Windows.Forms.AccessibleObject GetChild(int index)
        {
            if (index >= 0 && index < popupMenu.cof.Count)
            {
                // Each item is cast to JNSAG, and the object its a() returns becomes the child.
                return ((JNSAG)popupMenu.cof.a(index)).a();
            }
            // An out-of-range index, such as -1 or Count, returns the menu's own accessibility
            // object instead of null.
            return this.popupMenu.AccessibilityObject;
        }
    }
}
