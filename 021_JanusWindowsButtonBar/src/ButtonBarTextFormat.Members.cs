// The names under which ButtonBar's slices reach its text format (ButtonBarTextFormat), passing to its own members.
using System.Drawing;

namespace Janus.Windows.ButtonBar
{
	internal partial class ButtonBarTextFormat
	{
		internal StringTrimming Trimming
		{
			get { return this.StringTrimming; }
			set { this.StringTrimming = value; }
		}

		internal bool EndEllipsis
		{
			get { return this.StringTrimming == StringTrimming.EllipsisCharacter; }
			set { this.StringTrimming = value ? StringTrimming.EllipsisCharacter : StringTrimming.None; }
		}

		internal bool LineLimit
		{
			get { return this.Multiline; }
			set { this.Multiline = value; }
		}

		internal bool ShowLineFocus
		{
			get { return this.ShowKeyboardCues; }
			set { this.ShowKeyboardCues = value; }
		}

		internal bool ShowCaret
		{
			get { return this.ShowKeyboardCues; }
			set { this.ShowKeyboardCues = value; }
		}

		internal bool WrapText
		{
			get { return this.Multiline; }
			set { this.Multiline = value; }
		}

		internal void SetAlignment(StringAlignment alignment)
		{
			this.Alignment = alignment;
		}

		internal void SetLineAlignment(StringAlignment alignment)
		{
			this.LineAlignment = alignment;
		}

		internal void SetHotkeyPrefix(bool show)
		{
			this.ShowKeyboardCues = show;
		}

		internal void SetWordWrap(bool wrap)
		{
			this.Multiline = wrap;
		}

		internal SizeF MeasureString(Graphics g, string s, Font f, int width)
		{
			return this.MeasureText(g, s, f, width);
		}

		internal void RestoreCaretIndicator()
		{
			this.ResetFormat();
		}

		internal void Restore()
		{
			this.ResetFormat();
		}

		internal void Dispose()
		{
			this.ResetFormat();
		}

		internal void DrawString(Graphics g, string s, Rectangle r, Font f, Color c)
		{
			this.DrawText(g, s, r, f, c);
		}
	}
}
