/*
 * Contract for objects that expose a read-only Windows Forms ImageList.
 */
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Provides an image list.
    /// </summary>
    public interface IImageListProvider
    {
        ImageList ImageList { get; }
    }
}
