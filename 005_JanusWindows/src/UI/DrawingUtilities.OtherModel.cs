using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI
{
	internal partial class DrawingUtilities
	{
		public static int GetItemImageIndex( ImageList imageList,  Internal.Janusl item,  CommandBars.View view)
		{
			if ( item.b.Image == null && imageList != null )
			{
				if ( ! item.n( ) )
				{
					if ( view == CommandBars.View.SmallIcons )
					{
						if ( item.b.DisabledImageIndex > 0 && item.b.DisabledImageIndex < imageList.Images.Count )
						{
							return item.b.DisabledImageIndex;
						}
					}
					else
					{
						if ( item.b.LargeDisabledImageIndex > 0 && item.b.LargeDisabledImageIndex < imageList.Images.Count )
						{
							return item.b.LargeDisabledImageIndex;
						}
					}
				}
				else
				{
					if ( item.m( ) )
					{
						if ( view == CommandBars.View.SmallIcons )
						{
							if ( item.b.HotImageIndex > 0 && item.b.HotImageIndex < imageList.Images.Count )
							{
								return item.b.HotImageIndex;
							}
						}
						else
						{
							if ( item.b.LargeHotImageIndex > 0 && item.b.LargeHotImageIndex < imageList.Images.Count )
							{
								return item.b.LargeHotImageIndex;
							}
						}
					}

					if ( item.l( ) )
					{
						if ( view == CommandBars.View.SmallIcons )
						{
							if ( item.b.SelectedImageIndex > 0 && item.b.SelectedImageIndex < imageList.Images.Count )
							{
								return item.b.SelectedImageIndex;
							}
						}
						else
						{
							if ( item.b.LargeSelectedImageIndex > 0 && item.b.LargeSelectedImageIndex < imageList.Images.Count )
							{
								return item.b.LargeSelectedImageIndex;
							}
						}
					}
				}

				if ( view == CommandBars.View.SmallIcons )
				{
					if ( item.b.ImageIndex != -1 && item.b.ImageIndex < imageList.Images.Count )
					{
						return item.b.ImageIndex;
					}
				}
				else
				{
					if ( item.b.LargeImageIndex != -1 && item.b.LargeImageIndex < imageList.Images.Count )
					{
						return item.b.LargeImageIndex;
					}
				}
			}

			return -1;
		}

		public static Image GetItemImage(ImageList imageList,  Internal.Janusl item,  CommandBars.View view)
		{
			if ( item.b.Image != null )
			{
				return item.b.Image;
			}

			try
			{
				if ( imageList != null )
				{
					if ( ! item.n( ) )
					{
						if ( view == CommandBars.View.SmallIcons )
						{
							if ( item.b.DisabledImageIndex > 0 && item.b.DisabledImageIndex < imageList.Images.Count )
							{
								return imageList.Images[ item.b.DisabledImageIndex ];
							}
						}
						else
						{
							if ( item.b.LargeDisabledImageIndex > 0 && item.b.LargeDisabledImageIndex < imageList.Images.Count )
							{
								return imageList.Images[ item.b.LargeDisabledImageIndex ];
							}
						}
					}
					else
					{
						if ( item.m( ) )
						{
							if ( view == CommandBars.View.SmallIcons )
							{
								if ( item.b.HotImageIndex > 0 && item.b.HotImageIndex < imageList.Images.Count )
								{
									return imageList.Images[ item.b.HotImageIndex ];
								}
							}
							else
							{
								if ( item.b.LargeHotImageIndex > 0 && item.b.LargeHotImageIndex < imageList.Images.Count )
								{
									return imageList.Images[ item.b.LargeHotImageIndex ];
								}
							}
						}

						if ( item.l( ) )
						{
							if ( view == CommandBars.View.SmallIcons )
							{
								if ( item.b.SelectedImageIndex > 0 && item.b.SelectedImageIndex < imageList.Images.Count )
								{
									return imageList.Images[ item.b.SelectedImageIndex ];
								}
							}
							else
							{
								if ( item.b.LargeSelectedImageIndex > 0 && item.b.LargeSelectedImageIndex < imageList.Images.Count )
								{
									return imageList.Images[ item.b.LargeSelectedImageIndex ];
								}
							}
						}
					}

					if ( view == CommandBars.View.SmallIcons )
					{
						if ( item.b.ImageIndex != -1 && item.b.ImageIndex < imageList.Images.Count )
						{
							return imageList.Images[ item.b.ImageIndex ];
						}
					}
					else
					{
						if ( item.b.LargeImageIndex != -1 && item.b.LargeImageIndex < imageList.Images.Count )
						{
							return imageList.Images[ item.b.LargeImageIndex ];
						}
					}
				}
			}
			catch
			{
				return null;
			}

			return null;
		}

		public static void DrawButton(Graphics graphics,  Internal.Januso button,  Image image,  VisualStyle visualStyle,  UIFormatStyle style,  Boolean isHot,  Boolean isPressed)
		{
			if ( visualStyle == VisualStyle.Standard )
			{
				DrawStandardButton( graphics, image, button.agp, isPressed, isHot, style.BackColor, style.ForeColor );
			}
			else
			{
				Brush brush;

				if ( isPressed || isHot )
				{
					brush = style.a( button.agp );

					if ( brush != null )
					{
						graphics.FillRectangle( brush, button.agp );
					}

					Pen pen = new Pen( style.a( isHot, isPressed ) );
					DrawRectangleBorder( graphics, pen, button.agp );
					pen.Dispose( );
					pen = null;
				}

				if ( image != null )
				{
					DrawImageRecolored( graphics, image, button.agp, style.ForeColor );
				}
			}
		}
	}
}
