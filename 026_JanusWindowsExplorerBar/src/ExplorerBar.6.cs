/*
 * The fields the partial files .2 to .5 and v3 use under their short names, declared nowhere in the parts,
 * each with the one meaning all its uses give it, and the owner interface's member.
 */
using System.Drawing;

namespace Janus.Windows.ExplorerBar
{
	public partial class ExplorerBar
	{
		/// <summary>
		/// The control's own vertical scroll bar.
		/// </summary>
		internal ExplorerBarScrollBar jr;

		/// <summary>
		/// The client area left inside the border, where groups are laid out.
		/// </summary>
		internal Rectangle lf;

		/// <summary>
		/// The border control kept over the client area, and its border width.
		/// </summary>
		private ItemsContainerControl jx;
		private int jy;

		/// <summary>
		/// The painter of the standard look, created on demand and released after painting.
		/// </summary>
		internal JNSQ mn;

		/// <summary>
		/// The colour set of the current visual style and Office 2007 scheme.
		/// </summary>
		internal JNSP jw;

		/// <summary>
		/// mh blocks reentry into the layout pass; ln, mo and me are the flags the pass clears and sets.
		/// </summary>
		private bool mh;
		private bool ln;
		private bool mo;
		private bool me;

		ExplorerBar IExplorerBarOwner.ExplorerBar
		{
			get { return this; }
		}
	}
}
