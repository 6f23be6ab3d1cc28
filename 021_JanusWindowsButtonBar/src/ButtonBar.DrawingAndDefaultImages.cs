/*
 * Lays out the bar and handles drops on it. It places group headers in a row or column, leaves the
 * rectangle bo for dp's items and container control, and positions the scroll buttons ak and an.
 * DrawHorizontalBitmap is the entry point: it handles non-horizontal orientation itself and passes
 * horizontal orientation to DrawElements. Both stop at the selected group and let DrawHorizontal
 * or DrawBitmap stack the remaining headers against the far edge. DrawGroupForIconsView then gives
 * a group's items their bounds, starting from the item df. FindElement and FindGroup hit-test
 * those bounds, and OnDragDrop uses them to reorder items or groups. The default image index and
 * key properties clear each other and trigger RecalcLayout.
 */
using System;
using System.Drawing;

using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;


namespace Janus.Windows.ButtonBar
{
	[Designer("Janus.Windows.ButtonBar.Design.ButtonBarDesigner, Janus.Windows.ButtonBar.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
	public partial class ButtonBar : Control, IFormatStyleOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles, System.Configuration.IPersistComponentSettings, IVisualStyleManagerListener
	{
		/// <summary>
		/// Gets or sets a value indicating whether the header of the groups are visible.
		/// </summary>
		[Description("Gets or sets a value indicating whether the header of the groups are visible.")]
		[DefaultValue(true)]
		[Category("Appearance")]
		public bool HeaderGroupVisible
		{
			get { return this.showGroupHeaders; }
			set
			{
				// Only a real change triggers RecalcLayout(true), so assigning the current value
				// costs no relayout.
				if (this.showGroupHeaders != value)
				{
					this.showGroupHeaders = value;
					RecalcLayout(true);
				}
			}
		}		
		
		#region Draw methods

		/// <summary>
		/// Assigns bounds, and for large icons text bounds, to a group's visible items; nothing is
		/// painted here. It walks forward from the anchor item anchorItem, then backward from anchorItem so earlier
		/// items sit above it. Container, hidden and empty groups are skipped. Large-icon groups in
		/// full-item selection mode go to DrawGroupItemsInIconsView, and horizontal bars go to
		/// DrawGroupInSmallIconsHorizontal.
		/// </summary>
		private void DrawGroupForIconsView(Graphics g, ButtonBarGroup group)
		{
			if (group == null || group.Container)
				return;

			if (group.Items.Count > 0 && group.Visible)
			{
				if (group.View == ButtonBarView.LargeIcons && SelectionArea == SelectionArea.FullItem)
				{
					DrawGroupItemsInIconsView(g, group);
					return;
				}
				if (Orientation == ButtonBarOrientation.Horizontal)
				{
					DrawGroupInSmallIconsHorizontal(g, group);
					return;
				}
				
				// If anchorItem is null or hidden, FindTopVisibleItem supplies a new anchor and layout
				// starts at scrollArea.Top. Otherwise anchorItem keeps its current top, so the scroll position
				// survives a relayout.
				int top = scrollArea.Top;
				if (anchorItem == null || !anchorItem.Visible)
				{
					anchorItem = FindTopVisibleItem(selectedGroup);
					top = scrollArea.Top;
				}
				else
				{
					Rectangle rc = anchorItem.Bounds;
					top = rc.Top;
				}
				// With no anchor there is no visible item to start from, so no item bounds change.
				if (anchorItem == null)
					return;

				// Group state styles are combined over the control's, and each item's styles over
				// that result, giving the format style whose font is measured below.
				ButtonBarStateStyles items = ItemsStateStyles.Combine(group.ItemsStateStyles);
				ButtonBarFormatStyle itemStyle = null;
					
				if (group.View == ButtonBarView.SmallIcons)
				{
					ButtonBarTextFormat format = new ButtonBarTextFormat(!UseCompatibleTextRendering);
					format.ShowCaret = co;
					for (int j = anchorItem.Index; j < group.Items.Count; j++)
					{
						ButtonBarItem item = group.Items[j];
						if (item.Visible)
						{
							itemStyle = items.GetCombinedStyle(item.StateStyles).FormatStyle;
							Size sz = GetImageSize(item);
							// Width is the image width plus 9, plus the measured text width plus
							// 3. For example, a 16-pixel image and text measuring 40.6 give 16 + 9
							// + (int)43.6 = 68.
							int x = sz.Width + 9;
							if (item.Text.Length > 0)
							{
								Font itemFont = itemStyle.GetFont(Font);
								x += (int)(format.MeasureString(g, item.Text, itemFont, 0).Width + 3);
							}
							item.ItemWidth = x;
							// Each row spans scrollArea's full width at the height GetItemBestHeight
							// reports, and rows stack downward from the anchor's top.
							int height = GetItemBestHeight(g, item, itemStyle);
							item.SetBounds(new Rectangle(scrollArea.Left, top, scrollArea.Width, height));
							top += height;
							// Each GetFont call is paired with a ReleaseFont before the next item
							// is handled.
							itemStyle.ReleaseFont();
						}
					}
					// Items before the anchor are placed upward from its top, so they land above
					// the anchor and out of the visible run.
					if (anchorItem.Index > 0)
					{
						top = anchorItem.Bounds.Top;
						for (int j = anchorItem.Index - 1; j >= 0; j--)
						{
							ButtonBarItem item = group.Items[j];
							if (item.Visible)
							{
								itemStyle = items.GetCombinedStyle(item.StateStyles).FormatStyle;
								Size sz = GetImageSize(item);
								int x = sz.Width + 9;
								if (item.Text.Length > 0)
								{
									Font itemFont = itemStyle.GetFont(Font);
									x += (int)(format.MeasureString(g, item.Text, itemFont, 0).Width + 3);
								}
								item.ItemWidth = x;
								int height = GetItemBestHeight(g, item, itemStyle);
								// top is decreased before SetBounds, so each item's bottom edge
								// meets the top of the item placed just below it.
								top -= height;
								item.SetBounds(new Rectangle(scrollArea.Left, top, scrollArea.Width, height));
								
								itemStyle.ReleaseFont();
								itemStyle = null;
							}
						}
						format.RestoreCaretIndicator();
					}
				}
				else if (group.View == ButtonBarView.LargeIcons)
				{
					int width;
					int height;
					// Uses largeImageList's ImageSize when largeImageList is set, else 32x32. These values only seed the
					// first x, because each item replaces them with GetImageSize.
					if (largeImageList != null)
					{
						width = largeImageList.ImageSize.Width;
						height = largeImageList.ImageSize.Height;
					}
					else
					{
						width = 32;
						height = 32;
					}
					int x = (bn.Width - width) / 2;

					// A run starting exactly at scrollArea.Top gets a 10-pixel top margin; an anchor kept
					// from an earlier pass gets only 2.
					if (top == scrollArea.Top)
						top += 10;
					else
						top += 2;

					ButtonBarTextFormat format = new ButtonBarTextFormat(!UseCompatibleTextRendering);
					format.Alignment = StringAlignment.Center;
					format.WrapText = true;
					format.ShowCaret = co;
					Size sz = Size.Empty;
					for (int j = anchorItem.Index; j < group.Items.Count; j++)
					{
						ButtonBarItem item = group.Items[j];
						if (item.Visible)
						{
							itemStyle = items.GetCombinedStyle(item.StateStyles).FormatStyle;

							sz = GetImageSize(item);
							width = sz.Width;
							height = sz.Height;

							// The image is centred in bn's width. For example, bn width 100 and a
							// 32x32 image give x = 34, and Inflate(2, 2) then makes a 36x36
							// rectangle at (32, top - 2).
							x = (bn.Width - width) / 2;
							Rectangle rec = new Rectangle(x, top, width, height);
							rec.Inflate(2, 2);
							item.SetBounds(rec);

							Font f = itemStyle.GetFont(Font);
							// The text box starts 5 pixels under the image bounds. It is measured
							// with wrapping at scrollArea's width, centred within scrollArea, then grown by 3 on
							// every side.
							Rectangle rt = new Rectangle(0, item.Bounds.Bottom + 5, scrollArea.Width, (int)f.GetHeight(g));

							rt.Size = format.MeasureString(g, item.Text, f, rt.Width).ToSize();
							rt.X = scrollArea.Left + (scrollArea.Width - rt.Width) / 2;
							rt.Inflate(3, 3);
							item.SetTextBounds(rt);
							// The next item starts 10 pixels below this item's text.
							top = item.TextBounds.Bottom + 10;
							itemStyle.ReleaseFont();
						}
					}
					if (anchorItem.Index > 0)
					{
						// The backward pass restarts at the anchor's top and uses the same sizing
						// rules as the forward pass.
						top = anchorItem.Bounds.Top;
						for (int j = anchorItem.Index - 1; j >= 0; j--)
						{
							ButtonBarItem item = group.Items[j];
							if (item.Visible)
							{
								itemStyle = items.GetCombinedStyle(item.StateStyles).FormatStyle;
								sz = GetImageSize(item);
								width = sz.Width;
								height = sz.Height;
								x = (bn.Width - width) / 2;
								Rectangle rec = new Rectangle(x, top, width, height);
								rec.Inflate(2, 2);
								item.SetBounds(rec);

								Font f = itemStyle.GetFont(Font);
								Rectangle rt = new Rectangle(0, item.Bounds.Bottom + 5, scrollArea.Width, (int)f.GetHeight(g));
								rt.Size = format.MeasureString(g, item.Text, f, rt.Width).ToSize();
								rt.X = scrollArea.Left + (scrollArea.Width - rt.Width) / 2;
								rt.Inflate(3, 3);
								item.SetTextBounds(rt);

								// Moving upward, top drops by this item's text height plus image
								// height plus 10. SetY moves the item to that top, and SetBottom
								// is then given the bottom read back from the bounds.
								top -= item.TextBounds.Height + item.Bounds.Height + 10;

								item.SetY(top);
								item.SetBottom(item.Bounds.Bottom);

								itemStyle.ReleaseFont();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Stacks the headers that follow the selected group against bn's right edge, right to
		/// left, at GetGroupBestWidth widths. It walks from the last group back and stops at the
		/// selected one, then narrows scrollArea to end where the leftmost stacked header begins. For
		/// example, with bn.Right = 300, trailing headers 50 and 40 wide in group order land at x =
		/// 210 and 260.
		/// </summary>
		private void DrawBitmap(Graphics g)
		{
			int top = bn.Top;
			int right = bn.Right;
			int height = bn.Height;

			for (int i = groups.Count - 1; i >= 0; i--)
			{
				ButtonBarGroup group = groups[i];
				if (group.Selected)
					break;

				if (group.Visible)
				{
					int width = GetGroupBestWidth(g, group);
					right -= width;
					Rectangle rec = new Rectangle(right, top, width, height);
					group.SetBounds(rec);
					// A container group gets its container control on demand, tied to this bar and
					// group only once, and kept hidden. Only selectedGroup's container is shown later, inside
					// scrollArea.
					if (group.Container)
					{
						bq = true;

						if (group.ContainerControl == null)
							CreateGroupContainer(group);
						
						ButtonBarContainerControl container = group.ContainerControl;
						if (container.parentBar == null)
						{
							container.parentBar = this;
							container.group = group;
						}
						container.Visible = false;
					}
				}
				else
				{
					// A hidden group gets empty bounds, so FindGroup can never match it, and its
					// container is hidden.
					if (group.ContainerControl != null)
						group.ContainerControl.Visible = false;
					group.SetBounds(Rectangle.Empty);
				}
			}
			
			// scrollArea's width stops at the first stacked header, so items and the container never
			// overlap it.
			scrollArea.Width = right - scrollArea.Left;
		}


		/// <summary>
		/// Vertical counterpart of DrawBitmap, used by DrawHorizontalBitmap. It stacks the headers
		/// after the selected group upward from bn.Bottom, each bn-wide and GetGroupBestWidth tall.
		/// For example, bn.Bottom = 400 and two trailing 30-pixel headers put them at y = 340 and
		/// 370; scrollArea.Height then ends at 340.
		/// </summary>
		private void DrawHorizontal(Graphics g)
		{
			int top = bn.Bottom;
			int height = 0;
			for (int i = groups.Count - 1; i >= 0; i--)
			{
				ButtonBarGroup group = groups[i];
				if (group.Selected)
					break;

				if (group.Visible)
				{
					height = GetGroupBestWidth(g, groups[i]);
					top -= height;
					Rectangle rec = new Rectangle(bn.Left, top, bn.Width, height);
					groups[i].SetBounds(rec);
					if (group.Container)
					{
						bq = true;
						if (group.ContainerControl == null)
							CreateGroupContainer(group);
						
						ButtonBarContainerControl container = group.ContainerControl;
						if (container.parentBar == null)
						{
							container.parentBar = this;
							container.group = group;
						}
						container.Visible = false;
					}
				}
				else
				{
					if (group.ContainerControl != null)
						group.ContainerControl.Visible = false;
					groups[i].SetBounds(Rectangle.Empty);
				}
			}
			scrollArea.Height = top - scrollArea.Top;
		}

		/// <summary>
		/// Horizontal-orientation layout. When headers are shown and selectedGroup is set, headers run left to
		/// right across bn. At the selected group, unless it is the last group, scrollArea starts at that
		/// header's right edge and DrawBitmap packs the rest on the right. Otherwise scrollArea takes all
		/// of bn, every group loses its bounds, and the scroll buttons go at scrollArea's ends.
		/// </summary>
		private void DrawElements(Graphics g)
		{
			int currentLeft = bn.Left;
			int currentTop = bn.Top;
			int barHeight = bn.Height;
			int scrollWd = SystemInformation.HorizontalScrollBarArrowWidth;
			int scrollUpHt = SystemInformation.HorizontalScrollBarHeight;

			if (showGroupHeaders && selectedGroup != null)
			{
				foreach (ButtonBarGroup group in groups)
				{
					if (group.Visible)
					{
						int width = GetGroupBestWidth(g, group);
						Rectangle rec = new Rectangle(currentLeft, currentTop, width, barHeight);
						group.SetBounds(rec);
						if (group.Container)
						{
							bq = true;
							if (group.ContainerControl == null)
								CreateGroupContainer(group);
							
							ButtonBarContainerControl container = group.ContainerControl;
							if (container.parentBar == null)
							{
								container.parentBar = this;
								container.group = group;
							}
							container.Visible = false;
						}

						// When the selected group is the last group, nothing trails it, so scrollArea is
						// set further down instead.
						if (group.Selected && group.Index != groups.Count - 1)
						{
							scrollArea.X = group.Bounds.Right;
							scrollArea.Height = bn.Height;
							scrollArea.Y = currentTop;

							DrawBitmap(g);
							break;
						}
						currentLeft += width;
					}
					else
					{

						if (group.ContainerControl != null)
							group.ContainerControl.Visible = false;

						group.SetBounds(Rectangle.Empty);
					}
				}
			}
			else
			{
				// Rectangle is a struct, so this copies bn; later changes to scrollArea leave bn
				// unchanged.
				scrollArea = bn;

                foreach (ButtonBarGroup group in groups)
				{
					group.SetBounds(Rectangle.Empty);
					if (group.Container)
					{
						bq = true;
						if (group.Visible)
						{
							if (group.ContainerControl == null)
								CreateGroupContainer(group);
							
							ButtonBarContainerControl container = group.ContainerControl;
							if (container.parentBar == null)
							{
								container.parentBar = this;
								container.group = group;
							}
							container.Visible = false;
						}
						else
						{
							if (group.ContainerControl != null)
								group.ContainerControl.Visible = false;
							group.SetBounds(Rectangle.Empty);
						}
					}
				}
				// VS2005 puts the buttons flush at scrollArea's top-left and top-right corners. Other
				// locations inset them 5 pixels from the sides and 6 from the top. Either way they
				// take the system scroll-arrow size.
				if (scrollLocation == ScrollLocation.VS2005)
				{
					scrollUpPane.Location = new Point(scrollArea.Left, currentTop);
					scrollUpPane.Size = new Size(scrollWd, scrollUpHt);

					scrollDownPane.Location = new Point(scrollArea.Right - scrollWd, currentTop);
					scrollDownPane.Size = new Size(scrollWd, scrollUpHt);
				}
				else
				{
					scrollUpPane.Location = new Point(scrollArea.Left + 5, scrollArea.Top + 6);
					scrollUpPane.Size = new Size(scrollWd, scrollUpHt);

                    scrollDownPane.Location = new Point(scrollArea.Right - (scrollWd + 5), scrollArea.Top + 6);
					scrollDownPane.Size = new Size(scrollWd, scrollUpHt);
				}
				if (selectedGroup != null && selectedGroup.IsContainer && selectedGroup.ContainerControl != null)
				{
					selectedGroup.ContainerControl.Bounds = scrollArea;
					selectedGroup.ContainerControl.Visible = true;
				}
				SetScrollButtonAppearance();
				
				return;
			}
			// VS2005 carves a square button from the top of selectedGroup's header: the header moves down and
			// shrinks by its own width, and scrollUpPane fills the freed square. For example, a 24-wide,
			// 100-tall header at y = 0 becomes y = 24, height 76, with scrollUpPane 24x24 at bn.Top.
			if (scrollLocation == ScrollLocation.VS2005)
			{
				Rectangle topGroupRec = selectedGroup.Bounds;
				Rectangle recBounds = selectedGroup.Bounds;
				int btnSize = recBounds.Width;
				topGroupRec.Height -= btnSize;
				topGroupRec.Y += btnSize;
				selectedGroup.SetBounds(topGroupRec);

				scrollUpPane.Location = new Point(selectedGroup.Bounds.Left, bn.Top);
				scrollUpPane.Size = new Size(btnSize, btnSize);


				ButtonBarGroup nextGroup = GetVisibleGroupAfter();
				// GetVisibleGroupAfter returns selectedGroup itself when no visible group follows. In that
				// case en is set and scrollArea spans from selectedGroup's right edge to bn.Right minus one button,
				// with scrollDownPane just past scrollArea. Otherwise scrollDownPane is carved from the next visible header the
				// same way scrollUpPane was.
				if (selectedGroup == nextGroup)
				{
					en = true;
					scrollArea.X = selectedGroup.Bounds.Right;
					scrollArea.Width = bn.Right - scrollArea.X - btnSize;
					scrollArea.Y = currentTop;
					scrollArea.Height = bn.Height;

					scrollDownPane.Location = new Point(scrollArea.Right, scrollUpPane.Top);
					scrollDownPane.Size = new Size(btnSize, btnSize);
				}

				else
				{
					Rectangle nextGroupRec = nextGroup.Bounds;
					Rectangle nextBounds = nextGroup.Bounds;
					int btnSz = nextBounds.Width;
					nextGroupRec.Y += btnSz;
					nextGroupRec.Height -= btnSz;

					nextGroup.SetBounds(nextGroupRec);

					scrollDownPane.Location = new Point(nextGroup.Bounds.Left, bn.Top);
					scrollDownPane.Size = new Size(btnSz, btnSz);
				}
			}
			else
			{
				// In the other scroll location, scrollArea is recomputed here only when selectedGroup is the last
				// group; otherwise DrawBitmap has already sized it.
				if (selectedGroup.Index == groups.Count - 1)
				{
					scrollArea.X = selectedGroup.Bounds.Right;
					scrollArea.Width = bn.Right - scrollArea.X;
					scrollArea.Y = bn.Top;
					scrollArea.Height = bn.Height;
				}

				scrollUpPane.Location = new Point(scrollArea.Left + 5, scrollArea.Top + 6);
				scrollUpPane.Size = new Size(scrollWd, scrollUpHt);

                scrollDownPane.Location = new Point(scrollArea.Right - (scrollWd + 5), scrollArea.Top + 6);
				scrollDownPane.Size = new Size(scrollWd, scrollUpHt);
			}
			// selectedGroup's container, if any, is fitted to scrollArea and is the only container left visible.
			if (selectedGroup != null && selectedGroup.IsContainer && selectedGroup.ContainerControl != null)
			{
				selectedGroup.ContainerControl.Bounds = scrollArea;
				selectedGroup.ContainerControl.Visible = true;
			}
			SetScrollButtonAppearance();
		}

		/// <summary>
		/// Handles a group scroll button. With up false on selectedGroup's button, selection moves to the next
		/// visible group, or to the previous one when selectedGroup is last. With up true and selectedGroup null, the
		/// given group is selected. A full relayout always follows.
		/// </summary>
		internal void SetFromScrollButton(ButtonBarGroup currentGroup, bool up)
		{
			if (!up && currentGroup == selectedGroup)
			{
				ButtonBarGroup group = GetVisibleGroupAfter();
				if (selectedGroup == group)
					group = GetVisibleGroupBefore() ;
				SelectedGroup = group;
			}

			else if (up && selectedGroup == null)
				SelectedGroup = currentGroup;

			RecalcLayout(true);
		}

		/// <summary>
		/// Scans forward from selectedGroup.Index for the first visible group and falls back to selectedGroup. Callers
		/// compare the result with selectedGroup to tell whether selectedGroup is the last visible group. With selectedGroup null
		/// it returns null.
		/// </summary>
		private ButtonBarGroup GetVisibleGroupAfter()
		{
			if (selectedGroup == null)
				return null;
			for (int i = selectedGroup.Index + 1; i < groups.Count; i++)
			{
				if (groups[i].Visible)
					return groups[i];
			}
			if (selectedGroup != null)
				return selectedGroup;
			return null;
		}

		/// <summary>
		/// Mirror scan backward, returning selectedGroup when no visible group precedes it.
		/// </summary>
		private ButtonBarGroup GetVisibleGroupBefore()
		{
			for (int i = selectedGroup.Index - 1; i >= 0; i--)
			{
				if (groups[i].Visible)
					return groups[i];
			}
			return selectedGroup;
		}

		/// <summary>
		/// Chooses which edges of scrollUpPane and scrollDownPane draw flat borders. Partial borders apply only to the
		/// VS2005 location with flat or pop-up group appearance or a menu theme; every other case
		/// draws all four edges.
		/// </summary>
		private void SetScrollButtonAppearance()
		{
			VisualStyle visualStyle = GetAppliedVisualStyle(ThemedArea.ScrollButton);
			if (orientation == ButtonBarOrientation.Vertical)
			{
				if (scrollLocation == ScrollLocation.VS2005)
				{
					if  (groupAppearance == GroupAppearance.Flat || groupAppearance == GroupAppearance.PopUp || HelperFunctions.IsOfficePaintStyle(visualStyle))
					{
						// scrollUpPane always gets Bottom. The Top test is nested under the None-border
						// test, so Top needs both a borderless control and scrollUpPane at bn's top. Right
						// is added unless the border is Flat. Left is added when headers are
						// hidden or there are no groups.
						BorderFlags flags = BorderFlags.Bottom;
						if (GetBorderStyle() == BorderStyle.None)
						if (scrollUpPane.Bounds.Top == bn.Top)
							flags |= BorderFlags.Top;

						if (GetBorderStyle() != BorderStyle.Flat)
							flags |= BorderFlags.Right;
						
						if (!showGroupHeaders || groups.Count == 0)													
							flags |= BorderFlags.Left;
						
						scrollUpPane.FlatBorders = flags;
						
						// an always gets Top, and Right unless the border is Flat. Bottom is added
						// unless an reaches bn's bottom with a Flat border. Left is added when
						// headers are hidden, there are no groups, or selectedGroup is the last visible
						// group.
						flags = BorderFlags.Top; 
						if (GetBorderStyle() != BorderStyle.Flat)
							flags |= BorderFlags.Right;
						
						if (scrollDownPane.Bounds.Bottom != bn.Bottom)
							flags |= BorderFlags.Bottom;
						else if (GetBorderStyle() != BorderStyle.Flat)
							flags |= BorderFlags.Bottom;
						if (!showGroupHeaders || groups.Count == 0)													
							flags |= BorderFlags.Left;
						else 
						{
							// determine if topvisiblegroup is the last visible group
							ButtonBarGroup lastGroup = GetVisibleGroupAfter();
							if (selectedGroup == lastGroup )
								flags |= BorderFlags.Left;
						}
						scrollDownPane.FlatBorders = flags;
					}
					else
					{
						scrollDownPane.FlatBorders = BorderFlags.All;
						scrollUpPane.FlatBorders = BorderFlags.All;
					}
				}
				else
				{
					scrollDownPane.FlatBorders = BorderFlags.All;
					scrollUpPane.FlatBorders = BorderFlags.All;
				}
			}
			else
			{
				if (scrollLocation == ScrollLocation.VS2005)
				{
					if (groupAppearance == GroupAppearance.Flat || groupAppearance == GroupAppearance.PopUp || HelperFunctions.IsOfficePaintStyle(visualStyle))
					{
						// Horizontal case: scrollUpPane always gets Right and Bottom, Top unless the border
						// is Flat, and Left only when the control is borderless and scrollUpPane starts at
						// bn's left.
						BorderFlags flags = BorderFlags.Right;

						if (GetBorderStyle() == BorderStyle.None)
						if (scrollUpPane.Bounds.Left == bn.Left)
							flags |= BorderFlags.Left;
						
						if (GetBorderStyle() != BorderStyle.Flat)
							flags |= BorderFlags.Top;
						
						flags |= BorderFlags.Bottom;

						scrollUpPane.FlatBorders = flags;

						// an always gets Left and Bottom, Top unless the border is Flat, and Right
						// unless an reaches bn's right with a Flat border.
						flags = BorderFlags.Left;
						if (GetBorderStyle() != BorderStyle.Flat)
							flags |= BorderFlags.Top;

						if (scrollDownPane.Bounds.Right != bn.Right)
							flags |= BorderFlags.Right;
						else if (GetBorderStyle() != BorderStyle.Flat)
							flags |= BorderFlags.Right;
						
						flags |= BorderFlags.Bottom;

						scrollDownPane.FlatBorders = flags;
					}
					else
					{
						scrollDownPane.FlatBorders = BorderFlags.All;
						scrollUpPane.FlatBorders = BorderFlags.All;
					}
				}
				else
				{
					scrollDownPane.FlatBorders = BorderFlags.All;
					scrollUpPane.FlatBorders = BorderFlags.All;
				}
			}
		}

		/// <summary>
		/// Main layout pass. It resets en and bq, sends horizontal orientation to DrawElements, and
		/// otherwise stacks headers top to bottom down to the selected group.
		/// </summary>
		internal void DrawHorizontalBitmap(Graphics g)
		{
			try
			{
				int height;
				Rectangle rec;
				// en and bq start false on every pass. Below, en becomes true only in the VS2005
				// branch when selectedGroup is the last visible group, and bq becomes true when any container
				// group is seen.
				en = false;
				int currentTop = bn.Top;
				bq = false;
				
				if (Orientation == ButtonBarOrientation.Horizontal)
				{
					DrawElements(g);
					return;
				}

				int btnSize = SystemInformation.VerticalScrollBarArrowHeight;
				int width = SystemInformation.VerticalScrollBarWidth;
				
				if (showGroupHeaders && selectedGroup != null)
				{
					foreach (ButtonBarGroup group in groups)
					{
						if (group.Visible)
						{
							// GetGroupBestWidth serves here as the header height, since headers
							// are stacked vertically.
							height = GetGroupBestWidth(g, group);
							rec = new Rectangle(bn.Left, currentTop, bn.Width, height);
							group.SetBounds(rec);
							if (group.Container)
							{
								bq = true;

								if (group.ContainerControl == null)
									CreateGroupContainer(group);
							
								ButtonBarContainerControl container = group.ContainerControl;
								if (container.parentBar == null)
								{
									container.parentBar = this;
									container.group = group;
								}
								container.Visible = false;
							}

							// At the selected group, unless it is last, scrollArea starts below its header
							// at full bn width, and DrawHorizontal stacks the remaining headers at
							// the bottom and sets scrollArea.Height.
							if (group.Selected && group.Index != groups.Count - 1)
							{
								scrollArea.X = bn.Left;
								scrollArea.Width = bn.Width;
								scrollArea.Y = group.Bounds.Bottom;

								DrawHorizontal(g);
								currentTop += height;
								break;
							}
							currentTop += height;
						}
						else
						{
							if (group.IsContainer && group.ContainerControl != null)
								group.ContainerControl.Visible = false;

							group.SetBounds(Rectangle.Empty);
						}
					}
				}
				else
				{
					// Without headers or selectedGroup, scrollArea takes all of bn and both buttons sit at its right
					// edge, scrollUpPane at the top and scrollDownPane at the bottom.
					scrollArea = bn;
					foreach (ButtonBarGroup group in groups)
					{
						group.SetBounds(Rectangle.Empty);
						if (group.Container)
						{
							bq = true;
							if (group.Visible)
							{
								if (group.ContainerControl == null)
									CreateGroupContainer(group);
							
								ButtonBarContainerControl container = group.ContainerControl;
								if (container.parentBar == null)
								{
									container.parentBar = this;
									container.group = group;
								}
								container.Visible = false;
							}
							else
							{
								if (group.ContainerControl != null)
									group.ContainerControl.Visible = false;
								group.SetBounds(Rectangle.Empty);
							}
						}
					}
					if (scrollLocation == ScrollLocation.VS2005)
					{
						scrollUpPane.Location = new Point(scrollArea.Right - width, scrollArea.Top);
						scrollUpPane.Size = new Size(width, btnSize);

						scrollDownPane.Location = new Point(scrollArea.Right - width, scrollArea.Bottom - btnSize);
						scrollDownPane.Size = new Size(width, btnSize);
					}
					else
					{
						scrollUpPane.Location = new Point(scrollArea.Right - (width + 5), scrollArea.Top + 6);
						scrollUpPane.Size = new Size(width, btnSize);

						scrollDownPane.Location = new Point(scrollArea.Right - (width + 5), scrollArea.Bottom - (btnSize + 5));
						scrollDownPane.Size = new Size(width, btnSize);
					}
					SetScrollButtonAppearance();
					
					if (selectedGroup != null && selectedGroup.IsContainer && selectedGroup.ContainerControl != null)
					{
						selectedGroup.ContainerControl.Bounds = scrollArea;
						selectedGroup.ContainerControl.Visible = true;
					}
					return;
				}
				// VS2005 carves a square button from the right end of selectedGroup's header: the width
				// shrinks by the height, and scrollUpPane fills the gap. For example, a 200x24 header
				// becomes 176x24, with scrollUpPane 24x24 just right of it.
				if (scrollLocation == ScrollLocation.VS2005)
				{
					rec = selectedGroup.Bounds;
					height = rec.Height;
					rec.Width -= height;
					selectedGroup.SetBounds(rec);

					scrollUpPane.Location = new Point(selectedGroup.Bounds.Right, selectedGroup.Bounds.Top);
					scrollUpPane.Size = new Size(height, height);

					ButtonBarGroup group = GetVisibleGroupAfter();
					// When selectedGroup is the last visible group, scrollArea runs from selectedGroup's header to bn's bottom
					// minus one button height, and scrollDownPane sits directly under scrollArea, aligned with scrollUpPane.
					// Otherwise scrollDownPane is carved from the next visible header's right end at y =
					// scrollArea.Bottom.
					if (selectedGroup == group)
					{
						en = true;
						scrollArea.X = bn.Left;
						scrollArea.Width = bn.Width;
						scrollArea.Y = selectedGroup.Bounds.Bottom;
						scrollArea.Height = bn.Bottom - scrollArea.Top - height;

						scrollDownPane.Location = new Point(scrollUpPane.Left, scrollArea.Bottom);
						scrollDownPane.Size = new Size(height, height);
					}
					else
					{
						rec = group.Bounds;
						height = rec.Height;
						rec.Width -= height;
						group.SetBounds(rec);

						scrollDownPane.Location = new Point(group.Bounds.Right, scrollArea.Bottom);
						scrollDownPane.Size = new Size(height, height);
					}
				}
				else
				{

					// In the other location, when selectedGroup is the last visible group, scrollArea fills from
					// currentTop to bn's bottom. The buttons are inset 5 pixels from the right, 6
					// from scrollArea's top and 5 above its bottom.
					if (selectedGroup == GetVisibleGroupAfter())
					{
						scrollArea.X = bn.Left;
						scrollArea.Width = bn.Width;
						scrollArea.Y = currentTop;
						scrollArea.Height = bn.Bottom - scrollArea.Top;
					}

					scrollUpPane.Location = new Point(scrollArea.Right - (width + 5), scrollArea.Top + 6);
					scrollUpPane.Size = new Size(width, btnSize);

					scrollDownPane.Location = new Point(scrollArea.Right - (width + 5), scrollArea.Bottom - (btnSize + 5));
					scrollDownPane.Size = new Size(width, btnSize);
				}
				if (selectedGroup != null && selectedGroup.IsContainer && selectedGroup.ContainerControl != null)
				{
					selectedGroup.ContainerControl.Bounds = scrollArea;
					selectedGroup.ContainerControl.Visible = true;
				}
				SetScrollButtonAppearance();
			}
			catch
			{
			}
		}
		#endregion

		#region Finders

		/// <summary>
		/// Hit-tests selectedGroup's items only inside scrollArea and returns the first match in collection order.
		/// Image bounds are tried first; in large-icon view the text bounds, grown 2 pixels
		/// vertically, also count.
		/// </summary>
		private ButtonBarItem FindElement(int x, int y)
		{
			if (selectedGroup == null)
				return null;
			if (scrollArea.Contains(x, y))
			{
				foreach (ButtonBarItem item in selectedGroup.Items)
				{
					if (item.Bounds.Contains(x, y))
						return item;

					if (selectedGroup.View == ButtonBarView.LargeIcons)
					{
						Rectangle rec = item.TextBounds;
						rec.Inflate(0, 2);
						if (rec.Contains(x, y))
							return item;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first group whose header bounds contain the point. Hidden groups have empty
		/// bounds and never match.
		/// </summary>
		private ButtonBarGroup FindGroup(int x, int y)
		{
			foreach (ButtonBarGroup group in groups)
			{
				if (group.Bounds.Contains(x, y))
					return group;
			}
			return null;
		}


		#endregion

		#region Protected methods

		protected override void OnParentVisibleChanged(EventArgs e)
		{
			base.OnParentVisibleChanged(e);
			// Container control visibility is recomputed whenever the parent's visibility changes.
			SetContainerControlsVisibility();
		}

		/// <summary>
		/// Finishes a drop on the bar. When itemHit is set, itemHit is moved within its group or into selectedGroup;
		/// when dragGroup is set, dragGroup is moved to the hovered group's position. The drop goes straight to
		/// the base handler when cj is set, when selectedGroup is a container while itemHit is set, or in
		/// AutomaticNoMove mode.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			if (cj || (selectedGroup.Container && itemHit != null))
			{
				base.OnDragDrop(e);
				return;
			}

			if (this.dragMode == DragMode.AutomaticNoMove)
			{
				base.OnDragDrop(e);
				return;
			}

			Point P = new Point(e.X, e.Y);
			// DragEventArgs carries screen coordinates, so they are converted to client
			// coordinates before hit-testing.
			P = this.PointToClient(P);

			// xMove is false for the InvertedRect drag style and for horizontal small-icon views;
			// it gates the index adjustments below.
			bool xMove = true;
			if (this.DragStyle == DragStyle.InvertedRect)
				xMove = false;

			if (orientation == ButtonBarOrientation.Horizontal)
			{
				if (selectedGroup.View == ButtonBarView.SmallIcons && anchorItem != null)
				{
					xMove = false;
					if (itemHit != null && itemHit.Index < anchorItem.Index)
						anchorItem = GetItemAt(anchorItem.Index);
				}
			}
			
			ButtonBarItem itemDroppedOn, oldItemPosition;

			int hoveredItemIndex, topItemIndex, draggedItemIndex;
			ButtonBarGroup hoveredContainer, oldContainer, currentGroup;

			if (itemHit != null)
			{
				OnItemMove(null, null);
				oldItemPosition = GetVisibleTopItem(selectedGroup);

				if (scrollArea.Contains(P))
				{
					itemDroppedOn = FindElement(P.X, P.Y);
					if (itemDroppedOn == itemHit)
					{
						base.OnDragDrop(e);
						return;
					}

					if (itemDroppedOn != null)
					{
						draggedItemIndex = itemHit.Index;
						topItemIndex = anchorItem.Index;
						hoveredItemIndex = itemDroppedOn.Index;
						hoveredContainer = itemHit.Group;
						// Removing itemHit first shifts later items down by one, so a drop on a later
						// item in the same group uses one less index. For example, itemHit at 2 dropped
						// on item 5 is inserted at 4, just before that item's new position.
						if (hoveredItemIndex > draggedItemIndex)
						{
							if (xMove && itemDroppedOn.Group == hoveredContainer)
								hoveredItemIndex--;
						}
						hoveredContainer.Items.Remove(itemHit);
						if (hoveredContainer == selectedGroup)
						{
							// For a drop on the topmost visible item, cg decides whether itemHit goes
							// before or after it.
							if (itemDroppedOn == oldItemPosition && xMove != false)
							{
								if (!cg)
									selectedGroup.Items.Insert(hoveredItemIndex, itemHit);
								else
									selectedGroup.Items.Insert(hoveredItemIndex + 1, itemHit);
							}
							else
								selectedGroup.Items.Insert(hoveredItemIndex, itemHit);

							// Keeps the anchor anchorItem consistent. If the target was the anchor, itemHit
							// becomes the anchor at the target's old position. If itemHit was the
							// anchor, the item now at the old anchor index takes over at itemHit's old
							// position.
							if (itemDroppedOn == anchorItem)
							{
								anchorItem = itemHit;
								if (orientation == ButtonBarOrientation.Vertical)
									anchorItem.SetY(itemDroppedOn.Bounds.Top);
								else
									anchorItem.SetX(itemDroppedOn.Bounds.Left);
							}
							else if (itemHit == anchorItem)
							{
								anchorItem = selectedGroup.Items[topItemIndex];
								if (orientation == ButtonBarOrientation.Vertical)
									anchorItem.SetY(itemHit.Bounds.Top);
								else
									anchorItem.SetX(itemHit.Bounds.Left);
							}
						}
						else
						{
							// When itemHit came from another group, it goes in at the target's index,
							// or just after it when the target is at the top visible position and
							// cg is set; cg is then cleared.
							if (itemDroppedOn.Index == oldItemPosition.Index && cg)
							{
								selectedGroup.Items.Insert(hoveredItemIndex + 1, itemHit);
								cg = false;
							}
							else
								selectedGroup.Items.Insert(hoveredItemIndex, itemHit);

							if (itemDroppedOn == anchorItem)
							{
								anchorItem = selectedGroup.Items[topItemIndex];
								if (orientation == ButtonBarOrientation.Vertical)
									anchorItem.SetY(itemDroppedOn.Bounds.Top);
								else
									anchorItem.SetX(itemDroppedOn.Bounds.Left);
							}
						}
					}
					else
					{
						// A drop on empty space in scrollArea appends itemHit to selectedGroup. Clearing anchorItem makes the next
						// layout choose a new anchor.
						anchorItem = null;
						oldContainer = itemHit.Group;
						oldContainer.Items.Remove(itemHit);
						selectedGroup.Items.Add(itemHit);
					}
					if (highlightedGroupIndex != -1)
						LayoutGroup(null, null);
				}
			}
			else if (dragGroup != null)
			{
				currentGroup = FindGroup(P.X, P.Y);
				if (currentGroup != null)
				{
					bool selected = false;
					// Notifications are turned off while dragGroup is removed and reinserted, and its
					// selection is restored afterwards. For example, dragGroup at 4 dropped on group 1
					// lands before that group, and dragGroup at 0 dropped on group 3 lands after it.
					int hoveredIndex = currentGroup.Index;
					if (dragGroup.Selected)
						selected = true;
					groups.RaiseSelectedIndexChanged = false;
					groups.Remove(dragGroup);
					groups.Insert(hoveredIndex, dragGroup);
					groups.RaiseSelectedIndexChanged = true;
					if (selected)
						dragGroup.Selected = true;

					// anchorItem is cleared so the next layout picks an anchor in the new group order.
					anchorItem = null;
				}
			}
			base.OnDragDrop(e);
			base.Invalidate();
		}

		#endregion

		#region Public properties (layout versioning)

		#region DefaultGroupImageIndex/DefaultGroupImageKey

		/// <summary>
		/// Gets or sets the default image index value for a group in the <see cref="ButtonBar"/> object.
		/// </summary>
		[TypeConverter(typeof(Design.ImageIndexConverter))]
		[Editor(typeof(Design.SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Specifies the default index value of the image displayed in the groups.")]
		[Category("Appearance")]
		[DefaultValue(-1)]
		public int DefaultGroupImageIndex
		{
			get { return defaultGroupImageIndex; }
			set
			{
				// Index and key are mutually exclusive: setting an index clears the key, and a
				// layout pass without the flag refreshes the images.
				if (defaultGroupImageIndex != value)
				{
					defaultGroupImageIndex = value;
					defaultGroupImageKey = "";
					RecalcLayout(false);
				}
			}
		}
		/// <summary>
		/// Gets or sets the key accessor for the default image of the groups.
		/// </summary>
		[DefaultValue("")]
		[Editor(typeof(Design.SmallImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(Design.ImageKeyConverter))]
		[Description("Specifies the default key accessor for the image in the ImageList  displayed in the groups.")]
		[Category("Appearance")]
		public string DefaultGroupImageKey
		{
			get { return defaultGroupImageKey; }
			set
			{
				// A null key is stored as an empty string, and setting a key resets the index to
				// -1.
				if (value == null)
					value = "";
				if (defaultGroupImageKey != value)
				{
					defaultGroupImageKey = value;
					defaultGroupImageIndex = -1;
					RecalcLayout(false);
				}
			}
		}
		#endregion
		#region DefaultItemSmallImageIndex/DefaultItemSmallImageKey
		/// <summary>
		/// Gets or sets the default image list index value of the image displayed by the items when thy are in small icons view.
		/// </summary>
		[TypeConverter(typeof(Design.ImageIndexConverter))]
		[Description("Specifies the default image list index value of the image displayed by the items when thy are in small icons view.")]
		[Category("Appearance")]
		[Editor(typeof(Design.SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(-1)]
		public int DefaultItemSmallImageIndex
		{
			get { return defaultItemSmallImageIndex; }
			set
			{
				// Same exclusivity for small item images: a new index clears defaultItemSmallImageKey.
				if (defaultItemSmallImageIndex != value)
				{
					defaultItemSmallImageIndex = value;
					defaultItemSmallImageKey = "";
					RecalcLayout(false);
				}
			}
		}
		[Editor(typeof(Design.SmallImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Specifies the default key accessor for the image in the ImageList displayed by the items when thy are in small icons view.")]
		[TypeConverter(typeof(Design.ImageKeyConverter))]
		[DefaultValue("")]
		[Category("Appearance")]
		public string DefaultItemSmallImageKey
		{
			get { return defaultItemSmallImageKey; }
			set
			{
				// A null key becomes an empty string, and a changed key resets defaultItemSmallImageIndex to -1.
				if (value == null)
					value = "";
				if (defaultItemSmallImageKey != value)
				{
					defaultItemSmallImageKey = value;
					defaultItemSmallImageIndex = -1;
					RecalcLayout(false);
				}
			}
		}
		#endregion
		#region DefaultItemLargeImageIndex
		/// <summary>
		/// Gets or sets the default image list index value of the image displayed by the items when thy are in large icons view.
		/// </summary>
		[Category("Appearance")]
		[TypeConverter(typeof(Design.ImageIndexConverter))]
		[DefaultValue(-1)]
		[Editor(typeof(Design.LargeImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Specifies the default image list index value of the image displayed by the items when thy are in large icons view.")]
		public int DefaultItemLargeImageIndex
		{
			get { return defaultItemLargeImageIndex; }
			set
			{
				// A new large-image index clears defaultItemLargeImageKey, the same way as the other index properties.
				if (defaultItemLargeImageIndex != value)
				{
					defaultItemLargeImageIndex = value;
					defaultItemLargeImageKey = "";
					RecalcLayout(false);
				}
			}
		}		
		#endregion

		#endregion
	}
}
