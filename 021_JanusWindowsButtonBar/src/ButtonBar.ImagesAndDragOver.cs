/*
 * Picks the image for a header or an item from image lists bj and bl, and shows where a dragged
 * item or header will land. Key-based lookups are tried first and index-based lookups second; each
 * tries the disabled, focus and normal images, and only the index path then tries the control-wide
 * defaults. MouseDragOver decides what the pointer is over and delegates to AreaDropIndicator,
 * ItemInsertIndicator or GroupInsertIndicator, which draw or erase marks. The drawn line position
 * is kept in bz (-1 when none) and the highlighted item and header indexes in cc and cd; cg
 * selects placing the line after an item rather than before it. OnDragLeave and ResetDrag clear
 * this shared state so stale marks are repainted away.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using System.Drawing.Design;
using Janus.Windows.Common.Layouts;
using System.Configuration;
using System.Security.Permissions;
using Janus.Windows;

namespace Janus.Windows.ButtonBar
{
	/// <summary>
	/// Core implementation for ButtonBar control.
	/// </summary>
	public partial class ButtonBar : Control, ISupportInitialize, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Janus.Windows.Common.ISupportVisualStyles, IPersistComponentSettings, IVisualStyleManagerListener
	{
		#region Default images

		/// <summary>
		/// Gets or sets the key of the default image shown by the items in large icons view.
		/// </summary>
		[Editor(typeof(Janus.Windows.ButtonBar.Design.LargeImageKeyEditor), typeof(UITypeEditor)),
		TypeConverter(typeof(Janus.Windows.ButtonBar.Design.ImageKeyConverter)),
		DefaultValue(""),
		Category("Appearance"),
		Description("Specifies the default key accessor for the image in the ImageList displayed by the items when thy are in large icons view.")]
		public string DefaultItemLargeImageKey
		{
			get
			{
				return this.defaultItemLargeImageKey;
			}
			set
			{
				// A null key is stored as empty, so every lookup can test Length without a null
				// check.
				if (value == null)
					value = "";
				if (this.defaultItemLargeImageKey != value)
				{
					this.defaultItemLargeImageKey = value;
					// Setting defaultItemLargeImageIndex to -1 makes the last large-icon fallback in GetImageIndex_Small
					// fail its range test, so the default key now decides the default image; the
					// layout is then rebuilt.
					this.defaultItemLargeImageIndex = -1;
					this.RefreshLayout(false);
				}
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Index-based lookup for a header, always in smallImageList. Order: the disabled index when the header
		/// or control is disabled, the focus index when focused, then the header's own ImageIndex,
		/// the default key defaultGroupImageKey, then the default index defaultGroupImageIndex. Each index must lie in 0..Count-1; for
		/// example, with 4 images an ImageIndex of 4 is skipped and the defaults are tried. A
		/// header with its own Image or Icon, a missing list, or any exception gives -1.
		/// </summary>
		private int GetImageIndex_Small(ButtonBarGroup group)
		{
			if (group.Image == null && group.Icon == null)
				try
				{
					if (smallImageList != null)
					{
						if ((!group.Enabled || !this.Enabled))
						{
							if (group.DisabledImageIndex >= 0 && group.DisabledImageIndex < smallImageList.Images.Count)
								return group.DisabledImageIndex;
						}
						else
						{
							if (group.state == ItemState.Focus || group.state == ItemState.SelectedFocus)
							{
								if (group.FocusImageIndex >= 0 && group.FocusImageIndex < smallImageList.Images.Count)
									return group.FocusImageIndex;
							}
						}

						if (group.ImageIndex >= 0 && group.ImageIndex < smallImageList.Images.Count)
							return group.ImageIndex;

						// The default key is checked before the default index, so a key wins when
						// both are set.
						if (defaultGroupImageKey.Length > 0 && smallImageList.Images.ContainsKey(defaultGroupImageKey))
							return smallImageList.Images.IndexOfKey(defaultGroupImageKey);

						if (defaultGroupImageIndex >= 0 && defaultGroupImageIndex < smallImageList.Images.Count)
							return defaultGroupImageIndex;
					}
				}
				catch
				{
					return -1;
				}
			return -1;
		}
		/// <summary>
		/// Key-based lookup for an item, using largeImageList in large icons view and smallImageList otherwise. When the
		/// item, the control or the group selectedGroup is disabled, only the disabled key is tried; when
		/// focused, only the focus key; both then fall through to the normal key. No default key is
		/// used here, so -1 sends GetItemImage on to the index path, which holds the defaults.
		/// </summary>
		private int GetImageIndex_String(ButtonBarItem item)
		{
			if (item.Image == null && item.Icon == null)
				try
				{
					if ((!item.Enabled || !this.Enabled ||!this.selectedGroup.Enabled))
					{
						if (this.selectedGroup.View == ButtonBarView.LargeIcons && largeImageList != null
							&& item.LargeImageDisabledKey.Length > 0 && largeImageList.Images.ContainsKey(item.LargeImageDisabledKey))
							return largeImageList.Images.IndexOfKey(item.LargeImageDisabledKey);

						if (this.selectedGroup.View == ButtonBarView.SmallIcons && smallImageList != null
							&& item.SmallImageDisabledKey.Length > 0 && smallImageList.Images.ContainsKey(item.SmallImageDisabledKey))
							return smallImageList.Images.IndexOfKey(item.SmallImageDisabledKey);
					}
					else
					{
						if (item.state == ItemState.Focus || item.state == ItemState.SelectedFocus)
						{
							if (this.selectedGroup.View == ButtonBarView.LargeIcons)
							{
								if (largeImageList != null
									&& item.LargeImageFocusKey.Length > 0 && largeImageList.Images.ContainsKey(item.LargeImageFocusKey))
									return largeImageList.Images.IndexOfKey(item.LargeImageFocusKey);
							}
							else
							{
								if (smallImageList != null
									&& item.SmallImageFocusKey.Length > 0 && smallImageList.Images.ContainsKey(item.SmallImageFocusKey))
									return smallImageList.Images.IndexOfKey(item.SmallImageFocusKey);
							}
						}
					}

					if (this.selectedGroup.View == ButtonBarView.LargeIcons)
					{
						if (largeImageList != null
							&& item.LargeImageKey.Length > 0 && largeImageList.Images.ContainsKey(item.LargeImageKey))
							return largeImageList.Images.IndexOfKey(item.LargeImageKey);
					}
					else
					{
						if (smallImageList != null
							&& item.SmallImageKey.Length > 0 && smallImageList.Images.ContainsKey(item.SmallImageKey))
							return smallImageList.Images.IndexOfKey(item.SmallImageKey);
					}
				}
				catch
				{
					return -1;
				}
			return -1;
		}

		/// <summary>
		/// Key-based lookup for a header, always in smallImageList: the disabled key when the header or control
		/// is disabled, the focus key when focused, then ImageKey. There are no defaults on this
		/// path, so -1 lets GetItemImage fall back to GetImageIndex_Small.
		/// </summary>
		private int GetImageIndex_String(ButtonBarGroup group)
		{
			if (group.Image == null && group.Icon == null)
				try
				{
					if (smallImageList != null)
					{
						if ((!group.Enabled || !this.Enabled))
						{
							if (group.DisabledImageKey.Length > 0 && smallImageList.Images.ContainsKey(group.DisabledImageKey))
								return smallImageList.Images.IndexOfKey(group.DisabledImageKey);
						}

						else
						{
							if (group.state == ItemState.Focus || group.state == ItemState.SelectedFocus)
							{
								if (group.FocusImageKey.Length > 0  && smallImageList.Images.ContainsKey(group.FocusImageKey))
									return smallImageList.Images.IndexOfKey(group.FocusImageKey);
							}
						}

						if (group.ImageKey.Length > 0 && smallImageList.Images.ContainsKey(group.ImageKey))
							return smallImageList.Images.IndexOfKey(group.ImageKey);
					}
				}
				catch
				{
					return -1;
				}
			return -1;
		}
		/// <summary>
		/// Index-based counterpart for items, and the only place the control-wide item defaults
		/// apply. After the state-specific index and the item's own index, large view tries defaultItemLargeImageKey and
		/// then defaultItemLargeImageIndex in largeImageList, and small view tries defaultItemSmallImageKey and then defaultItemSmallImageIndex in smallImageList. For example, in large view
		/// with LargeImageIndex -1 and defaultItemLargeImageKey naming an image at position 3, the result is 3.
		/// </summary>
		private int GetImageIndex_Small(ButtonBarItem item)
		{
			if (item.Image == null && item.Icon == null)
				try
				{
					if ((!item.Enabled || !this.Enabled || !this.selectedGroup.Enabled))
					{
						if (this.selectedGroup.View == ButtonBarView.LargeIcons && largeImageList != null
							&& item.LargeImageDisabledIndex >= 0 && item.LargeImageDisabledIndex < largeImageList.Images.Count)
							return item.LargeImageDisabledIndex;

						if (this.selectedGroup.View == ButtonBarView.SmallIcons && smallImageList != null
							&& item.SmallImageDisabledIndex >= 0 && item.SmallImageDisabledIndex < smallImageList.Images.Count)
							return item.SmallImageDisabledIndex;
					}
					else
					{
						if (item.state == ItemState.Focus || item.state == ItemState.SelectedFocus)
						{
							if (this.selectedGroup.View == ButtonBarView.LargeIcons)
							{
								if (largeImageList != null && item.LargeImageFocusIndex >= 0 && item.LargeImageFocusIndex < largeImageList.Images.Count)
									return item.LargeImageFocusIndex;
							}
							else
							{
								if (smallImageList != null && item.SmallImageFocusIndex >= 0 && item.SmallImageFocusIndex < smallImageList.Images.Count)
									return item.SmallImageFocusIndex;
							}
						}
					}

					if (this.selectedGroup.View == ButtonBarView.LargeIcons)
					{
						if (largeImageList != null)
						{
							if (item.LargeImageIndex >= 0 && item.LargeImageIndex < largeImageList.Images.Count)
								return item.LargeImageIndex;

							// The default key takes priority over the default index; the
							// DefaultItemLargeImageKey setter also clears defaultItemLargeImageIndex to -1.
							if (defaultItemLargeImageKey.Length > 0 && largeImageList.Images.ContainsKey(defaultItemLargeImageKey))
								return largeImageList.Images.IndexOfKey(defaultItemLargeImageKey);

							if (defaultItemLargeImageIndex >= 0 && defaultItemLargeImageIndex < largeImageList.Images.Count)
								return defaultItemLargeImageIndex;
						}
					}
					else
					{
						if (smallImageList != null)
						{
							if (item.SmallImageIndex >= 0 && item.SmallImageIndex < smallImageList.Images.Count)
								return item.SmallImageIndex;

							if (defaultItemSmallImageKey.Length > 0 && smallImageList.Images.ContainsKey(defaultItemSmallImageKey))
								return smallImageList.Images.IndexOfKey(defaultItemSmallImageKey);

							if (defaultItemSmallImageIndex >= 0 && defaultItemSmallImageIndex < smallImageList.Images.Count)
								return defaultItemSmallImageIndex;
						}
					}
				}
				catch
				{
					return -1;
				}
			return -1;
		}
		/// <summary>
		/// An explicit Image always wins. Otherwise the key lookup runs, then the index lookup,
		/// both against smallImageList, and the result is range-checked again before indexing. A header with
		/// only an Icon gets null here, because both lookups return -1 when Icon is set.
		/// </summary>
		private Image GetItemImage(ButtonBarGroup group)
		{
			if (group.Image != null)
				return group.Image;

			try
			{
				if (smallImageList != null)
				{
					int index = GetImageIndex_String(group);
					if (index == -1)
						index = GetImageIndex_Small(group);
					if (index >= 0 && index < smallImageList.Images.Count)
					{
						return smallImageList.Images[index];
					}
				}
			}
			catch
			{
				return null;
			}

			return null;
		}
		private Image GetItemImage(ButtonBarItem item)
		{
			if (item.Image != null)
				return item.Image;

			try
			{
				// The list must be chosen by the same view test the lookups use, because a
				// returned index only has meaning in that list.
				ImageList imgSmall = null;
				if (this.selectedGroup.View == ButtonBarView.LargeIcons)
					imgSmall = largeImageList;
				else
					imgSmall = smallImageList;

				if (imgSmall != null)
				{
					int index = GetImageIndex_String(item);
					if (index == -1)
						index = GetImageIndex_Small(item);
					// Repeated range check so the indexer cannot throw for a -1 or out-of-range
					// result.
					if (index >= 0 && index < imgSmall.Images.Count)
					{
						return imgSmall.Images[index];
					}
				}
			}
			catch
			{
				return null;
			}

			return null;
		}
		#endregion

		#region Drop Indicator

		/// <summary>
		/// Gets or sets the colour of the drop indicator as the item being dragged is dragged to a new range.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the color of the line indicating the drop target.")]
		public System.Drawing.Color DropLineColor
		{
			get
			{
				return this.dropLineColor;
			}
			set
			{
				// No repaint happens here; the brush is built from dropLineColor each time a line is drawn,
				// so the new color shows on the next drag.
				if (this.dropLineColor != value)
				{
					this.dropLineColor = value;
				}
			}
		}

		/// <summary>
		/// Resets the DropLineColor to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDropLineColor()
		{
			// Red is the default: ShouldSerializeDropLineColor writes the color only when it
			// differs from Red, and this resets to Red.
			DropLineColor = System.Drawing.Color.Red;
		}

		/// <summary>
		/// Specifies when the designer must serialize the DropLineColor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDropLineColor()
		{
			return !dropLineColor.Equals(System.Drawing.Color.Red);
		}


		/// <summary>
		/// Works out where the drop line for the item at index currentMousePosition belongs and
		/// redraws it only when it moved. The result is a Y coordinate (horizontal line) except in
		/// horizontal large-icons layout, where it is an X coordinate (vertical line); cg picks the
		/// item's near edge (before it) or far edge (after it). An index of -1 only erases the
		/// current line. When the position or ca changed and a line is showing, the old line is
		/// erased and the method returns, so the new one appears on the next drag-over call.
		/// </summary>
		private void AreaDropIndicator(Graphics graphics, int currentMousePosition)
		{
			int dropIndicatorBottomPositionY = 0; /// Set the poisition for the status indicator
			// Saved so that a change of ca alone, which happens when moving between columns in
			// horizontal small icons, also counts as a move.
			int previousIndicatorLeft = ca;
			/// if we are none of a horizontal orientation and using large icons, orient using a different style
			bool largeIconsHorizontal = false;
			if (this.orientation == ButtonBarOrientation.Horizontal && this.selectedGroup.View == ButtonBarView.LargeIcons)
				largeIconsHorizontal = true;

			// The item whose index equals anchorItem.similarItemIndex, approached from before, puts the
			// line at scrollArea.Top + 8 or scrollArea.Left + 8; the drawing methods treat that exact value as the
			// start of the area and draw corner arrows there.
			if ((currentMousePosition == this.anchorItem.similarItemIndex) && (this.cg == false))
			{
				if (largeIconsHorizontal == false) /// Vertical = Default
					dropIndicatorBottomPositionY = this.scrollArea.Top + 8;
				else
					dropIndicatorBottomPositionY = this.scrollArea.Left + 8;
			}
			else if (currentMousePosition != -1)
			{
				if (!largeIconsHorizontal)
				{
					/// this is where we draw the standard indicator.  The arrows pointing at either side.
					if (!cg)
					{
						/// Dimensions.Left and Dimensions.Right set the points where the two points of the drop line arrow is drawn.
						Rectangle dimensions = this.selectedGroup.Items[currentMousePosition].GetDropLineRectangle();
						dropIndicatorBottomPositionY = dimensions.Top;
						if (this.selectedGroup.View == ButtonBarView.SmallIcons)
						{
							// In small icons the line ends follow the item's drop rectangle, inset
							// by 3 pixels; DrawInsertIndicator_SmallIcons uses ca and cb as the
							// line ends in horizontal orientation.
							this.ca = dimensions.Left + 3; /// Sets the far left of the drop line arrow.
							this.cb = dimensions.Right - 3; /// Sets the far right of the drop line arrow.
							if (orientation == ButtonBarOrientation.Horizontal)
							{
								// In horizontal small icons the line sits 3 pixels above the drop
								// rectangle's bottom instead of at its top.
								dropIndicatorBottomPositionY = dimensions.Bottom - 3;
							}
						}
					}
					else
					{
						if (this.selectedGroup.View == ButtonBarView.LargeIcons)
						{
							Rectangle dimensions = this.selectedGroup.Items[currentMousePosition].GetRectangle_Large();
							dropIndicatorBottomPositionY = dimensions.Bottom;
						}
						else
						{
							Rectangle dimensions = this.selectedGroup.Items[currentMousePosition].GetDropLineRectangle();
							dropIndicatorBottomPositionY = dimensions.Bottom;
							this.ca = dimensions.Left + 3; /// Sets the far left of the drop line arrow.
							this.cb = dimensions.Right - 3; /// Sets the far right of the drop line arrow.
						}
					}
				}
				else
				{
					// Horizontal large-icons layout draws a vertical line: 3 pixels left of the
					// item when placing before it, at its right edge when placing after it.
					if (!cg)
					{
						if (this.selectedGroup.View == ButtonBarView.LargeIcons)
						{
							Rectangle dimensions = this.selectedGroup.Items[currentMousePosition].GetRectangle_Large();
							dropIndicatorBottomPositionY = dimensions.Left - 3;
						}
						else
						{
							Rectangle dimensions = this.selectedGroup.Items[currentMousePosition].GetDropLineRectangle();
							dropIndicatorBottomPositionY = dimensions.Left - 3;
						}
					}
					else
					{
						if (this.selectedGroup.View == ButtonBarView.LargeIcons)
						{
							Rectangle dimensions = this.selectedGroup.Items[currentMousePosition].GetRectangle_Large();
							dropIndicatorBottomPositionY = dimensions.Right;
						}
						else
						{
							dropIndicatorBottomPositionY = this.selectedGroup.Items[currentMousePosition].GetDropLineRectangle().Right;
						}
					}
				}
			}
			else if (this.dropLinePosition != -1)
			{
				if (!largeIconsHorizontal)
				{
					// Erase the old line by repainting a 20-pixel band starting 8 before dropLinePosition,
					// clamped so it does not begin before the area. For example, with scrollArea.Top 40
					// and dropLinePosition 45, dropLinePosition becomes 48 and rows 40 to 60 are repainted.
					if (this.dropLinePosition - 8 < this.scrollArea.Top)
						this.dropLinePosition = this.scrollArea.Top + 8;
					Invalidate(new Rectangle(this.scrollArea.Left, this.dropLinePosition - 8, this.scrollArea.Width, 20));
				}
				else
				{
					if (this.dropLinePosition - 8 < this.scrollArea.Left)
						this.dropLinePosition = this.scrollArea.Left + 8;
					Invalidate(new Rectangle(this.dropLinePosition - 8, this.scrollArea.Top, 20, this.scrollArea.Height));
				}
				this.dropLinePosition = -1;
				return;
			}

			if ((this.dropLinePosition != dropIndicatorBottomPositionY) || (ca != previousIndicatorLeft))
			{
				if (this.dropLinePosition != -1)
				{
					if (!largeIconsHorizontal)
					{
						if (this.dropLinePosition - 8 < this.scrollArea.Top)
							this.dropLinePosition = this.scrollArea.Top + 8;
						Invalidate(new Rectangle(this.scrollArea.Left, this.dropLinePosition - 8, this.scrollArea.Width, 20));
					}
					else
					{
						if (this.dropLinePosition - 8 < this.scrollArea.Left)
							this.dropLinePosition = this.scrollArea.Left + 8;
						Invalidate(new Rectangle(this.dropLinePosition - 8, this.scrollArea.Top, 20, this.scrollArea.Height));
					}
					this.dropLinePosition = -1;
					return;
				}

				// A position of 0 means no target was found, so nothing is drawn and dropLinePosition stays -1.
				if (dropIndicatorBottomPositionY != 0)
				{
					this.dropLinePosition = dropIndicatorBottomPositionY;
					this.DrawInsertIndicator_SmallIcons(graphics, this.dropLinePosition, false);
				}
			}
		}

		#endregion Area Drop Indicator

		#region Group Insert Indicator

		/// <summary>
		/// Moves the header highlight. The highlight at index highlightedGroupIndex is removed first: when items are
		/// not themed, the reversible fill is drawn again, and when themed the area is repainted
		/// and updated at once. Then dropInsertionPoint is highlighted and its index stored in highlightedGroupIndex,
		/// or highlightedGroupIndex is cleared when it is null. A null graphics gets a temporary one that is disposed
		/// at the end.
		/// </summary>
		private void GroupInsertIndicator(Graphics graphics, ButtonBarGroup dropInsertionPoint)
		{
			bool disposeGraphics = false;
			if (graphics == null)
			{
				graphics = this.CreateGraphics();
				disposeGraphics = true;
			}

			if (this.highlightedGroupIndex != -1)
			{
				Rectangle rectangle = this.groups[this.highlightedGroupIndex].Bounds;
				// FillReversibleRectangle inverts screen pixels, so drawing the same rectangle
				// twice restores it; the translucent themed fill can only be removed by
				// repainting.
				if (!this.IsAreaThemed(ThemedArea.Items))
					UpdateDropTarget(graphics, rectangle);
				else
				{
					this.Invalidate(rectangle);
					this.Update();
				}
			}
			if (dropInsertionPoint == null)
			{
				highlightedGroupIndex = -1;
			}
			else
			{
				highlightedGroupIndex = dropInsertionPoint.similarGroupIndex;
				UpdateDropTarget(graphics, dropInsertionPoint.Bounds);
			}
			if (disposeGraphics == true)
			{
				graphics.Dispose();
				graphics = null;
			}
		}

		#endregion /Insert Indicator

		#region Item Insert Indicator

		/// <summary>
		/// Same toggle scheme as GroupInsertIndicator, for the inverted-rectangle drag style. The
		/// highlight at item highlightedItemIndex is removed, then insertPoint is highlighted and highlightedItemIndex updated, or highlightedItemIndex
		/// is cleared when insertPoint is null.
		/// </summary>
		private void ItemInsertIndicator(Graphics graphics, ButtonBarItem insertPoint)
		{
			Rectangle itemBounds;

			if (highlightedItemIndex != -1)
			{
				itemBounds = this.selectedGroup.Items[highlightedItemIndex].GetDropLineRectangle();
				if (!this.IsAreaThemed(ThemedArea.Items))
				{
					// Clipped to scrollArea's right edge on both the draw and erase calls so the two
					// inverted fills cover exactly the same pixels; for example, left 10, width
					// 200 and scrollArea.Right 180 give width 170.
					if (itemBounds.Right > scrollArea.Right)
						itemBounds.Width = scrollArea.Right - itemBounds.Left;
					UpdateDropTarget(graphics, itemBounds);
				}
				else
				{
					highlightedItemIndex = -1;
					this.Invalidate(itemBounds);
					this.Update();
				}

			}
			if (insertPoint == null)
			{
				highlightedItemIndex = -1;
				return;
			}
			highlightedItemIndex = insertPoint.similarItemIndex;
			itemBounds = insertPoint.GetDropLineRectangle();
			if (itemBounds.Right > scrollArea.Right)
				itemBounds.Width = scrollArea.Right - itemBounds.Left;
			UpdateDropTarget(graphics, itemBounds);
		}
		#endregion /Position Indicator

		#region Drop Line

		/// <summary>
		/// Draws a vertical drop line between two filled triangles near the top and bottom of bn,
		/// at X = positionY; horizontal large-icons layouts use it. With removeIndicator set, it
		/// repaints a 15-pixel strip around dropLinePosition instead. At the start of the area the triangles
		/// point right from scrollArea.Left + 5. After the last item (cg set and positionY at that item's
		/// right edge) they point left. Elsewhere they are centred arrows 10 pixels wide.
		/// </summary>
		private void DrawInsertIndicator(Graphics graphics, int positionY, bool removeIndicator)
		{
			bool disposeGraphics = false;
			Point[] arrowHead = new Point[3];
			Point[] arrowTail = new Point[3];
			int bottomPosition = 0;

			if (graphics == null)
			{
				graphics = this.CreateGraphics();
				disposeGraphics = true;
			}

			// The caller's clip is restored at the end, so drawing is confined to scrollArea without
			// changing the passed graphics.
			Region preserveRegion = graphics.Clip;
			Region controlRegion = new Region(scrollArea);

			graphics.Clip = controlRegion;

			Brush arrowBrush = null;

			if (removeIndicator == true)
			{
				if (this.dropLinePosition - 8 < this.scrollArea.Left)
					this.dropLinePosition = this.scrollArea.Left + 8;
				Invalidate(new Rectangle(this.dropLinePosition - 8, this.scrollArea.Top, 15, this.scrollArea.Height));
				this.dropLinePosition = -1;
				return;
			}

			arrowBrush = new SolidBrush(dropLineColor);
			dropLinePosition = positionY;

			int buttonRightPos = 0;
			// The last item's right edge is needed to recognise the after-last position.
			ButtonBarItem lastItem = LastParentBarItem(this.selectedGroup);
			if (lastItem != null)
			{
				if (this.selectedGroup.View == ButtonBarView.LargeIcons)
				{
					Rectangle lastRect = lastItem.GetRectangle_Large();
					buttonRightPos = lastRect.Right;
				}
				else
					buttonRightPos = lastItem.GetDropLineRectangle().Right;
			}

			if (anchorItem == null || positionY == scrollArea.Left + 8)
			{
				positionY = scrollArea.Left + 5;

				bottomPosition = bn.Top + 5;
				arrowHead[0] = new Point(positionY + 8, bottomPosition);
				arrowHead[1] = new Point(positionY, bottomPosition);
				arrowHead[2] = new Point(positionY, bottomPosition + 8);

				bottomPosition = bn.Bottom - 5;
				arrowTail[0] = new Point(positionY + 8, bottomPosition);
				arrowTail[1] = new Point(positionY, bottomPosition);
				arrowTail[2] = new Point(positionY, bottomPosition - 8);
			}
			else
			{
				if ((positionY == buttonRightPos) && cg)
				{
					bottomPosition = bn.Top + 5;
					arrowHead[0] = new Point(positionY - 8, bottomPosition);
					arrowHead[1] = new Point(positionY, bottomPosition);
					arrowHead[2] = new Point(positionY, bottomPosition + 8);

					bottomPosition = bn.Bottom - 5;
					arrowTail[0] = new Point(positionY - 8, bottomPosition);
					arrowTail[1] = new Point(positionY, bottomPosition);
					arrowTail[2] = new Point(positionY, bottomPosition - 8);
				}
				else
				{
					bottomPosition = bn.Top + 5;
					arrowHead[0] = new Point(positionY + 5, bottomPosition);
					arrowHead[1] = new Point(positionY - 5, bottomPosition);
					arrowHead[2] = new Point(positionY, bottomPosition + 8);

					bottomPosition = bn.Bottom - 5;
					arrowTail[0] = new Point(positionY + 5, bottomPosition);
					arrowTail[1] = new Point(positionY - 5, bottomPosition);
					arrowTail[2] = new Point(positionY, bottomPosition - 8);
				}
			}

			if (arrowBrush != null)
			{
				graphics.FillPolygon(arrowBrush, arrowHead);
				// The line joins the two triangle tips, so its length is bn's height minus the
				// 5-pixel margins and the 8-pixel arrow depths.
				using (Pen linePen = new Pen(arrowBrush))
					graphics.DrawLine(linePen, arrowHead[2], arrowTail[2]);
				graphics.FillPolygon(arrowBrush, arrowTail);
			}

			arrowBrush.Dispose();
			arrowBrush = null;

			graphics.Clip = preserveRegion;
			controlRegion.Dispose();
			controlRegion = null;


			if (disposeGraphics)
			{
				graphics.Dispose();
				graphics = null;
			}
		}

		/// <summary>
		/// Horizontal-line version for every layout except horizontal large icons, or horizontal
		/// with no items, which it hands to DrawInsertIndicator. The line ends come from bn's sides
		/// inset by 5 in vertical layout and from ca and cb in horizontal layout. A positionX of 0
		/// with items present means dropping after the last item: the last item's bottom is used
		/// and cg is set, so later calls keep the after-last shape.
		/// </summary>
		private void DrawInsertIndicator_SmallIcons(Graphics graphics, int positionX, bool removeIndicator)
		{
			/// Small or Large icons is a different calculation
			/// if small icons is off, just use the standard indicator draw method.
			ButtonBarItem lastItem = LastParentBarItem(this.selectedGroup);
			if ((orientation == ButtonBarOrientation.Horizontal) && ((selectedGroup.View == ButtonBarView.LargeIcons) || (lastItem == null)))
			{
				this.DrawInsertIndicator(graphics, positionX, removeIndicator);
			}
			else
			{
				bool disposeGraphics = false;
				Point[] arrowHead = new Point[3];
				Point[] arrowTail = new Point[3];
				int positionXOffset = 0;
				int boundsWidth = 0;

				int currentGroupHeight;
				bool verticalOrientation;
				bool horizontalOrientation;

				if (graphics == null)
				{
					graphics = this.CreateGraphics();
					disposeGraphics = true;
				}

				Region preserveRegion = graphics.Clip;
				Region controlRegion = new Region(scrollArea);

				graphics.Clip = controlRegion;

				Brush arrowBrush = null;

				if (removeIndicator == true)
				{
					if (this.dropLinePosition - 8 < this.scrollArea.Top)
						this.dropLinePosition = this.scrollArea.Top + 8;
					Invalidate(new Rectangle(this.scrollArea.Left, this.dropLinePosition - 8, this.scrollArea.Width, 15));
					this.dropLinePosition = -1;
					return;
				}

				arrowBrush = new SolidBrush(dropLineColor);
				dropLinePosition = positionX;

				currentGroupHeight = 0;

				if (lastItem != null)
				{
					if (selectedGroup.View == ButtonBarView.LargeIcons)
					{
						Rectangle lastRect = lastItem.GetRectangle_Large();
						currentGroupHeight = lastRect.Bottom;
					}
					else
					{
						currentGroupHeight = lastItem.GetDropLineRectangle().Bottom;
					}

					if (positionX == 0)
					{
						positionX = currentGroupHeight;
						dropLinePosition = positionX;
						this.cg = true;
					}
				}

				verticalOrientation = true;
				horizontalOrientation = false;
				if (orientation == ButtonBarOrientation.Horizontal)
				{
					positionXOffset = this.ca;
					boundsWidth = this.cb;
					if (selectedGroup.View == ButtonBarView.LargeIcons)
						verticalOrientation = false;
					horizontalOrientation = true;
				}
				else
				{
					positionXOffset = this.bn.Left + 5;
					boundsWidth = this.bn.Right - 5;
				}

				// Start-of-area shape: corner arrows opening downward at scrollArea.Top + 5, or at scrollArea.Top
				// + 1 in horizontal orientation. It is also used whenever anchorItem is null.
				if (anchorItem == null || (positionX == scrollArea.Top + 8 && verticalOrientation))
				{
					if (!horizontalOrientation)
					{
						positionX = scrollArea.Top + 5;
					}
					else
					{
						positionX = scrollArea.Top + 1;
					}

					arrowHead[0] = new Point(positionXOffset, positionX + 8);
					arrowHead[1] = new Point(positionXOffset, positionX);
					arrowHead[2] = new Point(positionXOffset + 8, positionX);
					arrowTail[0] = new Point(boundsWidth, positionX + 8);
					arrowTail[1] = new Point(boundsWidth, positionX);
					arrowTail[2] = new Point(boundsWidth - 8, positionX);
				}
				else
				{
					// After the last item the arrows open upward so the line sits on the last
					// item's bottom edge.
					if ((positionX == currentGroupHeight) && cg)
					{
						arrowHead[0] = new Point(positionXOffset, positionX - 8);
						arrowHead[1] = new Point(positionXOffset, positionX);
						arrowHead[2] = new Point(positionXOffset + 8, positionX);
						arrowTail[0] = new Point(boundsWidth, positionX - 8);
						arrowTail[1] = new Point(boundsWidth, positionX);
						arrowTail[2] = new Point(boundsWidth - 8, positionX);
					}
					else
					{
						arrowHead[0] = new Point(positionXOffset, positionX + 5);
						arrowHead[1] = new Point(positionXOffset, positionX - 5);
						arrowHead[2] = new Point(positionXOffset + 8, positionX);
						arrowTail[0] = new Point(boundsWidth, positionX + 5);
						arrowTail[1] = new Point(boundsWidth, positionX - 5);
						arrowTail[2] = new Point(boundsWidth - 8, positionX);
					}
				}

				if (arrowBrush != null)
				{
					graphics.FillPolygon(arrowBrush, arrowHead);
					using (Pen linePen = new Pen(arrowBrush))
						graphics.DrawLine(linePen, arrowHead[2], arrowTail[2]);
					graphics.FillPolygon(arrowBrush, arrowTail);

				}

				arrowBrush.Dispose();
				arrowBrush = null;

				graphics.Clip = preserveRegion;
				controlRegion.Dispose();
				controlRegion = null;


				if (disposeGraphics)
				{
					graphics.Dispose();
					graphics = null;
				}
			}
		}
		#endregion Drop Line


		#region Selection Style

		/// <summary>
		/// Creates one translucent highlight brush on first use (alpha 100 of 255 over the system
		/// highlight color) and returns it for every themed fill until ResetDrag disposes it.
		/// </summary>
		internal Brush GetBrush(Rectangle rh)
		{
			if (this.dropLineBrush == null)
			{
				this.dropLineBrush = new SolidBrush(Color.FromArgb(100, SystemColors.Highlight));
			}
			return this.dropLineBrush;
		}

		/// <summary>
		/// Clears all drag state: disposes the cached brush, forgets the drop position and the
		/// highlighted header, clears itemHit and dragGroup, and restores selectedItem to Normal unless bh is set. The
		/// whole control is then repainted so no mark is left behind.
		/// </summary>
		private void ResetDrag()
		{
			if (this.dropLineBrush != null)
			{
				this.dropLineBrush.Dispose();
				this.dropLineBrush = null;
			}

			cg = false;
			highlightedGroupIndex = -1;
			dropLinePosition = -1;
			cf = true;

			dragGroup = null;
			itemHit = null;

			if (selectedItem != null && !bh)
				selectedItem.state = ItemState.Normal;

			base.Invalidate();
		}

		/// <summary>
		/// Unthemed items are marked by inverting screen pixels, so the rectangle is converted to
		/// screen coordinates and a second call on it undoes the mark; themed items get the
		/// translucent brush instead.
		/// </summary>
		private void UpdateDropTarget(Graphics graphics, Rectangle rectangle)
		{
			bool disposeGraphics = false;

			if (graphics == null)
			{
				graphics = this.CreateGraphics();
				disposeGraphics = true;
			}

			if (!this.IsAreaThemed(ThemedArea.Items))
			{
				rectangle.Location = this.PointToScreen(rectangle.Location);
				ControlPaint.FillReversibleRectangle(rectangle, Color.Empty);
			}
			else
			{
				// Fill the drop target with a translucent highlight
				graphics.FillRectangle(GetBrush(rectangle), rectangle);
			}

			if (disposeGraphics)
			{
				graphics.Dispose();
				graphics = null;
			}
		}

		#endregion Drop Indicator

		#region Events

		/// <summary>
		/// Summary description for OnDragLeave.
		/// </summary>
		protected override void OnDragLeave(System.EventArgs e)
		{
			base.OnDragLeave(e);

			// MouseDragOver draws nothing under the same condition, so there is nothing to erase.
			if ((dragMode == DragMode.AutomaticNoMove) || (cj))
			{
				return;
			}

			// Uses the same orientation test as DrawInsertIndicator_SmallIcons, so the strip
			// repainted matches the line that was drawn: a vertical strip for horizontal large
			// icons, a horizontal strip otherwise.
			if (this.dropLinePosition != -1)
			{
				/// Small or Large icons is a different calculation
				if ((orientation == ButtonBarOrientation.Horizontal) && ((this.selectedGroup.View == ButtonBarView.LargeIcons) || (LastParentBarItem(this.selectedGroup) == null)))
				{
					if (this.dropLinePosition - 8 < this.scrollArea.Left)
						this.dropLinePosition = this.scrollArea.Left + 8;
					Invalidate(new Rectangle(this.dropLinePosition - 8, this.scrollArea.Top, 15, this.scrollArea.Height));
				}
				else
				{
					if (this.dropLinePosition - 8 < this.scrollArea.Top)
						this.dropLinePosition = this.scrollArea.Top + 8;
					Invalidate(new Rectangle(this.scrollArea.Left, this.dropLinePosition - 8, this.scrollArea.Width, 15));
				}

				dropLinePosition = -1;
			}

			if (this.highlightedItemIndex != -1)
			{
				this.ItemInsertIndicator(null, null);
			}
			if (this.highlightedGroupIndex != -1)
			{
				this.GroupInsertIndicator(null, null);
			}

			// Stops the drag timer and clears its flags, so a pending scroll or header action set
			// up in MouseDragOver does not run after the pointer left.
			if (hoverTimer.Enabled)
			{
				hoverTimer.Stop();
				bc = false;
				bd = false;
				bf = false;
				be = false;
				dragHoverGroup = null;
			}
		}
		/// <summary>
		/// Returns 2 when the pointer is within 10 pixels of the far end of scrollArea and scrollDownPane is visible, 1
		/// within 10 pixels of the near end with scrollUpPane visible, else -1; the axis follows the
		/// orientation. For example, vertical with scrollArea.Bottom 300 and Y 292 gives 302 &gt;= 300, so
		/// the result is 2.
		/// </summary>
		private int GetScrollButton(int cursorX, int cursorY)
		{
			/// check to see if we are wanting to scroll!
			if (this.orientation == ButtonBarOrientation.Vertical)
			{
				if (cursorY + 10 >= this.scrollArea.Bottom && this.scrollDownPane.Visible)
					return 2;
				if (cursorY - 10 <= this.scrollArea.Top && this.scrollUpPane.Visible)
					return 1;
			}
			else
			{
				if (cursorX + 10 >= this.scrollArea.Right && this.scrollDownPane.Visible)
					return 2;
				else if (cursorX - 10 <= this.scrollArea.Left && this.scrollUpPane.Visible)
					return 1;
			}
			return -1;
		}
		/// <summary>
		/// Summary description for OnDragOver.
		/// </summary>
		protected override void OnDragOver(System.Windows.Forms.DragEventArgs e)
		{
			// Every drag over the control is accepted as a move, whatever data it carries.
			e.Effect = DragDropEffects.Move;
			base.OnDragOver(e);
		}
		/// <summary>
		/// Takes client coordinates during a drag. Outside scrollArea it clears the item mark and
		/// highlights the header under the pointer; when an item itemHit is dragged in Automatic mode it
		/// also starts a 400 ms timer aimed at that header. Inside scrollArea, with itemHit set and selectedGroup not a
		/// container, it scrolls near the edges on a 100 ms timer, then finds the target item and
		/// marks it with an inverted rectangle or a drop line. Otherwise it only clears the header
		/// highlight.
		/// </summary>
		private void MouseDragOver(int x, int y)
		{
			if ((dragMode == DragMode.AutomaticNoMove) || (cj))
			{
				return;
			}

			Point mousePosition = new Point(x, y); /// Current coordinates of the cursor during the drag drop process;
			Graphics graphics;

			if (!this.scrollArea.Contains(mousePosition))
			{
				// Leaving the item area cancels edge scrolling started by an earlier call.
				if (bc == true && hoverTimer.Enabled)
				{
					this.hoverTimer.Stop();
					bc = false;
					bd = false;
					bf = false;
					be = false;
					dragHoverGroup = null;
				}

				ButtonBarGroup tempButtonBarGroup = GetGroup(mousePosition.X, mousePosition.Y);
				graphics = this.CreateGraphics();

				this.ItemInsertIndicator(graphics, null);
				if ((itemHit != null) && (this.dragMode == DragMode.Automatic))
				{
					// Headers other than selectedGroup are highlighted and the timer is armed with dragHoverGroup
					// pointing at them; the highlight is redrawn only when the index changes,
					// because redrawing an inverted fill would erase it.
					if (tempButtonBarGroup != this.selectedGroup && tempButtonBarGroup != null)
					{
						if (this.highlightedGroupIndex != tempButtonBarGroup.similarGroupIndex)
						{
							GroupInsertIndicator(graphics, tempButtonBarGroup);
						}
						this.hoverTimer.Interval = 400;
						dragHoverGroup = tempButtonBarGroup;
						bd = true;
						this.hoverTimer.Start();
					}
				}
				else if ((dragGroup != null) && (dragGroup != tempButtonBarGroup) && (tempButtonBarGroup != null))
				{
					if (tempButtonBarGroup.similarGroupIndex != this.highlightedGroupIndex)
					{
						GroupInsertIndicator(graphics, tempButtonBarGroup);
					}
				}
				else if ((dragGroup == tempButtonBarGroup) && (this.highlightedGroupIndex != -1))
				{
					GroupInsertIndicator(graphics, null);
				}

				graphics.Dispose();
				return;
			}
			else if ((itemHit != null) && (!this.selectedGroup.Container))
			{

				// A header timer started outside the area must not fire once the pointer is back
				// over the items.
				if ((this.hoverTimer.Enabled && (this.bd)))
				{
					this.ItemInsertIndicator(null, null);
					this.hoverTimer.Stop();
					bc = false;
					bd = false;
					bf = false;
					be = false;
					dragHoverGroup = null;
				}

				// Edge scrolling starts only while the timer is idle, so repeated drag-over events
				// do not restart its interval; the item mark is removed first because the content
				// is about to move.
				int tempScrollButton = GetScrollButton(mousePosition.X, mousePosition.Y);
				if (tempScrollButton == 2)
				{
					if (!this.hoverTimer.Enabled)
					{
						ItemInsertIndicator(null, null);
						this.hoverTimer.Interval = 100;
						bf = true;
						bc = true;
						this.hoverTimer.Start();
					}
				}
				else if (tempScrollButton == 1)
				{
					if (!this.hoverTimer.Enabled)
					{
						ItemInsertIndicator(null, null);
						this.hoverTimer.Interval = 100;
						be = true;
						bc = true;
						this.hoverTimer.Start();
					}
				}
				else if (this.hoverTimer.Enabled)
				{
					bc = false;
					bd = false;
					bf = false;
					be = false;
					this.hoverTimer.Stop();
				}

				// With no item under the pointer, the last item becomes the target only when the
				// pointer is past its bottom (vertical) or its right edge (horizontal), which
				// allows a drop at the end; short of that there is no target.
				ButtonBarItem tempButtonBarItem = this.GetItemIncludeNoSpacesOverride(mousePosition.X, mousePosition.Y);
				ButtonBarItem lastItem = LastParentBarItem(this.selectedGroup);
				if (tempButtonBarItem == null && lastItem != null)
				{
					/// set the last item as the temp button bar item
					tempButtonBarItem = lastItem;

					if (this.orientation == ButtonBarOrientation.Vertical)
					{
						if (mousePosition.Y < tempButtonBarItem.GetRectangle_Large().Bottom)
							tempButtonBarItem = null;
					}
					else
					{
						Rectangle itemRect = tempButtonBarItem.GetRectangle_Large();
						int pos = itemRect.Right;
						if (this.selectedGroup.View == ButtonBarView.SmallIcons)
						{
							Rectangle r2 = tempButtonBarItem.GetDropLineRectangle();
							pos = r2.Right;
						}
						if (mousePosition.X < pos)
							tempButtonBarItem = null;
					}
				}
				graphics = this.CreateGraphics();
				// The header of selectedGroup stays highlighted while the pointer is over its items, redrawn
				// only when highlightedGroupIndex differs.
				if (this.highlightedGroupIndex != this.selectedGroup.similarGroupIndex)
				{
					GroupInsertIndicator(graphics, this.selectedGroup);
				}

				if ((tempButtonBarItem != null) && (tempButtonBarItem != this.itemHit))
				{
					Rectangle itemRectangle = tempButtonBarItem.GetRectangle_Large();
					int bottomPositionY = itemRectangle.Bottom;

					// Small icons, or full-item selection, measure with the drop-line rectangle
					// rather than the large rectangle.
					if (this.selectedGroup.View == ButtonBarView.SmallIcons || this.selectionArea == Janus.Windows.ButtonBar.SelectionArea.FullItem)
					{
						Rectangle tempRect = tempButtonBarItem.GetDropLineRectangle();
						bottomPositionY = tempRect.Bottom;
					}
					if (this.dragStyle == DragStyle.InvertedRect)
					{
						if (tempButtonBarItem.similarItemIndex != this.highlightedItemIndex)
							ItemInsertIndicator(graphics, tempButtonBarItem);
					}
					else
					{
						// Items whose bottom lies beyond scrollArea's bottom, partly scrolled out of view,
						// get no line.
						if (bottomPositionY <= this.scrollArea.Bottom)
						{
							int index = tempButtonBarItem.similarItemIndex;
							// Dropping just before the item that follows the dragged one in the
							// same group would keep the order, so no line is drawn there unless
							// that item is the last one, where the after-last position still
							// applies.
							if (!(index == this.itemHit.similarItemIndex + 1 && this.selectedGroup == this.itemHit.items.Owner))
							{
								// On the last item, the pointer's half decides: the first half
								// places the line before it, the second half after it (cg). For
								// example, a drop rectangle from 100 to 140 gives halfHeight 20,
								// so Y 115 goes before and Y 125 after.
								if (tempButtonBarItem == lastItem)
								{
									if (orientation == ButtonBarOrientation.Vertical)
									{
										int halfHeight;
										halfHeight = (bottomPositionY - tempButtonBarItem.GetDropLineRectangle().Top) / 2;
										if (mousePosition.Y <= tempButtonBarItem.GetDropLineRectangle().Top + halfHeight)
										{
											cg = false;
											AreaDropIndicator(graphics, index);
										}
										else
										{
											cg = true;
											AreaDropIndicator(graphics, index);
										}

									}
									else
									{
										int halfSideWidth;
										Rectangle dropRect = tempButtonBarItem.GetDropLineRectangle();
										halfSideWidth = dropRect.Width / 2;
										if (mousePosition.X <= tempButtonBarItem.GetDropLineRectangle().Left + halfSideWidth)
										{
											cg = false;
											AreaDropIndicator(graphics, index);
										}
										else
										{
											cg = true;
											AreaDropIndicator(graphics, index);
										}
									}
								}
								else
								{
									cg = false;
									AreaDropIndicator(graphics, index);
								}
							}
							else
							{
								if (tempButtonBarItem.similarItemIndex == lastItem.similarItemIndex)
								{
									cg = true;
									AreaDropIndicator(graphics, index);
								}
								else if (dropLinePosition != -1)
								{
									this.AreaDropIndicator(graphics, -1);
								}
							}
						}
					}
				}
				else
				{
					// With no target item: when there are no items, the line goes at the start
					// through DrawInsertIndicator_SmallIcons with 0; otherwise the Standard style
					// erases the line and the InvertedRect style removes the highlight.
					if (lastItem == null)
						this.DrawInsertIndicator_SmallIcons(graphics, 0, false);
					else if (this.DragStyle == DragStyle.Standard)
						this.AreaDropIndicator(graphics, -1);
					if (this.DragStyle == DragStyle.InvertedRect)
					{
						ItemInsertIndicator(graphics, null);
					}
				}
				graphics.Dispose();
			}
			else
			{
				if (this.highlightedGroupIndex != -1)
				{
					GroupInsertIndicator(null, null);
				}
			}
		}

		/// <summary>
		/// Returns true once the pointer leaves a box twice the system drag size, centred on mouseDownLocation, so
		/// small jitter after a press does not start a drag. For example, with DragSize 4x4 and mouseDownLocation
		/// (50,50) the box covers 46 to 53 on each axis, so moving to (54,50) returns true.
		/// </summary>
		private bool CheckStartDrag(int cursorX, int cursorY)
		{
			Size dragSize = SystemInformation.DragSize;
			/// Create a rectangle using the DragSize, with the mousedown position as the center.
			Rectangle dragRect = new Rectangle(this.mouseDownLocation.X - dragSize.Width, this.mouseDownLocation.Y - dragSize.Height, dragSize.Width * 2, dragSize.Height * 2);
			if (!dragRect.Contains(cursorX, cursorY))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Summary description for OnDragEnter.
		/// </summary>
		protected override void OnDragEnter(System.Windows.Forms.DragEventArgs e)
		{
			// Every drag entering the control is accepted as a move.
			e.Effect = DragDropEffects.Move;
			base.OnDragEnter(e);
		}
		#endregion Events		
	}
}
