/*
 * Layout, container and scroll members the slices .2 to .5 and ExplorerBarContainerControl call: the margins
 * and the group separation (ComputedLeftMargin and its siblings, ComputedGroupSeparation) among them.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
	public partial class ExplorerBar
	{
		#region Margins and separation

		/// <summary>
		/// Left margin: leftMargin when zero or more, else 2 for VS2005 and 6 for other styles.
		/// </summary>
		private int GetLeftMargin()
		{
			if (this.leftMargin >= 0)
			{
				return this.leftMargin;
			}
			if (this.VisualStyle == VisualStyle.VS2005)
				return 2;
			return 6;
		}

		/// <summary>
		/// Right margin, by the same rule as GetLeftMargin().
		/// </summary>
		private int GetRightMargin()
		{
			if (this.rightMargin >= 0)
			{
				return this.rightMargin;
			}
			if (this.VisualStyle == VisualStyle.VS2005)
				return 2;
			return 6;
		}

		/// <summary>
		/// Top margin, by the same rule as GetLeftMargin().
		/// </summary>
		private int GetTopMargin()
		{
			if (this.topMargin >= 0)
			{
				return this.topMargin;
			}
			if (this.VisualStyle == VisualStyle.VS2005)
				return 2;
			return 6;
		}

		/// <summary>
		/// The vertical space between groups: groupSeparation unless it is -1, else 3 for VS2005 and 10 for
		/// other styles.
		/// </summary>
		private int Spacing
		{
			get
			{
				if (this.groupSeparation != -1)
				{
					return this.groupSeparation;
				}
				if (this.VisualStyle == VisualStyle.VS2005)
					return 3;
				return 10;
			}
		}
		#endregion

		#region Measured heights

		/// <summary>
		/// The size an image or icon is drawn at: ImageSize when set, else the image list's, else the image's or
		/// the icon's own size.
		/// </summary>
		private Size ImageSizeFor(Image image, Icon icon)
		{
			if (this.imageSize != Size.Empty)
				return this.imageSize;
			if (this.images != null)
				return this.images.ImageSize;
			if (image != null)
				return image.Size;
			if (icon != null)
				return icon.Size;
			return Size.Empty;
		}

		/// <summary>
		/// The painters lay an item's or a group's image out at this size.
		/// </summary>
		private Size GetImageSize(ExplorerBarItem item)
		{
			return this.ImageSizeFor(this.GetItemImage(item), item.Icon);
		}

		private Size GetImageSize(ExplorerBarGroup group)
		{
			return this.ImageSizeFor(this.GetGroupImage(group), group.Icon);
		}

		/// <summary>
		/// The height of a group header whose HeaderHeight is negative: the caption in the header's font, or the
		/// image when taller, with 5 pixels above and below.
		/// </summary>
		private int DesignTimeHeight(Graphics g, ExplorerBarGroup group, ExplorerBarFormatStyle style)
		{
			Font font = style.GetDefaultFont(this.Font);
			int textHeight = (int)Math.Ceiling(g.MeasureString(string.IsNullOrEmpty(group.Text) ? " " : group.Text, font).Height);
			return Math.Max(textHeight, this.GetImageSize(group).Height) + 10;
		}

		/// <summary>
		/// The height of an item whose Height is negative: its text wrapped to the width left beside its image
		/// and indent (framed groups take 2 pixels more), or the image when taller, with 2 pixels above and below.
		/// </summary>
		private int DesignTimeHeight(Graphics g, ExplorerBarItem item, ExplorerBarFormatStyle style, int width, bool frame)
		{
			Font font = style.GetDefaultFont(this.Font);
			Size image = this.GetImageSize(item);
			int textWidth = width - image.Width - item.Indent - 6;
			if (frame)
			{
				textWidth -= 2;
			}
			if (textWidth < 1)
			{
				textWidth = 1;
			}
			int textHeight = (int)Math.Ceiling(g.MeasureString(string.IsNullOrEmpty(item.Text) ? " " : item.Text, font, textWidth).Height);
			return Math.Max(textHeight, image.Height) + 4;
		}
		#endregion

		#region Container controls

		/// <summary>
		/// Puts a group's container control in step with its Container flag: a container group in this bar
		/// gets a control (created when it has none) among the bar's children; otherwise its control leaves
		/// them. The layout is redone.
		/// </summary>
		internal void UpdateContainerControl(ExplorerBarGroup group)
		{
			bool attached = group.Container && this.groups != null && this.groups.Contains(group);
			if (attached)
			{
				if (group.ContainerControl == null)
				{
					group.ContainerControl = new ExplorerBarContainerControl(this, group);
				}
				if (!this.Controls.Contains(group.ContainerControl))
				{
					this.Controls.Add(group.ContainerControl);
				}
			}
			else if (group.ContainerControl != null && this.Controls.Contains(group.ContainerControl))
			{
				this.Controls.Remove(group.ContainerControl);
			}
			this.Relayout();
		}

		/// <summary>
		/// The same for an item: a container item still in its group gets a control among the bar's children;
		/// an item that stops being a container, or leaves its group, takes its control away.
		/// </summary>
		internal void UpdateContainerControl(ExplorerBarItem item)
		{
			bool attached = item.Container && item.explorerbarItemCollection != null && item.explorerbarItemCollection.Contains(item);
			if (attached)
			{
				if (item.ContainerControl == null)
				{
					item.ContainerControl = new ExplorerBarContainerControl(this, item);
				}
				if (!this.Controls.Contains(item.ContainerControl))
				{
					this.Controls.Add(item.ContainerControl);
				}
			}
			else if (item.ContainerControl != null && this.Controls.Contains(item.ContainerControl))
			{
				this.Controls.Remove(item.ContainerControl);
			}
			this.Relayout();
		}

		/// <summary>
		/// ExplorerBarItem.Container calls this when the flag changes.
		/// </summary>
		internal void SwitchItemMode(ExplorerBarItem item)
		{
			this.UpdateContainerControl(item);
		}

		/// <summary>
		/// A control inside a group's container takes the focus: that group becomes the active group.
		/// </summary>
		private void ContainerControl_Enter(object sender, EventArgs e)
		{
			ExplorerBarContainerControl container = (ExplorerBarContainerControl)sender;
			if (container.Group != null)
			{
				this.ActiveGroup = container.Group;
			}
		}

		/// <summary>
		/// The focus leaves a container: its group's header is repainted without the focus.
		/// </summary>
		private void ContainerControl_Leave(object sender, EventArgs e)
		{
			ExplorerBarContainerControl container = (ExplorerBarContainerControl)sender;
			if (container.Group != null)
			{
				this.Invalidate(container.Group.GetHeaderBounds());
			}
		}

		/// <summary>
		/// True when no visible group follows this one, so its container reaches the bottom of the layout.
		/// </summary>
		internal bool IsLastVisibleGroup(ExplorerBarGroup group)
		{
			for (int i = this.groups.Count - 1; i >= 0; i--)
			{
				if (this.groups[i].Visible)
				{
					return this.groups[i] == group;
				}
			}
			return false;
		}
		#endregion

		#region Scrolling

		/// <summary>
		/// Hands the layout's line counts to the scroll bar: minimum, maximum, the lines in view and the
		/// current first line.
		/// </summary>
		private void UpdateScrolBars(int minimum, int maximum, int largeChange, int value)
		{
			this.scrollBar.SetMinimum(minimum);
			this.scrollBar.SetMaximum(maximum);
			this.scrollBar.SetLargeChange(largeChange);
			this.scrollBar.SetWindowValue(value);
		}

		/// <summary>
		/// The layout starts from the scroll bar's first visible line (scrollLine, in 8-pixel lines).
		/// </summary>
		private void SetVerticalOffSets()
		{
			this.scrollLine = this.scrollBar.WindowValue;
		}

		/// <summary>
		/// The scroll bar moved: the groups are laid out again from the new first line.
		/// </summary>
		private void ScrollBar_ValueChanged(object sender, EventArgs e)
		{
			if (this.scrollLine != this.scrollBar.WindowValue)
			{
				this.Relayout();
			}
		}
		#endregion

		#region Background

		/// <summary>
		/// Paints the control's background over the part of bounds inside clipRectangle: the themed background
		/// when the background area is themed (the style's brush when the theme draws nothing), else the
		/// background style's brush; then BackgroundImage laid out over bounds, then the watermark.
		/// </summary>
		internal void PaintBackground(Graphics graphics, Rectangle bounds, Rectangle clipRectangle)
		{
			Rectangle intersectRect = Rectangle.Intersect(bounds, clipRectangle);
			if (intersectRect.Width == 0 || intersectRect.Height == 0)
				return;
			bool painted = false;
			if (this.IsAreaThemed(ThemedArea.Background) && this.BackgroundThemeStyle != BackgroundThemeStyle.None)
			{
				painted = this.DrawThemedBackground(graphics, this.BackgroundThemeStyle, bounds, intersectRect, ExplorerArea.Background, false, false, this.Enabled, false);
			}
			if (!painted)
			{
				Brush backgroundBrush = this.GetAreaBackBrush(ExplorerArea.Background, null);
				if (backgroundBrush != null)
				{
					graphics.FillRectangle(backgroundBrush, intersectRect);
				}
			}
			if (this.BackgroundImage != null)
			{
				switch (this.backgroundImageDrawMode)
				{
					case ImageDrawMode.Centered:
						this.DrawCenteredBackground(graphics, this.BackgroundImage, bounds, intersectRect);
						break;
					case ImageDrawMode.Stretched:
						this.DrawStretchedBackground(graphics, this.BackgroundImage, bounds, intersectRect);
						break;
					case ImageDrawMode.Tiled:
						this.DrawTiledBackground(graphics, this.BackgroundImage, bounds, intersectRect);
						break;
				}
			}
			this.watermarkImage.PaintImage(graphics, bounds);
		}

		/// <summary>
		/// The animation repaints the background of a whole area.
		/// </summary>
		private void PaintBackground(Graphics graphics, Rectangle bounds)
		{
			this.PaintBackground(graphics, bounds, bounds);
		}

		/// <summary>
		/// The fade effect lays the background colour over an area with the given opacity (0 to 255), as part
		/// 027's DrawBackgroundArea does for its unthemed path.
		/// </summary>
		private void FadeBackground(Graphics graphics, Rectangle bounds, int opacity)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			Color backColor = this.GetAreaBackColor(ExplorerArea.Background, null);
			if (backColor.IsEmpty)
				return;
			using (Brush brush = new SolidBrush(Color.FromArgb(opacity, backColor)))
			{
				graphics.FillRectangle(brush, bounds);
			}
		}

		/// <summary>
		/// The wait between animation frames, in milliseconds: AnimateGroup starts it from animationSpeed and
		/// IsFrameDue shortens it by 5 after each frame.
		/// </summary>
		private int frameInterval;

		/// <summary>
		/// Set by the first container control that paints, which lays the groups out with its graphics first.
		/// </summary>
		internal bool isOutlookBarInitialized;
		#endregion

		/// <summary>
		/// Keeps the hot header and the hot item under the pointer: headers are
		/// tested before items; over a header ExpandButtonDown tells whether the pointer is on its close button,
		/// and while a close-button press is held CloseButtonDown follows whether the pointer is still on it;
		/// only link items become hot.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			ExplorerBarGroup group = this.FindGroupHeaderAt(e.X, e.Y);
			if (group != null)
			{
				if (e.Button == MouseButtons.Left && this.closeButtonPressed)
				{
					group.CloseButtonDown = group.GetCloseButtonBounds().Contains(e.X, e.Y);
				}
				this.SetHotItem((ExplorerBarItem)null);
				group.ExpandButtonDown = group.GetCloseButtonBounds().Contains(e.X, e.Y);
				this.SetHotHeaderGroup(group);
			}
			else
			{
				this.SetHotHeaderGroup((ExplorerBarGroup)null);
				ExplorerBarItem item = this.FindItemAt(e.X, e.Y);
				if (item != null && item.ItemType == ItemType.LinkButton)
				{
					this.SetHotItem(item);
				}
				else
				{
					this.SetHotItem((ExplorerBarItem)null);
				}
			}
		}

		#region Keyboard and EnsureVisible

		/// <summary>
		/// PageUp and PageDown move the scroll bar by one page while it is shown; Enter and Space click the
		/// active item and toggle the explicitly active group (activeGroup, not the item's group) when it can expand,
		/// is enabled and shows its caption.
		/// Handlers of KeyDown run first and can mark the key handled.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
			{
				return;
			}
			switch (e.KeyData)
			{
				case Keys.PageUp:
					if (this.scrollBar == null || !this.scrollBar.Visible)
					{
						break;
					}
					this.scrollBar.WindowValue = this.scrollBar.WindowValue - this.scrollBar.ScrollRange;
					return;
				case Keys.PageDown:
					if (this.scrollBar == null || !this.scrollBar.Visible)
					{
						break;
					}
					this.scrollBar.WindowValue = this.scrollBar.WindowValue + this.scrollBar.ScrollRange;
					return;
				case Keys.Return:
				case Keys.Space:
					if (this.ActiveItem != null)
					{
						this.ActiveItem.InvokeOnClick();
					}
					if (this.activeGroup != null && this.activeGroup.Expandable && this.activeGroup.Enabled && this.activeGroup.ShowGroupCaption)
					{
						this.activeGroup.Expanded = !this.activeGroup.Expanded;
					}
					break;
			}
		}

		/// <summary>
		/// While a group is active the arrow keys are not input keys, so they reach ProcessDialogKey.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (this.ActiveGroup != null)
			{
				switch (keyData)
				{
					case Keys.Left:
					case Keys.Up:
					case Keys.Right:
					case Keys.Down:
						return false;
				}
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// While the bar holds the focus: Tab and Down move it forward (Down wraps), Shift+Tab and Up move it
		/// back (Up wraps), and Enter or Space on a focused header with no active item raise GroupClick and
		/// toggle the group.
		/// </summary>
		[UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (this.ContainsFocus)
			{
				switch (keyData)
				{
					case Keys.Tab:
						if (this.MoveFocusForward(false))
						{
							return true;
						}
						break;
					case Keys.Return:
					case Keys.Space:
						if (this.activeGroup == null || this.activeItem != null || !this.Focused || !this.activeGroup.Enabled || !this.activeGroup.Expandable)
						{
							break;
						}
						this.OnGroupClick(new GroupEventArgs(this.activeGroup));
						this.activeGroup.Expanded = !this.activeGroup.Expanded;
						return true;
					case Keys.Shift | Keys.Tab:
						if (this.ProcessKeyNavigateBackward(false))
						{
							return true;
						}
						break;
					case Keys.Down:
						if (this.MoveFocusForward(true))
						{
							return true;
						}
						break;
					case Keys.Up:
						if (this.ProcessKeyNavigateBackward(true))
						{
							return true;
						}
						break;
				}
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Moves the focus one step forward: first within the active item's or
		/// group's hosted container, then to the next enabled, visible link or container item of the expanded
		/// group, then to the next visible, enabled group; with wrap, to the first such group before the
		/// current one. False when nothing is active or nothing qualifies.
		/// </summary>
		private bool MoveFocusForward(bool wrap)
		{
			int startIndex = 0;
			ExplorerBarGroup group = null;
			this.kt = true;
			if (this.activeItem != null)
			{
				if (this.activeItem.ContainerControl != null && this.FormListening != null)
				{
					Control activeControl = this.GetInnermostActiveControl(this.FormListening.ActiveControl);
					if (this.activeItem.ContainerControl.SelectNextControl(activeControl, true, true, true, false))
					{
						return true;
					}
				}
				group = this.activeItem.Group;
				startIndex = this.activeItem.Index + 1;
			}
			else if (this.activeGroup != null)
			{
				group = this.activeGroup;
				if (this.activeGroup.ContainerControl != null && this.FormListening != null)
				{
					Control activeControl = this.GetInnermostActiveControl(this.FormListening.ActiveControl);
					if (this.activeGroup.ContainerControl.SelectNextControl(activeControl, true, true, true, false))
					{
						return true;
					}
				}
			}
			else
			{
				return false;
			}
			if (group.Expanded)
			{
				for (int i = startIndex; i < group.Items.Count; i++)
				{
					ExplorerBarItem item = group.Items[i];
					if ((item.Container || item.ItemType == ItemType.LinkButton) && item.Enabled && item.Visible)
					{
						this.ActiveItem = item;
						return true;
					}
				}
			}
			for (int i = group.Index + 1; i < this.Groups.Count; i++)
			{
				if (this.Groups[i].Visible && this.Groups[i].Enabled)
				{
					this.ActiveGroup = this.Groups[i];
					this.Focus();
					return true;
				}
			}
			if (wrap)
			{
				for (int i = 0; i < group.Index; i++)
				{
					if (this.Groups[i].Visible && this.Groups[i].Enabled)
					{
						this.ActiveGroup = this.Groups[i];
						this.Focus();
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Moves the focus one step back: first within the hosted
		/// container, then to an earlier item of the same expanded group, then to that group's header, then to
		/// the last item (or the header) of the nearest earlier visible, enabled group; with wrap, from the last
		/// group down to the current one.
		/// </summary>
		private bool ProcessKeyNavigateBackward(bool wrap)
		{
			this.kt = true;
			int index = -1;
			ExplorerBarGroup group = null;
			if (this.activeItem != null)
			{
				if (this.activeItem.ContainerControl != null && this.FormListening != null)
				{
					Control activeControl = this.GetInnermostActiveControl(this.FormListening.ActiveControl);
					if (this.activeItem.ContainerControl.Controls.Contains(activeControl) && this.activeItem.ContainerControl.SelectNextControl(activeControl, false, true, true, false))
					{
						return true;
					}
				}
				group = this.activeItem.Group;
				index = this.activeItem.Index - 1;
			}
			else
			{
				if (this.activeGroup == null)
				{
					return false;
				}
				group = this.activeGroup;
				if (this.activeGroup.ContainerControl != null && this.FormListening != null)
				{
					Control activeControl = this.GetInnermostActiveControl(this.FormListening.ActiveControl);
					if (this.activeGroup.ContainerControl.Controls.Contains(activeControl) && this.activeGroup.ContainerControl.SelectNextControl(activeControl, false, true, true, false))
					{
						return true;
					}
				}
			}
			if (group.Expanded)
			{
				for (int i = index; i >= 0; i--)
				{
					ExplorerBarItem item = group.Items[i];
					if ((item.ItemType == ItemType.LinkButton || item.Container) && item.Enabled && item.Visible)
					{
						this.ActiveItem = item;
						return true;
					}
				}
				if (this.activeGroup == null)
				{
					this.ActiveGroup = group;
					this.Focus();
					return true;
				}
			}
			for (int i = group.Index - 1; i >= 0; i--)
			{
				if (this.FocusLastOf(this.Groups[i]))
				{
					return true;
				}
			}
			if (wrap)
			{
				for (int i = this.Groups.Count - 1; i >= group.Index; i--)
				{
					if (this.FocusLastOf(this.Groups[i]))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// For a visible, enabled group: makes its last enabled, visible link or container item active when
		/// the group is expanded, else the group itself.
		/// </summary>
		private bool FocusLastOf(ExplorerBarGroup group)
		{
			if (!group.Visible || !group.Enabled)
			{
				return false;
			}
			if (group.Expanded)
			{
				for (int i = group.Items.Count - 1; i >= 0; i--)
				{
					ExplorerBarItem item = group.Items[i];
					if ((item.Container || item.ItemType == ItemType.LinkButton) && item.Enabled && item.Visible)
					{
						this.ActiveItem = item;
						return true;
					}
				}
			}
			this.ActiveGroup = group;
			this.Focus();
			return true;
		}

		/// <summary>
		/// Follows the ActiveControl links of nested containers down to the control that holds the focus.
		/// </summary>
		private Control GetInnermostActiveControl(Control control)
		{
			Control current = control;
			while (current is IContainerControl && ((IContainerControl)current).ActiveControl != null)
			{
				current = ((IContainerControl)current).ActiveControl;
			}
			return current;
		}

		/// <summary>
		/// Scrolls, in the layout's 8-pixel lines, until the group's header is below the top of the bar, or
		/// until its bottom (the items area, or the header when that is empty) is above the bar's bottom.
		/// </summary>
		public void EnsureVisible(ExplorerBarGroup group)
		{
			Rectangle bottom = group.GetItemsAreaBounds();
			if (bottom.IsEmpty)
			{
				bottom = group.GetHeaderBounds();
			}
			this.ScrollInto(group.GetHeaderBounds().Top, bottom.Bottom);
		}

		/// <summary>
		/// Expands the item's group when it is collapsed, then scrolls the item into view the same way.
		/// </summary>
		public void EnsureVisible(ExplorerBarItem item)
		{
			if (item.Group != null && !item.Group.Expanded)
			{
				item.Group.Expanded = true;
			}
			this.ScrollInto(item.Bounds.Top, item.Bounds.Bottom);
		}

		private void ScrollInto(int top, int bottom)
		{
			int value = this.scrollBar.WindowValue;
			if (top < this.layoutArea.Top && value > 0)
			{
				while (top < this.layoutArea.Top)
				{
					top += 8;
					value--;
				}
				this.scrollBar.WindowValue = value;
				return;
			}
			if (bottom > this.layoutArea.Bottom)
			{
				while (bottom > this.layoutArea.Bottom)
				{
					bottom -= 8;
					value++;
				}
				this.scrollBar.WindowValue = value;
			}
		}
		#endregion

		/// <summary>
		/// DesignMode for the watermark image, which checks it before building its bitmap.
		/// </summary>
		internal bool IsDesignMode
		{
			get { return this.DesignMode; }
		}

		/// <summary>
		/// An area of VisualStyleAreas changed its style: the format styles take the colours again and the
		/// groups are laid out and repainted.
		/// </summary>
		internal void OnAreaStyleChanged(ExplorerArea area)
		{
			this.RefreshVisualStyle();
			this.Relayout();
		}

		/// <summary>
		/// Reads a format style stored under name, when the layout holds it.
		/// </summary>
		private void DeserializeFormatStyle(JanusLayoutReader info, string name, ExplorerBarFormatStyle style)
		{
			PropertyValue pv = info[name];
			if (pv != null)
			{
				pv.DeserializeObject(style);
			}
		}
	}
}
