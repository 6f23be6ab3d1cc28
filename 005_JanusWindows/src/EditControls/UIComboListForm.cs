/*
 * Shows a combo box's item list as a borderless popup window, then measures, paints and hit-tests
 * the items and maps mouse and key input to a hover item. ShowCombobox sizes the form with
 * AdjustFormHeight, detaches it from its parent, places it on the virtual screen and shows it;
 * DoClose reverses this and reports back to the owning combo box. Painting and hit-testing share
 * one height rule per item and share state: _thumbPosition (first visible item) and _LastIndex
 * (last painted item). TopItemIndex keeps the scroll bar on AistantForm in step with
 * _thumbPosition. UIColorHelper derives drop-down colours from system colours for a visual style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.EditControls
{
	/// <exclude />
	internal class UIComboListForm : DropDownFormBase
	{
		private ImageList _ImageList;
		private int _VisibleItemCount;
		private UIComboBoxItemCollection _Items;
		private StringFormat _StringFormat;
		private int _TextIndent;
		private int _LastIndex;
		private bool _AutomaticColor;
		private bool _ShowItemToolTips;
		internal DropDownAnimation ComboAnimateStyles;
		protected UIComboBoxBase Parent2;
		private IntPtr Root;
		internal bool CloseFormFlag;
		private int _thumbPosition;
		private int _lastMouseMoveY;
		private UIComboBoxItem _selectedItem = null;
		private UIFormatStyle _Style;
		private UIFormatStyle _SelectedStyle;

		// Methods
		protected override CreateParams CreateParams
		{
			get
			{
				// The base parameters are kept, but the parent is cleared and fixed window style
				// and extended style values replace the inherited ones.
				CreateParams createParams = base.CreateParams;
				createParams.Parent = IntPtr.Zero;
				createParams.Style = 1107296256;
				createParams.ExStyle = 136;
				return createParams;
			}
		}
		protected override void WndProc(ref Message m)
		{
			// Either of these two messages closes the list with DoClose(true) before the message
			// gets its normal handling.
			if (m.Msg == 31 || m.Msg == 28)
			{
				this.DoClose(true);
				base.WndProc(ref m);
			}
			else
			{
				if (m.Msg == 33)
				{
					// Don't activate on click event
					base.WndProc(ref m);
					m.Result = (IntPtr)3;
				}
				else
				{
					base.WndProc(ref m);
				}
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{

			// Clicks inside the item area get normal handling; selection then happens on mouse up.
			if (this.ListBounds.Contains(e.X, e.Y))
			{
				base.OnMouseDown(e);
				return;
			}

			// Forward the message to the child.
			Point p = new Point(e.X, e.Y);
			Control child = base.GetChildAtPoint(p);

			// A click over the assistant form is converted from this form's client coordinates to
			// screen and then to the child's client coordinates, so the child gets positions in
			// its own space.
			if (child == this.AistantForm)
			{
				p = PointToScreen(p);
				p = child.PointToClient(p);

				((UIComboListAssistantForm)child).IComboListForm_MouseDown(e, p.X, p.Y);
			}
			else
			{
				// Any other click outside the list closes the popup, passing true as the select
				// flag.
				base.OnMouseDown(e);
				this.DoClose(true);
			}
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private void OnPopupMouseDown(object sender, MouseEventArgs e)
		{
			if (this.IsPopupVisible)
				base.Capture = true;
		}

		#region Properties
		public ImageList ImageList
		{
			get { return _ImageList; }
			set
			{
				if (value != _ImageList)
				{
					_ImageList = value;
				}
			}
		}
		public int DropDownListVisibleItemCount
		{
			get { return _VisibleItemCount; }
			set { _VisibleItemCount = value; }
		}

		public UIComboBoxItemCollection Items
		{
			get { return _Items; }
			set
			{
				if (value != _Items)
				{
					_Items = value;
				}
			}
		}
		public StringFormat TextStringFormat
		{
			get
			{
				if (_StringFormat == null)
				{
					// Created once on first use, and later calls return the same object. The
					// right-to-left flag is read only then, so later RightToLeft changes do not
					// reach it. The per-item drawing code changes LineAlignment on this shared
					// object.
					_StringFormat = (StringFormat)StringFormat.GenericDefault.Clone();
					_StringFormat.Alignment = StringAlignment.Near;
					_StringFormat.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
					_StringFormat.LineAlignment = StringAlignment.Center;
					if (RightToLeft == RightToLeft.Yes)
						_StringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				}
				return _StringFormat;
			}
		}
		public int TextIndent
		{
			get { return _TextIndent; }
			set { _TextIndent = value; }
		}
		#endregion

		/// <summary>
		/// 设置该window的高度使得能够显示所有的列表项。
		/// </summary>
		protected void AdjustFormHeight(int minWidth)
		{
			// With no items the form is one line tall: the font height, or the image height plus 2
			// when an image is taller. For example, font 13 and image 16 give 18, so Height
			// becomes 20.
			if (Items == null || Items.Count == 0)
			{
				int height = this.FontHeight;
				if (ImageList != null)
				{
					if (ImageList.ImageSize.Height > height)
						height = ImageList.ImageSize.Height + 2;
				}

				Height = height + 2;

				InvalidateScrollBar(false);
				return;
			}

			Graphics g = this.CreateGraphics();
			g.PageUnit = GraphicsUnit.Pixel;

			int totalHeight = 0;
			int formWidth = 0;
			int formatCount = 0;
			// Each row is at least the font height plus 2. The same rule appears in CalcItemPos
			// and DrawListItem, and all three must agree or hit-testing drifts from what is drawn.
			int defaultItemHeight = (int)Font.GetHeight(g) + 2;//字体高度
			foreach (UIComboBoxItem item in Items)
			{
				// Divider items add no width or height here and are not counted in formatCount.
				if (item.DividerLine)
				{
					continue;
				}

				formatCount++;
				int tmpWidth = 2;
				int itemHeight = 2;

				Image itemImage = item.GetActualImage(ImageList);

				if (itemImage != null)
				{
					tmpWidth += itemImage.Width + 6;
					itemHeight += itemImage.Height + 2;
				}

				if (item.Text.Length > 0)
				{
					// Passing a width of 0 to MeasureString leaves the layout width unlimited, so
					// the result is the text's full single-line width.
					tmpWidth += (int)g.MeasureString(item.Text, this.Font, 0, this.TextStringFormat).Width + 2;
				}

				if (item.IndentLevel > 0)
				{
					tmpWidth += item.IndentLevel * this.TextIndent;
				}

				if (tmpWidth > formWidth)
					formWidth = tmpWidth;

				if (itemHeight < defaultItemHeight)
					itemHeight = defaultItemHeight;

				// Only the first DropDownListVisibleItemCount non-divider rows add to the height.
				// With a count of 8 and rows of 15 pixels, the height is 8*15+2 = 122, whatever
				// the total item count.
				if (formatCount <= DropDownListVisibleItemCount)
					totalHeight += itemHeight;
			}

			formWidth += 2;
			totalHeight += 2;

			// This compares against Items.Count, which includes dividers. When more items exist
			// than fit, the width grows by the system scroll bar width.
			if (Items.Count > DropDownListVisibleItemCount)
				formWidth += SystemInformation.VerticalScrollBarWidth;

			if (formWidth < minWidth)
				formWidth = minWidth;

			g.Dispose();
			g = null;

			Size = new Size(formWidth, totalHeight);

			if (Items.Count > DropDownListVisibleItemCount)
			{
				// The scroll range covers every item index, the page size is the visible count,
				// and the thumb starts at the current top item.
				ConfigureScrollBar(0, Items.Count - 1, DropDownListVisibleItemCount, _thumbPosition);
				InvalidateScrollBar(true);
			}
			else
				InvalidateScrollBar(false);
		}

		/// <summary>
		/// (鼠标点击或者移动）产生的y求出控件所在的区域，用于改变选择的列表项
		/// Calculates the item position where x,y corresponds.
		/// </summary>
		/// <returns>Index of the item at the point, or -1 if there is none.</returns>
		private int CalcItemPos(MouseButtons mouseButtons, int x, int y)
		{
			// Returns an item index for a point in client coordinates. Points above or below the
			// list give the neighbouring item just outside the visible rows, so dragging past an
			// edge steps the list one item at a time.
			Rectangle bounds = this.ListBounds;

			int i = 0;

			// Beyond boundaries?
			if (_Items == null || !bounds.Contains(x, y) && mouseButtons == MouseButtons.None)
				return -1;

			// Walk through items and return index if inside the rect
			// 如果y比矩阵的顶端还小
			if (y < bounds.Top)
			{
				// Above the list the result is the item before the top one, and stays 0 once the
				// top is reached.
				i = _thumbPosition - 1;
				if (i < 0)
				{
					i = 0;
				}
				return i;
			}

			if (y > bounds.Bottom)
			{
				// _LastIndex is written by DrawListItem, so this result reflects the last paint.
				// It is one past the last drawn item, clamped to the final index.
				i = _LastIndex + 1;
				if (i > Items.Count - 1)
					i = Items.Count - 1;
				return i;
			}

			Graphics graphics = CreateGraphics();
			graphics.PageUnit = GraphicsUnit.Pixel;
			int defaultItemHeight = (int)Font.GetHeight(graphics) + 2;
			graphics.Dispose();
			graphics = null;
			int top = bounds.Top;
			//按照y然后定位到对应的列表项
			for (int j = _thumbPosition; j < _Items.Count; j++)
			{
				UIComboBoxItem item = (UIComboBoxItem)_Items[j];
				// Dividers take no vertical space in this walk, matching how DrawListItem advances
				// top.
				if (item.DividerLine) continue;

				int itemHeight = 2;
				Image itemImage = item.GetActualImage(this.ImageList);
				if (itemImage != null)
				{
					itemHeight += itemImage.Height + 2;
				}
				if (defaultItemHeight > itemHeight)
					itemHeight = defaultItemHeight;

				if (y >= top && y < top + itemHeight)
				{
					return j;
				}
				else
				{
					// Or move to next item rect position
					top += (int)itemHeight;
					if (top > bounds.Bottom)
						break;
				}
			}
			// A point below the last row in the walk falls back to the last painted item.
			return _LastIndex;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			//鼠标放开的时候，判断是否点击的区域在forme以内。
			if ((int)e.Button == (int)MouseButtons.Left)
				DoClose(!this.ListBounds.Contains(e.X, e.Y));
		}
		internal bool AutomaticColor
		{
			get { return _AutomaticColor; }
			set
			{
				if (_AutomaticColor != value)
				{
					_AutomaticColor = value;
					base.Invalidate();
				}
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			this.DrawListItem(e.Graphics, e.ClipRectangle);
			PaintHandler paintHandler = null;
			base.PaintScrollBar(e.Graphics, paintHandler);
		}

		//Handles drawing all the items
		private void DrawListItem(Graphics g, Rectangle clipRectangle)
		{
			// Works on a copy of Style, which is released with Free once the drawing is done.
			UIFormatStyle style = new UIFormatStyle(Style);
			System.Drawing.Brush backBrush = style.GetDrawingBackBrush(this.ListBounds);

			// When the style supplies no background brush, the list is filled with ListBackColor.
			// Otherwise the style's own background drawing is used.
			if (backBrush == null)
			{
				backBrush = new SolidBrush(this.ListBackColor);
				g.FillRectangle(backBrush, this.ListBounds);
				backBrush.Dispose();
				backBrush = null;
			}
			else
			{
				DrawingHelper.DrawStyleBackground(g, style, clipRectangle, this.ListBounds);
			}

			if (this.Items != null && this.Items.Count > 0)
			{
				Rectangle bounds = this.ListBounds;
				int top = bounds.Top;
				int defaultItemHeight = (int)Font.GetHeight(g) + 2;
				// Drawing starts at the scroll top item. _LastIndex ends as the last non-divider
				// item drawn, which CalcItemPos and HoverItem then rely on.
				for (int i = this._thumbPosition; i < _Items.Count; i++)
				{

					UIComboBoxItem item = (UIComboBoxItem)Items[i];
					int indentLeft = bounds.Left + item.IndentLevel * this.TextIndent;
					// Get text bounds

					if (item.DividerLine)
					{
						Pen pen = new Pen(Color.Gray);
						// A divider is drawn as two gray lines just above the current row top, and
						// top is not advanced, so it overlaps the bottom of the previous row.
						g.DrawLine(pen, indentLeft, top - 3, bounds.Right, top - 3);
						g.DrawLine(pen, indentLeft, top - 1, bounds.Right, top - 1);
						pen.Dispose();
						pen = null;

					}
					else
					{
						_LastIndex = i;
						int itemHeight = 2;
						Image itemImage = item.GetActualImage(this.ImageList);
						if (itemImage != null)
						{
							itemHeight += itemImage.Size.Height + 2;
						}
						if (defaultItemHeight > itemHeight)
							itemHeight = defaultItemHeight;


						Rectangle tempRect = new Rectangle(indentLeft, top, bounds.Width - indentLeft, itemHeight);
						this.DrawListItem(g, item, tempRect, clipRectangle, style);
					    top += (int)itemHeight;
						// Stops once the next row would start at or below the list bottom. The
						// last drawn row can be cut off.
						if (top >= bounds.Bottom)
							break;
					}

				}
			}
			style.Free();
			this.FreeStyles();
		}
		private void FreeStyles()
		{
			// Both shared styles are released after every full paint. The getters hand back the
			// same objects, so the next paint uses them again.
			SelectedStyle.Free();
			Style.Free();
		}

		//Handles drawing one item
		private void DrawListItem(Graphics g, UIComboBoxItem item, Rectangle bounds, Rectangle clipRectangle, UIFormatStyle baseFormatStyle)
		{

			#region prepare用来绘画是所需的各种信息

			// The item's own format style is merged over the list style. For the hover item,
			// SelectedStyle is merged on top of that.
			UIFormatStyle formatStyle = baseFormatStyle.GetMergedStyle(item.FormatStyle);
			Brush drawBrush = null;
			bool foreBrushFlag = false;
			if (item == HoverItem)
			{
				formatStyle = formatStyle.GetMergedStyle(SelectedStyle);
				Brush selectBackBrush = formatStyle.GetDrawingBackBrush(bounds);

				if (selectBackBrush == null)
				{
					// With no selected background brush, the hover row falls back to the system
					// highlight brush, and its text to the HighlightText brush.
					g.FillRectangle(SystemBrushes.Highlight, bounds);
				}
				else
				{
					DrawingHelper.DrawStyleBackground(g, formatStyle, clipRectangle, bounds);
				}
				drawBrush = formatStyle.ForeBrush;
				if (drawBrush == null)
					drawBrush = SystemBrushes.HighlightText;
			}
			else
			{
				DrawingHelper.DrawStyleBackground(g, formatStyle, clipRectangle, bounds);

				drawBrush = formatStyle.ForeBrush;
				if (drawBrush == null)
				{
					drawBrush = new SolidBrush(this.ForeColor);
					// Only a brush created here is marked for disposal at the end. Brushes taken
					// from the style or SystemBrushes are not disposed by this method.
					foreBrushFlag = true;
				}
			}

			Image itemImage = item.GetActualImage(this.ImageList);
			int itemImageIndex = item.GetActualImageIndex(this.ImageList);


			#endregion

			#region 用来画一个列表项，包含字体和图片

			Font format = null;
			// Items without their own font object, or any item while ShowItemToolTips is false,
			// are drawn in the style's font through the shared image-and-text helper.
			if (item.fontObject == null || !_ShowItemToolTips)
			{

				format = formatStyle.GetDrawingFont(this.Font);
				DrawingHelper.DrawImageAndText(
					g,
					drawBrush,
					item.Text,
					itemImage,
					itemImageIndex,
					ImageList,
					bounds,
					ImageHorizontalAlignment.BeforeText,
					ImageVerticalAlignment.Center,
					this.TextStringFormat,
					format,
					this.RightToLeft == RightToLeft.Yes,
					true,
					Color.Empty);

			}
			else
			{
				// The first style the item's font object supports, checked in the order Regular,
				// Bold, Italic, is worked out once and cached on the item through the
				// doneSomething flag.
				if (!item.doneSomething)
				{
					if (!item.fontObject.IsStyleAvailable(FontStyle.Regular))
					{
						if (!item.fontObject.IsStyleAvailable(FontStyle.Bold))
							item.fontStyle = FontStyle.Italic;
						else
							item.fontStyle = FontStyle.Bold;
					}
					else
						item.fontStyle = FontStyle.Regular;

					item.doneSomething = true;
				}
				format = new Font(item.fontObject, this.Font.Size, item.fontStyle);

				// If the item font is taller than the row plus 2, the font is rebuilt 2 points
				// smaller and the text is aligned to the top. Otherwise it is centred. This
				// changes the shared TextStringFormat for every later row.
				if ((int)(format.GetHeight()) > bounds.Height + 2)
				{
					format.Dispose();
					format = null;
					format = new Font(item.fontObject, this.Font.Size - 2, item.fontStyle);
					this.TextStringFormat.LineAlignment = StringAlignment.Near;
				}
				else
				{
					this.TextStringFormat.LineAlignment = StringAlignment.Center;
				}

				Win32Methods.LOGFONT mylogFont = new Win32Methods.LOGFONT();
				format.ToLogFont(mylogFont);

				// When the log font reports a quality value of 2, the item text is drawn in the
				// control's font family 3 points smaller. The sample string is then drawn in the
				// item's own font, moved right by the width that text took.
				if (mylogFont.lfQuality == 2)
				{
					Font tmpFont = new Font(this.Font.FontFamily, this.Font.Size - 3);
					int _Wid = (int)g.MeasureString(item.Text, tmpFont, 0, this.TextStringFormat).Width + 2;

					DrawingHelper.DrawImageAndText(g,
						drawBrush,
						item.Text,
						itemImage,
						itemImageIndex,
						ImageList,
						bounds,
						ImageHorizontalAlignment.BeforeText,
						ImageVerticalAlignment.Center,
						this.TextStringFormat,
						tmpFont,
								this.RightToLeft == RightToLeft.Yes,
						true,
						Color.Empty);

					tmpFont.Dispose();
					tmpFont = null;

					bounds.X = bounds.X + _Wid;
					bounds.Width = bounds.Width - _Wid;
					g.DrawString("AbCdEfGhIj",
						format,
						drawBrush,
						bounds,
						this.TextStringFormat);
				}
				else
				{
					DrawingHelper.DrawImageAndText(g,
						drawBrush,
						item.Text,
						itemImage,
						itemImageIndex,
						ImageList,
						bounds,
						ImageHorizontalAlignment.BeforeText,
						ImageVerticalAlignment.Center,
						this.TextStringFormat,
						format,
						this.RightToLeft == RightToLeft.Yes,
						true,
						Color.Empty);

				}
				// The per-item font is always disposed here. In the first branch, the font comes
				// from the style and is not disposed.
				format.Dispose();
				format = null;
			}
			#endregion

			formatStyle.Free();

			if (foreBrushFlag)
			{
				drawBrush.Dispose();
				drawBrush = null;
			}
		}




		internal void ShowCombobox(Rectangle rect, UIComboBoxBase parent)
		{
			// Sizing comes first so the placement checks below use the final width and height. The
			// form is never narrower than the combo rectangle.
			Cursor = Cursors.Arrow;
			Parent2 = parent;

			Width = rect.Width;
			AdjustFormHeight(rect.Width);
			// Re-parent to the desktop so the form won't be clipped
			Root = Win32Methods.SetParent(Handle, IntPtr.Zero);

			// The list opens one pixel below the combo and is shifted left when it would pass the
			// right edge of the virtual screen, then clamped to its left edge.
			Point rootPoint = new Point(rect.X, rect.Bottom + 1);
			Rectangle screenSize = SystemInformation.VirtualScreen;

			if (rootPoint.X + Width > screenSize.Right)
			{
				rootPoint.X = screenSize.Right - Width;
			}

			if (rootPoint.X < screenSize.Left)
				rootPoint.X = SystemInformation.VirtualScreen.Left;

			if (rootPoint.Y + Height > screenSize.Bottom)
			{
				// When the list would pass the bottom edge, it opens above the combo if more space
				// lies above than below, and is shortened to fit if it still reaches past the top.
				// Otherwise it stays below and is shortened to the space left.
				if (rect.Y > screenSize.Bottom - rect.Bottom)
				{
					rootPoint.Y = rect.Y - Height;
					if (rootPoint.Y < SystemInformation.VirtualScreen.Top)
					{
						rootPoint.Y = SystemInformation.VirtualScreen.Top;
						Height = rect.Y - SystemInformation.VirtualScreen.Top;
					}
				}
				else
					Height = screenSize.Bottom - rect.Bottom;
			}

			this.Location = rootPoint;

			SetPopupVisible(true);
			Win32Methods.ShowWindow(Handle, 4);
			AistantForm.DoAnimate();
		}

		internal void DoClose(bool select)
		{
			// Closing an already hidden popup does nothing, so calling it again is harmless and
			// the owner is notified only once.
			if (!IsPopupVisible)
				return;

			SetPopupVisible(false);
			Win32Methods.ShowWindow(Handle, 0);
			Win32Methods.SetParent(Handle, Root);
			base.Capture = false;
			// Parent2 is cleared after the callback, so each ShowCombobox call gets exactly one
			// close-up notification.
			Root = IntPtr.Zero;
			if (this.Parent2 != null)
			{
				this.Parent2.IComboListFormCloseUp(select);
				this.Parent2 = null;
			}
		}
		protected int TopItemIndex
		{
			get { return _thumbPosition; }
			set
			{
				// The top index is clamped to 0 through Items.Count minus the visible count. For
				// example, 20 items and 8 visible allow at most 12, so 15 becomes 12. A list
				// shorter than the page gives 0.
				if (Items == null)
					value = 0;
				else if (value > ( Items.Count - DropDownListVisibleItemCount ))
					value = Items.Count - DropDownListVisibleItemCount;

				if (value < 0)
					value = 0;
				if (value != _thumbPosition)
				{
					_thumbPosition = value;
					// The scroll bar is updated only when the value actually changes. This avoids
					// a loop when the change comes from the scroll bar itself.
					this.AistantForm.ScrollBar_ValueChanging(_thumbPosition);
					base.Invalidate();
				}
			}
		}

		protected internal override void IComboListAssistantForm_ScrollChanged(int NewPosition)
		{
			int i = NewPosition;
			// Both handled codes copy the assistant form's thumb position into TopItemIndex. Any
			// other code is ignored.
			switch (i)
			{
				case 0:
					{
						this.TopItemIndex = this.AistantForm.ThumbPosition;
						break;
					}

				case 1:
					{
						this.TopItemIndex = this.AistantForm.ThumbPosition;
						break;
					}

				default:
					return;
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			//如果是鼠标移动的时候，坐标位置有变动
			if (e.Y != this._lastMouseMoveY)
			{
				int _itemIndex = this.CalcItemPos(e.Button, e.X, e.Y);

				if (_itemIndex != -1)
				{
					if (this.Items.Count > 0)
					{
						this.HoverItem = (UIComboBoxItem)Items[_itemIndex];

						this._lastMouseMoveY = e.Y;
					}
				}
			}
		}
		public UIComboBoxItem HoverItem
		{
			get { return this._selectedItem; }
			set
			{
				if (value != this._selectedItem)
				{
					this._selectedItem = value;
					// Setting a hover item outside the painted range scrolls it into view. An item
					// before the top becomes the top. An item past _LastIndex becomes the last
					// visible row: with index 10 and 8 visible, the top becomes 3.
					if (_selectedItem != null)//当鼠标移动的时候，需要移动列表框里面的项到最后一项的时候
					{
						int index = Items.IndexOf(_selectedItem);
						if (index < this._thumbPosition)
						{
							this.TopItemIndex = index;
						}
						else if (index > this._LastIndex)
						{
							this.TopItemIndex = index - (DropDownListVisibleItemCount - 1);
						}
					}

					base.Invalidate();
				}
			}
		}


		private void SelectItem(int itemIndex)
		{
			// Check existance
			if (Items == null)
				return;

			// Adjust boundaries
			if (itemIndex < 0)
				itemIndex = 0;
			// Indexes are clamped into range. With an empty list, Items.Count - 1 is -1, and the
			// check below then skips the assignment.
			if (itemIndex > ( Items.Count - 1 ))
				itemIndex = Items.Count - 1;

			if (itemIndex != -1 && Items.Count > 0)
			{
				HoverItem = Items[itemIndex];
			}
		}


		internal virtual bool ProcessKey(Keys key)
		{
			// Returns true for keys the popup consumes, including Left and Right, which are
			// swallowed without effect. Returns false so other keys go on to their usual handling.
			int index = -1;

			switch (key)
			{
				case Keys.PageUp:
					if (HoverItem == null)
						index = 0;
					else
						index = Items.IndexOf(_selectedItem) - 7;		// Page up
					SelectItem(index);
					return true;

				case Keys.PageDown:
					if (HoverItem == null)
						index = 0;
					else
						index = Items.IndexOf(this._selectedItem) + 7;		// Page down
					SelectItem(index);
					return true;

				case Keys.Down:
					index = Items.IndexOf(this._selectedItem) + 1;
					SelectItem(index);
					return true;

				case Keys.Up:
					index = Items.IndexOf(this._selectedItem) - 1;
					SelectItem(index);
					return true;

				case Keys.Home:
					SelectItem(0);
					return true;

				case Keys.End:
					if (Items == null)
						return true;
					// Jump to ( last item + 1 ) => Select the last item
					SelectItem(Items.Count);
					return true;

				case Keys.Enter:
				case Keys.F4:
				case Keys.Alt | Keys.Up:
					if (!IsPopupVisible)
						return true;
					// Enter, F4 and Alt+Up close with select set to false. Escape passes true.
					DoClose(false);
					return true;

				case Keys.Escape:
					if (!IsPopupVisible)
						return true;
					DoClose(true);
					return true;

				case Keys.Left:
				case Keys.Right:
					return true;
			}
			return false;
		}
		internal UIFormatStyle Style
		{
			get
			{
				if (_Style == null)
				{
					// The default list style is window background with control text colour, built
					// on first access and then reused.
					_Style = new UIFormatStyle();
					_Style.BackColor = SystemColors.Window;
					this.Style.ForeColor = System.Drawing.SystemColors.ControlText;
				}
				return this._Style;
			}
			set
			{
				this._Style = value;
			}
		}

		internal UIFormatStyle SelectedStyle
		{
			get
			{
				if (this._SelectedStyle == null)
				{
					// The default hover style uses the system highlight colours.
					this._SelectedStyle = new UIFormatStyle();
					this._SelectedStyle.BackColor = SystemColors.Highlight;
					this._SelectedStyle.ForeColor = SystemColors.HighlightText;
				}
				return this._SelectedStyle;
			}
			set
			{
				this._SelectedStyle = value;
			}
		}

		public bool ShowItemToolTips
		{
			get { return this._ShowItemToolTips; }
			set { this._ShowItemToolTips = value; }
		}
	}

	/// <summary>
	/// Holds an item rectangle together with flags for which part of an item a point lies on.
	/// Contains tests only the rectangle and ignores the flags.
	/// </summary>
	internal struct ItemPos
	{
		// Fields
		public Rectangle bounds;
		public bool onImage;
		public bool onButton;
		public bool onText;
		public bool onGroup;

		// Methods
		public bool Contains(int x, int y)
		{
			return this.bounds.Contains(x, y);
		}
	};
	internal class UIColorHelper
	{
		public Color DropDownListBackColor;
		public Color ArrowOuterLine;
		public Color ArrowInnerLine;
		public Color ArrowBack;
		public Color ButtonBack;
		public void SetColors(VisualStyle style)
		{
			// Every colour is reset to Empty first, so a style not handled below leaves the
			// colours Empty.
			this.DropDownListBackColor = System.Drawing.Color.Empty;
			this.ArrowOuterLine = System.Drawing.Color.Empty;
			this.ArrowInnerLine = System.Drawing.Color.Empty;
			this.ArrowBack = System.Drawing.Color.Empty;
			this.ButtonBack = System.Drawing.Color.Empty;

			// Set basic colorings
			switch (style)
			{
				case VisualStyle.OfficeXP:
					this.DropDownListBackColor = DrawingHelper.GetColor(SystemColors.Control, SystemColors.Window, 0.85f);
					break;
				case VisualStyle.Office2003:
					this.DropDownListBackColor = DrawingHelper.GetColor(SystemColors.Control, SystemColors.Window, .25f);
					this.ButtonBack = SystemColors.Control;
					break;

				case VisualStyle.Standard:
					this.DropDownListBackColor = SystemColors.Control;
					break;
			}

			// Other values
			if (style != VisualStyle.Standard)
			{
				// Visual styles other than Standard also get arrow colours, built by blending
				// Control, Highlight and Window.
				Color buttonAndHighlightColor = DrawingHelper.GetColor(SystemColors.Control, SystemColors.Highlight, 0.1f);
				Color altButtonColor = DrawingHelper.GetColor(buttonAndHighlightColor, SystemColors.Window, 0.33f);
				// Brightness is the mean of R, G and B scaled to 0..1. For example, (204,204,204)
				// gives 0.8, below 0.85, so altButtonColor is used as is.
				float buttonColorBrightness = (altButtonColor.R + altButtonColor.G + altButtonColor.B) / 3f / 255f;
				if (buttonColorBrightness >= 0.85f)
				{
					// For a brighter colour, such as 0.9, darken is 0.45, and 1 - darken = 0.55 is
					// the blend factor passed with black before the result is blended toward the
					// window colour.
					float darken = buttonColorBrightness - 0.45f;
					this.ArrowOuterLine = DrawingHelper.GetColor(DrawingHelper.GetColor(buttonAndHighlightColor, Color.Black, 1f - darken), SystemColors.Window, 0.33f);
				}
				else
					this.ArrowOuterLine = altButtonColor;

				// Combine some colors
				this.ArrowBack = DrawingHelper.GetColor(DrawingHelper.GetColor(SystemColors.Control, SystemColors.Highlight, 0.8f), SystemColors.Window, 0.53f);
				this.ArrowInnerLine = DrawingHelper.GetColor(SystemColors.Highlight, SystemColors.Window, 0.5f);
			}
		}
	}
}
