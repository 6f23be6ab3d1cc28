// A format style of the grid (colors, font, alignment of an area). No part holds this class; written from
// its callers (begun: the constructors they call and the owner it reports changes to).
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public class GridEXFormatStyle
	{
		private IFormatStyleOwner owner;
		private PredefinedStyle predefinedStyle;

		public GridEXFormatStyle()
		{
		}

		public GridEXFormatStyle(GridEXFormatStyle style)
		{
			if (style != null)
			{
				this.owner = style.owner;
				this.predefinedStyle = style.predefinedStyle;
			}
		}

		internal GridEXFormatStyle(IFormatStyleOwner owner, PredefinedStyle predefinedStyle)
		{
			this.owner = owner;
			this.predefinedStyle = predefinedStyle;
		}

		internal IFormatStyleOwner Owner
		{
			get { return this.owner; }
		}

		public PredefinedStyle PredefinedStyle
		{
			get { return this.predefinedStyle; }
		}
	}
}
