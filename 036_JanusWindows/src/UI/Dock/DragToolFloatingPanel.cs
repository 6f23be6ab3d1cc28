/*
 * Drives the dragging of a dock panel with the mouse. StartDrag locks redraw of the container,
 * registers the object as an application message filter, creates the four edge targets and the
 * centred group target, then runs ContinueDrag once. Each ContinueDrag asks the panel manager for
 * a drop location and then does one of three things: previews docking there, previews a drop on
 * the target under the cursor, or floats the panel. EndDrag removes the filter, finds the final
 * target by the same precedence, drops the panel and disposes the targets. CurrentOwnerPanel moves
 * or removes the group target as the owner panel changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock.Internal;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Dock
{
	/// <summary>
	/// Helper class used to simplify the implementation.
	/// </summary>
	internal class DragToolFloatingPanel : DragTool
	{
		#region · Constructor ·

		internal DragToolFloatingPanel(UIPanelManager manager, UIPanelBase panel, Point offset)
			: base(manager, panel, offset)
		{
		}

		#endregion

		#region · Public methods ·

		internal override void StartDrag()
		{
			// Redraw of the container stays locked for the whole drag. EndDrag unlocks the first
			// control in the dragged panel's parent chain that holds mouse capture.
			UIRebarHelper.LockUpdate(panelManager.ContainerControl, true);

			// Elevate the CodeAccessPermission.
			System.Security.PermissionSet ps = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
			ps.AddPermission(new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode));
			ps.AddPermission(new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.AllWindows));
			// The assert covers only the AddMessageFilter call and is reverted in finally, whether
			// or not that call throws.
			ps.Assert();
			try
			{
				Application.AddMessageFilter(this);
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
			ShowPanelDragTargets(true);
			CreateDragRectangles();
			// Running one step now places the preview or the floating panel for the starting
			// cursor position before any further message arrives.
			ContinueDrag();
		}
		#endregion

		#region · Private methods ·

		/// <summary>
		/// Returns false only when the adjusted drop info refuses the drop. For a horizontal parent
		/// group it inserts the panel there directly and removes the preview. Otherwise it reuses
		/// or creates the single preview target and sizes it to the drop bounds.
		/// </summary>
		bool TryDragPreview(PanelDropInfo info)
		{
			info = panelManager.AdjustPanelDropInfo(DraggedPanel, info);
			if (!info.CanDrop)
				return false;

			Rectangle bounds = info.BoundingRectangle;
			System.Drawing.Drawing2D.GraphicsPath path = null;
			if (info.IsTabGroup)
			{
				if (info.Style == PanelGroupStyle.Tab)
				{
					// Tab-style previews grow downward by the tab height. Their path joins the
					// body rectangle and the tab rectangle, both relative to the bounding
					// rectangle's origin, so the outline shows the tab under the body.
					bounds.Height += info.TabInfo.Height;
					path = new System.Drawing.Drawing2D.GraphicsPath();
					path.AddRectangle(new Rectangle(Point.Empty, info.BoundingRectangle.Size));
					path.AddRectangle(new Rectangle(info.TabInfo.X - info.BoundingRectangle.X,
													info.TabInfo.Y - info.BoundingRectangle.Y, info.TabInfo.Width, info.TabInfo.Height));
					path.CloseAllFigures();
				}
			}
			else if (info.ParentElement is UIPanelGroup)
			{
				UIPanelGroup parentGroup = info.ParentElement as UIPanelGroup;
				if (parentGroup.IsHorizontal)
				{
					bool allow = true;
					UIPanelGroup draggedIsGroup = this.DraggedPanel as UIPanelGroup;
					// A dragged non-static group is not inserted live into a horizontal group; it
					// falls through to the ordinary preview below.
					if (draggedIsGroup != null && !draggedIsGroup.StaticGroup)
						allow = false;
					if (allow)
					{
						parentGroup.Panels.Insert(info.InsertIndex, DraggedPanel);
						// The insertion can leave redundant groups behind, so the manager removes
						// them at once.
						panelManager.RemoveRedundantGroups();
						
						// Release PreviewPanelDragTarget
						if (previewPanelDragTarget != null)
						{
							previewPanelDragTarget.Dispose();
							previewPanelDragTarget = null;
						}
						
						return true;
					}
				}
			}

			if (previewPanelDragTarget == null)
				previewPanelDragTarget = new PanelDragTarget(panelManager, DropTargetType.Preview);

			previewPanelDragTarget.SetPath(path);
			previewPanelDragTarget.Bounds = bounds;
			previewPanelDragTarget.Show();
			return true;
		}

		void FloatPanel()
		{
			PanelDockState prevState = DraggedPanel.DockState;
			int prevWidth = DraggedPanel.Width;
			PanelDropInfo t;
			t = panelManager.GetPanelDropTarget(DraggedPanel, Cursor.Position);
			t = panelManager.AdjustPanelDropInfo(DraggedPanel, t);
			if (!t.CanDrop)
				return;

			DraggedPanel.SetDockedLocation(null, t.Style, t.TabIndex);

			// Floating can change the width, so the horizontal grab offset is scaled to keep the
			// cursor at the same fraction of the panel. An offset of 50 on a 200-wide panel that
			// becomes 100 wide gives 25.
			if (prevWidth != DraggedPanel.Width)
			{
				int offsetX;
				Point offsetPoint = this.DragOffset;
				offsetX = (int)(((float)offsetPoint.X / prevWidth) * DraggedPanel.Width);
				this.DragOffset = new Point(offsetX, this.DragOffset.Y);
			}
			DraggedPanel.FloatingLocation = t.BoundingRectangle.Location;
			DraggedPanel.FloatingSize = t.BoundingRectangle.Size;
			if(DraggedPanel.FloatingWindow != null)
				DraggedPanel.FloatingWindow.Update();

			// The group target is re-centred and redundant groups are cleared only when the panel
			// was not already floating.
			if (prevState != PanelDockState.Floating)
			{
				ShowPanelDragTargets(true);
				panelManager.RemoveRedundantGroups();
			}
			panelManager.Refresh();
			panelManager.EnsureVisibleLayout();
		}

		void HideDragTargets()
		{
			if (topTarget != null)
				topTarget.Hide();
			if (leftTarget != null)
				leftTarget.Hide();
			if (rightTarget != null)
				rightTarget.Hide();
			if (bottomTarget != null)
				bottomTarget.Hide();
			if (groupTarget != null)
				groupTarget.Hide();
		}

		void ShowDragTargets()
		{
			if (topTarget != null)
				topTarget.Show();
			if (leftTarget != null)
				leftTarget.Show();
			if (rightTarget != null)
				rightTarget.Show();
			if (bottomTarget != null)
				bottomTarget.Show();
			if (groupTarget != null)
			{
				// Over a vertical group the group target stays hidden, matching CurrentOwnerPanel,
				// which destroys it for such groups.
				if (currentOwnerPanel != null && currentOwnerPanel is UIPanelGroup)
				{
					UIPanelGroup group = currentOwnerPanel as UIPanelGroup;
					if (group != null && !group.IsHorizontal)
						return;
				}
				groupTarget.Show();
			}
		}

		void ShowPanelDragTargets(bool fromCursor)
		{
			// fromCursor is forced to false when there is no owner panel and the manager has no
			// panels.
			if (currentOwnerPanel == null)
				if (!panelManager.HasPanels())
					fromCursor = false;

			if (groupTarget == null)
				groupTarget = new PanelDragTarget(panelManager, DropTargetType.All, fromCursor);
			else
				groupTarget.ResetPositionOverPanel(fromCursor);

			Rectangle targetActual;
			if (currentOwnerPanel != null)
			{
				if (currentOwnerPanel is UIPanelGroup)
				{
					UIPanelGroup group = currentOwnerPanel as UIPanelGroup;
					// Inside a group the target centres on the selected panel's client area,
					// converted to screen coordinates. When nothing is selected it centres on the
					// group itself.
					if (group.SelectedPanel != null)
					{
						targetActual = group.SelectedPanel.DisplayRectangle;
						targetActual.Location = group.SelectedPanel.PointToScreen(targetActual.Location);
					}
					else
					{
						targetActual = group.DisplayRectangle;
						targetActual.Location = currentOwnerPanel.PointToScreen(targetActual.Location);
					}
				}
				else
				{
					targetActual = currentOwnerPanel.DisplayRectangle;
					targetActual.Location = currentOwnerPanel.PointToScreen(targetActual.Location);
				}
			}
			else
			{
				targetActual = panelManager.GetActualLayoutArea();
				targetActual.Location = panelManager.ContainerControl.PointToScreen(targetActual.Location);
			}

			// Centres the 88-pixel square: an area at X 100 that is 300 wide gives x = 100 + (300
			// - 88) / 2 = 206.
			int x = targetActual.X + (targetActual.Width - 88)/2;
			int y = targetActual.Y + (targetActual.Height - 88)/2;
			groupTarget.Bounds = new Rectangle(x, y, 88, 88);
		}

		void CreateDragRectangles()
		{
			topTarget = new PanelDragTarget(panelManager, DropTargetType.Top);
			leftTarget = new PanelDragTarget(panelManager, DropTargetType.Left);
			bottomTarget = new PanelDragTarget(panelManager, DropTargetType.Bottom);
			rightTarget = new PanelDragTarget(panelManager, DropTargetType.Right);

			Rectangle area = panelManager.GetLayoutArea();
			area.Location = panelManager.ContainerControl.PointToScreen(area.Location);
			// Edge targets are 30 by 33 pixels, or 33 by 30 at the sides, inset 15 pixels from
			// their edge and centred along it. With area.Right at 500, the right target spans 452
			// to 485.
			int x = area.X + (area.Width - 30)/2;
			int y = area.Y + (area.Height - 30)/2;

			Rectangle topRectangle = new Rectangle(x, area.Y + 15, 30, 33);
			Rectangle leftRectangle = new Rectangle(area.X + 15, y, 33, 30);
			Rectangle rightRectangle = new Rectangle(area.Right - 48, y, 33, 30);
			Rectangle bottomRectangle = new Rectangle(x, area.Bottom - 48, 30, 33);

			topTarget.Bounds = topRectangle;
			leftTarget.Bounds = leftRectangle;
			rightTarget.Bounds = rightRectangle;
			bottomTarget.Bounds = bottomRectangle;
		}

		void DestroyGroupDragRectangle()
		{
			if (groupTarget != null)
			{
				groupTarget.Dispose();
				groupTarget = null;
			}
		}
		#region Drag rectangles

		/// <summary>
		/// Assumes CreateDragRectangles has run, because the four edge targets are disposed without
		/// null checks.
		/// </summary>
		internal void DisposeDragRectangles()
		{
			topTarget.Dispose();
			leftTarget.Dispose();
			bottomTarget.Dispose();
			rightTarget.Dispose();
			if(groupTarget != null)
				groupTarget.Dispose();

			if (previewPanelDragTarget != null)
				previewPanelDragTarget.Dispose();
		}

		#endregion

		void DoDockPanel(PanelDropInfo info)
		{
			// Edge targets are hidden while docking at a tab group or a non-tile location.
			// ShowDragTargets brings them back once a tile style is reported again.
			HideDragTargets();
			if (DraggedPanel.FloatingWindow != null)
			{
				UIRebarHelper.LockUpdate(DraggedPanel, true);
			}
			this.TryDragPreview(info);
		}
			
        protected override void ContinueDrag()
        {
            Point ptCursor = Cursor.Position;

            PanelDropInfo info = panelManager.TryDrag(DraggedPanel, ptCursor);
            // Tab groups and non-tile styles are previewed directly; only tile styles consult the
            // on-screen targets.
            if (info.IsTabGroup || (info.Style != PanelGroupStyle.HorizontalTiles && info.Style != PanelGroupStyle.VerticalTiles))
            {
                info = panelManager.AdjustPanelDropInfo(DraggedPanel, info);
                if (info.CanDrop)
                    DoDockPanel(info);

                return;
            }

            ShowDragTargets();

            PanelDropInfo topInfo;
            PanelDropInfo leftInfo;
            PanelDropInfo bottomInfo;
            PanelDropInfo rightInfo;
            PanelDropInfo groupInfo;

            // Edge targets are tested in the fixed order top, left, bottom, right, and a hit that
            // previews successfully ends the step.
            Rectangle rcTmp = topTarget.Bounds;
            if (rcTmp.Contains(ptCursor))
            {
                topInfo = topTarget.TryDrag(DraggedPanel, ptCursor);
                if (this.TryDragPreview(topInfo))
                    return;
            }
            else
            {
                rcTmp = leftTarget.Bounds;
                if (rcTmp.Contains(ptCursor))
                {
                    leftInfo = leftTarget.TryDrag(DraggedPanel, ptCursor);
                    if (this.TryDragPreview(leftInfo))
                        return;
                }
                else
                {
                    rcTmp = bottomTarget.Bounds;
                    if (rcTmp.Contains(ptCursor))
                    {
                        bottomInfo = bottomTarget.TryDrag(DraggedPanel, ptCursor);
                        if (this.TryDragPreview(bottomInfo))
                            return;
                    }
                    else
                    {
                        if (rightTarget.Bounds.Contains(ptCursor))
                        {
                            rightInfo = rightTarget.TryDrag(DraggedPanel, ptCursor);
                            if (this.TryDragPreview(rightInfo))
                                return;
                        }
                    }
                }
            }
            // The group target is still tried after an edge target refused, and its result is
            // previewed unless it is null.
            if (groupTarget != null)
            {
                groupInfo = groupTarget.TryDrag(DraggedPanel, ptCursor);
                if (groupInfo != null && this.TryDragPreview(groupInfo))
                    return;
            }
            // Release PreviewPanelDragTarget
            if (previewPanelDragTarget != null)
            {
                // Reached when no target accepted the cursor. The preview is removed so that only
                // the floating panel follows the cursor.
                previewPanelDragTarget.Dispose();
                previewPanelDragTarget = null;
            }

            // Set up the panel to be floating
            this.FloatPanel();
        }

		internal override void EndDrag(bool cancel)
		{
			// Turn off the elavated trust.
			System.Security.Permissions.SecurityPermission secPermission = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
			// The assert wraps only RemoveMessageFilter, and any exception from that call is
			// swallowed, so the drop and cleanup below still run.
			secPermission.Assert();

			// Restores message handling in a thread.
			try
			{
				Application.RemoveMessageFilter(this);
			}
			catch
			{}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}

			if (cancel)
			{
				panelManager.HideOutlines();
			}
			else
			{
				Point ptCursor = Cursor.Position;

				// The final drop repeats the precedence of ContinueDrag. The manager's result
				// stands for tab groups and non-tile styles. Otherwise the first edge target
				// containing the cursor wins, then the group target, then the manager's general
				// drop target.
				PanelDropInfo info = panelManager.TryDrag(DraggedPanel, ptCursor);
				if (!info.IsTabGroup)
				{
					if (info.Style == PanelGroupStyle.HorizontalTiles || info.Style == PanelGroupStyle.VerticalTiles)
					{
						if (topTarget.Bounds.Contains(ptCursor))
						{
							info = topTarget.TryDrag(DraggedPanel, ptCursor);
						}
						else if (leftTarget.Bounds.Contains(ptCursor))
						{
							info = leftTarget.TryDrag(DraggedPanel, ptCursor);
						}
						else if (bottomTarget.Bounds.Contains(ptCursor))
						{
							info = bottomTarget.TryDrag(DraggedPanel, ptCursor);
						}
						else if (rightTarget.Bounds.Contains(ptCursor))
						{
							info = rightTarget.TryDrag(DraggedPanel, ptCursor);
						}
						else if (groupTarget != null && groupTarget.Bounds.Contains(ptCursor))
						{
							info = groupTarget.TryDrag(DraggedPanel, ptCursor);
						}
						else
						{
							info = panelManager.GetPanelDropTarget(DraggedPanel, ptCursor);
						}
					}
				}
				if (info != null)
				{
					info = panelManager.AdjustPanelDropInfo(DraggedPanel, info);
					// The same adjustment used for previews is applied before the panel is
					// actually dropped.
					panelManager.TryDropPanel(DraggedPanel, info);
				}

				DraggedPanel.Activate();
			}

			DisposeDragRectangles();

			// Walks up from the dragged panel, unlocks redraw only on the first control holding
			// mouse capture, then stops. If no control holds capture, nothing is unlocked here.
			for (Control ctrl = DraggedPanel; ctrl != null; ctrl = UIRebarHelper.GetParent(ctrl))
			{
				if (ctrl.Capture)
				{
					UIRebarHelper.LockUpdate(ctrl, false);
					return;
				}
			}
		}

		#endregion

		internal UIPanelBase CurrentOwnerPanel
		{
			get {return currentOwnerPanel;}
			set
			{
				// Assigning the same owner again is ignored, so repeated assignments do not
				// reposition the group target.
				if (currentOwnerPanel == value)
					return;

				currentOwnerPanel = value;
				if (this.CurrentOwnerPanel is UIPanelGroup)
				{
					UIPanelGroup group = currentOwnerPanel as UIPanelGroup;
					if (!group.IsHorizontal)
					{
						// Vertical groups get no group target at all. A later non-vertical owner
						// recreates it through ShowPanelDragTargets.
						DestroyGroupDragRectangle();
						return;
					}
					// fromCursor is true except for static groups.
					ShowPanelDragTargets(!group.StaticGroup);
				}
				else
				{
					ShowPanelDragTargets(true);
				}
			}
		}

		/// <summary>
		/// Panel whose area the group target centres on; null means the whole layout area is used.
		/// </summary>
		private UIPanelBase currentOwnerPanel;
		private PanelDragTarget topTarget;
		private PanelDragTarget leftTarget;
		private PanelDragTarget bottomTarget;
		private PanelDragTarget rightTarget;
		/// <summary>
		/// Centred 88-pixel target over the owner panel or layout area. It is null after
		/// DestroyGroupDragRectangle until ShowPanelDragTargets runs again.
		/// </summary>
		private PanelDragTarget groupTarget;
	    /// <summary>
	    /// Single reusable outline of the pending drop. It is created on demand and disposed
	    /// whenever no preview applies.
	    /// </summary>
	    private PanelDragTarget previewPanelDragTarget;
	}
}
