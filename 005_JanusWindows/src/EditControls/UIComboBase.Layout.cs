// The layout of UIComboBase that its paint, resize and text code call (calculateRectangles) and the state of
// its drop-down button (ComboButtonState): the button sits
// at the far edge (the near edge in right-to-left), the image before the text, the text box in the rest.
using System.Drawing;
using System.Windows.Forms;
using BorderStyle = Janus.Windows.UI.BorderStyle;

namespace Janus.Windows.EditControls
{
	public partial class UIComboBase
	{
		private bool buttonVisible = true;

		// Whether the drop-down button is shown; a combo hosted on a command bar hides it (F4 or Alt+Down opens its list).
		internal bool ButtonVisible
		{
			get { return buttonVisible; }
			set
			{
				if (buttonVisible == value)
					return;
				buttonVisible = value;
				calculateRectangles(null);
				Invalidate();
			}
		}

		internal void calculateRectangles(Graphics g)
		{
			isInvalidateFormatStyle = false;
			int border = BorderStyle == BorderStyle.None ? 0 : 2;
			Rectangle inner = Rectangle.Inflate(ClientRectangle, -border, -border);
			inner = new Rectangle(inner.X + leftPadding, inner.Y + topPadding,
				inner.Width - leftPadding - rightPadding, inner.Height - topPadding - bottomPadding);
			bool rightToLeft = RightToLeft == RightToLeft.Yes;

			int buttonWidth = buttonVisible ? SystemInformation.VerticalScrollBarWidth : 0;
			int buttonGap = buttonVisible ? 1 : 0;
			_buttonState.Bounds = rightToLeft
				? new Rectangle(inner.X, inner.Y, buttonWidth, inner.Height)
				: new Rectangle(inner.Right - buttonWidth, inner.Y, buttonWidth, inner.Height);
			_buttonState.Visible = buttonVisible && inner.Width > buttonWidth && inner.Height > 0;
			Rectangle rest = new Rectangle(rightToLeft ? inner.X + buttonWidth + buttonGap : inner.X, inner.Y,
				inner.Width - buttonWidth - buttonGap, inner.Height);

			imageClientRectangle = Rectangle.Empty;
			Image shown = GetImage();
			bool hasListImage = _imageList != null && (iImageIndex >= 0 || imageKey.Length > 0);
			if (_hasImage && (shown != null || hasListImage))
			{
				Size size = shown != null ? shown.Size : _imageList.ImageSize;
				int height = System.Math.Min(size.Height, rest.Height);
				int width = System.Math.Min(size.Width, rest.Width);
				bool afterText = _imageHAlign == ImageHorizontalAlignment.AfterText || _imageHAlign == ImageHorizontalAlignment.Far;
				bool atRight = afterText != rightToLeft;
				imageClientRectangle = new Rectangle(atRight ? rest.Right - width : rest.X,
					rest.Y + (rest.Height - height) / 2, width, height);
				rest.Width -= width + 2;
				if (!atRight)
					rest.X += width + 2;
			}

			textBoxClientRectangle = _hasText ? rest : Rectangle.Empty;
			if (textBox != null)
			{
				int textHeight = textBox.PreferredHeight > 0 ? System.Math.Min(textBox.PreferredHeight, rest.Height) : rest.Height;
				textBox.Bounds = new Rectangle(rest.X, rest.Y + (rest.Height - textHeight) / 2, System.Math.Max(rest.Width, 0), textHeight);
			}
		}

		internal struct ComboButtonState
		{
			internal Rectangle Bounds;
			internal bool Visible;
			internal bool Hot;
			internal bool Pressed;
		}
	}
}
