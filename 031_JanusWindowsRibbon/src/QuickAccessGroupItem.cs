using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Summary description for QuickAccessGroupItem.
	/// </summary>
	internal class QuickAccessGroupItem : LayoutItem, IDropDownCommand
	{
		#region Private Members
		
		private QuickAccessToolbar qaBarOwner;
		private RibbonGroup group;
        private bool showingPopup;

		#endregion

		#region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickAccessGroupItem"/> class.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="qaBarOwner">The qa bar owner.</param>
		public QuickAccessGroupItem(RibbonGroup group, ICommandHost owner, QuickAccessToolbar qaBarOwner)
			: base(group, owner, null)
		{
			this.qaBarOwner = qaBarOwner;
			this.group = group;
		}

		#endregion

		#region Public Members

        /// <summary>
        /// Gets the default small icon size.
        /// </summary>
        public Size DefaultSmallImageSize
		{
			get { return new Size(16, 16); }
		}

        /// <summary>
        /// Gets the role of the accessible.
        /// </summary>
        /// <value></value>
		public override AccessibleRole AccessibleRole
		{
			get
			{
				if (group != null && group.AccessibleRole != AccessibleRole.Default)
				{
					return group.AccessibleRole;
				}
				return AccessibleRole.ToolBar;
			}
		}

        /// <summary>
        /// Gets the accessible description.
        /// </summary>
        /// <value></value>
        public override string AccessibleDescription
        {
            get
            {
                if (group != null)
                {
                    if (group.AccessibleDescription != null && group.AccessibleDescription.Length > 0)
                    {
                        return group.AccessibleDescription;
                    }
                    if (group.SuperTipSettings != null)
                    {
                        string tip = group.SuperTipSettings.Text;
                        if (tip != null && tip.Length > 0)
                        {
                            return tip;
                        }
                    }
                }                
                return base.AccessibleDescription;
            }
        }

        /// <summary>
        /// Gets the name of the accessible.
        /// </summary>
        /// <value></value>
        public override string AccessibleName
        {
            get
            {
                if (group != null && group.AccessibleName != null && group.AccessibleName.Length>0)
                {
                    return group.AccessibleName;
                }
                if (group != null && group.Text != null)
                {
                    string text = group.Text.Replace("&", "");
                    if (text.Length>0)
                    {
                        return text;
                    }
                }
                return base.AccessibleName;
            }
        }

        /// <summary>
        /// Gets the default acction.
        /// </summary>
        /// <value>The default acction.</value>
        public override string DefaultAcction
        {
            get { return "Open"; }
        }

        /// <summary>
        /// Does the default action.
        /// </summary>
        public override void DoDefaultAction()
        {
            PerformClick();
        }

		public override void Invalidate()
		{
			if (qaBarOwner != null)
			{
				qaBarOwner.Invalidate(true);
			}
		}

		#region Menu Popup

        /// <summary>
        /// Gets a value indicating whether [showing popup].
        /// </summary>
        /// <value><c>true</c> if [showing popup]; otherwise, <c>false</c>.</value>
        public bool ShowingPopup
        {
            get
            {
                return this.showingPopup;
            }
            set
            {
                if (this.showingPopup != value)
                {
                    this.showingPopup = value;
                    this.Invalidate();
                }
            }
        }

		#endregion

        /// <summary>
        /// Calculates the full width of the item.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="textRenderer">The text renderer.</param>
        /// <param name="font">The font.</param>
		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			// The group's image as the group element (RibbonGroupItem) finds it: the host's image list for the group.
			drawsImage = RibbonUtilities.PreviewAvailable(group.Icon, group.Image, Owner.GetImageList(group), group.ImageIndex, group.ImageKey);
			Width = this.DefaultSmallImageSize.Width + 6;
			base.AssignItemWidth(Width);
		}

        /// <summary>
        /// Computes the layout.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="textRenderer">The text renderer.</param>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        /// <param name="width">The width.</param>
        /// <param name="itemHeight">Height of the item.</param>
		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
			if (drawsImage)
			{
				int w, h;

				Size size = this.DefaultSmallImageSize;
				w = size.Width;
				h = this.DefaultSmallImageSize.Height;

				imageArea = new Rectangle(left + 2, top + ((itemHeight - h) / 2), w, h);
			}

			this.areaBounds = new Rectangle(left, top, width, itemHeight);
		}

        /// <summary>
        /// Paints the specified graphics.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="textRenderer">The text renderer.</param>
        /// <param name="colorScheme">The color scheme.</param>
        /// <param name="font">The font.</param>
        /// <param name="foreColor">Color of the fore.</param>
        /// <param name="clipRectangle">The clip rectangle.</param>
		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			// A quick access item is a small button (CalculateFullItemWidth: small image + 6).
			{
                bool active = this.Hot || this.Active;
                bool pushed = this.Pushed;
                bool selected = false;

                if (ShowingPopup)
                {
                    pushed = false;
                    selected = true;
                    active = false;
                }

                if (group.IsEnabled)
				{
					if (active || selected || pushed)
					{
						DrawButtonBackground(g, this.areaBounds, colorScheme, CommandSizeStyle.Small, active, selected, pushed);
					}
				}
				SmoothingMode smoothingMode = g.SmoothingMode;

				g.SmoothingMode = SmoothingMode.AntiAlias;
				this.DrawArrow(g, colorScheme);

				g.SmoothingMode = smoothingMode;
			}

			if (this.drawsImage)
			{
				RibbonUtilities.DrawButtonImage(g, group.Icon, group.Image, group.ImageIndex, group.ImageKey, Owner.GetImageList(group), this.imageArea, group.IsEnabled, false, colorScheme);
			}
		}

		
        /// <summary>
        /// Draws the rounded button frame.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="colorScheme">The color scheme.</param>
		private void DrawArrow(Graphics g, RibbonColors colorScheme)
		{
			Brush borderBrush = new LinearGradientBrush(areaBounds, colorScheme.m_ToolbarButtonArrowColor, colorScheme.m_ToolbarButtonArrowColor2, LinearGradientMode.Vertical);

			Pen borderPen = new Pen(borderBrush);

			Rectangle bounds = this.areaBounds;

			// Draw round cornre.
			GraphicsPath path = new GraphicsPath();

			// Top Left Corner
			path.AddArc(bounds.X, bounds.Y, 4, 4, -180, +90);
			path.AddLine(bounds.X + 2, bounds.Y, bounds.Right - 3, bounds.Y);

			// Top Right Corner
			path.AddArc(bounds.Right - 5, bounds.Y, 4, 4, -90, +90);
			path.AddLine(bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, bounds.Bottom - 3);

			// Bottom Right Corner
			path.AddArc(bounds.Right - 5, bounds.Bottom - 5, 4, 4, 0, 90);
			path.AddLine(bounds.Right - 3, bounds.Bottom - 1, bounds.X + 2, bounds.Bottom - 1);

			// Bottom Left Corner    
			path.AddArc(bounds.X, bounds.Bottom - 5, 4, 4, 90, 90);
			path.AddLine(bounds.X, bounds.Bottom - 3, bounds.X, bounds.Y + 2);

            var alpha = 130;
            if (this.group.Ribbon != null && this.group.Ribbon.IsVista)
            {
                alpha = 40;
            }
            using (Brush brush = new SolidBrush(Color.FromArgb(alpha, Color.White)))
            {
                g.FillPath(brush, path);
            }

			g.DrawPath(borderPen, path);
			borderPen.Dispose();
		}

        /// <summary>
        /// Called when [mouse down].
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.PerformClick();
			}
		}

		#region Public

        /// <summary>
        /// Performs the click.
        /// </summary>
        public void PerformClick()
		{
			if (!this.ShowingPopup)
			{
                GroupPopupWindow popup = new GroupPopupWindow(
                    this.Owner,
                    group.Commands,
                    this, group);

				this.ShowingPopup = true;

				popup.ShowMenuInternal(qaBarOwner.PointToScreen(this, new Point(areaBounds.X, areaBounds.Top)));

				this.ShowingPopup = false;
			}
		}

        /// <summary>
        /// Gets the key tip location.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="textRenderer">The text renderer.</param>
        /// <param name="font">The font.</param>
        /// <param name="keyTip">The key tip.</param>
        /// <returns></returns>
		public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip)
		{
			if (keyTip.Length == 1)
			{
				keyTip = "" + keyTip;
			}
			int textWidth = (int)textRenderer.MeasureText(g, keyTip, font, 0, 0).Width;

			int xCenter = areaBounds.X + ((areaBounds.Width - textWidth) / 2);
			int ybase = areaBounds.Bottom - 10;

			return qaBarOwner.PointToScreen(this, new Point(xCenter, ybase));
		}

        /// <summary>
        /// Drops down.
        /// </summary>
        /// <param name="selectFirstItem">if set to <c>true</c> [select first item].</param>
		void IDropDownCommand.DropDown(bool selectFirstItem)
		{
			this.PerformClick();
		}

        #endregion

        #endregion
    }
}
