/*
 * A designer-only placeholder row in a ribbon command layout that lets the user add new commands.
 * It reserves an image column and a 100-pixel input box with a drop-down arrow, and paints a "Type
 * label text" prompt. A left press and release inside the box adds a DropDownCommand through the
 * owning layout. Pressing the arrow shows a menu of command kinds the layout accepts, and choosing
 * one creates that command and hands it to the same layout. ComputeLayout must run before Paint
 * and the mouse handlers, because they all read the rectangles it sets.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Janus.Windows.Ribbon.Design;
namespace Janus.Windows.Ribbon
{
    internal class NewCommandDesignerItem : LayoutItem
    {
        /// <summary>
        /// The layout passed as owner receives every new command and also supplies the designer
        /// image list, the per-type permission checks and the screen coordinate conversion for the
        /// menu.
        /// </summary>
        public NewCommandDesignerItem(ICommandHost itemOwner, ICommandLayout owner, bool drawImageArea)
            : base(null, itemOwner, null)
        {
            _owner = owner;
            _drawImageArea = drawImageArea;
        }
        /// <summary>
        /// The item reports itself as a container control, although it never holds a real control.
        /// </summary>
        public override CommandType CommandType
        {
            get
            {
                return CommandType.ContainerControl;
            }
        }
        #region Field attributes
        /// <summary>
        /// Set by ComputeLayout and read by Paint and the mouse handlers; the arrow rectangle sits
        /// inside the right end of this box.
        /// </summary>
        private Rectangle _inputRectangle;
        private Rectangle _arrowRectangle;
        private ICommandLayout _owner;
        private bool _arrowHot;
        private RibbonContextMenu _menu;
        /// <summary>
        /// True after a left press outside the arrow. OnMouseUp adds a command only while this is
        /// set.
        /// </summary>
        private bool _pressedOnInput;
        /// <summary>
        /// When false, neither the image column background nor its separator line is painted, but
        /// the column's width is still reserved.
        /// </summary>
        private bool _drawImageArea;
        #endregion
        public override void Dispose()
        {
            // The handler is detached before disposing. Setting the field to null means a later
            // read of AddCommandMenu builds a new menu.
            if (_menu != null)
            {
                _menu.CommandClick -= OnMenuCommandClick;
                _menu.Dispose();
                _menu = null;
            }
            base.Dispose();
        }

        public bool ArrowHot
        {
            get
            {
                return this._arrowHot;
            }
            set
            {
                // Invalidating only when the value changes keeps OnMouseMove from repainting on
                // every pointer move.
                if (_arrowHot != value)
                {
                    _arrowHot = value;
                    this.Invalidate();
                }
            }
        }

        public RibbonContextMenu AddCommandMenu
        {
            get
            {
                // The menu is built once and cached, so CanAddCommand is checked only on first
                // access. Later changes in what the owner accepts do not update the entries. Image
                // indexes refer to the owner's designer image list.
                if (_menu == null)
                {
                    _menu = new RibbonContextMenu();
                    _menu.ImageList = _owner.DesingerImageList;
                    if (_owner.CanAddCommand(CommandType.SmallButton))
                    {
                        ButtonCommand cbs1 = new ButtonCommand("SmallButton", "New small button");
                        cbs1.ImageIndex = 4;
                        _menu.Commands.Add(cbs1);
                    }
                    if (_owner.CanAddCommand(CommandType.DropDownButton))
                    {
                        ButtonCommand cdb1 = new ButtonCommand("DropDownButton", "New drop down button");
                        cdb1.ImageIndex = 6;
                        _menu.Commands.Add(cdb1);
                    }
                    if (_owner.CanAddCommand(CommandType.Separator))
                    {
                        ButtonCommand cs = new ButtonCommand("Separator", "Separator");
                        cs.ImageIndex = 0;
                        _menu.Commands.Add(cs);
                    }
                    if (_owner.CanAddCommand(CommandType.Label))
                    {
                        ButtonCommand cl = new ButtonCommand("Label", "Label");
                        cl.ImageIndex = 11;
                        _menu.Commands.Add(cl);
                    }
                    if (_owner.CanAddCommand(CommandType.ContainerControl))
                    {
                        ButtonCommand ccc = new ButtonCommand("ContainerControl", "ContainerControl");
                        ccc.ImageIndex = 3;
                        _menu.Commands.Add(ccc);
                    }
                    // Four entries depend on the same ContainerControl check, so they appear or
                    // disappear together.
                    if (_owner.CanAddCommand(CommandType.ContainerControl))
                    {
                        ButtonCommand cccb = new ButtonCommand("ContainerControlCommand", "ContainerControlCommand");
                        cccb.ImageIndex = 7;
                        _menu.Commands.Add(cccb);
                    }
                    if (_owner.CanAddCommand(CommandType.ContainerControl))
                    {
                        ButtonCommand ctb = new ButtonCommand("TextBoxCommand", "TextBoxCommand");
                        ctb.ImageIndex = 9;
                        _menu.Commands.Add(ctb);
                    }
                    if (_owner.CanAddCommand(CommandType.ContainerControl))
                    {
                        ButtonCommand ccbcb = new ButtonCommand("CheckBoxCommand", "CheckBoxCommand");
                        ccbcb.ImageIndex = 2;
                        _menu.Commands.Add(ccbcb);
                    }
                    if (_owner.CanAddCommand(CommandType.Gallery))
                    {
                        ButtonCommand cg = new ButtonCommand("Gallery", "Gallery");
                        cg.ImageIndex = 10;
                        _menu.Commands.Add(cg);
                    }
                    // Only the menu items' Key values matter to the handler; the captions are
                    // display text.
                    _menu.CommandClick += OnMenuCommandClick;
                }
                return _menu;
            }
        }

        private void OnMenuCommandClick(object g, CommandEventArgs h)
        {
            CommandBase a = null;
            // Keys must match the ones created in AddCommandMenu. An unknown key leaves the
            // command null, so nothing is added.
            switch ((h.Command.Key))
            {
                case "DropDownButton":
                    a = new DropDownCommand();
                    break;
                case "SmallButton":
                    a = new ButtonCommand();
                    break;
                case "ContainerControl":
                    a = new ComboBoxCommand();
                    break;
                case "ContainerControlCommand":
                    a = new ContainerControlCommand();
                    break;
                case "CheckBoxCommand":
                    a = new CheckBoxCommand();
                    break;
                case "Separator":
                    a = new SeparatorCommand();
                    break;
                case "TextBoxCommand":
                    a = new TextBoxCommand();
                    break;
                case "Gallery":
                    a = new Gallery();
                    break;
                case "Label":
                    a = new LabelCommand();
                    break;
            }
            if ((a != null))
            {
                // insertNew is passed as false here, while a click on the input box passes true.
                this.AddNewCommand(a, false);
            }
        }

        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            if (this.Owner != null)
            {
                // Width is the image column plus the 100-pixel box plus 20 pixels. With 16-pixel
                // small images: 24 + 100 + 20 = 144. With no Owner, Width is left unchanged.
                int k = this.Owner.SmallImageSize.Width + 8;
                this.drawsText = false;
                int j = 100;
                this.Width = k + j + 20;
            }
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            if (this.Owner != null)
            {
                int k = this.Owner.SmallImageSize.Width + 8;
                this.imageArea = new Rectangle(left, top, k, itemHeight);
                // The box starts 10 pixels past the image column, which matches the extra 20
                // pixels in the full width. Example: left 0, 16-pixel images and item height 22
                // give an image area of 0..24, a box at x 34..134 spanning y top+2 to top+20, and
                // an arrow at x 121..132 spanning y top+4 to top+18.
                int j = left + k + 10;
                // Text is never drawn for this item, so the text area is cleared.
                this.textAreaBounds = Rectangle.Empty;
                _inputRectangle = new Rectangle(j, top + 2, 100, itemHeight - 4);
                _arrowRectangle = new Rectangle(_inputRectangle.Right - 13, _inputRectangle.Y + 2, 11, _inputRectangle.Height - 4);
                this.areaBounds = new Rectangle(left, top, width, itemHeight);
            }
        }

        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRect)
        {
            if ((_drawImageArea))
            {
                using (Brush bi = new SolidBrush(colorScheme.ImageAreaBackground))
                {
                    g.FillRectangle(bi, this.imageArea);
                }
            }
            Pen pen = null;
            // A hot item gets a black dotted border, and an idle item a plain gray one.
            if ((this.Hot))
            {
                pen = new Pen(Color.Black);
                pen.DashStyle = DashStyle.Dot;
            }
            else
            {
                pen = new Pen(Color.FromArgb(171, 171, 171));
            }
            Brush brush = new SolidBrush(Color.FromArgb(171, 171, 171));
            RibbonUtilities.DrawRectangleCorner(g, pen, _inputRectangle);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // The prompt uses Control.DefaultFont rather than the font argument, so its size does
            // not follow the ribbon font.
            g.DrawString("Type label text", Control.DefaultFont, brush, _inputRectangle, sf);
            sf.Dispose();
            brush.Dispose();
            pen.Dispose();
            if ((_drawImageArea))
            {
                Pen pen2 = new Pen(colorScheme.MenuSeparator);
                g.DrawLine(pen2, this.imageArea.Right, this.imageArea.Y, this.imageArea.Right, this.imageArea.Bottom);
                pen2.Dispose();
            }
            // The arrow appears only while the item is hot, but it can still be pressed when not
            // shown, since OnMouseDown does not check Hot.
            if ((this.Hot))
            {
                this.DrawArrow(g, colorScheme);
            }
        }

        private void DrawArrow(Graphics g, RibbonColors h)
        {
            if ((_arrowHot))
            {
                // When the pointer is over the arrow, RibbonFormPainter.b is called with the arrow
                // rectangle before the arrow glyph is drawn.
                RibbonFormPainter.b(g, _arrowRectangle, h, true);
            }
            Pen i = new Pen(Color.FromArgb(130, Color.White));
            Pen j = new Pen(h.m_ToolbarButtonArrowColor);
            Rectangle k = _arrowRectangle;
            // Both arrow passes use the same rectangle inset by one pixel: first with a
            // semi-transparent white pen (alpha 130), then with the scheme's arrow colour on top.
            k.Inflate(-1, -1);
            Rectangle l = k;
            RibbonUtilities.DrawVerticalArrow(g, l.Width + 3, l, 1, i);
            RibbonUtilities.DrawVerticalArrow(g, k.Width + 3, k, 1, j);
            i.Dispose();
            j.Dispose();
        }

        public void AddNewCommand(CommandBase command, bool insertNew)
        {
            // With no owning layout the request is ignored.
            if ((_owner != null))
            {
                _owner.AddNewCommand(command, insertNew);
            }
        }

        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            // A command is added only if the press started outside the arrow and the release lands
            // inside the input box. The flag is not cleared here.
            if ((_pressedOnInput))
            {
                if ((_inputRectangle.Contains(e.X, e.Y)))
                {
                    this.AddNewCommand(new DropDownCommand(), true);
                }
            }
        }

        public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            // This runs on every move, so hover over the arrow is tracked even while the item is
            // not hot.
            this.ArrowHot = _arrowRectangle.Contains(e.X, e.Y);
        }

        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left))
            {
                if ((_arrowRectangle.Contains(e.X, e.Y)))
                {
                    // Pressing the arrow clears the flag so that a release over the box does not
                    // also add a command.
                    _pressedOnInput = false;
                    // The menu opens at the box's bottom-left corner, converted to screen
                    // coordinates by the owner, so it drops down just below the input box.
                    Point p = _owner.PointToScreen(new Point(_inputRectangle.Left, _inputRectangle.Bottom));
                    this.AddCommandMenu.Show(p);
                }
                else
                {
                    _pressedOnInput = true;
                }
            }
        }
    }
}
