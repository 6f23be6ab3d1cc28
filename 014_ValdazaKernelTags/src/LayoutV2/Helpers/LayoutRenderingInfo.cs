/*
 * Mutable per-layout state kept on LayoutManager's stack: the active layout, its opening element,
 * open zones keyed by element or zone name, the latest opened zone, and occurrence counters.
 */
using System;

using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;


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
