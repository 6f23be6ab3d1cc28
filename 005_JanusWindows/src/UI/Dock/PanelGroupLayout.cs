/*
 * Base for the ways a UIPanelGroup lays out its child panels. It keeps the list of visible
 * children, those neither closed nor auto-hidden, and hooks each one's Resize and Move so that a
 * change re-runs doLayout. It also tracks the selected panel; a new selection activates that panel
 * and refreshes the container's layout. Most virtual members give neutral answers for subclasses
 * to override: no docking, no dragging, no cursor and empty bounds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Dock
{
	internal abstract class PanelGroupLayout
	{
		/// <summary>
		/// The panel container.
		/// </summary>
		protected UIPanelGroup container;

		/// <summary>
		/// The current selected panel.
		/// </summary>
		private UIPanelBase current;

		/// <summary>
		/// The visible panels.
		/// </summary>
		private ArrayList panels;

		internal abstract void doLayout();

		internal abstract Size MinimumLayoutSize { get; }

		internal abstract Size PreferredLayoutSize { get; }

		internal virtual Rectangle GetReservedBounds()
		{
			return Rectangle.Empty;
		}

		internal virtual bool CanDock
		{
			get { return true; }
		}

		internal virtual Rectangle firstDockSpace
		{
		    get
            {
                // Without a container, as after Release, the dock space is empty.
                return this.container != null ? this.container.DockSpace : Rectangle.Empty;
            } 

		}

		internal ArrayList VisiblePanels
		{
			get { return this.panels; }
		}

		internal void inicializeItems()
		{
			// Unhooks the old list first, so rebuilding never leaves handlers on dropped panels or
			// hooks a kept panel twice.
			this.unbindPanelEvents();
			this.panels = new ArrayList();
			foreach (UIPanelBase panel in this.container.Panels)
			{
				if (!panel.Closed && !panel.AutoHide)
				{
					this.panels.Add(panel);
				}
			}
			this.bindPanelEvents();
		}

		internal virtual PanelBorderStyle GetPanelBorderStyle(UIPanelBase panel)
		{
			if (panel.IsAutoHide || (!this.container.HasBorder))
			{
				return PanelBorderStyle.None;
			}
			return PanelBorderStyle.Default;
		}

		internal virtual bool ShowsTabs
		{
		    get { return false; }
		}

	    internal virtual bool ShowsCaption
	    {
	        get { return false; }
	    }

	    internal virtual void Release()
		{
			// Only the container reference is cleared; events are then unbound from the list,
			// which stays set.
			this.container = null;
			this.unbindPanelEvents();
		}

		internal virtual bool CanClose()
		{
			return true;
		}

		internal virtual bool HandleMouseDown(MouseEventArgs e)
		{
			return true;
		}

		internal virtual bool HandleMouseMove(MouseEventArgs e)
		{
			return true;
		}

		internal virtual bool HandleMouseUp(MouseEventArgs e)
		{
			return true;
		}

		internal virtual Cursor GetCursor(Point ptClientPos)
		{
			return null;
		}

		internal virtual void Paint(PaintEventArgs e)
		{
		}

		internal UIPanelBase SelectedPanel
		{
		    get { return this.current; }
		    set
		    {
		        if (this.current != value)
		        {
		            // A change is taken when the new panel is allowed, when there is no current
		            // panel, or when the current one has left the visible list. A stale selection
		            // can therefore be replaced even by a panel that CanSelectPanel rejects.
		            if (this.CanSelectPanel(value) || this.current == null || !this.panels.Contains(this.current))
		            {
		                this.current = value;
		                this.OnSelectedPanelChanged();
		            }
		        }
		    }
		}

	    internal virtual bool CanSelectPanel(UIPanelBase panel)
		{
			return this.container.IsChildPanel(panel);
		}

		internal virtual bool CanDockPanel(UIPanelBase panel)
		{
			return false;
		}

		internal virtual bool CanDockPanel(UIPanelBase panel, Rectangle dockSpace)
		{
			return false;
		}

		internal virtual bool CanHidePanel(UIPanelBase panel)
		{
			return false;
		}

		internal virtual bool ToggleFloating(UIPanelBase panel)
		{
			// Flips the container between floating and docked, and always reports success.
			if (this.container.IsFloating)
			{
				this.container.DockPanel();
			}
			else
			{
				this.container.UndockPanel();
			}
			return true;
		}

		internal virtual void OnSelectedPanelChanged()
		{
			// Auto-hidden panels are not activated here; the layout is refreshed in either case.
			if (this.current != null && (!this.current.IsAutoHide))
			{
				this.current.Activate();
			}
			this.container.RefreshLayout();
		}

		internal virtual bool IsDragging()
		{
			return false;
		}

		internal virtual LayoutSplitter splitterFromPoint(UIPanelBase panel, Point pt)
		{
			return null;
		}

		internal virtual void moveSplitter(UIPanelBase panel, int iDir, Rectangle rectSplitter)
		{
		}

		internal virtual void onPanelDisplayedIndexChanged(UIPanelBase panel)
		{
			// Rebuilds the visible list before laying out, so the new order takes effect.
			this.inicializeItems();
			this.doLayout();
		}

		internal virtual void onPanelSelectedIndexChanged(UIPanelBase panel)
		{
			this.inicializeItems();
			this.doLayout();
		}

		internal virtual void onSplitterChanged(LayoutSplitter splitter)
		{
		}

		internal virtual bool onPanelMoving
	    {
	        get { return false; }
	    }

	    internal virtual bool IsSizing()
		{
			return false;
		}

		internal virtual bool DrawDockPreview(Graphics g, DockManipulator ds)
		{
			return false;
		}

		internal void bindPanelEvents()
		{
			if (this.panels != null)
			{
				foreach (UIPanelBase panel in this.panels)
				{
					panel.Resize += new EventHandler(this.onPanelResize);
					panel.Move += new EventHandler(this.onPanelMove);
				}
			}
		}

		internal void unbindPanelEvents()
		{
			if (this.panels != null)
			{
				foreach (UIPanelBase panel in this.panels)
				{
					panel.Resize -= new EventHandler(this.onPanelResize);
					panel.Move -= new EventHandler(this.onPanelMove);
				}
			}
		}

		private void onPanelResize(object sender, EventArgs e)
		{
			// Panels hosted in an auto-hide container are ignored. Resizes go through
			// onPanelDockChanged, so a subclass can react differently from a move.
			if (this.panels.Contains(sender) && ((UIPanelBase)sender).AutoHideContainer == null)
			{
				this.onPanelDockChanged((UIPanelBase)sender);
			}
		}

		private void onPanelMove(object sender, EventArgs e)
		{
			if (this.panels.Contains(sender) && ((UIPanelBase)sender).AutoHideContainer == null)
			{
				this.doLayout();
			}
		}

		internal virtual void onPanelDockChanged(UIPanelBase panel)
		{
			this.doLayout();
		}
	}
}
