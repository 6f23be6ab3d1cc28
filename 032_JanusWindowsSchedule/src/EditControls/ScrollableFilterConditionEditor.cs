/*
 * Shows a FilterConditionEditor inside a Panel that clips it. Scrolling moves the editor to
 * negative Left and Top positions; the panel itself never scrolls. Resizing the control or the
 * editor recomputes which scroll bars are shown and their ranges. Scroll bar events, focus changes
 * inside the editor, and setting ExpandedFilter all go through the HorizontalOffset and
 * VerticalOffset setters. Those setters keep h_offset, v_offset, the bar values and the editor
 * position in step. Editor events are raised again with this control as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Janus.Windows.Schedule.EditControls
{
 [ToolboxItem(false)]
 internal class ScrollableFilterConditionEditor:ScrollableBase
 {
  /// <summary>
  /// The scrolled content. Its resting position is (2, 4), and PanelRectangle and both offset
  /// setters rely on that 2 by 4 pixel margin.
  /// </summary>
  private FilterConditionEditor filterPanel;

      // Data
  private Panel panel;
  /// <summary>
  /// Backing delegates for SelectedFilterChanged and Changed; null while nothing is subscribed.
  /// </summary>
  private EventHandler selectedFilterChanged;
  private EventHandler changed;
  /// <summary>
  /// Current scroll offsets in pixels. The setters keep them non-negative and equal to the bar
  /// values, so the editor sits at (2 - h_offset, 4 - v_offset).
  /// </summary>
  private int h_offset;
  private int v_offset;
  // End of data region

      #region Constructor

      public ScrollableFilterConditionEditor()
      {
          SetStyle(ControlStyles.ResizeRedraw, true);

          InitForm();
      }

      #endregion

      #region Initialize the form

      private void InitForm()
      {
          // The viewport: OnClientResize stretches it over the client area, and it clips the
          // editor as the editor moves.
          panel = new Panel();

          filterPanel = new FilterConditionEditor();
          filterPanel.Location = new Point(2, 4);
          // A change in the editor's size can change whether it fits, so SetupScrollBars runs
          // again.
          filterPanel.Resize += new EventHandler(filterPanel_Resize);
          filterPanel.FilterChanged += new EventHandler(filterPanel_FilterChanged);
          filterPanel.SelectedFilterConditionChanged += new EventHandler(filterPanel_ItemChanged);

          // When focus moves between controls inside the editor, the newly active control is
          // scrolled into view.
          filterPanel.ActiveControlChanged += new EventHandler(this.ButtonClicked);
          
          panel.Controls.Add(filterPanel);
          Controls.Add(panel);

          ThemedAreas = ThemedArea.None;

          // Set default styles.
          scrollBarStyle.ButtonAppearance = Appearance.Light3D;
      }

      #endregion

      #region Event handlers

      void ButtonClicked(object sender, EventArgs e)
      {
          // A null result leaves the view as it is, because BringIntoView ignores null.
          Control control =  filterPanel.GetActiveControl();
          this.ScrollToButton(control);
      }

      private void ScrollToButton(Control control)
      {
          BringIntoView(control);
      }

      private void filterPanel_FilterChanged(object sender, EventArgs e)
      {
          this.OnSelectedFilterChanged(e);
      }

      /// <summary>
      /// Scrolls only as far as needed to put item inside the panel's client area. When item is
      /// larger than the view, its left and top edges win.
      /// </summary>
      private void BringIntoView(Control item)
      {
          if (item != null)
          {
              Rectangle itemArea = item.Bounds;
              // A TextBox is grown by 3 pixels left and right and 2 above and below, so that
              // margin comes into view too. The position is then mapped from the parent's
              // coordinates to the panel's through screen coordinates, which needs item.Parent to
              // be non-null.
              if (item is TextBox)
                  itemArea.Inflate(3, 2);

              // Get current location in panel
              Point location = itemArea.Location;
              // Get it to the client space
              location = item.Parent.PointToScreen(location);
              // Bring it into panel client space
              location = panel.PointToClient(location);

              // Update the rectangle location
              itemArea.Location = location;

              // Now, adjust its location, if outside of view area
              Point newLocation = itemArea.Location;

              // Too much to the right?
              if (itemArea.Right > panel.ClientRectangle.Right)
              {
                  Rectangle r = panel.ClientRectangle;
                  newLocation.X = r.Right - itemArea.Width;
              }

              // Too much to the left?
              if(newLocation.X<0) newLocation.X = 0;

              // Too much down?
              if(itemArea.Bottom > panel.ClientRectangle.Bottom)
                  newLocation.Y = panel.ClientRectangle.Bottom - itemArea.Height;

              // Too much up?
              if(newLocation.Y<0)
                  newLocation.Y = 0;

              // Adjust the horizontal scroll bar
              int newHOffset = h_offset + (itemArea.X - newLocation.X);
              // Example: h_offset is 0, the item is at panel X 250 with width 60, and the client
              // right edge is 200. Since 310 > 200, newLocation.X becomes 140 and the offset
              // becomes 110, so the editor's Left becomes -108. An item at X -30 is clamped to 0,
              // which lowers the offset by 30.
              HorizontalOffset = newHOffset;

              // Adjust the vertical scroll bar
              int newOffset = v_offset + (itemArea.Y - newLocation.Y);
              VerticalOffset = newOffset;
          }
      }

    /// <summary>
    /// Accessors combine and remove handlers on the backing field by hand. OnSelectedFilterChanged
    /// raises the event when the editor reports FilterChanged; OnChanged does the same for
    /// SelectedFilterConditionChanged.
    /// </summary>
    public event EventHandler SelectedFilterChanged
    {
       add { selectedFilterChanged = (EventHandler)System.Delegate.Combine(selectedFilterChanged, value); }
       remove { selectedFilterChanged = (EventHandler)System.Delegate.Remove(selectedFilterChanged, value); }
   }
    protected virtual void OnSelectedFilterChanged(EventArgs e)
      {
          if(selectedFilterChanged != null)
          {
              selectedFilterChanged(this, e);
          }
      }

      private void filterPanel_ItemChanged(object sender, EventArgs e)
      {
          this.OnChanged(e);
      }

     public event EventHandler Changed
     {
        add { changed = (EventHandler)System.Delegate.Combine(changed, value); }
        remove { changed = (EventHandler)System.Delegate.Remove(changed, value); }
    }
     protected virtual void OnChanged(EventArgs e)
      {
          if(changed != null)
          {
              changed(this, e);
          }
      }

      void filterPanel_Resize(object sender, EventArgs e)
      {
          SetupScrollBars();
      }

      /// <summary>
      /// The panel is resized first, so the viewport already matches the new client area when the
      /// bars are recalculated. The null check covers any call made before InitForm has run.
      /// </summary>
      protected override void OnClientResize()
      {
          base.OnClientResize();

          if (panel != null)
              panel.Bounds = ClientRectangle;

          SetupScrollBars();
      }

  protected override void OnPaint(PaintEventArgs e)
  {
   e.Graphics.Clear(this.BackColor);
  }
  #endregion

      #region Private methods

      /// <summary>
      /// Sets the range of a scroll bar; the large change is the visible extent.
      /// </summary>
      private static void SetScrollRange(ScheduleScrollBar bar, int minimum, int maximum, int largeChange, int value)
      {
          // Value is assigned last, after the new Minimum, Maximum and LargeChange are in place.
          bar.Minimum = minimum;
          bar.Maximum = maximum;
          bar.LargeChange = largeChange;
          bar.Value = value;
      }

      // Panel rectangle
      private Rectangle PanelRectangle
      {
          get
          {
              if(filterPanel == null)
                  return Rectangle.Empty;

              // The content extent is the editor's size plus 2 pixels on the left and right and 4
              // above and below, moved to the origin. Example: a 300 by 500 editor at (2, 4) gives
              // (0, 0, 304, 508).
              Rectangle rPanel = filterPanel.Bounds;
              rPanel.Inflate(2, 4);
              rPanel.Offset(-rPanel.Left, -rPanel.Top);

              return rPanel;
          }
      }

      /// <summary>
      /// Setups the scroll bars
      /// </summary>
      private void SetupScrollBars()
      {
          if (filterPanel == null)
              return;

          // Determine Pane rectangle
          Rectangle rPanel = this.PanelRectangle;

          // Controls's Client area rectangle
          Rectangle rClient = ClientRectangle;

          // Setup horizontal scrollbar
          if (rPanel.Width > rClient.Width)
          {
              // The bar spans 0 to the content width with the client width as its page and keeps
              // the current offset. Example: 304 wide content in a 200 wide client gives Maximum
              // 304 and LargeChange 200.
              SetHorizontalScrollBarVisible(true);
              SetScrollRange(HorzScrollBar, 0, PanelRectangle.Width, ClientRectangle.Width, h_offset);
          }
          else
          {
              // The offset is reset before the bar is hidden, so the editor goes back to its
              // resting position. Otherwise it could stay shifted with no visible bar.
              HorizontalOffset = 0;
              SetHorizontalScrollBarVisible(false);
          }

          // setup vertical scrollbar
          if (rPanel.Height > rClient.Height)
          {
              SetVerticalScrollBarVisible(true);
              SetScrollRange(VertScrollBar, 0, PanelRectangle.Height, ClientRectangle.Height, v_offset);
          }
          else
          {
              VerticalOffset = 0;
              SetVerticalScrollBarVisible(false);
          }
      }

      // Horizontal scroll offset
      private int HorizontalOffset
      {
          get
          {
              return h_offset;
          }
          set
          {
              // Negative values become 0. The offset is read back from the bar, so h_offset
              // matches whatever Value the bar holds.
              if (value < 0)
                  value = 0;

              HorzScrollBar.Value = value;
              h_offset = HorzScrollBar.Value;

              // Move the panel
              filterPanel.Left = -h_offset + 2;
          }
      }

      // Vertical scroll offset
      private int VerticalOffset
      {
          get
          {
              return v_offset;
          }
          set
          {
              if(value<0)
                  value = 0;

              VertScrollBar.Value = value;
              v_offset= VertScrollBar.Value;

              // Move the panel
              filterPanel.Top = -v_offset + 4;
          }
      }

      #endregion

      #region ScrollableBase overrides

      /// <summary>
      /// Codes 7 and 8 resync the horizontal offset from its bar, codes 0 and 1 the vertical
      /// offset; any other code is ignored. Going through the setters moves the editor as well as
      /// storing the offset.
      /// </summary>
      protected override void OnScrollBarScroll(int scrollCode)
      {
          switch(scrollCode)
          {
              case 7:
              case 8:
                  HorizontalOffset = HorzScrollBar.Value;
                  break;

              case 0:
              case 1:
                  VerticalOffset = VertScrollBar.Value;
                  break;
          }
      }

      #endregion

      #region Filter panel interface

      public ScheduleFilterCondition SelectedItem
      {
          get
          {
              return this.filterPanel.FilterCondition;
          }
          set
          {
              this.filterPanel.FilterCondition = value;
          }
      }

      public Schedule SBGroup
      {
          get
          {
              return this.filterPanel.Schedule;
          }
          set
          {
              this.filterPanel.Schedule = value;
          }
      }

      public ScheduleFilterCondition ExpandedFilter
      {
          get
          {
              return this.filterPanel.SelectedFilterCondition;
          }
          set
          {
              this.filterPanel.SelectedFilterCondition = value;
              // FindEditor returns the editor for the expanded filter; when it is null, no scrolling
              // happens.
              FilterConditionEditor expandButton =  this.filterPanel.FindEditor(value);

              if(expandButton!=null)
                  this.ScrollToButton(expandButton);
          }
      }
      #endregion
  }
}
