/*
 * Lays out, sizes and paints a command bar. DrawMask is the layout entry point. It resets the
 * per-pass state and takes one of several early paths. On the main path it works out the length
 * available from CurrentRow, reserves room for the 8-pixel grip and the caption, and calls
 * PushCaptionCommands. That pass walks zu and measures each command. Commands that fit go into ye
 * and the rest go into abm. It then grows the bar's thickness, places the caption chevronItem and resizes
 * the control, sometimes re-entering DrawMask. OnPaint runs DrawMask first whenever yd is set, so
 * rectangles are current. It then paints the background through office2007Renderer or DrawFormat, then the
 * commands in ye, the grip, the caption and selectedElement, and finally releases its per-paint objects.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Represents a command bar based on the <see cref="UICommand"/> elements.
    /// </summary>
    /// <remarks>
    /// <para>A <see langword="UICommandBar"/> can be one of the following types <see cref="CommandBarType"/>.</para>
    /// <para>The controls that can be added in a UICommandBar element can be of type <see cref="UICommand"/> or derived from <see cref="System.Windows.Forms.Control"/>.</para>
    /// </remarks>
    public partial class UICommandBar : System.Windows.Forms.Control
    {
        #region Layout

        /// <summary>
        /// Horizontal layout pass. startOffset is the x where the first command goes, after any
        /// grip. barLength is the space available measured from the bar's Left. captionWidth
        /// arrives holding the grip and caption reserve and accumulates every measured command
        /// width. startCaption is the width kept for the caption. Commands are measured in zu
        /// order. Each one is appended to ye while the running remainder stays non-negative; after
        /// the first overflow every later command goes to abm. The method then sets the thickness,
        /// positions chevronItem and assigns Size.
        /// </summary>
        private void PushCaptionCommands(Graphics g, TextFormat painter, UIStateStyles style,
                                         int startOffset, int currentOffset, int barLength,
                                         int captionWidth, int startCaption, bool includeNonDisplayableCommands)
        {
            // Minimum thickness; it grows to the tallest placed command, and g later receives this
            // value plus 2.
            int barHeight = 26;
            // Space left for commands. For example, barLength 200 and startOffset 9 give 191, and
            // each placed command's width is subtracted from it.
            int remaining = barLength - startOffset;
            int currentCaption = startOffset;
            // rx and currentCaption are handed by reference to the measuring call b, so each
            // measurement continues from where the previous one stopped.
            int rx = Width - 1;

            if (n())
            {
                rx -= startCaption;
            }

            // Sum of the widths of commands kept in ye; once overflow happens it is replaced by
            // the whole available length, so the bar stretches to barLength.
            int totalWidth = 0;
            if (zu.Count > 0)
            {
                // Each command's own FormatStyle is merged onto a copy of the bar style. DisposeInternal is
                // called on that merged style after each command and on oldStyle after the loop.
                UIFormatStyle oldStyle = style.FormatStyle;
                UIFormatStyle saveStyle = null;
                // go stays true until the first command that does not fit. hr records whether the
                // last accepted item had ag() false.
                bool go = true;
                bool hr=false;
                foreach (UICommand comm in zu)
                {
                    if (comm.RuntimeVisible)
                    {
                        // An item with ag() true is kept only directly after an item with ag()
                        // false. Leading ones and runs therefore collapse. For example, A, S, S, B
                        // (S having ag() true) becomes A, S, B.
                        if (comm.ag())
                        {
                            if (!hr)
                                continue;
                            else
                                hr = false;
                        }
                        else
                            hr = true;

                        // The enabled flag is the command's IsEnabled combined with the bar's
                        // Enabled, unless CommandManager.IsCustomizing forces it on.
                        CommandItem comData = new CommandItem(comm, comm.o());
                        comData.b(comm.IsEnabled && Enabled || CommandManager.IsCustomizing);

                        saveStyle = oldStyle;
                        if (!comm.ac().FormatStyle.a())
                        {
                            saveStyle = saveStyle.a(comm.ac().FormatStyle);
                        }

                        // captionWidth adds every measured width, including commands that end up
                        // in the overflow list, and is later stored as LengthMax.
                        var size = CalculateCommandBounds2(g, comData, ref currentCaption, ref rx, currentOffset, comData.Command.GetCommandAlignment(), painter, saveStyle);
                        captionWidth += size.Width;

                        if (go)
                        {
                            // A command overflows when the remainder drops below zero. The very
                            // first one is still kept if it fits within dockedRow.ayc. For example,
                            // remaining 30 and width 50 give -20; with ye empty and dockedRow.ayc.Width
                            // 100 the command is still placed.
                            remaining -= size.Width;
                            if (remaining < 0)
                            {
                                if (this.ye.Count > 0 ||
                                    this.dockedRow.ayc.Width < size.Width)
                                {
                                    // After overflow the bar uses its whole length. Items with
                                    // ag() true are not put into the overflow list, and a command
                                    // whose Y() is true has its hosted control taken off the bar.
                                    totalWidth = barLength - startOffset;
                                    if (!comData.Command.ag())
                                    {
                                        this.abm.a((ControlItem)comData);
                                    }
                                    go = false;
                                    if (comData.Command.Y())
                                    {
                                        DisplayCommand(comData.Command);
                                    }
                                    continue;
                                }
                            }

                            // Accepted command: its width counts toward the bar length and its
                            // height may raise the thickness.
                            totalWidth = totalWidth + size.Width;
                            if (comData.HostsControl)
                            {
                                f(comData);
                            }

                            if  (size.Height > barHeight)
                                barHeight = size.Height;
                            comData.IsParent = comm.IsParent;
                            this.ye.a((ControlItem)comData);
                        }
                        else
                        {
                            // Commands after the first overflow skip measurement checks and all go
                            // to abm, except items with ag() true; any hosted control is removed
                            // from the bar first.
                            if (!comData.Command.ag())
                            {
                                if (comData.Command.Y())
                                {
                                    DisplayCommand(comData.Command);
                                }
                                comData.IsParent = comm.IsParent;
                                this.abm.a((ControlItem)comData);
                            }
                        }
                        saveStyle.DisposeInternal();
                    }
                    else
                    {
                        // Items with ah() false are never laid out, but a hosted control of theirs
                        // is still removed when Y() is true.
                        if (comm.Y())
                        {
                            DisplayCommand(comm);
                        }
                    }
                }

                // Drops a trailing item with ag() true. For example, A, S, B, S with B fitting but
                // the last S left at the end leaves A, S, B.
                if (ye.Count>0)
                {
                    CommandItem co = (CommandItem) ye.a(ye.Count - 1);
                    if (co.Command.ag())
                    {
                        ye.b(co);
                    }
                }

                // abi is set true by DrawMask before this pass; clearing it here tells DrawMask
                // that something overflowed.
                if (abm != null && abm.Count > 0)
                {
                    this.abi = false;
                }

                Size size2 = Size;
                // Thickness is reapplied when the bar is too thin for its tallest command, or
                // whenever anything was placed.
                if (size2.Height < barHeight + 2 || ye.Count>0)
                {
                    this.g(barHeight + 2);
                }
                // When u() holds, the bar spans the whole available length rather than just its
                // commands.
                if (!u())
                    startOffset += totalWidth;
                else
                    startOffset = barLength;

                // Procesam caption-ul barei.

                if (n())
                {
                    // The caption element is created once and reused by later passes; cdm links it
                    // back to this bar.
                    if (this.chevronItem == null)
                    {
                        this.chevronItem = new CommandItem(q(), global::a.cxq(""));
                        this.chevronItem.cdm = this;
                    }
                    
                    
                    if (this.ye.Count>0)
                    {
                        // With commands placed, the caption may be pushed right toward
                        // CurrentRow.f(this), leaving startCaption plus a 2-pixel gap. For example,
                        // startOffset 120, startCaption 13 and addOffset 200 give 135 < 200, so
                        // startOffset becomes 185. It is never pulled left.
                        if (CurrentRow!=null)
                        {
                            int addOffset = CurrentRow.f(this);
                        
                            int minOffsetDist = 2;
                            if (startOffset + startCaption + minOffsetDist < addOffset)
                            {
                                startOffset = addOffset - startCaption - minOffsetDist;
                            }
                        }
                    }
                    else
                    {
                        // With nothing placed, the caption sits at MinimumLength minus its own width.
                        startOffset = MinimumLength - startCaption;
                    }

                    // When w() holds, the caption rectangle starts at the top with height am()-2;
                    // otherwise it is inset 2 pixels with height am()-4.
                    if (w())
                    {
                        this.chevronItem.Bounds = new Rectangle(startOffset,
                                                     currentOffset,
                                                     startCaption, am() - 2);
                    }
                    else
                    {
                        this.chevronItem.Bounds = new Rectangle(startOffset, currentOffset + 2,
                                                     startCaption, am() - 4);
                    }
                    startOffset += startCaption;
                }
                else
                {
                    this.chevronItem = null;
                }

                {
                    // Left is saved so a move caused by the resize below can be detected. abo is
                    // true only while Size is being assigned.
                    int x = Left;
                    this.LengthMax = captionWidth;
                    this.abo = true;
                    // When the thickness am() differs from the current height and v() is false,
                    // the bar resizes and returns at once, skipping the move check and the final
                    // call to a.
                    if (am() != Size.Height && !v())
                    {
                        this.abo = false;
                        this.Size = new Size(startOffset + 1, am());

                        return;
                    }
                    else
                    {
                        this.Size = new Size(startOffset + 1, am());
                    }
                    this.abo = false;
                        
                    // If resizing moved the bar and the width did not end up as requested, layout
                    // is redone through DrawMask with the same arguments.
                    if (Left != x)
                    {
                        if (Size.Width != startOffset + 1)
                        {
                            DrawMask(g, painter, style, includeNonDisplayableCommands);
                            return;
                        }
                    }
                }
                // yd is cleared so OnPaint does not lay out again. The placed commands are then
                // passed to a with the thickness and InheritedTextAlign, the value GetClipper compares against
                // TextAlign.Underneath.
                this.yd = false;
                VerticallyAlignItemsInRow(am(), ye, InheritedTextAlign);
                oldStyle.DisposeInternal();
            }
            else
            {
                // Empty command list: default thickness 26, and width becomes MinimumLength with only the
                // caption placed.
                this.g(26);
                if (n())
                {
                    if (this.chevronItem == null)
                    {
                        this.chevronItem = new CommandItem(q(), global::a.cxq(""));
                        this.chevronItem.cdm = this;
                    }

                    startOffset = MinimumLength - startCaption;
                    if (w())
                    {
                        this.chevronItem.Bounds = new Rectangle(startOffset,
                                                     currentOffset,
                                                     startCaption, am() - 2);
                    }
                    else
                    {
                        this.chevronItem.Bounds = new Rectangle(startOffset,
                                                     currentOffset + 2,
                                                     startCaption, am() - 4);
                    }
                }
                else
                {
                    this.chevronItem = null;
                }

                captionWidth = MinimumLength;
                this.LengthMax = captionWidth;
                this.Size = new Size(captionWidth, am());
            }
        }

        /// <summary>
        /// Vertical counterpart of PushCaptionCommands. The same rules apply with heights in place
        /// of widths: items with ag() true are collapsed, the first command is kept if it fits
        /// dockedRow.ayc, later commands overflow into abm and a trailing ag() item is trimmed. barWidth
        /// is the thickness and currentOffset the running y. The caption goes below the commands
        /// and the bar is always resized to currentOffset+1 in height.
        /// </summary>
        private void PushVerticalCommands(Graphics g, TextFormat painter, UIStateStyles style, 
                                         int startOffset, int currentOffset, int barLength,
                                         int captionWidth, int startCaption, bool includeNonDisplayableCommands)
        {
            int barWidth = 26;
            // Space left below currentOffset. For example, barLength 300 and currentOffset 0 give
            // 300, and each placed height is subtracted.
            int remaining = barLength - currentOffset;
            int currentCaption = currentOffset;
                        
            int ry = Height - 1;
                        
            if (n())
            {
                ry -= startCaption;
            }

            int totalHeight = 0;

            if (zu.Count > 0)
            {
                UIFormatStyle oldStyle = style.FormatStyle;
                UIFormatStyle saveStyle = null;
                bool go = true;
                bool hr=false;
                foreach (UICommand comm in zu)
                {
                    if (comm.RuntimeVisible)
                    {
                        if (comm.ag())
                        {
                            if (!hr)
                                continue;
                            else
                                hr = false;
                        }
                        else
                            hr = true;

                        CommandItem comData = new CommandItem(comm, comm.o());
                        comData.b(comm.IsEnabled && Enabled || CommandManager.IsCustomizing);

                        saveStyle = oldStyle;
                        if (!comm.ac().FormatStyle.a())
                        {
                            saveStyle = saveStyle.a(comm.ac().FormatStyle);
                        }
                        // Measured with CalculateCommandBounds and the command's own J(); captionWidth here accumulates
                        // heights.
                        Size size = this.CalculateCommandBounds(g, comData, ref currentCaption, ref ry, startOffset, comm.GetCommandAlignment(), painter, saveStyle);
                        captionWidth += size.Height;
                        if (go)
                        {
                            remaining -= size.Height;
                            if (remaining < 0)
                            {
                                // Overflow test as in the horizontal pass, comparing heights
                                // against dockedRow.ayc.Height.
                                if (this.ye.Count > 0 ||
                                    this.dockedRow.ayc.Height < size.Height)
                                {
                                    totalHeight = barLength - currentOffset;
                                    if (!comData.Command.ag())
                                    {
                                        this.abm.a((ControlItem)comData);
                                    }
                                    go = false;
                                    if (comData.Command.Y())
                                    {
                                        this.DisplayCommand(comData.Command);
                                    }
                                    continue;
                                }
                            }

                            totalHeight = totalHeight + size.Height;
                            
                            if (size.Width > barWidth)
                                barWidth = size.Width;
                            comData.IsParent = comm.IsParent;
                            this.ye.a((ControlItem)comData);   
                        }
                        else
                        {
                            if (!comData.Command.ag())
                            {
                                if (comData.Command.Y())
                                {
                                    this.DisplayCommand(comData.Command);
                                }

                                comData.IsParent = comm.IsParent;
                                this.abm.a((ControlItem)comData);
                            }
                        }
                        saveStyle.DisposeInternal();
                    }
                    else
                    {
                        if (comm.Y())
                        {
                            this.DisplayCommand(comm);
                        }
                    }
                }   

                if (ye.Count>0)
                {
                    CommandItem co = (CommandItem) ye.a(ye.Count - 1);
                    if (co.Command.ag())
                    {
                        ye.b(co);
                    }
                }

                if (abm != null && abm.Count > 0)
                {
                    this.abi = false;
                }

                {
                    Size size2 = this.Size;
                    // Thickness is the widest command plus 2, reapplied when the bar is too narrow
                    // or anything was placed.
                    if (size2.Width < barWidth + 2 || this.ye.Count>0)
                    {
                        this.g(barWidth + 2);
                    }
                    if (!u())
                        currentOffset += totalHeight;
                    else
                        currentOffset = barLength;

                    // Procesam caption-ul barei.

                    if (n())
                    {
                        if (this.chevronItem == null)
                        {
                            this.chevronItem = new CommandItem(q(), global::a.cxq(""));
                            this.chevronItem.cdm = this;
                        }
                    
                    
                        if (this.ye.Count>0)
                        {
                            if (CurrentRow!=null)
                            {
                                int addOffset = CurrentRow.f(this);

                                int minOffsetDist = 2;
                                // The caption is moved down toward CurrentRow.f(this), keeping its own
                                // height plus 2 pixels clear. For example, currentOffset 150,
                                // startCaption 13 and addOffset 240 give 165 < 240, so
                                // currentOffset becomes 225.
                                if (currentOffset + startCaption + minOffsetDist < addOffset)
                                {
                                    currentOffset = addOffset - startCaption - minOffsetDist;
                                }
                            }
                        }
                        else
                        {
                            currentOffset = MinimumLength - startCaption;
                        }

                        // Caption rectangle spans the thickness: full width am()-2 when w() holds,
                        // otherwise inset 2 pixels with width am()-4.
                        if (w())
                        {
                            this.chevronItem.Bounds = new Rectangle(startOffset,
                                                         currentOffset,
                                                         am() - 2, startCaption);
                        }
                        else
                        {
                            this.chevronItem.Bounds = new Rectangle(
                                                         startOffset + 2,
                                                         currentOffset,
                                                         am() - 4, startCaption);
                        }
                        currentOffset += startCaption;
                    }
                    else
                    {
                        this.chevronItem = null;
                    }

                    {
                        // Top is saved to detect a move caused by resizing; abo brackets only the
                        // Size assignment.
                        int y = Top;
                        this.LengthMax = captionWidth;
                        this.abo = true;
                        this.Size = new Size(am(), currentOffset + 1);
                        this.abo = false;
                        
                        // If the bar moved and its height is not the requested one, the pass calls
                        // a with the same arguments and returns.
                        if (Top != y)
                        {
                            if (Size.Height != currentOffset + 1)
                            {
                                this.a(g, painter, style, includeNonDisplayableCommands);
                                return;
                            }
                        }
                    }
                    // Clears yd and passes the placed commands to b with the thickness and InheritedTextAlign.
                    this.yd = false;
                    this.b(am(), ye, InheritedTextAlign);
                    oldStyle.DisposeInternal();
                }
            }
            else
            {
                // Empty list: default thickness 26 and height MinimumLength with only the caption.
                this.g(26);
                if (n())
                {
                    if (this.chevronItem == null)
                    {
                        this.chevronItem = new CommandItem(q(), global::a.cxq(""));
                        this.chevronItem.cdm = this;
                    }

                    currentOffset = MinimumLength - startCaption;
                    if (w())
                    {
                        this.chevronItem.Bounds = new Rectangle(startOffset,
                                                     currentOffset,
                                                     am() - 2, startCaption);
                    }
                    else
                    {
                        this.chevronItem.Bounds = new Rectangle(startOffset + 2,
                                                     currentOffset,
                                                     am() - 4, startCaption);
                    }
                }
                else
                {
                    this.chevronItem = null;
                }

                captionWidth = MinimumLength;
                this.LengthMax = captionWidth;
                this.Size = new Size(am(), captionWidth);
            }
        }
        #endregion

        #region Paintings
        /// <summary>
        /// Layout entry point, called from OnPaint when yd is set and re-entered from
        /// PushCaptionCommands. Every pass starts with a fresh overflow list abm and cleared rows
        /// and abn. After layout the bar is handed to x().AddControl when x() exists.
        /// </summary>
        private void DrawMask(Graphics g, TextFormat painter, UIStateStyles state, bool includeNonVisible)
        {
            this.yd=false;
            this.rows = null;
            this.abm=new ControlItemCollection(this);
            this.abn = false;

            // Atasare la form
            if (this.zm!=null && this.zr==null && J().Control != null)
            {
                // Bars tied to a color-picker or control-popup command skip command layout. They
                // call at(), attach and return.
                if (J().CommandType == CommandType.ColorPickerCommand || J().CommandType == CommandType.ControlPopup)
                {
                    this.at();
                    if (x()!=null)
                    {
                        x().AddControl(this, true);
                    }

                    this.yd=false;

                    return;
                }
            }

            // Without a host CurrentRow, or when v() holds, layout is delegated to a(g, painter, state).
            if (CurrentRow == null || v())
            {
                this.a(g, painter, state);

                if (x()!=null)
                {
                    x().AddControl(this, true);
                }

                this.yd=false;
                return;
            }

            // Only when isHorizontal holds does the horizontal pass below run; otherwise a(...) with
            // includeNonVisible does the layout.
            if (!isHorizontal)
            {
                this.a(g, painter, state, includeNonVisible);

                if (x()!=null)
                {
                    x().AddControl(this, true);
                }

                this.yd=false;
                return;
            }

            // A zero or negative dockedRow.ayc width means there is nothing to lay out against.
            if (this.dockedRow.ayc.Width <= 0)
                return;

            int startOffset, currentOffset;

            Rectangle cr = this.ClientRectangle;
            startOffset = cr.Left+1;
            Rectangle das = this.ClientRectangle;
            currentOffset = das.Top;

            // Available length comes from the host width. It comes from CurrentRow.e(this) when
            // non-visible commands are included, or is pinned to the bar's current right edge when
            // CurrentRow.f() is false, so the bar cannot grow.
            int barLength = CurrentRow.ayc.Width;
            int captionWidth = 2;
            if (includeNonVisible)
                barLength = CurrentRow.e(this);
            else if (!CurrentRow.f())
                barLength = this.Location.X + this.Width;

            // If the bar would extend past the available length, it may be moved instead. For
            // example, barLength 500, MinimumLength 120 and Left 400 give 520 > 500 and margin 380; when
            // 380 ≥ CurrentRow.a(this), e(380) is called and layout stops for this pass.
            if (this.Left + MinimumLength > barLength)
            {
                int margin = barLength - MinimumLength;
                int maxWidth = CurrentRow.a(this);
                if (margin >= maxWidth)
                {
                    this.e(barLength - MinimumLength);
                    return;
                }
            }
            // One pixel is kept free at the end, and ye is emptied so the pass below rebuilds it
            // from scratch.
            barLength--;
            this.ye.Clear();

            // The grip is a fixed 8-pixel strip at the start; both the command start and the total
            // width move by 8.
            if (r())
            {
                if (this.grip == null)
                {
                    this.grip = new ControlItem(this);
                }
                this.grip.Bounds = new Rectangle(startOffset, currentOffset, 8,
                                             this.ClientRectangle.Height - 2);
                startOffset += 8;
                captionWidth += 8;
            }
            else
            {
                this.grip = null;
            }


            // Caption reserve: 17 when t() holds without w(), otherwise 13, or half the image
            // width plus 5 when an image list exists. For example, 24-pixel images give 17.
            int startCaption=0;
            if (t() && !w())
            {
                startCaption = 17;
            }
            else
            {
                startCaption = 13;
                System.Windows.Forms.ImageList il = this.a(C(), (UICommand)null);
                if (il!=null)
                    startCaption = il.ImageSize.Width / 2 + 5;
            }
            if (n())
            {
                barLength = barLength - startCaption;
                captionWidth = captionWidth + startCaption;
            }

            // abi starts true and the pass clears it if anything overflowed. barLength - Left
            // converts the host-relative limit into a length measured from the bar's own left
            // edge.
            this.abi = true;
            this.PushCaptionCommands(g, painter, state,
                                     startOffset, currentOffset,
                                     barLength - this.Left, captionWidth, startCaption,
                                     includeNonVisible);
            this.yd=false;
            if (this.grip != null)
            {
                // The grip height follows the final thickness, which is only known after the pass.
                this.grip.Bounds.Height = am() - 2;
            }
            // When CurrentRow.i() is false, a bar hanging past the host's right edge is moved back by e.
            // A bar with no overflow whose Left plus LengthMax crosses that edge gets e(Left).
            if (CurrentRow != null && !CurrentRow.i())
            {
                if (this.Left + this.Width > CurrentRow.ayc.Right)
                {
                    this.e(CurrentRow.ayc.Right - this.Width);
                }
                else if (!this.abi && this.Left + LengthMax > CurrentRow.ayc.Right)
                {
                    this.e(this.Left);
                }
            }

            if (W() != null)
            {
                this.e(this.ye.a(W().Command));
            }

            // Atasare la Form
            if (x()!=null)
            {
                x().AddControl(this, true);
            }
        }

        /// <summary>
        /// Detaches the five handlers from each child before clearing Controls, so removed controls
        /// no longer call back into this bar. A freshly created delegate removes the earlier one
        /// because delegates compare equal by target and method.
        /// </summary>
        internal void ClearControls()
        {
            foreach (Control control in this.Controls)
            {
                if (control != null)
                {
                    control.Resize -= new EventHandler(this.HostedControl_Resize);
                    control.MouseEnter -= new EventHandler(this.HostedControl_MouseEnter);
                    control.MouseLeave -= new EventHandler(this.HostedControl_MouseLeave);
                    control.GotFocus -= new EventHandler(this.HostedControl_GotFocus);
                    control.LostFocus -= new EventHandler(this.HostedControl_LostFocus);
                }
            }
            this.Controls.Clear();
        }

        /// <summary>
        /// Takes a command's hosted control off this bar after detaching the same five handlers
        /// that ClearControls detaches. Only controls currently in Controls are touched, and any
        /// exception from Remove is discarded.
        /// </summary>
        private void DisplayCommand(UICommand comm)
        {
            Control control = comm.Control;
            if (this.Controls.Contains(control))
            {
                if (control != null)
                {
                    control.Resize -= new EventHandler(this.HostedControl_Resize);
                    control.MouseEnter-=new EventHandler(this.HostedControl_MouseEnter);
                    control.MouseLeave-=new EventHandler(this.HostedControl_MouseLeave);
                    control.GotFocus-=new EventHandler(this.HostedControl_GotFocus);
                    control.LostFocus-=new EventHandler(this.HostedControl_LostFocus);
                    try
                    {
                        Controls.Remove(control);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when rows holds more than one entry. For each entry with bgr set, the first
        /// element's rectangle is stretched across the bar. When a grip exists, its size plus 4
        /// pixels is taken off. states may be null, as OnPaint passes, in which case a gets a null
        /// style.
        /// </summary>
        private void DrawGrips(Graphics g, UIStateStyles states)
        {
            UIFormatStyle oldStyle = null;
            if (states != null)
                oldStyle = states.FormatStyle;

            if (this.rows != null && this.rows.Count>1)
            {
                foreach (CommandItemGroup bar in this.rows)
                {
                    if (bar.bgr)
                    {
                        CommandItem cd = (CommandItem)bar.a()[0];
                        // When isHorizontal holds, rectangles span the client width and keep their own top
                        // and height; otherwise they span the client height and keep their own
                        // left and width.
                        if (isHorizontal)
                        {
                            if (this.grip != null)
                            {
                                cd.Bounds = new Rectangle(ClientRectangle.Left + grip.Bounds.Width, cd.Bounds.Top,
                                                       ClientRectangle.Width - grip.Bounds.Width - 4, cd.Bounds.Height);
                            }
                            else
                                cd.Bounds = new Rectangle(ClientRectangle.Left, cd.Bounds.Top,
                                                       ClientRectangle.Width, cd.Bounds.Height);
                        }
                        else
                        {
                            if (this.grip != null)
                            {
                                cd.Bounds = new Rectangle(cd.Bounds.Left, ClientRectangle.Top + grip.Bounds.Height,
                                                       cd.Bounds.Width, ClientRectangle.Height - grip.Bounds.Height - 4);
                            }
                            else
                                cd.Bounds = new Rectangle(cd.Bounds.Left, ClientRectangle.Top,
                                                       cd.Bounds.Width, ClientRectangle.Height);
                        }

                        // With a office2007Renderer renderer and w() false, the divider is drawn as a white line
                        // with a darker line one pixel below, or to the right in the other
                        // orientation. The rectangle is shrunk by one pixel at both ends first.
                        if (this.office2007Renderer!=null && !w())
                        {
                            Pen darkPen = new Pen(Color.FromArgb(216, 210, 189));
                            Pen lightPen = new Pen(Color.White);
                            Rectangle r = cd.Bounds;
							if (isHorizontal)
							{
								r.Inflate(-1, 0);
								g.DrawLine(lightPen, r.Left, r.Top, r.Right, r.Top);
								g.DrawLine(darkPen, r.Left, r.Top + 1, r.Right, r.Top + 1);
							} else {
								r.Inflate(0, -1);
								g.DrawLine(lightPen, r.Left, r.Top, r.Left, r.Bottom);
								g.DrawLine(darkPen, r.Left + 1, r.Top, r.Left + 1, r.Bottom);
							}
                            darkPen.Dispose();
                            darkPen = null;
                            lightPen.Dispose();
                            lightPen = null;
                        }
                        else
                            this.a(g, cd, oldStyle, isHorizontal);
                    }
                }
            }
        }
        #endregion

        #region General Draw & DrawBackground
        /// <summary>
        /// Fills r with a two-color gradient, vertical when isHorizontal holds and horizontal otherwise. When
        /// K() is null, the bar is drawn as an octagon with one-pixel cut corners plus a lighter
        /// one-pixel line along the bottom, or along the right side when isHorizontal is false. Empty
        /// rectangles are ignored.
        /// </summary>
        private void DrawFormatBackground(Graphics g, UIFormatStyle style, Rectangle r)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return;

            LinearGradientMode lgm  = LinearGradientMode.Vertical;
            if (!this.isHorizontal)
                lgm = LinearGradientMode.Horizontal;
            Color Start = style.GetRenderingBackColor();
            Color End = style.GetRenderingBackColorGradient();

            // Creem & desenam background-ul.
            r.Inflate(1, 1);
            using (LinearGradientBrush brs = new LinearGradientBrush(r, Start, End, lgm))
            {
                r.Inflate(-1, -1);

                Blend blend = null;
                if (this.isHorizontal)
                    blend = JNSCB.a(r.Height);
                else
                    blend = JNSCB.a(r.Width);
                
                // These five factors replace the factors of the blend from JNSCB.a, so its
                // Positions must also hold five entries; GDI+ rejects unequal lengths.
                blend.Factors = new float[] {.0f, .3f, .35f, 1.0f, 1.0f};
                brs.Blend = blend;

                if (K() != null)
                {
                    g.FillRectangle(brs, r);
                }
                else
                {
                    Color backColor = style.BackColor;
                    Color ctrl = JNSCB.a(ColorName.Control, InheritsColorSchema);
                    Color window = JNSCB.a(ColorName.Window, InheritsColorSchema);
                    
                    // When backColor equals a 25% mix of the control and
                    // window colors, the control color is used instead. The edge line is then
                    // backColor mixed toward the window color by 0.84.
                    if (JNSCB.CompareColors(backColor, JNSCB.a(ctrl, window, 0.25f)))
                        backColor = ctrl;
                    
                    Pen standardRectagle = new Pen(JNSCB.a(backColor, window, 0.84f));

                    GraphicsPath gp=new GraphicsPath();
                    Point [] points=new Point[8];
                    gp.StartFigure();
                    // Eight points trace the rectangle with each corner cut by one pixel, going
                    // round the outline. The starting corner and direction differ between the two
                    // orientations.
                    if (this.isHorizontal)
                    {
                        points[0] = new Point(r.Left, r.Top+1);
                        points[1] = new Point(r.Left+1, r.Top);
                        points[2] = new Point(r.Right-2, r.Top);
                        points[3] = new Point(r.Right-1, r.Top+1);
                        points[4] = new Point(r.Right-1, r.Bottom-2);
                        points[5] = new Point(r.Right-2, r.Bottom-1);
                        points[6] = new Point(r.Left+1, r.Bottom-1);
                        points[7] = new Point(r.Left, r.Bottom-2);
                    }
                    else
                    {
                        points[0] = new Point(r.Left+1, r.Top);
                        points[1] = new Point(r.Left, r.Top+1);
                        points[2] = new Point(r.Left, r.Bottom-2);
                        points[3] = new Point(r.Left+1, r.Bottom-1);
                        points[4] = new Point(r.Right-2, r.Bottom-1);
                        points[5] = new Point(r.Right-1, r.Bottom-2);
                        points[6] = new Point(r.Right-1, r.Top+1);
                        points[7] = new Point(r.Right-2, r.Top);
                    }

                    SmoothingMode origMode = g.SmoothingMode;
                    gp.AddPolygon(points);
                    gp.CloseAllFigures();
                    Pen tp=new Pen(brs);
                    // The outline is stroked and then filled with the same gradient under
                    // antialiasing, so the cut corners blend; the previous smoothing mode is
                    // restored below.
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.DrawPath(tp, gp);
                    g.FillPath(brs, gp);
                    gp.Dispose();
                    gp = null;

                    if (this.isHorizontal)
                    {
                        g.DrawLine(standardRectagle, r.X+2, r.Bottom, r.Right-4, r.Bottom);
                    }
                    else
                    {
                         g.DrawLine(standardRectagle, r.Right, r.Y+2, r.Right, r.Bottom-4);
                    }
                        
                    g.SmoothingMode = origMode;
                    tp.Dispose();
                    tp = null;
                    standardRectagle.Dispose();
                    standardRectagle = null;
                }
            }
        }

        /// <summary>
        /// Builds the bar's effective style by merging, in order, a base style, the manager's
        /// CommandBarsFormatStyle, ParentRebar's CommandBarsFormatStyle when present, and this.FormatStyle.
        /// ToolBar bars start from the predefined CommandBar style; other bars start from an empty
        /// style. The result then selects a paint path by visual style and bar type.
        /// </summary>
        private void DrawFormat(Graphics g, System.Drawing.Rectangle cr, UIStateStyles style)
        {
            UIFormatStyle oldStyle;
            if (this.CommandBarType == CommandBarType.ToolBar)
            {
                oldStyle = CommandManager.a(PredefinedStyle.CommandBar);
            }
            else
            {
                oldStyle = new UIFormatStyle();
            }

            oldStyle = oldStyle.a(this.CommandManager.CommandBarsFormatStyle);
            if (ParentRebar != null)
            {
                oldStyle = oldStyle.a(ParentRebar.CommandBarsFormatStyle);
            }
            oldStyle = oldStyle.a(this.FormatStyle, false);
            // abp keeps the resolved back color; OnPaint sets it to SystemColors.Control instead
            // when a office2007Renderer renderer paints.
            this.abp = oldStyle.BackColor;

            Rectangle currentBarFrame = this.ClientRectangle;
            // Without K(), the frame is inset one pixel on each side.
            if (K() == null)
                currentBarFrame.Inflate(-1, -1);

            { // Desenam formatul curent.
                if (InheritsVisualStyle == Janus.Windows.UI.VisualStyle.Standard)
                {
                    JNSCB.a(g, oldStyle, cr, currentBarFrame);
                    {
                        // The Standard style fills, then re-expands the frame by one pixel along
                        // the short axis. It draws a RaisedLight3D border only when floatingForm is null,
                        // using the style's rendering back color or BackColor when that is empty.
                        if (isHorizontal)
                            currentBarFrame.Inflate(0, 1);
                        else
                            currentBarFrame.Inflate(1, 0);

                        if (this.floatingForm==null)
                        {
                            Color color = oldStyle.GetRenderingBackColor();
                            if (color.IsEmpty)
                                color = this.BackColor;

                            JNSCB.a(g, color, currentBarFrame, BorderStyle.RaisedLight3D);
                        }
                        DrawGrips(g, style);
                    }
                }
                else if (this.commandBarType==CommandBarType.ToolBar)
                {
                    if (w())
                    {
                        if(currentBarFrame.Height>0 && currentBarFrame.Width>0)
                        {
                            // With floatingForm set and several rows in rows, each row is painted as its own
                            // band. For example, rows of 26 and 24 pixels fill y 0–26 and 26–50 in
                            // turn.
                            if (floatingForm!=null && this.rows!=null && this.rows.Count>1)
                            {
                                Rectangle cr2 = this.ClientRectangle;
                                foreach (CommandItemGroup bar in this.rows)
                                {
                                    cr2.Height = bar.b;
                                    DrawFormatBackground(g, oldStyle, cr2);
                                    cr2.Y += bar.b;
                                }
                            }
                            else
                            {
                                DrawFormatBackground(g, oldStyle, currentBarFrame);
                            }
                            
                            if (oldStyle.BackgroundImage != null)
                            {
                                switch (oldStyle.BackgroundImageDrawMode)
                                {
                                    case BackgroundImageDrawMode.Center:
                                        JNSCB.b(g, oldStyle.BackgroundImage, currentBarFrame);
                                        break;
                                    // Empty is drawn the same way as Stretch.
                                    case BackgroundImageDrawMode.Empty:
                                    case BackgroundImageDrawMode.Stretch:
                                        JNSCB.c(g, oldStyle.BackgroundImage, currentBarFrame);
                                        break;
                                    case BackgroundImageDrawMode.Tile:
                                        JNSCB.d(g, oldStyle.BackgroundImage, currentBarFrame);
                                        break;
                                }
                            }

                            if (this.floatingForm==null)
                            {
                                this.DrawGrips(g, style);
                            }
                        }
                    }
                    else if (InheritsVisualStyle == Janus.Windows.UI.VisualStyle.OfficeXP)
                    {
                        Brush hc=null;
                        // OfficeXP fills a frame inset by one pixel along the length. When the
                        // style supplies a brush, it then draws two lines with it across the ends
                        // of the bar: left and right when isHorizontal holds, top and bottom otherwise.
                        if (isHorizontal)
                        {
                            currentBarFrame.Inflate(-1, 0);
                            hc = oldStyle.a(currentBarFrame);
                            JNSCB.a(g, oldStyle, cr, currentBarFrame);
                            if (hc!=null)
                            {
                                Pen p=new Pen(hc);
                                currentBarFrame.Inflate(1, -1);
                                g.DrawLine(p, currentBarFrame.Left, currentBarFrame.Top, currentBarFrame.Left,
                                    currentBarFrame.Bottom-1);
                                g.DrawLine(p, currentBarFrame.Right-1, currentBarFrame.Top, currentBarFrame.Right-1,
                                    currentBarFrame.Bottom-1);
                                p.Dispose();
                                p = null;
                            }
                        }
                        else
                        {
                            currentBarFrame.Inflate(0, -1);
                            hc = oldStyle.a(currentBarFrame);
                            JNSCB.a(g, oldStyle, cr, currentBarFrame);
                            if (hc!=null)
                            {
                                Pen p=new Pen(hc);
                                currentBarFrame.Inflate(-1, 1);
                                g.DrawLine(p, currentBarFrame.Left, currentBarFrame.Top, currentBarFrame.Right-1,
                                    currentBarFrame.Top);
                                g.DrawLine(p, currentBarFrame.Left, currentBarFrame.Bottom-1, currentBarFrame.Right-1,
                                    currentBarFrame.Bottom-1);
                                p.Dispose();
                                p = null;
                            }
                        }
                        DrawGrips(g, style);
                    }
                }
                else
                {
                    JNSCB.a(g, oldStyle, cr, currentBarFrame);
                }
            }
            oldStyle.DisposeInternal();
        }

        #endregion

        /// <summary>
        /// Builds the text format used for every command in OnPaint. Alignment is centered on both
        /// axes. d is switched on for bars where isHorizontal is false unless text sits Underneath. c is
        /// switched on when there is no CommandManager or UseMnemonic is true. OnPaint calls cyt on
        /// it when painting ends.
        /// </summary>
        private TextFormat GetClipper()
        {
            TextFormat clip = new TextFormat(!k());

            clip.a(false);
            clip.a(StringAlignment.Center);
            if (!this.isHorizontal && InheritedTextAlign != Janus.Windows.UI.CommandBars.TextAlign.Underneath)
                clip.d(true);
            clip.b(StringAlignment.Center);
            if (this.CommandManager == null || this.CommandManager.UseMnemonic)
                clip.c(true);
            
            return clip;
        }

        /// <summary>
        /// Bars without commandManager paint only the base control. Otherwise the paint order is: optional
        /// relayout, background, formButtons, the commands in ye, grip, caption, selectedElement, then a(g) when aT()
        /// is present, and finally base.OnPaint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.commandManager == null)
            {
                base.OnPaint(e);
                return;
            }

            this.dropIndex = -1;
            this.acb=false;

            TextFormat clip = GetClipper();

            UIStateStyles drawStates = this.Y();
            // b gets true for Office2007, or when s() holds and VisualStyleSupport.a(w()) agrees, and false
            // otherwise, before anything is drawn.
            if (InheritsVisualStyle == Janus.Windows.UI.VisualStyle.Office2007 || 
                (s() && VisualStyleSupport.a(w())))
            {
                b(true);
            }
            else
            {
                b(false);
            }
            
            // Layout runs inside the paint whenever yd is set, so the rectangles used below are
            // current.
            if (this.yd)
            {
                DrawMask(e.Graphics, clip, drawStates, true);
            }

            // When abn is set, no bar painting happens.
            if (this.abn)
            {
                drawStates.a();
                clip.cyt();
                base.OnPaint(e);
                return;
            }

            if (t())
            {
                // The office2007Renderer renderer is created for this paint only; it is released through czs and
                // nulled at the end, so the next paint builds a new one.
                if (this.office2007Renderer==null)
                {
                    this.office2007Renderer=new Office2007Renderer(global::a.cxq("ᒽᓘᓘᓕᒫᓊᓛ"), InheritsVisualStyle, InheritsOffice2007ColorScheme, InheritsOffice2007CustomColor);
                }

                if (w())
                {
                    if (this.commandBarType == CommandBarType.ToolBar)
                    {
                        // hasStatusBarAppend mirrors DrawFormat's multi-row banding: floatingForm set and
                        // more than one row in rows.
                        bool hasStatusBarAppend = false;
                        if (this.floatingForm!=null && this.rows!=null && this.rows.Count>1)
                        {
                            hasStatusBarAppend = true;
                        }
                        this.office2007Renderer.a(e.Graphics, this.ClientRectangle, isHorizontal, K()==null, hasStatusBarAppend, 
                            this.rows, InheritsVisualStyle);

                        if (this.floatingForm==null)
                        {
                            DrawGrips(e.Graphics, null);
                        }
                    }
                }
                else
                {
                    DrawGrips(e.Graphics, null);
                }
            }

            // Without a renderer the background comes from DrawFormat.
            if (this.office2007Renderer==null)
            {
                this.DrawFormat(e.Graphics, e.ClipRectangle, drawStates);
            }
            else
            {
                this.abp = System.Drawing.SystemColors.Control;
            }

            if (this.formButtons!=null)
            {
                Rectangle inter = Rectangle.Intersect(e.ClipRectangle, this.formButtons.Bounds);
                if (inter.Width > 0 && inter.Height > 0)
                {
                    this.formButtons.Draw(e.Graphics, this.office2007Renderer, drawStates, InheritsVisualStyle, ForeColor);
                }
            }

            Region clipRegion=null, opldSaveRegion=null;

            // When u() holds and floatingForm is null, commands are clipped to the client area inset by one
            // pixel and cut off at the caption. For example, with the caption's left at 260, the
            // clip runs from x = 1 to 261.
            if (u() && this.floatingForm==null)
            {
                Rectangle cs = this.ClientRectangle;
                cs.Inflate(-1, -1);
                if (this.chevronItem != null)
                {
                    if (isHorizontal)
                    {
                        cs.Width = this.chevronItem.Bounds.Left;
                    }
                    else
                    {
                        cs.Height = this.chevronItem.Bounds.Top;
                    }
                }

                clipRegion=new Region(cs);
                opldSaveRegion=e.Graphics.Clip;
                e.Graphics.Clip=clipRegion;
            }

            foreach (CommandItem rb in this.ye)
            {
                // Only commands whose a() is true and whose rectangle meets the invalid area are
                // drawn. A command with a non-empty O() is clipped to its own rectangle, and the
                // previous clip is restored afterwards.
                if (((ControlItem)rb).a())
                {
                    Rectangle inter = Rectangle.Intersect(e.ClipRectangle, rb.Bounds);
                    if (inter.Width > 0 && inter.Height > 0)
                    {
                        if (rb.Command.O().IsEmpty)
                        {
                            this.a(e.Graphics, this.office2007Renderer, rb, drawStates, clip, e.ClipRectangle);
                        }
                        else
                        {
                            Region cms = new Region(rb.Bounds);
                            Region oldcms = e.Graphics.Clip;
                            e.Graphics.Clip = cms;
                            this.a(e.Graphics, this.office2007Renderer, rb, drawStates, clip, e.ClipRectangle);
                            e.Graphics.Clip = oldcms;
                            oldcms.Dispose();
                            cms.Dispose();
                            cms = null;
                        }
                    }
                }
            }

            // The saved clip is restored before the grip and caption are drawn, so they are not
            // cut off by the command area.
            if (clipRegion!=null)
            {
                e.Graphics.Clip=opldSaveRegion;
                opldSaveRegion.Dispose();
                clipRegion.Dispose();
                clipRegion = null;
            }

            if (this.grip != null)
            {
                Rectangle ct = Rectangle.Intersect(e.ClipRectangle, this.grip.Bounds);
                if (ct.Width > 0 && ct.Height > 0)
                {
                    this.a(e.Graphics, this.grip, drawStates.FormatStyle.BackColor);
                }
            }

            if (this.chevronItem != null)
            {
                Rectangle inter = Rectangle.Intersect(e.ClipRectangle, this.chevronItem.Bounds);
                if (inter.Width > 0 && inter.Height > 0)
                {
                    this.a(e.Graphics, drawStates, this.chevronItem, this.chevronItem.Bounds);
                }
            }

            {
                if (this.selectedElement != null)
                {
                    // selectedElement is drawn only when t() is false or w() holds, and never in the Standard
                    // style. Its format comes from the paint states merged with its command's own
                    // ac() states.
                    if (!t() || w())
                    {
                        Rectangle inter = Rectangle.Intersect(e.ClipRectangle, this.selectedElement.Bounds);
                        if (inter.Width > 0 && inter.Height > 0)
                        {
                            if (InheritsVisualStyle != Janus.Windows.UI.VisualStyle.Standard)
                            {
                                UIStateStyles states = drawStates.a(this.selectedElement.Command.ac());
                                UIFormatStyle oldStyle = this.GetFormatStyle(states, false, false, true, false);
                                this.a(e.Graphics, this.selectedElement.Bounds, oldStyle);
                                oldStyle.DisposeInternal();
                            }
                        }
                    }
                }

                if (aT()!=null)
                {
                    this.a(e.Graphics);
                }
                // Releases the per-paint states, text format and renderer. base.OnPaint runs last,
                // so Paint handlers draw over the bar.
                drawStates.a();
                clip.cyt();

                if (this.office2007Renderer!=null)
                {
                    this.office2007Renderer.czs();
                    this.office2007Renderer = null;
                }

                base.OnPaint(e);
            }
        }
    }
}
