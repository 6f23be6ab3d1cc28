/*
 * Drives layout rendering over a tree of elements: a section whose element has a layout pushes
 * fresh rendering state, and each element rendered inside it is counted and tested against the
 * layout's delimiters to open and close zones. State sits on a stack of LayoutRenderingInfo, with
 * _currentLayoutInfo as the top and _currentDeviceLayout serving its LayoutType, so sections
 * without a layout keep using the enclosing one. BeginSection must pair with EndSection, and
 * BeginElementRendering with EndElementRendering, for the same element.
 */
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;



namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    public class LayoutManager : ILayoutManager
    {

        /// <summary>
        /// Modes for TestDelimiter: TEST_START updates the occurrence counters, while TEST_END only
        /// reads them and tests against the count plus one.
        /// </summary>
        public const int TEST_START = 0;
        public const int TEST_END = 1;


        private LayoutRenderingInfo _currentLayoutInfo;
        private IDeviceLayout       _currentDeviceLayout;
        private UbiStack            _layoutStack;
        private RenderingContext    _ctx;

        public                      LayoutManager(RenderingContext ctx)
        {
            this._layoutStack   = new UbiStack();
            this._ctx           = ctx;
        }

        /// <summary>
        /// tagCount starts at -1 so the first element tested in start mode gets index 0. openZone
        /// keeps insertion order, which is the order EndSection closes leftover zones in. The
        /// device layout is not set here; BeginSection sets it right after.
        /// </summary>
        public void                 PushLayout(Baselayout layout)
        {
            UbiMap.Domain domain = UbiMap.MakeDomain(UbiString.DefaultDomain, UbiString.DefaultDomain, true);

                _currentLayoutInfo              = new LayoutRenderingInfo();
                _currentLayoutInfo.layout       = layout;
                _currentLayoutInfo.openZone     = new UbiOrderedMap.Builder(domain);
                _currentLayoutInfo.zoneName     = null;
                _currentLayoutInfo.zoneDesc     = null;
                _currentLayoutInfo.tagByNameCount = new UbiHashtable();
                _currentLayoutInfo.tagByTypeCount = new UbiHashtable();
                _currentLayoutInfo.tagCount     = -1;
                this._layoutStack.Push(_currentLayoutInfo);
        }

        /// <summary>
        /// Restores the enclosing layout's state and device layout. When the stack empties only
        /// _currentLayoutInfo is cleared, and every method checks it for null before touching
        /// _currentDeviceLayout.
        /// </summary>
        public void                 PopLayout()
        {
            this._layoutStack.Pop();
            
            if (this._layoutStack.Count > 0)
            {
                this._currentLayoutInfo     = (LayoutRenderingInfo)this._layoutStack.Peek();
                if (this._currentLayoutInfo.layout != null)
                    this._currentDeviceLayout   = (IDeviceLayout)this._ctx.RenderEngine.GetDeviceLayout(this._ctx, this._currentLayoutInfo.layout.LayoutType);
            }
            else
            {
                this._currentLayoutInfo     = null;
            }
        }

        public void                 LoadLayout(Baselayout la)
        {
            this.PushLayout(la);
        }

        public void                 UnloadLayout()
        {
            this.PopLayout();
        }


        /// <summary>
        /// Compiles the element's layout resource in ctx.CompileContext and returns its Baselayout,
        /// or null when the element has none. BeginSection and EndSection both call it for the same
        /// element, so an override must answer the same way both times or push and pop stop pairing
        /// up.
        /// </summary>
        public virtual Baselayout   GetLayoutFor(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender)
        {
            Baselayout rl = null;
            ValdazaLayout sl = (ValdazaLayout)elm.GetLayoutResource(ctx);
            if (sl != null)
            {
                sl.Compile(ctx.CompileContext, false);
                rl = sl.BaseLayout;
            }
            return rl;
        }


        /// <summary>
        /// An element with its own layout pushes it, records itself as beginElement and triggers
        /// BeginLayout before BeginSection. An element without one still gets BeginSection from the
        /// enclosing layout's device, and nothing happens when no layout is active.
        /// </summary>
        public void                 BeginSection(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender)
        {
            Baselayout rl = this.GetLayoutFor(ctx, elm, hostControl, parentHostContainer, contextChange, mayRender);
            if (rl != null)
            {
                this.LoadLayout(rl);

                
                this._currentDeviceLayout                   = (IDeviceLayout)ctx.RenderEngine.GetDeviceLayout(ctx, this._currentLayoutInfo.layout.LayoutType);

                this._currentLayoutInfo.beginElement         = elm;
                this._currentDeviceLayout.BeginLayout(ctx, elm, hostControl, parentHostContainer, contextChange, mayRender, this._currentLayoutInfo);
            }

            if (this._currentLayoutInfo != null && this._currentLayoutInfo.layout != null)
            {
                this._currentDeviceLayout.BeginSection(ctx, elm, hostControl, parentHostContainer, contextChange, mayRender, this._currentLayoutInfo);
            }
        }

        /// <summary>
        /// Reverses BeginSection. For an element with its own layout, zones still open are closed,
        /// then EndLayout and EndSection run, and only then is the layout popped, so every device
        /// call sees the same rendering state BeginSection used.
        /// </summary>
        public void                 EndSection(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender)
        {
            Baselayout rl = this.GetLayoutFor(ctx, elm, hostControl, parentHostContainer, contextChange, mayRender);
            if (rl != null && this._currentLayoutInfo != null && this._currentLayoutInfo.layout != null)
            {
                // Entries are not removed in this loop; the whole state is dropped by the pop
                // below.
                for (int i = 0; i < this._currentLayoutInfo.openZone.Count; i++)
                {
                    DelimiterDescriptor z = (DelimiterDescriptor)this._currentLayoutInfo.openZone[i];
                    this._currentDeviceLayout.EndZone(ctx, elm, z.ZoneDesc.ZoneName, z.DelimiterType, z.ZoneDesc, this._currentLayoutInfo);
                }

                this._currentDeviceLayout.EndLayout(ctx, elm, hostControl, parentHostContainer, contextChange, mayRender, this._currentLayoutInfo);
            }
            
            
            if (this._currentLayoutInfo != null && this._currentLayoutInfo.layout != null)
            {
                this._currentDeviceLayout.EndSection(ctx, elm, hostControl, parentHostContainer, contextChange, mayRender, this._currentLayoutInfo);
            }

            if (rl != null)
            {
                this.UnloadLayout();
            }
            
            
        }




        /// <summary>
        /// The element that opened the layout is neither counted nor tested. Every other element is
        /// counted by TestDelimiter in start mode before the device renders it. The device's return
        /// value is passed back, and RET_DEFAULT when no layout is active.
        /// </summary>
        public int                  BeginElementRendering(RenderingContext ctx, ValdazaRenderElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender)
        {

            int ret = Baselayout.RET_DEFAULT;
            if (this._currentLayoutInfo != null && this._currentLayoutInfo.layout != null)
            {
                if (elm != this._currentLayoutInfo.beginElement)
                {
                    UbiArrayList delims = this.TestDelimiter(ctx, elm, TEST_START);
                    string zoneName = "";

                    if (delims != null)
                    for (int i = 0; i < delims.Count; i++)
                    {
                        DelimiterDescriptor z = (DelimiterDescriptor)delims[i];
                        zoneName = z.ZoneDesc.ZoneName;

                        // The key must match the one EndElementRendering removes: an element
                        // delimiter uses the element's name, a region start uses the zone name. A
                        // descriptor with only the region-end flag gets no key and opens nothing,
                        // and with both element and region-start flags the element key wins.
                        string key = null;
                        if ((z.DelimiterType & Baselayout.DELIMITER_ELEMENT) != 0)
                        {
                            key = elm.GetNameOrId(ctx.EvalContext);
                        }
                        else if ((z.DelimiterType & Baselayout.DELIMITER_REGION_START) != 0)
                        {
                            key = zoneName;
                        }
                        if (key != null)
                        {
                            this._currentLayoutInfo.openZone.Add(key, z);
                            // zoneName and zoneDesc track the most recently opened zone for the
                            // device layout.
                            this._currentLayoutInfo.zoneName = zoneName;
                            this._currentLayoutInfo.zoneDesc = z.ZoneDesc;
                            this._currentDeviceLayout.BeginZone(ctx, elm,
                                zoneName,
                                z.DelimiterType,
                                z.ZoneDesc,
                                this._currentLayoutInfo);
                        }
                    }
                }                
                ret = this._currentDeviceLayout.BeginElementRendering(ctx, elm, hostControl, parentHostContainer, contextChange, mayRender, this._currentLayoutInfo);
            }
            return ret;
        }
        /// <summary>
        /// The device finishes the element before any zone closes. The end test reads the counters
        /// without changing them. A region-end match removes the entry under its zone name, and an
        /// element match removes it under the element's name, matching the opening keys; a
        /// descriptor with both flags gets EndZone twice.
        /// </summary>
        public void                 EndElementRendering(RenderingContext ctx, ValdazaRenderElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender)
        {
            if (this._currentLayoutInfo != null && this._currentLayoutInfo.layout != null)
            {
                
                this._currentDeviceLayout.EndElementRendering(ctx, elm, hostControl, parentHostContainer, contextChange, mayRender, this._currentLayoutInfo);

                if (elm != this._currentLayoutInfo.beginElement)
                {
                    string zoneName = "";
                    ProgEvalContext evalCtx = ctx.EvalContext;
                    string id = elm.GetNameOrId(evalCtx);
                    // Test end flag
                    UbiArrayList endDelims = this.TestDelimiter(ctx, elm, TEST_END);
                    for (int i = 0; i < endDelims.Count; i++)
                    {
                        DelimiterDescriptor z = (DelimiterDescriptor)endDelims[i];
                        zoneName = z.ZoneDesc.ZoneName;

                        if ((z.DelimiterType & Baselayout.DELIMITER_REGION_END) != 0)
                        {
                            this._currentDeviceLayout.EndZone(ctx, elm, zoneName, z.DelimiterType, z.ZoneDesc, this._currentLayoutInfo);
                            this._currentLayoutInfo.openZone.Remove(zoneName);
                            this._currentLayoutInfo.zoneName = null;
                            this._currentLayoutInfo.zoneDesc = null;
                        }

                        if ((z.DelimiterType & Baselayout.DELIMITER_ELEMENT) != 0)
                        {
                            this._currentDeviceLayout.EndZone(ctx, elm, zoneName, z.DelimiterType, z.ZoneDesc, this._currentLayoutInfo);
                            this._currentLayoutInfo.openZone.Remove(id);
                            this._currentLayoutInfo.zoneName = null;
                            this._currentLayoutInfo.zoneDesc = null;
                        }
                    }

                }
                
            }
        }


        /// <summary>
        /// Returns matches in a fixed order: the every-element list, then by type, then by name. In
        /// start mode it first advances the global index and the per-type and per-name counters,
        /// each of which is 0 on its first occurrence.
        /// </summary>
        public UbiArrayList         TestDelimiter(RenderingContext ctx, ValdazaElement elm, int mode)
        {
            UbiArrayList result = new UbiArrayList();

            string type = elm.BaseType;
            string id = elm.GetNameOrId(ctx.EvalContext);

            object count1 = this._currentLayoutInfo.tagByTypeCount[type];
            object count2 = this._currentLayoutInfo.tagByNameCount[id];
            if (mode == TEST_START)
            {
                this._currentLayoutInfo.tagCount++;

                if (count1 == null) count1 = UbiInteger.Box(0);
                else count1 = UbiInteger.Box(UbiInteger.Unbox(count1) + 1);

                this._currentLayoutInfo.tagByTypeCount[type] = count1;

                if (count2 == null) count2 = UbiInteger.Box(0);
                else count2 = UbiInteger.Box(UbiInteger.Unbox(count2) + 1);

                this._currentLayoutInfo.tagByNameCount[id] = count2;
            }

            // A missing name or id is looked up as the empty string in the by-name index.
            if (id == null) id = "";

            UbiArrayList list = null;

            int allCount = this._currentLayoutInfo.tagCount;
            if (count1 == null) count1 = 0;
            if (count2 == null) count2 = 0;
            int sameTypeCount = UbiInteger.Unbox(count1);
            int sameNameCount = UbiInteger.Unbox(count2);

            list = this._currentLayoutInfo.layout.ElementsAll;
            if (list != null)
            {
                TestDelimiter(ctx, list, result, allCount, mode);
            }

            list = this._currentLayoutInfo.layout.GetElementsByType(type);
            if (list != null)
            {
                TestDelimiter(ctx, list, result, sameTypeCount, mode);
            }

            list = this._currentLayoutInfo.layout.GetElementsById(id);
            if (list != null)
            {
                TestDelimiter(ctx, list, result, sameNameCount, mode);
            }

            return result;
        }

        /// <summary>
        /// A descriptor matches when the count is a multiple of its TagCount, and end mode adds 1
        /// first. Example with TagCount 3 on the every-element list and childless siblings: starts
        /// match at indexes 0 and 3, ends at index 2 (2+1=3) and 5, so each zone spans three
        /// elements. With TagCount 1, every start and end matches.
        /// </summary>
        internal static void TestDelimiter(RenderingContext ctx, UbiArrayList candidate, UbiArrayList result, int currentCount, int mode)
        {
            if (mode == TEST_END) currentCount++;

            for (int i = 0; i < candidate.Count; i++)
            {
                DelimiterDescriptor dd = (DelimiterDescriptor)candidate[i];
                    if ((currentCount % dd.TagCount) == 0)
                    {
                        result.Add(dd);
                    }
            }
        }


    }
}
