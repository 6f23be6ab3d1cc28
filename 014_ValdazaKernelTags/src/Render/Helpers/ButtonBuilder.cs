/*
 * Builds button images by fetching the background chosen through the base class lookup and copying
 * it onto a new bitmap. For the over state only, it draws a one-pixel raised bevel, then saves the
 * result as PNG or JPEG depending on device support.
 */
using System;
using System.Drawing;

using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Render.Helpers
{
    public class ButtonBuilder : DynImageBuilder
    {
		public ButtonBuilder() {}
		protected override void PreRenderInit() {
		}
		/// <summary>
		/// A null key adds no extra segment to the generated file name.
		/// </summary>
		protected override String Key { get { return null; }}
		protected override bool UseSeparateBackgroundImage() {
			return false;
		}
		protected override void FillMetaInfo(FileMetaInfo fmInfo, String stateKey) {
		}
		protected override void CreateImage(RenderingContext context, String stateKey, String stateKeyBis, String outputFile) {
			BgGetResult res = _getStdBased(context, stateKey, stateKeyBis);
			// A null result means the miss mode is "none", so no image is written.
			if (res == null) return;
			_bgFilePath = res.BgFilePath;
			_bgFileKey = res.BgFileKey;
			using (Image bgimg = UbiImageHelper.ImageFromFile(_bgFilePath)) {
				_width = bgimg.Width;
				_height = bgimg.Height;
				// The bevel is inset 3 pixels, or 0 for images at most 16 wide; a 40-wide image
				// gives startx 3 and endx 36.
				int rbt = 3;
				if(_width<=16) rbt=0;
				int startx = rbt;
				int endx = _width - 1 - rbt;
				int starty = rbt;
				int endy = _height - 1 - rbt;
				Color lumiere = ImageHelper.GetColor("#ffffff");
				Color ombre = ImageHelper.GetColor("#808080");
				using (Pen penL = new Pen(lumiere, 1))
				using (Pen penO = new Pen(ombre, 1))
				using (Image b = new Bitmap(bgimg, _width, _height))
				{
					using (Graphics g = Graphics.FromImage(b))
					{
						g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
						g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
						g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
						g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

						// Only the over state gets the bevel; the off and plain states are saved
						// undecorated.
						if (!stateKey.Equals(OFF_KEY) && stateKey.Equals(OVER_KEY)) {
							g.DrawLine(penL, startx, starty, startx, endy);
							g.DrawLine(penL, startx, starty, endx, starty);
							g.DrawLine(penO, endx, starty+1, endx, endy);
							g.DrawLine(penO, startx+1, endy, endx, endy);
						}
						SaveToFile(context, b, outputFile);
					}
				}
			}
		}
    }
}
