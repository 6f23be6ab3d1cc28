using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    internal partial class Slider
    {
        // Thumb: 11 pixels along the channel, 20 across; the channel is 4 pixels thick, 8 pixels into the
        // thumb. Ticks on the top or left side take the first 11 pixels.
        private const int ThumbLength = 11;
        private const int ThumbThickness = 20;
        private const int ChannelThickness = 4;
        private const int ChannelOffset = 8;

        /// <summary>
        /// Lays out the channel (slotrc) and the thumb (thumbrc) for the size, orientation, tick style and
        /// value. The thumb starts at Compute(Value), so its middle sits over the value's tick.
        /// </summary>
        private void computerects()
        {
            Rectangle client = ClientRectangle;
            bool ticksBefore = tickstyle == TickStyle.TopLeft || tickstyle == TickStyle.Both;
            int across = ticksBefore ? 11 : 4;
            if (orientation == Orientation.Horizontal)
            {
                slotrc = new Rectangle(client.X + 2, client.Y + across + ChannelOffset,
                    System.Math.Max(client.Width - 5, 10), ChannelThickness);
                thumbrc = new Rectangle(Compute(Value), client.Y + across, ThumbLength, ThumbThickness);
            }
            else
            {
                slotrc = new Rectangle(client.X + across + ChannelOffset, client.Y + 2,
                    ChannelThickness, System.Math.Max(client.Height - 5, 10));
                thumbrc = new Rectangle(client.X + across, Compute(Value), ThumbThickness, ThumbLength);
            }
        }
    }
}
