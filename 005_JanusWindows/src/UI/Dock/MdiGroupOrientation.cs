/*
 * MDI group orientations: Horizontal, which is zero, or Vertical.
 */
namespace Janus.Windows.UI.Dock
{
    public enum MdiGroupOrientation
    {
        Horizontal,
        Vertical
    }
}
