/*
 * Keeps the controls of a contextual ribbon tab and tells the owning tab after each insert or
 * removal, so the tab can attach or detach its event handlers for that control.
 */
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    public class ControlCollection : System.Collections.CollectionBase
    {
        private RibbonContextualTab ribbonContextualTab;

        internal ControlCollection(RibbonContextualTab ribbonTab)
        {
          this.ribbonContextualTab = ribbonTab;
        }

        public void Add(Control control)
        {
          this.List.Add((object) control);
        }

        public void Remove(Control control)
        {
          // A control that is not in the list is ignored.
          if (!this.Contains(control))
            return;
          this.List.Remove((object) control);
        }

        public bool Contains(Control control)
        {
          return this.List.Contains((object) control);
        }

        public Control this[int index]
        {
          get
          {
            return (Control) this.List[index];
          }
        }

        /// <summary>
        /// Runs after the item is stored, so the tab wires handlers only for controls actually in
        /// the collection.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
          Control control = (Control) value;
          this.ribbonContextualTab.AddEventControlHandler(control);
        }

        /// <summary>
        /// Runs after the item leaves the list, so the tab drops its handlers.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
          Control control = (Control) value;
          this.ribbonContextualTab.RemoveEventControlHandler(control);
        }
    }
}
