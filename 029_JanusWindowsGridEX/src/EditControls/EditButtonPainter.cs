namespace Janus.Windows.GridEX.EditControls
{
	internal class EditButtonPainter {
		internal EditButtonPainter(DrawingStyle drawingStyle, ControlStyle controlStyle) {
			this.drawingStyle = drawingStyle;
			this.controlStyle = controlStyle;
		}
		
		internal void a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Font font, string text, bool pressed, bool hot, bool rightToLeft) {
			if (this.drawingStyle.GetOffice2007Renderer() != null) {
				this.drawingStyle.GetOffice2007Renderer().DrawEditButtonBackground(graphics, bounds, hot, pressed, false);
				this.drawingStyle.GetOffice2007Renderer().DrawBorder(graphics, bounds, hot, pressed, false, false);
				Janus.Windows.GridEX.Internal.TextFormat textFormat = new Janus.Windows.GridEX.Internal.TextFormat(!this.drawingStyle.CompatibleTextRendering);
				textFormat.Alignment = System.Drawing.StringAlignment.Center;
				Janus.Windows.GridEX.Internal.JNSCK.DrawImage(graphics, System.Drawing.SystemBrushes.ControlText, text, null, bounds, ImageHorizontalAlignment.BeforeText, ImageVerticalAlignment.Center, textFormat, font, rightToLeft, -1, null, false);
				return;
			}
			if (this.drawingStyle.IsOfficeStyle) {
				this.DrawGradientButton(graphics, bounds, font, text, pressed, hot, rightToLeft);
				return;
			}
			if (this.drawingStyle.IsThemed) {
				Janus.Windows.GridEX.Internal.JNSAC.a(graphics, bounds, hot, pressed, false);
				Janus.Windows.GridEX.Internal.TextFormat textFormat = new Janus.Windows.GridEX.Internal.TextFormat(!this.drawingStyle.CompatibleTextRendering);
				textFormat.Alignment = System.Drawing.StringAlignment.Center;
				Janus.Windows.GridEX.Internal.JNSCK.DrawImage(graphics, System.Drawing.SystemBrushes.ControlText, text, null, bounds, ImageHorizontalAlignment.BeforeText, ImageVerticalAlignment.Center, textFormat, font, rightToLeft, -1, null, false);
				return;
			}
			this.DrawStyledButton(graphics, bounds, font, text, pressed, hot, rightToLeft);
		}
		
		private void DrawStyledButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Font font, string text, bool pressed, bool hot, bool rightToLeft) {
			controlStyle.DrawButton(graphics, bounds, hot, pressed);
			bounds.Inflate(-2, -2);
			if (pressed && controlStyle.ButtonAppearance == ButtonAppearance.Regular) {
				bounds.Offset(1, 1);
			}
			DrawButtonText(graphics, text, bounds, font, controlStyle.ControlTextColor, rightToLeft, !drawingStyle.CompatibleTextRendering);
		}
		
		private void DrawGradientButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Font font, string text, bool pressed, bool hot, bool rightToLeft) {
			System.Drawing.Color colorTop;
			System.Drawing.Color colorBottom;
			if (pressed) {
				colorTop = this.drawingStyle.ColorTable.GetColor(Janus.Windows.GridEX.GridColors.PressedElement);
				colorBottom = this.drawingStyle.ColorTable.GetColor(Janus.Windows.GridEX.GridColors.PressedElementGradient);
			} else if (hot) {
				colorTop = this.drawingStyle.ColorTable.GetColor(Janus.Windows.GridEX.GridColors.HotElement);
				colorBottom = this.drawingStyle.ColorTable.GetColor(Janus.Windows.GridEX.GridColors.HotElementGradient);
			} else {
				colorTop = this.drawingStyle.ColorTable.GetColor(Janus.Windows.GridEX.GridColors.Button);
				colorBottom = this.drawingStyle.ColorTable.GetColor(Janus.Windows.GridEX.GridColors.ButtonGradient);
			}
			System.Drawing.Brush backBrush = new System.Drawing.Drawing2D.LinearGradientBrush(System.Drawing.Rectangle.Inflate(bounds, 1, 1), colorTop, colorBottom, 90f);
			graphics.FillRectangle(backBrush, bounds);
			backBrush.Dispose();
			System.Drawing.Pen pen = new System.Drawing.Pen(this.drawingStyle.ColorTable.GetColor(Janus.Windows.GridEX.GridColors.ControlBorder));
			Janus.Windows.GridEX.Internal.JNSCK.DrawBackground(graphics, pen, bounds);
			pen.Dispose();
			DrawButtonText(graphics, text, bounds, font, System.Drawing.SystemColors.ControlText, rightToLeft, !drawingStyle.CompatibleTextRendering);
		}
		
		private static void DrawButtonText(System.Drawing.Graphics graphics, string text, System.Drawing.Rectangle bounds, System.Drawing.Font font, System.Drawing.Color color, bool rightToLeft, bool formatOption) {
			Janus.Windows.GridEX.Internal.TextFormat format = new Janus.Windows.GridEX.Internal.TextFormat(formatOption);
			format.Alignment = System.Drawing.StringAlignment.Center;
			if (rightToLeft) {
				format.RTLLayout = System.Windows.Forms.RightToLeft.Yes;
			}
			format.DrawText(graphics, text, bounds, font, color);
			format.Dispose();
		}		
		
		#region Fields
		
		private DrawingStyle drawingStyle;
		
		private ControlStyle controlStyle;
		#endregion		
	}
}
