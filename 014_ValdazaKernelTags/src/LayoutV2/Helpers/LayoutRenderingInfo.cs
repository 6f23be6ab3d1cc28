using System;

using Valdera.Kernel.Collections;
using Valdera.Kernel.IO;
using Valdera.Kernel.Net;
using Valdera.Kernel.Core;
using Valdera.Kernel.Meta;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Util;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tools.Renderer;


namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    public class LayoutRenderingInfo
    {
        public Baselayout layout;
        public ValdazaRenderContainerElement beginElement;
        public UbiOrderedMap.Builder openZone;
        public string zoneName;
        public ZoneDesc zoneDesc;

        public Object extLayoutInfo;

        public UbiHashtable tagByNameCount;
        public UbiHashtable tagByTypeCount;
        public int tagCount;
    }

}
