/*
 * Describes one cell of a layout, backed either by a valdaza_region or by a rendered element with
 * an alignment. Getters read from the region when there is one. Otherwise they fall back to the
 * element for name, width and height, and to fixed defaults for background colour, style class and
 * stretch. Placement data such as offsets, spans and row start and end is held in settable
 * properties.
 */
using System;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Collections;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;

using Valdaza.Kernel.Tags.Render;

namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    public sealed class Region: ValdazaRegion
    {

        /// <summary>
        /// Both constructors start the left and top offsets at this value, which is distinct from
        /// any zero or positive offset.
        /// </summary>
        public const int NoOffset               = -1;

        private valdaza_region _region              = null;
        private ValdazaRenderElement _elt           = null;
        private int _align                      = 0;
        private int _leftOffset                 = NoOffset;
        private int _topOffset                  = NoOffset;           
        private int _colSpan                    = 1;
        private int _rowSpan                    = 1;
        private bool _rowStart                  = true;
        private bool _rowEnd                    = true;

        /// <summary>
        /// Region-backed form: _elt stays null, so the getters take the region branch whenever
        /// region is non-null.
        /// </summary>
        public                  Region(valdaza_region region)
        {
            this._region            = region;                       
            this._leftOffset        = NoOffset;
            this._topOffset         = NoOffset;            
            this._colSpan            = 1;
            this._rowSpan            = 1;
            this._rowStart           = true;
            this._rowEnd             = true;
        }

        /// <summary>
        /// Element-backed form: _region stays null, so GetName, GetWidth and GetHeight call the
        /// element and need elt to be non-null, while background colour and style class return
        /// empty strings.
        /// </summary>
        public                  Region(ValdazaRenderElement elt, int align)
        {
            this._elt               = elt;          
            this._leftOffset        = NoOffset;
            this._topOffset         = NoOffset;            
            this._colSpan           = 1;
            this._rowSpan           = 1;
            this._rowStart          = true;
            this._rowEnd            = true;
            this._align             = align;
        }

        public int Align
        {
            get
            {
                return 0;
            }
        }

        public int ZIndex
        {
            get
            {
                return 0;
            }
        }

        public String GetBackgroundColor(ProgEvalContext ctx)
        {
            return this._region != null ? _region.GetBgColor(ctx) : "";
        }

        public String GetStyleClass(ProgEvalContext ctx)
        {
            return this._region != null ? _region.GetStyleClass(ctx) : "";
        }

        public String GetName(ProgEvalContext ctx)
        {
            return this._region != null ? this._region.GetNameOrId(ctx) : this._elt.GetNameOrId(ctx);
        }

        public String GetWidth(ProgEvalContext ctx)
        {
            return this._region != null ? this._region.GetWidth(ctx) : _elt.GetWidth(ctx);
        }

        /// <summary>
        /// Without a region this returns true, so element-backed regions always stretch.
        /// </summary>
        public bool GetStretch(ProgEvalContext ctx)
        {
            return this._region == null || this._region.GetStretch(ctx);
        }

        public String GetHeight(ProgEvalContext ctx)
        {
            return this._region != null ? this._region.GetHeight(ctx) :_elt.GetHeight(ctx);
        }


        public int Render()
        {
            return 0;
        }

        /// <summary>
        /// Each constructor sets only one of the two backing objects; the other stays null.
        /// </summary>
        public valdaza_region RegionAcc
        {
            get
            {
                return this._region;
            }
        }

        public ValdazaRenderElement RenderElement
        {
            get
            {
                return this._elt;
            }
        }

        /// <summary>
        /// The placement values below are plain fields with no range checks. A new region starts
        /// with no offsets, a span of 1 in both directions and both row flags true.
        /// </summary>
        public int LeftOffset
        {
            get
            {
                return this._leftOffset;
            }
            set
            {
                this._leftOffset = value;
            }
        }

        public int TopOffset
        {
            get
            {
                return this._topOffset;
            }
            set
            {
                this._topOffset = value;
            }
        }

        public int ColSpan
        {
            get
            {
                return this._colSpan;
            }
            set
            {
                this._colSpan = value;
            }
        }

        public int RowSpan
        {
            get
            {
                return this._rowSpan;
            }
            set
            {
                this._rowSpan = value;
            }
        }

        public bool RowStart
        {
            get
            {
                return this._rowStart;
            }
            set
            {
                this._rowStart = value;
            }
        }

        public bool RowEnd
        {
            get
            {
                return this._rowEnd;
            }
            set
            {
                this._rowEnd = value;
            }
        }

    }

}
