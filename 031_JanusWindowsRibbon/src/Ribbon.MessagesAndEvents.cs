/*
 * The ribbon's accessibility object, its window procedure (the title bar strip is transparent to
 * the hit test while the frame handler nonClientAreaHandler paints the form's frame) and its visibility and system
 * colour handlers, which lay the title bar (titleBar) and the ribbon out again and rebuild the frame
 * handler and the quick access toolbar. The remaining members store event handlers in the
 * control's Events list and raise them on request.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace Janus.Windows.Ribbon
{
    [LicenseProvider(typeof(RibbonLicenseProvider))]
    public partial class Ribbon : System.Windows.Forms.Control, IMessageFilter, IJanusXmlLayoutsSupport, ISupportInitialize, IPersistComponentSettings, IVisualStyleManagerListener
    {
        #region Private methods
        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.Click"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }
        /// <summary>
        /// Returns the accessibility object for the control.
        /// </summary>
        /// <returns>The accessibility object for this control.</returns>
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            // Screen readers are given a RibbonAccessibleObject created for this ribbon.
            return new RibbonAccessibleObject(this);
        }

        /// <inheritdoc />
        protected override void WndProc(ref Message m)
        {
            const int WM_NCHITTEST = 0x84;

            // The hit test is handled here only for a non-MDI ribbon whose caption bar is shown
            // and whose frame handler (nonClientAreaHandler) paints the form's frame.
            if (m.Msg == WM_NCHITTEST && nonClientAreaHandler != null && !IsMDIChild && ShowCaptionBar)
            {
                // LParam holds the screen point packed into one integer, and Point(int) takes X
                // from the low 16 bits and Y from the high 16 bits.
                Point wordPoint = new Point(m.LParam.ToInt32());
                Point point = PointToClient(wordPoint);
                if (parentForm != null && parentForm.FormBorderStyle != FormBorderStyle.None)
                {
                    // Points inside the title bar strip on a bordered window are answered with -1
                    // (transparent), so the form's frame handler takes them; base processing is
                    // skipped. All other points go to the base control.
                    if (titleBar.Bounds.Contains(point))
                    {
                        m.Result = new System.IntPtr(-1);
                        return;
                    }
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">Event Arguments</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // While changingVisibleForFormSize is set (the ribbon is hidden or shown for the form's size), the visibility
            // change is not saved, so those changes do not replace the requested state in requestedVisible.
            if (!changingVisibleForFormSize)
                requestedVisible = Visible;
            // The title bar lays out again, and so re-checks whether its application button
            // exists, each time visibility changes.
            titleBar.InvalidateLayout();

            if (nonClientAreaHandler != null && ParentForm != null && !this.DesignMode)
            {
                if (IsMDIChild)
                {
                    // An MDI child's parent form gets a SetWindowPos call with zero position and
                    // size and the flags shown.
                    Win32NativeMethods.SetWindowPos(ParentForm.Handle, IntPtr.Zero, 0, 0, 0, 0, 0x0020 | 0x0010 | 0x0002 | 0x0001);
                }
                else
                {
                    // Other parent forms grow by one pixel and shrink back, which runs their
                    // resize handling twice and leaves the original width.
                    ParentForm.Width += 1;
                    ParentForm.Width -= 1;
                }
            }
        }

        /// <summary>
        /// Resets the control when the visual style is changed
        /// </summary>
        /// <param name="e">Event Arguments</param>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);

            // The frame handler (nonClientAreaHandler) is disposed and cleared, so it cannot outlive the old
            // colors. The form is told of the theme change first (WM_THEMECHANGED), and only when
            // parentForm has a created handle.
            if (nonClientAreaHandler != null)
            {
                if (parentForm != null && parentForm.IsHandleCreated)
                    Win32NativeMethods.SendMessage(ParentForm.Handle, 0x031A, IntPtr.Zero, IntPtr.Zero);
                nonClientAreaHandler.Dispose();
                nonClientAreaHandler = null;
            }

            // The ribbon is refreshed twice: once here after the frame handler is dropped, and
            // again below after composition and the title bar's colors are updated.
            InvalidateRibbonLayout();

            // Composition is queried only on OS major version 6 or later. In the designer, or on
            // earlier versions, it is always false.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                bool compositionEnabled = false;
                DwmNativeMethods.IsCompositionEnabled(ref compositionEnabled);
                IsCompositionEnabled = (compositionEnabled && !DesignMode);
            }
            else
                IsCompositionEnabled = false;

            if (parentForm != null)
            {
                // The form's frame is taken up again (RehookFrame(true, false): hooked, not painted at
                // once) when parentForm is set, before the colors are reset.
                this.RehookFrame(true, false);
            }

            titleBar.InvalidateLayout();

            InvalidateRibbonLayout();

            // The quick access toolbar is rebuilt after the final refresh, so it picks up the new
            // colors.
            if (quickAccessBar != null)
            {
                quickAccessBar.Refresh();
            }

            try
            {
                //Handle over mdi parent.
                Width += 1;
                Width -= 1;

                if (parentForm != null)
                {
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        // On OS major version 6 or later, parentForm gets a SetWindowPos call with the
                        // flags shown and its layout is resumed. parentForm and all its children are then
                        // invalidated on every version.
                        Win32NativeMethods.SetWindowPos(parentForm.Handle, IntPtr.Zero, 0, 0, 0, 0, 0x0020 | 0x0010 | 0x0002 | 0x0001);
                        parentForm.ResumeLayout();
                    }

                    parentForm.Invalidate(true);
                }
            }
            catch { }
        }

        protected override void SetVisibleCore(bool value)
        {
            // The requested visibility is recorded in requestedVisible unless changingVisibleForFormSize is set, that is unless the
            // change comes from hiding the ribbon for a small form (UpdateVisibilityForFormSize).
            if (!this.changingVisibleForFormSize)
                this.requestedVisible = value;
            base.SetVisibleCore(value);
        }

        #endregion

        #region Protected methods that call Events

        /// <summary>
        /// Event fired when the drop-down window of a command is about to close.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is about to be closed.")]
        public event DropDownClosingEventHandler CommandDropDownClosing
        {
            // Handlers are kept in the control's Events list under the event's key. Adding
            // combines delegates and removing takes one off.
            add { this.Events.AddHandler(CommandDropDownClosingEvent, value); }
            remove { this.Events.RemoveHandler(CommandDropDownClosingEvent, value); }
        }
        /// <summary>
        /// Triggers the CommandDropDownClosing event.
        /// </summary>
        /// <param name="e">An DropDownClosingEventArgs that contains the event data.</param>
        protected virtual void OnCommandDropDownClosing(DropDownClosingEventArgs e)
        {
            // The list returns null when no handler is registered, so the event is raised only
            // when a delegate exists.
            DropDownClosingEventHandler handler = (DropDownClosingEventHandler)this.Events[CommandDropDownClosingEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the drop-down window of a command is just closed.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is closed.")]
        public event CommandEventHandler CommandDropDownClosed
        {
            add { this.Events.AddHandler(CommandDropDownClosedEvent, value); }
            remove { this.Events.RemoveHandler(CommandDropDownClosedEvent, value); }
        }
        /// <summary>
        /// Triggers the CommandDropDownClosed event.
        /// </summary>
        /// <param name="e">An CommandEventArgs that contains the event data.</param>
        protected virtual void OnCommandDropDownClosed(CommandEventArgs e)
        {
            // Every raiser below follows this pattern: fetch the delegate by key, cast it to the
            // event's handler type, and invoke it with this ribbon as sender.
            CommandEventHandler handler = (CommandEventHandler)this.Events[CommandDropDownClosedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the drop-down window of a command is about to open.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is opening.")]
        public event CommandCancelEventHandler CommandDropDownOpening
        {
            add { this.Events.AddHandler(CommandDropDownOpeningEvent, value); }
            remove { this.Events.RemoveHandler(CommandDropDownOpeningEvent, value); }
        }
        /// <summary>
        /// Triggers the CommandDropDownOpening event.
        /// </summary>
        /// <param name="e">An CommandCancelEventArgs that contains the event data.</param>
        protected virtual void OnCommandDropDownOpening(CommandCancelEventArgs e)
        {
            // Handlers run synchronously, so any Cancel value they set on e can be read once this
            // method returns.
            CommandCancelEventHandler handler = (CommandCancelEventHandler)this.Events[CommandDropDownOpeningEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the drop-down window of a command is just opened.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is opened.")]
        public event CommandEventHandler CommandDropDownOpened
        {
            add { this.Events.AddHandler(CommandDropDownOpenedEvent, value); }
            remove { this.Events.RemoveHandler(CommandDropDownOpenedEvent, value); }
        }
        /// <summary>
        /// Triggers the CommandDropDownOpened event.
        /// </summary>
        /// <param name="e">An CommandEventArgs that contains the event data.</param>
        protected virtual void OnCommandDropDownOpened(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)this.Events[CommandDropDownOpenedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a command on the Ribbon is finally clicked
        /// </summary>
        [Description("Occurs when the user clicks on a Command.")]
        public event CommandEventHandler CommandClick
        {
            add { this.Events.AddHandler(CommandClickEvent, value); }
            remove { this.Events.RemoveHandler(CommandClickEvent, value); }
        }
        /// <summary>
        /// Triggers the CommandClick event.
        /// </summary>
        /// <param name="e">An CommandEventArgs that contains the event data.</param>
        protected virtual void OnCommandClick(CommandEventArgs e)
        {
            // CommandClick handlers receive the same CommandEventArgs instance that was passed in.
            CommandEventHandler handler = (CommandEventHandler)this.Events[CommandClickEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a command is added to the quickAccessToolbar.
        /// </summary>
        [Description("Occurs when a Command is added to the QuickAccesssCommands collection. .")]
        public event CommandEventHandler QuickAccessCommandAdded
        {
            add { this.Events.AddHandler(QuickAccessCommandAddedEvent, value); }
            remove { this.Events.RemoveHandler(QuickAccessCommandAddedEvent, value); }
        }
        /// <summary>
        /// Triggers the QuickAccessCommandAdded event
        /// </summary>
        /// <param name="e">An CommandEventArgs that contains the event data.</param>
        protected virtual void OnQuickAccessCommandAdded(CommandEventArgs e)
        {
            // Raised with the command's event args after it is added to the quick access commands.
            // With no subscriber, nothing happens.
            CommandEventHandler handler = (CommandEventHandler)this.Events[QuickAccessCommandAddedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a command is removed to the quickAccessToolbar.
        /// </summary>
        [Description("Occurs when a Command is removed from the QuickAccesssCommands collection. .")]
        public event CommandEventHandler QuickAccessCommandRemoved
        {
            add { this.Events.AddHandler(QuickAccessCommandRemovedEvent, value); }
            remove { this.Events.RemoveHandler(QuickAccessCommandRemovedEvent, value); }
        }
        /// <summary>
        /// Triggers the QuickAccessCommandRemoved event
        /// </summary>
        /// <param name="e">An CommandEventArgs that contains the event data.</param>
        protected virtual void OnQuickAccessCommandRemoved(CommandEventArgs e)
        {
            // The removal counterpart of QuickAccessCommandAdded, using its own key in the Events
            // list.
            CommandEventHandler handler = (CommandEventHandler)this.Events[QuickAccessCommandRemovedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when click on a customize command group.
        /// </summary>
        [Description("Occurs when a command in the CustomizeMenu is clicked.")]
        public event CustomizeCommandClickEventHandler CustomizeCommandClick
        {
            add { this.Events.AddHandler(CustomizeCommandClickEvent, value); }
            remove { this.Events.RemoveHandler(CustomizeCommandClickEvent, value); }
        }
        /// <summary>
        /// Triggers the CustomizeCommandClick event.
        /// </summary>
        /// <param name="e">An CustomizeCommandClickEventArgs that contains the event data.</param>
        protected virtual void OnCustomizeCommandClick(CustomizeCommandClickEventArgs e)
        {
            // The args are passed on unchanged, so handlers can inspect the clicked customize
            // command.
            CustomizeCommandClickEventHandler handler = (CustomizeCommandClickEventHandler)this.Events[CustomizeCommandClickEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a Layout is loaded
        /// </summary>
        [Description("Occurs after a layout is loaded.")]
        public event EventHandler LayoutLoad
        {
            add { this.Events.AddHandler(LayoutLoadEvent, value); }
            remove { this.Events.RemoveHandler(LayoutLoadEvent, value); }
        }
        /// <summary>
        /// Triggers the LayoutLoad event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnLayoutLoad(EventArgs e)
        {
            // LayoutLoad subscribers get the plain EventArgs passed by the caller.
            EventHandler handler = (EventHandler)this.Events[LayoutLoadEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a new layout is set
        /// </summary>
        [Description("Occurs after the CurrentLayout property has changed.")]
        public event EventHandler CurrentLayoutChanged
        {
            add { this.Events.AddHandler(CurrentLayoutChangedEvent, value); }
            remove { this.Events.RemoveHandler(CurrentLayoutChangedEvent, value); }
        }
        /// <summary>
        /// Triggers the CurrentLayoutChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnCurrentLayoutChanged(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[CurrentLayoutChangedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a new layout is being set
        /// </summary>
        [Description("Occurs before the CurrentLayout property has changed")]
        public event System.ComponentModel.CancelEventHandler CurrentLayoutChanging
        {
            add { this.Events.AddHandler(CurrentLayoutChangingEvent, value); }
            remove { this.Events.RemoveHandler(CurrentLayoutChangingEvent, value); }
        }
        /// <summary>
        /// Triggers the CurrentLayoutChanging event.
        /// </summary>
        /// <param name="e">An CancelEventArgs that contains the event data.</param>
        protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
        {
            // As a cancelable event, handlers can set Cancel before the current layout is
            // replaced.
            System.ComponentModel.CancelEventHandler handler = (System.ComponentModel.CancelEventHandler)this.Events[CurrentLayoutChangingEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a new tab is finally selected.
        /// </summary>
        [Description("Event fired when the SelectedTab property has changed.")]
        public event TabEventHandler SelectedTabChanged
        {
            add { this.Events.AddHandler(SelectedTabChangedEvent, value); }
            remove { this.Events.RemoveHandler(SelectedTabChangedEvent, value); }
        }
        /// <summary>
        /// Triggers the SelectedTabChanged event.
        /// </summary>
        /// <param name="e">An TabEventArgs that contains the event data.</param>
        protected virtual void OnSelectedTabChanged(TabEventArgs e)
        {
            // Raised once the selection has changed, with the tab carried in TabEventArgs.
            TabEventHandler handler = (TabEventHandler)this.Events[SelectedTabChangedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a new tab is about to be selected.
        /// </summary>
        [Description("Event fired when a new RibbonTab is about to be selected")]
        public event TabCancelEventHandler ChangingSelectedTab
        {
            add { this.Events.AddHandler(ChangingSelectedTabEvent, value); }
            remove { this.Events.RemoveHandler(ChangingSelectedTabEvent, value); }
        }
        /// <summary>
        /// Triggers the ChangingSelectedTab event.
        /// </summary>
        /// <param name="e">An TabCancelEventArgs that contains the event data.</param>
        protected virtual void OnChangingSelectedTab(TabCancelEventArgs e)
        {
            // Raised before the selection changes, and Cancel set by a handler stays on e for the
            // caller.
            TabCancelEventHandler handler = (TabCancelEventHandler)this.Events[ChangingSelectedTabEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the minimized property will be changed
        /// </summary>
        [Description("Event fired when the Minimized property has changed.")]
        public event EventHandler MinimizedChanged
        {
            add { this.Events.AddHandler(MinimizedChangedEvent, value); }
            remove { this.Events.RemoveHandler(MinimizedChangedEvent, value); }
        }
        /// <summary>
        /// Triggers the MinimizedChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnMinimizedChanged(EventArgs e)
        {
            // Subscribers are notified with the args supplied by the caller.
            EventHandler handler = (EventHandler)this.Events[MinimizedChangedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the ControlBox is about to open
        /// </summary>
        [Description("Event fired when the ControlBox menu is about to be opened.")]
        public event CancelEventHandler ControlBoxOpening
        {
            add { this.Events.AddHandler(ControlBoxOpeningEvent, value); }
            remove { this.Events.RemoveHandler(ControlBoxOpeningEvent, value); }
        }
        /// <summary>
        /// Triggers the ControlBoxOpening event.
        /// </summary>
        /// <param name="e">An CancelEventArgs that contains the event data.</param>
        protected virtual void OnControlBoxOpening(CancelEventArgs e)
        {
            // Cancel set here is left on e for the code opening the control box menu.
            CancelEventHandler handler = (CancelEventHandler)this.Events[ControlBoxOpeningEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the ControlBox was opened
        /// </summary>
        [Description("Occurs when the ControlBoxMenu is opened.")]
        public event EventHandler ControlBoxOpened
        {
            add { this.Events.AddHandler(ControlBoxOpenedEvent, value); }
            remove { this.Events.RemoveHandler(ControlBoxOpenedEvent, value); }
        }
        /// <summary>
        /// Triggers the ControlBoxOpened event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnControlBoxOpened(EventArgs e)
        {
            // Raised after the control box menu is open, using its own key in the Events list.
            EventHandler handler = (EventHandler)this.Events[ControlBoxOpenedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the ControlBox was closing
        /// </summary>
        [Description("Occurs when the ControlBox menu is about to be closed.")]
        public event CancelEventHandler ControlBoxClosing
        {
            add { this.Events.AddHandler(ControlBoxClosingEvent, value); }
            remove { this.Events.RemoveHandler(ControlBoxClosingEvent, value); }
        }
        /// <summary>
        /// Triggers the ControlBoxClosing event.
        /// </summary>
        /// <param name="e">An CancelEventArgs that contains the event data.</param>
        protected virtual void OnControlBoxClosing(CancelEventArgs e)
        {
            // Cancel set by a handler stays on e for the code closing the control box menu.
            CancelEventHandler handler = (CancelEventHandler)this.Events[ControlBoxClosingEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the ControlBox was closed
        /// </summary>
        [Description("Occurs when the ControlBox menu is closed.")]
        public event EventHandler ControlBoxClosed
        {
            add { this.Events.AddHandler(ControlBoxClosedEvent, value); }
            remove { this.Events.RemoveHandler(ControlBoxClosedEvent, value); }
        }
        /// <summary>
        /// Triggers the ControlBoxClosed event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnControlBoxClosed(EventArgs e)
        {
            // Raised after the control box menu has closed.
            EventHandler handler = (EventHandler)this.Events[ControlBoxClosedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the Backstage was closing
        /// </summary>
        [Description("Occurs when the Backstage menu is about to be closed.")]
        public event CancelEventHandler BackstageClosing
        {
            add { this.Events.AddHandler(BackstageClosingEvent, value); }
            remove { this.Events.RemoveHandler(BackstageClosingEvent, value); }
        }
        /// <summary>
        /// Triggers the BackstageClosing event.
        /// </summary>
        /// <param name="e">An CancelEventArgs that contains the event data.</param>
        protected virtual void OnBackstageClosing(CancelEventArgs e)
        {
            // Cancel set by a handler stays on e for the code closing the backstage.
            CancelEventHandler handler = (CancelEventHandler)this.Events[BackstageClosingEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the Backstage was closed
        /// </summary>
        [Description("Occurs when the Backstage menu is closed.")]
        public event EventHandler BackstageClosed
        {
            add { this.Events.AddHandler(BackstageClosedEvent, value); }
            remove { this.Events.RemoveHandler(BackstageClosedEvent, value); }
        }
        /// <summary>
        /// Triggers the BackstageClosed event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnBackstageClosed(EventArgs e)
        {
            // Raised after the backstage has closed.
            EventHandler handler = (EventHandler)this.Events[BackstageClosedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the Backstage was Opening
        /// </summary>
        [Description("Event fired when the Backstage menu is about to be opened.")]
        public event CancelEventHandler BackstageOpening
        {
            add { this.Events.AddHandler(BackstageOpeningEvent, value); }
            remove { this.Events.RemoveHandler(BackstageOpeningEvent, value); }
        }
        /// <summary>
        /// Triggers the BackstageOpening event.
        /// </summary>
        /// <param name="e">An CancelEventArgs that contains the event data.</param>
        protected virtual void OnBackstageOpening(CancelEventArgs e)
        {
            // Cancel set by a handler stays on e for the code opening the backstage.
            CancelEventHandler handler = (CancelEventHandler)this.Events[BackstageOpeningEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the Backstage was opened
        /// </summary>
        [Description("Occurs when the Backstage is opened.")]
        public event EventHandler BackstageOpened
        {
            add { this.Events.AddHandler(BackstageOpenedEvent, value); }
            remove { this.Events.RemoveHandler(BackstageOpenedEvent, value); }
        }
        /// <summary>
        /// Triggers the BackstageOpened event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnBackstageOpened(EventArgs e)
        {
            // Raised after the backstage has opened.
            EventHandler handler = (EventHandler)this.Events[BackstageOpenedEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// These internal events are ordinary delegate fields, not entries in the Events list, so
        /// they are raised by invoking the field directly.
        /// </summary>
        internal event EventHandler InternalLayoutChanged;

        internal event EventHandler InternalStyleChanged;

        internal event EventHandler InternalStateChanged;

        /// <summary>
        /// Event fired when a ribbon is merged into this ribbon.
        /// </summary>
        public event EventHandler RibbonMerged;

        /// <summary>
        /// Event fired when a merged ribbon is removed from this ribbon.
        /// </summary>
        public event EventHandler RibbonUnmerged;

        #endregion
    }
}
