/*
 * Abstract base for resources that refer to a style resource and push it into the rendering style
 * context. The styleResource value is either a style element or a value that evaluates to a style
 * name. An element is compiled directly; a name is looked up among the compile context's style
 * resources and, when requested, replaced by the session's current variant before compiling.
 * BeginRender and BeginRefresh resolve the style with the variant step enabled and add it to the
 * "StyleContext" extender when one is present. Concrete subclasses supply their own factories,
 * since this one refuses to create instances.
 */
using System;
using System.ComponentModel;

using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Render;

using Valdaza.Kernel.Core.Server;

using Valdaza.Kernel.Tags.Style.Helpers;
using Ubiquis.Kernel.Core;

namespace Valdaza.Kernel.Tags.Style
{
    public abstract class ValdazaStyleContainerResource : ValdazaResource
    {
        public static Factory FACTORY = new Factory("ValdazaStyleContainerResource", "", "", typeof(ValdazaStyleContainerResource));

        public class Factory : ValdazaResource.Factory
        {
            /// <summary>
            /// The element's property is named "styleResource" while the tag attribute is the
            /// lowercase "styleresource".
            /// </summary>
            private readonly UbiValdazaProperty _styleResourceProperty;

            internal Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp) 
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                _styleResourceProperty = new UbiValdazaProperty(this, "styleResource", "styleresource", UbiString.DefaultDomain);
            }

            public override bool IsAbstract
            {
                get { return true; }
            }

            /// <summary>
            /// méthode à surcharger afin de fabriquer les instances de l'objet
            /// </summary>
            /// <param name="parent">pointeur vers le parent</param>
            /// <returns>instance de l'objet</returns>
            public override UbiSerializableObject CreateObject(object parent)
            {
                // The abstract factory has no concrete type to build, so any request for an
                // instance fails with UbiException.
                throw new UbiException("cannot alloc instance of an abstract class");
            }
        }

        private String _styleResource;

        #region properties

        [Category("Style")]
        [ReadOnly(true)]
        public String StyleResource
        {
            get { return _styleResource; }
            set { _styleResource = value; }
        }

        /// <summary>
        /// Returns the raw attribute string without evaluating it; the context argument is not
        /// used.
        /// </summary>
        public string GetStyleResource(ProgEvalContext evalCtx)
        {
            return _styleResource;
        }

        public ValdazaElement GetStyleResource(ProgEvalContext pEvalCtx, bool isoleBest)
        {
            return GetStyleResource(pEvalCtx, isoleBest, _styleResource);
        }

        /// <summary>
        /// A ValdazaElement passed in is compiled and returned as is, skipping both the name lookup
        /// and the variant step. Any other value is evaluated to a string name and looked up as a
        /// style resource; with isoleBest set, the session's current variant replaces the resource
        /// found. A null result is returned without compiling.
        /// </summary>
        public static ValdazaElement GetStyleResource(ProgEvalContext pEvalCtx, bool isoleBest, object style)
        {
            ValdazaElement style2;
            if (style is ValdazaElement)
            {
                style2 = (ValdazaElement)style;
                style2.Compile(pEvalCtx.CompileContext, false);
                return style2;
            }

            string resName = ValdazaElement.GetStringValue(style, pEvalCtx);
            ValdazaResource resource = pEvalCtx.CompileContext.GetResource(ValdazaResourceStrings.STYLE_RESOURCE, resName);
            ValdazaResource finalResource = resource;
            if(isoleBest)
                finalResource = (ValdazaResource) ValdazaSession.GetCurrentVariant(pEvalCtx.Session, resource); 
            if(finalResource != null)
                ((ValdazaElement)finalResource).Compile(pEvalCtx.CompileContext, false);
            return finalResource;
        }

        #endregion

        #region style support

        /// <summary>
        /// Rendering always asks for the session variant, so the style registered follows the
        /// current variant.
        /// </summary>
        public ValdazaElement GetStyleResource(RenderingContext ctx)
        {
            return GetStyleResource(ctx.EvalContext, true);
        }

        /// <summary>
        /// Unlike GetStyleResource(ProgEvalContext), this evaluates the stored value in the context
        /// instead of returning it raw.
        /// </summary>
        public string GetStyleResourceName(ProgEvalContext ctx)
        {
            return ValdazaElement.GetStringValue(_styleResource, ctx);
        }

        #endregion

        #region ctor

        public ValdazaStyleContainerResource(Factory factory, object parent)
            :   base(factory, parent)
        {

        }

        #endregion

        #region compile

        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }

        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool ret = true;

            ret = ret && base.PropagateOperationToExpression(operation, parameter);

            return ret;
        }

        #endregion

        #region rendering

        public override  ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange)
        {
            // Without a "StyleContext" extender on the rendering context, no style is registered
            // and rendering goes straight on to the base class.
            ValdazaStyleContext styleCtx = (ValdazaStyleContext)ctx.GetExtender("StyleContext");
            if (styleCtx != null)
            {
                ValdazaStyle style = (ValdazaStyle)GetStyleResource(ctx);
                // When no style resolves, design mode falls back to the style resource named
                // "default"; outside design mode nothing is added.
                if (style != null)
                    styleCtx.AddStyleResource(style);
                else if(UbiCore.IsDesignMode)
                {
                    style = (ValdazaStyle)GetStyleResource(ctx.EvalContext, true, "default"); 
                    styleCtx.AddStyleResource(style);
                }
            }
            return base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
        }

        public override ValdazaRenderElement BeginRefresh(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool firstRefresh)
        {
            // On the first refresh this element is returned at once: no style is added and
            // base.BeginRefresh is not called.
            if (firstRefresh)
                return this;

            ValdazaStyleContext styleCtx = (ValdazaStyleContext)ctx.GetExtender("StyleContext");
            // Refresh adds the resolved style again but has no design-mode fallback to "default".
            if (styleCtx != null)
            {
                ValdazaStyle style = (ValdazaStyle)GetStyleResource(ctx);
                if (style != null)
                    styleCtx.AddStyleResource(style);
            }

            return base.BeginRefresh(ctx, elm, hostControl, parentHostContainer, firstRefresh);
        }

        public override ValdazaRenderElement EndRefresh(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool firstRefresh)
        {
            // Only delegates to the base class.
            return base.EndRefresh(ctx, elm, hostControl, parentHostContainer, firstRefresh);
        }

        #endregion
    }
}
