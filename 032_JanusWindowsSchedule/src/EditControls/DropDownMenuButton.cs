/*
 * Implements an owner-drawn button that shows the current choice from an object array and, on a
 * left-button press, pops up a context menu listing the items so the user can pick another. The
 * selection lives in _selectedIndex, which Items, SelectedIndex, SelectedItem, the menu builder
 * and OnPaint all share. Menu entries are added in array order, so a menu item's Index doubles as
 * the array index. Mouse handlers keep two flags, down for hovering and wasPressed for a
 * left-button drag over the control, and OnPaint picks the border look from them through a
 * ScrollBarStyle created in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule.EditControls
{
	/// <summary>
	/// Summary description for DropDownMenuButton.
	/// </summary>
	[ToolboxItem(false)]
	internal class DropDownMenuButton : 
        Control, 
		IFlatBorderControl
	{
        private ScrollBarStyle _scrollBarStyle;

		internal DropDownMenuButton() : base ()
		{
			// UserPaint makes OnPaint draw everything, ResizeRedraw repaints on each size change
			// so the right-aligned arrow follows the edge, and the double-buffer pair keeps the
			// repaint from flickering.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			// Created once here and exposed read-only, so callers change the look by adjusting
			// this object rather than replacing it.
			_scrollBarStyle = new ScrollBarStyle();
		}

        public ScrollBarStyle ScrollBarStyle
        {
            get { return _scrollBarStyle; }
        }

        System.Drawing.Pen IFlatBorderControl.FlatBorderPen
        {
            get { return System.Drawing.SystemPens.ControlDark; }
        }

        void IFlatBorderControl.OnControlStyleChanged()
        {
            // Repaints so that a style change reported through the interface shows at once.
            this.Invalidate();
        }

		//==================================================================
        // The items
        //==================================================================
        private object[] _items;

        public object[] Items
		{
			get
			{
                return _items;
			}
			set
			{
                _items = value;
				this.Invalidate();

				// An unset selection (-1) moves to the first item when a list is assigned, then
				// the index is clamped to the new length; for example, index 5 with three items
				// becomes 2, and an empty array turns -1 into 0 and back to -1. No
				// SelectedIndexChanged is raised by this setter.
				if (_selectedIndex == -1) 
				{
					_selectedIndex = 0;
				}

                if (((_items != null) && (_selectedIndex > (_items.Length - 1))))
                {
                    _selectedIndex = _items.Length - 1;
                }
                else if (_items == null) 
                {
                    // With no items there is nothing to select, so the selection is cleared.
                    _selectedIndex = -1;
                }
			}
		}

        #region SelectedIndex
		//==================================================================
		// SelectedIndex
		//==================================================================
		private Int32 _selectedIndex = -1;

		public Int32 SelectedIndex 
		{
			get
			{
				return _selectedIndex;
			}
			set
			{
				if (((_selectedIndex < -1) || ((_items != null) && (_selectedIndex > (_items.Length - 1)))))
                {
					throw new ArgumentOutOfRangeException();
				}
                // The event and the repaint happen only when the value differs, so assigning the
                // current index does nothing.
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    OnSelectedIndexChanged(EventArgs.Empty);
                    this.Invalidate();
                }
			}
		}
        #endregion

        #region public event EventHandler SelectedIndexChanged
        //==================================================================
        // Event: EventHandler SelectedIndexChanged
        //==================================================================
        /// <summary>
        /// Occurs whenever the selected index changes.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        //==================================================================
        /// <summary>
        /// Raises the <see cref="E:SelectedIndexChanged" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, e);
        }
        #endregion

        #region SelectedItem
        //==================================================================
        // SelectedItem
        //==================================================================
        public Object SelectedItem 
		{
			get
			{
				// An index of -1 yields null, which OnPaint uses to skip drawing the caption.
				if (((_selectedIndex == -1)))
                {
					return null;
				}
                return _items[_selectedIndex];
			}
            set
            {
                // Null clears the selection by writing the field directly; like the search below,
                // this raises no SelectedIndexChanged and requests no repaint.
                if (value == null) 
                {
                    _selectedIndex = -1;
                    return;
                }

                if (_items != null) {
                    // Linear search using ScheduleUtility.CompareValues; the first item that
                    // compares equal wins, and if none matches the previous selection stays as it
                    // is.
                    for (Int32 i = 0; i < _items.Length; i++) {
                        if (ScheduleUtility.CompareValues(_items[i], value, null) == 0) {
                            _selectedIndex = i;
                            return;
                        }
                    }
                }
            }
		}
        #endregion

        #region OnPaint
        //==================================================================
        // OnPaint
        //==================================================================
        protected override void OnPaint(PaintEventArgs e) 
		{
            //---------------------------
            // Draw the border
            //---------------------------
            // The border takes the hover look while the mouse is over the control or pressed on it.
            if (this.down || this.wasPressed)
                this._scrollBarStyle.PaintHover(e.Graphics, this.ClientRectangle, this.Enabled, this.wasPressed);
            else
                this._scrollBarStyle.PaintButton(e.Graphics, this.ClientRectangle, this.Enabled, this.wasPressed);

            Rectangle rectangle1 = this.ClientRectangle;

            //---------------------------
            // Draw the button
            //---------------------------
			Rectangle rectangle2 = new Rectangle(rectangle1.Right - 10, rectangle1.Top, 10, rectangle1.Height);
            // The arrow occupies the rightmost 10 pixels at full height.
            this._scrollBarStyle.PaintArrowButton(e.Graphics, rectangle2, 1, this.Enabled, this.wasPressed, this.Enabled);

            //---------------------------
            // Grapical stuff
            //---------------------------
			rectangle1.Inflate(-2, -2);
			// After the 2-pixel inset the caption loses 6 more pixels of width; for a 100 by 20
			// control the caption box is (2, 2, 90, 16) and the arrow box is (90, 0, 10, 20).
			rectangle1.Width -= 6;

            if (this.SelectedItem != null) {
                //---------------------------
                // Draw the caption
                //---------------------------
                Brush brush1;
                // A disabled control draws its caption in GrayText instead of ForeColor.
                if (this.Enabled) 
                {
                    brush1 = new SolidBrush(this.ForeColor);
                } 
                else 
                {
                    brush1 = new SolidBrush(SystemColors.GrayText);
                }

                StringFormat format1 = new StringFormat();
                format1.LineAlignment = StringAlignment.Center;
                format1.FormatFlags = StringFormatFlags.NoWrap;
                // The caption is the item's ToString text, centred vertically and kept to one line
                // by NoWrap.
                e.Graphics.DrawString(this.SelectedItem.ToString(), this.Font, brush1, rectangle1, format1);
                brush1.Dispose();
            }
		}
        #endregion

        #region Events
		//==================================================================
		// Pressed
		//==================================================================
		bool pressed;
		bool down;
		bool wasPressed;

		public bool Pressed
		{
			get
			{
				return pressed;
			}
			set
			{
				pressed = value;
				Invalidate();
			}
		}
		
		//==================================================================
		// Down
		//==================================================================
		private bool Down
		{
			get
			{
				return down;
			}
			set
			{
				// Down tracks hovering: OnMouseMove sets it while no button is held and
				// OnMouseLeave clears it; repainting only on a change avoids a redraw for every
				// mouse move.
				if (down != value) 
				{
					down = value;
					Invalidate();
				}
			}
		}
		
		//==================================================================
		// WasPressed
		//==================================================================
		private bool WasPressed
		{
			get
			{
				return wasPressed;
			}
			set
			{
				// True while the left button is held with the pointer inside the control;
				// OnMouseUp clears it.
				if (wasPressed != value) 
				{
					wasPressed = value;
					Invalidate();
				}
			}
		}
		
		//==================================================================
		// OnMouseDown
		//==================================================================
		protected override void OnMouseDown(MouseEventArgs e) 
		{
			base.OnMouseDown(e);

			if (e.Button == MouseButtons.Left)
			{
				//----------------------------------
				// Set the focus to the next control
				// so this control can react on key
				// strokes
				//----------------------------------
				Control control = GetNextControl(this, true);
				// GetNextControl(this, true) gives the next control in tab order, or null when
				// there is none, in which case focus is left where it is.
				if (control != null) 
				{
					control.Focus();
				}

				if (_items != null)
				{
					// A new menu is built on each press, so it reflects the current Items and
					// selection, and it is shown at (0, Height), just below the button's
					// lower-left corner.
					ContextMenu menu = new ContextMenu();

					//----------------------------------
					// Add the menu items
					//----------------------------------
					for (Int32 i = 0; i < _items.Length; i++) 
					{
						// Entries are added in array order, which keeps MenuItem.Index equal to
						// the array index that OnItemSelected relies on.
						MenuItem item = new MenuItem(_items[i].ToString(), new EventHandler(OnItemSelected));

						//----------------------------------
						// Check the important ones
						//----------------------------------
						if (i == _selectedIndex) 
						{
							// The check mark shows which entry is currently selected.
							item.Checked = true;
						}
						//----------------------------------
						// Add to the list
						//----------------------------------
						menu.MenuItems.Add(item);
					}

					//----------------------------------
					// Show the popup menu
					//----------------------------------
					menu.Show(this, new Point(0, this.Height));
				}
			}
		}

		private void OnItemSelected(object sender, EventArgs e) 
		{
			// Goes through the SelectedIndex property so that picking a different entry raises
			// SelectedIndexChanged and repaints.
			this.SelectedIndex = ((MenuItem) sender).Index;
		}
		//==================================================================
		// OnMouseMove
		//==================================================================
		protected override void OnMouseMove(MouseEventArgs e) 
		{
			base.OnMouseMove (e);

			if (e.Button == MouseButtons.Left)
			{
				// During a left-button drag the pressed look follows whether the pointer is still
				// over the control.
				this.WasPressed = this.ClientRectangle.Contains(e.X, e.Y);
			} 
			else if (e.Button == MouseButtons.None) 
			{
				this.Down = this.ClientRectangle.Contains(e.X, e.Y);
			}
		}
		//==================================================================
		// OnMouseUp
		//==================================================================
		protected override void OnMouseUp(MouseEventArgs e) 
		{
			base.OnMouseUp(e);
			
			if (wasPressed)
			{
				this.WasPressed = false;
			}
		}
		//==================================================================
		// OnMouseLeave
		//==================================================================
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Leaving the control drops the hover look; WasPressed is not touched here and is
			// cleared only on mouse up.
			this.Down = false;
		}
        #endregion
    }
}
