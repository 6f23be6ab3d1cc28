/*
 * Keeps an ordered list of ButtonItem objects whose m_row fields mirror their list positions. The
 * constructor decides once whether items will be bound to an IControlItemHost or to a plain
 * control, and Add and Insert wire each new item to match. Remove, Clear and OnRemoveComplete
 * detach items and break the link between each CommandButtonItem and its command. Lookups are
 * offered by command, by tab page and by row number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
    internal class ButtonItemCollection : System.Collections.CollectionBase
    {
		private IControlItemHost m_owner;
        private System.Windows.Forms.Control m_parentControl;
        internal ButtonItemCollection(System.Windows.Forms.Control parentControl)
        {
            // A IControlItemHost parent becomes the owner; any other control is kept only as a plain parent
            // control.
            if (parentControl is IControlItemHost)
            {
                m_owner = parentControl as IControlItemHost;
            }
            else
            {
                m_parentControl = parentControl;
            }
        }

		public void Add(ButtonItem item)
		{
			// The owner wins. The else branch only rewrites the parent control of an item that
			// already has one, so an item with no parent control stays without one.
			if (m_owner != null)
			{
				item.m_owner = m_owner;
			}
			else if (item.ParentControl != null)
			{
				item.ParentControl = m_parentControl;
			}
			// Add appends, so the row is the index the item is about to take. For example, the
			// third item added gets row 2.
			item.m_row = List.Count;
			List.Add(item);
		}

        public void Insert(int index, ButtonItem item)
        {
            // Indexes past the end are turned into an append. For example, index 9 in a list of 3
            // becomes 3.
            if (index > List.Count)
            {
                index = List.Count;
            }
            if (m_owner != null)
            {
                item.m_owner = m_owner;
            }
            else if (item.ParentControl != null)
            {
                item.ParentControl = m_parentControl;
            }
            List.Insert(index, item);
            // Inserting shifts every later item, so all rows are renumbered.
            UpdateRows();
        }

        public System.Int32 IndexOf(ButtonItem item)
        {
            return List.IndexOf(item);
        }

        public void Remove(ButtonItem item)
        {
            if (List.Contains(item))
            {
                // The item is detached before removal. List.Remove then runs OnRemoveComplete,
                // which unlinks the command and renumbers the remaining rows.
                item.ParentControl = null;
                item.m_owner = null;
                item.m_row = -1;
                List.Remove(item);
            }
        }

        /// <summary>
        /// Hides CollectionBase.Clear. List.Clear does not call OnRemoveComplete, so command links
        /// are broken here instead. Only CommandButtonItem entries that have a command are touched,
        /// and m_row and m_owner are left as they were.
        /// </summary>
        public new void Clear()
        {
			CommandButtonItem temp;
            foreach (ButtonItem tbi in List)
            {
				temp = tbi as CommandButtonItem;
                if (temp != null)
                {
					if (temp.Command != null)
					{
						((ButtonItem) temp).ParentControl = null;
						temp.Command.ol = null;
					}
                }
            }
            List.Clear();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            // value is the item that was just removed.
            CommandButtonItem temp = value as CommandButtonItem;
            if (temp != null)
            {
				if (temp.Command != null)
				{
					temp.Command.ol = null;
				}
            }
            UpdateRows();
        }

        private void UpdateRows()
        {
            // Goes through InnerList, so the renumbering raises no per-item collection notices.
            for (int i = 0; i < Count; i++)
            {
                ((ButtonItem) InnerList[i]).m_row = i;
            }
        }

        public CommandButtonItem GetCommandItem(System.Int32 index)
        {
            return (CommandButtonItem) List[index];
        }

        public CommandButtonItem this[Janus.Windows.UI.CommandBars.UICommand command]
        {
            get
            {
                // Returns the first item whose command equals the argument, or null when none
                // matches.
                foreach (CommandButtonItem sb in List)
                {
                    if (sb.Command.Equals(command))
                    {
                        return sb;
                    }
                }

                return null;
            }
        }

		public JNSDM this[Janus.Windows.UI.Tab.UITabPage tabPage]
        {
            get
            {
                foreach (JNSDM sb in List)
                {
                    if (sb.a().Equals(tabPage))
                    {
                        return sb;
                    }
                }

                return null;
            }
        }

        public ButtonItem this[System.Int32 row]
        {
            get
            {
                // First looks for an item whose m_row matches. Only when none does is the row used
                // as a list index, and an out-of-range index then throws. Because rows are kept in
                // step with positions, both paths normally find the same item.
                foreach (ButtonItem sb in List)
                {
                    if (sb.m_row == row)
                    {
                        return sb;
                    }
                }

                return (ButtonItem) List[row];
            }
        }

        public System.Boolean Contains(ButtonItem item)
        {
            return List.Contains(item);
        }

    }
}
