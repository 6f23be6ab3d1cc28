// The Automatic and More Colors buttons that UIColorPicker draws inside itself
// (Janus.Windows.UI.Internal.UIColorButton).
// Bounds is a field, as they set its Width.
using System.Drawing;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI.Internal
{
	internal class UIColorButton
	{
		internal Rectangle Bounds;
		internal Rectangle ColorRect;
		internal string Text;
		private bool mouseDown;
		private bool mouseHover;
		private UIColorPicker owner;

		internal UIColorButton(string text, UIColorPicker owner)
		{
			this.Text = text;
			this.owner = owner;
		}

		internal bool MouseDown { get { return mouseDown; } }
		internal bool MouseHover { get { return mouseHover; } }

		internal void SetMouseDown(bool value)
		{
			if (mouseDown != value)
			{
				mouseDown = value;
				owner.Invalidate(Bounds);
			}
		}

		internal void SetMouseHover(bool value)
		{
			if (mouseHover != value)
			{
				mouseHover = value;
				owner.Invalidate(Bounds);
			}
		}
	}
}
