/*
 * Handles the mouse and keyboard: hit-testing panels, hover tracking with tooltips, panel clicks,
 * and dragging the grip to resize the parent. A drag starts in OnMouseDown, which saves the cursor
 * position and the parent size. OnMouseMove resizes the parent by each cursor step while capture
 * lasts, OnMouseUp ends the drag, and Escape restores the saved size. An empty _windowLocation
 * means no drag is in progress.
 */
namespace Janus.Windows.UI.StatusBar
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Security.Permissions;
	
	/// <summary>
	/// Represents a container for panels that display information.
	/// </summary>
	public partial class UIStatusBar : System.Windows.Forms.Control, Janus.Windows.UI.Internal.IFormatStyleOwner, System.Windows.Forms.IMessageFilter
	{
		#region Protected methods

		/// <summary>
		/// Reimplement cursor
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
				// Computed from the live pointer position on every read, so it shows SizeNWSE over
				// the grip without storing any state.
				if (_resizeGrip != null)
				{
					Point point = PointToClient(System.Windows.Forms.Cursor.Position);
					if (_resizeGrip.Bounds.Contains(point))
						return System.Windows.Forms.Cursors.SizeNWSE;
				}

				return base.Cursor;
			}
			set { base.Cursor = value; }
		}
		
		/// <summary>
		/// Handle the resize event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			InvalidatePanel();
		}

		/// <summary>
		/// Gets/Sets the parent form
		/// </summary>
		/// <param name="e"></param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			System.Windows.Forms.Form parentForm = DrawingHelper.a(this);
			SetParentForm(parentForm);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			InvalidatePanel();
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				// Escape during a drag cancels it and puts the parent back to the size saved at
				// mouse down.
				if (_windowLocation != Point.Empty)
				{
					_windowLocation = Point.Empty;

					if (_windowSize != Size.Empty)
					{
						Control c = DrawingHelper.b(this);
						c.Size = _windowSize;
					}

					_windowSize = Size.Empty;
				}
			}

			return base.ProcessDialogKey(keyData);
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Returns the StatusBarPanel at the specified location.
		/// </summary>
		/// <param name="x">The x-coordinate of the test point.</param>
		/// <param name="y">The y-coordinate of the test point.</param>
		/// <returns>The StatusBarPanel that is hit-tested at x,y.</returns>
		public UIStatusBarPanel GetPanelAt(int x, int y)
		{
			if (_panels != null)
			{
				// Panels are tested in collection order and the first visible one containing the
				// point wins; hidden panels are never hit.
				foreach (UIStatusBarPanel panel in _panels)
				{
					if (panel.Visible && panel.bounds.Contains(x, y))
						return panel;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the StatusBarPanel at the specified location.
		/// </summary>
		/// <param name="pt">The location to hit test, in client coordinates.</param>
		/// <returns>The StatusBarPanel that is hit-tested at pt.</returns>
		public UIStatusBarPanel GetPanelAt(Point pt)
		{
			return GetPanelAt(pt.X, pt.Y);
		}

		/// <summary>
		/// Returns the StatusBarPanel at the specified location.
		/// </summary>
		/// <returns>The StatusBarPanel that is hit-tested at mouse position.</returns>
		public UIStatusBarPanel GetPanelAt()
		{
			// Uses the live cursor position rather than event coordinates, which lets OnClick and
			// OnDoubleClick use it although their arguments carry no position.
			Point location = PointToClient(System.Windows.Forms.Cursor.Position);
			return GetPanelAt(location.X, location.Y);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Handles the control mouse lave event.
		/// <param name="e"></param>
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			SetHotPanel(null);
		}

		/// <summary>
		/// Handles the control mouse move event.
		/// <param name="e"></param>
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (_windowLocation != Point.Empty)
			{
				// If capture is lost, the drag ends silently and later moves go back to hover
				// tracking.
				if (this.Capture)
				{
					Point loc = System.Windows.Forms.Cursor.Position;

					// The delta is the old cursor position minus the new one, so subtracting it
					// grows the parent. Example: dragging from (500,400) to (510,415) on a 300x200
					// parent gives a delta of (-10,-15) and a requested size of 310x215.
					Size sizeDelta = new Size(_windowLocation.X - loc.X,
						_windowLocation.Y - loc.Y);

					Control c = DrawingHelper.b(this);

					Size newSize
						= new Size(c.Size.Width - sizeDelta.Width,
							c.Size.Height - sizeDelta.Height);
					c.Size = newSize;
					// If the parent clamps its size, say to width 305, loc.X shifts by 305 - 310 =
					// -5. The stored point then follows the parent's real edge, and the next delta
					// does not jump.
					if (c.Size.Width != newSize.Width)
						loc.X += c.Size.Width - newSize.Width;
					if (c.Size.Height != newSize.Height)
						loc.Y += c.Size.Height - newSize.Height;
					_windowLocation = loc;
					c.Update();
				}
				else
					_windowLocation = Point.Empty;
			}
			else
			{
				UIStatusBarPanel panel = GetPanelAt(e.X, e.Y);
				SetHotPanel(panel);
			}
		}

		/// <summary>
		/// Handles the control click event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);

			UIStatusBarPanel panel = GetPanelAt();
			if (panel != null)
			{
				StatusBarEventArgs args = new StatusBarEventArgs(panel);
				OnPanelClick(args);
			}
		}

		/// <summary>
		/// Handles the control double click event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			UIStatusBarPanel panel = GetPanelAt();
			if (panel != null)
			{
				StatusBarEventArgs args = new StatusBarEventArgs(panel);
				OnPanelDoubleClick(args);
			}
		}

		internal void ReleaseToolTip()
		{
			if (toolTipExtended != null)
			{
				toolTipExtended.HideTip();
				toolTipExtended = null;
			}
			if (_toolTip != null)
			{
				_toolTip.Dispose();
				_toolTip = null;
			}
		}
		
		private void ShowHotPanelToolTip(UIStatusBarPanel newHotPanel)
		{
			// Only an empty ToolTipText releases the tooltip; null text still goes on to the
			// display branch.
			if ((newHotPanel == null) || (newHotPanel.ToolTipText != null && newHotPanel.ToolTipText.Length == 0))
			{
				ReleaseToolTip();
			}
			else
			{
				if (_showToolTips)
				{
					string toolTipText = newHotPanel.ToolTipText;

					// ThemeSupport.c() chooses between the custom tooltip and a standard ToolTip. Each is
					// created once, and after that only its text is updated.
					if (Janus.Windows.UI.Internal.ThemeSupport.c())
					{
						if (toolTipExtended == null)
						{
							toolTipExtended = new Janus.Windows.UI.Internal.CustomToolTip(this.Font);
							
							toolTipExtended.Show(toolTipText, this);
						}
						else
						{
							toolTipExtended.ShowTip(toolTipText);
						}
					}

					else
					{
						if (this._toolTip == null)
						{
							this._toolTip = new ToolTip();
							this._toolTip.ShowAlways = true;
						}

						// The tooltip is attached to the whole status bar, so a single instance
						// serves all panels by swapping its text on each hot-panel change.
						this._toolTip.SetToolTip(this, toolTipText);
					}
				}
			}
		}

		/// <summary>
		/// Specifies whether a ToolTip is displayed when the mouse passes over a panel. 
		/// </summary>
		[Description("Indicates whether a ToolTip is shown when the mouse passes over a panel."), DefaultValue(true)]
		[Localizable(true)]
		public bool ShowToolTips
		{
			get { return _showToolTips; }
			set { _showToolTips = value; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		internal UIStatusBarPanel HotPanel
		{
			get { return _hotPanel; }
		}

		internal void SetHotPanel(UIStatusBarPanel hotPanel)
		{
			// Acts only on a change, so moving within one panel raises PanelHover once, not on
			// every mouse move.
			if (_hotPanel != hotPanel)
			{
				if (_hotPanel != null)
					_hotPanel.Hot = false;

				this._hotPanel = hotPanel;
				ShowHotPanelToolTip(_hotPanel);

				if (_hotPanel != null)
				{
					_hotPanel.Hot = true;
					StatusBarEventArgs args = new StatusBarEventArgs(_hotPanel);
					OnPanelHover(args);
				}
			}
		}

		/// <summary>
		/// Handles the control mouse up  event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// Any button release ends a drag.
			_windowLocation = Point.Empty;
			_windowSize = Size.Empty;
		}

		/// <summary>
		/// Handles the control mouse down event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			// Only a press inside the grip starts a drag. The screen position and the parent's
			// current size are recorded for OnMouseMove and Escape.
			if(this._resizeGrip != null && _resizeGrip.Bounds.Contains(e.X, e.Y))
			{
				_windowLocation = System.Windows.Forms.Cursor.Position;
				_windowSize = DrawingHelper.b(this).Size;
			}

		}

		/// <summary>
		/// Handles the control windows message.
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref Message m)
		{
			// Message 0x1c marks toggle-key states stale and forces a repaint before normal
			// processing.
			if(m.Msg == 0x1c)
			{
				_needUpdate = true;
				Invalidate();
			}
			base.WndProc(ref m);
		}

		#endregion
	}
}
