/*
 * Visual styles numbered from zero; new schemes start with Office2003.
 */
namespace Janus.Windows.Common
{
	/// <summary>
	/// Defines a visual style.
	/// </summary>
    public enum VisualStyle
    {
        Standard,
        Office2003,
        VS2005,
        Office2007,
        VS2010,
        Office2010
    }
}
