/*
 * JNSCG is an internal JNSI item that always reports CommandType.LargeButton and serves as a
 * design-time button for adding commands inside a PRIREREL owner. CalculateFullItemWidth sets its
 * width from measured text and the ribbon's large image width. ComputeLayout then places a
 * two-line text area below the large-image slot and a caption rectangle, and Paint draws the
 * background, the text and two caption lines. A left mouse-down opens a context menu, built on
 * first use, that lists the command kinds the owner accepts. Choosing one creates that command and
 * adds it to the owner.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Ribbon.Localization;

namespace Janus.Windows.Ribbon
{
  internal class JNSCG : JNSI
  {
    /// <summary>
    /// Recomputed by CalculateFullItemWidth and never below 12; ComputeLayout passes it on when
    /// building the caption.
    /// </summary>
    private int captionHeight = 12;
    private RibbonContextMenu contextMenu;
    private Ribbon ribbon;
    private PRIREREL owner;
    /// <summary>
    /// Written by ComputeLayout and read by Paint, so layout must run before painting.
    /// </summary>
    private Rectangle caption;

    internal JNSCG(Ribbon ribbon, PRIREREL owner)
    {
      this.ribbon = ribbon;
      this.owner = owner;
    }

    public override CommandType CommandType {
      get { return CommandType.LargeButton; }
    }

    public override void Dispose() {
      if (contextMenu != null) {
        contextMenu.CommandClick -= new CommandEventHandler(OnContextMenuCommandClick);
        contextMenu.Dispose();
        contextMenu = null;
      }
      base.Dispose();
    }

    public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font) {
      // Taken as the Width of the measured result minus 1, then raised to 12. Example: a width of
      // 9 gives 8, which becomes 12.
      this.captionHeight = (int)textRenderer.a(g, "", null, font, 0, 0).Width - 1;
      if (this.captionHeight < 12)
        this.captionHeight = 12;
      int maxWidth = 0;
      maxWidth = JNSBH.a(g, textRenderer, "JNSCG_Item", null, font, 0, this.captionHeight);

      // Because of the clamp above, this branch always runs.
      if (this.captionHeight > 0)
      {
        RectangleF captionSize = JNSBH.a(g, "JNSCG_Item", new Rectangle(0, 0, maxWidth, font.Height * 2), font);
        // If the measured text ends within 4 pixels of the width, the item widens by
        // captionHeight. Example: maxWidth 60 with a right edge at 58 (more than 56) gives 72.
        if (captionSize.Right > maxWidth - 4)
          maxWidth += captionHeight;
      }

      captionAreaDefined = true;
      // The minimum width is the large image width plus 10, e.g. 32 gives 42; wider measured text
      // wins.
      int w = this.ribbon.LargeImageSize.Width + 10;
      if (maxWidth > w)
        w = maxWidth;
      this.RequiredWidth = w;
      this.ApplyWidth = this.RequiredWidth;
    }

    public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
    {
      // compute caption rect
      int bottom = top + this.ribbon.LargeImageSize.Height + 4;
      // The text area starts 4 pixels below the large image's height and is two font lines plus 2
      // pixels tall.
      this.TextRectangle = new Rectangle(left, bottom, width, this.ribbon.Font.Height * 2 + 2);
      this.caption = JNSBH.a(g, textRenderer, "JNSCG_Item", TextRectangle, this.ribbon.Font, this.captionHeight, false);


      // The bounds span the full row height given by the caller, not just the image and text.
      this.Bounds = new Rectangle(left, top, width, itemHeight);
    }


    public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle) {
      // paint background
      if (this.Pushed) {
        // The pushed background shows while OnMouseDown has the menu open.
        JNSAH.c(g, this.Bounds, colorScheme, true);
      }
      else {
        JNSAH.e(g, this.Bounds, colorScheme, true);
      }

      Rectangle textRectangle = this.TextRectangle;
      // draw text
      textRenderer.OverrideMode = true;
      textRenderer.StringAlignment = StringAlignment.Near;
      textRenderer.LineAlignment = StringAlignment.Center;

      // Text is drawn 2 pixels lower than the laid-out rectangle.
      textRectangle.Y += 2;
      using (Brush brush = new SolidBrush(foreColor)) {
        textRenderer.a(g, "JNSCG_Item", textRectangle, font, brush);
      }
      // OverrideMode is switched on only around this item's text and is turned off again here.
      textRenderer.OverrideMode = false;

      // draw caption
      textRectangle = this.caption;
      // A white line at alpha 130 is drawn 1 pixel lower, then the scheme-colored line on the
      // unshifted caption, so the light line sits just beneath it.
      textRectangle.Offset(0, 1);
      using (Pen hiliteLinesPen = new Pen(Color.FromArgb(130, Color.White))) {
        JNSBH.a(g, textRectangle.Width, textRectangle, 1, hiliteLinesPen);
      }
      using (Pen linesPen = new Pen(colorScheme.bU)) {
        JNSBH.a(g, caption.Width, caption, 1, linesPen);
      }
    }

    /// <summary>
    /// Gets the context menu listing the commands that can be added.
    /// </summary>
    public RibbonContextMenu ContextMenu {
      get {
        // Built once; the entries reflect owner.CanAddCommand at first access and are not rebuilt
        // later.
        if (this.contextMenu == null) {
          this.contextMenu = new RibbonContextMenu();
          // The ImageIndex values below pick icons from the owner's designer image list.
          this.contextMenu.ImageList = owner.DesingerImageList;

          if (this.owner.CanAddCommand(CommandType.SmallButton)) {
            // Each entry's key is what OnContextMenuCommandClick switches on, so keys must match
            // its cases.
            ButtonCommand button = new ButtonCommand("ButtonCommand", CommandsStrings.ButtonCommandDescription);
            button.ImageIndex = 4;
            this.contextMenu.Commands.Add(button);
          }
          if (this.owner.CanAddCommand(CommandType.SmallButton)) {
            ButtonCommand smallButton = new ButtonCommand("ButtonSmallCommand", "ButtonSmallCommand");
            smallButton.ImageIndex = 4;
            this.contextMenu.Commands.Add(smallButton);
          }
          if (this.owner.CanAddCommand(CommandType.DropDownButton)) {
            ButtonCommand dropdown = new ButtonCommand("DropDownButtonCommand", CommandsStrings.DropDownCommandDescription);
            dropdown.ImageIndex = 6;
            this.contextMenu.Commands.Add(dropdown);
          }
          if (this.owner.CanAddCommand(CommandType.DropDownButton)) {
            ButtonCommand smallDropdown = new ButtonCommand("DropDownButtonSmallCommand", "DropDownButtonSmallCommand");
            smallDropdown.ImageIndex = 6;
            this.contextMenu.Commands.Add(smallDropdown);
          }

          if (this.owner.CanAddCommand(CommandType.ButtonGroup)) {
            ButtonCommand buttongroup = new ButtonCommand("ButtonGroup", "ButtonGroup");
            buttongroup.ImageIndex = 6;
            this.contextMenu.Commands.Add(buttongroup);
          }
          if (this.owner.CanAddCommand(CommandType.Box)) {
            ButtonCommand box = new ButtonCommand("BoxCommand", CommandsStrings.BoxCommandDescription);
            box.ImageIndex = 5;
            this.contextMenu.Commands.Add(box);
          }
          if (this.owner.CanAddCommand(CommandType.Separator)) {
            ButtonCommand separator = new ButtonCommand("SeparatorCommand", "SeparatorCommand");
            separator.ImageIndex = 0;
            this.contextMenu.Commands.Add(separator);
          }
          if (this.owner.CanAddCommand(CommandType.Label)) {
            ButtonCommand label = new ButtonCommand("Label", "Label");
            label.ImageIndex = 11;
            this.contextMenu.Commands.Add(label);

          }
          if (this.owner.CanAddCommand(CommandType.ContainerControl)) {
            ButtonCommand comboBox = new ButtonCommand("ComboBox", "ComboBox");
            comboBox.ImageIndex = 3;
            this.contextMenu.Commands.Add(comboBox);
          }
          if (this.owner.CanAddCommand(CommandType.ContainerControl)) {
            ButtonCommand checkBox = new ButtonCommand("CheckBox", "CheckBox");
            checkBox.ImageIndex = 2;
            this.contextMenu.Commands.Add(checkBox);
          }
          if (this.owner.CanAddCommand(CommandType.ContainerControl)) {
            ButtonCommand textBox = new ButtonCommand("TextBox", "TextBox");
            textBox.ImageIndex = 9;
            this.contextMenu.Commands.Add(textBox);
          }
          if (this.owner.CanAddCommand(CommandType.ContainerControl)) {
            ButtonCommand containerControl = new ButtonCommand("ContainerControl", "ContainerControl");
            containerControl.ImageIndex = 7;
            this.contextMenu.Commands.Add(containerControl);
          }
          if (this.owner.CanAddCommand(CommandType.Gallery)) {
            ButtonCommand gallery = new ButtonCommand("Gallery", "Gallery");
            gallery.ImageIndex = 10;
            this.contextMenu.Commands.Add(gallery);
          }
          // Subscribed only once, here; Dispose removes the handler before disposing the menu.
          this.contextMenu.CommandClick += new CommandEventHandler(OnContextMenuCommandClick);
        }
        return this.contextMenu;

      }
    }

    private void OnContextMenuCommandClick(object sender, CommandEventArgs e) {
      CommandBase newCommand = null;
      // The menu key selects the command type; the "Small" keys also set SizeStyle to Small.
      switch (e.Command.Key) {
        case "ButtonCommand":
          newCommand = new ButtonCommand();
          break;
        case "ButtonSmallCommand":
          newCommand = new ButtonCommand();
          ((ButtonCommand)newCommand).SizeStyle = CommandSizeStyle.Small;
          break;
        case "DropDownButtonCommand":
          newCommand = new DropDownCommand();
          break;
        case "DropDownButtonSmallCommand":
          newCommand = new DropDownCommand();
          ((ButtonCommand)newCommand).SizeStyle = CommandSizeStyle.Small;
          break;
        case "ComboBox":
          newCommand = new ComboBoxCommand();
          break;
        case "CheckBox":
          newCommand = new CheckBoxCommand();
          break;
        case "ContainerControl":
          newCommand = new ContainerControlCommand();
          break;
        case "SeparatorCommand":
          newCommand = new SeparatorCommand();
          break;
        case "TextBox":
          newCommand = new TextBoxCommand();
          break;
        case "Gallery":
          newCommand = new Gallery();
          break;
        case "Label":
          newCommand = new LabelCommand();
          break;
        case "ButtonGroup":
          newCommand = new ButtonGroup();
          break;
        case "BoxCommand":
          newCommand = new CommandBox();
          break;
      }
      // The command is added before its Text is set, so Text copies whatever Key it has after
      // AddNewCommand.
      this.owner.AddNewCommand(newCommand, false);
      switch (e.Command.Key) {
        case "ButtonCommand":
        case "ButtonSmallCommand":
        case "DropDownButtonCommand":
        case "DropDownButtonSmallCommand":
          ((ButtonCommand)newCommand).Text = newCommand.Key;
          break;
        case "Label":
          ((LabelCommand)newCommand).Text = newCommand.Key;
          break;
      }
      this.ribbon.AssociateObject(newCommand);
      // Drop-down commands other than Gallery are opened right after they are created.
      if (newCommand is DropDownCommand && !(newCommand is Gallery))
        ((DropDownCommand)newCommand).DropDown();
    }

    public override void OnMouseDown(MouseEventArgs e) {
      if (e.Button == MouseButtons.Left) {
        // The menu opens at the screen point of the item's bottom-left corner.
        Point screen = owner.PointToScreen(new Point(Bounds.Left, Bounds.Bottom));
        this.Pushed = true;
        // Pushed and isMenuBliking stay set during Show and are cleared right after it returns.
        this.ribbon.isMenuBliking = true;
        ContextMenu.Show(screen);
        this.ribbon.isMenuBliking = false;
        this.Pushed = false;
      }
    }


  }
}
