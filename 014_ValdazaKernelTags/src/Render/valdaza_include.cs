/*
 * Renders another page resource in place of an include tag, where SubResourceType names the page
 * resource kind. BeginRender fetches the referenced page and follows one of three paths. If no
 * page is found, it throws when a name was given and otherwise renders nothing. If a sub-device is
 * set, it renders the page under that device. Otherwise it renders the page either as an element
 * inside the parent container or as the main resource, depending on the include mode. BeginRefresh
 * and EndRefresh either forward to the included page in standard mode or re-run rendering. The
 * three extra fields are stored raw and never compiled.
 */
using System;
using System.ComponentModel;
using Sage.Shared.Core;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Ubiquis.Desktop.Design;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Enum;

namespace Valdaza.Kernel.Tags.Render
{
	/// <summary>
	/// 	Include class
	/// </summary>
	public sealed class valdaza_include : ValdazaRenderChainedElement
	{
		
		/// <summary>
		/// A shared factory passed to the base by every instance. It names the include tag under
		/// the same render prefix used by other elements.
		/// </summary>
		public static valdaza_include.Factory FACTORY = new valdaza_include.Factory(
			"valdaza_include",						// valdaza_include class name
			"include",							// tag name
			"valdaza-render",						// tag prefix
			typeof(valdaza_include)				// type
			);
		
		/// <summary>
		/// Holds a raw value that GetDesignTimeApplyFilter unboxes as a boolean. It is hidden from
		/// the property grid.
		/// </summary>
		private object _designTimeApplyFilter;

		private string _subDevice;

		/// <summary>
		/// Null means no mode was chosen; GetIncludeMode maps that to STANDARD.
		/// </summary>
		private ValdazaIncludeModeEnum? _includeMode;

		public valdaza_include(object parent) : base(FACTORY, parent)
		{
		}

		#region properties
		/// <summary>Accessor for designTimeApplyFilter parameter</summary>
		[Browsable(false), Category("Design"), TypeConverter(typeof(UbiBooleanConverter))]
		public object DesignTimeApplyFilter {
			get{ return _designTimeApplyFilter;}
			set{ _designTimeApplyFilter = value;}
		}
		/// <summary>Accessor for designTimeApplyFilter parameter</summary>
		public bool GetDesignTimeApplyFilter()
		{
			// An unset filter reads as false instead of being passed to UbiBoolean.Unbox.
			if( _designTimeApplyFilter == null)
			{
				return false; 
			}
			return UbiBoolean.Unbox( _designTimeApplyFilter);
		}

		//subDevice: string
		[Browsable(false)]
        public string SubDevice
        {
            get
            {
                return _subDevice;
            }
            set
            {
                _subDevice = value;
            }
        }

