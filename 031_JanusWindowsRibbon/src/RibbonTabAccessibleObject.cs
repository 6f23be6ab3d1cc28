/*
 * The accessible object of a ribbon tab (the backstage menu's tab in the tab row): a page tab named
 * by the tab's text, whose default action opens the backstage.
 */
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class RibbonTabAccessibleObject : AccessibleObject
    {
        private readonly BackstageMenu tab;

        public RibbonTabAccessibleObject(BackstageMenu tab)
        {
            this.tab = tab;
        }

        public override string Name
        {
            get { return this.tab.Text; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.PageTab; }
        }

        public override AccessibleObject Parent
        {
            get { return this.tab.Ribbon != null ? this.tab.Ribbon.AccessibilityObject : null; }
        }

        public override void DoDefaultAction()
        {
            this.tab.DropDown();
        }
    }
}
