/*
 * Lays out a tabbed panel group whose children all share one client rectangle, with a strip of
 * tabs above or below them when there are two or more panels and no auto-hide strip.
 * RefreshGroupLayout rebuilds the TabItem collection on each call. The tabs field it sets is read
 * by hit testing, painting, size limits, drop targeting and accessibility, and null there means no
 * strip. Mouse handling uses the tabs to select a panel, to track the hovered panel for repaints,
 * and to start a panel drag once the pointer leaves the pressed tab. Tab bounds are strip-relative
 * and are offset into group client coordinates, then into screen coordinates for drag feedback.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Dock
{
	internal class HorizTabGroupLayout : PanelGroupLayout
	{
		/// <summary>
		/// Replaced by RefreshGroupLayout; null when no strip is shown, which the other members
		/// treat as having no tabs.
		/// </summary>
		internal TabItemCollection tabs;

		/// <summary>
		/// Tab pressed with the left button; kept until the pointer leaves dragRectangle (group
		/// client coordinates) or the button is released.
		/// </summary>
		private TabItem panelDragData;
		private Rectangle dragRectangle;
		/// <summary>
		/// Panel whose tab the pointer is over; copied into the HotTracking flag of the new tabs on
		/// the next rebuild.
		/// </summary>
		private UIPanelBase hoverPanel;

		internal HorizTabGroupLayout(UIPanelGroup panelGroup) : base(panelGroup)
		{
		}

		internal override void RefreshGroupLayout()
		{
			if (Panels.Count > 0)
			{
				// Falls back to the first panel when the selection is missing, closed or belongs
				// to another group.
				if (SelectedPanel == null || SelectedPanel.Closed || SelectedPanel.ParentGroup != panelGroup)
					SelectedPanel = Panels[0];
			}
			
			if (SelectedPanel != null)
			{
				SelectedPanel.BringToFront();
			}
			
			// With no display area nothing is laid out, though the selection fix above has already
			// run.
			if (DisplayRectangle.IsEmpty)
				return;
			
			int tabsHeight = 0;
			// A single panel, or a group shown through an auto-hide strip, gets no tabs and the
			// whole rectangle.
			if (Panels.Count > 1 && panelGroup.AutoHideStrip == null)
			{
				// build tabs
				tabs = new TabItemCollection();
				for (int i = 0; i < Panels.Count; i++)
				{
					TabItem tab = new TabItem(Panels[i], panelGroup);
					if (tab.Panel == hoverPanel)
						tab.HotTracking = true;
					if (tab.Panel == panelGroup.SelectedPanel)
						tab.Selected = true;
					
					// ImageAndTextOnSelected hides the text on every unselected tab; any other
					// mode keeps the TabItem defaults.
					switch(panelGroup.TabDisplayMode)
					{
						case TabDisplayMode.Image:
							tab.ShowImage = true;
							tab.ShowText = false;
							break;
						case TabDisplayMode.Text:
							tab.ShowImage = false;
							tab.ShowText = true;
							break;
						case TabDisplayMode.ImageAndTextOnSelected:
							tab.ShowImage = true;
							if (tab.Panel != panelGroup.SelectedPanel)
								tab.ShowText = false;
							break;
					}
					tabs.Add(tab);
				}

				Graphics g = panelGroup.CreateGraphics();
				Size size = tabs.GetSize(g, panelGroup.Font, 1, 0);
				g.Dispose();

				// The strip is one pixel taller than measured and sits on the bottom edge when
				// TabsLocation is Bottom, otherwise on the top.
				tabsHeight = size.Height + 1;
				Rectangle tabsRectangle = DisplayRectangle;
				if (panelGroup.TabsLocation == TabAlignment.Bottom)
					tabsRectangle.Y = tabsRectangle.Bottom - tabsHeight;
				tabsRectangle.Height = tabsHeight;
				tabs.Bounds = tabsRectangle;
				tabs.PerformLayout(size, tabsRectangle.Size);
			}
			else
				tabs = null;

			// build children rect
			Rectangle childrenRect = DisplayRectangle;
			// Children take what remains: a 200-high display with a 25-high strip on top gives
			// every panel Y+25 and height 175.
			childrenRect.Height -= tabsHeight;
			if (panelGroup.TabsLocation == TabAlignment.Top)
				childrenRect.Y += tabsHeight;
			
			foreach (UIPanelBase panel in Panels) 
			{
				panel.Bounds = childrenRect;
			}
		}

		internal override BorderEdges GetChildPanelEdges(UIPanelBase panel)
		{
			// Auto-hidden panels and groups without tabs use the base edges; NoChildBorders
			// removes all edges; otherwise the edge facing the strip is dropped.
			if (panel.AutoHide)
				return base.GetChildPanelEdges(panel);
			else
			{
				if (panelGroup.NoChildBorders)
					return BorderEdges.None;
				else
				{
					if (tabs == null)
						return base.GetChildPanelEdges(panel);
					else
					{
						if (panelGroup.TabsLocation == TabAlignment.Top)
							return BorderEdges.Left | BorderEdges.Right | BorderEdges.Bottom;
						else
							return BorderEdges.Left | BorderEdges.Top | BorderEdges.Right;
					}
				}
			}
		}

		internal TabItem GetTabAt(int x, int y)
		{
			if (tabs != null)
			{
				foreach (TabItem tab in tabs)
				{
					Rectangle tabBounds = tab.Bounds;
					// Tab bounds are strip-relative, so they are shifted by the strip's location
					// before testing group client coordinates; the first match wins.
					tabBounds.Offset(tabs.Bounds.Location);

					if (tabBounds.Contains(x, y))
						return tab;
				}
			}
			return null;
		}

		internal override Size MinimumSize
		{
			get
			{
				// Largest child minimum in each dimension plus the strip height; starting at -1
				// means an empty group reports -1 by -1.
				int maxWidth = -1;
				int maxHeight = -1;
				foreach (UIPanelBase panel in Panels)
				{
					Size childSize = panel.GetMinimumSize();
					if (maxHeight < childSize.Height) maxHeight = childSize.Height;
					if (maxWidth < childSize.Width) maxWidth = childSize.Width;
				}
				if (tabs != null)
					maxHeight += tabs.Bounds.Height;
				return new Size(maxWidth, maxHeight);
			}
		}

		internal override Size MaximumSize
		{
			get
			{
				// Smallest child maximum in each dimension, where a 0 so far is replaced by the
				// next child's value; the strip height is added only when the height is above 0.
				int maxWidth = 0;
				int maxHeight = 0;
				foreach (UIPanelBase panel in Panels)
				{
					Size childSize = panel.GetMaximumSize();
					if (maxHeight > childSize.Height || maxHeight == 0) maxHeight = childSize.Height;
					if (maxWidth > childSize.Width || maxWidth == 0) maxWidth = childSize.Width;
				}
				if (maxHeight > 0 && tabs != null)
					maxHeight += tabs.Bounds.Height;
				return new Size(maxWidth, maxHeight);
			}
		}

		internal override PanelDropInfo GetDropInfo(UIPanelBase panel, Point screenPoint)
		{
			// Returns null when there is no strip or when the point lies outside it.
			if (tabs == null)
				return null;

			Point mousePoint = panelGroup.PointToClient(screenPoint);

			Rectangle tabsRectangle = tabs.Bounds;
			if (tabsRectangle.Contains(mousePoint))
			{
				PanelDropInfo info = new PanelDropInfo();
				info.Orientation = PanelGroupStyle.Tab;
				info.CreateNewGroup = false;
				info.TargetGroup = panelGroup;
				info.TargetGroupBounds = panelGroup.Bounds;
				info.TargetGroupBounds.Location = panelGroup.PointToScreen(info.TargetGroupBounds.Location);
				info.TargetBounds = Rectangle.Empty;

				// A point at or left of XOffset inserts at index 0.
				if (mousePoint.X <= tabs.XOffset)
				{
					info.TargetIndex = 0;
					info.TargetBounds = tabs[0].Bounds;
				}
				else
				{
					TabItem hoveredTab = GetTabAt(mousePoint.X, mousePoint.Y);
					if (hoveredTab != null)
					{
						// When the dragged panel already sits before the hovered tab in this
						// group, the index moves up one: moving index 1 over the tab at index 3
						// gives 4.
						info.TargetIndex = hoveredTab.Panel.IndexOf();
						if (panel.ParentGroup == panelGroup && panel.IndexOf() < info.TargetIndex)
							info.TargetIndex++;
						info.TargetBounds = hoveredTab.Bounds;
					}
					else
					{
						// Past the last tab the panel is appended. A panel from another group gets
						// a marker just right of the last tab; one already in this group reuses
						// the last tab's bounds.
						info.TargetIndex = panelGroup.Panels.Count;
						Rectangle r = tabs[tabs.Count - 1].Bounds;
						if (panel.ParentGroup != panelGroup)
							r.X = r.Right;
						info.TargetBounds = r;
					}
				}

				// The marker goes from strip to group-client to screen coordinates, then is
				// clamped to the group's width and right edge.
				info.TargetBounds.Offset(tabs.Bounds.Location);
				info.TargetBounds.Location = panelGroup.PointToScreen(info.TargetBounds.Location);
				if (info.TargetBounds.Width > info.TargetGroupBounds.Width)
					info.TargetBounds.Width = info.TargetGroupBounds.Width;
				if (info.TargetBounds.Right > info.TargetGroupBounds.Right)
					info.TargetBounds.X = info.TargetGroupBounds.Right - info.TargetBounds.Width;

				return info;
			}

			return null;
		}

		internal override Rectangle GetNewTabBounds()
		{
			if (tabs != null)
			{
				// Places a tab-sized rectangle just after the last tab. With a strip 300 wide and
				// a last tab at X 250, width 60, the new X is 310 and its right edge 370
				// overflows, so the width becomes 30 and X becomes 270.
				Rectangle tabBounds = tabs[tabs.Count-1].Bounds;
				tabBounds.X = tabBounds.Right;

				// dont let the tab go beyond the bounds
				if (tabBounds.Right > tabs.Bounds.Width)
				{
					tabBounds.Width = tabBounds.Width / 2;
					Rectangle tabsBounds = tabs.Bounds;
					tabBounds.X = tabsBounds.Width - tabBounds.Width;
				}

				// translate to group's client coordinates
				tabBounds.Offset(tabs.Bounds.Location);

				// convert to screen coordinates
				if (panelGroup != null)
					tabBounds.Location = panelGroup.PointToScreen(tabBounds.Location);

				return tabBounds;
			}
			return Rectangle.Empty;
		}

		internal override bool ProcessMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				TabItem tab = GetTabAt(e.X, e.Y);
				if (tab != null && tab.Panel != null && tab.Panel.Enabled)
				{
					// activate the panel and bring it on top of the group
					SelectedPanel = tab.Panel;
					panelGroup.Activate();

					if (!panelGroup.StaticGroup)
					{
						// A drag is armed only in groups that are not static; dragRectangle is the
						// pressed tab in group client coordinates.
						this.panelDragData = tab;
						dragRectangle = tab.Bounds;
						dragRectangle.Offset(tabs.Bounds.Location);
					}
				}
			}
			// Reports every mouse down as handled, including other buttons and clicks that miss
			// the tabs.
			return true;
		}

		internal override bool ProcessMouseMove(MouseEventArgs e)
		{
			if (panelDragData != null)
			{
				// Leaving the pressed tab turns the press into a drag; panelDragData is cleared
				// first so later moves cannot start a second one.
				if (!dragRectangle.Contains(e.X, e.Y))
				{
					UIPanelBase panel = panelDragData.Panel;
					panelDragData = null;

					if (panel.OkToDrag())
						panelGroup.PanelManager.OnStartDrag(panel, e.X, 10);
				}
			}
			else if (e.Button == MouseButtons.None)
			{
				// With no button held, a repaint happens only when the hovered panel changes, not
				// on every move.
				TabItem hoverTab = GetTabAt(e.X, e.Y);
				if (hoverTab == null)
				{
					// not tracking
					if (hoverPanel != null)
					{
						hoverPanel = null;
						panelGroup.InvalidateGroup();
					}
				}
				else
				{
					if (hoverPanel != hoverTab.Panel)
					{
						hoverPanel = hoverTab.Panel;
						panelGroup.InvalidateGroup();
					}
				}
			}
			return true;
		}

		internal override bool ProcessMouseUp(MouseEventArgs e)
		{		
			// Releasing the button cancels a press that never left its tab.
			panelDragData = null;	
			return true;
		}
	
		internal override void ProcessPaint(PaintEventArgs e)
		{
			if (tabs != null)
			{
				PanelPainterBase renderer = panelGroup.PanelManager.Renderer;

				// draw tab strip
				if (panelGroup.SelectedPanel != null)
				{
					// The strip is drawn only when a panel is selected, and any location other
					// than Top is drawn as Bottom.
					if (panelGroup.TabsLocation == TabAlignment.Top)
					{
						renderer.DrawTabStrip(e.Graphics, panelGroup, tabs.Bounds, panelGroup.PanelManager.TabStripFormatStyle, panelGroup.SelectedPanel.GetBorderPanelColor(), PanelDockStyle.Top);
					}
					else
					{
						renderer.DrawTabStrip(e.Graphics, panelGroup, tabs.Bounds, panelGroup.PanelManager.TabStripFormatStyle, panelGroup.SelectedPanel.GetBorderPanelColor(), PanelDockStyle.Bottom);
					}
				}

				// Holds the selected tab, not the hovered one.
				TabItem hotTab = null;
				foreach (TabItem tab in tabs)
				{
					if (SelectedPanel == tab.Panel)
						hotTab = tab;
					else
						DrawTab(e.Graphics, renderer, tab);
				}

				// draw hot tab last so thats its over the other tab's borders
				if (hotTab != null)
					DrawTab(e.Graphics, renderer, hotTab);

			}
		}

		private void DrawTab(Graphics g, PanelPainterBase renderer, TabItem tab)
		{
			Rectangle tabBounds = tab.Bounds;
			tabBounds.Offset(tabs.Bounds.Location);

			// A selected tab shows Pressed while hovered and Selected otherwise; an unselected
			// hovered tab shows Hot; Disabled overrides all of these.
			ButtonState state = ButtonState.Normal;
			if (SelectedPanel == tab.Panel)
			{
				// if the panel is hot tracked
				if (tab.HotTracking)
				{
					// pressed panel
					state = ButtonState.Pressed;
				}
				else
					// selected panel
					state = ButtonState.Selected;
			}
			else
			{
				// if the mouse is over the inactive panel, show it as hot
				if (tab.HotTracking)
					state = ButtonState.Hot;
			}

			if (!tab.Panel.Enabled)
				state = ButtonState.Disabled;

			UIFormatStyle style = tab.Panel.GetFormatStyle(state);
			renderer.DrawTabHorizontal(g, tab.Panel, panelGroup.TabsLocation, style, state, tabBounds);
		}

		internal override void OnSelectedPanelChanged(bool activate)
		{
			if (SelectedPanel != null)
			{
				SelectedPanel.BringToFront();
			}

			// Repaints and rebuilds the tabs so their Selected flags and text visibility follow
			// the new selection.
			panelGroup.Invalidate();
			RefreshGroupLayout();
			base.OnSelectedPanelChanged (activate);
		}

		internal override bool ShouldDragGroup()
		{
			// always allow group to be dragged
			return true;
		}

		internal override void ProcessChildDropInfo(PanelDropInfo dropInfo)
		{
			// A split into anything other than vertical tiles or tabs becomes an append at the end
			// of this group; in both cases the drop is retargeted to this group.
			if (dropInfo.CreateNewGroup)
			{
				// if the group needs to be split, change the target to one child group
				if (dropInfo.Orientation != PanelGroupStyle.VerticalTiles && dropInfo.Orientation != PanelGroupStyle.Tab)
				{
					dropInfo.CreateNewGroup = false;
					dropInfo.TargetIndex = Panels.Count;
				}
				dropInfo.TargetGroup = panelGroup;
			}
		}

		internal override bool ProcessDoubleClick()
		{
			if (!panelGroup.StaticGroup)
			{
				// Reads the cursor position because this handler receives no coordinates.
				Point mousePoint = panelGroup.PointToClient(Cursor.Position);
				// Check if the Mouse is over the Tabs
				TabItem tabItem = GetTabAt(mousePoint.X, mousePoint.Y);
				if (tabItem != null && tabItem.Panel != null && tabItem.Panel.CaptionDoubleClickAction == CaptionDoubleClickAction.ToggleDockState)
				{
					// Dock the panel if it floats, otherwise undock it
					if (tabItem.Panel.IsFloating())
					{
						tabItem.Panel.DockPanel();
					}
					else
					{
						tabItem.Panel.UndockPanel();
					}
				}
			}
			// Returns false whether or not the panel was docked or undocked.
			return false;
		}

		internal override bool ProcessCloseButtonClick(UIPanelBase panel)
		{
			// Only a floating group is closed as a whole; otherwise nothing happens here and false
			// is returned.
			if (panelGroup.IsFloating())
			{
				panelGroup.Closed = true;
				return true;
			}
			return false;
		}

		internal override bool ProcessAutoHideButtonClick(UIPanelBase panel)
		{
			// If the panel's auto-hide matches the group's, the whole group toggles. If they
			// differ, only the panel flips, which brings it back in line with the group.
			if (panelGroup.AutoHide == panel.AutoHide)
				panelGroup.AutoHide = !panelGroup.AutoHide;
			else
				panel.AutoHide = !panel.AutoHide;

			if (panelGroup.PanelManager != null)
				panelGroup.PanelManager.InvalidateLayout();

			panelGroup.SelectedPanel = panel;
			panelGroup.InvalidateGroup();

			// The panel is activated only when it ends up not auto-hidden.
			if (!panel.AutoHide)
				panel.Activate();

			return true;
		}

		internal override int GetAccessibleChildCount()
		{
			// One child for the selected panel plus one per tab, the same set GetAccessibleChild
			// builds.
			int count = 0;
			if (SelectedPanel != null)
				count++;
			if (tabs != null)
				count += tabs.Count;
			return count;
		}

		internal override AccessibleObject GetAccessibleChild(int index)
		{
			// The list is rebuilt on every call: the selected panel comes first when there is one,
			// then the tabs in strip order; an index out of range returns null.
			List<AccessibleObject> childList = new List<AccessibleObject>();
			
			// children consist of the client area and all tabs
			if (SelectedPanel != null)
				childList.Add(SelectedPanel.AccessibilityObject);
			if (tabs != null)
			{
				foreach(TabItem tab in tabs)
					childList.Add(tab.AccessibilityObject);

			}

			// validate index
			if (index >= 0 && index < childList.Count)
				return childList[index];

			return null;
		}
	}
}
