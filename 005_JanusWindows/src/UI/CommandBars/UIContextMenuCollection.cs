/*
 * Holds the context menus that belong to one command manager and keeps each menu's index field
 * equal to its position in the list. Public additions go through the base list, so OnInsert checks
 * ownership, and OnInsertComplete renumbers the menus and tells the manager. Removals renumber the
 * menus the same way and also notify the manager. The layout interface writes each menu under its
 * key. Deserialize appends menus straight to the inner list, which skips these hooks.
 */
namespace Janus.Windows.UI.CommandBars
{
    using System;
    using System.Collections;
    using System.Globalization;
    using Janus.Windows.Common.Layouts;
    using Janus.Windows.UI;

    public class UIContextMenuCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Owner that Add and CheckValue compare against and that the insert and remove hooks
        /// notify.
        /// </summary>
        internal UICommandManager commandManager = null;

        internal UIContextMenuCollection(UICommandManager commandManager)
        {
            this.commandManager = commandManager;
        }

        public bool Contains(UIContextMenu contextMenu)
        {
            return base.List.Contains(contextMenu);
        }

        public int IndexOf(UIContextMenu contextMenu)
        {
            return base.List.IndexOf(contextMenu);
        }

        public UIContextMenu this[int index]
        {
            get
            {
                return (UIContextMenu) base.List[index];
            }
        }

        public void AddRange(UIContextMenu[] contextMenus)
        {
            foreach (UIContextMenu menu in contextMenus)
            {
                this.Add(menu);
            }
        }

        /// <summary>
        /// A duplicate is ignored only when the manager is null or in design mode; otherwise it
        /// throws. A new menu is rejected only if it already names a different manager.
        /// </summary>
        public void Add(UIContextMenu contextMenu)
        {
            if (base.List.Contains(contextMenu))
            {
                if ((this.commandManager != null) && !this.commandManager.IsInDesignMode())
                {
                    throw new InvalidOperationException(StringDecoder.Decode("ᒽᓑᓎᒉᒾᒲᒬᓘᓗᓝᓎᓡᓝᒶᓎᓗᓞᒉᓒᓜᒉᓊᓕᓛᓎᓊᓍᓢᒉᓒᓗᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗ"));
                }
            }
            else
            {
                if ((contextMenu.CommandManager != null) && (contextMenu.CommandManager != this.commandManager))
                {
                    throw new InvalidOperationException(StringDecoder.Decode("ᒽᓑᓎᒉᒾᒲᒬᓘᓗᓝᓎᓡᓝᒶᓎᓗᓞᒉᓌᓊᓗᒉᓗᓘᓝᒉᓋᓎᓕᓘᓐᒉᓝᓘᒉᓝᓠᓘᒉᓍᓒᓏᓏᓎᓛᓎᓗᓝᒉᒬᓘᓖᓖᓊᓗᓍᒶᓊᓗᓊᓐᓎᓛ"));
                }
                base.List.Add(contextMenu);
            }
        }

        public void Remove(UIContextMenu contextMenu)
        {
            base.List.Remove(contextMenu);
        }

        public void RemoveAt(int index)
        {
            // Goes through Remove, so removing by position runs the same hooks and renumbering as
            // removing by reference.
            this.Remove(this[index]);
        }

        public UIContextMenu this[string key]
        {
            get
            {
                CultureInfo invariantCulture = CultureInfo.InvariantCulture;
                foreach (UIContextMenu menu in base.List)
                {
                    // Comparison ignores case under the invariant culture, so keys "File" and
                    // "FILE" match, and the first match in list order wins.
                    if (string.Compare(menu.Key, key, true, invariantCulture) == 0)
                    {
                        return menu;
                    }
                }
                // Unlike FindByKey, which returns null for an unknown key, the indexer throws.
                throw new ArgumentOutOfRangeException(StringDecoder.Decode("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓘᓋᓓᓎᓌᓝᒉᓠᓒᓝᓑᒉᒐ") + key + StringDecoder.Decode("ᒐᒉᓔᓎᓢᒉᓒᓗᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ"));
            }
        }

        internal UIContextMenu FindByKey(string key)
        {
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;
            foreach (UIContextMenu menu in base.List)
            {
                if (string.Compare(menu.Key, key, true, invariantCulture) == 0)
                {
                    return menu;
                }
            }
            return null;
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int num = 0;
            // Reads numbered entries 0, 1, 2 and so on until the reader returns null, so a gap
            // ends the loop. If entries 0–2 exist and 3 does not, three menus result.
            for (PropertyValue value2 = reader[StringDecoder.Decode("ᒬᓘᓗᓝᓎᓡᓝᒶᓎᓗᓞ") + num]; value2 != null; value2 = reader[StringDecoder.Decode("ᒬᓘᓗᓝᓎᓡᓝᒶᓎᓗᓞ") + num])
            {
                UIContextMenu o = new UIContextMenu();
                // InnerList bypasses OnInsert and OnInsertComplete, so no ownership check or
                // manager notice runs here; the index is therefore set by hand before the
                // properties are read.
                base.InnerList.Add(o);
                o.index = num;
                num++;
                value2.DeserializeObject(o);
            }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return true;
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            UIContextMenu menu = (UIContextMenu) value;
            this.RefreshIndexes();
            // Renumbering happens before the manager is told, so the manager already sees the new
            // menu's final index.
            this.commandManager.OnContextMenuAdded(menu);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            UIContextMenu menu = (UIContextMenu) value;
            // Marks the removed menu as detached before the manager is notified. The remaining
            // menus are renumbered afterwards.
            menu.index = -1;
            this.commandManager.OnContextMenuRemove(menu);
            this.RefreshIndexes();
        }

        protected override void OnInsert(int index, object value)
        {
            this.CheckValue((UIContextMenu) value);
            base.OnInsert(index, value);
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            IEnumerator enumerator = this.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    UIContextMenu current = (UIContextMenu) enumerator.Current;
                    // Each menu is written under its own Key, so the key names the entry in the
                    // layout.
                    info.AddValue(current.Key, current);
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        public void Clear()
        {
            // Removes from the front one at a time so that each menu fires OnRemoveComplete and
            // the manager hears about every removal.
            while (base.Count > 0)
            {
                UIContextMenu contextMenu = (UIContextMenu) base.List[0];
                this.Remove(contextMenu);
            }
        }

        internal void RemoveAll()
        {
            // Empties the list without hooks, so the manager is not notified and the removed menus
            // keep their old index values.
            base.InnerList.Clear();
        }

        internal void CheckValue(UIContextMenu cm)
        {
            // Throws only when both managers are set and they differ. A null on either side
            // passes.
            if ((cm.CommandManager != null) && (this.commandManager != null) && (cm.CommandManager != this.commandManager))
            {
                throw new InvalidOperationException(StringDecoder.Decode("ᒽᓘᒉᓊᓍᓍᒉᓝᓑᓎᒉᒾᒲᒬᓘᓗᓝᓎᓡᓝᒶᓎᓗᓞᒉᓢᓘᓞᒉᓖᓞᓜᓝᒉᓏᓒᓛᓜᓝᒉᓛᓎᓖᓘᓟᓎᒉᓒᓝᒉᓏᓛᓘᓖᒉᓒᓝᒉᓌᓞᓛᓛᓎᓗᓝᒉᒬᓘᓖᓖᓊᓗᓍᒶᓊᓗᓊᓐᓎᓛ"));
            }
        }

        internal void RefreshIndexes()
        {
            for (int i = 0; i < base.Count; i++)
            {
                // Example: removing b from [a, b, c] gives c the index 1.
                this[i].index = i;
            }
        }
    }
}
