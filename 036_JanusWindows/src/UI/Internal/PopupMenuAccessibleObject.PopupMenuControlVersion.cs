/*
 * Presents a PopupMenuControl to accessibility clients as a read-only popup menu. Its children are
 * the menu's items, and each item supplies its own accessible object.
 */
#region

using System;
using System.Windows.Forms;

#endregion

namespace Janus.Windows.UI.Internal
{
    internal class PopupMenuAccessibleObject : Control.ControlAccessibleObject
    {
        private readonly PopupMenuControl menu;

        public PopupMenuAccessibleObject(PopupMenuControl puMenu)
            : base(puMenu)
        {
            menu = puMenu;
        }

        public override AccessibleRole Role => AccessibleRole.MenuPopup;

        public override AccessibleStates State => AccessibleStates.ReadOnly;

        public override int GetChildCount()
        {
            return menu.Items.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            // An index outside 0..Count-1 falls back to the menu's own accessible object rather
            // than null. For example, with 3 items, index 3 or -1 returns the menu's object.
            if (index >= 0 && index < menu.Items.Count)
                return ((MenuItemBase)menu.Items.GetItem(index)).GetAccessibleObject();
            return menu.AccessibilityObject;
        }
    }
}
