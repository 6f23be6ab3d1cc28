/*
 * A design-time user control that edits one collection through a list box, a property grid and a
 * toolbar. The collection can hold command bars, context menus, command categories, commands,
 * panels or tab pages. The collection arrives through Janusn.Value or the tab setter a(UITab);
 * LoadCollection records its kind, copies its entries into a working ArrayList and fills the list
 * box from that copy. Add, remove, clear and reorder act on the working list, and ApplyChanges
 * writes it back into the live collection by emptying and refilling it; most add paths and every
 * removal do this at once. Selecting a row shows its object in the property grid, and the toolbar
 * button states follow the selection. Changes reach the host through the DataChanged,
 * DisableCancel, SelectionChanged and ItemsChanged events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Design
{
	[ToolboxItem(false)]
	internal partial class Janusf : UserControl, Janusn
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Live collection being edited, set through Janusn.Value or a(UITab) and rewritten from
		/// items by the Apply methods.
		/// </summary>
		private ICollection collection;
		/// <summary>
		/// Chosen by LoadCollection from the runtime type of collection; it drives AddItem,
		/// ApplyChanges and which removals raise DisableCancel.
		/// </summary>
		private CollectionKind collectionKind;
        /// <summary>
        /// Read only by the double-click handler, which does nothing while this is null.
        /// </summary>
        private UICommandManager commandManager;
        /// <summary>
        /// Getter half of a tab accessor pair; it returns the UITab last passed to a(UITab).
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public UITab z()
        {
            return tab;
        }
        /// <summary>
        /// Setter half: it stores the tab and, when the tab is not null, switches editing to its
        /// TabPages and reloads the list. A null tab leaves collection and the list as they were.
        /// y() reads the tab stored here.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public void a(UITab value)
        {
            tab = value;
            if (tab != null)
            {
                collection = tab.TabPages;
                LoadCollection();
            }
        }
        private UIPanelManager panelManager;
		private ToolBar toolBar;
		private ToolBarButton addButton;
		private ToolBarButton removeButton;
		private ToolBarButton clearButton;
		private ToolBarButton separatorButton;
		private ToolBarButton upButton;
		private ToolBarButton downButton;
		private ImageList imageList;
		private ListBox itemsListBox;
		private Splitter splitter;
		private PropertyGrid propertyGrid;
		/// <summary>
		/// Working copy of collection in display order; list box row i always shows items[i]. Edits
		/// land here before ApplyChanges copies them back.
		/// </summary>
		private ArrayList items;
		/// <summary>
		/// Set through Janusn.Image; in this control it only decides the row height.
		/// </summary>
		private Image itemImage;
        private UITab tab;
        /// <summary>
        /// Bit mask checked by Janusn.a(ToolbarOptions); an option sharing no bit with it is
        /// reported as unavailable.
        /// </summary>
        private ToolbarOptions allowedOptions;
        /// <summary>
        /// Keys into base.Events for the SelectionChanged and ItemsChanged handler lists, created
        /// once in the static constructor.
        /// </summary>
        private static object SelectionChangedEvent;
        private static object ItemsChangedEvent;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private enum CollectionKind
        {
            None,
            CommandBars,
            ContextMenus,
            Categories,
            Commands,
            Panels,
            TabPages
        }
		/// <summary>
		/// Anything that is not an ICollection, null included, is rejected with ArgumentException;
		/// assigning the same reference again does not reload the list.
		/// </summary>
		object Janusn.Value
		{
			get
			{
				return collection;
			}
			set
			{
				if (!(value is ICollection))
				{
					throw new ArgumentException();
				}
				if (collection != value)
				{
					collection = (ICollection)value;
					LoadCollection();
				}
			}
		}
		/// <summary>
		/// Classifies collection by type and sets the first toolbar button's image for that kind.
		/// It then rebuilds items from the collection and selects the first row. A non-null
		/// collection of none of the listed types keeps the previous collectionKind.
		/// </summary>
		private void LoadCollection()
		{
			if (collection == null)
			{
				collectionKind = CollectionKind.None;
			}
			else
			{
				if (collection is UIPanelCollection)
				{
					collectionKind = CollectionKind.Panels;
					toolBar.Buttons[0].ImageIndex = 9;
				}
				else
				{
					if (collection is UICommandBarCollection)
					{
						collectionKind = CollectionKind.CommandBars;
						toolBar.Buttons[0].ImageIndex = 7;
					}
					else
					{
						if (collection is UICommandCollection)
						{
							collectionKind = CollectionKind.Commands;
							toolBar.Buttons[0].ImageIndex = 6;
						}
						else
						{
							if (collection is UICommandCategoryCollection)
							{
								collectionKind = CollectionKind.Categories;
								toolBar.Buttons[0].ImageIndex = 5;
							}
							else
							{
								if (collection is UIContextMenuCollection)
								{
									collectionKind = CollectionKind.ContextMenus;
									toolBar.Buttons[0].ImageIndex = 8;
								}
								else
								{
									if (collection is UITabPageCollection)
									{
										collectionKind = CollectionKind.TabPages;
										toolBar.Buttons[0].ImageIndex = 9;
									}
								}
							}
						}
					}
				}
			}
			// Filled in enumeration order, so positions in items match the order of the live
			// collection.
			items = new ArrayList(collection.Count);
			foreach (object obj in collection)
			{
				items.Add(obj);
			}
			RefreshList();
			// Selecting row 0 raises SelectedIndexChanged, which loads the property grid before
			// UpdateButtons runs.
			if (itemsListBox.Items.Count > 0)
			{
				itemsListBox.SelectedIndex = 0;
			}
			UpdateButtons();
		}
		/// <summary>
		/// Rebuilds every row from items, each labelled by GetItemText. Clearing the rows drops the
		/// selection, so callers that need it restore it afterwards.
		/// </summary>
		private void RefreshList()
		{
			// Rows are added with owner drawing off; owner drawing is switched back on once the
			// list is full, then the list is invalidated to repaint.
			itemsListBox.DrawMode = DrawMode.Normal;
			itemsListBox.Items.Clear();
			for (int i = 0; i < items.Count; i++)
			{
				itemsListBox.Items.Add(new NamedObject(items[i], GetItemText(i, items[i])));
			}
			itemsListBox.DrawMode = DrawMode.OwnerDrawFixed;
			itemsListBox.Invalidate();
		}
		/// <summary>
		/// Labels a row from the first of the Key, Name and CategoryName properties the item has,
		/// using a case-insensitive lookup. For index 2 with Key File the text is [2] - 'File'.
		/// With no such property or an empty value it falls back to the type name, e.g. [2] -
		/// {UICommandBar}.
		/// </summary>
		private string GetItemText(int index, object item)
		{
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(item).Find("Key", true);
			string name;
			if (propertyDescriptor == null)
			{
				propertyDescriptor = TypeDescriptor.GetProperties(item).Find("Name", true);
			}
			if (propertyDescriptor == null)
			{
				propertyDescriptor = TypeDescriptor.GetProperties(item).Find("CategoryName", true);
			}
			if (propertyDescriptor != null)
			{
				name = (string)propertyDescriptor.GetValue(item);
			}
			else
			{
				name = "";
			}
			if (name.Length > 0)
			{
				return string.Concat(new object[]
				{
					"[",
					index,
					"] - '",
					name,
					"'"
				});
			}
			return string.Concat(new object[]
			{
				"[",
				index,
				"] - {",
				item.GetType().Name,
				"}"
			});
		}
		/// <summary>
		/// Raised after every toolbar click and after every property grid edit.
		/// </summary>
		public event EventHandler DataChanged;
		/// <summary>
		/// Janusn.g and Janusn.h add and remove DataChanged handlers.
		/// </summary>
		void Janusn.g(EventHandler value)
		{
			this.DataChanged += value;
		}
		void Janusn.h(EventHandler value)
		{
			this.DataChanged -= value;
		}
		protected virtual void OnDataChanged(System.EventArgs e)
		{
			if (this.DataChanged != null)
			{
				this.DataChanged(this, e);
			}
		}
		/// <summary>
		/// Raised when a removal or a clear touches command bars, panels or context menus.
		/// </summary>
		public event EventHandler DisableCancel;
		void Janusn.a(EventHandler value)
		{
			this.DisableCancel += value;
		}
		void Janusn.b(EventHandler value)
		{
			this.DisableCancel -= value;
		}
		protected virtual void OnDisableCancel(System.EventArgs e)
		{
			if (this.DisableCancel != null)
			{
				this.DisableCancel(this, e);
			}
		}
		/// <summary>
		/// Janusn.a() gives the host the result of ApplyChanges.
		/// </summary>
		bool Janusn.a()
		{
			return ApplyChanges();
		}
		/// <summary>
		/// Row height is the font height plus 2, raised to the image height plus 2 when the image
		/// is taller. A 13-pixel font gives 15, and a 16-pixel image lifts that to 18.
		/// </summary>
		Image Janusn.Image
		{
			get
			{
				return itemImage;
			}
			set
			{
				itemImage = value;
				int num = (int)itemsListBox.Font.GetHeight() + 2;
				if (itemImage != null && itemImage.Height + 2 > num)
				{
					num = itemImage.Height + 2;
				}
				itemsListBox.ItemHeight = num;
				itemsListBox.Refresh();
			}
		}
		/// <summary>
		/// Writes items back with the routine for the current kind and returns its result. Panels
		/// go through s(). TabPages and None fall to the default case and return true without
		/// writing anything.
		/// </summary>
		internal bool ApplyChanges()
		{
			switch (collectionKind)
			{
			case CollectionKind.Panels:
				return s();
			case CollectionKind.Categories:
				return ApplyCategories();
			case CollectionKind.CommandBars:
				return ApplyCommandBars();
			case CollectionKind.Commands:
				return ApplyCommands();
			case CollectionKind.ContextMenus:
				return ApplyContextMenus();
			default:
				return true;
			}
		}
		/// <summary>
		/// Empties the category collection and re-adds the working list in order; no category is
		/// disposed on this path.
		/// </summary>
		private bool ApplyCategories()
		{
			UICommandCategoryCollection uICommandCategoryCollection = (UICommandCategoryCollection)collection;
			uICommandCategoryCollection.Clear();
			UICommandCategory[] value = new UICommandCategory[items.Count];
			items.CopyTo(value);
			uICommandCategoryCollection.AddRange(value);
			OnItemsChanged(System.EventArgs.Empty);
			return true;
		}
        /// <summary>
        /// Rebuilds the tab's pages from items. Every current page is remembered with pu set to
        /// null and e set to -1, and the collection is emptied through c(). Requires tab to have
        /// been set through a(UITab).
        /// </summary>
        internal bool y()
        {
            ArrayList arrayList = new ArrayList();
            UITabPageCollection uITabPageCollection = (UITabPageCollection)collection;
            foreach (UITabPage uITabPage2 in uITabPageCollection)
            {
                arrayList.Add(uITabPage2);
                uITabPage2.pu = null;
                uITabPage2.e = -1;
            }
            uITabPageCollection.c();

            
            UITabPage[] array = new UITabPage[this.items.Count];
            this.items.CopyTo(array);
            // SelectedTab is cleared before the pages are re-added from items in their new order.
            this.tab.SelectedTab = null;
            uITabPageCollection.AddRange(array);
            // A remembered page whose pu is still null after AddRange is treated as dropped: it is
            // removed from its Container, if it has one, and disposed. q() is then called on the
            // tab.
            foreach (UITabPage uITabPage3 in arrayList)
            {
                if (uITabPage3.pu == null)
                {
                    if (uITabPage3.Container != null)
                    {
                        uITabPage3.Container.Remove(uITabPage3);
                    }
                    uITabPage3.Dispose();
                }
            }
            this.tab.q();
            return true;
        }
        /// <summary>
        /// Same rebuild pattern. Each current menu gets auw = -1 and avb = null and is remembered,
        /// and the collection is emptied with c(). Items are re-added in order, and any remembered
        /// menu whose avb is still null afterwards is passed to avp.a.
        /// </summary>
        private bool ApplyContextMenus()
		{
			UIContextMenuCollection uIContextMenuCollection = (UIContextMenuCollection)collection;
			ArrayList arrayList = new ArrayList();
			foreach (UIContextMenu uIContextMenu in uIContextMenuCollection)
			{
				uIContextMenu.auw = -1;
				uIContextMenu.avb = null;
				arrayList.Add(uIContextMenu);
			}
			uIContextMenuCollection.c();
			UIContextMenu[] value = new UIContextMenu[items.Count];
			items.CopyTo(value);
			uIContextMenuCollection.AddRange(value);
			foreach (UIContextMenu obj in arrayList)
			{
				if (obj.avb == null)
				{
					uIContextMenuCollection.avp.a(obj);
				}
			}
			OnItemsChanged(System.EventArgs.Empty);
			return true;
		}
		/// <summary>
		/// Resets anw and anx on each bar and empties the collection with d(), then re-adds items
		/// in order. Remembered bars whose anx stayed null are passed to b on the command manager
		/// cast to Janusk.
		/// </summary>
		private bool ApplyCommandBars()
		{
			UICommandBarCollection uICommandBarCollection = (UICommandBarCollection)collection;
			ArrayList arrayList = new ArrayList();
			foreach (UICommandBar uICommandBar in uICommandBarCollection)
			{
				uICommandBar.anw = -1;
				uICommandBar.anx = null;
				arrayList.Add(uICommandBar);
			}
			uICommandBarCollection.d();
			UICommandBar[] value = new UICommandBar[items.Count];
			items.CopyTo(value);
			uICommandBarCollection.AddRange(value);
			foreach (UICommandBar obj in arrayList)
			{
				if (obj.anx == null)
				{
					((Janusk)uICommandBarCollection.CommandManager).b(obj);
				}
			}
			OnItemsChanged(System.EventArgs.Empty);
			return true;
		}
		/// <summary>
		/// Each command first gets Index -1 and a2 null. Under a UICommandManager owner the
		/// collection is emptied with i(), each command is re-added one by one with f(), and
		/// remembered commands whose a2 is still null are disposed. Under any other owner it is a
		/// plain Clear and AddRange with nothing disposed.
		/// </summary>
		private bool ApplyCommands()
		{
			UICommandCollection uICommandCollection = (UICommandCollection)collection;
			ArrayList arrayList = new ArrayList();
			foreach (UICommand uICommand in uICommandCollection)
			{
				uICommand.Index = -1;
				uICommand.a2 = null;
				arrayList.Add(uICommand);
			}
			if (uICommandCollection.owner is UICommandManager)
			{
				uICommandCollection.i();
			}
			else
			{
				uICommandCollection.Clear();
			}
			UICommand[] value = new UICommand[items.Count];
			items.CopyTo(value);
			if (uICommandCollection.owner is UICommandManager)
			{
				foreach (UICommand uICommand2 in value)
				{
					uICommandCollection.f(uICommand2);
				}
				foreach (UICommand uICommand3 in arrayList)
				{
					if (uICommand3.a2 == null)
					{
						uICommand3.Dispose();
					}
				}
			}
			else
			{
				uICommandCollection.AddRange(value);
			}
			OnItemsChanged(System.EventArgs.Empty);
			return true;
		}
		/// <summary>
		/// Reports whether a toolbar action is available. The option must share a bit with
		/// allowedOptions; then Clear needs at least one item, Remove needs a selection, MoveUp
		/// needs the selection at row 1 or later, and MoveDown is refused when the last row is
		/// selected. With three rows and row 2 selected, MoveDown is refused and MoveUp allowed.
		/// </summary>
		bool Janusn.a(ToolbarOptions option)
		{
			bool flag = (option & this.allowedOptions) != 0;
			if (flag)
			{
				switch (option)
				{
				case ToolbarOptions.Add | ToolbarOptions.Remove:
					break;
				case ToolbarOptions.Clear:
					if (this.items.Count == 0)
					{
						flag = false;
					}
					break;
				case ToolbarOptions.MoveDown:
					if (itemsListBox.SelectedIndex == itemsListBox.Items.Count - 1)
					{
						flag = false;
					}
					break;
				case ToolbarOptions.MoveUp:
					if (itemsListBox.SelectedIndex < 1)
					{
						flag = false;
					}
					break;
				case ToolbarOptions.Remove:
					if (itemsListBox.SelectedIndex == -1)
					{
						flag = false;
					}
					break;
				}
			}
			return flag;
		}
		/// <summary>
		/// With nothing in the property grid, Clear, Up, Down and Remove are all disabled; this
		/// method does not touch the Add button. Otherwise Remove needs a selected row that
		/// CanRemoveSelected allows, Clear follows CanRemoveAll, and Up and Down follow the
		/// selected position.
		/// </summary>
		private void UpdateButtons()
		{
			if (propertyGrid.SelectedObject == null)
			{
				clearButton.Enabled = false;
				downButton.Enabled = false;
				upButton.Enabled = false;
				removeButton.Enabled = false;
				return;
			}
			removeButton.Enabled = (itemsListBox.SelectedIndex != -1);
			if (removeButton.Enabled)
			{
				// CanRemoveSelected reads SelectedItem, so it is only consulted once a row is
				// known to be selected.
				removeButton.Enabled = CanRemoveSelected;
			}
			clearButton.Enabled = CanRemoveAll;
			downButton.Enabled = (itemsListBox.SelectedIndex < itemsListBox.Items.Count - 1);
			upButton.Enabled = (itemsListBox.SelectedIndex > 0);
		}
		/// <summary>
		/// False when items is empty. For commands, command bars and context menus it is false as
		/// soon as one entry of the live collection, not of items, has CanBeDeleted false. It is
		/// true for the other kinds.
		/// </summary>
		private bool CanRemoveAll
		{
			get
			{
	            if (this.items.Count == 0)
	            {
	                return false;
	            }
	            if (collection is UICommandCollection)
	            {
	                UICommandCollection uICommandCollection = (UICommandCollection)collection;
	                foreach (UICommand uICommand in uICommandCollection)
	                {
	                    if (!uICommand.CanBeDeleted)
	                    {
	                        return false;
	                    }
	                }
	                return true;
	            }
	            if (collection is UICommandBarCollection)
	            {
	                UICommandBarCollection uICommandBarCollection = (UICommandBarCollection)collection;
	                foreach (UICommandBar uICommandBar in uICommandBarCollection)
	                {
	                    if (!uICommandBar.CanBeDeleted)
	                    {
	                        return false;
	                    }
	                }
	                return true;
	            }
	            if (collection is UIContextMenuCollection)
	            {
	                UIContextMenuCollection uIContextMenuCollection = (UIContextMenuCollection)collection;
	                foreach (UIContextMenu uIContextMenu in uIContextMenuCollection)
	                {
	                    if (!uIContextMenu.CanBeDeleted)
	                    {
	                        return false;
	                    }
	                }
	            }
	            return true;
			}
        }
		/// <summary>
		/// Uses the selected item's CanBeDeleted for commands, command bars and context menus, and
		/// returns true for other kinds; it assumes a row is selected.
		/// </summary>
		private bool CanRemoveSelected
		{
			get
			{
				if (collection is UICommandCollection)
				{
					UICommand uICommand = (UICommand)((NamedObject)itemsListBox.SelectedItem).Object;
					return uICommand.CanBeDeleted;
				}
				if (collection is UICommandBarCollection)
				{
					UICommandBar uICommandBar = (UICommandBar)((NamedObject)itemsListBox.SelectedItem).Object;
					return uICommandBar.CanBeDeleted;
				}
				if (!(collection is UIContextMenuCollection))
				{
					return true;
				}
				UIContextMenu uIContextMenu = (UIContextMenu)((NamedObject)itemsListBox.SelectedItem).Object;
				return uIContextMenu.CanBeDeleted;
			}
		}
		/// <summary>
		/// Same pattern with CanBeEdited; the result enables or disables the whole property grid
		/// for the selected row.
		/// </summary>
		private bool CanEditSelected
		{
			get
			{
				if (collection is UICommandCollection)
				{
					UICommand uICommand = (UICommand)((NamedObject)itemsListBox.SelectedItem).Object;
					return uICommand.CanBeEdited;
				}
				if (collection is UICommandBarCollection)
				{
					UICommandBar uICommandBar = (UICommandBar)((NamedObject)itemsListBox.SelectedItem).Object;
					return uICommandBar.CanBeEdited;
				}
				if (!(collection is UIContextMenuCollection))
				{
					return true;
				}
				UIContextMenu uIContextMenu = (UIContextMenu)((NamedObject)itemsListBox.SelectedItem).Object;
				return uIContextMenu.CanBeEdited;
			}
		}
		/// <summary>
		/// Dispatches to the add routine for collectionKind; None does nothing.
		/// </summary>
		private void AddItem()
		{
			switch (collectionKind)
			{
			case CollectionKind.Panels:
				AddPanel();
				return;
			case CollectionKind.Categories:
				AddCategory();
				return;
			case CollectionKind.CommandBars:
				AddCommandBar();
				return;
			case CollectionKind.Commands:
				AddCommand();
				return;
			case CollectionKind.ContextMenus:
				AddContextMenu();
				return;
			case CollectionKind.TabPages:
				AddTabPage();
				return;
			default:
				return;
			}
		}
		/// <summary>
		/// Removes the selected object from items and keeps the same row index selected, or the new
		/// last row when the removed row was last. Removing index 2 of three rows selects index 1;
		/// removing index 0 selects the item that moved into index 0.
		/// </summary>
		private void RemoveSelectedItem()
		{
			if (itemsListBox.SelectedItem != null)
			{
				int selectedIndex = itemsListBox.SelectedIndex;
				object obj = ((NamedObject)itemsListBox.SelectedItem).Object;
				items.Remove(obj);
				RefreshList();
				if (selectedIndex < itemsListBox.Items.Count)
				{
					itemsListBox.SelectedIndex = selectedIndex;
				}
				else
				{
					itemsListBox.SelectedIndex = itemsListBox.Items.Count - 1;
					// With the list now empty no row can be selected, so the grid is cleared and
					// SelectionChanged is raised here directly.
					if (itemsListBox.SelectedIndex == -1)
					{
						propertyGrid.SelectedObject = null;
						OnSelectionChanged(System.EventArgs.Empty);
					}
				}
				if (collectionKind == CollectionKind.CommandBars || collectionKind == CollectionKind.Panels || collectionKind == CollectionKind.ContextMenus)
				{
					OnDisableCancel(System.EventArgs.Empty);
				}
				// The removal is written to the live collection at once.
				ApplyChanges();
				OnItemsChanged(System.EventArgs.Empty);
			}
		}
		/// <summary>
		/// Empties the working list and the grid, then writes the empty list through ApplyChanges.
		/// Here DisableCancel is raised after applying, whereas RemoveSelectedItem raises it
		/// before.
		/// </summary>
		private void ClearItems()
		{
			items.Clear();
			RefreshList();
			propertyGrid.SelectedObject = null;
			OnSelectionChanged(System.EventArgs.Empty);
			ApplyChanges();
			if (collectionKind == CollectionKind.CommandBars || collectionKind == CollectionKind.Panels || collectionKind == CollectionKind.ContextMenus)
			{
				OnDisableCancel(System.EventArgs.Empty);
			}
			OnItemsChanged(System.EventArgs.Empty);
		}
		/// <summary>
		/// Reordering changes only items and the list; the live collection sees the new order on
		/// the next ApplyChanges.
		/// </summary>
		private void MoveSelectedUp()
		{
			MoveUp(itemsListBox.SelectedIndex);
		}
		private void MoveSelectedDown()
		{
			MoveDown(itemsListBox.SelectedIndex);
		}
		/// <summary>
		/// Janusn.c and Janusn.d, and Janusn.e and Janusn.f, add and remove SelectionChanged and
		/// ItemsChanged handlers in base.Events under the static keys.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		void Janusn.c(EventHandler value)
		{
			base.Events.AddHandler(Janusf.SelectionChangedEvent, value);
		}
		[System.Runtime.CompilerServices.SpecialName]
		void Janusn.d(EventHandler value)
		{
			base.Events.RemoveHandler(Janusf.SelectionChangedEvent, value);
		}
		[System.Runtime.CompilerServices.SpecialName]
		void Janusn.e(EventHandler value)
		{
			base.Events.AddHandler(Janusf.ItemsChangedEvent, value);
		}
		[System.Runtime.CompilerServices.SpecialName]
		void Janusn.f(EventHandler value)
		{
			base.Events.RemoveHandler(Janusf.ItemsChangedEvent, value);
		}
		private void OnItemsChanged(System.EventArgs e)
		{
			EventHandler eventHandler = base.Events[Janusf.ItemsChangedEvent] as EventHandler;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}
		private void OnSelectionChanged(System.EventArgs e)
		{
			// Button states are refreshed before handlers run, so a handler sees the toolbar
			// already updated.
			UpdateButtons();
			EventHandler eventHandler = base.Events[Janusf.SelectionChangedEvent] as EventHandler;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}
		/// <summary>
		/// Swaps the entries at index and index-1, then re-selects the moved entry; index 0 or -1
		/// does nothing. Moving index 2 swaps it with index 1 and selects 1.
		/// </summary>
		private void MoveUp(int index)
		{
			if (index > 0)
			{
				object value = items[index];
				int num = index - 1;
				items[index] = items[num];
				items[num] = value;
				RefreshList();
				itemsListBox.SelectedIndex = num;
				itemsListBox.Refresh();
			}
		}
		/// <summary>
		/// Mirror of MoveUp: moving index 1 of three swaps it with index 2 and selects 2, while the
		/// last index does nothing.
		/// </summary>
		private void MoveDown(int index)
		{
			if (index < items.Count - 1)
			{
				object value = items[index];
				int num = index + 1;
				items[index] = items[num];
				items[num] = value;
				RefreshList();
				itemsListBox.SelectedIndex = num;
				itemsListBox.Refresh();
			}
		}
		/// <summary>
		/// Matches by reference, not by Equals, and selects the first matching row; nothing changes
		/// if the item is absent.
		/// </summary>
		private void SelectItem(object item)
		{
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i] == item)
				{
					itemsListBox.SelectedIndex = i;
					break;
				}
			}
		}
		/// <summary>
		/// The new row is selected, which loads it into the property grid through
		/// SelectedIndexChanged.
		/// </summary>
		private void AddToList(object item)
		{
			items.Add(item);
			RefreshList();
			SelectItem(item);
		}
		/// <summary>
		/// Only a collection owned by a UICommandManager yields a new command. Pending edits are
		/// applied first, then Janush.a builds the command from the manager and its two image
		/// lists; a null result adds nothing. For any other owner uICommand stays null and the
		/// method does nothing.
		/// </summary>
		private void AddCommand()
		{
			UICommandCollection uICommandCollection = (UICommandCollection)collection;
			UICommand uICommand = null;
			if (uICommandCollection.owner is UICommandManager)
			{
				ApplyCommands();
				Janush janush = new Janush();
				UICommandManager uICommandManager = (UICommandManager)uICommandCollection.owner;
				uICommand = janush.a(uICommandManager, uICommandManager.ImageList, uICommandManager.LargeImageList);
				if (uICommand != null)
				{
					uICommand.a2 = uICommandManager;
				}
			}
			if (uICommand != null)
			{
				// The new command gets its Owner, is listed, and is applied again so the live
				// collection includes it.
				uICommand.Owner = uICommandCollection.owner;
				AddToList(uICommand);
				ApplyCommands();
			}
		}
		/// <summary>
		/// Names the category Category1, Category2 and so on, skipping names already in items, and
		/// applies it at once.
		/// </summary>
		private void AddCategory()
		{
			UICommandCategory uICommandCategory = new UICommandCategory();
			uICommandCategory.CategoryName = this.GetUniqueName(typeof(UICommandCategory), "Category", 1, "CategoryName");
			AddToList(uICommandCategory);
			ApplyCategories();
		}
		private void AddContextMenu()
		{
			UIContextMenu uIContextMenu = new UIContextMenu();
			// avb is taken from the collection's avp before the key is chosen; the menu is then
			// listed and applied at once.
			uIContextMenu.avb = ((UIContextMenuCollection)collection).avp;
			uIContextMenu.Key = this.GetUniqueName(typeof(UIContextMenu), "ContextMenu", 1, "Key");
			AddToList(uIContextMenu);
			ApplyContextMenus();
		}
		/// <summary>
		/// The wizard may return null, in which case nothing changes. If s() returns false, items
		/// is reloaded from the live collection, which drops the new panel from the list.
		/// </summary>
		private void AddPanel()
		{
			AddPanelWizard addPanelWizard = new AddPanelWizard();
			UIPanelBase uIPanelBase = addPanelWizard.a(panelManager, false);
			if (uIPanelBase != null)
			{
				AddToList(uIPanelBase);
				if (!s())
				{
					LoadCollection();
				}
			}
		}
		/// <summary>
		/// Only lists the new page; it reaches the tab's pages when y() runs.
		/// </summary>
		private void AddTabPage()
		{
            UITabPage uITabPage = new UITabPage();
            AddToList(uITabPage);
		}
		private void AddCommandBar()
		{
			UICommandBar uICommandBar = new UICommandBar();
			// anx is set to the collection's CommandManager, a CommandBarN key is picked, and the
			// bar is applied at once.
			uICommandBar.anx = ((UICommandBarCollection)collection).CommandManager;
			uICommandBar.Key = this.GetUniqueName(typeof(UICommandBar), "CommandBar", 1, "Key");
			AddToList(uICommandBar);
			ApplyCommandBars();
		}
		/// <summary>
		/// Returns prefix plus number, recursing with number+1 while any item already holds that
		/// value in propertyName, compared case-insensitively. With keys CommandBar1 and
		/// commandbar2 and a start of 1, it returns CommandBar3. A property the type lacks gives an
		/// empty string.
		/// </summary>
		private string GetUniqueName(System.Type type, string prefix, int number, string propertyName)
		{
			string text = "";
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(type).Find(propertyName, true);
			if (propertyDescriptor != null)
			{
				text = prefix + number;
				foreach (object current in items)
				{
					if (string.Compare((string)propertyDescriptor.GetValue(current), text, true) == 0)
					{
						return this.GetUniqueName(type, prefix, number + 1, propertyName);
					}
				}
			}
			return text;
		}
		/// <summary>
		/// Loads the selected object into the grid and enables the grid only if CanEditSelected
		/// allows it; index -1 empties the grid. SelectionChanged is raised in both cases.
		/// </summary>
		private void ItemsListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (itemsListBox.SelectedIndex == -1)
			{
				propertyGrid.SelectedObject = null;
			}
			else
			{
				propertyGrid.SelectedObject = ((NamedObject)itemsListBox.SelectedItem).Object;
				propertyGrid.Enabled = CanEditSelected;
				propertyGrid.Invalidate();
				propertyGrid.Refresh();
			}
			OnSelectionChanged(System.EventArgs.Empty);
		}
		private void PropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			// Only Key or CategoryName edits change row labels, so only they rebuild the list. The
			// selection index is restored because RefreshList clears it.
			if (e.ChangedItem.Label == "Key" || e.ChangedItem.Label == "CategoryName")
			{
				int selectedIndex = itemsListBox.SelectedIndex;
				RefreshList();
				itemsListBox.SelectedIndex = selectedIndex;
			}
			OnDataChanged(System.EventArgs.Empty);
		}
        private void ToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The button's Tag string picks the action. A click on a button with no Tag or an
            // unknown Tag still raises DataChanged.
            if (e.Button.Tag != null)
            {
                switch ((string)e.Button.Tag)
                {
                case "Add":
                    AddItem();
                    break;
                case "Remove":
                    RemoveSelectedItem();
                    break;
                case "Clear":
                    ClearItems();
                    break;
                case "Up":
                    MoveSelectedUp();
                    // Up and Down raise ItemsChanged here because MoveUp and MoveDown do not.
                    OnItemsChanged(System.EventArgs.Empty);
                    break;
                case "Down":
                    MoveSelectedDown();
                    OnItemsChanged(System.EventArgs.Empty);
                    break;
                }
            }
            OnDataChanged(System.EventArgs.Empty);
        }
        private void RepaintList(object sender, System.EventArgs e)
        {
            itemsListBox.Invalidate();
            itemsListBox.Refresh();
        }
        private void ItemsListBox_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Commands only. The row under the pointer comes from IndexFromPoint; when it holds a
            // command and commandManager is set, a Janush is built with both and b() is called on
            // it.
            if (collectionKind == CollectionKind.Commands)
            {
                int index = this.itemsListBox.IndexFromPoint(e.X, e.Y);
                if (index != -1)
                {
                    UICommand uICommand = (UICommand)((NamedObject)this.itemsListBox.Items[index]).Object;
                    if (uICommand != null && commandManager != null)
                    {
                        Janus.Windows.UI.CommandBars.Janush janush = new Janus.Windows.UI.CommandBars.Janush(this.commandManager, uICommand);
                        janush.b();
                    }
                }
            }
        }
        /// <summary>
        /// Creates the two key objects once for the type; every instance shares them, and
        /// base.Events keeps each control's handlers separate.
        /// </summary>
        static Janusf()
        {
            SelectionChangedEvent = new object();
            ItemsChangedEvent = new object();
        }
    }
}
