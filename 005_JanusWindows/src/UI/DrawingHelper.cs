using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.Tab;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI
{
	internal partial class DrawingHelper
	{
		#region GetOwnerWindow(UIPanelManager)
		
		/// <summary>
		///		Returns the owner window of the panel manager
		/// </summary>
		/// <param name="panelManager">UIPanelManager of the pane</param>
		/// <returns>owner window of the panel manager</returns>
		/// <remarks>It is used to get the owner window of the floatwindow</remarks>
		internal static Form GetOwnerWindow(UIPanelManager panelManager)
		{
			// With no container there is no form to find, so the result is null.
			if (panelManager.ContainerControl == null)
			{
				return null;
			}

			Form form = GetOwnerWindow(panelManager.ContainerControl);

			// A floating window is not the real owner; the lookup recurses into the manager of the
			// docked panel so a nested float resolves to its top form.
			if (form is UIFloatingWindow)
			{
				// check for parent manager
				UIPanelBase parentPanel = ((UIFloatingWindow)form).Panel;

				if (parentPanel != null && parentPanel.PanelManager != null)
				{
					form = GetOwnerWindow(parentPanel.PanelManager);
				}
			}

			return form;
		}

		#endregion

		#region GetOwnerWindow(Control)
		
		/// <summary>
		/// Does a secure find of a form given a control.
		/// </summary>
		/// <param name="control">The control searching with</param>
		/// <returns>The Form associated with the control</returns>
		internal static Form GetOwnerWindow(Control control)
		{
			Form result;
			// Each secure helper asserts the permission only around one call and reverts it in
			// finally, so the assert never outlives the call, even when the call throws.
			UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
			perm.Assert();
			try
			{
				result = control.FindForm();
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			
			return result;
		}

		#endregion

		#region TopLevelControl
		
		internal static Control TopLevelControl(Control control)
		{
			Control result;
			UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
			perm.Assert();
			try
			{
				result = control.TopLevelControl;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			
			return result;
		}

		#endregion

		#region Graphics_FromHdc

		/// <summary>
		///		Creates a new graphics object from the Hdc passed in.
		/// </summary>
		/// <param name="hdc">Hdc handle to the device context.</param>
		/// <returns>Graphics object mapped onto the Hdc passed in.</returns>
		internal static Graphics Graphics_FromHdc(IntPtr hdc)
		{
			Graphics result;
			
			// get access to unsafe code
			SecurityPermission persimm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			persimm.Assert();
			
			try
			{
				// create new Graphics object from the Device context
				result = Graphics.FromHdc(hdc);
			}
			finally
			{
				// revert restriction
				CodeAccessPermission.RevertAssert();
			}
			return result;
		}
		#endregion

		#region Control_Parent

		/// <summary>
		/// Does a secure find of a parent for a give control.
		/// </summary>
		/// <param name="control">The control to search the parent for</param>
		/// <returns>Control that is the parent of the <i>control</i> parameter</returns>
		internal static System.Windows.Forms.Control Control_Parent(Control control)
		{
			System.Windows.Forms.Control result;

			// get the UI permission
			UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
			perm.Assert();
			try
			{
				result =control.Parent;
			}
			finally
			{
				// revert permission
				CodeAccessPermission.RevertAssert();
			}

			return result;
		}

		#endregion

		#region Control_SetCapture

		/// <summary>
		/// Sets Capture value base on the permissions set
		/// </summary>
		/// <param name="control">The control to set the capture for</param>
		/// <param name="value">The bool value to set</param>
		internal static void Control_SetCapture(Control control, bool value)
		{
			// get the UI permission
			UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
			perm.Assert();
			try
			{
				// set the capture
				control.Capture = value;
			}
			finally
			{
				// revert permission
				CodeAccessPermission.RevertAssert();
			}
		}

		#endregion

		#region Graphics_ReleaseHdc

		/// <summary>
		///		Releases a device context (GDI lingo) that has been opened for this
		///		graphics object using GetHdc. Failure to release DC's leaks memory
		///		and system resources.
		/// </summary>
		/// <param name="g">The graphics object to apply security permission with.</param>
		/// <param name="hdc">Device context to release.</param>
		internal static void Graphics_ReleaseHdc(Graphics g, IntPtr hdc)
		{
			// get unsafe permission
			SecurityPermission persimm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			persimm.Assert();
			
			try 
			{
				// release device context
				g.ReleaseHdc(hdc);
			}
			finally 
			{
				// revert permissions
				CodeAccessPermission.RevertAssert();
			}
		}		

		#endregion

		#region Control_Focus

		/// <summary>
		/// Sets focus on the given control
		/// </summary>
		/// <param name="control">The control to set the focus for</param>
		/// <returns>True if control succesfully focused, otherwise returns false</returns>
		internal static bool Control_Focus(Control control)
		{
			// get the UI permission
			UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
			perm.Assert();
			try
			{
				// set the Focus
				return control.Focus();
			}
			finally
			{
				// revert permission
				CodeAccessPermission.RevertAssert();
			}
		}

		#endregion

		#region SetTextureBrush

		public static void SetTextureBrush(Graphics g, Image img, Rectangle rc)
		{
			if (img == null) 
				return;

			Brush brBack = new TextureBrush(img, WrapMode.Tile);
			g.FillRectangle(brBack, rc);
			brBack.Dispose();
		}
				
		#endregion

		#region GetShadowBlend

		public static Blend GetShadowBlend(int autoSize)
		{
			// Only Positions is set here, so the caller must fill Factors with five values before
			// the blend is used.
			Blend blend = new Blend(5);

			// The fraction is taken from autoSize. For example, an autoSize of 50 gives positions
			// 0, 0.26, 0.26, 0.5, 1; the end of the second fade is capped at 1 once autoSize drops
			// below 25.
			float ff = 13f / autoSize;
			float fxx = 25f / autoSize;
			if (fxx > 1f)
				fxx = 1f;
			blend.Positions = new float[] {0f, ff, ff, fxx, 1f};
			
			return blend;
		}
		#endregion

		#region DrawShadows
		/// <summary>
		/// Used to draw displace shadows
		/// </summary>
		public static void DrawShadows(Graphics g, Rectangle rc, Janus.Windows.UI.Tab.TabStripAlignment shadowPosition, bool showShadow, bool selected)
		{
			if (!showShadow)
			{
				if (selected)
				{
					g.DrawLine(SystemPens.ControlDark, rc.Right - 1, rc.Top + 2, rc.Right - 1, rc.Bottom - 2);
				}
				else
				{
					g.DrawLine(SystemPens.ControlDark, rc.X + 1, rc.Bottom - 1, rc.Right - 2, rc.Bottom - 1);
				}
				return;
			}

			// Shadow drawing
			switch (shadowPosition)
			{
				case Janus.Windows.UI.Tab.TabStripAlignment.Top:					
					g.DrawLine(SystemPens.ControlLightLight, rc.X, rc.Y, rc.Right - 1, rc.Y);
					g.DrawLine(SystemPens.ControlLightLight, rc.X, rc.Y, rc.X, rc.Bottom - 1);
					g.DrawLine(SystemPens.ControlDarkDark, rc.Right - 1, rc.Y, rc.Right - 1, rc.Bottom - 1);					
					break;				
				case Janus.Windows.UI.Tab.TabStripAlignment.Bottom:					
					g.DrawLine(SystemPens.ControlLightLight, rc.X, rc.Y, rc.X, rc.Bottom - 1);
					g.DrawLine(SystemPens.ControlDarkDark, rc.X, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);					
					g.DrawLine(SystemPens.ControlDarkDark, rc.Right - 1, rc.Y, rc.Right - 1, rc.Bottom - 1);					
					break;				
				case Janus.Windows.UI.Tab.TabStripAlignment.Left:					
					g.DrawLine(SystemPens.ControlLightLight, rc.X, rc.Y, rc.X, rc.Bottom - 1);					
					g.DrawLine(SystemPens.ControlLightLight, rc.X, rc.Y, rc.Right - 1, rc.Y);
					g.DrawLine(SystemPens.ControlDarkDark, rc.X, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);					
					break;
				case Janus.Windows.UI.Tab.TabStripAlignment.Right:					
					g.DrawLine(SystemPens.ControlLightLight, rc.X, rc.Y, rc.Right - 1, rc.Y);
					g.DrawLine(SystemPens.ControlDarkDark, rc.Right - 1, rc.Y, rc.Right - 1, rc.Bottom - 1);					
					g.DrawLine(SystemPens.ControlDarkDark, rc.X, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);					
					break;
			}
		}
		#endregion

		#region Create ShadowBrush

				public static Brush CreateShadowBrush(Color clrKeyColor)
				{
								// create dotted brush
								try
								{											 
												// The brush is an 8x8 checkerboard: even columns
												// start with the key colour and odd columns with the
												// lighter colour, alternating down each column.
												Color clrLight = ControlPaint.LightLight(clrKeyColor);                    
												Bitmap patternBitmap = new Bitmap(8,8);

												int x = 0;
												int y;
												while (x < patternBitmap.Width)
												{
																y =0;
																while (y < patternBitmap.Height)
																{
																				if (y%2 == 0)
																								patternBitmap.SetPixel(x, y, clrKeyColor);
																				else 
																								patternBitmap.SetPixel(x, y, clrLight);

																				y++;
																}	
																x = x + 2;
												}

												x=1;
												while (x < patternBitmap.Width)
												{
																y =0;
																while (y < patternBitmap.Height)
																{
																				if (y%2 == 0)
																								patternBitmap.SetPixel(x, y, clrLight);
																				else 
																								patternBitmap.SetPixel(x, y, clrKeyColor);

																				y++;
																}	
																x = x + 2;
												}

												Brush dottedBrush = new TextureBrush(patternBitmap);
												// The TextureBrush keeps its own copy of the image,
												// so the pattern bitmap can be disposed before the
												// brush is returned.
												patternBitmap.Dispose();
												patternBitmap = null;
												return dottedBrush;

								}
								catch 
								{
												return null;
								}
				}		
		#endregion

		#region DrawTab

		/// <summary>
		/// Draws the borders of a light 3D tab and returns the bounds inside them.
		/// </summary>
		public static System.Drawing.Rectangle DrawLight3DTab(Graphics g, Janus.Windows.UI.Tab.TabVisualStyle visualStyle , Janus.Windows.UI.Tab.TabStripAlignment tabPos, Color clrSelectedTab, Color clrNormalTab, Rectangle rcTab, Rectangle rcControl, bool drawNextToSelected, bool PreserveSelectedTab, Brush baseBrush)
		{
						Pen penLighterColor = null;
						Pen penLightColor = null;
						Pen penDarkColor = null;
						Pen penDarkerColor = null;
						bool isCustomColor = false;
						bool isLight3D = (visualStyle == Janus.Windows.UI.Tab.TabVisualStyle.Light3D);

						// An empty selected colour falls back to the normal tab colour. Only an
						// exact match with SystemColors.Control uses the shared system pens; any
						// other colour makes new pens, which must be disposed at the end.
						if (clrSelectedTab.IsEmpty) 	
										clrSelectedTab = clrNormalTab;

						// Custom tab color
						if (clrSelectedTab != SystemColors.Control)
						{
										isCustomColor = true;
										 
										// initialize colors
										penLighterColor = new Pen(ControlPaint.LightLight(clrSelectedTab));

										if (isLight3D)
										{
														if (baseBrush != null)
														{
																		// In Light3D a base brush makes the light and darker
																		// pens blend with the tab fill, so those edges take
																		// the fill pattern.
																		penLightColor = new Pen(baseBrush);
																		penDarkerColor = new Pen(baseBrush);
														}
														else
														{
																		penLightColor = new Pen(clrSelectedTab);
																		penDarkerColor = new Pen(clrSelectedTab);
														}

														penDarkColor = new Pen(ControlPaint.Dark(clrSelectedTab, 0));
										}
										else
										{
														penDarkerColor = new Pen(ControlPaint.Dark(clrSelectedTab, 0));
														penLightColor= new Pen(ControlPaint.Light(clrSelectedTab));
														penDarkColor = new Pen(ControlPaint.Dark(clrSelectedTab));
										}
						}
						else
						{
										// initialize colors
										penLighterColor = SystemPens.ControlLightLight;

										if (isLight3D)
										{
														penLightColor = SystemPens.Control;
														penDarkColor = SystemPens.ControlDark;
														penDarkerColor = SystemPens.Control;
										}
										else
										{
														penLightColor = SystemPens.ControlLight;
														penDarkColor = SystemPens.ControlDarkDark;
														penDarkerColor = SystemPens.ControlDark;
										}
						}

						int rightDarkness;
						int rectanglePos = 0;		
						
						switch (tabPos)
						{
								case Janus.Windows.UI.Tab.TabStripAlignment.Top:
									
										// Next to the selected tab the side line stops one pixel
										// short so it does not cross the selected tab's edge,
										// except at the control's outer edge where nothing sits
										// beside it.
										rightDarkness = (rcTab.Bottom - 1);
										if (drawNextToSelected)
										{
														rightDarkness -= 1;

														if (rcTab.X == rcControl.Left)
														{
																		rightDarkness += 1;
														}
										}

										// top tab line
										g.DrawLine(penLighterColor, rcTab.X + 2, rcTab.Y,     rcTab.Right - 3, rcTab.Y);

										// top left corner lines
										g.DrawLine(penLighterColor, rcTab.X, rcTab.Y + 2, rcTab.X, rightDarkness);
										g.DrawLine(penLighterColor, rcTab.X, rcTab.Y + 2, rcTab.X + 2, rcTab.Y);

										// bottom tab line
										g.DrawLine(penLightColor, rcTab.X + 2, rcTab.Y + 1, rcTab.Right - 3, rcTab.Y + 1);

										// bottom left corner lines
										g.DrawLine(penLightColor, rcTab.X + 1, rcTab.Y + 2, rcTab.X + 1, rightDarkness);
										g.DrawLine(penLightColor, rcTab.X + 1, rcTab.Y + 2, rcTab.X + 2, rcTab.Y + 1);

										// Calculate darkness for bottom of location
										rightDarkness = (rcTab.Bottom - 1);
										if (drawNextToSelected)
										{
														rightDarkness -= 1;

														if (rcTab.Right == rcControl.Right)
														{
																		rightDarkness += 1;
														}
										}
				
										// dark left column line
										g.DrawLine(penDarkerColor, rcTab.Right - 2, rcTab.Y + 2, rcTab.Right - 2, rightDarkness );

										// dark right column line
										g.DrawLine(penDarkColor, rcTab.Right - 1, rcTab.Y + 2, rcTab.Right - 1, rightDarkness);
										g.DrawLine(penDarkColor, rcTab.Right - 1, rcTab.Y + 2, rcTab.Right - 2, rcTab.Y + 1);
				
										// Deflate the rectangle
										rcTab.Inflate(-2, -2);

										rcTab.Height = rcTab.Height + 2;

										break;

								case Janus.Windows.UI.Tab.TabStripAlignment.Bottom:
													
										// draw upper right vertical lines of tab										
										rectanglePos = rcTab.Y;

										if (drawNextToSelected)
										{
														rectanglePos = rcTab.Y + 1;

														if (rcTab.X == rcControl.Left)
														{
																		rectanglePos = rcTab.Y;
														}
										}

										// top left corner lines
										g.DrawLine(penLighterColor, rcTab.X, rectanglePos, rcTab.X, rcTab.Bottom - 3);
										g.DrawLine(penLightColor, rcTab.X+1, rectanglePos, rcTab.X + 1, rcTab.Bottom - 3);
										g.DrawLine(penLighterColor, rcTab.X + 1, rcTab.Bottom - 2, rcTab.X + 2, rcTab.Bottom - 2);
					
										// dard bottom line
										g.DrawLine(penDarkerColor, rcTab.X + 2, rcTab.Bottom - 2, rcTab.Right - 3, rcTab.Bottom - 2);

										// very dark bottom line
										g.DrawLine(penDarkColor, rcTab.X + 2, rcTab.Bottom - 1, rcTab.Right - 3, rcTab.Bottom - 1);
					
										// Calculate right darkness
										rectanglePos = rcTab.Y;

										if (drawNextToSelected)
										{
														rectanglePos = rcTab.Y + 1;
										
														if (rcTab.Right == rcControl.Right)
														{
																		rectanglePos = rcTab.Y;
														}
										}


										// right vertical upper lines
										g.DrawLine(penDarkerColor, rcTab.Right - 2, rectanglePos, rcTab.Right - 2, rcTab.Bottom - 3);
										g.DrawLine(penDarkColor,   rcTab.Right - 1, rectanglePos, rcTab.Right - 1, rcTab.Bottom - 3);
										g.DrawLine(penDarkColor,   rcTab.Right - 2, rcTab.Bottom - 2, rcTab.Right - 1, rcTab.Bottom - 3);

										// deflate tab
										rcTab.Inflate(-2, -2);
										rcTab.Height = rcTab.Height + 2;
										// The Bottom strip's open side is the top, so after the
										// height is restored Y moves up by 2.
										rcTab.Y -= 2;

										break;
								case Janus.Windows.UI.Tab.TabStripAlignment.Left:
													
										// draw rignt-most lines top left corner
										rightDarkness = rcTab.Right - 1;

										if (drawNextToSelected)
										{
														rightDarkness -= 1;
														if (rcTab.Y == rcControl.Top)
														{
																		rightDarkness += 1;
														}
										}

										g.DrawLine(penLighterColor, rcTab.X + 2, rcTab.Y, rightDarkness, rcTab.Y);
										g.DrawLine(penLightColor,   rcTab.X + 2, rcTab.Y + 1, rightDarkness, rcTab.Y + 1);
										g.DrawLine(penLighterColor, rcTab.X + 2, rcTab.Y,    rcTab.X + 1, rcTab.Y + 1);

										// draw lefmost lines bottom left corner
										g.DrawLine(penLighterColor, rcTab.X, rcTab.Y + 2, rcTab.X, rcTab.Bottom - 3);
										g.DrawLine(penLightColor,   rcTab.X + 1, rcTab.Y + 2, rcTab.X + 1, rcTab.Bottom - 3);
					
										// Calculate right darkness
										rightDarkness = rcTab.Right - 1;
										if (drawNextToSelected)
										{
														rightDarkness -= 1;
										
														if (rcTab.Bottom == rcControl.Bottom)
														{
																		rightDarkness += 1;
														}
										}

										// bottom line
										g.DrawLine(penDarkColor, rcTab.X + 2, rcTab.Bottom - 1, rightDarkness, rcTab.Bottom - 1);

										// line above the bottom line
										g.DrawLine(penDarkerColor, rcTab.X + 2, rcTab.Bottom - 2, rightDarkness, rcTab.Bottom - 2);
					
										// bottom left corner
										g.DrawLine(penDarkColor, rcTab.X + 2, rcTab.Bottom - 1, rcTab.X + 1, rcTab.Bottom - 2);
					
										rcTab.Inflate (-2, -2);
										rcTab.Width = rcTab.Width + 2;

										break;
								case Janus.Windows.UI.Tab.TabStripAlignment.Right:
													
										// draw leftmost lines top right corner
										rightDarkness = rcTab.X;
										if (drawNextToSelected)
										{
														rightDarkness += 1;
														if (rcTab.Y == rcControl.Top)
														{
																		rightDarkness -= 1;
														}
										}
										g.DrawLine(penLighterColor, rightDarkness, rcTab.Y, rcTab.Right - 2, rcTab.Y);
										g.DrawLine(penLightColor,   rightDarkness, rcTab.Y + 1, rcTab.Right - 2, rcTab.Y + 1);
										g.DrawLine(penLighterColor, rcTab.Right - 2, rcTab.Y, rcTab.Right - 1, rcTab.Y + 1);

										// draw lefmost lines bottom right corner
										rightDarkness = rcTab.X;
										if (drawNextToSelected)
										{
														rightDarkness += 1;
														if (rcTab.Bottom == rcControl.Bottom)
														{
																		rightDarkness -= 1;
														}
										}

										g.DrawLine(penDarkColor, 	rcTab.Right  - 1, rcTab.Y + 2, rcTab.Right - 1, rcTab.Bottom - 3);
										g.DrawLine(penDarkerColor,  rcTab.Right  - 2, rcTab.Y + 2, rcTab.Right - 2, rcTab.Bottom - 3);
										g.DrawLine(penDarkColor,    rcTab.Right - 1, rcTab.Bottom- 3, rcTab.Right  - 2, rcTab.Bottom - 2);

										g.DrawLine(penDarkColor,   rightDarkness , rcTab.Bottom  - 1, rcTab.Right  - 3, rcTab.Bottom - 1);
										g.DrawLine(penDarkerColor, rightDarkness , rcTab.Bottom  - 2, rcTab.Right  - 3, rcTab.Bottom - 2);
					
										rcTab.Inflate (-2, -2);
										rcTab.Width = rcTab.Width + 2;
										// The Right strip's open side is the left, so after the
										// width is restored X moves left by 2.
										rcTab.X -= 2;

										break;
						}

						// Only pens made in this method are disposed; system pens are shared and
						// must never be disposed.
						if (isCustomColor)
						{
										// Dispose unused objects
										penLighterColor.Dispose(); 
										penLighterColor = null;
										penLightColor.Dispose();
										penLightColor = null;
										penDarkColor.Dispose();
										penDarkColor = null;
										penDarkerColor.Dispose();		
										penDarkerColor = null;
						}

						return rcTab;
		}

		#endregion

		#region DrawIcon
		public static void DrawIcon(Graphics g, Icon icon, Image Image, int imageIndex, ImageList ImageList, Rectangle rcIcon, bool Enabled, bool Hot, bool Pushed, Color BackColor, VisualStyle Style, bool ShowShadows, ImageAttributes ia)
		{
			// Office2003 style skips every offset. OfficeXP hot without shadows draws the drop
			// shadow first and then lifts the icon by (-1,-1); the other styles push the icon by
			// (1,1) when pressed.
			if (Style != VisualStyle.Office2003)
			{
				if (Enabled)
				{
					if (Pushed || Hot)
					{
						if (!ShowShadows && Style == VisualStyle.OfficeXP)
						{
							if (Hot && ! Pushed)
							{
								DrawingHelper.DrawIcon(g, icon, Image, rcIcon);
								rcIcon.Offset(-1, -1);
							}
						} 
						else
						{
							if (Pushed)
							{
								rcIcon.Offset(1, 1);
							}
						}
					}
				}
			}

			// Draw the icon
			if (icon != null)
			{
				DrawIcon(g, icon, rcIcon, Enabled, BackColor);
				return;
			}

			// Draw the image
			if (Image != null)
			{
				if (Enabled)
				{
					if (ia == null)
					{
						if (imageIndex >= 0 && ImageList != null && imageIndex < ImageList.Images.Count)
							ImageList.Draw(g, rcIcon.X, rcIcon.Y, rcIcon.Width, rcIcon.Height, imageIndex);
						else
							g.DrawImage(Image, rcIcon);
					}
					else
						g.DrawImage(Image, rcIcon, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, ia);
				}
				else
				{
					Bitmap Picture = new Bitmap(Image, rcIcon.Width, rcIcon.Height);
					ControlPaint.DrawImageDisabled(g, Picture, rcIcon.X, rcIcon.Y, BackColor);
					Picture.Dispose();
					Picture = null;
				}
			}
		}

		#endregion

		#region DrawIcon
		public static void DrawIcon(Graphics g, Icon icon, Image Image, Rectangle RcIcon)
		{
						// This colour matrix zeroes red, green and blue and keeps a quarter of the
						// alpha, so the image is drawn as a faint black shadow.
						ImageAttributes Ia = new ImageAttributes();
						Ia.SetColorMatrix(new System.Drawing.Imaging.ColorMatrix(new float[][]{new float[]{0f, 0f, 0f, 0f, 0f}, 
																						new float[]{0f, 0f, 0f, 0f, 0f}, 
																						new float[]{0f, 0f, 0f, 0f, 0f},
																						new float[]{0f, 0f, 0f, 0.25f, 0f}, 
																						new float[]{0f, 0f, 0f, 0f, 1f}}), System.Drawing.Imaging.ColorMatrixFlag.Default);

						// The shadow is drawn one pixel down and right of the rectangle;
						// offsetting by (-2,-2) then places the icon itself one pixel up and left
						// of the original spot.
						RcIcon.Offset(1, 1);						
						if (icon != null)
						{
										Bitmap iconBitmap = icon.ToBitmap();
										Bitmap Pic = new Bitmap(iconBitmap, RcIcon.Size);
										iconBitmap.Dispose();
										g.DrawImage(Pic, RcIcon, 1, 1, RcIcon.Width, RcIcon.Height, GraphicsUnit.Pixel, Ia);
										Pic.Dispose();
										RcIcon.Offset(-2, -2);
										DrawingHelper.DrawIcon(g, icon, RcIcon, false, Color.Empty);
						}
						else if (Image != null)
						{
							g.DrawImage(Image, RcIcon, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, Ia);
							RcIcon.Offset(-2, -2);
							g.DrawImage(Image, RcIcon, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel);
						}

						Ia.Dispose();
						Ia = null;
		}
		#endregion

		#region loadIcon(Icon)
		private static Bitmap loadIcon(Icon iconToConvert)
		{
			// assert permission
			SecurityPermission persimm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			persimm.Assert();
			try
			{
				// native struct
				BRARORA.ICONINFO ii = default(BRARORA.ICONINFO);

				// fill the icon info
				BRARORA.a(iconToConvert.Handle, out ii);
    
				// load bitmap from handle
				Bitmap bmp = Bitmap.FromHbitmap(ii.bxq);
    
				// get rid of handle, to avoid GDI handle leak
				BRARORA.a(ii.bxq);
				BRARORA.a(ii.bxp);
    
				// is it a 32 bit bitmap?
				if (Image.GetPixelFormatSize(bmp.PixelFormat) < 32)
				{
					bmp.Dispose();
					// no, so return what we've got
					return iconToConvert.ToBitmap();
				}
					
				// we've got a 32 bit image, but are there pixels with alpha?
				// find out by locking pixel data
				Rectangle bmBounds = new Rectangle(0, 0, bmp.Width, bmp.Height);
				BitmapData bmData = bmp.LockBits(bmBounds, ImageLockMode.ReadOnly, bmp.PixelFormat);
				// dstBitmap shares the locked Scan0 memory rather than copying it, so it is only
				// valid until UnlockBits; the copy made below is what lets the result outlive the
				// lock.
				Bitmap dstBitmap = new Bitmap(bmData.Width, bmData.Height, bmData.Stride, PixelFormat.Format32bppArgb, bmData.Scan0);
    
				bool bPerPixelAlpha = false;

				// look for a partially transparent pixel
				for (int y = 0; y <= bmData.Height - 1; y++)
				{
					for (int x = 0; x <= bmData.Width - 1; x++)
					{
						// Each pixel is read as 4 bytes at stride times y plus 4 times x, which
						// holds because the size check above proved the bitmap is 32 bits per
						// pixel.
						Color pixelColor = Color.FromArgb(System.Runtime.InteropServices.Marshal.ReadInt32(bmData.Scan0, bmData.Stride * y + 4 * x));
						// Only an alpha strictly between 0 and 255 counts. An icon that is fully
						// opaque, or opaque with fully clear areas, keeps the ToBitmap path below.
						if (pixelColor.A > 0 & pixelColor.A < 255)
						{
							bPerPixelAlpha = true;
							break;
						}
					}

					if (bPerPixelAlpha)
						break;
				}

				// protect returned image from lost its content after this method returns
				Bitmap alphaCopy = bPerPixelAlpha ? new Bitmap(dstBitmap) : null;

				// cleanup...
				bmp.UnlockBits(bmData);
				dstBitmap.Dispose();
				bmp.Dispose();
    
				if (bPerPixelAlpha)
					return alphaCopy;
				else 
					// creates a copy of the icon bitmap, so it is not dependent on the icon
					// the icon MIGHT not be available as long as the returned bitmap has to live
					return new Bitmap(iconToConvert.ToBitmap());
			}
			finally
			{
				// revert assertion
				CodeAccessPermission.RevertAssert();
			}
		}		
        #endregion

		#region DrawIcon(Graphics,Icon,Rectangle,bool,Color)

		/// <summary>
		/// Draws an icon within the rectangle provided..
		/// </summary>
		/// <param name="g">The graphics object to draw to.</param>
		/// <param name="icon">The icon to be drawn.</param>
		/// <param name="rcIcon">The reactangle to draw the icon in.</param>
		/// <param name="Enabled">whether the intened image is should be disabled or not.</param>
		/// <param name="BackColor">the background color to remove from the icon if disabled.</param>
		public static void DrawIcon(Graphics g, Icon icon, Rectangle rcIcon, bool Enabled, Color BackColor)
		{
			Icon iconCopy = null,
				 iconMatching = null;
						
			// find the best matching icon to load
			if (icon.Size == rcIcon.Size) 
				iconCopy = icon;
			else 
			{
				// Asking the Icon constructor for the rectangle size may still return a different
				// size when the icon holds no such image; in that case the original icon is drawn,
				// scaled.
				iconMatching = new Icon(icon, rcIcon.Size);
				if (iconMatching.Size != rcIcon.Size) 
					iconCopy = icon;
				else 
					// better matching icon found
					iconCopy = iconMatching;
			}

			if (Enabled) 
				g.DrawIcon(iconCopy, rcIcon);
			else 
			{
				Bitmap i = loadIcon(iconCopy);
				// The disabled image is first scaled to the rectangle because DrawImageDisabled
				// draws at the image's own size.
				if (i.Size != rcIcon.Size )
				{
					Bitmap scaled = new Bitmap(i, rcIcon.Size);
					i.Dispose();
					i = scaled;
				}

				ControlPaint.DrawImageDisabled(g, i, rcIcon.X, rcIcon.Y, BackColor);
				i.Dispose();
				i = null;
			}

			// is there an icon that has to be destroyed?
			if (iconMatching != null && iconMatching != icon) 
			{
				iconMatching.Dispose();
				iconMatching = null;
			}
		}

		#endregion

		#region CompareColor
		public static bool CompareColor(Color color1, Color color2)
		{
						if (color1.A == color2.A && color1.R == color2.R && color1.G== color2.G && color1.B== color2.B)
										return true;

						return false;
		}
		#endregion

		#region Compare (Object, Object, IComparer,bool)
		
		/// <summary>
		/// Used to compare two objects using the IComparer passed in if any.
		/// </summary>
		/// <param name="object1">First object to compare.</param>
		/// <param name="object2">Second object to compare.</param>
		/// <param name="comparer">IComparer to be used in case it's not null.</param>
		/// <returns> equal to zero if object1 and object2 are the same.
		///			  greater than zero ir obhect2 is greater than object1.
		///			  less than zero if object1 is greater than object 2.</returns>
		internal static int Compare(object object1, object object2, IComparer comparer,bool caseInsensitive)
		{
			int result = 0;

			try
			{

				// Without a comparer, DBNull counts as null, and null sorts before any value: null
				// against a value gives -1, a value against null gives 1, and two nulls give 0.
				if (comparer == null) 
				{
					if (object1 == DBNull.Value)
						object1 = null;
					
					if (object2 == DBNull.Value)
						object2 = null;
						
					if (object1 is string && object2 is string) 
						result = string.Compare((string)object1, (string)object2, caseInsensitive, System.Globalization.CultureInfo.CurrentCulture);					
					else if (object1 != null)
					{					
							if (object2 != null)										
							{
											if (object1 is IComparable)
											{
															// When the types differ, the second value is
															// converted to the first value's type; if it cannot
															// be converted the result is 1 rather than an
															// exception.
															if (object2.GetType() == object1.GetType())
															{
																			result = ((IComparable) object1).CompareTo(object2);
															}
															else
															{
																			try
																			{
																							object object2Converted =System.Convert.ChangeType(object2,object1.GetType());
																							result = ((IComparable)object1).CompareTo(object2Converted);
																			}
																			catch
																			{
																							result = 1;
																			}
															}
											}
											 
											else if (object1.Equals(object2))							
												result = 0;
											else							
												result = 1;					
							}
							else
							{
								result=1;
							}					
					}					
					else if (object2 != null)
					{						
					    result=-1;	
					}	
				}
				else
				{					
					result = comparer.Compare(object1, object2);
				}
			}
			catch
			{
				result = 1;
			}

			return result;
		}
		#endregion

		#region CompareKey (Object, Object, IComparer,bool)
		
		/// <summary>
		/// Used to compare two objects using the IComparer passed in if any.
		/// </summary>
		/// <param name="object1">First object to compare.</param>
		/// <param name="object2">Second object to compare.</param>
		/// <param name="comparer">IComparer to be used in case it's not null.</param>
		/// <returns> equal to zero if object1 and object2 are the same.
		///			  greater than zero ir obhect2 is greater than object1.
		///			  less than zero if object1 is greater than object 2.</returns>
		public static int CompareKey(object object1, object object2, IComparer comparer,bool caseInsensitive)
		{
			int result = 0;

			try
			{

				if (comparer == null) 
				{
					if (object1 == DBNull.Value)
						object1 = null;
					
					if (object2 == DBNull.Value)
						object2 = null;
						
					// Key strings compare with the invariant culture, so key order does not change
					// with the user's locale, unlike the culture-aware Compare above.
					if (object1 is string && object2 is string) 
						result = string.Compare((string)object1, (string)object2, caseInsensitive, System.Globalization.CultureInfo.InvariantCulture);					
					else if (object1 != null)
					{					
							if (object2 != null)										
							{
											// Unlike Compare, there is no type conversion here: a
											// type mismatch throws inside CompareTo and the catch
											// below turns it into 1.
											if (object1 is IComparable)											
												result = ((IComparable) object1).CompareTo(object2);					
											else if (object1.Equals(object2))							
												result = 0;
											else							
												result = 1;					
							}
							else
							{
								result=1;
							}					
					}					
					else if (object2 != null)
					{						
					    result=-1;	
					}	
				}
				else
				{					
					result = comparer.Compare(object1, object2);
				}
			}
			catch
			{
				result = 1;
			}

			return result;
		}
		#endregion

		#region IsDBNull(object)
		/// <summary>
		/// Checks to see wether this value is a null valued cell or not.
		/// </summary>
		/// <param name="value">the object value to check for.</param>
		/// <returns>True if the object checked is means Null</returns>
		public static bool IsDBNull(object value)
		{
			// if null, return true
			if (value == null)
				return true;
			
			// if DBNull, return true
			if (Convert.IsDBNull(value))
				return true;
			
			// a non Null value is present
			return false;
		}
		#endregion

		#region DrawBorders(Graphics, UIControlAppearance, Rectangle, BorderStyle)
		/// <summary>
		/// Draws the borders around a given control base on the UIControlAppearance and the BordersStyle.
		/// </summary>
		/// <returns>A rectangle measuring after the borders have been drawn</returns>
		public static Rectangle DrawBorders(Graphics g, UIControlAppearance appearance, Rectangle bounds, BorderStyle borderStyle)
		{
			// Input validation
			if (appearance == null || borderStyle == BorderStyle.None)  
				return bounds;

			// Defined Variables
			Pen pnl = null; 	

			// Paint the borders always flat
			if ( borderStyle == BorderStyle.Flat )
				return DrawFlatBorder(g, appearance.nm.FlatBorderPen, bounds);

			   // TopLeft
			   switch (borderStyle) 
			   {
					case BorderStyle.Raised:
					case BorderStyle.RaisedLight3D:
								pnl	= appearance.c();
								break;
					
					case BorderStyle.Sunken:
					case BorderStyle.SunkenLight3D:
								pnl	= appearance.d(); 
								break;
			   }

 			   g.DrawLine(pnl, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
			   g.DrawLine(pnl, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);

			   // BottomRight
			   switch (borderStyle)
			   {
					// RaisedLight3D uses the darker pen for its single bottom-right line, while
					// Raised uses the other pen and adds an inner line.
					case BorderStyle.Raised:
								pnl	= appearance.e();
								break;
					case BorderStyle.RaisedLight3D:
								pnl	= appearance.d();
								break;
					case BorderStyle.Sunken:
					case BorderStyle.SunkenLight3D:
								pnl	= appearance.c();
								break;
			   }

				g.DrawLine(pnl, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			    g.DrawLine(pnl, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);

				// InnerBorder
				if (borderStyle == BorderStyle.Raised || borderStyle == BorderStyle.Sunken)
				{
					 bounds.Inflate(-1, -1);
					 
					 // TopLeft
					 if (borderStyle == BorderStyle.Raised)
						pnl = appearance.b();
					 else
						pnl = appearance.e();

 					 g.DrawLine(pnl, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
			         g.DrawLine(pnl, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
					
					 // BottomRight
					 if (borderStyle == BorderStyle.Raised)
						pnl = appearance.d();
					 else
						pnl = appearance.b();

 					 g.DrawLine(pnl, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			         g.DrawLine(pnl, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
				}

				// The outer ring is always removed from the returned bounds; None returned at the
				// top, so this test always passes here.
				if ( borderStyle != BorderStyle.None )
					bounds.Inflate(-1, -1);

			   return bounds;
		}
		#endregion

		#region DrawImageListText(Graphics, Size, ref Rectangle, ImageHorizontalAlignment, string, StringFormat, Font, bool)
		/// <summary>
		/// Calculates the width of a text without clipping it into the rectangle.
		/// </summary>
		/// <returns>int X Displacement.</returns>
		public static int DrawImageListText(Graphics g, Size sizeImage, ref Rectangle rcBox, ImageHorizontalAlignment imageAlign, string text, StringFormat sFormat, Font controlFont, bool _RightToLeft)
		{						
			return DrawImageListTextPadded(g, sizeImage, ref rcBox, 0, imageAlign, text, sFormat, controlFont, _RightToLeft);
		}
		#endregion

		#region DrawImageListText(Graphics, Size, ref Rectangle, int, ImageHorizontalAlignment, string, StringFormat, Font, bool)
		/// <summary>
		/// Calculates the width of a text without clipping it into the rectangle.
		/// </summary>
		/// <returns>int X Displacement.</returns>
		public static int DrawImageListText(Graphics g, Size sizeImage, ref Rectangle rcBox, int buttonWidth, ImageHorizontalAlignment imageAlign, string text, StringFormat sFormat, Font controlFont, bool _RightToLeft)
		{
			// The text width is rounded down and one is added so the measured text is not clipped.
			// For example, a measured width of 40.6 gives 41.
			int score = 0;			
			StringAlignment horzAlign = sFormat.Alignment;
			int xImage;
			// In right to left, near and far swap, and before and after text swap, so the layout
			// below can be written for left to right only.
			if (_RightToLeft)
			{
				if (horzAlign == StringAlignment.Far)
					horzAlign = StringAlignment.Near;
				else if (horzAlign == StringAlignment.Near )
					horzAlign = StringAlignment.Far;

				switch (imageAlign)
				{
					case ImageHorizontalAlignment.AfterText:
						imageAlign = ImageHorizontalAlignment.BeforeText;
						break;
					case ImageHorizontalAlignment.BeforeText:
						imageAlign = ImageHorizontalAlignment.AfterText;
						break;
					case ImageHorizontalAlignment.Far:
						imageAlign = ImageHorizontalAlignment.Near;
						break;
					case ImageHorizontalAlignment.Near:
						imageAlign = ImageHorizontalAlignment.Far;
						break;
				}
			}

			switch (imageAlign)
			{
				case Janus.Windows.EditControls.ImageHorizontalAlignment.Near:
					xImage = rcBox.Left;
					
					score = (int)(g.MeasureString(text, controlFont, buttonWidth, sFormat).Width)+ 1;
					
					if (horzAlign == StringAlignment.Center)
					{
						// With centred text and the image before it, the image and text are
						// centred together. For example, a box 100 wide, an image of 16 and text
						// of 41 moves X by 16 + 21 = 37.
						rcBox.X += sizeImage.Width + ((rcBox.Width - sizeImage.Width - score) / 2);
						rcBox.Width = score;
					}
					else if (horzAlign == StringAlignment.Far)
					{
						rcBox.X = rcBox.Right - score;
						rcBox.Width = rcBox.Width - sizeImage.Width;
					}
					else
					{
						rcBox.X += sizeImage.Width;
						rcBox.Width = rcBox.Width - sizeImage.Width;
					}					
					
					return xImage;

				case Janus.Windows.EditControls.ImageHorizontalAlignment.Center:
					return rcBox.Left + (rcBox.Width - sizeImage.Width) / 2;

				case Janus.Windows.EditControls.ImageHorizontalAlignment.Far:
					xImage = rcBox.Right - sizeImage.Width;
					
					score = (int)(g.MeasureString(text, controlFont, buttonWidth, sFormat).Width)+ 1;		
					
					if (horzAlign == StringAlignment.Center)
					{
						rcBox.X += (rcBox.Width - score - sizeImage.Width) / 2;
						rcBox.Width = score;
					}
					else if (horzAlign == StringAlignment.Far)
					{
						rcBox.X = rcBox.Right - sizeImage.Width - score;
						rcBox.Width-=sizeImage.Width;
					}
					else
						rcBox.Width-=sizeImage.Width;
					 
					return xImage;

				case Janus.Windows.EditControls.ImageHorizontalAlignment.AfterText:
					score = (int)(g.MeasureString(text, controlFont, buttonWidth, sFormat).Width)+ 1;	
					if (horzAlign == StringAlignment.Center)
					{
						rcBox.X += (rcBox.Width - score - sizeImage.Width) / 2;
						rcBox.Width = score;
						return rcBox.Right;
					}
					else if (horzAlign == StringAlignment.Far)
					{
						rcBox.Width = buttonWidth;
						return rcBox.Right;
					}
					rcBox.Width = score;
					return rcBox.Right;

				default:
					score = (int)(g.MeasureString(text, controlFont, buttonWidth, sFormat).Width)+ 1;	
					if (horzAlign == StringAlignment.Center)
					{
						rcBox.X += ((rcBox.Width - sizeImage.Width - score) / 2) + sizeImage.Width + 2;
						rcBox.Width = score;
						return rcBox.X - sizeImage.Width - 2;
					}
					else if (horzAlign == StringAlignment.Far)
					{
						rcBox.Width = buttonWidth;
						return rcBox.X - sizeImage.Width - 2;
					}
					
					int right=rcBox.X;
					rcBox.X += sizeImage.Width + 2;
					rcBox.Width = buttonWidth - 2;
					return right;
			}
		}
		#endregion

		#region DrawImageListTextPadded(Graphics, Size, ref Rectangle, int, ImageHorizontalAlignment, string, StringFormat, Font, bool)
		/// <summary>
		/// Calculates the image position and the text bounds, keeping a padding around image and text.
		/// </summary>
		/// <returns>int X Displacement.</returns>
		public static int DrawImageListTextPadded(Graphics g, Size sizeImage, ref Rectangle rcBox, int buttonWidth, ImageHorizontalAlignment imageAlign, string text, StringFormat sFormat, Font controlFont, bool _RightToLeft)
		{
			StringAlignment horzAlign = sFormat.Alignment;
			int textWidth;
			int xImage;

			if (_RightToLeft)
			{
				if (horzAlign == StringAlignment.Far)
					horzAlign = StringAlignment.Near;
				else if (horzAlign == StringAlignment.Near)
					horzAlign = StringAlignment.Far;

				switch (imageAlign)
				{
					case ImageHorizontalAlignment.AfterText:
						imageAlign = ImageHorizontalAlignment.BeforeText;
						break;
					case ImageHorizontalAlignment.BeforeText:
						imageAlign = ImageHorizontalAlignment.AfterText;
						break;
					case ImageHorizontalAlignment.Far:
						imageAlign = ImageHorizontalAlignment.Near;
						break;
					case ImageHorizontalAlignment.Near:
						imageAlign = ImageHorizontalAlignment.Far;
						break;
				}
			}

			switch (imageAlign)
			{
				case ImageHorizontalAlignment.Near:
					xImage = rcBox.Left + 2;
					// The padded version keeps 2 pixels around the image and text; a gap of 4
					// between image and text is reserved in the near and far cases.
					textWidth = (int)(g.MeasureString(text, controlFont, buttonWidth, sFormat).Width) + 2;

					if (horzAlign == StringAlignment.Center)
						rcBox.X += sizeImage.Width + 4 + (rcBox.Width - sizeImage.Width - textWidth - 4) / 2;
					else if (horzAlign == StringAlignment.Far)
						rcBox.X = rcBox.Right - textWidth;
					else
						rcBox.X += sizeImage.Width + 4;

					rcBox.Width = textWidth;
					return xImage;

				case ImageHorizontalAlignment.Center:
					return rcBox.Left + (rcBox.Width - sizeImage.Width) / 2;

				case ImageHorizontalAlignment.Far:
					xImage = rcBox.Right - sizeImage.Width - 2;
					textWidth = (int)(g.MeasureString(text, controlFont, buttonWidth, sFormat).Width) + 2;

					if (horzAlign == StringAlignment.Center)
						rcBox.X += (rcBox.Width - textWidth - sizeImage.Width - 4) / 2;
					else if (horzAlign == StringAlignment.Far)
						rcBox.X = rcBox.Right - sizeImage.Width - textWidth - 4;

					rcBox.Width = textWidth;
					return xImage;

				case ImageHorizontalAlignment.AfterText:
					textWidth = (int)(g.MeasureString(text, controlFont, buttonWidth, sFormat).Width) + 2;

					if (horzAlign == StringAlignment.Center)
						rcBox.X += (rcBox.Width - textWidth - sizeImage.Width) / 2;
					else if (horzAlign == StringAlignment.Far)
						rcBox.X = rcBox.Right - textWidth - sizeImage.Width;

					rcBox.Width = textWidth;
					return rcBox.Right;

				default:
					textWidth = (int)(g.MeasureString(text, controlFont, buttonWidth, sFormat).Width) + 2;

					if (horzAlign == StringAlignment.Center)
					{
						rcBox.X += (rcBox.Width - sizeImage.Width - textWidth) / 2 + sizeImage.Width + 2;
						rcBox.Width = textWidth;
						return rcBox.X - sizeImage.Width - 2;
					}
					else if (horzAlign == StringAlignment.Far)
					{
						rcBox.X = rcBox.Right - textWidth;
						rcBox.Width = textWidth;
						return rcBox.X - sizeImage.Width - 2;
					}

					int xLeft = rcBox.X;
					rcBox.X += sizeImage.Width + 2;
					rcBox.Width = textWidth;
					return xLeft;
			}
		}
		#endregion

		#region DrawImageListText(Graphics, Size, ref Rectangle, ImageVerticalAlignment, string, StringFormat, Font, bool)
		/// <summary>
		/// Calculates the height of a text without clipping it into the rectangle.
		/// </summary>
		/// <returns>int Y Displacement.</returns>
		public static int DrawImageListText(Graphics g, Size sizeImage, ref Rectangle rcBox, ImageVerticalAlignment imageAlign, string text, StringFormat sFormat, Font controlFont, bool _RightToLeft)
		{
			int score = 0;            						
			int tempRight = rcBox.Top;

			switch (imageAlign)
			{
				case Janus.Windows.EditControls.ImageVerticalAlignment.BottomOfText:
					score = (int)(g.MeasureString(text, controlFont, rcBox.Width, sFormat).Height);
					// The text is centred only when there is room; slag can go negative and is
					// then ignored, so the text starts at the top of the box.
					int slag = (rcBox.Height - score - sizeImage.Height - 2) / 2;
					
					if (slag > 0)
						rcBox.Y += slag;
					
					rcBox.Height = score;
					
					// The image goes 2 pixels below the measured text.
					return rcBox.Y + score + 2;

				case Janus.Windows.EditControls.ImageVerticalAlignment.Near:
					return rcBox.Top;

				case Janus.Windows.EditControls.ImageVerticalAlignment.Far:
					return rcBox.Bottom - sizeImage.Height;

				case Janus.Windows.EditControls.ImageVerticalAlignment.TopOfText:
					score = (int)(g.MeasureString(text, controlFont, rcBox.Width, sFormat).Height);
					tempRight += (rcBox.Height - score - sizeImage.Height) / 2;
					
					// The image is clamped so it never starts above the box even when the text and
					// image are taller than it.
					if (tempRight < rcBox.Top)
						tempRight = rcBox.Top;
					
					rcBox.Y = tempRight + sizeImage.Height + 1;
					rcBox.Height = score;
					
					return tempRight;

				default:
					return rcBox.Top + (rcBox.Height - sizeImage.Height) / 2;
			}
		}
		#endregion

		#region FillBackGround
		/// <summary>
		/// Paints the background of the control based on the BackgroundType.None, BackgroundType.Solid or BackgroundType.Gradient.
		/// </summary>
		public static void FillBackGround(Graphics g, UIFormatStyle renderOs, Rectangle rcFill, Rectangle rcPaint)
		{
			Rectangle rcIntersect = Rectangle.Intersect(rcFill, rcPaint);
			// When the fill and paint rectangles do not overlap, nothing is painted.
			if (rcIntersect.Width == 0 || rcIntersect.Height == 0)
				return;

			// Paint the background
			Brush br = renderOs.a(rcPaint);
			if (br != null)
				g.FillRectangle(br, rcIntersect);

			if (renderOs.BackgroundImage != null)
			{
				switch (renderOs.BackgroundImageDrawMode)
				{
					case BackgroundImageDrawMode.Center:
						FillBackgroundImageCenter(g, renderOs.BackgroundImage, rcPaint);
						break;
					// The Empty draw mode is treated the same as Stretch.
					case BackgroundImageDrawMode.Empty:
					case BackgroundImageDrawMode.Stretch:
						FillBackgroundImageStretch(g, renderOs.BackgroundImage, rcPaint);
						break;
					case BackgroundImageDrawMode.Tile:
						FillBackgroundImageTile(g, renderOs.BackgroundImage, rcPaint);
						break;
				}
			} 
		}
		#endregion

		#region FillBackGroundImageCenter
		public static void FillBackgroundImageCenter(Graphics g, Image Image, Rectangle RcBounds)
		{
			Region oldClipRegion = null;
			Region Rg = g.Clip;
			// Clipping is set only when the image overflows the bounds; the caller's clip is put
			// back afterwards.
			if (Image.Width > RcBounds.Width || Image.Height > RcBounds.Height)
			{
				// Clip the image inside the bounds rectangle
				oldClipRegion = new Region(RcBounds);
				g.Clip = oldClipRegion;
			}

			int newX = RcBounds.X + (RcBounds.Width - Image.Width) / 2;
			int newY = RcBounds.Y + (RcBounds.Height - Image.Height) / 2;
			
			// Draw image at center without stretching it
			g.DrawImage(Image, new Rectangle(newX, newY, Image.Width, Image.Height), 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel);

			if (oldClipRegion != null)
			{
				g.Clip = Rg;
				// release resources
				oldClipRegion.Dispose();
				oldClipRegion = null;
			}
		}
		#endregion

		#region FillBackGroundImageStretch
		public static void FillBackgroundImageStretch(Graphics g, Image Image, Rectangle RcBounds)
		{
			// Draw image at upper-left stretching it
			g.DrawImage(Image, RcBounds, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel);
		}
		#endregion

		#region FillBackGroundImageTile
		public static void FillBackgroundImageTile(Graphics g, Image Image, Rectangle RcBounds)
		{
			// Create texture brush to draw image at tiling mode
			Brush brBack = new TextureBrush(Image, WrapMode.Tile);
			g.FillRectangle(brBack, RcBounds);
			brBack.Dispose();
		}
		#endregion

		#region DrawControlBackgroundAndBorders

		/// <summary>
		/// Draws the image and the text of a control.
		/// </summary>
		/// <param name="g">Graphics to paint the control with.</param>
		/// <param name="textBrush">The brush to draw the text with.</param>
		/// <param name="textPaint">The text to draw in the control.</param>
		/// <param name="imagePaint">The image to draw in the control.</param>
		/// <param name="imageIndex">The index of the image in the image list.</param>
		/// <param name="imageList">The image list of the control.</param>
		/// <param name="rcBounds">The bounds to draw in the control.</param>
		/// <param name="horzAlign">The HorizontalAlign type.</param>
		/// <param name="vertAlign">The VerticalAlign type.</param>
		/// <param name="sFormat">The StringFormat of the text.</param>
		/// <param name="controlFont">The font of the control.</param>
		/// <param name="_RightToLeft">Whether it is right to left or not.</param>
		/// <param name="Enabled">Whether the control is enabled or not.</param>
		/// <param name="disabledColor">The color to disable the image with.</param>
		public static void DrawControlBackgroundAndBorders(Graphics g, Brush textBrush, string textPaint, Image imagePaint, int imageIndex, ImageList imageList, Rectangle rcBounds,
					ImageHorizontalAlignment horzAlign, ImageVerticalAlignment vertAlign, StringFormat sFormat, System.Drawing.Font controlFont, bool _RightToLeft, bool Enabled, Color disabledColor)
		{
			// No painting if bounds are empty
			if (rcBounds.IsEmpty)
				return;

			System.Drawing.Region oldRegion, oldClipRegion;

			if (imagePaint != null)
			{
				// Set clipping region to rectangle
				oldClipRegion = new Region(rcBounds);
				// The clip is replaced by the bounds so the image and text cannot spill out; the
				// old clip is restored after the text is drawn.
				oldRegion = g.Clip;
				g.Clip = oldClipRegion;

				Point pImage = rcBounds.Location;
				// The horizontal pass runs first and narrows rcBounds to the text; the vertical
				// pass then measures the text inside that narrowed box.
				pImage.X = DrawImageListText(g, imagePaint.Size, ref rcBounds, horzAlign, textPaint, sFormat, controlFont, _RightToLeft);
				pImage.Y = DrawImageListText(g, imagePaint.Size, ref rcBounds, vertAlign, textPaint, sFormat, controlFont, _RightToLeft);

				if (Enabled)
				{
					if (imageIndex >= 0 && imageList != null && imageIndex < imageList.Images.Count)
						imageList.Draw(g, pImage.X, pImage.Y, imagePaint.Width, imagePaint.Height, imageIndex);
					else
						g.DrawImage(imagePaint, pImage.X, pImage.Y, imagePaint.Width, imagePaint.Height);
				}
				else
				{
					Bitmap Pic = new Bitmap(imagePaint, imagePaint.Width, imagePaint.Height);
					ControlPaint.DrawImageDisabled(g, Pic, pImage.X, pImage.Y, disabledColor);
					Pic.Dispose();
					Pic = null;
				}
										
				// Draw text only if any is needed
				if (textPaint != string.Empty && textBrush != null)
					g.DrawString(textPaint, controlFont, textBrush, rcBounds, sFormat);

				// Restore clipping region
				g.Clip = oldRegion;

				// Release resources
				oldClipRegion.Dispose();
				oldClipRegion = null;
				return;
			}

			// Just draw the text, no image
			if (textBrush != null && textPaint != string.Empty )
				g.DrawString(textPaint, controlFont, textBrush, rcBounds, sFormat);
		}
		#endregion

		#region Round
		/// <summary>
		/// Rounds the specified single-precision floating-point value to an integer.
		/// </summary>
		/// <param name="value">single-precision floating-point value</param>
		/// <returns>integer containing the closest possible value.</returns>
		public static int Round(float value)
		{
						return (int)(Math.Round(value, 0));
		}
		#endregion Round

		#region MapControlPointToDesktop
		/// <summary>
		/// Maps a point on screen from a control referencial to another
		/// </summary>
		/// <param name="source">The source control referential</param>
		/// <param name="dest">The destination control referential</param>
		/// <param name="e">A MouseEventArgs instance</param>
		/// <returns>A transformed MouseEventArgs instance.</returns>
		public static MouseEventArgs MapControlPointToDesktop(Control source, Control dest, MouseEventArgs e)
		{
			Point p = new Point(e.X, e.Y);
			p = source.PointToScreen(p);
			p = dest.PointToClient(p);

			return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
		}
		#endregion

		#region GetIndexDependingOnBools
		/// <summary>
		/// Used to compute the image index for toolbar button images when buttons are Windows-Office styled and not Toolbar2003.
		/// </summary>
		public static int GetIndexDependingOnBools(bool Enabled, bool Pushed, bool Hot)
		{
			// The order matters: disabled wins over everything, and hot together with pushed gives
			// 3 before pushed alone gives 2.
			if (!Enabled) 
				return 4; 

			if (Hot)
			{
				if (Pushed) 
					return 3;
			}
            
			if (Pushed) 
				return 2; 
			
			if (Hot) 
				return 5; 

			return 1; 			
		}
		#endregion

		#region GetIndexDependingOnBools2
		/// <summary>
		/// Used to compute the image index for toolbar button images when buttons are Toolbar2003.
		/// </summary>
		public static int GetIndexDependingOnBools2(bool Enabled, bool Pushed, bool Hot)
		{
			if (!Enabled) 
				return 4; 

			// Here hot wins over pushed, unlike the other variant.
			if (Hot) 
				return 3;
			
			if (Pushed) 
				return 2; 
			
			return 1;			
		}
		#endregion

		#region FlatButton
		/// <summary>
		/// Paints the flat, hot, separated, expanded or collapsed borders.
		/// </summary>
		public static void FlatButton(Graphics g, Rectangle RcBounds, UIFormatStyle renderOs, bool Hot, bool Separated, bool Expanded)
		{
					// The bounds grow by 2 on every side before the border or hot frame is
					// painted.
					RcBounds.Inflate(2, 2);

					if (Hot) 
					{
						int nIndex = 5; 
						if (Separated)
							nIndex= 6;
						JNSCX.a(g, RcBounds, nIndex);
						return;
					} 

					if (renderOs != null) 
					{
						Pen p = null;
						if (Expanded)
						{
							Brush textBrush = renderOs.a(RcBounds);
						
							if (textBrush != null)
								g.FillRectangle(textBrush, RcBounds);

							p = new Pen(renderOs.a(Separated, true));
						}
						else if (renderOs.ForeColor.IsEmpty)
							p = new Pen(SystemColors.GrayText);
						else 
							p = new Pen(renderOs.ForeColor);

						DrawFlatBorder(g, p, RcBounds);
						p.Dispose();
						p = null;
					}
		}
		#endregion

		#region LoadBitmap
		public static Bitmap LoadBitmap(string strName)
		{
			try 
			{
				// The bitmap is read as a resource next to UIFormatStyle; magenta becomes
				// transparent, and any load failure returns null.
				Bitmap b = new Bitmap(typeof(UIFormatStyle), strName);
				b.MakeTransparent(Color.Magenta);
				return b;
			}
			catch {}
			
			return null;
		}

		#endregion LoadBitmap
		
		#region DrawCurvedHook
		/// <summary>
		/// Draws a Windows-XP-Style Focus Rect with curve corners.
		/// </summary>
		/// <param name="e">The graphix context.</param>
		/// <param name="start">The point where to start drawing (upper left corner).</param>
		/// <param name="alphaStart">The alpha channel of the first color.</param>
		/// <param name="alphaIntervall">The interveall between two alpha values.</param>
		/// <param name="color">The RGB color.</param>
		public static void DrawCurvedHook(Graphics e, System.Drawing.Point start,
																						int alphaStart, int alphaIntervall,
																						System.Drawing.Color color)
		{
						Size nextHookSize = new Size(4, 4);
						Color c;
						Color t;
						LinearGradientBrush b;
						System.Drawing.Pen o;

						for (int i = 0; i < 4; i++)
						{
										// The alpha rises by alphaIntervall over each of the four
										// columns; with alphaStart plus 3 times alphaIntervall
										// above 255, FromArgb throws.
										c = System.Drawing.Color.FromArgb(alphaStart + alphaIntervall * i, color);
										t = System.Drawing.Color.FromArgb(0, 0, 0, 0);

										System.Drawing.Rectangle r = new System.Drawing.Rectangle(start, nextHookSize);

										if (r.Height > 0 && r.Width > 0)
										{
														b = new LinearGradientBrush(r, t, c, (float)(270));
														o = new System.Drawing.Pen(b);
														Point pNew = start;
														pNew.Y += 3;
														e.DrawLine(o, start, pNew);
														o.Dispose();
														o = null;
														b.Dispose();
														b = null;
										}

										start.Offset( 1, 0);
						}
		}
		#endregion
		
		#region DrawIdeResizeRectangle
		/// <summary>
		/// Draws a resize rectangle that brightens on mouse over.
		/// </summary>
		/// <param name="e">The graphix context.</param>
		/// <param name="start">The point where to start drawing (upper left corner).</param>
		/// <param name="alphaStart">The alpha channel of the first color.</param>
		/// <param name="alphaIntervall">The interveall between two alpha values.</param>
		/// <param name="color">The RGB color.</param> 
		public static void DrawIdeResizeRectangle(Graphics e, System.Drawing.Point start,
																								int alphaStart, int alphaIntervall,
																								System.Drawing.Color color)
		{
						Size nextHookSize = new Size(4, 4);
						Rectangle r;
						LinearGradientBrush b;
						Color c;
						Color t;
						System.Drawing.Pen o;

						for (int i = 0; i < 4; i++)
						{
										c = System.Drawing.Color.FromArgb(alphaStart + alphaIntervall * i, color);
										t = System.Drawing.Color.FromArgb(0, 0, 0, 0);

										r = new System.Drawing.Rectangle(start, nextHookSize);

										if (r.Width > 0 && r.Height > 0)
										{
														b = new LinearGradientBrush(r, c, t, (float)(0));
														o = new System.Drawing.Pen(b);
														Point pNew = start;
														pNew.X += 3;
														e.DrawLine(o, start, pNew);
														o.Dispose();
														o = null;
														b.Dispose();
														b = null;
										}

										start.Offset( 0, 1);
						}
		}
		#endregion

		#region GetImageIndex
		/// <summary>
		/// Gets the index in the image list of the image to show for a command item in the given view.
		/// </summary>
		/// <returns>The image index, or -1 if none applies.</returns>
		public static int GetImageIndex(ImageList imageList, CommandItem item, Janus.Windows.UI.CommandBars.View view)
		{
			if (item.Command.q() == null && imageList != null)
			{
				bool smallIcons = view == Janus.Windows.UI.CommandBars.View.SmallIcons;
				int index;

				if (!((ControlItem)item).b())
				{
					index = smallIcons ? item.Command.RuntimeDisabledImageIndex : item.Command.RuntimeLargeDisabledImageIndex;
					if (index >= 0 && index < imageList.Images.Count)
						return index;
				}
				else
				{
					if (item.c())
					{
						index = smallIcons ? item.Command.RuntimeHotImageIndex : item.Command.RuntimeLargeHotImageIndex;
						if (index >= 0 && index < imageList.Images.Count)
							return index;
					}

					if (item.Command != null && item.Command.IsChecked)
					{
						index = smallIcons ? item.Command.RuntimeSelectedImageIndex : item.Command.RuntimeLargeSelectedImageIndex;
						if (index >= 0 && index < imageList.Images.Count)
							return index;
					}
				}

				index = smallIcons ? item.Command.RuntimeImageIndex : item.Command.RuntimeLargeImageIndex;
				if (index >= 0 && index < imageList.Images.Count)
					return index;
			}

			return -1;
		}
		#endregion

		#region GetImage
		/// <summary>
		/// Gets the image to show for a command item in the given view.
		/// </summary>
		/// <returns>The image, or null if none applies.</returns>
		public static Image GetImage(ImageList imageList, CommandItem item, Janus.Windows.UI.CommandBars.View view)
		{
			if (item.Command.q() != null)
				return item.Command.q();

			try
			{
				if (imageList != null)
				{
					bool smallIcons = view == Janus.Windows.UI.CommandBars.View.SmallIcons;
					int index;

					if (!((ControlItem)item).b())
					{
						index = smallIcons ? item.Command.RuntimeDisabledImageIndex : item.Command.RuntimeLargeDisabledImageIndex;
						if (index >= 0 && index < imageList.Images.Count)
							return imageList.Images[index];
					}
					else
					{
						if (item.c())
						{
							index = smallIcons ? item.Command.RuntimeHotImageIndex : item.Command.RuntimeLargeHotImageIndex;
							if (index >= 0 && index < imageList.Images.Count)
								return imageList.Images[index];
						}

						if (item.d())
						{
							index = smallIcons ? item.Command.RuntimeSelectedImageIndex : item.Command.RuntimeLargeSelectedImageIndex;
							if (index >= 0 && index < imageList.Images.Count)
								return imageList.Images[index];
						}
					}

					index = smallIcons ? item.Command.RuntimeImageIndex : item.Command.RuntimeLargeImageIndex;
					if (index != -1 && index < imageList.Images.Count)
						return imageList.Images[index];
				}
			}
			catch
			{
				return null;
			}

			return null;
		}
		#endregion
		
		#region ResampleScrollBarImage
		public static void ResampleScrollBarImage(Graphics g, ref Bitmap sbi, Rectangle r, Rectangle rcBounds, TabStripAlignment TabPosition, int saveBitmapMemory)
		{
						// The Top strip draws straight onto the target; the other positions draw
						// once into a cached bitmap rotated to fit, and the caller keeps it
						// through the ref parameter.
						if (TabPosition == Janus.Windows.UI.Tab.TabStripAlignment.Top)
						{
										JNSCX.b(g, r, saveBitmapMemory);
										return;
						}

						if (r.Width <= 0 || r.Height <= 0)
										return; // Invalid bounds

						if (sbi == null)
						{
										Graphics gImage = null;
										Rectangle rcTmp;									 
	
										switch (TabPosition)
										{
														case TabStripAlignment.Bottom:
																		rcTmp = new Rectangle(0, 0, r.Width, r.Height);
																		sbi = new Bitmap(r.Width, r.Height);
																		gImage = Graphics.FromImage(sbi);
																		JNSCX.b(gImage, rcTmp, saveBitmapMemory);
																		sbi.RotateFlip(RotateFlipType.Rotate180FlipX);
																		break;

														case TabStripAlignment.Right:
																		// For the side positions the width and height are
																		// swapped so the drawing can be rotated 90 degrees
																		// into place.
																		rcTmp = new Rectangle(0, 0, r.Height, r.Width);

																		sbi = new Bitmap(r.Height, r.Width);
																		gImage = Graphics.FromImage(sbi);
																		JNSCX.b(gImage, rcTmp, saveBitmapMemory);
																		sbi.RotateFlip(RotateFlipType.Rotate90FlipNone);
																		break;

														default:
																		rcTmp = new Rectangle(0, 0, r.Height, r.Width);

																		sbi = new Bitmap(r.Height, r.Width);
																		gImage = Graphics.FromImage(sbi);
																		JNSCX.b(gImage, rcTmp, saveBitmapMemory);
																		sbi.RotateFlip(RotateFlipType.Rotate90FlipX);
																		break;
										}

										gImage.Dispose();
										gImage = null;
						}

						// Now clone to drawn bounds
						Rectangle rcSrc = new Rectangle(0, 0, rcBounds.Width, rcBounds.Height);
						g.DrawImage(sbi, rcBounds, rcSrc, GraphicsUnit.Pixel);

		}
		#endregion
		
		#region BackColorBrush(Color, int, AlphaMode)
		/// <summary>
		/// CreateSolid brush from a give color
		/// </summary>
		/// <param name="backColor"></param>
		/// <param name="alpha"></param>
		/// <param name="alphaMode"></param>
		/// <returns></returns>
		public static Brush BackColorBrush(Color backColor, int alpha, AlphaMode alphaMode)
		{
			// Empty counts as Opaque. Transparent gives no brush, and the caller must handle
			// null; an alpha of -1 means fully opaque.
			if ( alphaMode == AlphaMode.Empty )
				alphaMode = AlphaMode.Opaque;

			Color clr = backColor;
			switch (alphaMode)
			{
				case AlphaMode.Transparent:
					clr = Color.Empty;
					break;
				case AlphaMode.UseAlpha:
					if (alpha == -1) 
						alpha = 255;
                        
					clr = Color.FromArgb(alpha, backColor);
					break;
			}
			if (!clr.IsEmpty)
				return new SolidBrush(clr);

			return null;
		}
		#endregion

		#region BackColorBrush (Color, Color, Rectangle, BackgroundGradientMode, int, AlphaMode)

		/// <summary>
		/// CreateSolid brush from a given linear gradient parameters
		/// data.
		/// </summary>
		/// <param name="backColor">The back color of the gradient</param>
		/// <param name="backColor2">The fore color of the gradient</param>
		/// <param name="rcBounds">The rectangle to be painted</param>
		/// <param name="gradient">A BackgroundGradientMode</param>
		/// <param name="alpha">The alpha blend value</param>
		/// <param name="alphaMode">An AlphaMode</param>
		/// <returns>A Brush</returns>
		public static Brush BackColorBrush(Color backColor, Color backColor2, Rectangle rcBounds, BackgroundGradientMode gradient, int alpha, AlphaMode alphaMode)
		{
			// Rectangles with no area give null, because a LinearGradientBrush cannot be made over
			// them.
			if (rcBounds.Width <= 0 || rcBounds.Height <= 0)
				return null;

			if ( alphaMode == AlphaMode.Empty )
				alphaMode = AlphaMode.Opaque;

			switch (alphaMode)
			{
				case AlphaMode.Transparent:
					return null;
				case AlphaMode.UseAlpha:
					if (alpha == -1) alpha = 255;
					backColor  = Color.FromArgb(alpha, backColor);
					backColor2 = Color.FromArgb(alpha, backColor2);
					break;                
			}

			switch (gradient)
			{
				case BackgroundGradientMode.Horizontal:
					return new LinearGradientBrush(rcBounds, backColor, backColor2, (float) (0));                    
				case BackgroundGradientMode.Vertical:
					return new LinearGradientBrush(rcBounds, backColor, backColor2, (float) (90));
				case BackgroundGradientMode.Diagonal:
					return new LinearGradientBrush(rcBounds, backColor, backColor2, (float) (45));
				case BackgroundGradientMode.DiagonalBackwards:
					return new LinearGradientBrush(rcBounds, backColor, backColor2, (float) (225));
				default:
					return new SolidBrush(backColor);
			}
		}

		#endregion

		#region DrawXPDotedRectangles
		public static void DrawXPDotedRectangles(Rectangle[] rc)
		{
			int borderSize = 4;

			// An empty array draws nothing and takes no desktop DC.
			if (rc.Length > 0)
			{
				// Frame region of the first rectangle
				IntPtr rgnCombined = CreateFrameRegion(rc[0], borderSize);

				// Combine the frames of the other rectangles
				for (int i = 1; i < rc.Length; i++)
				{
					BRARORA.RECT emptyRect = BRARORA.a(Rectangle.Empty);
					IntPtr rgnFrame = CreateFrameRegion(rc[i], borderSize);
					IntPtr rgnResult = BRARORA.a(ref emptyRect);

					// Combine mode 3 is an XOR of the two regions, so where two frames overlap the
					// overlap drops out of the result and is not inverted twice.
					BRARORA.a(rgnResult, rgnCombined, rgnFrame, 3);
					
					// Destroy Old Regions
					BRARORA.a(rgnCombined);
					BRARORA.a(rgnFrame);

					rgnCombined = rgnResult;
				}

				// Get the desktop Device Context (DC)
				IntPtr hdcDesktop = BRARORA.b(IntPtr.Zero);
				
				// Clip DC to the frames
				BRARORA.csn(hdcDesktop, rgnCombined);

				BRARORA.RECT clipBox = default(BRARORA.RECT);
				BRARORA.a(hdcDesktop, ref clipBox);

				// Select Brush
				IntPtr brush = CreateHalftoneBrush();
				// The ROP code 0x005A0049 is PATINVERT, which XORs the halftone brush into the
				// desktop, so a second call with the same rectangles erases the frames; the clip
				// region keeps the inversion inside the frame bands only.
				IntPtr holdBrush = BRARORA.a(hdcDesktop, brush);

				// Invert the pattern inside the frames (PATINVERT)
				BRARORA.a(hdcDesktop, clipBox.a, clipBox.b, clipBox.c - clipBox.a, clipBox.d - clipBox.b, 0x005A0049u);

				// Restore DC
				BRARORA.a(hdcDesktop, holdBrush);
				BRARORA.csn(hdcDesktop, IntPtr.Zero);
				BRARORA.a(rgnCombined);
				BRARORA.a(brush);
				
				// The desktop DC taken above must be released here, and only after the old brush
				// is selected back and the clip is cleared.
				BRARORA.b(IntPtr.Zero, hdcDesktop);
			}
		}
		
		#endregion

		#region CreateHalftoneBrush
		/// <summary>
		/// Creates a GDI pattern brush with a 50% halftone.
		/// </summary>
		internal static IntPtr CreateHalftoneBrush()
		{
			Bitmap pattern = new Bitmap(8, 8, PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage(pattern);
			Brush hatchBrush = new HatchBrush(HatchStyle.Percent50, Color.White, SystemColors.ControlDark);
			g.FillRectangle(hatchBrush, 0, 0, 8, 8);
			hatchBrush.Dispose();
			g.Dispose();

			IntPtr hbitmap = pattern.GetHbitmap();

			// pattern brush (BS_PATTERN) from the bitmap
			BRARORA.LOGBRUSH brushInfo = default(BRARORA.LOGBRUSH);
			brushInfo.a = 3u;
			brushInfo.bxx = hbitmap;
			// The pattern brush is built from the bitmap handle, so the bitmap can be deleted
			// right after the brush exists; the caller owns the returned brush handle and must
			// delete it.
			IntPtr brush = BRARORA.a(ref brushInfo);

			BRARORA.a(hbitmap);
			pattern.Dispose();
			return brush;
		}
		#endregion

		#region CreateFrameRegion
		/// <summary>
		/// Creates a region covering the border of a rectangle with the given border size.
		/// </summary>
		internal static IntPtr CreateFrameRegion(Rectangle rc, int borderSize)
		{
			BRARORA.RECT rect = BRARORA.a(rc);
			IntPtr rgnOuter = BRARORA.a(ref rect);

			// When the rectangle is no larger than the border, or the border is zero or negative,
			// the whole rectangle is returned as the region instead of a frame.
			if (rc.Width <= borderSize || borderSize <= 0 || rc.Height <= borderSize)
				return rgnOuter;

			rc.Inflate(-borderSize, -borderSize);
			rect = BRARORA.a(rc);
			IntPtr rgnInner = BRARORA.a(ref rect);

			BRARORA.RECT emptyRect = default(BRARORA.RECT);
			IntPtr rgnFrame = BRARORA.a(ref emptyRect);
			// Outer XOR inner leaves only the band of borderSize pixels. For example, a 20x10
			// rectangle with a border of 4 leaves a 12x2 hole in the middle.
			BRARORA.a(rgnFrame, rgnOuter, rgnInner, 3);

			BRARORA.a(rgnOuter);
			BRARORA.a(rgnInner);
			return rgnFrame;
		}
		#endregion

		#region DrawFlatBorder(Graphics, Pen, Rectangle)
		/// <summary>
		/// Helper not to have to create every time a flat line
		/// </summary>
		public static Rectangle DrawFlatBorder(Graphics g, Pen pnl, Rectangle rcBounds)
		{
				g.DrawLine(pnl, rcBounds.Left, rcBounds.Bottom - 1, rcBounds.Left, rcBounds.Top);
				g.DrawLine(pnl, rcBounds.Left, rcBounds.Top, rcBounds.Right - 1, rcBounds.Top);
				g.DrawLine(pnl, rcBounds.Left, rcBounds.Bottom - 1, rcBounds.Right - 1, rcBounds.Bottom - 1);
				g.DrawLine(pnl, rcBounds.Right - 1, rcBounds.Top, rcBounds.Right - 1, rcBounds.Bottom - 1);
				rcBounds.Inflate(-1, -1);

				return rcBounds;
		}
		#endregion

		#region DrawBorders(Graphics, Image, Rectangle, bool, bool, Color, Color)
		/// <summary>
		/// Helper to draw the borders of a pushed or hot button and its image.
		/// </summary>
		public static void DrawBorders(Graphics g, Image image, Rectangle rcBounds, bool pushed, bool hot, Color backgroundColor, Color foreColor)
		{
			Pen pnl = null;

			if (backgroundColor.IsEmpty)
				backgroundColor = SystemColors.Control;

			#region hot or pushed
			if (hot || pushed)
			{
					// Top Left
					if (pushed)
						pnl = new Pen(ControlPaint.Dark(backgroundColor));
					else
						pnl = new Pen(ControlPaint.LightLight(backgroundColor));

				    g.DrawLine(pnl, rcBounds.Left, rcBounds.Bottom - 1, rcBounds.Left, rcBounds.Top);
					g.DrawLine(pnl, rcBounds.Left, rcBounds.Top, rcBounds.Right - 1, rcBounds.Top);
					pnl.Dispose();

					// Bottom Right
					if (pushed)
						pnl = new Pen(ControlPaint.LightLight(backgroundColor));
					else
						pnl = new Pen(ControlPaint.Dark(backgroundColor));

					g.DrawLine(pnl, rcBounds.Left, rcBounds.Bottom - 1, rcBounds.Right - 1, rcBounds.Bottom - 1);
					g.DrawLine(pnl, rcBounds.Right - 1, rcBounds.Top, rcBounds.Right - 1, rcBounds.Bottom - 1);
					pnl.Dispose();
					pnl = null;
			}
			#endregion

			// Image
			if (image != null)
				DrawImage(g, image, rcBounds, foreColor);
		}
		#endregion

		#region DrawButtonBorders
		/// <summary>
		/// Draws the background, borders and image of a button based on the visual style.
		/// </summary>
		public static void DrawButtonBorders(Graphics g, ControlItem button, Image image, VisualStyle style, UIFormatStyle formatStyle, bool hot, bool pushed)
		{
			if (style == VisualStyle.Standard)
			{
				DrawBorders(g, image, button.Bounds, pushed, hot, formatStyle.BackColor, formatStyle.ForeColor);
				return;
			}

			if (pushed || hot)
			{
				Brush backBrush = formatStyle.a(button.Bounds);
				if (backBrush != null)
					g.FillRectangle(backBrush, button.Bounds);

				Pen borderPen = new Pen(formatStyle.a(hot, pushed));
				DrawFlatBorder(g, borderPen, button.Bounds);
				borderPen.Dispose();
				borderPen = null;
			}

			if (image != null)
				DrawImage(g, image, button.Bounds, formatStyle.ForeColor);
		}
		#endregion

	   #region DrawImage
	   /// <summary>
		/// Helper to draw an image
		/// </summary>
		public static void DrawImage(Graphics g, Image image, Rectangle rcBounds, Color newColor)
		{
			ImageAttributes ia = new ImageAttributes();
			ColorMap cm = new ColorMap();
			cm.NewColor = newColor;
			cm.OldColor = Color.Black;
			ColorMap[] cmaps = new ColorMap[] {cm};
			// Pure black pixels in the image are remapped to the given colour, so monochrome
			// glyphs take the foreground colour.
			ia.SetRemapTable(cmaps);

			Rectangle rcImage = new Rectangle(rcBounds.Left + (rcBounds.Width - image.Width) / 2, rcBounds.Top + (rcBounds.Height - image.Height) / 2, image.Width, image.Height);
			g.DrawImage(image, rcImage, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);

			ia.Dispose();
			ia = null;
		}
	   #endregion

		#region DrawCollapseSeparatorSigns
		
		/// <summary>
		/// Used to draw the expand/collapse triangle arrows in the separators.
		/// </summary>
		/// <param name="width">The width of the lines to draw.</param>
		/// <param name="cRect">The bounds of the separator.</param>
		/// <param name="GOT">The direction of the campus: Top (gOT = -1) or Bottom (gOT = +1).</param>
		/// <param name="pnl">The pen to draw the lines.</param>
		/// <param name="bBackslash">Whether or not to draw the backslash.</param>
		public static void DrawCollapseSeparatorSigns(Graphics e, int width, Rectangle cRect, int GOT, Pen pnl, bool bBackslash)
		{

			// Find non-pair numbers
			int border = width / 2 + 1;
			if (border % 2 == 0)
				border--;

			int triangleHeight = border / 2 + 1;
			border /= 2;

			int y_initStart, y_end, x_start;
			if (GOT > 0)
			{
				y_initStart = cRect.Top + (cRect.Height - triangleHeight) / 2 - 1;
				y_end = cRect.Top + (cRect.Height - triangleHeight) / 2 + triangleHeight - 2;
			}
			else
			{
				y_initStart = cRect.Top + (cRect.Height - triangleHeight) / 2 + triangleHeight;
				y_end = cRect.Top + (cRect.Height - triangleHeight) / 2 + 1;
			}

			x_start = cRect.Left + (cRect.Width - border) / 2;
			
			// Draw outer lines
			e.DrawLine(pnl, x_start, y_end, x_start + border, y_initStart);
			e.DrawLine(pnl, x_start, y_end, x_start - border, y_initStart);
			e.DrawLine(pnl, (x_start + border) - 1, y_initStart, (x_start - border) + 1, y_initStart);

			if (bBackslash)
			{
				// Draw backslash
				x_start = x_start - border;
				border = border * 2 + 1;
				while (border >= 0)
				{
					e.DrawLine(pnl, x_start, y_initStart, (x_start + border) - 1, y_initStart);
					x_start++;
					border -= 2;
					// Each row of the fill is 2 pixels shorter and steps one row in the GOT
					// direction.
					y_initStart += GOT;
				}
			}
		}

		#endregion
		
		#region DrawCollapseSeparatorSignsHorizontal
		
		/// <summary>
		/// Used to draw the expand/collapse triangle arrows pointing left or right in the separators.
		/// </summary>
		/// <param name="width">The width of the lines to draw.</param>
		/// <param name="cRect">The bounds of the separator.</param>
		/// <param name="GOT">The direction of the campus: Left (gOT = -1) or Right (gOT = +1).</param>
		/// <param name="pnl">The pen to draw the lines.</param>
		/// <param name="bBackslash">Whether or not to draw the backslash.</param>
		public static void DrawCollapseSeparatorSignsHorizontal(Graphics e, int width, Rectangle cRect, int GOT, Pen pnl, bool bBackslash)
		{
			// Find non-pair numbers
			int border = width / 2 + 1;
			if (border % 2 == 0)
				border--;

			int triangleWidth = border / 2 + 1;
			border /= 2;

			int y_start, x_initStart, x_end;
			if (GOT > 0)
			{
				x_initStart = cRect.Left  + (cRect.Width - triangleWidth) / 2 - 1;
				x_end = cRect.Left + (cRect.Width - triangleWidth) / 2 + triangleWidth - 2;
			}
			else
			{
				x_end = cRect.Left + (cRect.Width - triangleWidth) / 2 + 1;
				x_initStart = cRect.Left + (cRect.Width - triangleWidth) / 2 + triangleWidth ;
			}

			y_start = cRect.Top + (cRect.Height - border) /2; 

			// Draw outer lines
			e.DrawLine(pnl, x_end, y_start, x_initStart, y_start + border);
			e.DrawLine(pnl, x_end, y_start, x_initStart, y_start - border);
			e.DrawLine(pnl, x_initStart, (y_start + border) - 1, x_initStart, (y_start - border) + 1);

			if (bBackslash)
			{
				// Draw backslash
				y_start = y_start - border;
				border = border * 2 + 1;
				while (border >= 0)
				{
					e.DrawLine(pnl, x_initStart, y_start, x_initStart, (y_start + border) - 1);
					x_initStart += GOT;
					border -= 2;
					y_start ++;
				}
			}
		}

		#endregion

		#region DrawTriangle
		/// <summary>
		/// Used to draw a normal, not expanded/separated triangle.
		/// </summary>
		/// <param name="width">The width of the points in the triangle.</param>
		/// <param name="cRect">The bounds for the triangle.</param>
		/// <param name="GOT">The orientation of the triangle: Left (GOT = -1) or Right (GOT = +1).</param>
		/// <param name="pnl">The pen to use on drawing.</param>
		public static void DrawTriangle(Graphics e, int width, Rectangle cRect, int GOT, Pen pnl)
		{
			int initStart, start;
			// non-pair numbers..
			int border = width / 2;
			if (border % 2 == 0)
				border--;
			int triangleHeight = border / 2 + 1;
			if (GOT > 0)
				start = cRect.Left + (cRect.Width - triangleHeight) / 2;
			else
				start = cRect.Left + (cRect.Width - triangleHeight) / 2 + triangleHeight - 1;

			// Draw inner lines
			initStart = cRect.Top + (cRect.Height - border) / 2;
			while (border >= 0)
			{
				// When only one pixel is left, a short line is drawn back one step so the tip is
				// still visible.
				if (border == 1)
					e.DrawLine(pnl, start - GOT, initStart, start, initStart);
				else
					e.DrawLine(pnl, start, initStart, start, initStart + border - 1);

				start += GOT;
				border -= 2;
				initStart++;
			}
		}
		#endregion

		#region DrawTriangle3D

		/// <summary>
		/// Used to draw a 3D normal, not expanded/separated triangle.
		/// </summary>
		/// <param name="width">The width of the points in the triangle.</param>
		/// <param name="Rc">The bounds for the triangle.</param>
		/// <param name="GOT">The orientation of the triangle: Left (GOT = -1) or Right (GOT = +1).</param>
		/// <param name="backColor">The color to fill the triangle with.</param>
		public static void DrawTriangle3D(Graphics g, int width, Rectangle Rc, int GOT, Color backColor)
		{
			Pen penLightLight = new Pen(ControlPaint.LightLight(backColor)),
					penDark = new Pen(ControlPaint.Dark(backColor, 0));

			// The light copy is drawn one pixel down and right first, then the dark copy over it,
			// which gives an embossed look.
			Rc.Offset(1, 1);
			DrawingHelper.DrawTriangle(g, width, Rc, GOT, penLightLight);
			Rc.Offset(-1, -1);
			DrawingHelper.DrawTriangle(g, width, Rc, GOT, penDark);

			penLightLight.Dispose();
			penLightLight = null;
			penDark.Dispose();
			penDark = null;
		}
		#endregion

		#region DrawVerticalTriangle
		
		/// <summary>
		/// Used to draw a normal, not expanded/separated triangle pointing up or down.
		/// </summary>
		/// <param name="width">The width of the points in the triangle.</param>
		/// <param name="cRect">The bounds for the triangle.</param>
		/// <param name="GOT">The orientation of the triangle: Top (GOT = -1) or Bottom (GOT = +1).</param>
		/// <param name="pnl">The pen to use on drawing.</param>
		public static void DrawVerticalTriangle(Graphics e, int width, Rectangle cRect, int GOT, Pen pnl)
		{
			int initStart, start;
			// non-pair numbers..
			int border = width / 2;
			if (border % 2 == 0)
				border--;
			int triangleWidth = border / 2 + 1;
			if (GOT > 0)
				initStart = cRect.Top + (cRect.Height - triangleWidth) / 2;
			else
				initStart = cRect.Top + (cRect.Height - triangleWidth) / 2 + triangleWidth - 1;

			// Draw inner lines
			start = cRect.Left + (cRect.Width - border) / 2;
			while (border >= 0)
			{
				if (border == 1)
					e.DrawLine(pnl, start, initStart - GOT, start , initStart);
				else
					e.DrawLine(pnl, start, initStart, start + border - 1, initStart);

				start ++;
				border -= 2;
				initStart += GOT;
			}
		}
		#endregion

		#region DrawVerticalTriangle3D

		/// <summary>
		/// Used to draw a 3D normal, not expanded/separated triangle pointing up or down.
		/// </summary>
		/// <param name="width">The width of the points in the triangle.</param>
		/// <param name="Rc">The bounds for the triangle.</param>
		/// <param name="GOT">The orientation of the triangle: Top (GOT = -1) or Bottom (GOT = +1).</param>
		/// <param name="backColor">The color to fill the triangle with.</param>
		public static void DrawVerticalTriangle3D(Graphics g, int width, Rectangle Rc, int GOT, Color backColor)
		{
			Pen penLightLight = new Pen(ControlPaint.LightLight(backColor)),
					penDark = new Pen(ControlPaint.Dark(backColor, 0));

			Rc.Offset(1, 1);
			DrawingHelper.DrawVerticalTriangle(g, width, Rc, GOT, penLightLight);
			Rc.Offset(-1, -1);
			DrawingHelper.DrawVerticalTriangle(g, width, Rc, GOT, penDark);

			penLightLight.Dispose();
			penLightLight = null;
			penDark.Dispose();
			penDark = null;
		}
		#endregion

		#region GetSystemColorBlend
		/// <summary>
		/// Gets the result mixing 2 given colors (one with alpha) and their relationship.
		/// </summary>
		/// <param name="colorOne">The first color to get the blend for. This color is the one with alpha</param>
		/// <param name="colorTwo">The second color to get the blend for.</param>
		/// <param name="alpha">The relationship between the two colors.</param>
		/// <returns>The color result of the relationship between two colors.</returns>
		public static Color GetSystemColorBlend(Color colorOne, Color colorTwo, float alpha)
		{
			if (colorOne == Color.Empty)
				return colorTwo;

			if (colorTwo == Color.Empty)
				return colorOne;
						
			// A weighted mix per channel with no alpha in the result. For example, an alpha of
			// 0.25 with R values 200 and 100 gives 125; the clamp guards alphas above 1.
			float rAux = (colorOne.R * alpha) + (colorTwo.R * (1 - alpha));
			int rObt = Round(rAux);
			float gAux = (colorOne.G * alpha) + (colorTwo.G * (1 - alpha));
			int gObt = Round(gAux);
			float bAux = (colorOne.B * alpha) + (colorTwo.B * (1 - alpha));
			int bObt = Round(bAux);

			if (rObt > 255)
				rObt = 255;
			if (gObt > 255)
				gObt = 255;
			if (bObt > 255)
				bObt = 255;

			return Color.FromArgb(rObt, gObt, bObt);
		}
		#endregion

		#region DrawBorders(Graphics, Color, Color, Rectangle, BorderStyle)
		/// <summary>
		/// Draws 3D or flat borders of variable style
		/// </summary>
		/// <param name="backColor">The back color base used to detemine lights and darks</param>
		/// <param name="borderColor">The lines color to draw a thin flat border</param>
		/// <param name="bounds">the bounds of the border</param>
		/// <param name="borderStyle">The BorderStyle</param>
		/// <returns>The new inflated bounds</returns>
		public static Rectangle DrawBorders(Graphics g, Color backColor, Color borderColor, Rectangle bounds, BorderStyle borderStyle)
		{
			// Check parameters
			if (borderStyle == BorderStyle.None)
				return bounds;

			// Border colors
			Color tlLight, tlLightLight, brDark, brDarkDark;
			// System control or window colours, and empty, use the system 3D colours so the border
			// follows the theme.
			if (		backColor.Equals (SystemColors.Control) 
					||	backColor.Equals (SystemColors.Window)
					||	backColor.IsEmpty
			   )
			{
				tlLight      = SystemColors.ControlLight;
				tlLightLight = SystemColors.ControlLightLight;
				brDark       = SystemColors.ControlDarkDark;
				brDarkDark   = SystemColors.ControlDark;
			}
			else
			{
				tlLight      = ControlPaint.Light(backColor);
				tlLightLight = ControlPaint.LightLight(backColor);
				brDark       = ControlPaint.Dark(backColor);
				brDarkDark   = ControlPaint.Dark(backColor, 0);
			}

			Pen p = null;
			if (borderStyle == BorderStyle.Flat)
			{
				p = new Pen(borderColor);
				bounds = DrawFlatBorder(g, p, bounds);
				p.Dispose();
				p = null;
				return bounds;
			}

			// TopLeft
			switch (borderStyle)
			{
				case BorderStyle.Raised:
				case BorderStyle.RaisedLight3D:
					p = new Pen(tlLightLight);
					break;
				case BorderStyle.Sunken:
				case BorderStyle.SunkenLight3D:
					p = new Pen(brDarkDark);
					break;
			}

			g.DrawLine(p, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
			g.DrawLine(p, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
			
			p.Dispose();
			p = null;

			// BottomRight
			switch (borderStyle)
			{
				case BorderStyle.Raised:
					p = new Pen(brDark);
					break;
				case BorderStyle.RaisedLight3D:
					p = new Pen(brDarkDark);
					break;
				case BorderStyle.Sunken:
				case BorderStyle.SunkenLight3D:
					p = new Pen(tlLightLight);
					break;
			}
			g.DrawLine(p, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			g.DrawLine(p, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);

			p.Dispose();
			p = null;

			// InnerBorder
			if (borderStyle == BorderStyle.Raised || borderStyle == BorderStyle.Sunken)
			{
				bounds.Inflate(-1, -1);

				// TopLeft
				if (borderStyle == BorderStyle.Raised)
					p = new Pen(tlLight);
				else
					p = new Pen(brDark);

				g.DrawLine(p, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
				g.DrawLine(p, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);

				p.Dispose();
				p = null;

				// BottomRight
				if (borderStyle == BorderStyle.Raised)
					p = new Pen(brDarkDark);
				else
					p = new Pen(tlLight);

				g.DrawLine(p, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
				g.DrawLine(p, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);

				p.Dispose();
				p = null;
			}

			if (borderStyle != BorderStyle.None)
				bounds.Inflate(-1, -1);

			return bounds;
		}
		#endregion

		#region GetMenuKey
		/// <summary>
		/// Used to get the menu key for the event handlers in the designer.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static string GetMenuKey(UICommandManager manager, object item)
		{
			// An item that matches none of the cases, or a category with an empty name, gives an
			// empty key.
			string menuKey = "";
			
			if (item is Janus.Windows.UI.CommandBars.UICommandManager)
			{
				menuKey = "commandManager";
			}
			else if (item is Janus.Windows.UI.CommandBars.UICommandBarCollection)
			{
				menuKey = "commandBars";
			}
			else if (item is Janus.Windows.UI.CommandBars.UICommandCollection)
			{
				menuKey = "commands";
			}
			else if (item is Janus.Windows.UI.CommandBars.UIContextMenuCollection)
			{
				menuKey = "contextMenus";
			}
			else if (item is Janus.Windows.UI.CommandBars.UICommandBar)
			{
				Janus.Windows.UI.CommandBars.UICommandBar commandBar = ((Janus.Windows.UI.CommandBars.UICommandBar)(item));
				menuKey = "(" + commandBar.g() + ")";
				// The key is the bar's number in parentheses, followed by the key in brackets when
				// it is set. For example, a bar 2 with key "Main" gives "(2)[Main]".
				if (commandBar.Key.Length > 0)
					menuKey = menuKey + "[" + commandBar.Key + "]";
			}
			else if (item is Janus.Windows.UI.CommandBars.UIContextMenu)
			{
				Janus.Windows.UI.CommandBars.UIContextMenu contextMenu = ((Janus.Windows.UI.CommandBars.UIContextMenu)(item));
				menuKey = "(" + contextMenu.Index + ")";
				if (contextMenu.Key.Length > 0)
					menuKey = menuKey + "[" + contextMenu.Key + "]";
			}
			else if (item is Janus.Windows.UI.CommandBars.UICommand)
			{
				Janus.Windows.UI.CommandBars.UICommand command = ((Janus.Windows.UI.CommandBars.UICommand)(item));
				menuKey = "(" + command.GetInsertPosition() + ")";
				if (command.Key.Length > 0)
					menuKey = menuKey + "[" + command.Key + "]";
			}
			else if (item is Janus.Windows.UI.CommandBars.UICommandCategory)
			{
				Janus.Windows.UI.CommandBars.UICommandCategory category = ((Janus.Windows.UI.CommandBars.UICommandCategory)(item));
				if (category.CategoryName.Length > 0)
					menuKey = category.CategoryName;
			}

			return menuKey;

		}
		#endregion GetMenuKey
	}
}
