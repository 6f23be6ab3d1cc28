using Valdera.Kernel.Core;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Compiler.Engine;
using Valdaza.Kernel.Core.Device;
using Valdaza.Kernel.Core.Tag;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.CoreElements;

using Valdaza.Kernel.Tags.Render;
using Valdaza.Kernel.Core.Exception;

namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    public class ValdazaRegionstring
    {
        public ValdazaRegionstring()
        {
        }
    }


}
