namespace Janus.Windows.GridEX
{
    /// <summary>
    /// The grid's image resources (GridImages.resources), which GridImageResources and GridImageBitmaps read through a
    /// ResourceManager on this type.
    /// </summary>
    internal class GridImages
    {
    }
}
