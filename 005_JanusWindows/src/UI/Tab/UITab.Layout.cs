// The layout of the tab strip: each visible page's tab measured, laid in one scrolling row or in
// several rows, the scroll and close buttons placed, and the page area given what is left.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
	public partial class UITab
	{
		private const int TabPadding = 4;
		private const int ImageTextGap = 3;
		private const int ButtonSize = 16;

		/// <summary>
		/// Lays the tabs out again now.
		/// </summary>
		// The designer's page collection editor lays the strip out again under this name.
		internal void q()
		{
			UpdateLayout();
		}

		internal void UpdateLayout()
		{
			using (Graphics g = this.CreateGraphics())
				this.UpdateTabs(g);
		}

		// The size of a page's image on its tab: ImageSize when set, else the page's icon or image,
		// else the image list's size when the page takes its image from there.
		private Size GetTabImageSize(UITabPage page)
		{
			if (this.tabDisplay == TabDisplay.Text)
				return Size.Empty;
			if (page.Icon == null && GetImageToDraw(page) == null)
				return Size.Empty;
			if (!this.imageSize.IsEmpty)
				return this.imageSize;
			if (page.Icon != null)
				return new Size(16, 16);
			Image image = GetImageToDraw(page);
			return image.Size;
		}

		/// <summary>
		/// Measures a page's tab: Width runs along the strip (padding, image, gap, text, padding),
		/// Height across it. A set ItemSize gives the tab that size; the strip's depth (TabSpace)
		/// grows to the deepest tab.
		/// </summary>
		internal Size MeasureTab(Graphics g, UITabPage page)
		{
			Size image = GetTabImageSize(page);
			Size text = Size.Empty;
			if (this.tabDisplay != TabDisplay.Image && page.Text != null && page.Text.Length > 0)
			{
				using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
				{
					format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
					SizeF measured = g.MeasureString(page.Text, this.Font, PointF.Empty, format);
					text = new Size((int)Math.Ceiling(measured.Width), (int)Math.Ceiling(measured.Height));
				}
			}
			// A vertical strip with horizontal text stacks the image and text across the strip.
			if (!this.isHorizontal && this.horizontalText)
			{
				image = new Size(image.Height, image.Width);
				text = new Size(text.Height, text.Width);
			}
			int length = TabPadding * 2 + image.Width + text.Width;
			if (image.Width > 0 && text.Width > 0)
				length += ImageTextGap;
			int depth = Math.Max(image.Height, text.Height) + TabPadding + 2;
			if (!this.itemSize.IsEmpty)
			{
				if (this.itemSize.Width > 0 && (this.sizeMode == TabSizeMode.Fixed || length < this.itemSize.Width))
					length = this.itemSize.Width;
				if (this.itemSize.Height > 0)
					depth = this.itemSize.Height;
			}
			this.TabSpace = depth;
			page.imageIsDirty = false;
			return new Size(length, depth);
		}

		/// <summary>
		/// Builds the strip's elements for the current pages, alignment and scroll position, and
		/// gives the pages the area left beside the strip.
		/// </summary>
		internal void UpdateTabs(Graphics g)
		{
			bool ownGraphics = g == null;
			if (ownGraphics)
				g = this.CreateGraphics();
			try
			{
				this.isTabDirty = false;
				this.isHorizontal = this.alignment == TabStripAlignment.Top || this.alignment == TabStripAlignment.Bottom;
				this.SetHorizontalText(this.textOrientation == TextOrientation.Horizontal
					|| (this.textOrientation == TextOrientation.Default && this.isHorizontal), g);

				this.elements.Clear();
				this.tabRows = new ArrayList();
				this.scrollBackButton = null;
				this.scrollForwardButton = null;
				this.closeButton = null;
				this.hoverButton = null;

				Rectangle client = this.ClientRectangle;
				if (!this.showTabs || !this.HasVisibleTabs)
				{
					this.tabStripBounds = Rectangle.Empty;
					this.pageBounds = client;
					this.PlacePages();
					return;
				}

				ArrayList pages = new ArrayList();
				ArrayList lengths = new ArrayList();
				foreach (UITabPage page in this.TabPages)
				{
					if (!page.TabVisible)
						continue;
					pages.Add(page);
					lengths.Add(this.MeasureTab(g, page).Width);
				}
				int depth = this.TabSpace;
				int stripLength = Math.Max((this.isHorizontal ? client.Width : client.Height) - 2 * this.tabOffset, 0);
				int closeLength = this.showColseButton ? ButtonSize + 2 : 0;

				// Rows: one scrolling row, or as many rows as the tabs need.
				int available = stripLength - this.controlOffset - closeLength;
				ArrayList rowOf = new ArrayList();
				int rowCount = 1;
				if (this.multiLine)
				{
					int used = 0;
					for (int i = 0; i < pages.Count; i++)
					{
						int length = (int)lengths[i];
						if (used > 0 && used + length > available)
						{
							rowCount++;
							used = 0;
						}
						rowOf.Add(rowCount - 1);
						used += length;
					}
				}
				else
				{
					for (int i = 0; i < pages.Count; i++)
						rowOf.Add(0);
				}

				int total = 0;
				foreach (int length in lengths)
					total += length;
				bool scrolls = !this.multiLine && total > available;
				if (scrolls)
					available -= 2 * ButtonSize + 2;
				if (!scrolls || this.currentScrollTab < 0)
					this.currentScrollTab = scrolls ? Math.Max(this.currentScrollTab, 0) : 0;
				if (this.currentScrollTab > pages.Count - 1)
					this.currentScrollTab = pages.Count - 1;

				int stripDepth = depth * rowCount;
				switch (this.alignment)
				{
					case TabStripAlignment.Bottom:
						this.tabStripBounds = new Rectangle(client.X + this.tabOffset, client.Bottom - stripDepth, stripLength, stripDepth);
						this.pageBounds = Rectangle.FromLTRB(client.Left, client.Top, client.Right, this.tabStripBounds.Top);
						break;
					case TabStripAlignment.Left:
						this.tabStripBounds = new Rectangle(client.X, client.Y + this.tabOffset, stripDepth, stripLength);
						this.pageBounds = Rectangle.FromLTRB(this.tabStripBounds.Right, client.Top, client.Right, client.Bottom);
						break;
					case TabStripAlignment.Right:
						this.tabStripBounds = new Rectangle(client.Right - stripDepth, client.Y + this.tabOffset, stripDepth, stripLength);
						this.pageBounds = Rectangle.FromLTRB(client.Left, client.Top, this.tabStripBounds.Left, client.Bottom);
						break;
					default:
						this.tabStripBounds = new Rectangle(client.X + this.tabOffset, client.Y, stripLength, stripDepth);
						this.pageBounds = Rectangle.FromLTRB(client.Left, this.tabStripBounds.Bottom, client.Right, client.Bottom);
						break;
				}

				// The tabs, row by row; rows run from the outer edge to the page.
				for (int row = 0; row < rowCount; row++)
					this.tabRows.Add(new ArrayList());
				int[] position = new int[rowCount];
				int rowStart = this.controlOffset;
				if (scrolls)
				{
					for (int i = 0; i < this.currentScrollTab; i++)
						rowStart -= (int)lengths[i];
				}
				for (int row = 0; row < rowCount; row++)
					position[row] = rowStart;
				for (int i = 0; i < pages.Count; i++)
				{
					UITabPage page = (UITabPage)pages[i];
					int row = (int)rowOf[i];
					int length = (int)lengths[i];
					TabElement element = new TabElement(this, page, this.alignment);
					element.Row = row;
					element.Image = GetImageToDraw(page);
					element.Slanted = this.tabVisualStyle == TabVisualStyle.Office2003;
					element.OverlapsPrevious = element.Slanted && position[row] > rowStart;
					element.IsActive = page == this.selectedTab;
					this.SetElementBounds(element, position[row], row, rowCount, length, depth, page);
					if (scrolls)
						element.SetVisible(i >= this.currentScrollTab && position[row] < this.controlOffset + available);
					position[row] += length;
					((ArrayList)this.tabRows[row]).Add(element);
					this.elements.Add(element);
				}

				// Justified rows stretch their tabs to the row's end.
				if (this.multiLine && this.sizeMode == TabSizeMode.FillToRight)
				{
					for (int row = 0; row < rowCount; row++)
						this.FillRow((ArrayList)this.tabRows[row], available, rowCount, depth);
				}

				// The row of the selected tab goes next to the page.
				if (this.multiLine && this.selectedTab != null)
				{
					TabElement selected = this.elements.GetElement(this.selectedTab);
					if (selected != null && selected.Row != rowCount - 1)
						this.SolveTabPageSpacing(this.tabRows, selected.Row, this.isHorizontal);
				}

				// The buttons at the end of the strip, beside the outermost row.
				int end = stripLength;
				if (this.showColseButton)
				{
					end -= ButtonSize + 2;
					this.closeButton = this.CreateButton(end, depth);
					this.closeButton.SetHoverState(this.isCloseButtonHot);
					this.closeButton.UpdateButtonStyle(this.isCloseButtonPressed);
					this.UpdateCloseButton();
				}
				if (scrolls)
				{
					end -= 2 * ButtonSize;
					this.scrollBackButton = this.CreateButton(end, depth);
					this.scrollForwardButton = this.CreateButton(end + ButtonSize, depth);
					this.scrollBackButton.SetEnabled(this.currentScrollTab > 0);
					TabElement last = this.elements[this.elements.Count - 1];
					int lastEnd = this.isHorizontal ? last.Bounds.Right - this.tabStripBounds.Left : last.Bounds.Bottom - this.tabStripBounds.Top;
					this.scrollForwardButton.SetEnabled(lastEnd > this.controlOffset + available);
					this.scrollBackButton.SetHoverState(this.isBackButtonHot);
					this.scrollForwardButton.SetHoverState(this.isForwardButtonHot);
					this.scrollBackButton.UpdateButtonStyle(this.isBackButtonPressed);
					this.scrollForwardButton.UpdateButtonStyle(this.isForwardButtonPressed);
				}
				this.PlacePages();
			}
			finally
			{
				if (ownGraphics)
					g.Dispose();
			}
		}

		// The element's bounds at the given place along the strip and row, with its image first and
		// its text after along the tab.
		private void SetElementBounds(TabElement element, int along, int row, int rowCount, int length, int depth, UITabPage page)
		{
			Rectangle strip = this.tabStripBounds;
			Rectangle bounds;
			switch (this.alignment)
			{
				case TabStripAlignment.Bottom:
					bounds = new Rectangle(strip.X + along, strip.Bottom - (row + 1) * depth, length, depth);
					break;
				case TabStripAlignment.Left:
					bounds = new Rectangle(strip.X + row * depth, strip.Y + along, depth, length);
					break;
				case TabStripAlignment.Right:
					bounds = new Rectangle(strip.Right - (row + 1) * depth, strip.Y + along, depth, length);
					break;
				default:
					bounds = new Rectangle(strip.X + along, strip.Y + row * depth, length, depth);
					break;
			}
			element.Bounds = bounds;

			Size image = page != null ? GetTabImageSize(page) : Size.Empty;
			int imageLength = this.isHorizontal || !this.horizontalText ? image.Width : image.Height;
			int textStart = TabPadding + imageLength + (imageLength > 0 ? ImageTextGap : 0);
			if (this.isHorizontal)
			{
				element.ImageBounds = imageLength > 0 ? new Rectangle(bounds.X + TabPadding, bounds.Y, imageLength, bounds.Height) : Rectangle.Empty;
				element.TextBounds = this.tabDisplay == TabDisplay.Image ? Rectangle.Empty
					: Rectangle.FromLTRB(bounds.X + textStart, bounds.Y, bounds.Right - TabPadding, bounds.Bottom);
			}
			else
			{
				element.ImageBounds = imageLength > 0 ? new Rectangle(bounds.X, bounds.Y + TabPadding, bounds.Width, imageLength) : Rectangle.Empty;
				element.TextBounds = this.tabDisplay == TabDisplay.Image ? Rectangle.Empty
					: Rectangle.FromLTRB(bounds.X, bounds.Y + textStart, bounds.Right, bounds.Bottom - TabPadding);
			}
		}

		// Spreads the room left at a row's end over its tabs.
		private void FillRow(ArrayList row, int available, int rowCount, int depth)
		{
			if (row.Count == 0)
				return;
			int used = 0;
			foreach (TabElement element in row)
				used += this.isHorizontal ? element.Bounds.Width : element.Bounds.Height;
			int extra = available - used;
			if (extra <= 0)
				return;
			int along = this.controlOffset;
			for (int i = 0; i < row.Count; i++)
			{
				TabElement element = (TabElement)row[i];
				int length = (this.isHorizontal ? element.Bounds.Width : element.Bounds.Height) + extra / row.Count + (i < extra % row.Count ? 1 : 0);
				this.SetElementBounds(element, along, element.Row, rowCount, length, depth, element.TabPage);
				along += length;
			}
		}

		// A scroll or close button, square, centred across the outermost row.
		private TabElement CreateButton(int along, int depth)
		{
			TabElement button = new TabElement(this, null, this.alignment);
			Rectangle strip = this.tabStripBounds;
			int across = (depth - ButtonSize) / 2;
			switch (this.alignment)
			{
				case TabStripAlignment.Bottom:
					button.Bounds = new Rectangle(strip.X + along, strip.Bottom - depth + across, ButtonSize, ButtonSize);
					break;
				case TabStripAlignment.Left:
					button.Bounds = new Rectangle(strip.X + across, strip.Y + along, ButtonSize, ButtonSize);
					break;
				case TabStripAlignment.Right:
					button.Bounds = new Rectangle(strip.Right - depth + across, strip.Y + along, ButtonSize, ButtonSize);
					break;
				default:
					button.Bounds = new Rectangle(strip.X + along, strip.Y + across, ButtonSize, ButtonSize);
					break;
			}
			return button;
		}

		// Every page fills the page area, inside its border.
		private void PlacePages()
		{
			Rectangle bounds = this.pageBounds;
			if (this.pageBorder == PageBorder.All && this.showTabs)
				bounds.Inflate(-2, -2);
			if (bounds.Width < 0)
				bounds.Width = 0;
			if (bounds.Height < 0)
				bounds.Height = 0;
			foreach (UITabPage page in this.TabPages)
				page.Bounds = bounds;
		}
	}
}
