/*
 * Marker type whose instances DataUtility.GetPropertyValue treats as having no values.
 */
namespace Janus.Data.Internal
{
    internal class InternalPlaceholder
    {
        public InternalPlaceholder()
        {
        }
    }
}