		//mode: enum IncludeMode
		[Browsable(false)]
        public ValdazaIncludeModeEnum? IncludeMode
        {
            get
            {
                return _includeMode;
            }
            set
            {
                _includeMode = value;
            }
        }
        /// <summary>
        /// Callers such as BeginRender and the refresh methods use this method rather than the
        /// field, so a missing mode behaves as STANDARD.
        /// </summary>
        public ValdazaIncludeModeEnum? GetIncludeMode()
        {
            if (!_includeMode.HasValue)
            {
                return ValdazaIncludeModeEnum.STANDARD;
            }
            return _includeMode;
        }
		#endregion

		
		/// <summary>
		/// Only the base is compiled. _subDevice, _includeMode and _designTimeApplyFilter are plain
		/// values read directly and are not expressions.
		/// </summary>
		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			//invoke base
			base.CompileExpression(compileContext);
		}


		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool b = true;
			b = b && base.PropagateOperationToExpression(operation, parameter);
			return b;
		}

        #region render

        /// <summary>
        /// The included page is resolved from the rendering context on every call. Each branch
        /// below determines whether the base rendering runs before the page or after it.
        /// </summary>
        public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange)
        {
            valdaza_page s = (valdaza_page)GetResource(ctx);
            if (s == null)
            {
                // When the page is missing, the reference text decides the outcome. A real name
                // such as "home" raises ERR_PAGE_NOT_FOUND. An empty name or the literal text
                // "null" makes the include silently render nothing.
                string s2 = GetResourceSt(ctx.EvalContext);
                if (!String.IsNullOrEmpty(s2) && !s2.Equals("null"))
                {
                    throw new UbiException(UbiString.Format(RenderLocalizedStringsBase.ERR_PAGE_NOT_FOUND, GetResourceSt(ctx.EvalContext)));
                }
                return ValdazaRenderResult.OK;
            }
            if (!String.IsNullOrEmpty(_subDevice))
            {
                ValdazaSession session = ctx.Session;
                ValdazaConnector c = ctx.ValdazaConnector;
                // For "aspnet", the page renders in the current context with only the connector
                // device swapped. The finally block puts the previous device back even if
                // rendering throws.
                if (_subDevice.Equals("aspnet"))
                {
                    string oldDevice = c.Device;
                    c.Device = _subDevice;
                    ctx.DeviceName = _subDevice;
                    try
                    {
                        ctx.RenderEngine.RenderMainResource(ctx, s);
                    }
                    finally
                    {
                        c.Device = oldDevice;
                    }
                }
                else
                {
                    // Any other sub-device renders in a separate session context. The session
                    // context is pushed, the device caps are loaded, the sub-device context is
                    // initialised, and the page renders through that context's engine before the
                    // canvas is flushed to the connector and the connector is closed. Any failure
                    // is wrapped as "error while allocating subcontext". The finally block always
                    // clears SubRenderMode, restores the device and pops the context so the outer
                    // rendering can continue.
                    String str = c.Device;
                    session.PushContext();
                    try
                    {
                        session.LoadDeviceCaps(_subDevice);
                        session.InitSubDeviceContext(_subDevice);
                        RenderingContext renderingContext = session.RenderingContext;
                        c.Device = _subDevice;
                        c.SubRenderMode = true;
                        renderingContext.BeginRender();
                        renderingContext.RenderEngine.RenderMainResource(renderingContext, s);
                        renderingContext.EndRender();
                        renderingContext.Canvas.Flush(c);
                        c.Close();
                        c.Device = str;
                    }
                    catch (Exception e)
                    {
                        throw new UbiException(e, "error while allocating subcontext");
                    }
                    finally
                    {
                        c.SubRenderMode = false;
                        c.Device = str;
                        session.PopContext();
                    }
                }
                // In both sub-device cases, the base rendering runs after the page and its result
                // is returned.
                return base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
            }
            // Without a sub-device, the base rendering runs before the page and its result is
            // discarded, so this path always returns OK.
            base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
            // STANDARD renders the page as an element into parentHostContainer. Any other mode
            // renders it through RenderMainResource.
            if (GetIncludeMode() == ValdazaIncludeModeEnum.STANDARD)
            {
                ctx.RenderEngine.RenderElement(ctx, s, false, null, parentHostContainer, false);
            }
            else
            {
                ctx.RenderEngine.RenderMainResource(ctx, s);
            }
            return ValdazaRenderResult.OK;
        }

		public override ValdazaRenderResult EndRender(RenderingContext ctx,  DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer)
		{
			return base.EndRender(ctx, elm, hostControl, parentHostContainer);
		}

        public override string SubResourceType
        {
            get
            {
                return ValdazaResourceStrings.PAGE_RESOURCE;
            }
        }
        #endregion


        public override bool isIgnoreChildAtDesignTime()
        {
            return false;
        }

        /// <summary>
        /// Returning true reports that this element handles refreshes directly through BeginRefresh
        /// and EndRefresh.
        /// </summary>
        public override bool DirectRefresh()
        {
            return true;
        }

        /// <summary>
        /// Returns this when no host control is needed or on the first refresh. In STANDARD mode it
        /// forwards to the page and returns it, which is null if the page is missing. Otherwise it
        /// re-runs BeginRender with contextChange set to true and returns null.
        /// </summary>
        public override ValdazaRenderElement BeginRefresh(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool firstRefresh)
        {
            valdaza_page s = (valdaza_page)GetResource(ctx);
            if (!ctx.NeedHostControl())
            {
                return this;
            }
            if (firstRefresh)
            {
                return this;
            }
            if (GetIncludeMode() == ValdazaIncludeModeEnum.STANDARD)
            {
                if (s != null)
                {
                    s.BeginRefresh(ctx, elm, hostControl, parentHostContainer, firstRefresh);
                }
                return s;
            }
            else
            {
                BeginRender(ctx, elm, hostControl, parentHostContainer, true);
                return null;
            }
        }

        /// <summary>
        /// This mirrors BeginRefresh so that the Begin and End calls pair up. In non-standard
        /// modes, EndRender only runs the base.
        /// </summary>
        public override ValdazaRenderElement EndRefresh(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool firstRefresh)
        {
            valdaza_page s = (valdaza_page)GetResource(ctx);
            if (!ctx.NeedHostControl())
            {
                return this;
            }
            if (firstRefresh)
            {
                return this;
            }
            if (GetIncludeMode() == ValdazaIncludeModeEnum.STANDARD)
            {
                if (s != null)
                {
                    s.EndRefresh(ctx, elm, hostControl, parentHostContainer, firstRefresh);
                }
                return s;
            }
            else
            {
                EndRender(ctx, elm, hostControl, parentHostContainer);
                return null;
            }
        }

		/// <summary>
		///		valdaza_include class name factory
		/// </summary>
		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderChainedElement.Factory
		{
			/// <summary>
			/// Unlike the image browser's descriptors, these three descriptors are built without an
			/// expression mode argument.
			/// </summary>
			public readonly UbiValdazaProperty DesignTimeApplyFilterProperty;
			
			public readonly UbiValdazaProperty SubDeviceProperty;
            public readonly UbiValdazaProperty IncludeModeProperty;

			/// <summary>
			///     create factory
			/// </summary>
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				DesignTimeApplyFilterProperty = new UbiValdazaProperty(
					this,  
					"designTimeApplyFilter",					// name
					"designTimeApplyFilter",					// tag name
					UbiBoolean.DefaultDomain					// domain
					);
				SubDeviceProperty = new UbiValdazaProperty(
					this,
					"subDevice",                   // name
					"subDevice",                   // tag name
					UbiString.DefaultDomain        // domain
					);
				// The domain is derived from ValdazaIncludeModeEnum, so the attribute's allowed
				// values follow that enum's members.
				IncludeModeProperty = new UbiValdazaProperty(
					this,
					"includeMode",                   // name
					"includeMode",                   // tag name
					UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaIncludeModeEnum), true)        //domain
					);
			}
			
			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_include(parent);
			}
			
			#region properties
			/// <summary>
			/// Returns true, so this element reports edit as enabled.
			/// </summary>
			public override bool IsEditEnabled
			{
				get
				{
					return true;
				}
			}
			
			public override bool IsAbstract
			{
				get
				{
					return false;
				}
			}
			#endregion

		}
	}
}
