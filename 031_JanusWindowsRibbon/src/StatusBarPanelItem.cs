/*
 * Shows a status bar panel as a button. The base ButtonItem sizes it unless the panel has a fixed
 * width, ComputeLayout places the image and text areas from the panel's alignment settings, and
 * Paint draws a button background whose states depend on PanelBehavior. Label panels cannot take
 * focus and never show hot or pushed. A mouse-up clicks Button panels, opens the quick customize
 * menu for other mouse buttons, and is forwarded to the panel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Summary description for StatusBarPanelItem.
	/// </summary>
	internal class StatusBarPanelItem : ButtonItem
	{
		#region Private Members
		
		private bool textCenterAligned;
		// The panel's text is drawn in the item's text area (no '|' separated second part).
		internal bool UseTopText;

		#endregion

		#region Constructor

		public StatusBarPanelItem(ButtonCommand command, ICommandHost owner, LayoutItem layoutItemOwner)
			: base(command, owner, layoutItemOwner)
		{
			textCenterAligned = command.Style != CommandStyle.Image;
			// True when the text has no '|' or starts with one: "Ready" gives -1 and "|x" gives 0
			// (both true), while "A|B" gives 1 (false).
			this.UseTopText = command.Text.IndexOf("|") <= 0;
		}

		#endregion

		#region Public and Internal Members

		public override AccessibleRole AccessibleRole
		{
			get
			{
				if (this.Command != null &&
					this.Command.AccessibleRole != AccessibleRole.Default)
				{
					return this.Command.AccessibleRole;
				}

				// Label panels report the Pane role.
				if (this.Command != null && this.Command.PanelBehavior == PanelBehavior.Label)
				{
					return AccessibleRole.Pane;
				}
				return base.AccessibleRole;
			}
		}

		public override bool Focusable
		{
			get
			{
				// With a command, only Label panels are unfocusable; the base decides only when
				// there is no command.
				if (this.Command != null)
				{
					if (this.Command.PanelBehavior == PanelBehavior.Label)
					{
						return false;
					}
					return true;
				}
				return base.Focusable;
			}
		}
		/// <summary>
		/// Hides the base Command; null when the command is not a StatusBarPanel.
		/// </summary>
		public new StatusBarPanel Command
		{
			get { return base.Command as StatusBarPanel; }
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// Applies only to enabled panels that implement IMouseEventTarget.
			if (this.Command is IMouseEventTarget && this.Command.Enabled)
			{
				if (e.Button == MouseButtons.Left)
				{
					// A left release clicks only when the item is pushed and the panel behaves as
					// a Button.
					if ((this.Pushed) && (this.Command.PanelBehavior == PanelBehavior.Button))
					{
						Command.InvokeOnClick();
					}
				}
				else if (this.Owner.MouseDownItem == this)
				{
					// Any other button released on the item that took the mouse down opens the
					// quick customize menu for the command.
					this.Owner.ShowQuickCustomizeMenu(base.Command);
				}

				(this.Command as IMouseEventTarget).InvokeMouseUp(e);
			}
		}

		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			base.CalculateFullItemWidth(g, textRenderer, font);
			// AutoSize None replaces the measured width with the panel's fixed Width.
			if (this.Command.AutoSize == StatusBarPanelAutoSize.None)
			{
				Width = this.Command.Width;
			}
		}

		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
			this.areaBounds = new Rectangle(left, top, width, itemHeight);
			if (this.Command != null)
			{
				if (drawsImage)
				{
					// Set on the renderer passed to CalculateImageLeft below.
					textRenderer.Alignment = StringAlignment.Near;

					switch (this.Command.TextAlignment)
					{
						case HorizontalAlignment.Left:
							textRenderer.Alignment = StringAlignment.Near;
							break;
						case HorizontalAlignment.Center:
							textRenderer.Alignment = StringAlignment.Center;
							break;
						case HorizontalAlignment.Right:
							textRenderer.Alignment = StringAlignment.Far;
							break;
					}

					int itemImageWidth, itemImageHeight;
					Size imgBounds = this.SmallItemSize;

					itemImageWidth = this.SmallItemSize.Width;
					itemImageHeight = this.SmallItemSize.Height;
					imgBounds = SmallItemSize;

					Rectangle textBounds = this.areaBounds;

					// Returns the image's x position and adjusts textBounds by reference.
					int aNewx = RibbonUtilities.CalculateImageLeft(g, imgBounds, ref textBounds, width, this.Command.ImageAlignment, this.Command.Text, textRenderer, Owner.Font, this.Command.ForegroundStyle);
					// Centered vertically; for example, a height of 22 and an image of 16 give top
					// + 3.
					imageArea = new Rectangle(aNewx, top + (itemHeight - itemImageHeight) / 2, imgBounds.Width, imgBounds.Height);
					textAreaBounds = textBounds;
				}
				else
				{
					// With no image, the text area is inset 2 px on each side.
					this.textAreaBounds = new Rectangle(left + 2, top, width - 4, itemHeight);
				}
			}

		}

		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{			
			// Saved so that the shared renderer's alignment is restored at the end of Paint.
			StringAlignment align = textRenderer.Alignment;
			switch (this.Command.TextAlignment)
			{
				case HorizontalAlignment.Left:
					textRenderer.Alignment = StringAlignment.Near;
					break;
				case HorizontalAlignment.Center:
					textRenderer.Alignment = StringAlignment.Center;
					break;
				case HorizontalAlignment.Right:
					textRenderer.Alignment = StringAlignment.Far;
					break;
			}

			bool hot = this.Hot || this.Active;
			bool pushed = this.Pushed;
			// The selected look follows the panel's Checked state.
			bool selected = this.Command.Checked;

			// Check Hot, Pushed States for StatusBarPanel.
			if (this.Command.PanelBehavior == PanelBehavior.Label)
			{
				hot = false;
				pushed = false;
			}

			// The panel whose quick customize menu is open draws selected.
			if (this.Owner.ChildMenu != null && this.Owner.MouseDownItem == this)
			{
				pushed = false;
				selected = true;
				hot = false;
			}

			// Active shows a background even when the command is disabled.
			if (this.Command.IsEnabled || this.Active)
			{
				if (hot || selected || pushed)
				{
					DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, hot, selected, pushed);
				}
			}

			// Draw Text.
			if (this.UseTopText)
			{
				Rectangle txtBounds = this.textAreaBounds;
				// Top text is drawn centered over the alignment chosen from TextAlignment above,
				// and the hotkey prefix is not processed.
				textRenderer.Alignment = StringAlignment.Center;
				textRenderer.ShowHotkeyPrefix = false;
				textRenderer.DrawText(g, this.Text, txtBounds, this.Command.ForegroundStyle, font, foreColor, colorScheme.commandTextHiddenColor, this.Command.IsEnabled);
			}

			// Draw image.
			if (drawsImage)
			{
				RibbonUtilities.CommandButtonDrawImage(g, this.Command, this.Owner.GetLargeImageList(this.Command), this.Owner.GetImageList(this.Command), this.imageArea, this.SizeStyle, this.UseBitmap, colorScheme);
			}

			textRenderer.Alignment = align;
		}
		#endregion
	}
}
