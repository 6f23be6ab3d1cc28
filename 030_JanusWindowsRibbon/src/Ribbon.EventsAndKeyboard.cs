/*
 * Supplies the public and internal events of the Ribbon control, the defaults it starts with, the
 * handlers for its host form and designer, and the keyboard, mouse-wheel and key tip message
 * handling. Public events keep their subscribers in the control's shared Events list under
 * per-event keys, and each protected On... method looks the combined delegate up there and invokes
 * it. The three internal events keep their delegates in private fields and update them with a
 * compare-and-swap loop. DownTabOnEnter is the central message router: it filters out messages
 * while another form is active, then turns mouse, activation, key and character messages into key
 * tip mode changes, arrow and tab navigation through the Ribbon_... helpers, wheel scrolling and
 * shortcut handling.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Reflection;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;
using Keys = System.Windows.Forms.Keys;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// The main RibbonControl.
    /// </summary>
    public partial class Ribbon : Control, IRibbonItemOwner, IKeyTipHost, IMessageFilter, IMergeableRibbon, ICommandOwner, IJanusXmlLayoutsSupport, ISupportInitialize, IPersistComponentSettings, IVisualStyleManagerListener
    {
        #region Events

		#region CommandClick

		/// <summary>
		/// Raises the <see cref="CommandClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CommandEventArgs"/> object containing the event data.</param>
		protected virtual void OnCommandClick(CommandEventArgs e)
		{
			// Looks up the delegate stored under CommandClickEventKey in the control's
			// EventHandlerList. The as-cast gives null when no handler is subscribed or when the
			// stored delegate has another type, and in either case nothing is invoked.
			CommandEventHandler handler = Events[CommandClickEventKey] as CommandEventHandler;
			if (handler != null)
			{
				// The Ribbon itself is always the sender, even when the command lives in a quick
				// access or merged collection.
				handler(this, e);
			}
		}

		#endregion

        #region QuickAccessCommandAdded Event

		/// <summary>
		/// Occurs when a Command is added to the QuickAccesssCommands collection.
		/// </summary>
		[Description("Occurs when a Command is added to the QuickAccesssCommands collection. .")]
        public event CommandEventHandler QuickAccessCommandAdded
		{
			// Subscriptions are stored in the shared Events list under QuickAccessCommandAddedKey,
			// which is the same key OnQuickAccessCommandAdded reads, so both must keep using the
			// same key.
			add
			{
                Events.AddHandler(QuickAccessCommandAddedKey, value);
			}
			remove
			{
                // Removing a handler that was never added leaves the list as it was.
                Events.RemoveHandler(QuickAccessCommandAddedKey, value);
			}
		}
        /// <summary>
        /// OnQuickAccessCommandAdded.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnQuickAccessCommandAdded(CommandEventArgs e)
        {
            // A null result means nobody has subscribed, so the raise is skipped rather than
            // throwing.
            CommandEventHandler handler = Events[QuickAccessCommandAddedKey] as CommandEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region QuickAccessCommandRemoved Event

        /// <summary>
        /// Occurs when a Command is removed from the QuickAccesssCommands collection.
        /// </summary>
        [Description("Occurs when a Command is removed from the QuickAccesssCommands collection. .")]
        public event CommandEventHandler QuickAccessCommandRemoved
        {
            add
            {
                // Stored under its own key, so handlers for additions and removals never see each
                // other's notifications.
                Events.AddHandler(QuickAccessCommandRemovedKey, value);
            }
            remove
            {
                Events.RemoveHandler(QuickAccessCommandRemovedKey, value);
            }
        }

        /// <summary>
        /// OnQuickAccessCommandRemoved.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnQuickAccessCommandRemoved(CommandEventArgs e)
        {
            // Same lookup-then-invoke pattern as the other raisers; handlers run synchronously on
            // the calling thread before this method returns.
            CommandEventHandler handler = Events[QuickAccessCommandRemovedKey] as CommandEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region CustomizeCommandClick Event
        /// <summary>
        /// Occurs when a command in the CustomizeMenu is clicked.
        /// </summary>
        [Description("Occurs when a command in the CustomizeMenu is clicked.")]
        public event CustomizeCommandClickEventHandler CustomizeCommandClick
        {
            add
            {
                // Uses its own delegate type, so OnCustomizeCommandClick casts the stored value to
                // CustomizeCommandClickEventHandler when it reads it back.
                Events.AddHandler(CustomizeCommandClickKey, value);
            }
            remove
            {
                Events.RemoveHandler(CustomizeCommandClickKey, value);
            }
        }

        /// <summary>
        /// OnCustomizeCommandClick.
        /// </summary>
        /// <param name="e">.</param>
        protected virtual void OnCustomizeCommandClick(CustomizeCommandClickEventArgs e)
        {
            // If a different delegate type had been stored under this key, the as-cast yields null
            // and the event is silently not raised.
            CustomizeCommandClickEventHandler handler = Events[CustomizeCommandClickKey] as CustomizeCommandClickEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region LayoutLoad Event

        /// <summary>
        /// Occurs after a layout is loaded.
        /// </summary>
        [Description("Occurs after a layout is loaded.")]
        public event EventHandler LayoutLoad
        {
            add
            {
                // Handlers subscribed here are invoked by OnLayoutLoad after a layout is loaded.
                Events.AddHandler(LayoutLoadKey, value);
            }
            remove
            {
                Events.RemoveHandler(LayoutLoadKey, value);
            }
        }

        /// <summary>
        /// OnLayoutLoad.
        /// </summary>
        /// <param name="e">.</param>
        protected virtual void OnLayoutLoad(EventArgs e)
        {
            // Plain EventHandler, so handlers receive whatever EventArgs instance the caller
            // passes, often EventArgs.Empty.
            EventHandler handler = Events[LayoutLoadKey] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region CurrentLayoutChanged Event
        /// <summary>
        /// Occurs after the CurrentLayout property has changed.
        /// </summary>
        [Description("Occurs after the CurrentLayout property has changed.")]
        public event EventHandler CurrentLayoutChanged
        {
            add
            {
                // Pairs with CurrentLayoutChanging: the changing event is raised first and can be
                // vetoed, and this one reports the completed change.
                Events.AddHandler(CurrentLayoutChangedKey, value);
            }
            remove
            {
                Events.RemoveHandler(CurrentLayoutChangedKey, value);
            }
        }

        /// <summary>
        /// Fire the CurrentLayoutChanged event.
        /// </summary>
        /// <param name="e">.</param>
        protected virtual void OnCurrentLayoutChanged(EventArgs e)
        {
            // Invoked only after the CurrentLayout change is done, so handlers see the new value.
            EventHandler handler = Events[CurrentLayoutChangedKey] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region CurrentLayoutChanging Event
        /// <summary>
        /// Occurs before the CurrentLayout property has changed
        /// </summary>
        [Description("Occurs before the CurrentLayout property has changed")]
        public event CancelEventHandler CurrentLayoutChanging
        {
            add
            {
                // Handlers receive a CancelEventArgs and can set Cancel to veto the pending change
                // of CurrentLayout.
                Events.AddHandler(CurrentLayoutChangingKey, value);
            }
            remove
            {
                Events.RemoveHandler(CurrentLayoutChangingKey, value);
            }
        }

        /// <summary>
        /// Fires the CurrentLayoutChanging event
        /// </summary>
        /// <param name="e">.</param>
        protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
        {
            // This raiser does not read e.Cancel itself; a caller that wants to honor a veto must
            // check it after this returns.
            CancelEventHandler handler = Events[CurrentLayoutChangingKey] as CancelEventHandler;
            if (handler != null)
            {
                // Every subscribed handler runs in order, and each one sees the Cancel value left
                // by the handlers before it.
                handler(this, e);
            }
        }
        #endregion

        #region SelectedTabChanged Event
        /// <summary>
        /// Event fired when the SelectedTab property has changed.
        /// </summary>
        [Description("Event fired when the SelectedTab property has changed.")]
        public event TabEventHandler SelectedTabChanged
        {
            add
            {
                // Handlers get a TabEventArgs describing the tab involved in the completed
                // selection change.
                Events.AddHandler(SelectedTabChangedKey, value);
            }
            remove
            {
                Events.RemoveHandler(SelectedTabChangedKey, value);
            }
        }

        /// <summary>
        /// Fires the SelectedTabChanged event.
        /// </summary>
        /// <param name="e">.</param>
        protected virtual void OnSelectedTabChanged(TabEventArgs e)
        {
            // Raised after ChangingSelectedTab was not vetoed and the SelectedTab value has
            // already changed.
            TabEventHandler handler = Events[SelectedTabChangedKey] as TabEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region ChangingSelectedTab Event
        /// <summary>
        /// Event fired when a new RibbonTab is about to be selected
        /// </summary>
        [Description("Event fired when a new RibbonTab is about to be selected")]
        public event TabCancelEventHandler ChangingSelectedTab
        {
            add
            {
                // Handlers get a TabCancelEventArgs, so they can inspect the tab about to be
                // selected and cancel the selection.
                Events.AddHandler(ChangingSelectedTabKey, value);
            }
            remove
            {
                Events.RemoveHandler(ChangingSelectedTabKey, value);
            }
        }

        /// <summary>
        /// Fires the ChangingSelectedTab event.
        /// </summary>
        /// <param name="e">.</param>
        protected virtual void OnChangingSelectedTab(TabCancelEventArgs e)
        {
            // As with the other cancelable events, the cancel flag is left for the caller to
            // evaluate after all handlers have run.
            TabCancelEventHandler handler = Events[ChangingSelectedTabKey] as TabCancelEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region MinimizedChanged Event
        /// <summary>
        /// Event fired when the Minimized property has changed.
        /// </summary>
        [Description("Event fired when the Minimized property has changed.")]
        public event EventHandler MinimizedChanged
        {
            add
            {
                // Handlers subscribed here are called through OnMinimizedChanged whenever the
                // Minimized property flips.
                Events.AddHandler(MinimizedChangedKey, value);
            }
            remove
            {
                Events.RemoveHandler(MinimizedChangedKey, value);
            }
        }

        /// <summary>
        /// Fires the MinimizedChanged event.
        /// </summary>
        /// <param name="e">.</param>
        protected virtual void OnMinimizedChanged(EventArgs e)
        {
            // Raised with the Ribbon as sender; handlers read Minimized from it to learn the new
            // state.
            EventHandler handler = Events[MinimizedChangedKey] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region ControlBoxOpening Event
        /// <summary>
        /// Event fired when the ControlBox menu is about to be opened.
        /// </summary>
        [Description("Event fired when the ControlBox menu is about to be opened.")]
        public event CancelEventHandler ControlBoxOpening
        {
            add
            {
                // First of the four ControlBox menu notifications: opening (cancelable), opened,
                // closing (cancelable) and closed.
                Events.AddHandler(ControlBoxOpeningKey, value);
            }
            remove
            {
                Events.RemoveHandler(ControlBoxOpeningKey, value);
            }
        }

        /// <summary>
        /// Fires the ControlBoxOpening event.
        /// </summary>
        /// <param name="e">.</param>
        protected virtual void OnControlBoxOpening(CancelEventArgs e)
        {
            // Handlers may set e.Cancel to keep the ControlBox menu from opening; the caller
            // decides what to do with that flag.
            CancelEventHandler handler = Events[ControlBoxOpeningKey] as CancelEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion       
            
        #region ControlBoxOpened Event
        /// <summary>
        /// Occurs when the ControlBoxMenu is opened.
        /// </summary>
        [Description("Occurs when the ControlBoxMenu is opened.")]
        public event EventHandler ControlBoxOpened
        {
            add
            {
                // Follows ControlBoxOpening when that event was not cancelled and the menu is
                // actually shown.
                Events.AddHandler(ControlBoxOpenedKey, value);
            }
            remove
            {
                Events.RemoveHandler(ControlBoxOpenedKey, value);
            }
        }

        /// <summary>
        /// OnControlBoxOpened fires the ControlBoxOpened event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnControlBoxOpened(EventArgs e)
        {
            // Uses the plain EventHandler type, so no cancellation is possible at this stage.
            EventHandler handler = Events[ControlBoxOpenedKey] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region ControlBoxClosing Event
        /// <summary>
        /// Occurs when the ControlBox menu is about to be closed.
        /// </summary>
        [Description("Occurs when the ControlBox menu is about to be closed.")]
        public event CancelEventHandler ControlBoxClosing
        {
            add 
            {
                // Handlers receive a CancelEventArgs and can set Cancel to keep the ControlBox
                // menu open.
                Events.AddHandler(ControlBoxClosingKey, value);
            }
            remove
            {
                Events.RemoveHandler(ControlBoxClosingKey, value);
            }
        }

        /// <summary>
        /// OnControlBoxClosing.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnControlBoxClosing(CancelEventArgs e)
        {
            // Cancel is passed back to the caller through the same args instance it supplied.
            CancelEventHandler handler = Events[ControlBoxClosingKey] as CancelEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region ControlBoxClosed Event
        /// <summary>
        /// Occurs when the ControlBox menu is closed.
        /// </summary>
        [Description("Occurs when the ControlBox menu is closed.")]
        public event EventHandler ControlBoxClosed
        {
            add
            {
                // Last notification of the ControlBox menu cycle.
                Events.AddHandler(ControlBoxClosedKey, value);
            }
            remove
            {
                Events.RemoveHandler(ControlBoxClosedKey, value);
            }
        }

        /// <summary>
        /// OnControlBoxClosed raises the ControlBoxClosed event when the ControlBoxMenu is being closed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnControlBoxClosed(EventArgs e)
        {
            // Invoked once the menu is gone; handlers should not expect it to be visible any
            // longer.
            EventHandler handler = Events[ControlBoxClosedKey] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
                
        #region Internal Events

		#region PointedCommandChanged

		/// <summary>
		/// Occurs after the pointed command has changed.
		/// </summary>
		internal event EventHandler PointedCommandChanged
		{
			// The internal events keep their delegates in private fields instead of the Events
			// list, so add and remove are written as lock-free loops.
			add
			{
				// Snapshot of the current invocation list; the loop below retries until no other
				// thread has replaced the field between this read and the swap.
				EventHandler h = _pointedCommandChanged;
				EventHandler tmp;
				do
				{
					tmp = h;
					// Delegate.Combine builds a new immutable delegate, so the snapshot still held
					// by a concurrent raiser keeps its old list.
					EventHandler newh = (EventHandler)Delegate.Combine(
						tmp, value);
					// The field is replaced only if it still holds tmp; CompareExchange returns
					// what it found, and a value other than tmp means another thread won the race
					// and the loop runs again with that newer value.
					h = Interlocked.CompareExchange(ref _pointedCommandChanged, newh, tmp);
				} while (h != tmp);
			}
			remove
			{
				// Mirror of add: same retry loop, but the new list is built with Delegate.Remove.
				EventHandler h = _pointedCommandChanged;
				EventHandler tmp;
				do
				{
					tmp = h;
					// Delegate.Remove returns null when the last handler is removed, which leaves
					// the field null just as it was before any subscription.
					EventHandler newh = (EventHandler)Delegate.Remove(
						tmp, value);
					h = Interlocked.CompareExchange(ref _pointedCommandChanged, newh, tmp);
				} while (h != tmp);
			}
		}

		#endregion

		#region MdiClientChanged

		/// <summary>
		/// Occurs when the MdiClient has changed.
		/// </summary>
		internal event EventHandler MdiClientChanged
		{
			add
			{
				// Same compare-and-swap subscription loop as PointedCommandChanged, applied to the
				// MdiClient change notification.
				EventHandler h = _mdiClientChanged;
				EventHandler tmp;
				do
				{
					tmp = h;
					EventHandler newh = (EventHandler)Delegate.Combine(
						tmp, value);
					// Retries whenever another thread changed _mdiClientChanged after the snapshot
					// was taken.
					h = Interlocked.CompareExchange(ref _mdiClientChanged, newh, tmp);
				} while (h != tmp);
			}
			remove
			{
				// Removal uses the same retry pattern so concurrent add and remove calls never
				// lose each other's updates.
				EventHandler h = _mdiClientChanged;
				EventHandler tmp;
				do
				{
					tmp = h;
					EventHandler newh = (EventHandler)Delegate.Remove(
						tmp, value);
					h = Interlocked.CompareExchange(ref _mdiClientChanged, newh, tmp);
				} while (h != tmp);
			}
		}

		#endregion

		#region ActiveTabItemChanged

		/// <summary>
		/// Occurs when the ActiveTabItem has changed.
		/// </summary>
		internal event EventHandler ActiveTabItemChanged
		{
			add
			{
				// Same lock-free subscription loop, backing the ActiveTabItem change notification.
				EventHandler h = _activeTabItemChanged;
				EventHandler tmp;
				do
				{
					tmp = h;
					EventHandler newh = (EventHandler)Delegate.Combine(
						tmp, value);
					// Loop ends only when the swap succeeds, that is when the field still held the
					// snapshot.
					h = Interlocked.CompareExchange(ref _activeTabItemChanged, newh, tmp);
				} while (h != tmp);
			}
			remove
			{
				// Removal counterpart; a handler that is not in the list leaves the field
				// unchanged and the first swap succeeds.
				EventHandler h = _activeTabItemChanged;
				EventHandler tmp;
				do
				{
					tmp = h;
					EventHandler newh = (EventHandler)Delegate.Remove(
						tmp, value);
					h = Interlocked.CompareExchange(ref _activeTabItemChanged, newh, tmp);
				} while (h != tmp);
			}
		}

		#endregion

        #endregion Internal Events

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the default state of the Ribbon.
        /// </summary>
        private void InitializeRibbon()
        {
            // Init the glass setting.
            if (System.Environment.OSVersion.Version.Major >= 6)
            {
                // Glass is considered only when the OS major version is 6 or higher; on older
                // versions _glassEnabled stays false without any native call.
                bool glassEnabled = false;
                // Asks the native layer whether desktop composition is currently enabled; the
                // result is written into glassEnabled through the ref argument.
                UnSafeNativeMethods.CheckCompositionEnabled(ref glassEnabled);
                // Even with composition on, glass stays off in design mode, so the designer always
                // draws the non-glass appearance.
                if (glassEnabled && !DesignMode)
                    _glassEnabled = true;
                else
                    _glassEnabled = false;
            }
            else
                _glassEnabled = false;

            // Init the SuperTipComponent.
            superTipComponent = new JanusSuperTip();
            // The supertip waits 900 ms before appearing and uses the Ribbon's own font.
            superTipComponent.InitialDelay = 900;
            superTipComponent.Font = this.Font;

            // Init the help settings.
            helpFile = String.Empty;
            // Help settings start empty; helpSize uses Size.Empty, which is all zeros.
            helpNameSpace = String.Empty;
            helpSize = System.Drawing.Size.Empty;
            // Value applied to Visible by OnControlAdded once the host form is large enough to
            // show the Ribbon.
            onCreateVisible = true;

            // Init the LocalizableTextsList.
            localizableTexts = new BuiltInTextList(this);
            // Tooltips stay visible for 9000 ms by default.
            toolTipDuration = 9000;

            // Init Commands
            commands = new CommandCollection(this, true);
            // The main command list and the quick access toolbar list are separate collections,
            // both owned by this Ribbon.
            quickAccessToolbarCommands = new CommandCollection(this, true);
            // The ControlBox menu needs the Ribbon reference, so it is created after the command
            // collections.
            controlBoxMenu = new ControlBoxMenu(this);

            // Init TabCollections.
            tabCollection = new RibbonTabCollection(this);
            // Normal tabs and contextual tabs are kept in separate collections;
            // FillCurrentTabOnKeyDown falls back to contextual tabs only when the normal
            // collection is empty.
            contextualTabCollection = new RibbonContextualTabCollection(this);

            // Init the Layouts.
            layouts = new RibbonLayoutCollection(this);

            // Init ColorScheme.
            colorScheme = Office2007ColorScheme.Default;
            // Color.Empty means no custom Office color has been chosen yet.
            officeCustomColor = Color.Empty;

            // Init the CurrentAppeareance property.
            InitCurrentAppearance();
            // Appearance is initialized before the spacing and size defaults, and groups start 3
            // pixels apart.
            groupSpacing = 3;

            // Init TabImageSize.
            minimumTabItemImageSize = new Size(16, 16);
            // Tab item images are bounded between 16x16 and 32x32 pixels.
            maximumTabItemImageSize = new Size(32, 32);

            // Init CommandImageMargin.
            commandImageMargin = new Size(4, 4);

            // Group captions and the tab navigation buttons are shown by default.
            showGroupCaptions = true;
            showTabNavigationButtons = true;

            // Init the navigation helpers and the PanelsForm.
            quickAccessToolbar = new QuickAccessToolbarController(this);
            // The tab container receives the Ribbon twice, once per role it plays for the
            // container; it and the panel form manager are created after the quick access toolbar
            // controller.
            tabContainer = new RibbonTabContainer(this, this);
            panelForm = new PanelFormManager(this);

            // Init lists
            childOwnerForms = new List<RibbonContextualTab>();

            // Init settings.
            showKeyTips = true;
            // Key tip state starts cleared, and the tabs line is 34 pixels high.
            _keyCode = 0;
            tabsLineHeight = 34;
            // A nodeID of -1 marks that no node has been assigned yet.
            nodeID = -1;
            toolbarCollapsed = true;
            // Panel forms are 210 pixels wide by default.
            panelFormWidth = 210;

            // Visible parts of the Ribbon (minimize button, ControlBox, window icon) default to
            // shown, and double-clicking the ControlBox closes the form.
            showLargeCommandsWhenMinimized = true;
            showPreviewInContentOnly = true;
            showMinimizeButton = true;
            showControlBox = true;
            showWindowIcon = true;
            controlBoxDoubleClickAction = ControlBoxDoubleClickAction.CloseForm;

            // Runs after all the size-related defaults above have been assigned.
            InvalidateRuntimeSize();

            // Registers this Ribbon as a listener of the VisualStyleManager, which it can be
            // because it implements IVisualStyleManagerListener.
            VisualStyleManager.AddListener(this);
        }
        #endregion

        #region SuperTipComponent Property.

        /// <summary>
        /// Represents the JanusSuperTip component to show the supertip settings of the commands
        /// </summary>
        [Description("Represents the JanusSuperTip component to show the supertip settings of the commands")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public JanusSuperTip SuperTipComponent
        {
            get
            {
                // Returns the instance created in InitializeRibbon; there is no setter, so the
                // designer serializes its contents rather than replacing it.
                return this.superTipComponent;
            }
        }

        #endregion SuperTipComponent Property.

        #region Visual Studio Event Handlers

        /// <summary>
        /// Whenever the parent form is activated and _msWinForm is set, the window property named
        /// by the string argument is restored on the host form's handle.
        /// </summary>
        private void vsParent_ParentFormActivated(object sender, EventArgs e)
        {
            // Skipped entirely while _msWinForm is null.
            if (_msWinForm != null)
                UnSafeNativeMethods.RestoreWindowProperty(GetHostForm().Handle, "ᒳᓊᓗᓞᓜᓈᒻᓒᓋᓋᓘᓗ");
        }
      
        private void vsParent_ParentFormClosing(object sender, EventArgs e)
        {
            // Order matters: the environment is restored first, then the window property is
            // restored and vsParent is disposed and cleared, and only then is the binding
            // destroyed.
            RestoreVisualStudio();
            if (vsParent != null)
            {
                UnSafeNativeMethods.RestoreWindowProperty(GetHostForm().Handle, "ᒳᓊᓗᓞᓜᓈᒻᓒᓋᓋᓘᓗ");
                vsParent.Dispose();
                // Clearing the field lets later handlers detect through their null checks that the
                // parent helper is gone.
                vsParent = null;
            }
            DestroyVSParentBinding(false);
        }

        private void vsParent_ParentFormActivating(object sender, EventArgs e)
        {
            // Key tip mode is left when the parent form activates, but only when
            // GetQuickAccessToolbar returns null.
            if (GetQuickAccessToolbar() == null)
                this.SetKeyTipMode(false);
        }

        private void vsParent_ParentFormDeactivate(object sender, EventArgs e)
        {
            // Deactivation drops any open drop state, marks the parent helper inactive and, with
            // no quick access toolbar, leaves key tip mode.
            ResetDropState();
            if (vsParent != null)
                vsParent.SetActive(false);
            if (GetQuickAccessToolbar() == null)
                this.SetKeyTipMode(false);
        }

        private void vsParent_ParentFormChanged(object sender, EventArgs e)
        {
            // Nothing is done unless CanHandleMdi allows MDI handling.
            if (!CanHandleMdi())
                return;

            // Merge handling is turned off while the merge target is recomputed; it is re-enabled
            // only on the successful merge path below.
            this.DisableMergeHandling();

            // Merging is attempted only when the host form is an MDI container.
            if (GetHostForm().IsMdiContainer)
            {
                if (mergeTargetForm != null && AllowMerge)
                {
                    // Looks up the Ribbon on the merge target form; the merge happens only when
                    // that Ribbon exists and both sides allow merging.
                    Ribbon parentRibbon = GetMdiParentRibbon(mergeTargetForm);

                    if (parentRibbon != null && parentRibbon.AllowMerge)
                    {
                        MergeWithRibbon(parentRibbon);
                        // mergeIsActive records that a merge is in place, which is what lets the
                        // branch below undo it later.
                        mergeIsActive = true;
                        this.EnableMergeHandling();
                        return;
                    }
                }

                // Reached when no merge target Ribbon qualified: an earlier merge is undone by
                // merging with null, which leaves merge handling disabled.
                if (AllowMerge && mergeIsActive)
                {
                    MergeWithRibbon(null);
                }
            }
        }

        #endregion Visual Studio Event Handlers

        #region Ribbon Event Handlers

        /// <summary>
        /// Keeps the names cached for commands and tabs in sync when the designer renames a
        /// component, but only for components that belong to this Ribbon.
        /// </summary>
        private void OnDesignerRenamed(object sender, ComponentRenameEventArgs e)
        {
            // RibbonContextualTab is tested last; if it derives from RibbonTab, contextual tabs
            // take the RibbonTab branch instead.
            if (e.Component is CommandBase)
            {
                CommandBase cm = (CommandBase)e.Component;
                if (cm.Ribbon == this)
                {
                    // Make sure the Designed.Commands of the Ribbon are updated.
                    cm.InvalidateName();
                }
            }
            else if (e.Component is RibbonTab)
            {
                RibbonTab rt = (RibbonTab)e.Component;
                if (rt.Ribbon == this)
                {
                    // Make sure the Designed.TabNames of the Ribbon are updated.
                    rt.InvalidateName();
                }
            }
            else if (e.Component is RibbonContextualTab)
            {
                RibbonContextualTab rct = (RibbonContextualTab)e.Component;
                if (rct.Ribbon == this)
                {
                    // Make sure the Designed.TabNames of the Ribbon are updated.
                    rct.InvalidateName();
                }
            }
        }


        /// <summary>
        /// An MdiClient added to the watched control collection is disabled right away through
        /// MdiClientHelper.
        /// </summary>
        private void OnSettingsControlAdded(object sender, ControlEventArgs e)
        {
            if ((e.Control is MdiClient))
            {
                MdiClientHelper.DisableMdiClient((MdiClient)e.Control);
            }
        }

        /// <summary>
        /// Removal undoes OnSettingsControlAdded, but only at run time, only once the host form has
        /// a handle and only when MDI handling is allowed.
        /// </summary>
        private void OnSettingsControlRemoved(object sender, ControlEventArgs e)
        {
            if (!DesignMode && GetHostForm().IsHandleCreated)
            {
                if (e.Control is MdiClient && CanHandleMdi())
                {
                    MdiClientHelper.EnableMdiClient((MdiClient)e.Control);
                }
            }
        }

        /// <summary>
        /// Closing of the parent form reuses the same visibility check as adding the control.
        /// </summary>
        private void OnParentFormClosed(object sender, EventArgs e)
        {
            OnControlAdded();
        }

        /// <summary>
        /// Shows or hides the Ribbon depending on whether the host form is bigger than
        /// MinimumFormSize; it does nothing in design mode.
        /// </summary>
        private void OnControlAdded()
        {
            if (DesignMode)
                return;

            // updatingLayout is true for the duration of this method and is reset on every exit
            // path below.
            updatingLayout = true;

            if (GetHostForm() != null)
            {
                // The size check runs only for a visible, non-minimized host form; otherwise
                // Visible is left untouched.
                if (GetHostForm().Visible && GetHostForm().WindowState != FormWindowState.Minimized)
                {
                    // A dimension of MinimumFormSize that is 0 is ignored. Example:
                    // MinimumFormSize.Width 400 with a form 400 pixels wide hides the Ribbon,
                    // because the test uses >=; a form 401 pixels wide passes this check.
                    if (MinimumFormSize.Width > 0 && MinimumFormSize.Width >= GetHostForm().Width)
                    {
                        Visible = false;
                        updatingLayout = false;
                        return;
                    }
                    if (MinimumFormSize.Height > 0 && MinimumFormSize.Height >= GetHostForm().Height)
                    {
                        Visible = false;
                        updatingLayout = false;
                        return;
                    }

                    // Both dimensions passed, so the Ribbon returns to the visibility it was
                    // created with rather than being forced visible.
                    Visible = this.onCreateVisible;

                    // An MDI child whose Ribbon is merged and still has height gets its runtime
                    // size recalculated.
                    if (GetHostForm().IsMdiChild && IsInMergeState() && this.Height > 0)
                    {
                        this.InvalidateRuntimeSize();
                    }
                }
            }
            updatingLayout = false;
        }
        /// <summary>
        /// Fired when one of the commands is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Ribbon_CommandClick(object sender, CommandEventArgs e)
        {
            // A pending text box command is closed as soon as any other command is clicked, and
            // the return skips the group collapse below for this click.
            if ((textBoxCommand != null) && (textBoxCommand != e.Command))
            {
                GetQuickAccessToolbar().DropCommand(textBoxCommand);
                textBoxCommand = null;
                return;
            }

            // groupclicked marks a group that was dropped by a click; the next command click
            // collapses it and clears the flag.
            if (groupclicked)
            {
                CollapseDroppedGroup();
                groupclicked = false;
            }
        }

        /// <summary>
        /// Each tick moves scrollPosition 10 pixels toward the limit of ClientRectangle.Width - 2
        /// and stops the timer when the tabs line crosses that limit.
        /// </summary>
        private void scrollTimer_Tick(object sender, EventArgs e)
        {
            if (this.scrollPosition > this.ClientRectangle.Width - 2)
            {
                this.scrollPosition = this.scrollPosition - 10;
                if (this.scrollPosition + this.tabContainer.GetTabsLineWidth() < this.ClientRectangle.Width - 2)
                {
                    this.scrollPosition = this.ClientRectangle.Width - 2;
                    StopScrolling();
                }
            }
            else
            {
                this.scrollPosition = this.scrollPosition + 10;
                if (this.scrollPosition + this.tabContainer.GetTabsLineWidth() > this.ClientRectangle.Width - 2)
                {
                    this.scrollPosition = this.ClientRectangle.Width - 2;
                    StopScrolling();
                }
            }

            // The panels are repositioned for the new offset, and Update forces an immediate
            // repaint so the scroll animates per tick.
            UpdateTabsPanels();
            Update();
        }

        /// <summary>
        /// Clicking the minimized merge container enters key tip mode unless it is already on or
        /// merge keyboard handling is active.
        /// </summary>
        private void mergeContainerMin_Click(object sender, EventArgs e)
        {
            ResetDropState();
            if (!IsInKeyTipMode() && !mergeKeyboardManipulation)
            {
                SetKeyTipMode(true);
                // altToggleHandled stops the next Alt key-up in DownTabOnEnter from toggling key
                // tip mode straight back off.
                altToggleHandled = true;
            }
        }

        #endregion Ribbon Event Handlers

        #region Minimized

        /// <summary>
        /// Scrolls the items according to the mouse wheel delta.
        /// </summary>
        /// <param name="delta">The number of wheel notches; negative values scroll forward.</param>
        private void ProcessMouseWheel(int delta)
        {
            // Ignored until the control is created and has a non-empty client area.
            if (this.Created)
            {
                Rectangle bounds = this.ClientRectangle;
                if (bounds.Width > 0 && bounds.Height > 0)
                {
                    // For Mouse wheel down.
                    if (delta < 0)
                    {
                        // A negative delta scrolls right and a positive one scrolls left; a delta
                        // of 0 does nothing, which happens for wheel moves smaller than one notch.
                        quickAccessToolbar.SimulateScrollRight(false);
                        return;
                    }

                    // For Mouse wheel up.
                    if (delta > 0)
                        quickAccessToolbar.SimulateScrollLeft(false);
                }
            }
        }
        #endregion Minimized

        #region Keyboardh Handling

        /// <summary>
        /// Selects the first visible tab, starting at the selected tab.
        /// <para>
        /// If there are no normal tabs, the first visible contextual tab is selected.
        /// </para>
        /// </summary>
        private void FillCurrentTabOnKeyDown()
        {
            // The first loop searches from the selected tab's index to the end; the second
            // restarts at 0 to wrap around. Example: with 4 tabs, tab 2 selected and tabs 2 and 3
            // hidden, the first loop finds nothing and the second selects tab 0.
            if (Tabs.Count > 0)
            {
                int startIndex = 0;
                if (selectedTab != null)
                    startIndex = SelectedTab.GetIndex();
                for (int i = startIndex; i < tabCollection.Count; i++)
                {
                    RibbonTab tab = tabCollection[i];
                    if (tab.Visible)
                    {
                        SelectedTab = tab;
                        return;
                    }
                }

                // The wrap-around pass also checks the tabs already seen; it selects nothing only
                // when every tab is hidden, and in that case SelectedTab keeps its old value.
                for (int i = 0; i < tabCollection.Count; i++)
                {
                    RibbonTab tab = tabCollection[i];
                    if (tab.Visible)
                    {
                        SelectedTab = tab;
                        return;
                    }
                }
            }
            else
            {
                // With no normal tabs, the first visible tab of the contextual groups in
                // childOwnerForms is selected, in list order.
                if (childOwnerForms != null && childOwnerForms.Count > 0)
                {
                    foreach (RibbonContextualTab contextual in childOwnerForms)
                    {
                        foreach (RibbonTab rt in contextual.Tabs)
                        {
                            if (rt.Visible)
                            {
                                SelectedTab = rt;
                                return;
                            }
                        }
                    }
                    // No visible contextual tab means nothing can be selected.
                    SelectedTab = null;
                    return;
                }

                // Neither normal tabs nor contextual groups exist.
                SelectedTab = null;
            }
        }

        /// <summary>
        /// Get the Arrow-Keyboard message wParam into the corresponding Keyboard.Key passing the Ctrl and Shift combination.
        /// </summary>
        /// <param name="wParam"></param>
        /// <returns></returns>
        private int GetWithShortcutKeyDefinition(IntPtr wParam)
        {
            // Adds the Shift and Control flags to the raw key code, but only when Alt is not held;
            // with Alt down the bare code comes back. Example: Tab with Shift returns the value of
            // Keys.Shift | Keys.Tab, which matches the Shift+Tab case in DownTabOnEnter.
            int wParamInt = (int)wParam;

            // if Keys.Alt
            if ((ModifierKeys & Keys.Alt) != Keys.Alt)
            {
                // if Keys.Shift has been specified.
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                    wParamInt += (int)(Keys.Shift);

                // if Keys.Control has been specified
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                    wParamInt += (int)(Keys.Control);
            }

            // Adding the flags gives the same result as OR-ing them, because the modifier bits lie
            // above the key code bits.
            return wParamInt;
        }

        /// <summary>
        /// Move the step focus.
        /// </summary>
        private void Ribbon_Down()
        {
            // Each navigation step first clears the key tip state (the shown key tips, nextKeyTips
            // and lastcaption), so key tip matching starts over after the move.
            ResetKeyTips();
            nextKeyTips = null;
            lastcaption = String.Empty;
            // When itemCollector holds the pointed item, it does the move through
            // IKeyboardNavigator; otherwise the tab container pushes the focus down from the
            // pointed item.
            if (itemCollector != null && itemCollector.ContainsItem(GetPointedItem()))
            {
                ((IKeyboardNavigator)itemCollector).MoveDown(GetPointedItem());
            }
            else
            {
                tabContainer.MovePushedDown(GetPointedItem());                    
            }
        }

        /// <summary>
        /// Move the step focus.
        /// </summary>
        private void Ribbon_Up()
        {
            // Same reset of key tip state as the other navigation steps.
            ResetKeyTips();
            nextKeyTips = null;
            lastcaption = String.Empty;
            // Inside the item collector the move is delegated to it and the method ends.
            if (itemCollector != null && itemCollector.ContainsItem(GetPointedItem()))
            {
                ((IKeyboardNavigator)itemCollector).MoveUp(GetPointedItem());
                return;
            }

            // On a group item only the collector's start position is set, to the horizontal center
            // of the pointed item. Example: bounds.X 100 and width 60 give 130. This happens only
            // when lastpointedtab is 0 and a collector exists.
            if (GetPointedItem() is GroupItem)
            {
                if (lastpointedtab == 0 && itemCollector != null)
                {
                    itemCollector.SetStartPosition(GetPointedItem().bounds.X +
                                                 (GetPointedItem().bounds.Width/2));
                }
            }
            else
            {
                // For other items the tab container tries to move up; when it cannot, focus goes
                // to the item GetLastItem returns for the selected tab.
                bool ok = tabContainer.MovePushedUp(GetPointedItem());
                if (!ok)
                {
                    this.HoverItem(quickAccessToolbar.GetLastItem(SelectedTab));
                }
            }
        }

        /// <summary>
        /// Moves focus to to the left, if the item is not in a groupItem, moves the focus to the button word.
        /// </summary>
        private void Ribbon_Left()
        {
            // Resets key tip state before moving, as the other navigation steps do.
            ResetKeyTips();
            nextKeyTips = null;
            lastcaption = String.Empty;

            // If the pointed item is the button word.
            if (btWord != null && GetPointedItem() == btWord)
            {
                // When btWord is pointed, the quick access toolbar handles the move itself.
                quickAccessToolbar.LeftButtonWord();
            }
            else if(itemCollector != null && itemCollector.ContainsItem(GetPointedItem()))
            {
                ((IKeyboardNavigator)itemCollector).MoveLeft(GetPointedItem());
            }
            else
            {
                // The pointed item is null or it is a groupItem
                if (GetPointedItem() == null || GetPointedItem() is GroupItem)
                {
                    // If the pointed group is at index 0 of the toolbar's commands and belongs to
                    // the selected tab, focus goes to btWord.
                    if (quickAccessToolbar.AllCommands.IndexOf((GroupItem)GetPointedItem()) == 0 &&
                        ((GroupItem)GetPointedItem()).GetTab() == selectedTab && btWord != null)
                    {
                        this.HoverItem(btWord);
                        return;
                    }
                    else
                    {
                        // Otherwise the toolbar is scrolled left and the item GetLastItem returns
                        // for the selected tab is hovered.
                        quickAccessToolbar.SimulateScrollLeft(true);
                        this.HoverItem(quickAccessToolbar.GetLastItem(selectedTab));
                    }
                }
                else
                    tabContainer.MovePushLeft(GetPointedItem());
            }
        }

        /// <summary>
        /// Moves focus to to the right, if the item is not a groupItem, move the focus to the button word.
        /// </summary>
        private void Ribbon_Right()
        {
            // Mirror of Ribbon_Left, moving focus to the right.
            ResetKeyTips();
            nextKeyTips =null;
            lastcaption = String.Empty;

            // If the pointed item is the button word.
            if (btWord != null && GetPointedItem() == btWord)
            {
                quickAccessToolbar.RightButtonWord();
            }
            else if (itemCollector != null && itemCollector.ContainsItem(GetPointedItem()))
            {
                ((IKeyboardNavigator)itemCollector).MoveRight(GetPointedItem());
            }
            else
            {
                // The pointed item is null or it is a groupItem
                if (GetPointedItem() == null || GetPointedItem() is GroupItem)
                {
                    // The null check comes first, so a null pointed item goes straight to the
                    // scroll branch; otherwise a group at the last index of the toolbar's commands
                    // on the selected tab moves focus to btWord.
                    if (GetPointedItem() != null &&
                        quickAccessToolbar.AllCommands.IndexOf((GroupItem)GetPointedItem()) ==
                        quickAccessToolbar.AllCommands.Count - 1 && ((GroupItem)GetPointedItem()).GetTab() == selectedTab &&
                         btWord != null)
                    {
                        // Returns right after hovering btWord, so no scroll happens.
                        this.HoverItem(btWord);
                        return;
                    }
                    else
                    {
                        // Scrolls the toolbar right, then hovers the item GetLastItem returns for
                        // the selected tab.
                        quickAccessToolbar.SimulateScrollRight(true);
                        HoverItem(quickAccessToolbar.GetLastItem(selectedTab));
                    }
                }
                else
                    tabContainer.MovePushRight(GetPointedItem());
            }
        }

        /// <summary>
        /// Moves the focus to the next item.
        /// </summary>
        private void Ribbon_Next()
        {
            // Moves forward in tab order; the branches cover btWord, items in the collector, group
            // items and all remaining items.
            ResetKeyTips();
            nextKeyTips = null;
            lastcaption = String.Empty;

            // From btWord focus goes into the collector from its start (MoveNext with null) or,
            // with no collector, to the group GetLastItem returns for the selected tab, if there
            // is one.
            if (btWord != null && GetPointedItem() == btWord)
            {
                if (itemCollector != null)
                    ((IKeyboardNavigator)itemCollector).MoveNext(null);
                else
                {
                    GroupItem gi = quickAccessToolbar.GetLastItem(SelectedTab);
                    if (gi != null)
                        this.HoverItem(gi);
                }
            }
            else
            {
                // Items held by the collector are moved by the collector itself.
                if (itemCollector != null && itemCollector.ContainsItem(GetPointedItem()))
                {
                    ((IKeyboardNavigator)itemCollector).MoveNext(GetPointedItem());
                }
                else if (GetPointedItem() is GroupItem)
                {
                    // On a group item the tab container tries to push to the right; if it cannot,
                    // the toolbar scrolls right instead.
                    if (!tabContainer.ChangePushRight())
                    {
                        quickAccessToolbar.SimulateScrollRight(false);
                        return;
                    }
                }
                else
                {
                    // For other items the tab container moves right first; if it cannot, focus
                    // falls back to btWord or, without it, into the collector from its start.
                    if (tabContainer != null)
                    {
                        bool ok = tabContainer.MovePushedRight(GetPointedItem());
                        if (!ok)
                        {
                            if (btWord != null)
                                this.HoverItem(btWord);
                            else if(itemCollector != null)
                                ((IKeyboardNavigator)itemCollector).MoveNext(null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the focus to the previous item.
        /// </summary>
        private void Ribbon_Previous()
        {
            // Moves backward in tab order, mirroring Ribbon_Next.
            ResetKeyTips();
            nextKeyTips = null;
            lastcaption = String.Empty;

            // From btWord the tab container pushes to the left.
            if (btWord != null && GetPointedItem() == btWord)
            {
                tabContainer.ChangePushLeft();
            }
            else
            {
                // Items held by the collector are moved back by the collector.
                if (itemCollector != null && itemCollector.ContainsItem(GetPointedItem()))
                {
                    ((IKeyboardNavigator)itemCollector).MovePrevious(GetPointedItem());
                }
                else if (GetPointedItem() is GroupItem)
                {
                    // From a group item focus goes into the collector from its start or, if there
                    // is no collector, to btWord.
                    if (itemCollector != null)
                        ((IKeyboardNavigator)itemCollector).MovePrevious(null);
                    else if (btWord != null)
                    {
                        HoverItem(btWord);
                    }
                    // Returns so the tab container fallback below is skipped for group items.
                    return;
                }
                else if (tabContainer != null)
                {
                    // If the container cannot move left, focus goes to the group GetLastItem
                    // returns for the selected tab, if there is one.
                    bool ok = tabContainer.MovePushedLeft(GetPointedItem());
                    if (!ok)
                    {
                        GroupItem gi = quickAccessToolbar.GetLastItem(SelectedTab);
                        if (gi != null)
                            this.HoverItem(gi);
                    }
                }
            }
        }

        /// <summary>
        /// Processes the keyboard and mouse messages that drive the key tips and the keyboard navigation.
        /// </summary>
        /// <param name="message">The message to process.</param>
        /// <returns>True if the message was handled.</returns>
        private bool DownTabOnEnter(ref Message message)
        {
            // Returns true only for messages this method consumed; every other path leaves the
            // message for normal processing.
            bool Handled = false;

            // No outermost MDI parent, or a disabled one, means no key handling at all.
            Control outermostParent = MdiParentHelper.GetOutermostMdiParent(this);
            if (outermostParent == null || !outermostParent.Enabled)
                return false;

            // The UI permission is asserted only around the Form.ActiveForm checks and reverted in
            // the finally block.
            UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
            permission.Assert();
            try
            {
                try
                {
                    // Messages are processed only when this Ribbon's form is the active form, or
                    // is the active MDI child of the active form; any other case drops the drop
                    // state and key tip mode and returns false.
                    Form form = FindForm();
                    // If there is a merged container, the parentform of the RibbonControl is not actived.
                    if (form != Form.ActiveForm)
                    {
                        // If any other form is active, reset the translator.
                        if (Form.ActiveForm == null || Form.ActiveForm.ActiveMdiChild == null || Form.ActiveForm.ActiveMdiChild != form)
                        {
                            ResetDropState();
                            SetKeyTipMode(false);
                            return false;
                        }
                    }
                }
                catch
                {
                    // Any exception during the check leaves the message unhandled instead of
                    // propagating.
                    return false;
                }
            }
            finally
            {
                // Reverting in finally ensures the assert never outlives this check, including on
                // the return paths inside the try.
                CodeAccessPermission.RevertAssert();
            }

            // Win32 message numbers; each case handles its message and then breaks to the shared
            // return.
            switch (message.Msg)
            {
                // Activation changes end key tip mode but stay unhandled so the system still
                // processes them.
                case 0x0006: // WM_ACTIVATE
                case 0x001C: // WM_ACTIVATEAPP
                    SetKeyTipMode(false);
                    break;
                // Any mouse button press, in the client or non-client area, leaves key tip mode
                // without consuming the click.
                case 0x00A1: // WM_NCLBUTTONDOWN
                case 0x00A4: // WM_NCRBUTTONDOWN
                case 0x00A7: // WM_NCMBUTTONDOWN
                case 0x0201: // WM_LBUTTONDOWN
                case 0x0204: // WM_RBUTTONDOWN
                case 0x0207: // WM_MBUTTONDOWN
                case 0x020B: // WM_XBUTTONDOWN
                    SetKeyTipMode(false);
                    break;
                // Wheel scrolling applies only while not minimized, with the cursor over the
                // Ribbon, and when focus is not inside a child control (the Ribbon itself having
                // focus is allowed).
                case 0x020A: // WM_MOUSEWHEEL
                    if (!Minimized)
                    {
                        if (this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
                        {
                            if (!this.ContainsFocus || this.Focused)
                            {
                                //Determine the positive or negative wheel.
                                int delta = 0;
                                try
                                {
                                    // On 64-bit, the shift left then right by 32 keeps only the
                                    // low 32 bits, sign-extended, so the cast to int cannot
                                    // overflow.
                                    if (IntPtr.Size == 8)
                                    {
                                        delta = (int)((long)message.WParam << 32 >> 32);
                                    }
                                    else
                                    {
                                        delta = (int)message.WParam;
                                    }

                                    // The high word of wParam is the signed wheel distance in
                                    // steps of 120 per notch. Example: wParam 0x00780000 gives 120
                                    // / 120 = 1, and 0xFF880000 gives -120 / 120 = -1.
                                    delta = (delta >> 16) / 120;
                                }
                                catch
                                {
                                    // If extraction throws, only the sign of wParam decides, as
                                    // one notch up or down.
                                    if ((long)message.WParam > 0)
                                        delta = 1;
                                    else
                                        delta = -1;
                                }
                                // The wheel message is consumed once the delta has been passed on,
                                // even when the delta is 0.
                                ProcessMouseWheel(delta);
                                Handled =  true;
                            }
                        }
                    }
                    break;
                // Every key-down first closes any dropped state, then folds the Shift and Control
                // modifiers into the key code for the switch below.
                case 0x0100: // WM_KEYDOWN
                    {
                        ResetDropState();
                        // With Alt held the code has no modifier flags, so only the bare-key cases
                        // can match.
                        int _wParam = GetWithShortcutKeyDefinition(message.WParam);
                        bool checkShortcut = false;

                        // In the KeyDown Message the Wparam equals the Keys message.
                        switch (_wParam)
                        {
                            // Escape is consumed only in key tip mode; outside it the key passes
                            // through untouched.
                            case (int)(Keys.Escape):
                                if (!IsInKeyTipMode())
                                    break;
                                ESC_PROCESS();
                                Handled = true;
                                break;
                            // Fired when Keyboard Left has been clicked.
                            case (int)(Keys.Left):
                                if (!IsInKeyTipMode())
                                    break;

                                // Moves the focus left.
                                Ribbon_Left();
                                // Arrow keys are consumed only in key tip mode; outside it they
                                // are not turned into shortcuts either, because checkShortcut
                                // stays false.
                                Handled = true;
                                break;
                            // Fired when Shift + Tab is pressed. 
                            case (int)(Keys.Shift | Keys.Tab):
                                if (!IsInKeyTipMode())
                                    break;
                                // Shift+Tab arrives here already combined by
                                // GetWithShortcutKeyDefinition.
                                Ribbon_Previous();
                                Handled = true;
                                break;
                            // Fired when Keyboard right has been clicked
                            case (int)(Keys.Right):
                                if (!IsInKeyTipMode())
                                    break;

                                // Moves the focus right.
                                Ribbon_Right();
                                Handled = true;
                                break;
                            // Fired when Keyboard Down has been clicked
                            case (int)(Keys.Down):
                                if (!IsInKeyTipMode())
                                    break;

                                // Moves the focus down.
                                Ribbon_Down();
                                Handled = true;
                                break;
                            // Fired when Keyboard Up has been clicked
                            case (int)(Keys.Up):
                                if (!IsInKeyTipMode())
                                    break;

                                // Moves the focus up.
                                Ribbon_Up();
                                Handled = true;
                                break;
                            // Fired when Tab has been pressed
                            case (int)(Keys.Tab):
                                if (!IsInKeyTipMode())
                                    break;

                                // Tab goes to Ribbon_Next unless ModifierKeys equals Keys.Shift
                                // exactly.
                                if (ModifierKeys == Keys.Shift)
                                {
                                    Ribbon_Previous();
                                }
                                else
                                    Ribbon_Next();
                                Handled = true;
                                break;
                            // Fired when F4 has been pressed
                            case (int)(Keys.F4):
                                // When the pointed item is a Dropdown button.
                                if (IsInKeyTipMode() && GetPointedItem() is DropDownButton)
                                {
                                    ((DropDownButton)GetPointedItem()).DropDown(true);
                                    // F4 drops a pointed DropDownButton in key tip mode; in every
                                    // other case it is treated as a possible shortcut.
                                    Handled = true;
                                }
                                else
                                    checkShortcut = true;
                                break;
                            // Fired when KeyboardEnter or SPACE has been clicked
                            case (int)(Keys.Enter):
                            // Enter and Space act on the pointed item only when it has no command
                            // or its command is enabled; the key is consumed in key tip mode even
                            // when nothing happens.
                            case (int)(Keys.Space):
                                if (!IsInKeyTipMode())
                                    break;
                                if (GetPointedItem() != null)
                                {
                                    if (GetPointedItem().GetCommand() == null ||
                                        GetPointedItem().GetCommand().Enabled)
                                    {
                                        // A drop-down button opens its menu; other items are
                                        // clicked only when their command is a ButtonCommand.
                                        if (GetPointedItem() is DropDownButton)
                                        {
                                            ((DropDownButton)GetPointedItem()).DropDown(true);
                                        }
                                        else if (GetPointedItem().GetCommand() is ButtonCommand)
                                        {
                                            GetPointedItem().GetCommand().InvokeOnClick();
                                        }
                                    }
                                }
                                Handled = true;
                                break;
                            default:
                                // Every key not listed above is tested as a shortcut.
                                checkShortcut = true;
                                break;
                        }

                        if (checkShortcut)
                        {
                            // The combined key code is used as a Shortcut value and acted on only
                            // if the Shortcut enum defines it, so plain letters with no modifiers
                            // are never looked up.
                            Shortcut shortcut = (Shortcut)_wParam;

                            if (Enum.IsDefined(typeof(Shortcut), shortcut))
                            {
                                // The unmanaged-code assert covers only the Control.FromHandle
                                // lookup and is reverted in the finally.
                                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
                                Control focusedControl = null;
                                try
                                {
                                    try
                                    {
                                        // Lookup failures leave focusedControl null;
                                        // TabAccelerateKey still runs with null.
                                        focusedControl = Control.FromHandle(message.HWnd);
                                    }
                                    catch
                                    {
                                    }
                                }
                                finally
                                {
                                    CodeAccessPermission.RevertAssert();
                                }
                                // The key is consumed only when TabAccelerateKey reports it used
                                // the shortcut.
                                if (TabAccelerateKey(shortcut, focusedControl, message))
                                {
                                    Handled = true;
                                }
                            }
                        }
                        break;
                    }
                // Alt-characters start key tip mode only while it is off and merge keyboard
                // handling is active.
                case 0x0106: // WM_SYSCHAR
					if (!IsInKeyTipMode() && mergeKeyboardManipulation)
					{
                        bool withcontrol = false;
                        Shortcut withshortcut;
						// F10 uses the modifier-combined code; any other character gets the offset
						// 262144 added, and the sum is tested as a Shortcut.
						if ((int)message.WParam == (int)Keys.F10)
						{
                            int _wParamVal = GetWithShortcutKeyDefinition(message.WParam);
                            withshortcut = (Shortcut)_wParamVal;
						}
						else
						{
							withcontrol = true;
                            withshortcut = (Shortcut)(262144 + (int)message.WParam);
						}

                        // Key tips are used when no Shortcut matches, or when the character is a
                        // letter or digit outside the F10 path, so Alt+letter goes to key tips
                        // even if a Shortcut of that value exists.
                        if (!Enum.IsDefined(typeof(Shortcut), withshortcut) ||
                            (withcontrol && Char.IsLetterOrDigit((char)(int)message.WParam)))
						{
							int kval = message.LParam.ToInt32();
							// Bit 30 of lParam is the Win32 previous-key-state flag; characters
							// from an auto-repeated held key are ignored, so holding a key
							// triggers only one key tip.
							if ((kval & 0x40000000) != 0x40000000)
							{
								char character = ((char)(int)message.WParam);
								if (Char.IsLetterOrDigit(character))
								{
									// Key tip mode is switched on first so that TakeKeytip
									// receives the character in that mode.
									SetKeyTipMode(true);
									TakeKeytip(character);
								}
							}		
						}
					}
					break;
                // Plain characters matter only in key tip mode, where they select key tips.
                case 0x0102: // WM_CHAR
                    if (!IsInKeyTipMode())
                        break;

                    // When skipParentTranslateKeyMsg is set, the control's own preprocessing gets
                    // the character first; if it handles it, key tip mode ends, otherwise the flag
                    // is cleared and the character is used as a key tip.
                    if (!skipParentTranslateKeyMsg || !PreProcessMessage(ref message))
                    {
                        skipParentTranslateKeyMsg = false;
                        TakeKeytip((char)(int)message.WParam);
                        Handled = true;
                    }
                    else
                        SetKeyTipMode(false);
                    break;
                // System key-ups are ignored when only Control is held; forceToggleAltMenu and
                // altToggleHandled are cleared after every such message, so each lasts for a
                // single key press.
                case 0x0105: // WM_SYSKEYUP
                    ResetDropState();
                    if (ModifierKeys != Keys.Control)
                    {
                        // Releasing F10 ends key tip mode unless the matching key-down just turned
                        // it on through forceToggleAltMenu.
                        if ((int)message.WParam == (int)Keys.F10)
                        {
                            if (!forceToggleAltMenu)
                                SetKeyTipMode(false);
                            Handled = true;
                        }
                        else if ((int)message.WParam == (int)Keys.Menu)
                        {
                            // Releasing Alt toggles key tip mode unless mergeContainerMin_Click
                            // already switched it on for this press.
                            if (!altToggleHandled)
                                SetKeyTipMode(!IsInKeyTipMode());
                            Handled = true;
                        }
                    }
                    forceToggleAltMenu = false;
                    altToggleHandled = false;
                    break;
                // System key-downs are split between key tip mode, where Alt+letter selects key
                // tips, and normal mode, where they may trigger shortcuts or enter key tip mode.
                case 0x0104: // WM_SYSKEYDOWN
                    if (IsInKeyTipMode())
                    {
                        // The Alt and F10 key-downs themselves are left to the key-up handling.
                        if ((int)message.WParam != (int)Keys.Menu &&
                            (int)message.WParam != (int)Keys.F10)
                        {
                            // Only an Alt combination that is not a defined Shortcut is sent to
                            // TakeKeytip; Handled reflects whether a key tip took it.
                            Shortcut altShortcut = (Shortcut)(262144 + (int)message.WParam);
                            if (!Enum.IsDefined(typeof(Shortcut), altShortcut))
                            {
                                Handled = TakeKeytip((char)(int)message.WParam);
                            }
                        }
                    }
                    else if (!mergeKeyboardManipulation)
                    {
                        // Normal mode, only when merge keyboard handling is not active; the
                        // Shortcut value is built as in the WM_SYSCHAR case.
                        Shortcut withshortcut;
                        if ((int)message.WParam == (int)Keys.F10)
                        {
                            int data = GetWithShortcutKeyDefinition(message.WParam);
                            withshortcut = (Shortcut)data;
                        }
                        else
                        {
                            withshortcut = (Shortcut)(262144 + (int)message.WParam);
                        }

                        // A defined Shortcut is offered to TabAccelerateKey first, with the
                        // focused control looked up under the same scoped assert as for
                        // WM_KEYDOWN.
                        if (Enum.IsDefined(typeof(Shortcut), withshortcut))
                        {
                            ResetDropState();
                            new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
                            Control focusedControl = null;
                            try
                            {
                                try
                                {
                                    focusedControl = Control.FromHandle(message.HWnd);
                                }
                                catch
                                {
                                }
                            }
                            finally
                            {
                                CodeAccessPermission.RevertAssert();
                            }
                            // If no tab took the shortcut, F10 enters key tip mode when no control
                            // is focused or the focused control reports it does not need the
                            // message.
                            if (TabAccelerateKey(withshortcut, focusedControl, message))
                            {
                                Handled = true;
                            }
                            else if ((int)message.WParam == (int)Keys.F10 &&
                                (focusedControl == null ||
                                    focusedControl.PreProcessControlMessage(ref message) ==
                                    PreProcessControlState.MessageNotNeeded))
                            {
                                SetKeyTipMode(true);
                                // forceToggleAltMenu keeps the coming F10 key-up from switching
                                // key tip mode straight back off.
                                forceToggleAltMenu = true;
                            }
                        }
                        else if ((int)message.WParam == (int)Keys.Menu)
                        {
                            // A bare Alt key-down calls MergeResetTabsItem; any other undefined
                            // combination only closes the drop state.
                            MergeResetTabsItem();
                        }
                        else
                            ResetDropState();
                    }
                    break;
            }

            // Handled is still false for messages that were only observed, such as activation or
            // mouse presses.
            return Handled;
        }

        #endregion Keyboardh Handling
    }
}
