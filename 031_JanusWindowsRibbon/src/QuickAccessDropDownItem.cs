/*
 * Quick access toolbar drop-down button: always small, without text, 16 by 16, with a fixed 12 px
 * ArrowWidth, repainting through its toolbar. It opens its menu and places key tips at points
 * converted to screen through the toolbar rather than the item's owner.
 */
using System.Drawing;

namespace Janus.Windows.Ribbon
{
	internal class QuickAccessDropDownItem : DropDownButtonItem
	{
		private QuickAccessToolbar qaBarOwner;

		public QuickAccessDropDownItem(DropDownCommand command, ICommandHost owner, QuickAccessToolbar qaBarOwner)
			: base(command, owner, null)
		{
			this.qaBarOwner = qaBarOwner;
		}

		public override bool UseBitmap
		{
			get
			{
				// A command merged in from another ribbon draws as the ribbon it is merged into.
				CommandBase command = ((LayoutItem)this).Command;
				if (command != null && command.IsFromMergedRibbon() && command.loadLayoutTo != null)
				{
					return command.loadLayoutTo.IsCompositionEnabled;
				}
				return (((LayoutItem)this).Owner.Ribbon != null && ((LayoutItem)this).Owner.Ribbon.IsCompositionEnabled);
			}
		}

		public override void Invalidate()
		{
			if (this.qaBarOwner != null)
			{
				this.qaBarOwner.Invalidate(true);
			}
		}

		public override int ArrowWidth
		{
			get
			{
				// ComputeLayout sizes a small button's arrow hit area from this, giving 13 px
				// whatever the measured arrowWidth.
				return 12;
			}
		}

		public override Janus.Windows.Ribbon.CommandSizeStyle SizeStyle
		{
			get
			{
				return CommandSizeStyle.Small;
			}
			set
			{
                base.SizeStyle = value;
			}
		}

		public override bool ShowText
		{
			get
			{
				return false;
			}
			set
			{
                base.ShowText = value;
			}
		}

		public override Size SmallItemSize
		{
			get
			{
				return new Size(16, 16);
			}
		}

		public override void DropDown(bool selectFirstItem)
		{
			// Same guard and flag handling as the base DropDown; only the screen position differs.
			if (!this.canDropDown)
			{
				return;
			}
			DropDownCommand dropDown = ((LayoutItem)this).Command as DropDownCommand;
			if (dropDown.MayOpenDropDown())
			{
				ICommandHost owner = ((LayoutItem)this).Owner.ParentControl as ICommandHost;
				if (owner == null && ((LayoutItem)this).Ribbon is Ribbon)
				{
					owner = (Ribbon)((LayoutItem)this).Ribbon;
				}
				PopupMenuWindow pop = new PopupMenuWindow(owner, dropDown.Commands, this, dropDown);
				pop.selectFirstAvailable = selectFirstItem;
				this.DroppedDown = true;
				this.canDropDown = false;
				// The item's corner is converted through the toolbar, with no fallback when the
				// host is missing.
				pop.ShowMenuInternal(this.qaBarOwner.PointToScreen(this, new Point(this.areaBounds.X, this.areaBounds.Y)));
				this.canDropDown = true;
				this.DroppedDown = false;
			}
		}

		public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip)
		{
			// One-character tips are measured as a fixed string; the result is always in screen
			// coordinates, unlike the button item, which converts only when shown.
			if (keyTip.Length == 1)
			{
				keyTip = (global::a.bpk("ᓀ"));
			}
			int keyTipWidth = (int)textRenderer.MeasureText(g, keyTip, font, 0, 0).Width;
			int keyTipX = this.areaBounds.X + (this.areaBounds.Width - keyTipWidth) / 2;
			int keyTipY = this.areaBounds.Bottom - 10;
			return this.qaBarOwner.PointToScreen(this, new Point(keyTipX, keyTipY));
		}
	}
}
