/*
 * Paints in a fixed order: stale toggle-key states are refreshed, then the background, then the
 * panels clipped away from the grip, and last the grip itself. OnPaint decides on every paint
 * whether to use theme painting. It creates themedPainter for that paint only and releases it at
 * the end. DrawPanel and the grip code check that field to choose themed or style-based drawing.
 */
namespace Janus.Windows.UI.StatusBar
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Security.Permissions;
	
	/// <summary>
	/// Represents a container for panels that display information.
	/// </summary>
	partial class UIStatusBar : System.Windows.Forms.Control, Janus.Windows.UI.Internal.IFormatStyleOwner, System.Windows.Forms.IMessageFilter
	{
		/// <summary>
		/// Returns whether an image was drawn, which DrawPanel uses to switch centered text to near
		/// alignment.
		/// </summary>
		private bool DrawImage(Graphics g, UIStatusBarPanel panel, Color fadedColor)
		{
			Rectangle imageRectangle = panel.imageRectangle;

			//it is up to user to ensure the control is big enough for images
			Size iconSize = this.GetDisplayIconSize(panel);
			// Centers the icon in the image rectangle. Example: a 40x20 rectangle at x 100 with a 16x16 icon gives
			// x 112, y moved down by 2, and size 16x16.
			imageRectangle.X += (imageRectangle.Width - iconSize.Width) / 2;
			imageRectangle.Y += (imageRectangle.Height - iconSize.Height) / 2;
			imageRectangle.Size = iconSize;

			Image imagePanel = panel.Image;
			int imageIndex = -1;
			// The ImageList is consulted only when the panel has no Image; otherwise imageIndex
			// stays -1.
			if (imagePanel == null && panel.ImageIndex >= 0 && this._imageList != null && panel.ImageIndex < this._imageList.Images.Count)
			{
				imagePanel = this._imageList.Images[panel.ImageIndex];
				imageIndex = panel.ImageIndex;
			}
			if (imagePanel != null || panel.Icon != null)
			{
				DrawingHelper.a(g, panel.Icon, imagePanel, imageIndex, ImageList, imageRectangle, base.Enabled, false, false, fadedColor, this.VisualStyle, UseWindowsThemes, (System.Drawing.Imaging.ImageAttributes)null);
				return true;
			}
			else return false;
		}

		private void DrawGrip(Graphics g, UIFormatStyle defaultStyle)
		{
			// The grip background is inset 2 px from the left and 3 px from the top.
			Rectangle gripRectangle = _resizeGrip.Bounds;
			gripRectangle.Y += 3;
			gripRectangle.X += 2;
			gripRectangle.Height -= 3;

			DrawingHelper.a(g, defaultStyle, gripRectangle, gripRectangle);

			Pen p1 = SystemPens.ControlDark;
			Pen p2 = SystemPens.ControlLightLight;

			// Shrinking by one pixel makes Right - 1 and Bottom - 1 land on the last pixel inside
			// the grip.
			Rectangle gr = _resizeGrip.Bounds;
			gr.Width -= 1;
			gr.Height -= 1;

			// Three groups of diagonals, each two dark lines and one light line, set 4 px apart
			// toward the bottom-right corner.
			g.DrawLine(p1, (gr.Right - 2), (gr.Bottom - 1), (gr.Right - 1), (gr.Bottom - 2));
			g.DrawLine(p1, (gr.Right - 3), (gr.Bottom - 1), (gr.Right - 1), (gr.Bottom - 3));
			g.DrawLine(p2, (gr.Right - 4), (gr.Bottom - 1), (gr.Right - 1), (gr.Bottom - 4));

			g.DrawLine(p1, (gr.Right - 6), (gr.Bottom - 1), (gr.Right - 1), (gr.Bottom - 6));
			g.DrawLine(p1, (gr.Right - 7), (gr.Bottom - 1), (gr.Right - 1), (gr.Bottom - 7));
			g.DrawLine(p2, (gr.Right - 8), (gr.Bottom - 1), (gr.Right - 1), (gr.Bottom - 8));

			g.DrawLine(p1, (gr.Right - 10), (gr.Bottom - 1), (gr.Right - 1), (gr.Bottom - 10));
			g.DrawLine(p1, (gr.Right - 11), (gr.Bottom - 1), (gr.Right - 1), (gr.Bottom - 11));
			g.DrawLine(p2, (gr.Right - 12), (gr.Bottom - 1), (gr.Right - 1), (gr.Bottom - 12));
		}

		private void DrawPanel(Graphics g, UIStatusBarPanel panel, UIFormatStyle defaultStyle, StringFormat textFormat)
		{
			// Styles are combined in this order: the defaults with the panel's FormatStyle, then,
			// for a hot panel, HotPanelsFormatStyle and the panel's HotFormatStyle.
			UIFormatStyle panelStyle = defaultStyle.a(panel.FormatStyle);
			if (panel.Hot)
			{
				panelStyle = panelStyle.a(HotPanelsFormatStyle);
				panelStyle = panelStyle.a(panel.HotFormatStyle);
			}

			// In a themed paint the panel background is left to the theme.
			if (themedPainter == null)
			{
				DrawingHelper.a(g, panelStyle, panel.bounds, panel.bounds);
			}

			if (panel.PanelType == StatusBarPanelType.Item || panel.PanelType == StatusBarPanelType.ToggleKeyState)
			{
				string currentText = panel.GetText();

				bool r = this.DrawImage(g, panel, panelStyle.BackColor);

				if (currentText.Length > 0)
				{
					if (panel.Alignment == HorizontalAlignment.Left)
						textFormat.Alignment = StringAlignment.Near;
					else if (panel.Alignment == HorizontalAlignment.Right)
						textFormat.Alignment = StringAlignment.Far;
					else
					{
						if(r)
							textFormat.Alignment = StringAlignment.Near;
						else
							textFormat.Alignment = StringAlignment.Center;
					}

					Font f = panelStyle.ctx(this.Font);

					g.DrawString(currentText, f, panelStyle.ForeBrush, panel.textRectangle, textFormat);
				}
			}
			else if (panel.PanelType == StatusBarPanelType.ProgressBar)
			{
				int progressValue = panel.ProgressBarValue;
				if (panel.ProgressBarMaxValue - panel.ProgressBarMinValue > 0)
				{
					// Converts the value to a percentage of the range. Example: min 10, max 60 and
					// value 35 give 25 / 50 * 100 = 50.
					progressValue = (int)(((float)(progressValue - panel.ProgressBarMinValue)) / (panel.ProgressBarMaxValue - panel.ProgressBarMinValue) * 100);
				}
				else
				{
					// An empty or inverted range draws no progress.
					progressValue = 0;
				}

				if (this.themedPainter != null)
				{
					if (progressValue > 0)
					{
						themedPainter.DrawProgress(g, panel.bounds, progressValue);
					}
				}
				else if (progressValue > 0)
				{
					Rectangle progressRectangle = panel.bounds;
					progressRectangle.Inflate(-3, -3);//WE want the contour round the progress
					// Example: a 206 px panel inflated by -3 is 200 px wide, so at 50 percent the
					// bar is 100 px, inside a 3 px frame.
					progressRectangle.Width = (progressRectangle.Width * progressValue / 100);

					g.FillRectangle(SystemBrushes.Highlight, progressRectangle);
				}
			}


			if (panel.DrawBorder)
			{

				// Style-based borders depend on the visual style. Standard draws a sunken 3D edge,
				// and the other styles draw a single pen line in the panel border color.
				if (!UseWindowsThemes)
				{
					Color color = panelStyle.BackColor;
					if (color.IsEmpty)
						color = this.BackColor;

					if (_visualStyle == VisualStyle.Standard)
						DrawingHelper.a(g, color, GetPanelBorderColor(panel), panel.bounds, Janus.Windows.UI.BorderStyle.SunkenLight3D);
					else if (_visualStyle == VisualStyle.OfficeXP)
					{
						Pen pen = new Pen(GetPanelBorderColor(panel));
						DrawingHelper.a(g, pen, panel.bounds);
						pen.Dispose();
						pen = null;	
					}
					else
					{
						Color borderColor = GetPanelBorderColor(panel);
						Pen pen = new Pen(borderColor);
						DrawingHelper.a(g, pen, panel.bounds);
						pen.Dispose();
						pen = null;
					}
				}
				else
				{
					themedPainter.DrawPane(g, panel.bounds);
				}
			}

			panelStyle.DisposeInternal();
		}

		/// <summary>
		/// Paints the control.
		/// </summary>
		/// <param name="e"><see cref="PaintEventArgs"/> that contains the event data</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Validate runs before anything is drawn, so toggle-key panels show their current
			// states.
			if (this._needUpdate)
				Validate();
			// Initialize defaults
			StringFormat textFormat = new StringFormat();
			textFormat.FormatFlags |= StringFormatFlags.NoWrap;
			textFormat.LineAlignment = StringAlignment.Center;
			textFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			textFormat.Trimming = StringTrimming.EllipsisCharacter;
			UIFormatStyle statusBarDefaultStyle = new UIFormatStyle(this.PanelsFormatStyle);
			Region resizeGripClip = null, oldClip = null;
			// end of initialization

			if (statusBarDefaultStyle.ForeColor.IsEmpty)
				statusBarDefaultStyle.ForeColor = this.ForeColor;

			// Re-evaluated on every paint, so a change in theme support takes effect at the next
			// paint; SetPaintingContainer invalidates only when the result changes.
			if (this.UseThemes && Janus.Windows.UI.Internal.ThemeSupport.d())
				SetPaintingContainer(true);
			else SetPaintingContainer(false);

			if (licensed)
				DrawLicense(e.Graphics, textFormat, statusBarDefaultStyle);

			//Paint background
			if (UseWindowsThemes)
			{
				if (themedPainter == null)
				{
					themedPainter = new StatusBarThemePainter();
				}
				themedPainter.DrawBackground(e.Graphics, this.ClientRectangle);
			}
			else
			{
				Brush bgBrush = null;

				if (this.VisualStyle == VisualStyle.Office2003)
				{
					Color gradientStartColor = DrawingHelper.a(System.Drawing.SystemColors.Control,
						System.Drawing.SystemColors.Window, .2f);
					Rectangle rectangle = this.ClientRectangle;

					// LinearGradientBrush throws on a zero-width or zero-height rectangle, so a
					// collapsed control skips the fill.
					if (rectangle.Width > 0 && rectangle.Height > 0)
						bgBrush = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle,
							gradientStartColor, SystemColors.Control,
							System.Drawing.Drawing2D.LinearGradientMode.Vertical);
				}
				else
					bgBrush = new SolidBrush(BackColor);

				if (bgBrush != null)
				{
					e.Graphics.FillRectangle(bgBrush, this.ClientRectangle);
					bgBrush.Dispose();
					bgBrush = null;
				}
			}

			//Excluding the grip

			if (_resizeGrip != null)
			{
				Rectangle clipRectangle = this.ClientRectangle;
				// The clip ends one pixel past the grip's left edge, so panels that reach under
				// the grip are cut off there.
				clipRectangle.Width = _resizeGrip.Bounds.Left + 1;

				resizeGripClip = new Region(clipRectangle);
				oldClip = e.Graphics.Clip;
				e.Graphics.Clip = resizeGripClip;
			}

			//Paint Panels
			foreach (UIStatusBarPanel panel in _panels)
			{
				if (panel.Visible)
				{
					// Panels outside the invalidated area are skipped.
					Rectangle panelRectangle = Rectangle.Intersect(e.ClipRectangle, panel.bounds);

					if (panelRectangle.Width > 0 && panelRectangle.Height > 0)
					{
						this.DrawPanel(e.Graphics, panel, statusBarDefaultStyle, textFormat);
					}
				}
			}

			//Restore the clip
			if (resizeGripClip != null)
			{
				resizeGripClip.Dispose();
				resizeGripClip = null;
				// Restoring the old clip lets the grip paint the area the panels were kept out of.
				e.Graphics.Clip = oldClip;
				oldClip.Dispose();
				oldClip = null;
			}

			if (_resizeGrip != null)
			{
				if (themedPainter != null)
					themedPainter.DrawGripper(e.Graphics, _resizeGrip.Bounds);
				else
					this.DrawGrip(e.Graphics, statusBarDefaultStyle);
			}

			// Releasing and nulling after each paint means no theme painter outlives a paint, and
			// the next paint decides afresh.
			if (this.themedPainter != null)
			{
				this.themedPainter.Dispose();
				themedPainter = null;
			}
			statusBarDefaultStyle.DisposeInternal();

			textFormat.Dispose();
			textFormat = null;
			base.OnPaint(e);
		}
	}
}
