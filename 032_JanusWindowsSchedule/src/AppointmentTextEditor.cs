/*
 * Provides an in-place editor for an appointment's text: a borderless multiline TextBox is hosted
 * inside a control and resized to fill it. The constructor builds the TextBox, then applies the
 * schedule's view font and, optionally, an empty context menu. Keystrokes in the TextBox are
 * re-raised as this control's own key events. Enter, Tab and Escape reach ProcessDialogKey, which
 * hands them to the owning Schedule to end or cancel the edit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
    internal class AppointmentTextEditor : Control
    {
        private System.ComponentModel.Container components;
        public System.Windows.Forms.TextBox textBox;
        public Schedule schedule;
        public ScheduleAppointment appointment;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentTextEditor"/> class.
        /// </summary>
        /// <param name="schedule">The schedule.</param>
        /// <param name="app">The app.</param>
        /// <param name="useDefaultMenu">if set to <c>true</c> [use default menu].</param>
        internal AppointmentTextEditor(Schedule schedule, ScheduleAppointment app, bool useDefaultMenu)
            : base()
        {
            // Must run first, because the TextBox that the next lines configure is created here.
            this.InitializeComponents();
            this.schedule = schedule;
            textBox.Font = this.schedule.GetViewFont(null);
            // An empty ContextMenu replaces the TextBox's built-in edit menu, so right-clicking
            // shows nothing.
            if (!useDefaultMenu)
                textBox.ContextMenu = new ContextMenu();
            this.appointment = app;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The TextBox is disposed only when disposing is true, not on the finalizer path.
            if (disposing && this.textBox != null)
            {
                this.textBox.Dispose();
                // Clearing the reference means a second Dispose call skips the TextBox.
                textBox = null;
            }
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        [System.Security.Permissions.UIPermission(System.Security.Permissions.SecurityAction.Assert, Window = System.Security.Permissions.UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter commits the edit instead of adding a new line to the multiline TextBox, and
            // returning true stops further processing.
            if (keyData == Keys.Enter)
            {
                schedule.EndEdit();
                return true;
            }
            // Tab and Shift+Tab are acted on only when the schedule accepts tabs. If the schedule
            // doesn't handle the key itself, the edit ends and the key still falls through to base
            // processing.
            if (keyData == Keys.Tab || keyData == (Keys.Tab | Keys.Shift))
            {
                if (schedule.AcceptsTab)
                {
                    if (schedule.ControlHandlesTab(keyData))
                        return true;
                    schedule.EndEdit();
                }
            }
            // Escape cancels editing of this editor's appointment.
            if (keyData == Keys.Escape)
            {
                schedule.CancelDialogBox(this.appointment);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void InitializeComponents()
        {
            this.components = new System.ComponentModel.Container();
            // The control starts with zero size, and the TextBox gets real bounds only when
            // OnResize runs.
            this.Bounds = Rectangle.Empty;

            this.textBox = new System.Windows.Forms.TextBox();
            this.Controls.Add(this.textBox);
            this.textBox.AutoSize = false;
            this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox1";
            this.textBox.Size = new System.Drawing.Size(0, 0);
            this.textBox.TabIndex = 0;
            this.textBox.Text = "";
            // These handlers forward the TextBox's key events as this control's own, so code
            // listening on the editor sees keys typed into the inner TextBox.
            textBox.KeyDown += new KeyEventHandler(this.OnKeyDown);
            textBox.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
            textBox.KeyUp += new KeyEventHandler(OnKeyUp);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The TextBox always fills the client area. The caret is moved to the end and scrolled
            // into view, so the end of the text stays visible after a resize. Margins are
            // reapplied last, after the new bounds are in place.
            textBox.Bounds = this.ClientRectangle;
            textBox.SelectionStart = textBox.Text.Length;
            textBox.ScrollToCaret();
            TextBoxHelper.SetMargins(this.textBox);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }
    }
}
