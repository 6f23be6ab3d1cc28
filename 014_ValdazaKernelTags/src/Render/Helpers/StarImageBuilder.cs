/*
 * Builds a five-slot rating strip from three image files found in the rendering context under
 * ImageKey plus "1", "2" and "3". The mark, set through the write-only Mark property, decides the
 * layout. Its whole part sets how many slots get the "3" image, and any fraction adds one "2"
 * slot. The remaining slots get the "1" image, which also fixes the size of every slot. The
 * finished bitmap goes to SaveToFile, and its size is stored in _width and _height. Key and the
 * "mark" meta property both use the mark's string form.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;

namespace Valdaza.Kernel.Tags.Render.Helpers
{
  public class StarImageBuilder : DynImageBuilder
  {
    public StarImageBuilder()
    {
    }
    
    /// <summary>
    /// Write-only, and both Key and CreateImage read the value, so set it before either one is
    /// used.
    /// </summary>
    public double Mark
    {
      set
      {
        _mark = value;
      }
    }
    
    protected override bool UseSeparateBackgroundImage()
    {
      return false;
    }

    protected override void PreRenderInit()
    {
    }

    protected override string Key
    {
      get
      {
        return _mark.ToString();
      }
    }

    protected override void FillMetaInfo(FileMetaInfo fmInfo, string stateKey)
    {
      fmInfo.SetProperties("mark", _mark.ToString());
    }

    protected override void CreateImage(RenderingContext context, string stateKey, string stateKeyBis, string outputFile)
    {
      FileEntry full    = context.TryGetFileEntry(ImageKey+"1");
      FileEntry half    = context.TryGetFileEntry(ImageKey+"2");

      FileEntry content = context.TryGetFileEntry(ImageKey+"3");

      // The "1" image sets the size for all five slots and is drawn again in the trailing slots,
      // so it stays open until drawing ends.
      using (Image imageFull = UbiImageHelper.ImageFromFile(((Entry) full).LocalPath))
      {
        int w = imageFull.Width;
        int h = imageFull.Height;

        if (w == -1)
        {
          w = 12;
        }

        if (h == -1)
        {
          h = 12;
        }

        // Worked example: mark 3.5 with 12x12 images gives full_nb 3, need_half true and than_nb 1
        // on a 60x12 bitmap. The "3" image goes at x 0, 12 and 24, the "2" image at 36, and the
        // "1" image at 48.
        using (Image img = new Bitmap(w*5, h))
        {
          int full_nb = (int) _mark;
          // Any nonzero fraction counts as a half, so 3.1 and 3.9 both draw one half slot.
          bool need_half = (_mark % 1) > 0;
          int than_nb = 5-full_nb-(need_half ? 1 : 0);

          using (Graphics graph = System.Drawing.Graphics.FromImage(img))
          {
            graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graph.SmoothingMode     = SmoothingMode.HighQuality;
            graph.PixelOffsetMode   = PixelOffsetMode.HighQuality;
            graph.CompositingQuality= CompositingQuality.HighQuality;
            
            if (full_nb > 0)
            {
              using (Image imgContent = UbiImageHelper.ImageFromFile(((Entry) content).LocalPath))
              {
                for (int n = 0; n < full_nb; n++)
                {
                  graph.DrawImage(imgContent, w * n, 0, w, h);
                }
              }
            }
            
            if (need_half)
            {
              using (Image imageHalf  = UbiImageHelper.ImageFromFile(((Entry) half).LocalPath))
              {
                graph.DrawImage(imageHalf, (w * full_nb), 0, w, h);
              }
            }

            if (than_nb > 0)
            {
              for (int n = 0; n < than_nb; n++)
              {
                // Trailing slots start one slot later when a half was drawn. For mark 3.0 there is
                // no half, so the two trailing slots land at x 36 and 48.
                graph.DrawImage(imageFull, (need_half ? (w * full_nb) + w : w * full_nb) + (n * w), 0, w, h);
              }
            }
          }

          // The recorded size matches the bitmap, five slots wide and one slot high.
          _width  = w*5;
          _height = h;
          
          SaveToFile(context, img, outputFile);
        }
      }
    }

    private double _mark = 0.0f;
  }
}
