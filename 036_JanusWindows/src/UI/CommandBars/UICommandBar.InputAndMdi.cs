/*
 * Draws the command bar's images and popup border, finds the element or command under a point, and
 * handles arrow keys, mnemonics, shortcuts, mouse clicks and the tracking of the active child
 * window in a multi-document form. Mouse and key input resolve a UIElement, either by hit testing
 * or by scanning forward or backward, and make it the active element. That element then either has
 * its command's click invoked or opens a UIRebarMenu through CreateAndShowPopup or
 * ShowElementPopup, and a new popup opens only after CloseActiveMenus returns true. HostForm
 * subscribes to child activation on the host form, which drives UpdateMdiFormData and the
 * MdiMaximized flag, and changing that flag invalidates the menu. The keyboard selection methods
 * store Cursor.Position in savedCursorPosition and set yf and yi around their calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;
using Timer=System.Windows.Forms.Timer;
using UIElement = Janus.Windows.UI.Internal.CommandItem;
using UIRebarMenu = Janus.Windows.UI.Internal.PopupMenuControl;
using UIUtilities = Janus.Windows.UI.UIHelper;
using UIBaseRebar = Janus.Windows.UI.CommandBars.UIRebar;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Represents a toolbar or menubar.
	/// </summary>
	public partial class UICommandBar : Control
	{
		#region UI Drawing

		#endregion

		#region Public Methods

        /// <summary>
        /// Returns null when no visible element is at the point. Elements in open child menus are
        /// found as well.
        /// </summary>
        public UICommand GetCommandAt(int x, int y)
        {
            UIElement element = GetCommandElementAt(x, y);

            return element == null ? null : element.Command;
        }

        public UICommand GetCommandAt(Point pt)
        {
            return GetCommandAt(pt.X, pt.Y);
        }

		/// <summary>
		/// Gets the UICommand located at the current mouse position if the UICommand is available, null otherwise.
		/// </summary>
		/// <returns><see cref="UICommand"/> located at the current mouse position.</returns>
		public UICommand GetCommandAt()
		{
			// The screen position of the pointer is converted to client coordinates so that the
			// point-based overloads can be used.
			Point location = PointToClient(Cursor.Position);

			return GetCommandAt(location.X, location.Y);
		}

		/// <summary>
		/// Checks the bar's own elements first and returns the first visible one whose bounds
		/// contain the point. It then walks the chain of child menus starting at childMenu, converting
		/// the point through screen space into each menu's client space. Returns null when ye is
		/// null or nothing matches.
		/// </summary>
		internal UIElement GetCommandElementAt(int x, int y)
		{
            if (ye == null)
				return null;
			
			foreach(UIElement element in ye)
			{
                if (element.Bounds.Contains(x, y) && element.Visible)
					return element;
			}

			if (childMenu != null)
			{
				//search childmenu
                UIRebarMenu menu = childMenu;
                // The walk stops at the end of the chain or at the first disposed menu.
                while (menu != null && !menu.IsDisposed)
				{
					Point point = PointToScreen(new Point(x, y));
					Point p = menu.PointToClient(point);
					UIElement element = menu.GetCommandElementAt(p.X, p.Y);
					if (element != null)
						return element;
					menu = menu.ChildMenu;
				}
			}
            return null;
        }

        /// <summary>
        /// When yd is set, the commands are laid out (Layout) before the search. The result is the bounds of
        /// the first element bound to the command, else the rectangle that childMenu reports, else
        /// Rectangle.Empty.
        /// </summary>
        public Rectangle GetCommandBounds(UICommand command)
        {
			if (yd)
                Layout();

            if (ye != null)
            {
                foreach (UIElement element in ye)
                {
                    if (element.Command == command)
                    {
                        return element.Bounds;
                    }
                }
            }

            if (childMenu != null)
				return childMenu.GetElementRectangle(command);

            return Rectangle.Empty;
        }

		#endregion
		#region Private Methods
		
		internal void OnLayoutChanged(object sender, EventArgs e)
		{
			InvalidateMenu();
		}

		/// <summary>
		/// Only a UIComboBase control is affected: its drop-down is switched off.
		/// </summary>
		private void DeactivateControl(UIElement element)
		{
			if (element.Command.Control != null && element.Command.Control is Janus.Windows.EditControls.UIComboBase)
			{
				Janus.Windows.EditControls.UIComboBase combo = element.Command.Control as Janus.Windows.EditControls.UIComboBase;
				combo.SetDropDownActive(false);
			}
		}

        /// <summary>
        /// A keyboard-focus element with a hosted control gets the focus, and a UIComboBase has its
        /// drop-down activated first. For any other element, the command manager releases the focus
        /// if the bar holds it.
        /// </summary>
        private void ActivateControl(UIElement element)
        {
            if (element.IsKeyboardFocus && element.Command.Control != null)
            {
				if (element.Command.Control is Janus.Windows.EditControls.UIComboBase)
				{
					Janus.Windows.EditControls.UIComboBase combo = element.Command.Control as Janus.Windows.EditControls.UIComboBase;
					combo.SetDropDownActive(true);
				}
                element.Command.Control.Focus();
            }
            else
            {
                if (ContainsFocus)
                    CommandManager.SetFocus(false);
            }
        }

		/// <summary>
		/// Scans forward from the element after focusedItem, or from 0 when focusedItem is null, for an element
		/// that is enabled, visible and not excluded from navigation. Example: with 4 elements and
		/// focusedItem at index 3 the start is 4. Without chevronItem the start becomes 0, so the selection wraps
		/// to the first element. With chevronItem the scan finds nothing, and ExitMenuMode selects chevronItem.
		/// </summary>
		internal void SelectNextElement()
		{
            SetKeyboardMode(null, null);

			CommandManager.SetActiveCommandBar(this);
            savedCursorPosition = Cursor.Position;
			int startPosition = 0;
			if (focusedItem != null)
				startPosition = focusedItem.RelativeIndex + 1;

			if( startPosition >= this.ye.Count && chevronItem == null)
				startPosition = 0;

			// chevronItem is deselected before the scan, and ExitMenuMode selects it again if no element
			// qualifies.
			if (chevronItem != null && chevronItem.Selected)
				chevronItem.Selected = false;
			for (int i = startPosition; i < this.ye.Count; i++)
			{
                UIElement element = (UIElement)this.ye.GetElement(i);
                if (element.Enabled && !element.Command.IsExcludedFromNavigation() && element.Visible)
				{
                    bool setFocus = true;
					// For a keyboard-focus element the bar requests focus only when the parent
					// form is missing or does not already contain the focus. The hosted control is
					// activated in either case.
					if (element.IsKeyboardFocus)
					{
						Form active = DrawingHelper.FindParentForm(this);
						setFocus = (active == null || !active.ContainsFocus);
                        ActivateControl(element);
					}

					yi = true;
                    if (setFocus)
						CommandManager.SetFocus(true);

                    SetActiveElement(element);
					
					return;
				}
			}
			
			if (chevronItem != null)
				ExitMenuMode();
		}

		/// <summary>
		/// Moves the selection from focusedItem to chevronItem. If a popup is open and focusedItem has no keyboard focus,
		/// chevronItem is selected and the 350 ms timer starts, leaving focusedItem and the popup untouched.
		/// Otherwise focusedItem is cleared only when CloseActiveMenus returns true.
		/// </summary>
		private void ExitMenuMode()
		{
            if (focusedItem != null)
			{
				if (focusedItem.IsKeyboardFocus)
                    DeactivateControl(focusedItem);
				else if (GetActiveMenu() != null)
				{
					chevronItem.Selected = true;
					StartMenuModeTimer();
					return;
				}

				if (CloseActiveMenus(CommandCloseReason.CommandFocused))
				{
					focusedItem.Selected = false;
					if (focusedItem.Command != null)
						focusedItem.Command.OnUnPressed();
					focusedItem = null;
					if (ContainsFocus)
						CommandManager.SetFocus(false);
				}
			}
			// Every caller in this file checks first that chevronItem is not null.
			chevronItem.Selected = true;
		}

		/// <summary>
		/// The element passed in is swapped for the one ye returns for the same command, so another
		/// object bound to that command selects the bar's own element. selectNext takes priority
		/// over selectPrevious, and either one moves on from the element selected here.
		/// </summary>
		internal void SelectElement(UIElement element, bool selectNext, bool selectPrevious)
		{

			if (element != null && element.Command != null)
			{
                element = ye.GetElement(element.Command);
			}

			if (ye.Contains(element))
			{
                savedCursorPosition = Cursor.Position;
				focusedItem = element;
				focusedItem.Selected = true;
			}
			else if (element != null && chevronItem == element)
				ExitMenuMode();

			if (selectNext)
			{
				SelectNextElement();
				return;
			}

			if (selectPrevious)
				SelectPreviousElement();
		}

		/// <summary>
		/// Mirrors SelectNextElement but scans backward. With only chevronItem selected the scan starts at
		/// the last element. Example: if focusedItem is at index 0 and chevronItem exists, the start is -1, nothing
		/// is scanned and ExitMenuMode selects chevronItem. Without chevronItem, a negative start wraps to the last
		/// element.
		/// </summary>
		internal void SelectPreviousElement()
		{
            SetKeyboardMode(null, null);
			savedCursorPosition = Cursor.Position;
			CommandManager.SetActiveCommandBar(this);

			int startPosition = 0;
			if (focusedItem != null)
				startPosition = focusedItem.RelativeIndex - 1;
			else if (chevronItem != null && chevronItem.Selected)
				startPosition = ye.Count - 1;


			if (startPosition < 0) {
				if (chevronItem != null)
					startPosition = -1;
				else
					startPosition = ye.Count - 1;
			}

			if (chevronItem != null && chevronItem.Selected)
				chevronItem.Selected = false;

			for (int i = startPosition; i >= 0; i--)
			{
                UIElement element = (UIElement)this.ye.GetElement(i);
                if (element.Enabled && !element.Command.IsExcludedFromNavigation() && element.Visible)
				{
                    bool setFocus = true;
					if (element.IsKeyboardFocus)
					{
						Form active = DrawingHelper.FindParentForm(this);
						setFocus = (active == null || !active.ContainsFocus);
                        ActivateControl(element);
					}

					yi = true;
                    if (setFocus)
						CommandManager.SetFocus(true);

                    SetActiveElement(element);
					return;
				}
			}

			if (chevronItem != null)
				ExitMenuMode();
		}

		/// <summary>
		/// A selected element whose enabled command has child commands opens its popup after yi and
		/// yf are set. A hosted UIComboBase has its popup cleared and is dropped down. With no
		/// selected element but chevronItem selected, chevronItem's popup opens at chevronItem's screen position.
		/// </summary>
		private void ProcessEnterPressed()
		{
			if (GetSelectedElement() != null)
			{
				UICommand command = GetSelectedElement().Command;
				if(command.IsEnabled && command.Commands.Count > 0)
				{
					yi = true;
					yf = true;
					this.ShowInternalPopup(GetSelectedElement(), true);
					return;
				}
				if (focusedItem.Command.Control is Janus.Windows.EditControls.UIComboBase)
				{
					Janus.Windows.EditControls.UIComboBase combo = focusedItem.Command.Control as Janus.Windows.EditControls.UIComboBase;
					UIUtilities.ClearComboPopup(combo);
					combo.DroppedDown = true;
					return;
				}
			}
			else if (chevronItem != null && chevronItem.Selected)
			{
				CreateAndShowPopup(chevronItem, PointToScreen(chevronItem.Bounds.Location));
			}
		}

		/// <summary>
		/// On a horizontal bar Left selects the previous element with yf cleared during the move
		/// and set again afterwards. On a vertical bar it acts like Enter.
		/// </summary>
		internal void ProcessLeftKey()
		{
			if (GetActiveMenu() == null)
			{
                savedCursorPosition = Cursor.Position;

				if (!IsVertical())
				{
					yf = false;
					SelectPreviousElement();
					yf = true;
					return;
				}
				ProcessEnterPressed();
			}
		}

		/// <summary>
		/// Mirror of ProcessLeftKey. On a vertical bar Right acts like Enter, and on a horizontal
		/// bar it selects the next element.
		/// </summary>
		internal void ProcessRightKey()
		{
			if (GetActiveMenu() == null)
			{
                savedCursorPosition = Cursor.Position;

				if (IsVertical())
				{
					ProcessEnterPressed();
					return;
				}
				yf = false;
				SelectNextElement();
				yf = true;
			}
		}

		/// <summary>
		/// On a vertical bar Down selects the next element, and on a horizontal bar it acts like
		/// Enter.
		/// </summary>
		internal void ProcessDownKey()
		{
			if (GetActiveMenu() == null)
			{
                savedCursorPosition = Cursor.Position;

				if (IsVertical())
					SelectNextElement();
				else
					ProcessEnterPressed();
			}
		}


		/// <summary>
		/// Performs a mnemonic keyboard action.
		/// </summary>
		/// <param name="charCode">Char representing the Alt+Key.</param>
		/// <returns>
		/// true if there is any command with the corresponding mnemonic
		/// otherwise returns false.
		/// </returns>
		internal bool ProcessMnemonic(char charCode)
		{
			// Both sides are lower-cased, so 'F' and 'f' match the same mnemonic.
			charCode = Char.ToLower(charCode);

			if (GetActiveMenu() == null)
			{
				for (int i = 0; i < zu.Count; i++)
				{
					UICommand command = zu[i];

                    // Only visible, enabled, available, non-separator commands on an enabled bar
                    // count. Commands whose resolved style (GetStyle) is Image are skipped.
                    if (command.RuntimeVisible && command.IsEnabled && command.IsAvailable() && this.Enabled && command.CommandType != CommandType.Separator)
					{
						CommandStyle cstyle = GetStyle(command);
						if (cstyle != CommandStyle.Image)
						{
							char key = Char.ToLower(command.Mnemonic);

							// The first matching command in zu wins. A parent command returns true
							// only if an element ended up selected, and otherwise the scan goes
							// on. A leaf command is clicked after Update repaints the bar, and
							// then the active element is cleared.
							if (charCode == key)
							{
								SetActiveElement(ye.GetElement(command));

								if (command.IsParent)
								{
									if (GetSelectedElement() != null)
                                    {
                                        yf = true;
										this.ShowInternalPopup(GetSelectedElement(), true);
                                        savedCursorPosition = Cursor.Position;
										return true;
									}
								}
								else
								{
									Update();
									command.InvokeClick();

									SetActiveElement(null);
									return true;
								}
							}
						}
					}
				}
            }

            return false;
		}

		/// <summary>
		/// Returns false when the bar is disabled or hidden. Otherwise the first enabled, available
		/// command with the shortcut wins: first in controlBoxCommand.Commands, then recursively through
		/// commands. The command is clicked when there is no sender or the sender does not need the
		/// message. Otherwise the message is rebuilt as a native MSG, translated and dispatched, so
		/// the sender handles the key instead. abv is true only during InvokeClick.
		/// </summary>
		internal bool ProcessShortcut(System.Windows.Forms.Shortcut shortcut, UICommandCollection commands, Control sender, Message msg)
		{
			if(!Enabled || !Visible)
				return false;
			
            if (controlBoxCommand != null)
			{
				foreach(UICommand com in controlBoxCommand.Commands)
				{
					if (com.IsEnabled && com.IsAvailable() && com.Shortcut == shortcut)
					{
						if (sender == null || sender.PreProcessControlMessage(ref msg) == PreProcessControlState.MessageNotNeeded)
						{
							abv = true;
							com.InvokeClick();
							abv = false;
                        }
                        else if (sender != null)
                        {
                            NativeMethods.MSG argMSG = new NativeMethods.MSG();
                            argMSG.hwnd = msg.HWnd;
                            argMSG.lParam = msg.LParam;
                            argMSG.wParam = msg.WParam;
                            argMSG.message = msg.Msg;
                            NativeMethods.TranslateMessage(ref argMSG);
                            NativeMethods.DispatchMessage(ref argMSG);
                        }
						return true;
					}
				}
			}

            foreach (UICommand cmd in commands)
            {
				if (cmd.IsEnabled && cmd.IsAvailable())
				{
                    if (cmd.Shortcut == shortcut)
                    {
                        // This message goes to the target window only for commands found in
                        // commands, not for those in controlBoxCommand.
                        NativeMethods.SendMessage(msg.HWnd, 135, IntPtr.Zero, IntPtr.Zero);
						
						if (sender == null || sender.PreProcessControlMessage(ref msg) == PreProcessControlState.MessageNotNeeded)
						{
							abv = true;
							cmd.InvokeClick();
							abv = false;
						}
						else if (sender != null)
						{
							NativeMethods.MSG argMSG = new NativeMethods.MSG();
							argMSG.hwnd = msg.HWnd;
							argMSG.lParam = msg.LParam;
							argMSG.wParam = msg.WParam;
							argMSG.message = msg.Msg;
							NativeMethods.TranslateMessage(ref argMSG);
	                        NativeMethods.DispatchMessage(ref argMSG);
						}
                        return true;
                    }
                    else if (cmd.Commands.Count > 0)
                    {
                        if (this.ProcessShortcut(shortcut, cmd.Commands, sender, msg))
                            return true;
                    }
				}
            }

            return false;
		}

		/// <summary>
		/// Moves the MdiChildActivate subscription from the old form to the new one, so only the
		/// current host form triggers UpdateMdiFormData. Assigning the same form again changes
		/// nothing.
		/// </summary>
		internal Form HostForm
		{
			get { return this.hostForm; }
			set
			{
				if (this.hostForm != value)
				{
					if (this.hostForm != null)
						this.hostForm.MdiChildActivate -= new EventHandler(OnLocalFormActivateInternal);

					this.hostForm = value;

					if (this.hostForm != null)
						this.hostForm.MdiChildActivate += new EventHandler(OnLocalFormActivateInternal);
				}
			}
		}
		
		internal Form MdiChild
		{
			get { return this.mdiChild; }
		}

		/// <summary>
		/// The previous child's SizeChanged handler is removed first, so that child no longer
		/// affects MdiMaximized. Only a Menu bar with a host form tracks the active child and
		/// invalidates the menu. Every other bar is set to not maximized.
		/// </summary>
		private void UpdateMdiFormData()
		{
			if (this.mdiChild != null)
				this.mdiChild.SizeChanged -= new EventHandler(OnLocalActiveMdiChildChanged);

			if (this.hostForm != null && this.commandBarType == CommandBarType.Menu)
			{
				this.mdiChild = hostForm.ActiveMdiChild;

				if (this.mdiChild != null)
				{
					this.mdiChild.SizeChanged += new EventHandler(OnLocalActiveMdiChildChanged);
					MdiMaximized = this.mdiChild.WindowState == FormWindowState.Maximized;
				}
				else
					MdiMaximized = false;

				InvalidateMenu();
			}
			else
				MdiMaximized = false;
		}

		/// <summary>
		/// Recomputes the flag from the tracked child's WindowState each time the child's size
		/// changes.
		/// </summary>
		private void OnLocalActiveMdiChildChanged(object sender, EventArgs e)
		{

			if (mdiChild != null && this.commandBarType == CommandBarType.Menu)
				MdiMaximized = mdiChild.WindowState == System.Windows.Forms.FormWindowState.Maximized;
			else
				MdiMaximized = false;
		}

		/// <summary>
		/// These three methods forward close, restore and minimize to the tracked child, and do
		/// nothing when there is no child.
		/// </summary>
		internal void PassCloseToMdiChild()
		{
			if (this.mdiChild != null)
				this.mdiChild.Close();
		}

		internal void PassRestoreToMdiChild()
		{
			if (this.mdiChild != null)
			{
				// Layout is suspended while the state changes, and the child is invalidated
				// together with its controls before layout resumes.
				this.mdiChild.SuspendLayout();
				this.mdiChild.WindowState = FormWindowState.Normal;
				this.mdiChild.Invalidate(true);
				this.mdiChild.ResumeLayout();
			}
		}

		internal void PassMinimizeToMdiChild()
		{
			if (this.mdiChild != null)
				this.mdiChild.WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// With a tracked child the getter reads its WindowState, so aby is used only when there is
		/// no child. A new value invalidates the menu. False also clears formButtons and controlBoxCommand, and true sets
		/// Wrappable to True.
		/// </summary>
		internal bool MdiMaximized
		{
			get
			{
				if (this.mdiChild != null)
					return mdiChild.WindowState == FormWindowState.Maximized;

				return this.aby;
			}
			set
			{
				if(this.aby != value)
				{
					this.aby = value;

					if (!value)
					{
						this.formButtons = null;
						this.controlBoxCommand = null;
					}
					else
						Wrappable = InheritableBoolean.True;

					InvalidateMenu();
				}
			}
		}

		/// <summary>
		/// Remove all default commands and restore RootCommands collection to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCommands()
		{
			Commands.ResetCommands();
		}

		/// <summary>
		/// Searches only the form's direct controls, then each owned form recursively, and returns
		/// the first UICommandBar found, or null.
		/// </summary>
		private UICommandBar FindCommandBarInForm(Form form)
		{
			foreach (Control c in form.Controls)
				if (c is UICommandBar)
					return (UICommandBar)c;

			foreach (Form f in form.OwnedForms)
			{
				UICommandBar bar = FindCommandBarInForm(f);
				if (bar != null)
					return bar;
			}
			return null;
		}
		
		private void OnLocalFormActivateInternal(object sender, EventArgs e)
		{
			if (HostForm != null && HostForm.IsMdiContainer)
				UpdateMdiFormData();
		}
        
		/// <summary>
		/// Searches the tree below command depth-first, comparing keys case-insensitively with the
		/// invariant culture. The command's own key is not compared. Example: File contains Recent,
		/// which contains Doc1, so the key "doc1" is found under File through Recent.
		/// </summary>
		internal bool ContainsSubCommand(string key, UICommand command)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;
			bool result = false;
			foreach (UICommand c in command.Commands)
			{
				if (string.Compare(key, c.Key, true, culture) == 0)
				{
					result = true;
					break;
				}
				else if (ContainsSubCommand(key, c))
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// abz ends empty whether or not aca was set, and grip, if present, has MouseDown cleared.
		/// </summary>
		internal void ResetMouseState()
		{
			if (aca != null)
			{
				abz = Point.Empty;
				aca = null;
			}

            if (grip != null)
            {
                grip.MouseDown = false;
            }

            abz = Point.Empty;
		}

        /// <summary>
        /// Throws InvalidOperationException when the rebar parent is neither a UIRebar nor a
        /// UIBaseRebar. While that parent is visible, zt is set to the opposite of Visible.
        /// HostForm is reassigned on every parent change.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            Control p = UIUtilities.GetRebarParent(this);

            if (p != null)
            {
				if(!(p is UIRebar) && !(p is UIBaseRebar))
					throw new InvalidOperationException();

                if (p != null && p.Visible)
                    zt = !this.Visible;
            }

            Form form = DrawingHelper.FindParentForm(this);
            HostForm = form;
        }

        /// <summary>
        /// ChangeLocationPriv runs only while yl is set and the bar is not floating. zr, when set,
        /// updates its bands on every move.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            if (yl && dockStyle != BarsDockStyle.Floating)
                this.ChangeLocationPriv(Location);

            if (zr != null)
                zr.UpdateBands();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            if (floatingForm != null)
                floatingForm.j();
        }

        /// <summary>
        /// The bar is never smaller than GetMinimumBarSize: its width is checked when isHorizontal is true,
        /// its height otherwise. Enforcing the minimum returns at once and leaves the repaint to
        /// the resize that the new size causes.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (isHorizontal)
            {
                if (Width < GetMinimumBarSize())
                {
                    Width = GetMinimumBarSize();
                    return;
                }
            }
            else
            {
                if (Height < GetMinimumBarSize())
                {
                    Height = GetMinimumBarSize();
                    return;
                }
            }

            if (GetTitleBar() != null)
            {
                floatingForm.j();
                return;
            }

            InvalidateMenu();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            ClearHotTracking();
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);

            // Applies only when the bar has no child controls. Each UIComboBox hosted by a command
            // in zu gets the bar's BindingContext.
            if (Controls.Count == 0)
            {
                foreach (UICommand command in this.zu)
                {
					if (command.Control is Janus.Windows.EditControls.UIComboBox)
						command.Control.BindingContext = BindingContext;
                }
            }
        }

        
		/// <summary>
		/// Clears the hot element of formButtons and the active element, and deselects grip and chevronItem. All hot
		/// elements are reset only when the pointer is outside the client area.
		/// </summary>
		internal void ClearHotTracking()
		{
			if (formButtons != null)
				formButtons.HotButton = null;

            SetActiveElement(null);

			if (!ClientRectangle.Contains(PointToClient(Cursor.Position)))
                ResetHotElements();

			if (grip != null)
				grip.Selected = false;

			if (chevronItem != null)
				chevronItem.Selected = false;
		}

		/// <summary>
		/// When aca is set, it is completed and nothing is clicked. Otherwise an element under the
		/// pointer that received the mouse-down has its command clicked after active menus close.
		/// When isHorizontal is true, an element with keyboard focus is not clicked. The pressed element is
		/// always cleared afterwards, and yf is cleared when no popup is open.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
            
			if (aca != null)
			{
				aca.Complete();
			}
			else
			{
                if (formButtons != null)
                    formButtons.OnMouseUp(e);

				UIElement element = GetCommandElementAt(e.X, e.Y);
				if (element != null && element.MouseDown)
				{
                    CloseActiveMenus(CommandCloseReason.CommandClicked);

					if (element != null )
					{
						if (!element.IsKeyboardFocus || !isHorizontal)
						{
							element.Selected = false;
							element.Pressed = false;
							element.Command.InvokeClick();
						}

					}
				}

				if (grip != null)
					grip.MouseDown = false;

				abz = Point.Empty;
            }

            CapturedElement = null;
            // The selected element stays selected if its command can activate or if it has no
            // command.
            if(GetSelectedElement() != null)
			{
				if(focusedItem.Command != null)
				{
					if (focusedItem.Command.CanActivate())
					{
						focusedItem.Selected = true;
					}
				}
				else
					focusedItem.Selected = true;
            }

			if(GetActiveMenu() == null)
				yf = false;
        }

		/// <summary>
		/// Sets the popup command from the element, then shows a new UIRebarMenu built from
		/// yv.Commands at the given screen location. Nothing opens if CloseActiveMenus returns
		/// false.
		/// </summary>
		internal void CreateAndShowPopup(UIElement vActiveElement, Point location)
		{
			SetPopupCommand(vActiveElement);
            if (CloseActiveMenus(CommandCloseReason.CommandFocused))
            {
				UIPopupSettings ups = GetPopupSettings(yv);
				UIRebarMenu menu = new UIRebarMenu(yv.Commands, vActiveElement, this, ups, true);
				menu.UseScreenCoordinates = true;
				menu.Horizontal = isHorizontal;
	            SetActiveMenu(menu);
	            menu.b(location);
            }
		}

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
			// toolTipElement is saved and restored so that ResetHotElements does not clear it.
			UIElement lastActiveElement = toolTipElement;
            ResetHotElements();
            toolTipElement = lastActiveElement;

			// When the bar cannot interact, savedCursorPosition is reset and nothing else happens. Design mode also
			// stops here.
			if (!CanInteract()) 
			{
                savedCursorPosition = Point.Empty;
				return;
			}

			if (CommandManager != null)
			{
				if(CommandManager.IsDesignMode)
					return;
				else if (ContainsFocus)
					CommandManager.SetFocus(true);
			}

			// In customize mode a left press selects the command under the pointer and drags it (or the bar by
			// its grip); nothing is clicked.
			if (CommandManager != null && CommandManager.IsCustomizing && e.Button == MouseButtons.Left)
			{
				ProcessLButtonDown(Cursor.Position);
				return;
			}

			// A right click only opens the quick customize menu, and only when
			// ShowQuickCustomizeMenu is set.
			if (e.Button == MouseButtons.Right)
			{
				if (CommandManager.ShowQuickCustomizeMenu)
					CommandManager.ShowCustomizeMenu(this);
				return;
			}


			// The element of the open popup is read before BroadcastCommandClicking, so clicking
			// the element whose popup is already open does not reopen it.
			UIElement activeElement = null;
			if (GetActiveMenu() != null)
				activeElement = GetActiveMenu().ActiveElement;

			CommandManager.BroadcastCommandClicking(CommandCloseReason.AppClicked);

			// A left click is handled in this order: grip (position saved in abz), then formButtons, then
			// chevronItem's popup, then the command element under the pointer.
			if(e.Button == MouseButtons.Left)
			{
				if(grip != null && grip.Bounds.Contains(e.X, e.Y))
				{
					abz = new Point(e.X, e.Y);
					grip.MouseDown = true;
					return;
				}
				
				if (formButtons != null)
					formButtons.OnMouseDown(e);

				if (chevronItem != null && chevronItem.Bounds.Contains(e.X, e.Y))
				{
					CreateAndShowPopup(chevronItem, PointToScreen(chevronItem.Bounds.Location));
					return;
				}

				UIElement element = GetCommandElementAt(e.X, e.Y);
				if (element != null)
				{
					if (element.Command.CanBePressed())
					{
						if (commandBarType != CommandBarType.Menu || !element.Command.IsParent)
						{
							if (!element.DropDownRectangle.Contains(e.X, e.Y))
							{
								// A parent command is pressed like a button only in split-button
								// style. A plain parent only opens its popup.
								if (!element.Command.IsParent || element.Command.GetDropDownButtonStyle() == DropDownButtonStyle.SplitButton)
								{
									CapturedElement = element;
									SetActiveElement(element);
									element.Pressed = true;
								}
							}
						}
					}

					if (element.Command.IsParent && element.Enabled && element != activeElement)
					{
						// Outside a Menu bar, a split button opens its popup only from its
						// drop-down part, which is marked Expanded. A click on the button part
						// returns after the press above.
						if (commandBarType != CommandBarType.Menu && element.Command.GetDropDownButtonStyle() == DropDownButtonStyle.SplitButton)
						{
							if (!element.DropDownRectangle.Contains(e.X, e.Y))
								return;
							else
								element.Expanded = true;
						}
						else
						{
							yf = true;
						}

						if (element != activeElement)
							this.ShowInternalPopup(element, false);
					}
				}
			}
		}

		/// <summary>
		/// Creates the timer on first use, then restarts it with a 350 ms interval. Each tick is
		/// handled by CloseMenuModeTimer.
		/// </summary>
		private void StartMenuModeTimer()
		{
			if (yj == null)
			{
				yj = new Timer();
				yj.Tick += new EventHandler(CloseMenuModeTimer);
			}
			
			yj.Interval = 350;

			yj.Start();
		}

		/// <summary>
		/// yj is cleared before the old timer is unhooked and disposed, so the next
		/// StartMenuModeTimer creates a new one. Exceptions raised while stopping are ignored.
		/// </summary>
		private void StopMenuModeTimer()
		{
            if (yj != null)
			{
                try
                {
                    yj.Stop();

                    Timer t = yj;
                    yj = null;
                    t.Stop();
                    t.Tick -= new EventHandler(CloseMenuModeTimer);

                    if (t != null)
                    {
                        t.Dispose();
                        t = null;
                    }
                }
                catch { }
			}
		}

		/// <summary>
		/// Acts once, because the timer is stopped first. If a popup is open and the pointer is
		/// outside it, the menus close and the bar stops being the active command bar. If the
		/// pointer is also outside the bar, the active element is cleared and chevronItem is deselected.
		/// </summary>
		private void CloseMenuModeTimer(object sender, EventArgs e)
		{
            try
            {
                StopMenuModeTimer();

                if (GetActiveMenu() != null)
				{
					Rectangle boundsRect = GetActiveMenu().Bounds;

					if (!boundsRect.Contains(Cursor.Position) && CloseActiveMenus(CommandCloseReason.CommandFocused))
					{
						CommandManager.SetActiveCommandBar(null);
						SetActiveMenu(null);

						Point clientMouseLoc = PointToClient(Cursor.Position);

						if (!ClientRectangle.Contains(clientMouseLoc))
						{
							SetActiveElement(null);
							if (chevronItem != null)
								chevronItem.Selected = false;
						}
					}
				}
			}
            catch { }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ControlCollection Controls
        {
            get { return base.Controls; }
        }
      
        [Localizable(true), Description("The cursor that is displayed when the mouse pointer is over the command."),
        Browsable(false)]
        public override Cursor Cursor
        {
            get
            {
                // Cursor.Position here is the static position of the pointer on the screen, so
                // this getter does not call itself.
                Point clientMousePos = PointToClient(Cursor.Position);

                // SizeAll is returned over grip's bounds. While grip exists, command cursors are
                // never used.
                if (grip != null)
                {
                    if (grip.Bounds.Contains(clientMousePos))
                        return Cursors.SizeAll;
                }
                else
                {
                    UIElement currentElement = GetCommandElementAt(clientMousePos.X, clientMousePos.Y);

                    // Otherwise the cursor of the command under the pointer is used when it has
                    // one, and base.Cursor in all other cases.
                    if (currentElement != null && currentElement.Command != null && currentElement.Command.Cursor != null)
                        return currentElement.Command.Cursor;
                }

                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool ShouldSerializeCursor()
        {
            // Returns false so the designer never writes out Cursor, which the getter computes
            // from the pointer position.
            return false;
        }
		#endregion
	}
}
