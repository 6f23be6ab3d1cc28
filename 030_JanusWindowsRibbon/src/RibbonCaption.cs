/*
 * Lays out, paints and hit-tests a ribbon's title-bar strip: the application button, quick access
 * bar, contextual tab headers, document and application caption text, and system buttons. Bounds
 * and BorderSize setters and InvalidateLayout mark the layout dirty. Paint then runs ComputeLayout
 * before drawing, so positions are recomputed lazily on the next paint. ComputeLayout places the
 * application button first, takes the system button widths off the remaining width, and shrinks
 * the quick access bar to leave room. It then fits contextual tab headers and chooses where the
 * caption text goes. The mouse handlers read the rectangles stored by that layout and return true
 * when the caption handled the point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon {
	internal class RibbonCaption
	{
		private Ribbon ribbon;
		private Rectangle bounds;
		/// <summary>
		/// Rebuilt by CreateContextualTabs and then iterated without null checks in ComputeLayout
		/// and Paint. It must therefore exist before those loops run.
		/// </summary>
		internal IList<JNSAU> contextualTabs;
		/// <summary>
		/// Starts true, so the first ComputeLayout builds contextualTabs. layoutDirty also starts
		/// true, so the first Paint runs that layout.
		/// </summary>
		private bool tabsDirty;
		internal bool layoutDirty;
		private Size borderSize;
		private Rectangle applicationTextBounds;
		private Rectangle documentTextBounds;
		private IntPtr windowHandle;
		private JNSH hotItem;
		private JNSH pushedItem;
		private JNSH pushedSystemButton;
		private JNSH hotSystemButton;
		private JNSCP quickAccessBar;
		private JNSI applicationButton;
		internal Rectangle iconBounds;
		internal Font captionFont;
		/// <summary>
		/// Copied from bounds in the Bounds setter and used as the origin and size for every
		/// rectangle computed in ComputeLayout.
		/// </summary>
		private Rectangle layoutBounds;
		private Point messagePoint;
		/// <summary>
		/// True only while SendMessageToForm's call is running, with messagePoint holding the point
		/// for that call.
		/// </summary>
		internal bool sendingMessage;

		public RibbonCaption(Ribbon ribbon)
		{
			this.ribbon = ribbon;
			this.tabsDirty = true;
			this.layoutDirty = true;
			this.windowHandle = IntPtr.Zero;
			this.borderSize = Size.Empty;
		}

		/// <summary>
		/// Disposes the cached font so the next CaptionFont read rebuilds it from the current
		/// TitleBarFont.
		/// </summary>
		public void ResetFont()
		{
			if (this.captionFont != null)
			{
				this.captionFont.Dispose();
				this.captionFont = null;
			}
		}

		private JNSH CloseButton
		{
			get
			{
				// Each system-button property returns a member of ribbon.fy only when ribbon.K()
				// is true, otherwise null. Every caller null-checks the result.
				if (this.ribbon.K())
				{
					return this.ribbon.fy.tn;
				}
				return null;
			}
		}

		private JNSH MinimizeButton
		{
			get
			{
				if (this.ribbon.K())
				{
					return this.ribbon.fy.tp;
				}
				return null;
			}
		}

		private JNSH HelpButton
		{
			get
			{
				if (this.ribbon.K())
				{
					return this.ribbon.fy.tq;
				}
				return null;
			}
		}

		private JNSH MaximizeButton
		{
			get
			{
				if (this.ribbon.K())
				{
					return this.ribbon.fy.to;
				}
				return null;
			}
		}

		public IntPtr WindowHandle
		{
			get
			{
				return this.windowHandle;
			}
			set
			{
				this.windowHandle = value;
			}
		}

		public Rectangle Bounds
		{
			get
			{
				return this.bounds;
			}
			set
			{
				// Only a real change resets layoutBounds and marks the layout dirty, so setting
				// the same rectangle again costs no relayout.
				if (this.bounds != value)
				{
					this.bounds = value;
					this.layoutBounds = this.bounds;
					this.layoutDirty = true;
				}
			}
		}

		public Rectangle ApplicationButtonBounds
		{
			get
			{
				return this.applicationButton.me;
			}
		}

		public int TopMargin
		{
			get
			{
				// Caps the margin at 4 pixels. A 30-pixel-high caption gives 4, and a 3-pixel-high
				// caption gives 3.
				int height = this.Bounds.Height;
				if (height > 4)
				{
					height = 4;
				}
				return height;
			}
		}

		public Size BorderSize
		{
			get
			{
				return this.borderSize;
			}
			set
			{
				if (this.borderSize != value)
				{
					this.borderSize = value;
					this.layoutDirty = true;
				}
			}
		}

		public string DocumentText
		{
			get
			{
				string text = global::a.bjq("");
				// Text comes from the ribbon only when ribbon.o() is non-null. The separator is
				// appended only when both the document and application names are non-empty, so
				// CaptionText equals DocumentText followed by ApplicationText.
				if (this.ribbon != null && this.ribbon.o() != null)
				{
					text = this.ribbon.DocumentName;
					if (text.Length > 0 && this.ribbon.ApplicationName.Length > 0)
					{
						text += global::a.bjq("ᒉᒖᒉ");
					}
				}
				return text;
			}
		}

		public string ApplicationText
		{
			get
			{
				string text = global::a.bjq("");
				if (this.ribbon != null && this.ribbon.o() != null)
				{
					text = this.ribbon.ApplicationName;
				}
				return text;
			}
		}

		public string CaptionText
		{
			get
			{
				string text = global::a.bjq("");
				if (this.ribbon != null && this.ribbon.o() != null)
				{
					text = this.ribbon.DocumentName;
					if (text.Length > 0 && this.ribbon.ApplicationName.Length > 0)
					{
						text += global::a.bjq("ᒉᒖᒉ");
					}
					text += this.ribbon.ApplicationName;
				}
				return text;
			}
		}

		public JNSAT ColorTable
		{
			get
			{
				if (this.ribbon != null)
				{
					return this.ribbon.ft;
				}
				return null;
			}
		}

		public JNSH HotItem
		{
			get
			{
				return this.hotItem;
			}
			set
			{
				// The flag moves from the old item to the new one, and a redraw happens only when
				// the item really changes. PushedItem and HotSystemButton follow the same pattern.
				if (this.hotItem != value)
				{
					if (this.hotItem != null)
					{
						this.hotItem.Hot = false;
					}
					this.hotItem = value;
					if (this.hotItem != null)
					{
						this.hotItem.Hot = true;
					}
					this.Redraw();
				}
			}
		}

		public JNSH PushedItem
		{
			get
			{
				return this.pushedItem;
			}
			set
			{
				if (this.pushedItem != value)
				{
					if (this.pushedItem != null)
					{
						this.pushedItem.Pushed = false;
					}
					this.pushedItem = value;
					if (this.pushedItem != null)
					{
						this.pushedItem.Pushed = true;
					}
					this.Redraw();
				}
			}
		}

		internal JNSH PushedSystemButton
		{
			get
			{
				return this.pushedSystemButton;
			}
			set
			{
				if (this.pushedSystemButton != value)
				{
					if (this.pushedSystemButton != null)
					{
						this.pushedSystemButton.Pushed = false;
					}
					this.pushedSystemButton = value;
					if (this.pushedSystemButton != null)
					{
						// Pushing a system button drops the hot system button, so the same button
						// is never tracked as both hot and pushed here.
						this.HotSystemButton = null;
						this.pushedSystemButton.Pushed = true;
					}
					this.Redraw();
				}
			}
		}

		internal JNSH HotSystemButton
		{
			get
			{
				return this.hotSystemButton;
			}
			set
			{
				if (this.hotSystemButton != value)
				{
					if (this.hotSystemButton != null)
					{
						this.hotSystemButton.Hot = false;
					}
					this.hotSystemButton = value;
					if (this.hotSystemButton != null)
					{
						this.hotSystemButton.Hot = true;
					}
					this.Redraw();
				}
			}
		}

		public void CreateContextualTabs()
		{
			// Always replaced with a new list. It is left empty when the ribbon is hidden or am()
			// is true, and otherwise holds one JNSAU per group from ribbon.k().
			this.contextualTabs = new List<JNSAU>();
			if (this.ribbon.Visible && !this.ribbon.am())
			{
				foreach (RibbonContextualTab contextualTab in this.ribbon.k())
				{
					this.contextualTabs.Add(new JNSAU(contextualTab, this.ribbon));
				}
			}
			this.tabsDirty = false;
		}

		/// <summary>
		/// Marks tabs and layout dirty without repainting. RefreshLayout keeps the tabs and asks
		/// for a frame redraw instead.
		/// </summary>
		internal void InvalidateLayout()
		{
			this.tabsDirty = true;
			this.layoutDirty = true;
		}

		internal void RefreshLayout()
		{
			this.layoutDirty = true;
			this.RedrawFrame();
		}

		public Font CaptionFont
		{
			get
			{
				if (this.captionFont != null)
				{
					return this.captionFont;
				}
				// With a TitleBarFont, the family and style come from it but the size comes from
				// the system caption font. The result is cached until ResetFont.
				if (this.ribbon.TitleBarFont != null)
				{
					using (Font systemFont = SystemFonts.CaptionFont)
					{
						this.captionFont = new Font(this.ribbon.TitleBarFont.FontFamily, systemFont.Size, this.ribbon.TitleBarFont.Style);
					}
					return this.captionFont;
				}
				this.captionFont = SystemFonts.CaptionFont;
				return this.captionFont;
			}
		}

		public bool OnMouseMove(Point point)
		{
			// The application button takes priority. The quick access bar's a is called with null
			// before the button becomes hot.
			if (this.applicationButton != null && this.applicationButton.me.Contains(point))
			{
				if (this.quickAccessBar != null)
				{
					((JNSCO) this.quickAccessBar).a((JNSI) null);
				}
				this.HotItem = this.applicationButton;
				return true;
			}
			else
			{
				// Over the icon area the hot item is left as it is and the point is reported as
				// handled.
				if (this.iconBounds.Contains(point))
				{
					return true;
				}
				this.HotItem = null;
				if (this.quickAccessBar != null && this.quickAccessBar.a(point))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sets the flag and point before calling JNSCN.a on the form handle and clears both
		/// afterwards. Code reading them during that call sees the point, and they are reset after
		/// it returns.
		/// </summary>
		private void SendMessageToForm(Point point, int message, IntPtr wParam)
		{
			this.sendingMessage = true;
			this.messagePoint = point;
			JNSCN.a(this.ribbon.o().Handle, message, wParam, IntPtr.Zero);
			this.sendingMessage = false;
			this.messagePoint = Point.Empty;
		}

		public bool OnRightMouseDown(Point point)
		{
			if (this.ribbon != null)
			{
				this.ribbon.d((JNSI) null);
			}
			// On the icon, the click counts as handled only when ShowControlBoxButton is off.
			// Otherwise it returns false so the caller can deal with it.
			if (this.iconBounds.Contains(point))
			{
				if (this.ribbon != null && !this.ribbon.ShowControlBoxButton)
				{
					return true;
				}
				return false;
			}
			else
			{
				if (this.applicationButton != null && this.applicationButton.me.Contains(point))
				{
					return true;
				}
				else if (this.quickAccessBar != null && ((JNSCO) this.quickAccessBar).a(point, MouseButtons.Right))
				{
					return true;
				}
			}
			return false;
		}

		public bool OnDoubleClick(Point point)
		{
			if (this.applicationButton != null && this.applicationButton.me.Contains(point))
			{
				// Double-clicking the application button closes the form only when r() is false,
				// the action is Close, and a form exists. The click counts as handled either way.
				if (!this.ribbon.r() && this.ribbon.ControlBoxDoubleClickAction == ControlBoxDoubleClickAction.Close && this.ribbon.o() != null)
				{
					this.ribbon.o().Close();
				}
				return true;
			}
			Rectangle iconArea = this.iconBounds;
			// A one-pixel margin is added around the icon, so a 22x22 icon at (4,4) tests as 24x24
			// at (3,3).
			iconArea.Inflate(1, 1);
			if (iconArea.Contains(point))
			{
				if (this.ribbon != null && !this.ribbon.ShowControlBoxButton)
				{
					return true;
				}
				return false;
			}
			return false;
		}

		public bool OnLeftMouseDown(Point point)
		{
			if (this.ribbon != null)
			{
				this.ribbon.d((JNSI) null);
			}
			if (this.iconBounds.Contains(point))
			{
				if (this.ribbon != null && !this.ribbon.ShowControlBoxButton)
				{
					return true;
				}
				return false;
			}
			else
			{
				if (this.applicationButton != null && this.applicationButton.me.Contains(point))
				{
					// Pushing the application button marks it pushed, then calls ribbon.ai().
					this.PushedItem = this.applicationButton;
					this.ribbon.ai();
					return true;
				}
				else if (this.quickAccessBar != null && ((JNSCO) this.quickAccessBar).a(point, MouseButtons.Left))
				{
					return true;
				}
				else if (this.contextualTabs != null)
				{
					// A press on a contextual tab header only counts as handled here. The tab is
					// selected on mouse-up in OnMouseUp.
					foreach (JNSAU contextualTab in this.contextualTabs)
					{
						if (contextualTab.me.Contains(point))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		public bool OnMouseUp(Point point, MouseButtons button)
		{
			// The pushed state is cleared on every release, before any other check, so it never
			// outlasts the button press.
			this.PushedItem = null;
			if (this.ribbon == null)
			{
				return false;
			}
			if (button == MouseButtons.Right && this.applicationButton != null && this.applicationButton.me.Contains(point))
			{
				this.ribbon.a((CommandBase) null, false);
				return true;
			}
			else if (this.quickAccessBar != null && this.quickAccessBar.b(point, button))
			{
				this.ribbon.b((JNSI) null);
				return true;
			}
			else if (button == MouseButtons.Left)
			{
				if (this.contextualTabs != null)
				{
					foreach (JNSAU contextualTab in this.contextualTabs)
					{
						if (contextualTab.me.Contains(point))
						{
							// Selects the first visible, enabled tab of the clicked group. If no
							// tab qualifies, the loop falls through to the application-button
							// test.
							foreach (RibbonTab tab in contextualTab.a().Tabs)
							{
								if (tab.Visible && tab.Enabled)
								{
									this.ribbon.SelectedTab = tab;
									if (this.ribbon.Minimized)
									{
										this.ribbon.fl.h();
									}
									if (this.ribbon.r())
									{
										this.ribbon.a((Component) contextualTab.a());
									}
									return true;
								}
							}
						}
					}
				}
				if (this.applicationButton != null && this.applicationButton.me.Contains(point))
				{
					return true;
				}
			}
			return false;
		}

		public void OnMouseLeave()
		{
			this.HotSystemButton = null;
			this.PushedSystemButton = null;
			// A hot application button stays hot while the cursor is still inside ribbon.ha, in
			// client coordinates. Any other hot item is cleared at once.
			if (this.HotItem == this.applicationButton)
			{
				Rectangle buttonArea = this.ribbon.ha;
				if (!buttonArea.Contains(this.ribbon.PointToClient(Cursor.Position)))
				{
					this.HotItem = null;
				}
			}
			else
			{
				this.HotItem = null;
			}
			if (this.quickAccessBar != null)
			{
				((JNSCO) this.quickAccessBar).a((JNSI) null);
			}
		}

		public void ComputeLayout(Graphics g, JNST renderer)
		{
			if (this.tabsDirty)
			{
				this.CreateContextualTabs();
			}
			// ribbon.ho is created lazily and dropped when the control box is hidden, the ribbon
			// is invisible or am() is true. applicationButton mirrors whichever value results.
			if (this.ribbon.Visible && this.ribbon.ShowControlBoxButton && !this.ribbon.am())
			{
				if (this.ribbon.ho == null)
				{
					this.ribbon.ho = new JNSDD(this.ribbon);
				}
			}
			else
			{
				this.ribbon.ho = null;
			}
			this.applicationButton = this.ribbon.ho;
			this.layoutDirty = false;
			int top = 0;
			if (!this.ribbon.i())
			{
				// Without i(), ha sits above the layout. With Y 0 and height 30 its top is
				// 0+4-30+4 = -22.
				this.ribbon.ha = new Rectangle(4, this.layoutBounds.Y + this.TopMargin - this.layoutBounds.Height + 4, 36, 36);
			}
			else
			{
				// When p() is true, top is 4 while ha is placed and 2 for the rest of the layout.
				if (this.ribbon.p())
				{
					top += 4;
				}
				Size frameSize = this.ribbon.s();
				if (!frameSize.IsEmpty)
				{
					this.ribbon.ha = new Rectangle(this.layoutBounds.X + 4, this.layoutBounds.Y + this.ribbon.s().Height + top, 36, 36);
				}
				else
				{
					this.ribbon.ha = new Rectangle(this.layoutBounds.X + 4, this.layoutBounds.Y + 4, 36, 36);
				}
				if (this.ribbon.p())
				{
					top -= 2;
				}
			}
			if (this.windowHandle == IntPtr.Zero)
			{
				this.borderSize = Size.Empty;
			}
			else
			{
				this.borderSize = this.ribbon.s();
			}
			// Default width reserved for the application button. With no button and no quick
			// access commands it shrinks to the icon size.
			int buttonWidth = 36;
			if (this.applicationButton != null)
			{
				if (this.ribbon.l())
				{
					if (this.ribbon.p())
					{
						this.applicationButton.me = new Rectangle(this.layoutBounds.X + 4 + this.borderSize.Width, this.layoutBounds.Y + 10 + top, 36, 36);
					}
					else
					{
						this.applicationButton.me = new Rectangle(this.layoutBounds.X + 4 + this.borderSize.Width, this.layoutBounds.Y + 8 + top, 36, 36);
					}
				}
				else
				{
					this.applicationButton.me = new Rectangle(this.layoutBounds.X + 4, this.layoutBounds.Y + 8 + top, 36, 36);
				}
				this.iconBounds = Rectangle.Empty;
			}
			else
			{
				// The icon is a square inset by 4 pixels, so a 30-pixel caption gives a 22x22 icon
				// at (X+4, Y+4).
				this.iconBounds = new Rectangle(this.layoutBounds.X + 4, this.layoutBounds.Y + 4, this.layoutBounds.Height - 8, this.layoutBounds.Height - 8);
				if (this.ribbon.QuickAccessCommands.Count == 0)
				{
					buttonWidth = this.layoutBounds.Height - 8;
				}
			}
			// The title width excludes the leading button, 12 pixels of padding, each present
			// system button and the border. For example, with width 800, the default 36, and three
			// 46-pixel buttons: 800-36-12-138 = 614, less borderSize.Width.
			int availableWidth = this.layoutBounds.Width - buttonWidth - 12;
			int left = this.layoutBounds.X + 10 + buttonWidth;
			if (this.MinimizeButton != null)
			{
				availableWidth -= this.MinimizeButton.me.Width;
			}
			if (this.MaximizeButton != null)
			{
				availableWidth -= this.MaximizeButton.me.Width;
			}
			if (this.CloseButton != null)
			{
				availableWidth -= this.CloseButton.me.Width;
			}
			if (this.HelpButton != null)
			{
				availableWidth -= this.HelpButton.me.Width;
			}
			availableWidth -= this.borderSize.Width;
			left += this.borderSize.Width;
			if (this.ribbon.Visible && !this.ribbon.am() && this.ribbon.QuickAccessPosition == QuickAccessToolBarPosition.Left)
			{
				if (this.quickAccessBar == null)
				{
					this.quickAccessBar = new JNSCP(this.ribbon, this);
					this.ribbon.fn = this.quickAccessBar;
				}
				if (this.borderSize.Height > 0)
				{
					this.quickAccessBar.ComputeLayout(g, left, this.layoutBounds.Y + 4 + 1 + top);
				}
				else
				{
					this.quickAccessBar.ComputeLayout(g, left, this.layoutBounds.Y + 1 + top);
				}
				if (this.quickAccessBar.baz.Width > 0)
				{
					int remaining = availableWidth - (this.quickAccessBar.baz.Width + 20);
					// Shrinks the quick access bar until at least 30 pixels remain or bmz() says
					// it can shrink no further. With 200 available and a 190-wide bar,
					// 200-(190+20) = -10 triggers a shrink.
					while (remaining < 30)
					{
						if (!this.quickAccessBar.bmz())
						{
							break;
						}
						this.quickAccessBar.Shrink(g);
						if (this.quickAccessBar.baz.Width > 0)
						{
							remaining = availableWidth - (this.quickAccessBar.baz.Width + 20);
						}
						else
						{
							remaining = availableWidth - 10;
						}
					}
					availableWidth = remaining;
					if (this.quickAccessBar.baz.Width > 0)
					{
						left += this.quickAccessBar.baz.Width + 20;
					}
					else
					{
						left += 10;
					}
				}
			}
			else
			{
				this.quickAccessBar = null;
			}
			Rectangle titleArea = new Rectangle(left, this.layoutBounds.Y + top, availableWidth, this.layoutBounds.Height);
			int tabsLeft = -1;
			int tabsRight = -1;
			foreach (JNSAU contextualTab in this.contextualTabs)
			{
				Rectangle tabBounds = this.ribbon.a(g, contextualTab.a());
				if (tabBounds.IsEmpty)
				{
					contextualTab.mf = false;
				}
				else
				{
					// A tab group that starts left of the title area either shrinks the quick
					// access bar against its X and recomputes left. If there is no visible bar, it
					// is clipped to start 10 pixels before left, and abj is set false.
					if (tabBounds.X < left)
					{
						if (this.quickAccessBar != null && this.quickAccessBar.baz.Width > 0)
						{
							int remainingWidth = tabBounds.X - (this.quickAccessBar.baz.Width + 20);
							while (remainingWidth < 30)
							{
								if (!this.quickAccessBar.bmz())
								{
									break;
								}
								this.quickAccessBar.Shrink(g);
								if (this.quickAccessBar.baz.Width > 0)
								{
									remainingWidth = tabBounds.X - (this.quickAccessBar.baz.Width + 20);
								}
								else
								{
									remainingWidth = tabBounds.X - 10;
								}
							}
							availableWidth = remainingWidth;
							if (this.quickAccessBar.baz.Width > 0)
							{
								left = this.layoutBounds.X + 10 + buttonWidth + this.borderSize.Width + this.quickAccessBar.baz.Width + 20;
							}
							else
							{
								left = this.layoutBounds.X + 10 + buttonWidth + this.borderSize.Width + 10;
							}
						}
						else
						{
							int overlap = left - tabBounds.X - 10;
							tabBounds.X = left - 10;
							tabBounds.Width -= overlap;
							contextualTab.abj = false;
						}
					}
					else
					{
						contextualTab.abj = true;
					}
					if (this.ribbon.l())
					{
						tabBounds.Offset(this.borderSize.Width, 0);
					}
					// abh keeps the bounds before clipping to the right edge of the title area.
					// The clipped rectangle becomes me and is used for hit-testing and painting.
					contextualTab.abh = tabBounds;
					if (tabBounds.Right > titleArea.Right)
					{
						tabBounds.Width = titleArea.Right - tabBounds.X;
					}
					if (tabBounds.Width <= 0)
					{
						contextualTab.me = Rectangle.Empty;
						contextualTab.mf = false;
					}
					else
					{
						contextualTab.mf = true;
						// tabsLeft and tabsRight track the outer edges of all visible groups. -1
						// means no group was placed.
						if (tabsLeft == -1 || tabBounds.X < tabsLeft)
						{
							tabsLeft = tabBounds.X;
						}
						if (tabsRight == -1 || tabBounds.Right > tabsRight)
						{
							tabsRight = tabBounds.Right;
						}
						contextualTab.ComputeLayout(g, renderer, tabBounds.Left, this.layoutBounds.Top, tabBounds.Width, this.layoutBounds.Height);
					}
				}
			}
			Rectangle textArea = Rectangle.Empty;
			renderer.a(StringAlignment.Center);
			if (tabsLeft != -1)
			{
				string fullText = this.DocumentText + this.ApplicationText;
				int textWidth = (int) renderer.a(g, fullText, this.CaptionFont, 0, 0).Width;
				Rectangle leftArea = new Rectangle(titleArea.Left, titleArea.Top, tabsLeft - titleArea.Left, this.layoutBounds.Height);
				// Text goes right of the tabs when half the space left of the text clears them.
				// With a title right edge of 1000 and text 200 wide, 400 > tabsRight of 350 puts
				// the text from 350 to 1000.
				if ((titleArea.Right - textWidth) / 2 > tabsRight)
				{
					textArea = new Rectangle(tabsRight, titleArea.Top, titleArea.Right - tabsRight, titleArea.Height);
				}
				else if (leftArea.Width < textWidth)
				{
					Rectangle rightArea = new Rectangle(tabsRight, this.layoutBounds.Top + this.borderSize.Height, titleArea.Right - tabsRight, this.layoutBounds.Height - this.borderSize.Height);
					if (rightArea.Width > textWidth)
					{
						textArea = rightArea;
					}
					else
					{
						textArea = leftArea;
					}
				}
				else
				{
					textArea = leftArea;
				}
			}
			else
			{
				textArea = new Rectangle(titleArea.Left, titleArea.Top, titleArea.Width, titleArea.Height);
			}
			if (!textArea.IsEmpty)
			{
				int documentWidth = (int) renderer.a(g, this.DocumentText, this.CaptionFont, 0, 0).Width;
				int applicationWidth = 0;
				if (this.ApplicationText.Length > 0)
				{
					applicationWidth = (int) renderer.a(g, this.ApplicationText, this.CaptionFont, 0, 0).Width;
				}
				// On overflow the text is left-aligned, not centered. With width 300, document 280
				// and marker 12, the application part gets 20. With document 295, 5 <= 12 gives
				// the application part 12 and the document 288.
				if (documentWidth + applicationWidth > textArea.Width)
				{
					int ellipsisWidth = (int) renderer.a(g, global::a.bjq("ᓀ"), this.CaptionFont, 0, 0).Width;
					applicationWidth = ellipsisWidth;
					if (textArea.Width - documentWidth <= ellipsisWidth)
					{
						applicationWidth = ellipsisWidth;
						documentWidth = textArea.Width - applicationWidth;
					}
					else
					{
						applicationWidth = textArea.Width - documentWidth;
					}
					this.documentTextBounds = new Rectangle(textArea.X, textArea.Y, documentWidth, textArea.Height);
					this.applicationTextBounds = new Rectangle(this.documentTextBounds.Right, textArea.Y, applicationWidth, textArea.Height);
					return;
				}
				if (this.ribbon.Visible && !this.ribbon.am())
				{
					// Centers document plus application text in the chosen area: X + (W - doc -
					// app) / 2.
					this.documentTextBounds = new Rectangle(textArea.X + (textArea.Width - documentWidth - applicationWidth) / 2, textArea.Y, documentWidth, textArea.Height);
				}
				else
				{
					this.documentTextBounds = new Rectangle(textArea.X, textArea.Y, documentWidth, textArea.Height);
				}
				this.applicationTextBounds = new Rectangle(this.documentTextBounds.Right, textArea.Y, applicationWidth, textArea.Height);
			}
		}

		private void PaintActiveBackground(Graphics g, Rectangle area)
		{
			g.FillRectangle(Brushes.White, area);
			Color topColor = this.ColorTable.aw;
			Color bottomColor = this.ColorTable.cO;
			// The gradient skips the top and bottom rows, which are then drawn as lines in the top
			// and bottom colors.
			Rectangle gradientArea = new Rectangle(area.X, area.Y + 1, area.Width, area.Height - 2);
			using (LinearGradientBrush brush = new LinearGradientBrush(gradientArea, Color.Empty, Color.Empty, LinearGradientMode.Vertical))
			{
				// Repeated positions make hard color steps rather than blends. On a 27-pixel
				// gradient the first band ends about 3 pixels down.
				brush.InterpolationColors = new ColorBlend
				{
					Colors = new Color[]{this.ColorTable.cP, this.ColorTable.cQ, this.ColorTable.cR, this.ColorTable.cS, this.ColorTable.cT, this.ColorTable.cU},
					Positions = new float[]{0f, 0.111111112f, 0.111111112f, 0.296296269f, 0.296296269f, 1f}
				};
				g.FillRectangle(brush, gradientArea);
			}
			Pen pen = new Pen(bottomColor);
			g.DrawLine(pen, area.X, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
			pen.Dispose();
			pen = new Pen(topColor);
			g.DrawLine(pen, area.X, area.Y, area.Right - 1, area.Y);
			pen.Dispose();
		}

		private void PaintInactiveBackground(Graphics g, Rectangle area)
		{
			g.FillRectangle(Brushes.White, area);
			Color topColor = this.ColorTable.aA;
			Color bottomColor = this.ColorTable.cY;
			Rectangle gradientArea = new Rectangle(area.X, area.Y + 1, area.Width, area.Height - 2);
			using (LinearGradientBrush brush = new LinearGradientBrush(gradientArea, Color.Empty, Color.Empty, LinearGradientMode.Vertical))
			{
				brush.InterpolationColors = new ColorBlend
				{
					Colors = new Color[]{this.ColorTable.cV, this.ColorTable.cW, this.ColorTable.cX, this.ColorTable.cY},
					Positions = new float[]{0f, 0.296296269f, 0.296296269f, 1f}
				};
				g.FillRectangle(brush, gradientArea);
			}
			Pen pen = new Pen(bottomColor);
			g.DrawLine(pen, area.X, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
			pen.Dispose();
			pen = new Pen(topColor);
			g.DrawLine(pen, area.X, area.Y, area.Right - 1, area.Y);
			pen.Dispose();
		}

		private void PaintBackground(Graphics g, Rectangle area, bool fill)
		{
			Rectangle backgroundArea = area;
			// n() chooses the active or inactive background. With fill false, the bottom line and
			// the system buttons are still drawn.
			if (this.ribbon.n())
			{
				if (fill)
				{
					this.PaintActiveBackground(g, backgroundArea);
				}
			}
			else
			{
				if (fill)
				{
					this.PaintInactiveBackground(g, backgroundArea);
				}
			}
			using (Pen pen = new Pen(this.ColorTable.au))
			{
				g.DrawLine(pen, area.X, area.Bottom - 1, area.Right, area.Bottom - 1);
			}
			this.PaintSystemButtons(g);
		}

		public void Paint(Graphics g, bool active)
		{
			Region clipRegion = null;
			Region oldClip = null;
			Rectangle captionBounds = this.Bounds;
			// A zero width or height paints nothing and skips layout.
			if (captionBounds.Width == 0 || this.Bounds.Height == 0)
			{
				return;
			}
			// Without a window handle, or with a borderless form, the strip is filled with ft.x.
			// Otherwise drawing is clipped to Bounds, and the gradient background is drawn unless
			// l() is true.
			if (this.windowHandle == IntPtr.Zero || (this.ribbon.o() != null && this.ribbon.o().FormBorderStyle == System.Windows.Forms.FormBorderStyle.None))
			{
				using (SolidBrush brush = new SolidBrush(this.ribbon.ft.x))
				{
					g.FillRectangle(brush, this.Bounds);
				}
			}
			else
			{
				oldClip = g.Clip;
				clipRegion = new Region(this.Bounds);
				g.Clip = clipRegion;
				if (!this.ribbon.l())
				{
					this.PaintBackground(g, this.Bounds, true);
				}
			}
			bool useGdiPlus = true;
			// The renderer is built with false only when l(), m() and p() are all true.
			if (this.ribbon.l() && this.ribbon.m() && this.ribbon.p())
			{
				useGdiPlus = false;
			}
			JNST renderer = new JNST(useGdiPlus);
			renderer.b(true);
			if (this.layoutDirty)
			{
				this.ComputeLayout(g, renderer);
			}
			if (this.ribbon.Visible && !this.ribbon.am())
			{
				if (this.applicationButton != null)
				{
					if (this.ribbon != null)
					{
						Rectangle buttonArea = this.ribbon.ha;
						// The area around ha, grown by 6 pixels on each side, is invalidated
						// before the application button paints.
						buttonArea.Inflate(6, 6);
						this.ribbon.Invalidate(buttonArea);
					}
					this.applicationButton.Paint(g, renderer, this.ribbon.ft, this.ribbon.Font, this.ribbon.ForeColorDark, Rectangle.Empty);
				}
				if (this.quickAccessBar != null)
				{
					this.quickAccessBar.OnPaint(g, this.ribbon.ft, Rectangle.Empty);
				}
				foreach (JNSAU contextualTab in this.contextualTabs)
				{
					if (contextualTab.mf)
					{
						contextualTab.Paint(g, renderer, this.ribbon.ft, this.ribbon.Font, this.ribbon.ForeColorLight, Rectangle.Empty);
					}
				}
			}
			// Caption text is drawn only when a window handle exists and the combined caption is
			// non-empty. The inactive color pair is used when active is false.
			if (this.windowHandle != IntPtr.Zero && this.CaptionText.Length > 0)
			{
				Color documentColor = this.ribbon.ft.dD;
				Color applicationColor = this.ribbon.ft.dF;
				if (!active)
				{
					documentColor = this.ribbon.ft.dE;
					applicationColor = this.ribbon.ft.dG;
				}
				if (!this.ribbon.Visible || this.ribbon.am())
				{
					if (!this.iconBounds.IsEmpty)
					{
						Rectangle iconArea = this.iconBounds;
						iconArea.Inflate(-3, -3);
						JNSBH.a(g, this.ribbon.j(), iconArea, true, SystemColors.Window, this.ribbon.l() && this.ribbon.m());
					}
				}
				if (this.ribbon.l() && this.ribbon.m())
				{
					// On this path, document and application text are drawn by JNSBH.a as one
					// joined string across both rectangles when both are present, or separately
					// otherwise.
					if (this.DocumentText.Length > 0 && this.ApplicationText.Length > 0)
					{
						Rectangle textArea = this.documentTextBounds;
						textArea.Width += this.applicationTextBounds.Width;
						string fullText = this.DocumentText + this.ApplicationText;
						JNSBH.a(g, fullText, this.CaptionFont, textArea, 10, this.ribbon.p());
					}
					else
					{
						if (this.DocumentText.Length > 0)
						{
							Rectangle documentArea = this.documentTextBounds;
							string documentText = this.DocumentText;
							JNSBH.a(g, documentText, this.CaptionFont, documentArea, 10, this.ribbon.p());
						}
						if (this.ApplicationText.Length > 0)
						{
							Rectangle applicationArea = this.applicationTextBounds;
							JNSBH.a(g, this.ApplicationText, this.CaptionFont, applicationArea, 10, this.ribbon.p());
						}
					}
				}
				else
				{
					// The other path draws each part left-aligned with ellipsis trimming and skips
					// any part whose width is zero.
					renderer.a(StringAlignment.Near);
					renderer.b(StringAlignment.Center);
					renderer.a(StringTrimming.EllipsisCharacter);
					if (this.DocumentText.Length > 0 && this.documentTextBounds.Width > 0)
					{
						using (SolidBrush documentBrush = new SolidBrush(documentColor))
						{
							renderer.a(g, this.DocumentText, this.documentTextBounds, this.CaptionFont, documentBrush);
						}
					}
					if (this.ApplicationText.Length > 0 && this.applicationTextBounds.Width > 0)
					{
						using (SolidBrush applicationBrush = new SolidBrush(applicationColor))
						{
							renderer.a(g, this.ApplicationText, this.applicationTextBounds, this.CaptionFont, applicationBrush);
						}
					}
				}
			}
			// The previous clip is restored and the temporary region disposed only when Paint set
			// one up.
			if (clipRegion != null)
			{
				g.Clip = oldClip;
				clipRegion.Dispose();
			}
		}

		internal void Redraw()
		{
			// With a handle and l(), the redraw goes through ribbon.J(). Otherwise only the
			// caption rectangle is invalidated.
			if (this.windowHandle != IntPtr.Zero && this.ribbon != null && this.ribbon.l())
			{
				this.ribbon.J();
				return;
			}
			this.ribbon.Invalidate(this.Bounds);
		}

		internal void RedrawFrame()
		{
			if (this.windowHandle != IntPtr.Zero)
			{
				this.ribbon.I();
				return;
			}
			this.ribbon.Invalidate(this.Bounds);
		}

		/// <summary>
		/// Invalidates the whole ribbon, then paints the system buttons at once through a fresh
		/// Graphics rather than waiting for the next paint.
		/// </summary>
		internal void RepaintSystemButtons()
		{
			if (this.ribbon != null)
			{
				this.ribbon.Invalidate();
				using (Graphics g = this.ribbon.CreateGraphics())
				{
					this.PaintSystemButtons(g);
				}
			}
		}

		internal void PaintSystemButtons(Graphics g)
		{
			// Each button is painted only when it exists and its mf flag is set, in the order
			// close, maximize, minimize, help.
			if (this.CloseButton != null && this.CloseButton.mf)
			{
				this.PaintCloseButton(g);
			}
			if (this.MaximizeButton != null && this.MaximizeButton.mf)
			{
				this.PaintMaximizeButton(g);
			}
			if (this.MinimizeButton != null && this.MinimizeButton.mf)
			{
				this.PaintMinimizeButton(g);
			}
			if (this.HelpButton != null && this.HelpButton.mf)
			{
				this.PaintHelpButton(g);
			}
		}

		private void PaintHelpButton(Graphics g)
		{
			if (this.HelpButton.me.Width <= 0 || this.HelpButton.me.Height <= 0)
			{
				return;
			}
			Rectangle buttonBounds = this.HelpButton.me;
			// Unless am() is true, the drawing rectangle is moved left by the frame width from
			// ribbon.s(). The button's own bounds are not changed.
			if (!this.ribbon.am())
			{
				buttonBounds.Offset(-this.ribbon.s().Width, 0);
			}
			JNSAH.b(g, buttonBounds, this.ColorTable, this.HelpButton.Hot, this.HelpButton.Pushed);
			JNSAH.b(g, buttonBounds, this.ColorTable, this.ribbon.n(), this.HelpButton.Hot, this.HelpButton.Pushed);
		}

		private void PaintMaximizeButton(Graphics g)
		{
			if (this.MaximizeButton.me.Width <= 0 || this.MaximizeButton.me.Height <= 0)
			{
				return;
			}
			Rectangle buttonBounds = this.MaximizeButton.me;
			if (!this.ribbon.am())
			{
				buttonBounds.Offset(-this.ribbon.s().Width, 0);
			}
			JNSAH.b(g, buttonBounds, this.ColorTable, this.MaximizeButton.Hot, this.MaximizeButton.Pushed);
			// The glyph call depends on whether the form is maximized. Only the non-maximized call
			// receives mg.
			if (this.ribbon.o().WindowState == System.Windows.Forms.FormWindowState.Maximized)
			{
				JNSAH.a(g, buttonBounds, this.ColorTable, this.ribbon.n(), this.MaximizeButton.Hot, this.MaximizeButton.Pushed);
				return;
			}
			JNSAH.b(g, buttonBounds, this.ColorTable, this.ribbon.n(), this.MaximizeButton.Hot, this.MaximizeButton.Pushed, this.MaximizeButton.mg);
		}

		private void PaintMinimizeButton(Graphics g)
		{
			if (this.MinimizeButton.me.Width <= 0 || this.MinimizeButton.me.Height <= 0)
			{
				return;
			}
			Rectangle buttonBounds = this.MinimizeButton.me;
			if (!this.ribbon.am())
			{
				buttonBounds.Offset(-this.ribbon.s().Width, 0);
			}
			JNSAH.b(g, buttonBounds, this.ColorTable, this.MinimizeButton.Hot, this.MinimizeButton.Pushed);
			JNSAH.a(g, buttonBounds, this.ColorTable, this.ribbon.n(), this.MinimizeButton.Hot, this.MinimizeButton.Pushed, this.MinimizeButton.mg);
		}

		private void PaintCloseButton(Graphics g)
		{
			if (this.CloseButton.me.Width <= 0 || this.CloseButton.me.Height <= 0)
			{
				return;
			}
			Rectangle buttonBounds = this.CloseButton.me;
			if (!this.ribbon.am())
			{
				buttonBounds.Offset(-this.ribbon.s().Width, 0);
			}
			JNSAH.b(g, buttonBounds, this.ColorTable, this.CloseButton.Hot, this.CloseButton.Pushed);
			JNSAH.c(g, buttonBounds, this.ColorTable, this.ribbon.n(), this.CloseButton.Hot, this.CloseButton.Pushed);
		}
	}
}
