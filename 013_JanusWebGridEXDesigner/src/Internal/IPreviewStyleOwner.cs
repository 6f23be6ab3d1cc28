/*
 * The owner of a preview format style: the grid preview painting with it, told when a style
 * change needs the layout computed again.
 */
namespace Janus.Web.GridEX.Designer.Internal
{
	internal interface IPreviewStyleOwner
	{
		GridEXPreview GridEX { get; }

		void InvalidateFormatStyleLayout();
	}

	/// <summary>
	/// The drag state of the column-set layout grid: during a resize a is the leftmost x the guide
	/// line may reach and b the x where it is drawn (-1 when none).
	/// </summary>
	internal class LayoutGridDragState
	{
		internal int a;
		internal int b = -1;
	}
}
