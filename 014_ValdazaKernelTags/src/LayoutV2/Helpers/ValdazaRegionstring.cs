/*
 * Declares an empty class whose only member is a parameterless constructor; it carries no state or
 * behaviour.
 */
using Ubiquis.Kernel.Core;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.CoreElements;

using Valdaza.Kernel.Tags.Render;

namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    public class ValdazaRegionstring
    {
        public ValdazaRegionstring()
        {
        }
    }


}
