/*
 * Hosts a condition designer control inside an inner panel and scrolls it by moving the designer
 * to negative offsets rather than scrolling the panel itself. Resizes of this control or of the
 * designer recompute the scroll bars from ContentBounds. The HScrollPos and VScrollPos setters
 * store the position read back from the base class and then reposition the designer. Notifications
 * from the designer are re-raised as ConditionsChanged and TableChanged, and selection or removal
 * scrolls the affected control into view through EnsureControlVisible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Scrollable host for the filter condition designer.
	/// </summary>
	internal class FilterDesignerPanel : ScrollableBase
	{
		private JNSAU designer;
		private Panel clientPanel;

        private int hScrollValue = 0;
        private int vScrollValue = 0;

        internal FilterDesignerPanel()
		{
            SetStyle(ControlStyles.ResizeRedraw, true);
            Init();
        }		

        /// <summary>
		/// Initialize the control
		/// </summary>
        private void Init()
        {
            this.clientPanel = new Panel();
            this.designer = new JNSAU();
            // The (2, 4) location is the margin that ContentBounds adds back with Inflate(2, 4)
            // and that the scroll setters keep with their -2 and -4 terms.
            this.designer.Location = new Point(2, 4);
            this.designer.Resize += new EventHandler(this.OnPanelResize);
            this.designer.c(new EventHandler(this.OnConditionRemoved));
            this.designer.a(new EventHandler(this.OnTableChanged));
            this.designer.e(new EventHandler(this.OnLastConditionRemoved));
            this.clientPanel.Controls.Add(this.designer);
            this.Controls.Add(this.clientPanel);

            ThemedAreas = ThemedArea.None;
            this.iq.ButtonAppearance = ButtonAppearance.Light3D;
        }

        private void OnLastConditionRemoved(object sender, EventArgs e)
        {
            Control control = this.designer.j();
            this.OnConditionChanged(control);
        }

        private void OnConditionChanged(Control item)
        {
            this.EnsureControlVisible(item);
        }

        private void OnConditionRemoved(object sender, EventArgs e)
        {
            this.OnConditionsChanged(e);
        }

	    /// <summary>
	    /// Scrolls by the smallest amount that brings the control's bounds inside the visible area
	    /// of clientPanel. When the control is larger than the view, it aligns the control's left
	    /// and top edges with the view.
	    /// </summary>
	    private void EnsureControlVisible(Control control)
	    {
	        if (control != null)
	        {
	            Rectangle controlBounds = control.Bounds;
	            if (control is TextBox)
	            {
                    // Text boxes get 3 extra pixels horizontally and 2 vertically, so their edges
                    // are not flush with the view border.
                    controlBounds.Inflate(3, 2);
	            }
	            Point p = controlBounds.Location;
	            // Going through screen coordinates converts from the control's own parent, which
	            // may be nested inside the designer, to clientPanel coordinates.
	            p = control.Parent.PointToScreen(p);
	            p = clientPanel.PointToClient(p);
	            controlBounds.Location = p;
	            Point pp = controlBounds.Location;
	            // Example: a control at X 500 and width 100, in a view 400 wide, gets target X
	            // 300, so HScrollPos grows by 500 - 300 = 200. A control at X -50 clamps to target
	            // 0 and scrolls back by 50.
	            if (controlBounds.Right > clientPanel.ClientRectangle.Right)
	            {
	                pp.X = clientPanel.ClientRectangle.Right - controlBounds.Width;
	            }
	            if (pp.X < 0) pp.X = 0;
	            if (controlBounds.Bottom > clientPanel.ClientRectangle.Bottom)
	            {
	                pp.Y = clientPanel.ClientRectangle.Bottom - controlBounds.Height;
	            }
	            if (pp.Y < 0) pp.Y = 0;
	            HScrollPos = HScrollPos + (controlBounds.X - pp.X);
	            VScrollPos = VScrollPos + (controlBounds.Y - pp.Y);

	        }
	    }

        /// <summary>
        /// Occurs when the list of conditions within changed.
        /// </summary>
        public event EventHandler ConditionsChanged;

        /// <summary>
        /// Occurs when the list of conditions within changed.
        /// </summary>
        private void OnConditionsChanged(EventArgs e)
        {
            if (ConditionsChanged != null) ConditionsChanged(this, e);
        }

        private void OnTableChanged(object sender, EventArgs e)
        {
            this.OnTableChanged(e);
        }

        /// <summary>
        /// Occurs when the user has selected another table.
        /// </summary>
        public event EventHandler TableChanged;

        /// <summary>
        /// Occurs when the user has selected another table.
        /// </summary>
        private void OnTableChanged(EventArgs e)
        {
            if (TableChanged != null) TableChanged(this, e);
        }

        private void OnPanelResize(object sender, EventArgs e)
		{
			this.UpdateScrollBars();
		}

        protected override void OnClientResize()
        {
            base.OnClientResize();
            // clientPanel is null until Init creates it, so the guard skips the bounds update in
            // that case; once created, the panel is kept filling the client area.
            if (this.clientPanel != null)
            {
                clientPanel.Bounds = this.ClientRectangle;
            }            
            this.UpdateScrollBars();
		}

        protected override void OnPaint(PaintEventArgs e)
        {
            base.a(e.Graphics);
        }
         
        private Rectangle ContentBounds
        {
            get
            {
                if (this.designer == null) return Rectangle.Empty;
                Rectangle r = this.designer.Bounds;
                // Example: a designer 300 by 200 yields a rectangle 304 by 208 at (0, 0), which is
                // the designer plus its 2 pixel side margins and 4 pixel top and bottom margins.
                r.Inflate(2, 4);
                r.Offset(-r.Left, -r.Top);
                return r;
            }
        }

        private void UpdateScrollBars()
		{
            if (this.designer == null) return;
            Rectangle columnRect = this.ContentBounds;
            Rectangle controlRect = this.ClientRectangle;
            // Content size is compared with the client area separately for each axis. When the
            // content fits, the position is reset to 0, which puts the designer back at its margin
            // through the setters.
            if (columnRect.Width > controlRect.Width)
            {
                base.b(true);
                this.a(0, this.ContentBounds.Width, ClientRectangle.Width, hScrollValue);
            }
            else
            {
                this.HScrollPos = 0;
                base.b(false);
            }

            if (columnRect.Height > controlRect.Height)
            {
                base.a(true);
                this.b(0, this.ContentBounds.Height, ClientRectangle.Height, vScrollValue);
            }
            else
            {
                this.VScrollPos = 0;
                base.a(false);
            }
		}

        private int HScrollPos
        {
            get
            {
                return hScrollValue;
            }
            set
            {
                // Negative requests are clipped to 0 before being passed on, and the stored value
                // is whatever the base class reads back, which may differ from the request.
                if (value < 0) value = 0;
                base.h().d(value);
                hScrollValue = base.h().f();
                // Left is 2 minus the position, so position 50 gives -48 and position 0 leaves the
                // 2 pixel margin; Top works the same way with a 4 pixel margin.
                designer.Left = -(hScrollValue - 2);
            }
        }

        private int VScrollPos
        {
            get
            {
                return vScrollValue;
            }
            set
            {
                if (value < 0) value = 0;
                base.i().d(value);
                vScrollValue = base.i().f();
                designer.Top = -(vScrollValue - 4);
            }
        }

        protected internal override void OnScrollBarScroll(int scrollCode)
        {
            // Codes 2 and 3 resync the horizontal position and codes 0 and 1 the vertical one,
            // from the value read back from the base class; any other code is ignored.
            switch (scrollCode)
            {
                case 2:
                case 3:
                    HScrollPos = base.h().f();
                    break;
                case 0:
                case 1:
                    VScrollPos = base.i().f();
                    break;
            }
        }

        public GridEXFilterCondition SourceCondition
        {
            get { return this.designer.f(); }
            set { this.designer.a(value); }
        }

        public GridEXTable SourceTable
        {
            get { return this.designer.a(); }
            set { this.designer.a(value); }
        }

        public GridEXFilterCondition SelectedCondition
        {
            get { return this.designer.u(); }
            set
            {
                this.designer.e(value);
                // After selecting, the designer's control for that condition is scrolled into view
                // when one is returned.
                Control ctrl = this.designer.c(value);
                if (ctrl != null)
                    EnsureControlVisible(ctrl);
            }
        }
	}
}
