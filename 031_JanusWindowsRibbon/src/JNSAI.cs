/*
 * The popup menu window: a drop-down command's commands, a context menu's commands or the
 * application menu, shown in a borderless window on top of the form. The window hosts the layout
 * items of its commands (it is their ICommandHost), lays them out in a column (ComputeMenuBounds,
 * ComputeLayout), paints them, sends them the mouse and the keys, and opens a child menu for an
 * item that has commands of its own. Subclasses lay out other contents (JNSAJ, the application
 * menu; JNSBH, a group or a row of items).
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class JNSAI : Control, ICommandHost
	{
		// sp: the ribbon; rf: the host that opened the menu; rz: the colour scheme.
		internal Ribbon sp;
		internal ICommandHost rf;
		internal JNSDF rz;
		// qm: the area the items take; qn: the layout items; qu: the item whose drop-down this is.
		internal Rectangle qm;
		internal ArrayList qn;
		internal JNSW qu;
		// qv: focus the first item at the next layout; qs and qr: compute the bounds and the layout
		// again at the next paint.
		internal bool qv;
		internal bool qs = true;
		internal bool qr = true;
		// qw and qx are cleared by the application menu for the menus it opens inside its right
		// panel.
		internal bool qw = true;
		internal bool qx = true;
		// Scrolling: rt when the items are higher than qz, rw the items' height, rs the offset.
		internal bool rt;
		internal int rs;
		internal int rw;
		internal int qz;
		// sr: the items' horizontal margin (both sides together) and their top margin; ss: the
		// height of the top area.
		internal Size sr = new Size(2, 1);
		internal int ss;
		// sb: the menu is shown by a designer.
		internal bool sb;
		// sj and sk: a fixed size and location asked for by the opener; su: the item size style.
		internal Size sj = Size.Empty;
		internal Point sk = Point.Empty;
		internal CommandSizeStyle su = CommandSizeStyle.Default;

		protected JNSW focusItem;
		private JNSW mouseDownItem;
		private JNSW activeInputItem;
		private JNSAI childMenu;
		private JNSAI parentMenu;
		private CommandCollection commands;
		private DropDownCommand ownerCommand;
		private ScrollBar scrollBar;
		private Size imageSize = Size.Empty;
		private int visualStyleRevision;
		private bool noActiveForm;
		private bool closing;
		// activeControl: a control inside the menu (a gallery's scroll bar) that holds the mouse;
		// mouseItem: the item the mouse is over while it does.
		protected Control activeControl;
		private JNSW mouseItem;
		// Set while the mouse, not the keyboard, moves the focus item.
		protected bool isInternalFocusChange;
		private JNSW designerSelectedItem;
		// The command the designer just added, shown as an edit box (editItem) until its text is typed.
		internal CommandBase editCommand;
		internal JNSW editItem;
		// The menu shows the container control of its owner command below the commands.
		internal bool containerExists;

		public JNSAI(ICommandHost owner, CommandCollection commands, JNSW item, DropDownCommand ownerCommand)
		{
			this.rf = owner;
			this.commands = commands;
			this.qu = item;
			this.ownerCommand = ownerCommand;
			this.parentMenu = owner as JNSAI;
			if (owner != null)
			{
				this.sp = owner.Ribbon;
				this.rz = owner.ColorScheme;
				this.Font = owner.Font;
				this.sb = owner.IsInDesignMode;
			}
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, false);
			this.Visible = false;
			this.qz = Screen.PrimaryScreen.WorkingArea.Height;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.Style = unchecked((int)0x80000000); // WS_POPUP
				cp.ExStyle |= 0x80 | 0x8; // WS_EX_TOOLWINDOW | WS_EX_TOPMOST
				cp.Parent = System.IntPtr.Zero;
				return cp;
			}
		}

		#region Menu members

		// The ribbon whose colours and fore colour the menu paints with.
		internal Ribbon a()
		{
			return this.sp;
		}

		// The command whose drop-down this menu shows.
		internal CommandBase e()
		{
			return this.ownerCommand != null ? (CommandBase)this.ownerCommand : (this.qu != null ? this.qu.Command : null);
		}

		internal CommandBase GetOwnerCommand()
		{
			return this.e();
		}

		// The child menu open on one of this menu's items.
		internal JNSAI j()
		{
			return this.childMenu;
		}

		// The ribbon the menu belongs to.
		public Ribbon Ribbon
		{
			get { return this.sp; }
		}

		internal JNSAI GetParentMenu()
		{
			return this.parentMenu;
		}

		internal CommandCollection Commands
		{
			get { return this.commands; }
		}

		internal Size ImageSize
		{
			get { return this.imageSize; }
			set { this.imageSize = value; }
		}

		internal int VisualStyleRevision
		{
			get { return this.visualStyleRevision; }
			set { this.visualStyleRevision = value; }
		}

		// The menu was opened while no form of the application was active.
		internal bool NoActiveForm
		{
			get { return this.noActiveForm; }
			set { this.noActiveForm = value; }
		}

		internal virtual JNSW FocusItem
		{
			get { return this.focusItem; }
			set
			{
				if (this.focusItem == value)
					return;
				if (this.focusItem != null)
					this.focusItem.Hot = false;
				this.focusItem = value;
				if (this.focusItem != null)
					this.focusItem.Hot = true;
				this.Invalidate();
			}
		}

		// The layout item at a point of the window, or null.
		internal JNSW a(int x, int y)
		{
			if (this.qn == null)
				return null;
			foreach (JNSW item in this.qn)
			{
				if (item.ml.Contains(x, y))
					return item;
			}
			return null;
		}

		internal JNSW GetItemAt(int x, int y)
		{
			return this.a(x, y);
		}

		// Builds the layout items of the menu's commands again after a command was added, removed or
		// changed; with relayout the window is measured and laid out again at the next paint.
		internal virtual void RefreshItems(CommandBase command, bool relayout)
		{
			this.qn = new ArrayList();
			this.containerExists = this.ownerCommand is ContainerControlCommand;
			if (this.commands != null)
			{
				foreach (CommandBase cmd in this.commands)
				{
					if (!cmd.Visible && !this.sb)
						continue;
					JNSW item = this.CreateLayoutItem(cmd);
					if (item != null)
						this.qn.Add(item);
				}
			}
			if (relayout)
			{
				this.qs = true;
				this.qr = true;
				this.Invalidate();
			}
		}

		// The layout item that shows a command as a menu entry.
		protected virtual JNSW CreateLayoutItem(CommandBase command)
		{
			if (command == this.editCommand)
			{
				this.editItem = new JNSCR(command, this, CommandSizeStyle.Small);
				return this.editItem;
			}
			switch (command.CommandType)
			{
				case CommandType.Gallery:
					return new JNSDI(command as Gallery, this, -1, this);
				case CommandType.ContainerControl:
					return new JNSCT(command as ContainerControlCommand, this, true);
				case CommandType.Separator:
					return new JNSDN(command, this);
				default:
					if (command is DropDownCommand)
						return new JNSBZ((DropDownCommand)command, this, null);
					return new JNSBC(command as ButtonCommand, this);
			}
		}

		// The layout item of a command in this menu or in one of its child menus.
		internal JNSW GetRenderObject(CommandBase command)
		{
			if (this.qn != null)
			{
				foreach (JNSW item in this.qn)
				{
					if (item.Command == command)
						return item;
				}
			}
			return this.childMenu != null ? this.childMenu.GetRenderObject(command) : null;
		}

		// Adds a command the designer created to one of the menu's collections; with editItem the
		// entry shows an edit box for its text.
		internal void AddNewCommand(CommandBase command, CommandCollection commands, bool editItem)
		{
			if (editItem)
				this.editCommand = command;
			commands.Add(command);
			this.RefreshItems(command, true);
		}

		// Adds a command the designer created inside a gallery of the menu: a gallery item joins the
		// gallery's items, any other command the gallery's drop-down commands.
		internal void a(CommandBase command, Gallery gallery, bool editItem)
		{
			GalleryItem item = command as GalleryItem;
			if (item != null)
			{
				gallery.GalleryItems.Add(item);
				this.RefreshItems(command, true);
				return;
			}
			this.AddNewCommand(command, gallery.Commands, editItem);
		}

		// The item the designer shows selected, or null.
		internal void d(JNSW item)
		{
			if (this.designerSelectedItem != item)
			{
				this.designerSelectedItem = item;
				this.Invalidate();
			}
		}

		// Draws the designer's selection frame around the item the designer selected.
		protected void a(Graphics g)
		{
			if (this.designerSelectedItem == null)
				return;
			Rectangle rect = this.designerSelectedItem.ml;
			rect.Width--;
			rect.Height--;
			using (Pen pen = new Pen(SystemColors.ControlDarkDark))
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				g.DrawRectangle(pen, rect);
			}
		}

		// The control inside the menu (a gallery's scroll bar) that holds the mouse; while it does,
		// the menu keeps its focus item.
		internal void a(Control control)
		{
			this.activeControl = control;
		}

		// The scroll offset of the items.
		internal int g()
		{
			return this.rs;
		}

		// Scrolls the items to an offset.
		internal void a(int offset)
		{
			this.rs = System.Math.Max(0, System.Math.Min(offset, System.Math.Max(0, this.rw - this.qm.Height)));
			if (this.scrollBar != null)
				this.scrollBar.Value = System.Math.Max(this.scrollBar.Minimum, System.Math.Min(this.rs, this.scrollBar.Maximum));
			this.x();
		}

		// Lays the items out again and repaints.
		internal void x()
		{
			this.qr = true;
			this.Invalidate();
		}

		// Handles a designer's selection change; true when the selected component is in this menu.
		internal virtual bool OnComponentSelected(System.ComponentModel.Design.ISelectionService selectionService)
		{
			if (selectionService != null && this.qn != null)
			{
				foreach (object component in selectionService.GetSelectedComponents())
				{
					foreach (JNSW item in this.qn)
					{
						if (item.Command == component)
						{
							this.d(item);
							return true;
						}
					}
				}
			}
			this.d(null);
			if (this.childMenu != null && this.childMenu.OnComponentSelected(selectionService))
				return true;
			return false;
		}

		// The window's location for a size: below the point it was opened at, moved up or left so
		// that it stays on the screen.
		internal Point GetPosition(Size size)
		{
			if (this.sk != Point.Empty)
				return this.sk;
			Point p = this.Location;
			Rectangle area = Screen.GetWorkingArea(p);
			if (p.X + size.Width > area.Right)
				p.X = System.Math.Max(area.Left, area.Right - size.Width);
			if (p.Y + size.Height > area.Bottom)
			{
				int above = (this.qu != null && this.rf != null ? this.rf.PointToScreen(this.qu.ml.Location).Y : p.Y) - size.Height;
				p.Y = above >= area.Top ? above : System.Math.Max(area.Top, area.Bottom - size.Height);
			}
			return p;
		}

		// Measures the items and sets the window's bounds.
		public virtual void ComputeMenuBounds(Graphics g)
		{
			if (this.qn == null)
				this.RefreshItems(null, false);
			JNSDL textRenderer = new JNSDL(!this.UseCompatibleTextRendering);
			textRenderer.ShowHotkeyPrefix = true;
			int width = 0;
			int height = 0;
			foreach (JNSW item in this.qn)
			{
				item.CalculateFullItemWidth(g, textRenderer, this.Font);
				width = System.Math.Max(width, item.Width);
				height += this.GetItemHeight(item);
			}
			width += this.sr.Width + 2;
			height += 2 * this.sr.Height + 2;
			if (this.sj != Size.Empty)
			{
				width = this.sj.Width;
				height = this.sj.Height;
			}
			this.rw = height;
			this.rt = height > this.qz;
			if (this.rt)
			{
				height = this.qz;
				width += SystemInformation.VerticalScrollBarWidth;
			}
			Size size = new Size(width, height);
			this.Bounds = new Rectangle(this.GetPosition(size), size);
			this.ComputeLayout(g, textRenderer);
			this.qs = false;
		}

		private int GetItemHeight(JNSW item)
		{
			if (item.CommandType == CommandType.Separator)
				return 3;
			if (this.su == CommandSizeStyle.Large)
				return this.LargeImageSize.Height + 12;
			return this.SmallItemHeight;
		}

		// Places the items one under the other in the items area.
		public virtual void ComputeLayout(Graphics g, JNSDL textRenderer)
		{
			this.qm = this.ClientRectangle;
			this.qm.Inflate(-1, -1);
			this.qm.Inflate(-this.sr.Width / 2, 0);
			int top = this.qm.Top + this.sr.Height - this.rs;
			int width = this.qm.Width - (this.rt ? SystemInformation.VerticalScrollBarWidth : 0);
			foreach (JNSW item in this.qn)
			{
				int height = this.GetItemHeight(item);
				item.ComputeLayout(g, textRenderer, this.qm.Left, top, width, height);
				top += height;
			}
			if (this.FocusItem == null && this.qv)
			{
				this.SelectNext();
				this.qv = false;
			}
			if (this.rt)
				this.a(this.qm, 0, this.rw - 1, this.qm.Height, this.rs, this.SmallItemHeight);
			this.qr = false;
		}

		// Shows the scroll bar at the right of an area with the given range, page, value and step.
		internal void a(Rectangle area, int minimum, int maximum, int largeChange, int value, int smallChange)
		{
			if (this.scrollBar == null)
			{
				this.scrollBar = new VScrollBar();
				this.scrollBar.Scroll += delegate(object sender, ScrollEventArgs e)
				{
					this.rs = e.NewValue;
					this.qr = true;
					this.Invalidate();
				};
				this.Controls.Add(this.scrollBar);
			}
			int w = SystemInformation.VerticalScrollBarWidth;
			this.scrollBar.Bounds = new Rectangle(area.Right - w, area.Top, w, area.Height);
			this.scrollBar.Minimum = minimum;
			this.scrollBar.Maximum = maximum;
			this.scrollBar.LargeChange = System.Math.Max(1, largeChange);
			this.scrollBar.SmallChange = System.Math.Max(1, smallChange);
			this.scrollBar.Value = System.Math.Max(minimum, System.Math.Min(value, maximum));
		}

		// Lays the menu out again after its commands changed.
		internal void y()
		{
			this.RefreshItems(null, true);
		}

		protected virtual void DrawBorder(Graphics g)
		{
			Rectangle rect = this.ClientRectangle;
			rect.Width--;
			rect.Height--;
			using (Pen pen = new Pen(this.rz != null ? this.rz.OuterBorder : SystemColors.ControlDark))
			{
				g.DrawRectangle(pen, rect);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (Brush brush = new SolidBrush(this.rz != null ? this.rz.MenuPanelBackColor3 : SystemColors.Menu))
			{
				e.Graphics.FillRectangle(brush, this.ClientRectangle);
			}
			JNSDL textRenderer = new JNSDL(!this.UseCompatibleTextRendering);
			textRenderer.ShowHotkeyPrefix = true;
			if (this.qs)
				this.ComputeMenuBounds(e.Graphics);
			if (this.qr)
				this.ComputeLayout(e.Graphics, textRenderer);
			Color foreColor = this.sp != null ? this.sp.ForeColorDark : this.ForeColor;
			if (this.qn != null)
			{
				foreach (JNSW item in this.qn)
				{
					if (e.ClipRectangle.IntersectsWith(item.ml))
						item.Paint(e.Graphics, textRenderer, this.ColorScheme, this.Font, foreColor, e.ClipRectangle);
				}
			}
			this.DrawBorder(e.Graphics);
			if (this.sb)
				this.a(e.Graphics);
		}

		#endregion

		#region Showing and closing

		// Shows the menu at a screen point and returns at once.
		internal void ShowAt(Point location)
		{
			this.Location = location;
			if (this.rf != null)
				this.rf.ChildMenu = this;
			using (Graphics g = this.CreateGraphics())
			{
				this.ComputeMenuBounds(g);
			}
			this.Show();
			this.BringToFront();
		}

		// Shows the menu at a screen point and returns when it is closed.
		internal void a(Point location)
		{
			this.ShowAt(location);
			while (this.Visible && !this.IsDisposed)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		// Opens the drop-down of one of the menu's items.
		public virtual void DropCommand(DropDownCommand cmd)
		{
			if (this.qn == null)
				return;
			foreach (JNSW item in this.qn)
			{
				if (item.Command == cmd && item.HasChildren)
				{
					this.ShowChildMenu(item, true);
					return;
				}
			}
		}

		// Opens a child menu for an item that has commands of its own.
		internal virtual void ShowChildMenu(JNSW item, bool selectItem)
		{
			if (this.childMenu != null && this.childMenu.qu == item)
				return;
			if (!this.a(CommandCloseReason.CommandFocused))
				return;
			DropDownCommand dropDown = item.Command as DropDownCommand;
			if (dropDown == null || !dropDown.c())
				return;
			JNSAI menu = new JNSAI(this, dropDown.Commands, item, dropDown);
			menu.qv = selectItem;
			this.childMenu = menu;
			menu.a(this.PointToScreen(new Point(item.ml.Right, item.ml.Top)));
		}

		// Closes the child menu for a reason; false when the child refused to close.
		internal bool a(CommandCloseReason reason)
		{
			if (this.childMenu == null)
				return true;
			JNSAI menu = this.childMenu;
			if (!menu.ClosePopup(reason))
				return false;
			this.childMenu = null;
			return true;
		}

		// Closes this menu and its children; false when the owner command cancels the close.
		internal bool ClosePopup(CommandCloseReason reason)
		{
			if (this.closing)
				return true;
			if (!this.a(reason))
				return false;
			this.closing = true;
			try
			{
				if (this.ownerCommand != null && !this.ownerCommand.ClosePopup(reason))
					return false;
				this.Hide();
				if (this.rf != null && this.rf.ChildMenu == this)
					this.rf.ChildMenu = null;
				this.Dispose();
			}
			finally
			{
				this.closing = false;
			}
			return true;
		}

		// Closes the whole chain of menus after an item was clicked.
		internal void ClosePopup()
		{
			JNSAI root = this;
			while (root.parentMenu != null)
				root = root.parentMenu;
			root.ClosePopup(CommandCloseReason.CommandClicked);
		}

		// Closes the child menu that shows a command's drop-down.
		internal void CloseCommand(DropDownCommand cmd)
		{
			if (this.childMenu == null)
				return;
			if (this.childMenu.GetOwnerCommand() == cmd)
				this.a(CommandCloseReason.CloseCalled);
			else
				this.childMenu.CloseCommand(cmd);
		}

		// Closes the menu when the designer selected a component that neither it nor a child shows.
		internal void n()
		{
			this.ClosePopup(CommandCloseReason.CloseCalled);
		}

		#endregion

		#region Keyboard

		public virtual void SelectNext()
		{
			this.Select(1);
		}

		public virtual void SelectPrevious()
		{
			this.Select(-1);
		}

		private void Select(int step)
		{
			if (this.qn == null || this.qn.Count == 0)
				return;
			int index = this.focusItem != null ? this.qn.IndexOf(this.focusItem) : (step > 0 ? -1 : this.qn.Count);
			for (int i = 0; i < this.qn.Count; i++)
			{
				index = (index + step + this.qn.Count) % this.qn.Count;
				JNSW item = (JNSW)this.qn[index];
				if (item.Focusable && item.CommandType != CommandType.Separator)
				{
					this.FocusItem = item;
					return;
				}
			}
		}

		public virtual void HandleKeyUp()
		{
			this.SelectPrevious();
		}

		public virtual void HandleKeyDown()
		{
			this.SelectNext();
		}

		public virtual void HandleKeyLeft()
		{
			if (this.parentMenu != null)
				this.parentMenu.a(CommandCloseReason.Keyboard);
		}

		// Right opens the focused item's child menu; true when it did.
		public virtual bool HandleKeyRight(JNSDP.n msg)
		{
			if (this.focusItem != null && this.focusItem.HasChildren)
			{
				this.ShowChildMenu(this.focusItem, true);
				return true;
			}
			return false;
		}

		internal virtual IList<JNSCO> GetKeyTips(Graphics g, JNSDL textRenderer)
		{
			IList<JNSCO> result = new List<JNSCO>();
			if (this.qn == null)
				return result;
			foreach (JNSW item in this.qn)
			{
				IKeyTipProvider provider = item.Command as IKeyTipProvider;
				if (provider == null || !provider.HasKeyTip)
					continue;
				JNSDD tip = new JNSDD(this.Font, this.UseCompatibleTextRendering, provider.KeyTip, this.VisualStyle, this.ColorScheme);
				tip.IsEnabled = item.Command.IsEnabled;
				tip.Show(this, this.PointToScreen(item.GetKeyTipLocation(g, textRenderer, this.Font, provider.KeyTip)));
				result.Add(new JNSCO(provider.KeyTip, item.Command, item, tip, tip.IsEnabled));
			}
			return result;
		}

		#endregion

		protected override void OnMouseMove(MouseEventArgs e)
		{
			JNSW item = this.a(e.X, e.Y);
			if (this.activeControl != null)
			{
				this.TrackMouseLeave(item);
			}
			else
			{
				if (item != null)
					item.OnMouseMove(e);
				if (item != this.FocusItem)
				{
					this.isInternalFocusChange = true;
					this.FocusItem = item;
					this.isInternalFocusChange = false;
				}
			}
			base.OnMouseMove(e);
		}

		// Tells the items the mouse entered and left while a control inside the menu holds the mouse.
		protected void TrackMouseLeave(JNSW item)
		{
			if (item == this.mouseItem)
				return;
			if (this.mouseItem != null && this.mouseItem.Owner is IMouseEventTarget)
				((IMouseEventTarget)this.mouseItem.Owner).InvokeMouseLeave();
			this.mouseItem = item;
			if (item != null && item.Owner is IMouseEventTarget)
				((IMouseEventTarget)item.Owner).InvokeMouseEnter();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			JNSW item = this.a(e.X, e.Y);
			this.mouseDownItem = item;
			if (item != null)
				item.OnMouseDown(e);
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			JNSW item = this.a(e.X, e.Y);
			if (item != null)
			{
				if (item.HasChildren)
					this.ShowChildMenu(item, false);
				else
					item.OnMouseUp(e);
			}
			this.mouseDownItem = null;
			base.OnMouseUp(e);
		}

		#region ICommandHost Members

		Control ICommandHost.ParentControl
		{
			get { return this; }
		}

		public int SmallItemHeight
		{
			get { return this.rf != null ? this.rf.SmallItemHeight : this.Font.Height + 9; }
		}

		public Size SmallImageSize
		{
			get { return this.imageSize != Size.Empty ? this.imageSize : (this.rf != null ? this.rf.SmallImageSize : new Size(16, 16)); }
		}

		public Size LargeImageSize
		{
			get { return this.rf != null ? this.rf.LargeImageSize : new Size(32, 32); }
		}

		public JNSDF ColorScheme
		{
			get { return this.rz; }
		}

		public VisualStyle VisualStyle
		{
			get { return this.rf != null ? this.rf.VisualStyle : VisualStyle.Office2007; }
		}

		JNSW ICommandHost.FocusItem
		{
			get { return this.FocusItem; }
			set { this.FocusItem = value; }
		}

		public JNSW MouseDownItem
		{
			get { return this.mouseDownItem; }
			set { this.mouseDownItem = value; }
		}

		public ImageList GetImageList(CommandBase command)
		{
			return this.rf != null ? this.rf.GetImageList(command) : null;
		}

		public ImageList GetLargeImageList(CommandBase command)
		{
			return this.rf != null ? this.rf.GetLargeImageList(command) : null;
		}

		public int MaxItemRows
		{
			get { return this.rf != null ? this.rf.MaxItemRows : 3; }
		}

		public JNSW ActiveInputItem
		{
			get { return this.activeInputItem; }
			set { this.activeInputItem = value; }
		}

		public bool UseCompatibleTextRendering
		{
			get { return this.rf != null && this.rf.UseCompatibleTextRendering; }
		}

		public bool IsInDesignMode
		{
			get { return this.sb; }
		}

		JNSAI ICommandHost.ChildMenu
		{
			get { return this.childMenu; }
			set { this.childMenu = value; }
		}

		CommandCollection ICommandHost.Commands
		{
			get { return this.commands; }
		}

		Form ICommandHost.ParentForm
		{
			get { return this.rf != null ? this.rf.ParentForm : null; }
		}

		JNSW ICommandHost.SelectedItem
		{
			get { return this.FocusItem; }
			set { this.FocusItem = value; }
		}

		public bool ShowToolTips
		{
			get { return this.rf != null && this.rf.ShowToolTips; }
		}

		public void ShowQuickCustomizeMenu(CommandBase command)
		{
			if (this.rf != null)
				this.rf.ShowQuickCustomizeMenu(command);
		}

		Ribbon ICommandHost.Ribbon
		{
			get { return this.sp; }
		}

		#endregion
	}
}
