/*
 * Office color variants numbered 0 to 4 in declaration order, with Default first.
 */
namespace Janus.Windows.Common
{
    public enum OfficeColorScheme
    {
        Default,
        Blue,
        Silver,
        Black,
        Custom,
    }
}
