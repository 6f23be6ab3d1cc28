// The members that ButtonBar's slices, its collections, the container control and the designers call
// under names the slices do not hold. Most are the same member under another name and pass straight
// to it; the rest (the container, hot-item and layout-invalidation helpers, and the fields that
// ButtonBar.SetupLayoutsAndPresets.cs reads and writes) do what their callers ask of them.
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ButtonBar
{
	public partial class ButtonBar
	{
		#region Fields that ButtonBar.SetupLayoutsAndPresets.cs reads and writes

		private ImageList imageList;
		internal bool onPaint;
		internal ButtonBarItem highlightedItem;
		private Color backColorGradient = Color.Empty;
		private Color groupHeaderBackColorGradient = Color.Empty;
		private Size imageSize = Size.Empty;
		private Size buttonSize = Size.Empty;
		private AlphaMode backgroundAlphaMode;
		private AlphaMode fontAlphaMode;
		private float backgroundImageDrawOpacity;
		private int normalImageIndex = -1;
		private string normalImageKey = "";
		private int selectedImageIndex = -1;
		private string selectedImageKey = "";
		private int hotImageIndex = -1;
		private string hotImageKey = "";
		private bool allowDrop = true;
		private bool tabStop = true;
		private bool useLayoutCollection = true;
		private bool useOfficeColorSchemeOnDesigningMode = true;
		private bool? showGroupHeadersInNavigationPane;
		private Color defaultOfficeCustomColor = Color.Empty;
		private object trackedObject;
		private Rectangle trackedBounds = Rectangle.Empty;
		private ButtonBarItem dropTargetItem;
		private int hoverGroupIndex = -1;
		private bool instantGroupChange;
		private bool suppressAnimation;
		private bool groupHoverPending;
		private bool scrollTimerActive;
		private bool scrollingBack;
		private bool scrollingForward;
		internal Rectangle theme => scrollArea;
		private ref VisualStyleManager colorSchemeSource => ref visualStyleManager;
		internal NavigationPane scrollUpButton => this.scrollUpPane;
		internal NavigationPane scrollDownButton => this.scrollDownPane;
		internal NavigationPane previousButton => this.scrollUpPane;
		internal NavigationPane nextButton => this.scrollDownPane;
		internal ButtonBarGroup ItemsPanel => this.selectedGroup;

		#endregion

		#region Start-up

		/// <summary>
		/// Builds the child components and then the scroll panes, collections and styles; called
		/// by the constructor after the licence check.
		/// </summary>
		private void InitContainers()
		{
			this.InitializeComponent();
			this.InitializeButtonBar();
		}

		/// <summary>
		/// Starts the items of the selected group at its first item.
		/// </summary>
		private void ResetLocation()
		{
			this.anchorItem = null;
		}

		private void InitializeRendering()
		{
			this.VisibleColorScheme = GetColorScheme();
		}

		private void UpdateAppearance()
		{
			this.RefreshStyles();
		}

		private void ApplyVS2005Style()
		{
			this.InitializeThemes();
		}

		private void ApplyCommonDialogStyle()
		{
			this.InitializeThemesOfficeCommonDialog();
		}

		#endregion

		#region Layout

		private void WriteLayout(JanusLayoutWriter writer)
		{
			this.SaveLayoutToWriter(writer);
		}

		private void SaveWorkspaceToWriter(JanusLayoutWriter writer)
		{
			this.SaveLayoutToWriter(writer);
		}

		private void LoadLayoutFromReader(JanusLayoutReader reader)
		{
			this.ReadLayout(reader);
		}

		private void ReadFormatStyle(JanusLayoutReader reader, string key, ButtonBarFormatStyle style)
		{
			this.LoadLayoutFromReader(reader, key, style);
		}

		/// <summary>
		/// Headers, item bounds and scroll panes are laid out again at the next paint.
		/// </summary>
		internal void RecalcLayout(bool resetItem)
		{
			this.ResetLayout(resetItem);
		}

		internal void DoLayout(bool resetItem)
		{
			this.ResetLayout(resetItem);
		}

		internal void UpdateLayout(bool resetItem)
		{
			this.ResetLayout(resetItem);
		}

		internal void RefreshLayout(bool resetItem)
		{
			this.ResetLayout(resetItem);
		}

		internal void RefreshLayoutGroups(bool resetItem)
		{
			this.ResetLayout(resetItem);
		}

		internal void BarLayout(bool resetItem)
		{
			this.ResetLayout(resetItem);
		}

		internal void UpdateAll()
		{
			this.ResetLayout(false);
		}

		/// <summary>
		/// Only the selected group's items are laid out again at the next paint.
		/// </summary>
		internal void ReCalcItems(bool resetItem)
		{
			if (resetItem)
				this.anchorItem = null;
			this.RelayoutItems();
		}

		private void InvalidateItemsFormatStyle()
		{
			this.RelayoutItems();
		}

		private void LayoutGroup(object sender, EventArgs e)
		{
			this.ResetLayout(false);
		}

		private void OnItemMove(object sender, EventArgs e)
		{
			this.RelayoutItems();
		}

		private void MeasureGroups(Graphics g)
		{
			this.DrawHorizontalBitmap(g);
		}

		private void MeasureItems(Graphics g, ButtonBarGroup group)
		{
			this.DrawGroupForIconsView(g, group);
		}

		private void PaintButtonBarGraphicResources(Graphics g)
		{
			this.MeasureGroups(g);
		}

		/// <summary>
		/// Lays out the selected group's items, then shows the scroll panes that can scroll them.
		/// </summary>
		private void PaintSelectedGroupGraphicResources(Graphics g, ButtonBarGroup group)
		{
			this.MeasureItems(g, group);
			this.UpdateScrollButtons();
		}

		/// <summary>
		/// Forgets the scroll anchor and both layout passes before another group is laid out.
		/// </summary>
		private void ResetScrollAnchor()
		{
			this.anchorItem = null;
			this.groupsMeasured = false;
			this.itemsMeasured = false;
		}

		private void DrawGroupItemsInIconsView(Graphics g, ButtonBarGroup group)
		{
			this.PlaceItemsTextsXY(g, group);
		}

		private void DrawGroupInSmallIconsHorizontal(Graphics g, ButtonBarGroup group)
		{
			this.PlaceItemsIconsXY(g, group);
		}

		private int GetGroupBestWidth(Graphics g, ButtonBarGroup group)
		{
			return this.GetLargestItemHeightInGroup(g, group);
		}

		private int GetItemBestHeight(Graphics g, ButtonBarItem item, ButtonBarFormatStyle style)
		{
			return this.GetLargestItemHeightInGroup(g, item, style);
		}

		private Size GetImageSize(ButtonBarItem item)
		{
			return this.GetItemIconSize(item);
		}

		private Size GetImageSize(ButtonBarGroup group)
		{
			return this.GetGroupIconSize(group);
		}

		#endregion

		#region Groups, items and containers

		/// <summary>
		/// Gives a container group its container control and adds it to the bar's controls.
		/// </summary>
		private void CreateGroupContainer(ButtonBarGroup group)
		{
			ButtonBarContainerControl container = new ButtonBarContainerControl(this, group);
			group.ContainerControl = container;
			container.Visible = false;
			this.Controls.Add(container);
		}

		/// <summary>
		/// Shows the container control of the selected container group and hides the others.
		/// </summary>
		private void SetContainerControlsVisibility()
		{
			if (this.groups == null)
				return;
			foreach (ButtonBarGroup group in this.groups)
			{
				if (group.ContainerControl != null)
					group.ContainerControl.Visible = group.Container && group == this.selectedGroup && this.Visible;
			}
		}

		private void SetGroupVisibility(ButtonBarGroup group, bool visible)
		{
			if (group.ContainerControl != null)
				group.ContainerControl.Visible = visible && group.Container;
			this.ResetLayout(true);
		}

		internal void onGroupAdded()
		{
			this.ResetLayout(false);
		}

		internal void onGroupRemoved()
		{
			this.ResetLayout(true);
		}

		internal void onGroupAddedToContainer(ButtonBarGroup group)
		{
			this.UpdateGroupContainer(group);
		}

		private ButtonBarGroup FindGroupAt(int x, int y)
		{
			return this.FindGroup(x, y);
		}

		private ButtonBarGroup GetGroup(int x, int y)
		{
			return this.FindGroup(x, y);
		}

		private ButtonBarItem FindItemAt(int x, int y)
		{
			return this.FindElement(x, y);
		}

		private ButtonBarItem GetItemIncludeNoSpacesOverride(int x, int y)
		{
			return this.FindElement(x, y);
		}

		private ButtonBarItem GetFirstVisibleItem(ButtonBarGroup group)
		{
			return this.GetFirstVisibleItemFromGroup(group);
		}

		private ButtonBarItem FindTopVisibleItem(ButtonBarGroup group)
		{
			return this.GetFirstVisibleItemFromGroup(group);
		}

		private ButtonBarItem GetVisibleTopItem(ButtonBarGroup group)
		{
			return this.GetFirstVisibleItemFromGroup(group);
		}

		private ButtonBarItem GetLastVisibleItem(ButtonBarGroup group)
		{
			return this.GetLastVisibleItemFromGroup(group);
		}

		private ButtonBarItem LastParentBarItem(ButtonBarGroup group)
		{
			return this.GetLastVisibleItemFromGroup(group);
		}

		private ButtonBarItem GetItemAfter(int index)
		{
			return this.GetNextVisibleItem(index);
		}

		private ButtonBarItem GetItemBefore(int index)
		{
			return this.GetPreviousVisibleItem(index);
		}

		private ButtonBarItem GetItemAt(int index)
		{
			if (this.selectedGroup == null || index < 0 || index >= this.selectedGroup.Items.Count)
				return null;
			return this.selectedGroup.Items[index];
		}

		/// <summary>
		/// Makes item the hot item, repainting the old and the new one.
		/// </summary>
		private void SetHotItem(ButtonBarItem item)
		{
			if (this.hotItem == item)
				return;
			if (this.hotItem != null)
				this.Invalidate(this.hotItem.Bounds);
			this.hotItem = item;
			if (item != null)
				this.Invalidate(item.Bounds);
		}

		internal void UpdateGroupVisibility(ButtonBarGroup group, bool visible)
		{
			this.SetGroupVisibility(group, visible);
		}

		internal void Refresh(ThemedArea area)
		{
			this.InitializeVisualStyle(area);
			this.Invalidate();
		}

		internal void DrawBackground(Graphics g, ButtonBarArea area, object item)
		{
			this.DrawElement(g, area, item);
		}

		private void DrawText(Graphics g, ButtonBarGroup group, Rectangle bounds, ButtonBarTextFormat renderer, ButtonBarFormatStyle style)
		{
			this.DrawGroupText(g, group, bounds, renderer, style);
		}

		/// <summary>
		/// A large-icons item, drawn in its own image and text bounds.
		/// </summary>
		private void DrawItem(Graphics g, ButtonBarItem item, Rectangle bounds, ButtonBarFormatStyle style, bool drawText)
		{
			this.DrawItem(g, item, style, drawText);
		}

		private void DrawHotItem(object sender, EventArgs e)
		{
			this.SetHotItem(null);
		}

		/// <summary>
		/// The hot item is looked up again under the mouse, for a changed selection area.
		/// </summary>
		private void UpdateHotItem()
		{
			Point point = this.PointToClient(Control.MousePosition);
			this.SetHotItem(this.FindElement(point.X, point.Y));
		}

		private void RestoreCursor()
		{
			if (this.dragCursor != null)
			{
				this.Cursor = this.dragCursor;
				this.dragCursor = null;
			}
		}

		#endregion

		#region Scrolling

		private bool ScrollPrev()
		{
			return this.ScrollDown();
		}

		internal bool ScrollPrevious()
		{
			return this.ScrollDown();
		}

		internal void ScrollNext()
		{
			this.ScrollUp();
		}

		private void ScrollBack()
		{
			this.ScrollDown();
		}

		private void ScrollForward()
		{
			this.ScrollUp();
		}

		private void ScrollUpPane_Click(object sender, EventArgs e)
		{
			this.ScrollButtonUp(sender, e);
		}

		private void ScrollDownPane_Click(object sender, EventArgs e)
		{
			this.ScrollButtonDown(sender, e);
		}

		#endregion

		#region Dragging

		#endregion

		#region Painting

		private void DrawButtonBarCore(Graphics g, Rectangle clipRectangle, bool drawItems)
		{
			this.DrawBackground(g, clipRectangle, drawItems);
		}

		/// <summary>
		/// Lays the bar out for a paint that starts in a container control.
		/// </summary>
		internal void PrepareDrawing(Graphics g)
		{
			if (!this.groupsMeasured)
			{
				this.MeasureGroups(g);
				this.groupsMeasured = true;
			}
		}

		/// <summary>
		/// Paints the group background of a container group into its container control.
		/// </summary>
		internal void DrawForeground(Graphics g, Rectangle bounds, Rectangle clipRectangle)
		{
			ButtonBarFormatStyle style = GetGroupsBackgroundFormatStyle();
			Brush brush = style.GetBackgroundBrush(bounds);
			this.DrawGroupBackground(g, bounds, brush, clipRectangle);
			if (brush != null)
				brush.Dispose();
		}

		private void DrawGroupBackground(Graphics g, Rectangle background, Brush brush, Rectangle clipRectangle)
		{
			this.DrawButtonBarBackground(g, background, brush, clipRectangle);
		}

		private void DrawListItem(Graphics g, ButtonBarItem item, Rectangle bounds, ButtonBarFormatStyle style, bool drawText)
		{
			this.DrawItemInRectangle(g, item, bounds, style, drawText);
		}

		private void DrawDisabledText(Graphics g, ButtonBarFormatStyle style, string text, Font font, ButtonBarTextFormat renderer, Rectangle bounds, bool flat, AlphaMode alphaMode)
		{
			this.DrawText(g, style, text, font, renderer, bounds, flat, alphaMode);
		}

		private void DrawImageCentered(Graphics g, Image image, Rectangle bounds, Rectangle clipRectangle)
		{
			this.DrawCenterImage(g, image, bounds, clipRectangle);
		}

		private void DrawImageStretched(Graphics g, Image image, Rectangle bounds, Rectangle clipRectangle)
		{
			this.DrawStretchedImage(g, image, bounds, clipRectangle);
		}

		private void DrawImageTiled(Graphics g, Image image, Rectangle bounds, Rectangle clipRectangle)
		{
			this.DrawHorizontalImageStrip(g, image, bounds, clipRectangle);
		}

		/// <summary>
		/// No shadowed image or small-image mask is kept between paints, so nothing is left to
		/// release.
		/// </summary>
		private void DisposeShadowedImageHelper()
		{
		}

		private void DisposeSmallImagesExcludedMask()
		{
		}

		private Image SmallImage(ButtonBarGroup group)
		{
			return this.GetItemImage(group);
		}

		private int GetImageIndex(ButtonBarItem item)
		{
			return this.GetImageIndex_Small(item);
		}

		private int GetImageKeyIndex(ButtonBarItem item)
		{
			return this.GetImageIndex_String(item);
		}

		private int GetExcludedIndexColor(ButtonBarGroup group)
		{
			return this.GetImageIndex_Small(group);
		}

		private int GetExcludedIndexColorFromBrush(ButtonBarGroup group)
		{
			return this.GetImageIndex_String(group);
		}

		#endregion

		#region Styles and colours

		private BorderStyle GetBorderStyle()
		{
			return this.BorderStyleCore;
		}

		private Color GetBackgroundColor()
		{
			return this.EffectiveBackColor;
		}

		private Color GetEffectiveBackColor()
		{
			return this.EffectiveBackColor;
		}

		private Color GetForeColor()
		{
			return this.EffectiveForeColor;
		}

		private JanusColorScheme GetVisibleColorScheme()
		{
			return this.VisibleColorScheme;
		}

		private JanusColorScheme GetAppearanceOptions()
		{
			return this.VisibleColorScheme;
		}

		private void RefreshColors()
		{
			this.RefreshStyles();
		}

		private ButtonBarFormatStyle GetGroupsBackgroundFormatStyle()
		{
			return this.GetGroupStyle();
		}

		private ButtonBarFormatStyle GetBackgroundFormatStyle()
		{
			return this.GetGroupStyle();
		}

		private ButtonBarFormatStyle GetGroupHeaderFormatStyle(ButtonBarGroup group)
		{
			return this.GetGroupFormatStyle(group);
		}

		internal Brush GetBackBrush(ButtonBarArea area, object item)
		{
			return this.GetButtonBarBrush(area, item);
		}

		internal Color GetBackColor(ButtonBarArea area, object item)
		{
			return this.GetButtonBarBackColor(area, item);
		}

		internal Brush GetForeBrush(ButtonBarArea area, object item)
		{
			return this.GetButtonBarTextBrush(area, item);
		}

		internal Color GetForeColor(ButtonBarArea area, object item)
		{
			return this.GetButtonBarTextColor(area, item);
		}

		private bool HasOwnerDrawnArea(OwnerDrawnArea area)
		{
			return this.IsElementOwnerDrawn(area);
		}

		private bool IsAreaThemed(ThemedArea area)
		{
			return this.ShouldApplyVisualStyle(area);
		}

		private bool UseThemes(ThemedArea area)
		{
			return this.ShouldApplyVisualStyle(area);
		}

		private bool ShouldPaintSchemedArea(ThemedArea area)
		{
			return this.ShouldApplyVisualStyle(area);
		}

		private VisualStyle GetAppliedVisualStyle(ThemedArea area)
		{
			return this.GetVisualStyle(area);
		}

		private VisualStyle GetOfficeCompareVisualStyle(ThemedArea area)
		{
			return this.GetVisualStyle(area);
		}

		private void OnOfficePaletteColorChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			this.VisualStyleManager_ColorSchemeChanged(sender, e);
		}

		private void InvalidateWithChildren()
		{
			this.Invalidate(true);
		}

		#endregion
	}
}
