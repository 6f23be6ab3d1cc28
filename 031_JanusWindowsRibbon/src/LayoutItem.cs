/*
 * A layout item: the area that one command, tab, group or menu entry takes in a ribbon, a popup
 * or a status bar. The host (Owner) lays the items out in two passes, CalculateFullItemWidth for
 * the width each wants and ComputeLayout for the area it gets, then paints them with Paint and
 * sends them the mouse. An item inside another item (a gallery in a group, a button in a button
 * group) knows that item as LayoutItemOwner.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class LayoutItem : ButtonArea
	{
		// textAreaBounds is the text area inside areaBounds; drawsImage and drawsText say whether the item draws an image and a text.
		internal Rectangle textAreaBounds;
		internal bool drawsImage;
		internal bool drawsText;
		// The column and the row a container's layout puts the item in.
		internal int groupIndex;
		internal int rowIndex;
		// The item's place in a popup menu's list before galleries are moved to its end.
		internal int m_Order;
		// The y (in the host's coordinates) below which the ribbon shows the item's super tip: the
		// bottom of the group that holds it, set by the group element and handed on by button
		// groups and command boxes to their items.
		internal int ComputeFrom;
		private object component;
		internal Ribbon ribbon;
		private ICommandHost owner;
		private LayoutItem layoutItemOwner;
		private int width;
		private int itemWidth;
		private bool active;

		public LayoutItem(object component, ICommandHost owner, LayoutItem layoutItemOwner)
			: base(owner != null ? owner.ParentControl : null)
		{
			this.component = component;
			this.owner = owner;
			this.layoutItemOwner = layoutItemOwner;
			this.ribbon = owner != null ? owner.Ribbon : null;
		}

		public LayoutItem(Control parentControl)
			: base(parentControl)
		{
			this.owner = parentControl as ICommandHost;
			this.ribbon = parentControl as Ribbon;
		}

		// The ribbon the item belongs to.
		public Ribbon Ribbon
		{
			get { return this.ribbon; }
			set { this.ribbon = value; }
		}

		// The command, tab, group or menu that the item shows.
		public object Component
		{
			get { return this.component; }
		}

		public CommandBase Command
		{
			get { return this.component as CommandBase; }
		}

		// The caption the item shows: a button command's text.
		public virtual string Text
		{
			get
			{
				ButtonCommand button = this.component as ButtonCommand;
				return button != null ? button.Text : null;
			}
		}

		public ICommandHost Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		public LayoutItem LayoutItemOwner
		{
			get { return this.layoutItemOwner; }
		}

		public override Control ParentControl
		{
			get
			{
				if (this.owner != null && this.owner.ParentControl != null)
					return this.owner.ParentControl;
				return base.ParentControl;
			}
		}

		public virtual CommandType CommandType
		{
			get { return this.Command != null ? this.Command.CommandType : CommandType.CommandBase; }
		}

		public VisualStyle VisualStyle
		{
			get { return this.owner != null ? this.owner.VisualStyle : VisualStyle.Office2007; }
		}

		// The space between an entry of a popup menu and the menu's edge.
		public Padding PopupItemMargin
		{
			get { return new Padding(2); }
		}

		// The width CalculateFullItemWidth asks for.
		public int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}

		// The width the host's layout gives the item, at most Width: a row too narrow for its items
		// (the tab row) shrinks it and hands spare pixels back one at a time.
		internal int ItemWidth
		{
			get { return this.itemWidth; }
		}

		internal void AssignItemWidth(int itemWidth)
		{
			this.itemWidth = itemWidth;
		}

		// True while the item's drop-down is open.
		public bool Active
		{
			get { return this.active; }
			set
			{
				if (this.active != value)
				{
					this.active = value;
					this.Invalidate();
				}
			}
		}

		public virtual bool Selected
		{
			get { return this.owner != null && this.owner.SelectedItem == this; }
		}

		public virtual bool Focusable
		{
			get { return this.isShown && this.clickable; }
		}

		public virtual bool HasChildren
		{
			get { return false; }
		}

		public virtual void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			string text = this.Text;
			int textWidth = string.IsNullOrEmpty(text) ? 0 : (int)g.MeasureString(text, font).Width + 1;
			this.width = textWidth + this.PopupItemMargin.Horizontal * 2;
		}

		public virtual void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
			this.areaBounds = new Rectangle(left, top, width, itemHeight);
		}

		// Moves the item to another row top, keeping its inner areas where they were in it.
		public virtual void MoveY(int y)
		{
			int offset = y - this.areaBounds.Y;
			this.areaBounds.Y = y;
			if (!this.imageArea.IsEmpty)
				this.imageArea.Y += offset;
		}

		// A key tip sits centred under the item.
		public virtual Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip)
		{
			return new Point(this.areaBounds.X + this.areaBounds.Width / 2, this.areaBounds.Bottom);
		}

		public virtual void OnMouseMove(MouseEventArgs e)
		{
			this.Hot = this.clickable && this.areaBounds.Contains(e.X, e.Y);
		}

		public virtual void OnMouseDown(MouseEventArgs e)
		{
			if ((e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) && this.clickable)
			{
				this.Pushed = e.Button == MouseButtons.Left;
				if (this.owner != null)
					this.owner.MouseDownItem = this;
			}
		}

		// A left release over the pressed item clicks its command; a right release over the item
		// pressed opens the quick access customise menu for its command.
		public virtual void OnMouseUp(MouseEventArgs e)
		{
			bool wasPushed = this.Pushed;
			bool pressedHere = this.owner != null && this.owner.MouseDownItem == this;
			this.Pushed = false;
			if (pressedHere)
				this.owner.MouseDownItem = null;
			if (wasPushed && this.areaBounds.Contains(e.X, e.Y) && this.Command != null)
				this.Command.InvokeOnClick();
			else if (e.Button == MouseButtons.Right && pressedHere && this.Command != null && this.Command.CommandType != CommandType.Separator)
				this.owner.ShowQuickCustomizeMenu(this.Command);
		}

		public override void DoDefaultAction()
		{
			if (this.Command != null && this.clickable)
				this.Command.InvokeOnClick();
			else
				base.DoDefaultAction();
		}

		public override string AccessibleName
		{
			get
			{
				CommandBase command = this.Command;
				if (command != null)
					return !string.IsNullOrEmpty(command.AccessibleName) ? command.AccessibleName : this.Text;
				return base.AccessibleName;
			}
			set { base.AccessibleName = value; }
		}

		public override string AccessibleDescription
		{
			get { return this.Command != null ? this.Command.AccessibleDescription : base.AccessibleDescription; }
		}

		public override AccessibleRole AccessibleRole
		{
			get { return this.Command != null ? this.Command.AccessibleRole : base.AccessibleRole; }
		}

		// The host forgets the item when it goes.
		public virtual void Dispose()
		{
			if (this.owner == null)
				return;
			if (this.owner.FocusItem == this)
				this.owner.FocusItem = null;
			if (this.owner.MouseDownItem == this)
				this.owner.MouseDownItem = null;
			if (this.owner.SelectedItem == this)
				this.owner.SelectedItem = null;
			if (this.owner.ActiveInputItem == this)
				this.owner.ActiveInputItem = null;
		}
	}
}
