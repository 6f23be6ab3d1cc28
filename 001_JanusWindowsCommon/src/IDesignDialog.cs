/*
 * Exposes the result of a design-time dialog as an untyped value.
 */
namespace Janus.Windows.Common
{
    public interface IDesignDialog
    {
        object Value { get; }

    }
}
