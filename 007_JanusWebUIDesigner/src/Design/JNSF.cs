/*
 * Edits a command, command-bar or panel collection at design time through a working copy.
 * SetupData copies the chosen collection into tempDataCollection, RefreshListBox shows that copy
 * in lbItems, and the property grid shows whichever entry is selected. Toolbar clicks arrive in
 * tbVerb_ButtonClick, which adds, deletes, clears or reorders entries in the copy and then raises
 * DataChanged. Delete, clear and adding a bar or panel write the copy straight back through the
 * per-kind routine that CommitChanges picks from collectionType. Moves change only the copy until
 * CommitChanges is called through IItemEditorPage, and every selection change re-runs SetupButtons so the
 * button states follow the list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Web.UI.CommandBars;
using Janus.Web.UI.Dock;

namespace Janus.Web.UI.Designer.Design
{
	/// <summary>
	/// Provee un editor visual para Janus.Web.UI.CommandBars.UICommandManager, 
	/// Janus.Web.UI.CommandBars.UICommandBarCollection, 
	/// Janus.Web.UI.CommandBars.UICommandCollection y Janus.Web.UI.Dock.UIPanelManager. 
	/// </summary>
	[ToolboxItem(false)]
	internal class JNSF: System.Windows.Forms.UserControl, IItemEditorPage
	{
		#region "	Variable "
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBarButton tbbApply;
		private System.Windows.Forms.ToolBarButton tbbCancel;
		private Janus.Web.UI.CommandBars.UICommandManager commandManager;
		private Janus.Web.UI.Dock.UIPanelManager dockingManager;
		/// <summary>
		/// The collection under edit; it is replaced only through IItemEditorPage.SelectedObject and written
		/// only by the CommitChanges routines.
		/// </summary>
		private ICollection selectedCollection;
		/// <summary>
		/// Chosen by SetupData from the runtime type of selectedCollection; CommitChanges and
		/// ExecCommand both switch on it.
		/// </summary>
		private CollectionType collectionType;
		private System.Windows.Forms.ToolBar tbVerb;
		private System.Windows.Forms.ToolBarButton tbbAdd;
		private System.Windows.Forms.ToolBarButton tbbDelete;
		private System.Windows.Forms.ToolBarButton tbbClear;
		private System.Windows.Forms.ToolBarButton tbbSeperator1;
		private System.Windows.Forms.ToolBarButton tbbMoveUp;
		private System.Windows.Forms.ToolBarButton tbbMoveDown;
		private System.Windows.Forms.ImageList verbIcons;
		private System.Windows.Forms.ListBox lbItems;
		private System.Windows.Forms.Splitter spVertical;
		private System.Windows.Forms.PropertyGrid pgProperties;
		/// <summary>
		/// Working copy in list order: after RefreshListBox, list entry i always stands for
		/// tempDataCollection[i], which is what the move, delete and drawing code rely on.
		/// </summary>
		private ArrayList tempDataCollection;
		/// <summary>
		/// Backing delegate for DataChanged; null while no handler is attached, which OnDataChanged
		/// checks.
		/// </summary>
		private EventHandler EventDataChange;
		private EventHandler EventDisableCancel;
		/// <summary>
		/// Drawn before each list entry by lbItems_DrawItem and also used to size the rows; null
		/// means text only.
		/// </summary>
		private Image itemImage = null;
		/// <summary>
		/// Obtiene o establece los botones de herramientas que estaran visibles
		/// </summary>
		private ToolbarOptions _ToolbarOptions = ToolbarOptions.All; 
		
		/// <summary>Describe en que tipo de coleccion se esta editando.</summary>
		private enum CollectionType
		{
			/// <summary> No se reconoce la coleccion.</summary>
			None,
			/// <summary> Janus.Web.UI.CommandBars.UICommandBarCollection</summary>
			CommandBars,
			/// <summary> Janus.Web.UI.CommandBars.UIContextMenuCollection</summary>
			ContextMenus,
			/// <summary> Janus.Web.UI.CommandBars.UICategoryCollection	</summary>
			Categories,
			/// <summary> Janus.Web.UI.CommandBars.UICommandCollection</summary>
			Commands,
			/// <summary> Janus.Web.UI.Dock.UIPanelBase</summary>
			Panels,
			/// <summary> Janus.Web.UI.Dock.UIPanelBase</summary>
			TabPage
		};

		#endregion

		#region Constructores

		/// <summary>
		/// Constructor de la clase.
		/// </summary>
		internal JNSF(UICommandManager commandManager)
		{
			InitializeComponent();
			// InitializeComponent turns the grid's command pane on, so every constructor must
			// switch it off after that call, not before.
			pgProperties.CommandsVisibleIfAvailable =false;
			// A non-null command manager hides the Cancel button in SetupButtons.
			this.commandManager = commandManager;
		}

		/// <summary>
		/// Constructor de la clase.
		/// </summary>
		/// <param name="manager">Janus.Web.UI.Dock.UIPanelManager</param>
		internal JNSF(UIPanelManager manager)
		{
			InitializeComponent();
			pgProperties.CommandsVisibleIfAvailable =false;
			// Handed to the add-panel wizard when a panel is added.
			this.dockingManager = manager;
		}
		
		/// <summary>
		/// Constructor de la clase.
		/// </summary>
		public JNSF()
		{
			InitializeComponent();
			pgProperties.CommandsVisibleIfAvailable =false;
		}
		#endregion
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region "	IJNSelect : Admisnistración de propiedades"
		/// <summary>
		/// Setting the same instance again does nothing, so entries added or reordered in the
		/// working copy are kept; a different collection rebuilds everything.
		/// </summary>
		object IItemEditorPage.SelectedObject
		{
			get{return selectedCollection;}
			set
			{
				// Null is not an ICollection, so null also throws ArgumentException.
				if (!(value is System.Collections.ICollection))
					throw new System.ArgumentException();
				
				// Si es la misma coleccion no ejecuta los cambios (no ejecutar el CommitChange())
				if (selectedCollection != value)
				{
					selectedCollection = (System.Collections.ICollection)value;
					SetupData();
				}
			}
		}
		
		/// <summary>
		/// Establece los datos de los control y el tipo de la coleccion (collectionType).
		/// </summary>
		private void SetupData()
		{
			if (selectedCollection == null)
				collectionType = CollectionType.None;
			else
				if (selectedCollection is UIPanelCollection)
				{
					collectionType = CollectionType.Panels;
					// Button 0 is Add; its icon is switched to match the kind of item it creates.
					tbVerb.Buttons[0].ImageIndex = 9;
				}
				else if (selectedCollection is UICommandBarCollection)
				{
					collectionType = CollectionType.CommandBars;
					tbVerb.Buttons[0].ImageIndex = 7;
				}
				else if (selectedCollection is UICommandCollection)
				{
					collectionType = CollectionType.Commands;
					tbVerb.Buttons[0].ImageIndex = 6;
				}
				else
					collectionType = CollectionType.None;
				
			// The copy lets reorders happen without touching the real collection; the capacity is
			// preset to the current count.
			tempDataCollection = new ArrayList(selectedCollection.Count);
			
			foreach(object obj in selectedCollection)
			{
					tempDataCollection.Add(obj);
			}
			RefreshListBox();
			
			// Setting the index raises SelectedIndexChanged, which loads the grid and refreshes
			// the buttons.
			if (lbItems.Items.Count > 0)
				lbItems.SelectedIndex = 0;

			// Still needed for an empty list, where no entry is selected and no selection event
			// runs from here.
			SetupButtons();
		}
		/// <summary>
		/// Actualiza el contenido del los ls, de acuerdo al contenido del da tempDataCollection
		/// </summary>
		private void RefreshListBox()
		{
			//Esto se hace para evitar algunos errores cuando actualizar el Text de la vista
			//despues de cambios en las propiedades de los controles
			lbItems.DrawMode = System.Windows.Forms.DrawMode.Normal; 

			// Clearing drops the selection, so callers such as DeleteItem, MoveUp and the
			// property-grid handler set SelectedIndex again afterwards.
			lbItems.Items.Clear();
			
			for(int X = 0; X < this.tempDataCollection.Count; X ++)
			{
				// Entries are rebuilt in order, so the label of entry X always shows its current
				// index X.
				lbItems.Items.Add(new NamedItem(this.tempDataCollection[X], GetNameString(X,this.tempDataCollection[X])));
			}

			//Esto se hace para evitar algunos errores cuando actualizar el Text de la vista
			//despues de cambios en las propiedades de los controles
			lbItems.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed; 
			// Forces a repaint through lbItems_DrawItem now that owner drawing is back on.
			lbItems.Invalidate();
		}
		/// <summary>Creo una etiqueta para identificar al item de la coleccion</summary>
		private string GetNameString(int index, object obj)
		{
			// Obtener el nombre del elemento de la colección
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(obj).Find("Name", true);
			// Tries Name, then Text, then Tab.Text, and reads the first property found as a
			// string. Example: index 2 with Name "Panel1" gives "[2] (Panel1)"; with no such
			// property, or an empty value, it falls back to the type name, as in "[2]
			// (UICommandBar)".
			string label = "";
			if (descriptor == null)
				descriptor = TypeDescriptor.GetProperties(obj).Find("Text", true);
			if (descriptor == null)
				descriptor = TypeDescriptor.GetProperties(obj).Find("Tab.Text", true);
			if (descriptor != null)
			{
				label = (string)descriptor.GetValue(obj);
			}

			if (label.Length > 0)
				return "[" + index + "] (" + label + ")";
			else
				return "[" + index + "] (" + obj.GetType().Name + ")";
		}
		/// <summary>
		/// Raised after every toolbar click and every property-grid edit.
		/// </summary>
		public event System.EventHandler DataChanged
		{
			add
			{
				EventDataChange += value;
			}
			remove
			{
				EventDataChange -= value;
			}
		}
		protected virtual void OnDataChanged(System.EventArgs e) 			
		{
			if (EventDataChange != null)
				EventDataChange(this, e);			
		}			
		/// <summary>
		/// Raised after a delete or clear has already been written back to a command-bar, panel or
		/// context-menu collection.
		/// </summary>
		public event System.EventHandler DisableCancel
		{
			add
			{
				EventDisableCancel += value;
			}
			remove
			{
				EventDisableCancel -= value;
			}
		}	
		protected virtual void OnDisableCancel(System.EventArgs e) 			
		{
			if (EventDisableCancel != null)
				EventDisableCancel(this, e);			
		}	
		bool IItemEditorPage.CommitChanges()
		{
			return(CommitChanges());
		}
		/// <summary>
		/// Imagen que se muestra en el nombre de los items
		/// </summary>
		System.Drawing.Image IItemEditorPage.ItemImage
		{
			get{return itemImage;}
			set
			{
				this.itemImage = value;
				// The row height is the larger of font height + 2 and image height + 2, with the
				// float height truncated. Example: a font height of 13.6 gives 15, but a 16-pixel
				// image raises it to 18.
				int itemHeight = (int)(lbItems.Font.GetHeight() + 2);

				if (itemImage != null && itemImage.Height + 2 > itemHeight)
					itemHeight = itemImage.Height + 2;
            
				lbItems.ItemHeight = itemHeight;
				lbItems.Refresh();
			}
		}
		#endregion

		#region "	Metodos"
		private bool CommitChanges()
		{
			// Kinds with no commit routine return true without writing anything; each routine
			// shown also returns true.
			switch (collectionType)
			{
				case CollectionType.Commands:
					return CommitChangesCommand();
				case CollectionType.CommandBars:
					return CommitChangesCommandBar();
				case CollectionType.Panels:
					return CommitChangesPanels();
				default:
					return true;
			}
		}
		internal bool CommitCancel()
		{
			return true;
		}
		private bool CommitChangesCommand()
		{
			UICommandCollection selectedGroupCollection =(UICommandCollection)selectedCollection;

			// Limpiar Collection
			ArrayList tempUC = new ArrayList();

			foreach(UICommand UC in selectedGroupCollection)
			{
				tempUC.Add(UC);
			}
			// The real collection is emptied and then refilled from the working copy one item at a
			// time, so its order becomes the list's order.
			selectedGroupCollection.Clear();

			UICommand[] canditateArr = new UICommand[tempDataCollection.Count];
			tempDataCollection.CopyTo(canditateArr);
			foreach(UICommand UC in canditateArr)
			{
				selectedGroupCollection.Add(UC);
			}
            				
			this.OnRefreshTree(EventArgs.Empty);
			return true;
		}
		private bool CommitChangesCommandBar()
		{
			UICommandBarCollection selectedGroupCollection = (UICommandBarCollection)selectedCollection;

			// Atributos en la coleccion original
			ArrayList tempUICommandBar = new ArrayList();

			foreach(UICommandBar UC in selectedGroupCollection)
			{
				tempUICommandBar.Add(UC);
			}
			selectedGroupCollection.Clear();

			UICommandBar[] canditateArr = new UICommandBar[tempDataCollection.Count];
			tempDataCollection.CopyTo(canditateArr);
			// Same empty-and-refill approach as for commands, but the whole array is added in one
			// call.
			selectedGroupCollection.AddRange(canditateArr);
            				
			this.OnRefreshTree(EventArgs.Empty);
			return true;
		}
		
		private bool CommitChangesPanels()
		{
			UIPanelCollection selectedGroupCollection = (UIPanelCollection)selectedCollection;

			//Borrar los que ya no son
								
			for(int i = selectedGroupCollection.Count - 1; i >= 0; i--)
			{
				UIPanelBase candidate = selectedGroupCollection[i];
				if(!tempDataCollection.Contains(candidate))
				{
					selectedGroupCollection.RemoveAt(i);
				}
			}

			// Poner los items en la posicion correspondiente
			for(int i = 0; i < tempDataCollection.Count; i++)
			{
				UIPanelBase candidate = (UIPanelBase)tempDataCollection[i];
				selectedGroupCollection.Insert(i, candidate);
			}
			this.OnRefreshTree(EventArgs.Empty);
			return true;
		}

		/// <summary>
		/// Determina si el editor soporta una opcion
		/// </summary>
		/// <param name="option">opcion a determinar</param>
		/// <returns>true si soporta la opción</returns>
		bool IItemEditorPage.Support(ToolbarOptions option)
		{			

			// The option must first be among _ToolbarOptions (All by default); then the single
			// options are checked against the current state. Example: MoveUp with entry 0 selected
			// gives false. Add and Add|Remove need only the flag, and other combined values skip
			// the state checks.
			bool retorno = (option & this._ToolbarOptions) != 0;
			if(retorno)
				switch(option)
				{
					case ToolbarOptions.Add:
					case ToolbarOptions.Add|ToolbarOptions.Remove:
						break;
					case ToolbarOptions.Clear:
						if(this.tempDataCollection.Count == 0)
							retorno = false;
						break;
					case ToolbarOptions.MoveDown:
						if(this.lbItems.SelectedIndex == this.lbItems.Items.Count - 1)
							retorno = false;
						break;
					case ToolbarOptions.MoveUp:
						if(this.lbItems.SelectedIndex < 1)
							retorno = false;
						break;
					case ToolbarOptions.Remove:
						if(this.lbItems.SelectedIndex == -1)
							retorno = false;
						break;
				}
			return retorno;
		}		
		/// <summary>Configura los botones que se visualizaran para editar la colección.</summary>
		private void SetupButtons()
		{
			// Cancel is shown only when no command manager was passed, that is for the
			// panel-manager and parameterless constructors.
			tbbCancel.Visible = (this.commandManager == null);
			// Solo mientras este en colecciones pertinentes
			if (pgProperties.SelectedObject == null)
			{
				// With nothing in the grid, every button that acts on an item is disabled; Add
				// keeps whatever state it had.
				tbbClear.Enabled = false;
				tbbMoveDown.Enabled = false;
				tbbMoveUp.Enabled = false;
				tbbDelete.Enabled = false;
				tbbCancel.Enabled = false;
				return;
			}

			tbbDelete.Enabled = (this.lbItems.SelectedIndex != -1);
			if(tbbDelete.Enabled)
				tbbDelete.Enabled = GetCanDelete();
			tbbCancel.Enabled = GetCanClear();
			tbbClear.Enabled = GetCanAdd();
			// Example: with 3 entries and index 2 selected, MoveDown is off and MoveUp is on.
			tbbMoveDown.Enabled = lbItems.SelectedIndex < lbItems.Items.Count - 1;
			tbbMoveUp.Enabled = lbItems.SelectedIndex > 0;
		}
		/// <summary>Determina si puede agregar un item en la coleccion</summary>
		private bool GetCanAdd()
		{
			//Solo se puede borrar en alguna colecciones + AddChild
			if (this.tempDataCollection.Count == 0 )
				return false;
			return(true);
		}
		/// <summary>Determina si puede borrar un item en la coleccion</summary>
		private bool GetCanDelete()
		{
			return (true);
		}
		/// <summary>Determina si puede borrar un item en la coleccion</summary>
		private bool GetCanClear()
		{
			return (true);
		}
		private bool GetVisibleCollectionItem()
		{
			return (true);
		}
		/// <summary>Ejecuta un comando de acuerdo al tipo de la colección.</summary>
		private void ExecCommand()
		{
			switch (collectionType) 
			{
				case CollectionType.Commands:
					ExecCommandsCollection();
					break;
				case CollectionType.CommandBars:
					ExecCommandBarCollection();
					break;
				case CollectionType.Panels:
					ExecPanelCollection();
					break;
				// Context menus and categories have no add action, so the click does nothing.
				case CollectionType.ContextMenus:
				case CollectionType.Categories:
				default:
					break;
			}
		}
		/// <summary>Ejecuta la eliminación de un item en la coleccion "tempDataCollection"</summary>
		private void DeleteItem()
		{
			if (this.lbItems.SelectedItem != null)
			{
				int selectedIndex = lbItems.SelectedIndex;
				object obj = ((NamedItem)lbItems.SelectedItem).Object;
				// Removes the first entry equal to the selected item and then rebuilds the list.
				this.tempDataCollection.Remove(obj);
				RefreshListBox();
				
				// Seleccionar el mismo lugar o el último de la lista
				if (selectedIndex < lbItems.Items.Count)
					lbItems.SelectedIndex = selectedIndex;
				else
				{
					lbItems.SelectedIndex = lbItems.Items.Count - 1;
					if (lbItems.SelectedIndex == -1)
					{
						pgProperties.SelectedObject = null;
						OnSelectedObjectChanged(EventArgs.Empty);
					}
				}
				if(collectionType == CollectionType.CommandBars || collectionType == CollectionType.Panels || collectionType == CollectionType.ContextMenus)
					OnDisableCancel(EventArgs.Empty);
				// The deletion is written straight to the real collection rather than waiting for
				// the host.
				CommitChanges();
				this.OnRefreshTree(EventArgs.Empty);
			}
		}
		/// <summary>Elimina los datos en la coleccion "tempDataCollection"</summary>
		private void Clear()
		{
			tempDataCollection.Clear();
			RefreshListBox();
			pgProperties.SelectedObject = null;
			OnSelectedObjectChanged(EventArgs.Empty);
			// Writes the now empty copy back, which empties the real collection for commands,
			// command bars and panels.
			CommitChanges();
			if(collectionType == CollectionType.CommandBars || collectionType == CollectionType.Panels || collectionType == CollectionType.ContextMenus)
				OnDisableCancel(EventArgs.Empty);
			this.OnRefreshTree(EventArgs.Empty);
		}
		/// <summary>Configura la visibilidad del panel de acuerdo a la selección de su item en el TabPage</summary>
		private void TabPageVisibility()
		{
			int selectedIndex = lbItems.SelectedIndex;
			// Makes the selected entry the selected panel of its parent group; reached through the
			// button tagged CANCEL and valid only for panel entries.
			UIPanelBase panel = (UIPanelBase)tempDataCollection[selectedIndex];
			panel.ParentGroup.SelectedPanel = panel;
		}
		/// <summary>Mueve un elemento de la coleccion en un nivel arriba.</summary>
		private void MoveUp() 
		{
			MoveUp(lbItems.SelectedIndex);
		}
		/// <summary>Mueve un elemento de la coleccion en un nivel abajo.</summary>
		private void MoveDown()
		{
			MoveDown(lbItems.SelectedIndex);
		}
		#endregion
		#region "	Eventos"
		/// <summary>
		/// Keys into the control's Events list for the two IItemEditorPage events.
		/// </summary>
		static object EVENT_SELECTEDOBJECTCHANGED = new object();
		static object EVENT_TREECLICKED = new object();
		
		event EventHandler IItemEditorPage.SelectedObjectChanged
		{
			add{Events.AddHandler(EVENT_SELECTEDOBJECTCHANGED, value);}
			remove{Events.RemoveHandler(EVENT_SELECTEDOBJECTCHANGED, value);}
		}
		event EventHandler IItemEditorPage.RefreshTree
		{
			add{Events.AddHandler(EVENT_TREECLICKED, value);}
			remove{Events.RemoveHandler(EVENT_TREECLICKED, value);}
		}
		/// <summary>Desencadena el evento "OnRefreshTree".</summary>
		private void OnRefreshTree(EventArgs e)
		{
			EventHandler eventHandler = this.Events[EVENT_TREECLICKED] as EventHandler;
			if (eventHandler != null) 
				eventHandler(this, e);
		}
		/// <summary>Desencadena el evento "OnSelectedObjectChanged"</summary>
		private void OnSelectedObjectChanged(EventArgs e)
		{
			// Buttons are updated before listeners run, so those listeners see the new button
			// states.
			this.SetupButtons();

			EventHandler eventHandler = this.Events[EVENT_SELECTEDOBJECTCHANGED] as EventHandler;
			if (eventHandler != null) 
				eventHandler(this, e);
		}
		/// <summary>Mueve hacia arriba un item en la coleccion "tempDataCollection"</summary>
		/// <param name="index">Indíce del item</param>
		private void MoveUp(int index)
		{
			// Swaps the entry with its upper neighbour in the copy only. Example: index 2 swaps
			// with 1 and selection follows to 1; index 0 changes nothing.
			if (index > 0)
			{
				object temp = tempDataCollection[index];
				int secondIndex = index - 1;
				tempDataCollection[index] = tempDataCollection[secondIndex];
				tempDataCollection[secondIndex] = temp;
				RefreshListBox();
				lbItems.SelectedIndex = secondIndex;
				lbItems.Refresh();
			}
		}
		/// <summary>Mueve hacia abajo un item en la coleccion "tempDataCollection"</summary>
		/// <param name="index">Indíce del item</param>
		private void MoveDown(int index)
		{
			// Mirror of MoveUp; the last index changes nothing.
			if (index < tempDataCollection.Count - 1)
			{
				object temp = tempDataCollection[index];
				int secondIndex = index + 1;
				tempDataCollection[index] = tempDataCollection[secondIndex];
				tempDataCollection[secondIndex] = temp;
				RefreshListBox();
				lbItems.SelectedIndex = secondIndex;
				lbItems.Refresh();
			}
		}
		private void SetSelected(object obj)
		{
			for (int i = 0; i < tempDataCollection.Count; i++)
			{
				// Matches by reference and takes the first hit; if nothing matches, the selection
				// stays as it was.
				if (tempDataCollection[i] == obj)
				{
					this.lbItems.SelectedIndex = i;
					return;
				}
			}
		}
		private void AddChild(object obj)
		{
			// Appends to the copy, then selects the new entry, which loads it into the grid.
			tempDataCollection.Add(obj);
			RefreshListBox();
			SetSelected(obj);
		}
		/// <summary>Ejecuta la acción de agregar un item de acuerdo al contenedor de la colección</summary>
		private void ExecPanelCollection()
		{
			try
			{
				// The wizard gets the group that owns the edited collection and the docking
				// manager; a null result adds nothing.
				AddPanelWizard aWizard = new AddPanelWizard();
				aWizard.panelGroup = ((UIPanelCollection)selectedCollection).ParentGroup;
				UIPanelBase panel = aWizard.CreatePanel(dockingManager, false);
				if (panel != null)
				{
					AddChild(panel);
					CommitChangesPanels();
				}
			}
			catch(Exception ex)
			{
				// Any failure in the wizard or the commit is shown as a stack trace in a message
				// box instead of being passed on.
				System.Windows.Forms.MessageBox.Show(ex.StackTrace, "Exception");
			}
		}
		
		/// <summary>Ejecuta la acción de agregar un item de acuerdo al contenedor de la colección</summary>
		private void ExecCommandBarCollection()
		{
			UICommandBar cb = new UICommandBar();
			// Makes a key that is unused among the existing Name values. Example: with
			// UICommandBar1 and UICommandBar2 present it returns UICommandBar3.
			cb.Key = GenerationName(typeof(UICommandBar), "UICommandBar", 1, "Name");
			AddChild(cb);
			CommitChangesCommandBar();
		}
		
		private void ExecCommandsCollection()
		{
		}

		/// <summary>Genera un nombre para evitar los daplicados, se usa un criterio de agregar el correlativo al nombre</summary>
		private string GenerationName(System.Type type, string name, int correlative, string property)
		{
			// Returns an empty string when the type has no such property.
			string result = "";
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(type).Find(property, true);
			if(descriptor != null)
			{
				result = name + correlative;
				foreach(object obj in tempDataCollection)
				{
					// The comparison ignores case, so "uicommandbar1" also counts as taken, and
					// each clash restarts the scan with the next number.
					if (String.Compare((string)descriptor.GetValue(obj), result, true) == 0)
					{
						return GenerationName(type, name, correlative + 1, property);;
					}
				}
			}
			return result;
		}
		
		#endregion
		
		#region "	InitializeComponent"
		/// <summary>Inicializa los componentes del control</summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSF));
			this.tbVerb = new System.Windows.Forms.ToolBar();
			this.tbbAdd = new System.Windows.Forms.ToolBarButton();
			this.tbbDelete = new System.Windows.Forms.ToolBarButton();
			this.tbbClear = new System.Windows.Forms.ToolBarButton();
			this.tbbSeperator1 = new System.Windows.Forms.ToolBarButton();
			this.tbbMoveUp = new System.Windows.Forms.ToolBarButton();
			this.tbbMoveDown = new System.Windows.Forms.ToolBarButton();
			this.tbbApply = new System.Windows.Forms.ToolBarButton();
			this.tbbCancel = new System.Windows.Forms.ToolBarButton();
			this.verbIcons = new System.Windows.Forms.ImageList(this.components);
			this.lbItems = new System.Windows.Forms.ListBox();
			this.spVertical = new System.Windows.Forms.Splitter();
			this.pgProperties = new PropertyGrid();
			this.SuspendLayout();
			this.tbVerb.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tbVerb.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					  this.tbbAdd,
																					  this.tbbDelete,
																					  this.tbbClear,
																					  this.tbbSeperator1,
																					  this.tbbMoveUp,
																					  this.tbbMoveDown,
																					  this.tbbApply,
																					  this.tbbCancel});
			this.tbVerb.Divider = false;
			this.tbVerb.DropDownArrows = true;
			this.tbVerb.ImageList = this.verbIcons;
			this.tbVerb.Name = "tbVerb";
			this.tbVerb.ShowToolTips = true;
			this.tbVerb.Size = new System.Drawing.Size(496, 23);
			this.tbVerb.TabIndex = 3;
			this.tbVerb.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.tbVerb.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbVerb_ButtonClick);
			this.tbbAdd.ImageIndex = 0;
			this.tbbAdd.Tag = "ADD";
			this.tbbAdd.Text = "ADD";
			this.tbbDelete.ImageIndex = 1;
			this.tbbDelete.Tag = "DELETE";
			this.tbbDelete.Text = "DELETE";
			this.tbbClear.ImageIndex = 2;
			this.tbbClear.Tag = "CLEAR";
			this.tbbClear.Text = "CLEAR";
			this.tbbSeperator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tbbMoveUp.ImageIndex = 3;
			this.tbbMoveUp.Tag = "MOVEUP";
			this.tbbMoveDown.ImageIndex = 4;
			this.tbbMoveDown.Tag = "MOVEDOWN";
			this.tbbApply.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tbbCancel.ImageIndex = 10;
			this.tbbCancel.Tag = "CANCEL";
			this.tbbCancel.Text = "CANCELINSERT";
			this.verbIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.verbIcons.ImageSize = new System.Drawing.Size(16, 16);
			this.verbIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("verbIcons.ImageStream")));
			this.verbIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.lbItems.Dock = System.Windows.Forms.DockStyle.Left;
			this.lbItems.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbItems.IntegralHeight = false;
			this.lbItems.Location = new System.Drawing.Point(0, 23);
			this.lbItems.Name = "lbItems";
			this.lbItems.Size = new System.Drawing.Size(168, 385);
			this.lbItems.TabIndex = 4;
			this.lbItems.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbItems_DrawItem);
			this.lbItems.SelectedIndexChanged += new System.EventHandler(this.lbItems_SelectedIndexChanged);
			this.lbItems.Resize += new EventHandler(this.ListBox_Resize);
			this.lbItems.MouseDown += new MouseEventHandler(this.lbItems_MouseDown);
			this.spVertical.Location = new System.Drawing.Point(168, 23);
			this.spVertical.Name = "spVertical";
			this.spVertical.Size = new System.Drawing.Size(8, 385);
			this.spVertical.TabIndex = 6;
			this.spVertical.TabStop = false;
			this.pgProperties.CommandsVisibleIfAvailable = true;
			this.pgProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgProperties.LargeButtons = false;
			this.pgProperties.LineColor = System.Drawing.SystemColors.Control;
			this.pgProperties.Location = new System.Drawing.Point(176, 23);
			this.pgProperties.Name = "pgProperties";
			this.pgProperties.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.pgProperties.Size = new System.Drawing.Size(320, 385);
			this.pgProperties.TabIndex = 7;
			this.pgProperties.Text = "Properties";
			this.pgProperties.ToolbarVisible = false;
			this.pgProperties.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pgProperties.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.pgProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);
			this.Controls.AddRange(new System.Windows.Forms.Control[]
			                       	{
			                       		this.pgProperties, 
			                       		this.spVertical, 
			                       		this.lbItems, 
			                       		this.tbVerb
			                       	});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Name = "JNSF";
			this.Size = new System.Drawing.Size(496, 408);
			this.ResumeLayout(false);
		}
		
		#endregion
		
		#region "	Eventos principales"
		/// <summary>
		/// Event que se lanzan cuando se ha cambiado el item seleccionado.
		/// </summary>
		private void lbItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lbItems.SelectedIndex == -1)
			{
				pgProperties.SelectedObject = null;
			}
			else
			{
				// The grid edits the item object stored in tempDataCollection.
				pgProperties.SelectedObject = ((NamedItem)lbItems.SelectedItem).Object;
				// GetVisibleCollectionItem always returns true, so the grid stays enabled.
				pgProperties.Enabled = GetVisibleCollectionItem();
				pgProperties.Invalidate();
				pgProperties.Refresh();
			}
			OnSelectedObjectChanged (EventArgs.Empty);
		}

		/// <summary>
		/// Event que se lanza al cambiar un valor de las propiedades de los items.
		/// </summary>
		private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Only Name and Tab.Text edits rebuild the labels; the index is set again because the
			// rebuild clears the selection.
			if (e.ChangedItem.Label == "Name" || e.ChangedItem.Label == "Tab.Text")
			{
				int index = lbItems.SelectedIndex;
				RefreshListBox();
				lbItems.SelectedIndex = index;
			}
			OnDataChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Event que se activa cuando se hacer clik cuando un button de la toolBar verb.
		/// </summary>
		private void tbVerb_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Tags are set in InitializeComponent; DataChanged is raised for every click,
			// including a tag that matches no branch.
			string tag = (string)e.Button.Tag;

			if (tag == "ADD") 
			{
				ExecCommand();
			}
			else if (tag == "DELETE") 
			{
				DeleteItem();
			}
			else if (tag == "CLEAR") 
			{
				Clear();
			}
			else if (tag == "CANCEL") 
			{
				TabPageVisibility();
			}
			else if (tag == "MOVEUP") 
			{
				MoveUp();
				// The tree is refreshed right after a move even though the real collection changes
				// only at the next commit.
				this.OnRefreshTree(EventArgs.Empty);
			}
			else if (tag == "MOVEDOWN") 
			{
				MoveDown();
				this.OnRefreshTree(EventArgs.Empty);
			}			
			OnDataChanged(EventArgs.Empty);
			
		}
       		
		/// <summary>
		/// Proceso visual del los item del lb de items
		/// </summary>
		private void lbItems_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{			
			e.DrawBackground ();

			// Index -1 occurs when an empty list is painted; only the background and focus are
			// drawn then.
			if (e.Index > -1)
			{
				// Dibuja el icono en el item
				int textPos = e.Bounds.X + 2;
				if (itemImage != null)
				{
					// Centers the image vertically. Example: an 18-pixel row with a 16-pixel image
					// starts it 1 pixel below the top.
					e.Graphics.DrawImageUnscaled(itemImage, textPos, 
						e.Bounds.Top + (e.Bounds.Height - itemImage.Height ) / 2); 
					textPos += itemImage.Width + 2;
				}

				// Dibuja el texto del item
				StringFormat stf = new StringFormat();
				stf.FormatFlags = StringFormatFlags.NoWrap;
				stf.LineAlignment = StringAlignment.Center;
				// The text runs from just past the image to the right edge of the row; NoWrap
				// keeps it on one line.
				Rectangle rect = new Rectangle(textPos, e.Bounds.Y, e.Bounds.Right - textPos, e.Bounds.Height);
				Brush brush = new SolidBrush(e.ForeColor);
				e.Graphics.DrawString(((NamedItem) lbItems.Items[e.Index]).Name, lbItems.Font, brush, rect, stf);
				brush.Dispose();
				brush = null;
				stf.Dispose();
				stf = null;
			}
            
			if ((e.State & DrawItemState.Focus) != 0)
				e.DrawFocusRectangle ();
		}
		
		private void ListBox_Resize(object sender, System.EventArgs e)
		{
			// Repaints every row, because the width of each owner-drawn row changes with the list
			// box.
			lbItems.Invalidate();
			lbItems.Refresh();
		}
		
		/// <summary>
		/// Responde al event MouseDown del listbox.
		/// </summary>
		private void lbItems_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
		#endregion
    }

}
