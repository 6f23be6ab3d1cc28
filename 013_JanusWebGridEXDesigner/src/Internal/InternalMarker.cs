/*
 * An empty internal class that holds only a default constructor.
 */
namespace Janus.Web.GridEX.Designer.Internal
{
    internal class InternalMarker
    {
        public InternalMarker()
        {
        }
    }
}
