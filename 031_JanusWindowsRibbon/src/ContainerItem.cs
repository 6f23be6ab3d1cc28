/*
 * A layout item that holds other layout items: a ribbon group, a button group, a menu column or
 * a backstage panel. CommandLayoutItems are the items it lays out, in order; GetSelectedChild() is the child
 * item that is selected in it, which the container repaints as the selection moves. The mouse
 * goes on to the child item under the pointer; the item the pointer enters gets its command's mouse
 * enter and its super tip, the one it leaves its mouse leave.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class ContainerItem : LayoutItem
	{
		internal List<LayoutItem> CommandLayoutItems = new List<LayoutItem>();
		private LayoutItem selectedItem;

		public ContainerItem(object component, ICommandHost owner, LayoutItem layoutItemOwner)
			: base(component, owner, layoutItemOwner)
		{
		}

		// The height a child item takes in a column at most maxHeight high (the host's rows of
		// small items): a large button, a gallery or a separator spans the column, a button group
		// or a command box is as high as its own items need, anything else takes one small row.
		internal int GetAdjustedHeight(LayoutItem item, int maxHeight)
		{
			if (item is ButtonGroupItem)
				return ((ButtonGroupItem)item).GetFullItemHeight(maxHeight);
			if (item is CommandBoxItem)
				return ((CommandBoxItem)item).GetMinSmallHeight(maxHeight);
			if (item is ButtonItem)
				return ((ButtonItem)item).SizeStyle == CommandSizeStyle.Large ? maxHeight : Owner.SmallItemHeight;
			switch (item.CommandType)
			{
				case CommandType.LargeButton:
				case CommandType.Gallery:
				case CommandType.Separator:
					return maxHeight;
				default:
					return Owner.SmallItemHeight;
			}
		}

		// The layout item of one of the container's commands, owned by the container and shown by
		// the container's host (the kinds a ribbon group holds; the backstage panel has its own).
		public virtual LayoutItem CreateLayoutItem(CommandBase command)
		{
			switch (command.CommandType)
			{
				case CommandType.Separator:
					return new CommandSeparator(command, Owner, this);
				case CommandType.ButtonGroup:
					return new ButtonGroupItem(command, Owner, this);
				case CommandType.Box:
					return new CommandBoxItem((CommandBox)command, Owner, this);
				case CommandType.ContainerControl:
					return new ContainerControlItem((ContainerControlCommand)command, Owner, this);
				case CommandType.DropDownButton:
					return new DropDownButtonItem((DropDownCommand)command, Owner, this);
				case CommandType.Label:
					return new LabelItem((LabelCommand)command, Owner, this);
				case CommandType.Gallery:
					// The in-ribbon gallery item the sub groups resize column by column (ItemSubGroup).
					return new GalleryLayoutItem((Gallery)command, Owner, this, -1);
				default:
					return new ButtonItem(command, Owner, this);
			}
		}

		// Where a command dragged over the container in the designer would drop; null where the
		// container takes none (groups, button groups and command boxes answer).
		internal virtual Design.DesignerDropInfo GetDropInfo(System.Drawing.Point pt, CommandBase command)
		{
			return null;
		}

		public override bool HasChildren
		{
			get { return this.CommandLayoutItems.Count > 0; }
		}

		internal LayoutItem GetSelectedChild()
		{
			return this.selectedItem;
		}

		// The child item whose bounds hold a point, or null.
		internal LayoutItem GetChildAt(int x, int y)
		{
			foreach (LayoutItem item in this.CommandLayoutItems)
			{
				if (item.areaBounds.Contains(x, y))
					return item;
			}
			return null;
		}

		// A press, a move and a release go to the child item under the pointer; the release goes
		// to the item pressed, which clicks only when released over itself. The item under the
		// pointer is the selected (hot) one.
		public override void OnMouseDown(MouseEventArgs e)
		{
			LayoutItem item = this.GetChildAt(e.X, e.Y);
			if (item != null)
				item.OnMouseDown(e);
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			LayoutItem item = this.GetChildAt(e.X, e.Y);
			LayoutItem previous = this.GetSelectedChild();
			if (previous != item)
			{
				if (previous != null)
				{
					previous.Hot = false;
					if (previous.Command is IMouseEventTarget)
						((IMouseEventTarget)previous.Command).InvokeMouseLeave();
				}
				if (item != null && item.Command is IMouseEventTarget)
					((IMouseEventTarget)item.Command).InvokeMouseEnter();
				this.SetSelectedChild(item);
				if (this.Ribbon != null)
					this.Ribbon.ShowSuperTip(item);
			}
			if (item != null)
				item.OnMouseMove(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			LayoutItem item = this.Owner != null && this.CommandLayoutItems.Contains(this.Owner.MouseDownItem) ? this.Owner.MouseDownItem : this.GetChildAt(e.X, e.Y);
			if (item != null)
				item.OnMouseUp(e);
		}

		internal void SetSelectedChild(LayoutItem item)
		{
			if (this.selectedItem == item)
				return;
			LayoutItem previous = this.selectedItem;
			this.selectedItem = item;
			if (previous != null)
				previous.Invalidate();
			if (item != null)
				item.Invalidate();
		}
	}
}
