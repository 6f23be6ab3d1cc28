/*
 * Whether images come from the internal or an external image list.
 */
namespace Janus.Windows.GridEX
{
	public enum ImageSource
	{
		InternalImageList,
		ExternalImageList
	}
}
