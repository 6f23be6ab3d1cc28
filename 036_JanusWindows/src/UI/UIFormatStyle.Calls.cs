// UIFormatStyle's helpers under the other names its callers use (`a`, ForeBrush, ctx); each member
// hands on to the method of the same signature and job.
using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI
{
    public partial class UIFormatStyle
    {
        internal Brush a(Rectangle backgroundrectangle)
        {
            return this.GetBackgroundBrush(backgroundrectangle);
        }

        internal UIFormatStyle a(UIFormatStyle targetFormatStyle)
        {
            return this.ApplyTo(targetFormatStyle);
        }

        internal UIFormatStyle a(UIFormatStyle targetFormatStyle, bool preserveBackgroundImage)
        {
            return this.ApplyTo(targetFormatStyle, preserveBackgroundImage);
        }

        internal Color b()
        {
            return this.GetRenderingBackColorGradient();
        }

        internal Color a(bool selected, bool hasFocus, JanusColorScheme colorScheme)
        {
            return this.GetHighlightColor(selected, hasFocus, colorScheme);
        }

        // The blend of the back colour and of its gradient towards white; 0 when the style sets none.
        internal float GetBlend()
        {
            return this.Blend < 0 ? 0f : this.Blend;
        }

        internal float GetBlendGradient()
        {
            return this.BlendGradient < 0 ? 0f : this.BlendGradient;
        }

        // Leaves the owner, which no longer hears of the style's changes.
        internal void Detach()
        {
            this._owner = null;
        }

        // The brush a tab or a strip is filled with (the tab control's name for the background brush).
        internal Brush GetCapBrush(Rectangle bounds)
        {
            return this.GetBackgroundBrush(bounds);
        }

        // The border of a hot or pressed element: the highlight colour of the scheme (or of the
        // system), else the dark control colour.
        internal Color GetBorderColor(bool hot, bool pressed, JanusColorScheme colorScheme)
        {
            if (hot || pressed)
                return JNSCB.GetColor(ColorName.Highlight, colorScheme);
            return JNSCB.GetColor(ColorName.ControlDark, colorScheme);
        }

        internal Color GetBorderColor(bool hot, bool pressed)
        {
            return this.GetBorderColor(hot, pressed, null);
        }

        internal Color a(bool hot, bool pressed)
        {
            return this.GetBorderColor(hot, pressed, null);
        }

        internal Brush ForeBrush
        {
            get { return this.GetForegroundBrush(); }
        }

        // The customize list's painter (JNSCG) fills a selected combo's button with the style's back colour as
        // it is rendered.
        internal Color GetActualColor()
        {
            return this.GetRenderingBackColor();
        }

        // The menu bar painter (JNSCG) reads a style's text brush under this name.
        internal Brush GetTextBrush()
        {
            return this.GetForegroundBrush();
        }

        internal bool IsNull()
        {
            return this.IsEmpty();
        }


        internal void Dispose()
        {
            this.DisposeInternal();
        }

        // The progress bar and the colour picker release the style's brushes and font after drawing.
        internal void ResetStyle()
        {
            this.DisposeInternal();
        }

        internal void ResetFont()
        {
            this.DisposeInternal();
        }

        // The bounds the style's background brush spans (a gradient is laid across them).
        internal void SetBounds(Rectangle bounds)
        {
            this.GetBackgroundBrush(bounds);
        }

        internal Rectangle Rectangle
        {
            set { this.GetBackgroundBrush(value); }
        }

        internal Font GetFontInfo(Font inheritedFont)
        {
            return this.GetRenderingFont(inheritedFont);
        }

        internal void RestorState()
        {
            this.DisposeInternal();
        }

        internal void Free()
        {
            this.DisposeInternal();
        }

        internal void DisposeBrushes()
        {
            this.DisposeInternal();
        }

        // Append, Merge and UpdateFormatStyle overlay another style, as ApplyTo does.
        internal UIFormatStyle Append(UIFormatStyle formatStyle)
        {
            return this.ApplyTo(formatStyle);
        }

        internal UIFormatStyle ApplyStyle(UIFormatStyle formatStyle)
        {
            return this.ApplyTo(formatStyle);
        }

        internal UIFormatStyle Merge(UIFormatStyle formatStyle)
        {
            return this.ApplyTo(formatStyle);
        }

        internal UIFormatStyle UpdateFormatStyle(UIFormatStyle formatStyle)
        {
            return this.ApplyTo(formatStyle);
        }

        // The font to draw with: the style's own, else the inherited one.
        internal Font GetFont(Font inheritedFont)
        {
            return this.GetRenderingFont(inheritedFont);
        }

        internal Font czp(Font inheritedFont)
        {
            return this.GetRenderingFont(inheritedFont);
        }

        internal Font ctx(Font inheritedFont)
        {
            return this.GetRenderingFont(inheritedFont);
        }

        internal bool IsDefault
        {
            get { return this.IsEmpty(); }
        }

        internal IFormatStyleOwner Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }

        internal IFormatStyleOwner _owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }
    }
}
