/*
 * Marks one command of a ribbon or status-bar owner (JNSD) in the designer's adorner layer. The
 * command's rectangle is fetched from the owner once and kept relative to the owner's control.
 * Bounds turns that rectangle into adorner-window coordinates on each read, and bma must be called
 * to pick up a new layout. Mouse behavior is handled by the JNSBR instance passed to the base
 * Glyph.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace Janus.Windows.Ribbon.Design
{
    class JNSBJ : Glyph
    {
        private JNSD owner;
        private BehaviorService behaviorService;
        private CommandBase command;
        private RibbonDesigner ribbonDesigner;
        private StatusBarDesigner statusBarDesigner;
        private Rectangle commandBounds = new Rectangle();
        
        /// <summary>
        /// This constructor sets only ribbonDesigner and the next sets only statusBarDesigner, so
        /// GetHitTest checks the two in turn.
        /// </summary>
        public JNSBJ(BehaviorService behaviorSvc, RibbonDesigner designer, JNSD owner, CommandBase command)
            : base(new JNSBR(command, owner, designer, behaviorSvc))
        {
            behaviorService = behaviorSvc;
            this.owner = owner;
            this.command = command;
            ribbonDesigner = designer;
            // The cached rectangle is relative to owner.Control; bma refreshes it after the
            // owner's layout changes.
            commandBounds = owner.GetCommandBounds(command);
        }
        public JNSBJ(BehaviorService behaviorSvc, StatusBarDesigner designer, JNSD owner, CommandBase command)
            : base(new JNSBR(command, owner, designer, behaviorSvc))
        {
            behaviorService = behaviorSvc;
            this.owner = owner;
            this.command = command;
            statusBarDesigner = designer;
            commandBounds = owner.GetCommandBounds(command);
        }
        internal CommandBase a()
        {
            return command;
        }
        public override Rectangle Bounds
        {
            get
            {
                // Example: with the owner's control at (10,40) in the adorner window and
                // commandBounds of (5,3,60,22), Bounds is (15,43,60,22).
                Point point = behaviorService.ControlToAdornerWindow(owner.Control);

                return new Rectangle(point.X + commandBounds.X, 
                    point.Y + commandBounds.Y, 
                    commandBounds.Width, commandBounds.Height);
            }
        }
        internal void bma()
        {
            commandBounds = owner.GetCommandBounds(command);
        }
        public override void Paint(PaintEventArgs pe)
        {
            // A command that was given an empty rectangle is not drawn.
            if (commandBounds.Width > 0 && commandBounds.Height > 0)
            {
                JNSAT colorScheme = this.owner.ColorScheme;
                JNSAH.b(pe.Graphics, Bounds, colorScheme, true);
            }
        }

        /// <summary>
        /// Performs hit testing at a best effort. If a derived glypy is contained within a composite glyph, GetHitTest is called 
        /// for all glyphs and the glyph that returns the first &quot;valid&quot; cursor is used.
        /// </summary>
        /// <param name="p">Specified in Adorner window coordinates.</param>
        /// <returns>The cursor to display in the specified location.</returns>
        public override Cursor GetHitTest(Point p)
        {
            // Inside the glyph, the move cursor SizeAll is shown only while the active designer's
            // a() returns false.
            if (Bounds.Contains(p))
            {
                if(ribbonDesigner != null)
                {
                    if (!ribbonDesigner.a())
                        return Cursors.SizeAll;
                }
                else if (statusBarDesigner != null && (!statusBarDesigner.a()))
                {
                    return Cursors.SizeAll;
                }
            }
            // Null lets other glyphs claim the point.
            return null;
        }

    }
}
