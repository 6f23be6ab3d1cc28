/*
 * Exposes a Windows Forms image list from the implementing object.
 */
namespace Janus.Windows.Common
{
    public interface IImageListProvider
    {
        System.Windows.Forms.ImageList ImageList { get;}

    }
}
