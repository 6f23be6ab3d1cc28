using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Represents the designer button that adds a new command to a ribbon container.
	/// </summary>
	internal class RibbonButtonAddCommand : LayoutItem
	{
		private int textstartwidth = 12;

		private RibbonContextMenu contextMenu;

		private ICommandLayout ownerRibbonTab;

		private Rectangle vector;

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonButtonAddCommand"/> class.
		/// </summary>
		/// <param name="ribbon">The ribbon that owns the item.</param>
		/// <param name="owner">The parent container of the item.</param>
		internal RibbonButtonAddCommand(Ribbon ribbon, ICommandLayout owner)
			: base(ribbon)
		{
			this.ribbon = ribbon;
			this.ownerRibbonTab = owner;
		}

		/// <summary>
		/// Gets the command type of the current item.
		/// </summary>
		public override CommandType CommandType
		{
			get { return CommandType.LargeButton; }
		}

		/// <summary>
		/// Releases all resources used by this item (and any child objects). 
		/// </summary>
		/// <remarks>
		/// If <see cref="RibbonItem.Container"/> is set to null, this method removes this instance from its containing control.  
		/// This method is not typically called directly, but should be called by a class' override 
		/// of <see cref="System.ComponentModel.Component.Dispose(bool)"/>.
		/// </remarks>
		public override void Dispose()
		{
			if (this.contextMenu != null)
			{
				this.contextMenu.CommandClick -= this.contextMenu_CommandClick;
				this.contextMenu.Dispose();
				this.contextMenu = null;
			}
			base.Dispose();
		}

		/// <summary>
		/// Calculates the item width.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> associated with the ribbon.</param>
		/// <param name="textRenderer">The <see cref="Janus.Windows.Ribbon.TextRenderer"/> used to draw the item caption.</param>
		/// <param name="font">The <see cref="System.Drawing.Font"/> of the ribbon.</param>
		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			this.textstartwidth = (int)textRenderer.MeasureText(g, "++", null, font, 0, 0).Width - 1;
			if (this.textstartwidth < 12)
				this.textstartwidth = 12;

			int width = DrawingHelper.MeasureWordWrapString(g, textRenderer, StringResources.AddCmdStr, null, font, 0, this.textstartwidth);

			if (this.textstartwidth > 0)
			{
				RectangleF rectangle = DrawingHelper.CalculateTextVector(g, "item calculation", new Rectangle(0, 0, width, font.Height * 2), font);
				if (rectangle.Right > width - 4)
					width = width + this.textstartwidth;
			}

			this.IsImageContainer = true;

			int width2 = ((ICommandHost)this.ribbon).LargeImageSize.Width + 10;
			if (width > width2)
				width2 = width;

			this.Width = width2;

			this.SetFullItemWidth(this.Width);
		}

		/// <summary>
		/// Computes the the layout of the current item.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> associated with the ribbon.</param>
		/// <param name="textRenderer">The <see cref="Janus.Windows.Ribbon.TextRenderer"/> used to draw the item caption.</param>
		/// <param name="left">The left coordinates of the item.</param>
		/// <param name="top">The top coordinates of the item.</param>
		/// <param name="width">The width of the item.</param>
		/// <param name="itemHeight">The height of the item.</param>
		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
			int top2 = top + ((ICommandHost)this.ribbon).LargeImageSize.Height + 4;
			this.displayRectangle = new Rectangle(left, top2, width, this.ribbon.Font.Height * 2 + 2);
			this.vector = DrawingHelper.MeasureWordWrapString(g, textRenderer, "item calculation", this.displayRectangle, this.ribbon.Font, this.textstartwidth, false);
			this.innerRectangle = new Rectangle(left, top, width, itemHeight);
		}

		/// <summary>
		/// Paints the current item.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> associated with the ribbon.</param>
		/// <param name="textRenderer">The <see cref="Janus.Windows.Ribbon.TextRenderer"/> used to draw the item caption.</param>
		/// <param name="colorScheme">The color scheme used to draw the current item.</param>
		/// <param name="font">The <see cref="System.Drawing.Font"/> used to display the item.</param>
		/// <param name="foreColor">The foreground color of the text displayed by the item.</param>
		/// <param name="clipRectangle">The <see cref="System.Drawing.Rectangle"/> of the item's displayed contents.</param>
		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			if (this.Pushed)
				VisualStyleHelper.FillPushedItem(g, innerRectangle, colorScheme, true);
			else
				VisualStyleHelper.FillItem(g, innerRectangle, colorScheme, true);
			
			Rectangle displayRectangle = this.displayRectangle;
			textRenderer.ShowHotkeyPrefix = false;
			textRenderer.Alignment = StringAlignment.Near;
			textRenderer.LineAlignment = StringAlignment.Center;
			displayRectangle.Y += 2;
			using (Brush foreBrush = new SolidBrush(foreColor))
				textRenderer.DrawText(g, StringResources.AddCmdStr, displayRectangle, font, foreBrush);

			textRenderer.ShowHotkeyPrefix = true;
			displayRectangle = this.vector;
			displayRectangle.Offset(0, 1);
			
			using (Pen highlightPen = new Pen(Color.FromArgb(130, Color.White)))
				DrawingHelper.DrawSides(g, displayRectangle.Width, displayRectangle, 1, highlightPen);

			using (Pen dividerPen = new Pen(colorScheme.ClnBorder))
				DrawingHelper.DrawSides(g, vector.Width, vector, 1, dividerPen);
		}

		/// <summary>
		/// Captures the mouse down event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> object that contains the event data.</param>
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point point = ownerRibbonTab.PointToScreen(new Point(innerRectangle.Left, innerRectangle.Bottom));
				this.Pushed = true;
                this.ribbon.designerMenuShowing = true;
				GetContextMenu().Show(point);
                this.ribbon.designerMenuShowing = false;
                this.Pushed = false;
			}
		}

		/// <summary>
		/// Gets the context menu of the ribbon.
		/// </summary>
		/// <returns>The <see cref="RibbonContextMenu"/> associated with the current ribbon.</returns>
		public RibbonContextMenu GetContextMenu()
		{
			if (this.contextMenu == null)
			{
				this.contextMenu = new RibbonContextMenu();
				this.contextMenu.VisualStyle = base.GetRibbonVisualStyle();
				this.contextMenu.ImageList = ownerRibbonTab.DesingerImageList;

				if (ownerRibbonTab.CanAddCommand(CommandType.SmallButton))
				{
					ButtonCommand button = new ButtonCommand("LargeButton", StringResources.LabelObjectStr2);
					button.ImageIndex = 4;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.SmallButton))
				{
					ButtonCommand button = new ButtonCommand("SmallButton", StringResources.ButtonObjectStr2);
					button.ImageIndex = 4;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.DropDownButton))
				{
					ButtonCommand button = new ButtonCommand("SmallDropDownButton", StringResources.DropdownObjectStr2);
					button.ImageIndex = 6;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.DropDownButton))
				{
					ButtonCommand button = new ButtonCommand("DropDownButton", StringResources.DropdownObjectStr4);
					button.ImageIndex = 6;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.ButtonGroup))
				{
					ButtonCommand button = new ButtonCommand("ButtonGroup", "ButtonGroup");
					button.ImageIndex = 6;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.Box))
				{
					ButtonCommand button = new ButtonCommand("Command", StringResources.CmdStr2);
					button.ImageIndex = 5;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.Separator))
				{
					ButtonCommand button = new ButtonCommand("Separator", "Separator");
					button.ImageIndex = 0;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.Label))
				{
					ButtonCommand button = new ButtonCommand("Label", "Label");
					button.ImageIndex = 11;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.ContainerControl))
				{
					ButtonCommand button = new ButtonCommand("ComboBox", "ComboBox");
					button.ImageIndex = 3;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.ContainerControl))
				{
					ButtonCommand button = new ButtonCommand("CheckBox", "CheckBox");
					button.ImageIndex = 2;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.ContainerControl))
				{
					ButtonCommand button = new ButtonCommand("TextBox", "TextBox");
					button.ImageIndex = 9;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.ContainerControl))
				{
					ButtonCommand button = new ButtonCommand("ContainerControl", "ContainerControl");
					button.ImageIndex = 7;
					this.contextMenu.Commands.Add(button);
				}

				if (ownerRibbonTab.CanAddCommand(CommandType.Gallery))
				{
					ButtonCommand button = new ButtonCommand("Gallery", "Gallery");
					button.ImageIndex = 10;
					this.contextMenu.Commands.Add(button);
				}

				this.contextMenu.CommandClick += contextMenu_CommandClick;
			}

			return this.contextMenu;
		}

		/// <summary>
		/// Occurs when a <see cref="Command"/> is clicked from the <see cref="RibbonContextMenu"/>.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="CommandEventArgs"/> that contains the event data.</param>
		private void contextMenu_CommandClick(object sender, CommandEventArgs e)
		{
			CommandBase command = null;
			switch (e.Command.Key)
			{
				case @"LargeButton":
					command = new ButtonCommand();
					break;
				case @"SmallButton":
					command = new ButtonCommand();    
					((ButtonCommand)command).SizeStyle = CommandSizeStyle.Small;
					break;
				case @"SmallDropDownButton":
					command = new DropDownCommand();
					((ButtonCommand)command).SizeStyle = CommandSizeStyle.Small;
					break;
				case @"DropDownButton":
					command = new DropDownCommand();
					break;
				case @"ComboBox":
					command = new ComboBoxCommand();
					break;
				case @"CheckBox":
					command = new CheckBoxCommand();
					break;
				case @"ContainerControl":
					command = new ContainerControlCommand();
					break;
				case @"Separator":
					command = new SeparatorCommand();
					break;
				case @"TextBox":
					command = new TextBoxCommand();
					break;
				case @"Gallery":
					command = new Gallery();
					break;
				case @"Label":
					command = new LabelCommand();
					break;
				case @"ButtonGroup":
					command = new ButtonGroup();
					break;
				case @"Command":
					command = new CommandBox();
					break;
				default:
					break;
			}

			ownerRibbonTab.AddNewCommand(command, false);

			switch (e.Command.Key)
			{
				case @"LargeButton":
					((ButtonCommand)command).Text = command.Key;
					break;
				case @"SmallButton":
					((ButtonCommand)command).Text = command.Key;
					break;
				case @"SmallDropDownButton":
					((ButtonCommand)command).Text = command.Key;
					break;
				case @"DropDownButton":
					((ButtonCommand)command).Text = command.Key;
					break;
				case @"Label":
					((LabelCommand)command).Text = command.Key;
					break;
				default:
					break;
			}

			ribbon.InvalidateWrapper(command);

			if (command is DropDownCommand && !(command is Gallery))
				((DropDownCommand)command).DropDown();
		}
	}
}
