namespace Janus.Windows.UI.StatusBar
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class UIStatusBar
	{
		/// <summary>
		/// Lays the visible panels out from the left, each as wide as GetPanelWidth gives; Spring panels
		/// share what is left of the bar's width. A sizable parent form gets the resize grip at the right
		/// edge. Item and key-state panels place their image by their alignment and their text in the
		/// rest; a control panel's control takes the panel's bounds. OnPaint calls this while licensed
		/// (set by InvalidatePanel) is true, and it clears the flag.
		/// </summary>
		private void DrawLicense(Graphics g, StringFormat textFormat, UIFormatStyle defaultStyle)
		{
			int availableWidth = this.Width - 3;
			if (MustDrawGrip())
			{
				_resizeGrip = new Janus.Windows.UI.Internal.ControlItem();
				availableWidth -= 18;
			}
			else
			{
				_resizeGrip = null;
				availableWidth -= 3;
			}

			// Panels sit 5 pixels apart in the Standard look and 2 apart in the others.
			int spacing = this.VisualStyle == VisualStyle.Standard ? 5 : 2;
			Hashtable widths = new Hashtable();
			ArrayList springPanels = new ArrayList();
			int visibleCount = 0;
			foreach (UIStatusBarPanel panel in _panels)
			{
				if (!panel.Visible)
					continue;
				visibleCount++;
				int width = GetPanelWidth(g, panel, textFormat, defaultStyle);
				widths[panel] = width;
				availableWidth -= width;
				if (panel.AutoSize == StatusBarPanelAutoSize.Spring)
					springPanels.Add(panel);
			}

			if (visibleCount > 1)
				availableWidth -= spacing * (visibleCount - 1);
			if (availableWidth > 0 && springPanels.Count > 0)
			{
				// The first Spring panel also takes what the even share leaves over.
				int share = availableWidth / springPanels.Count;
				int remainder = availableWidth - share * springPanels.Count;
				foreach (UIStatusBarPanel panel in springPanels)
				{
					widths[panel] = (int)widths[panel] + share + remainder;
					remainder = 0;
				}
			}

			int top = 2;
			int height = Math.Max(this.ClientRectangle.Height - 4, 0);
			int pos = 3;
			foreach (UIStatusBarPanel panel in _panels)
			{
				if (!panel.Visible)
					continue;
				LayoutPanel(g, panel, textFormat, defaultStyle, new Rectangle(pos, top, (int)widths[panel], height));
				pos += (int)widths[panel] + spacing;
			}

			if (_resizeGrip != null)
				_resizeGrip.Bounds = new Rectangle(this.ClientRectangle.Right - 19, this.ClientRectangle.Top, 19, this.ClientRectangle.Height);
			licensed = false;
		}

		private void LayoutPanel(Graphics g, UIStatusBarPanel panel, StringFormat textFormat, UIFormatStyle defaultStyle, Rectangle bounds)
		{
			panel.bounds = bounds;
			if (panel.PanelType != StatusBarPanelType.Item && panel.PanelType != StatusBarPanelType.ToggleKeyState)
			{
				panel.imageRectangle = Rectangle.Empty;
				panel.textRectangle = Rectangle.Empty;
				if (panel.PanelType == StatusBarPanelType.ControlContainer && panel.Control != null)
				{
					panel.Control.Resize -= new EventHandler(ControlResize);
					panel.Control.Bounds = bounds;
					if (!this.Controls.Contains(panel.Control))
						this.Controls.Add(panel.Control);
					panel.Control.Resize += new EventHandler(ControlResize);
				}
				return;
			}

			Rectangle textRectangle = bounds;
			Rectangle imageRectangle = Rectangle.Empty;
			Size imageSize = GetDisplayIconSize(panel);
			if (!imageSize.IsEmpty)
			{
				string text = panel.GetText();
				switch (panel.Alignment)
				{
					case HorizontalAlignment.Left:
						imageRectangle = new Rectangle(bounds.X + 1, bounds.Y, imageSize.Width, bounds.Height);
						textRectangle.X += imageSize.Width;
						textRectangle.Width -= imageSize.Width;
						break;
					case HorizontalAlignment.Right:
						imageRectangle = new Rectangle(bounds.Right - imageSize.Width - 1, bounds.Y, imageSize.Width, bounds.Height);
						textRectangle.Width -= imageSize.Width;
						break;
					default:
						if (text.Length > 0)
						{
							// Image and text are centred together; the text follows the image.
							UIFormatStyle textStyle = defaultStyle.a(panel.FormatStyle);
							int textWidth = (int)g.MeasureString(text, textStyle.ctx(this.Font), 0, textFormat).Width + 2;
							textStyle.DisposeInternal();
							int start = bounds.X;
							if (bounds.Width > textWidth + imageSize.Width)
								start += (bounds.Width - textWidth - imageSize.Width) / 2;
							imageRectangle = new Rectangle(start, bounds.Y, imageSize.Width, bounds.Height);
							textRectangle.X = start + imageSize.Width;
							textRectangle.Width = bounds.Right - textRectangle.X;
						}
						else
							imageRectangle = new Rectangle(bounds.X + (bounds.Width - imageSize.Width) / 2, bounds.Y, imageSize.Width, bounds.Height);
						break;
				}
			}
			panel.imageRectangle = imageRectangle;
			panel.textRectangle = textRectangle;
		}
	}
}
