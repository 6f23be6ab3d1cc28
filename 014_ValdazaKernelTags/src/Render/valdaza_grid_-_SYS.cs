/*
 * Declares the attributes of a list-like render tag and stores their values, with valdaza_grid as
 * its only concrete tag, "grid". Six attributes are parsed into expressions when set, compiled in
 * two phases and evaluated per render through getters that take an evaluation context. The
 * remaining attributes stay as plain strings or boxed booleans read without a context. When
 * rendering without a device element, ListHelper builds the list data and drives the row, header,
 * footer and cell callbacks on this object through ListHelper.ListRenderer. Of those callbacks,
 * only RenderCell does work: it renders a cell's nested element.
 */
using System;
using System.ComponentModel;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Ubiquis.Desktop.Design;

using Sage.Shared.Core;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Render.Helpers;

namespace Valdaza.Kernel.Tags.Render
{
	///<summary/>
    public class valdaza_listBase : ValdazaRenderChainedElement, ListHelper.ListRenderer {

        ///<summary/>
		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public new class Factory : ValdazaRenderChainedElement.Factory {
		    /// <summary>
		    /// Each field describes one tag attribute and is filled once in the constructor. It
		    /// pairs a property name with the attribute name used in markup, a value domain and,
		    /// for the first six only, an expression mode.
		    /// </summary>
		    public readonly UbiValdazaProperty  DefaultValueProperty;
		    public readonly UbiValdazaProperty  RowBeginActionProperty;
		    public readonly UbiValdazaProperty  RowEndActionProperty;
		    /// <summary>
		    /// Backs the "hasHeader" markup attribute (see the constructor), not a "forceHeader"
		    /// one.
		    /// </summary>
		    public readonly UbiValdazaProperty  ForceHeaderProperty;
		    public readonly UbiValdazaProperty  FirstIndexProperty;
		    public readonly UbiValdazaProperty  LastIndexProperty;
		    public readonly UbiValdazaProperty  CurrentPageProperty;
		    public readonly UbiValdazaProperty  RowsProperty;
		    public readonly UbiValdazaProperty  CellSpacingProperty;
		    public readonly UbiValdazaProperty  CellPaddingProperty;
		    public readonly UbiValdazaProperty  BorderProperty;
		    public readonly UbiValdazaProperty  BorderColorProperty;
		    public readonly UbiValdazaProperty  AlternateRowClassProperty;
		    public readonly UbiValdazaProperty  HeadingClassProperty;
		    public readonly UbiValdazaProperty  FooterClassProperty;
		    public readonly UbiValdazaProperty  DefaultValueColorProperty;
		    public readonly UbiValdazaProperty  DefaultValueBgColorProperty;
		    /// <summary>
		    /// ExactWidth, DisplayScroll and NoState use the boolean domain. The element keeps them
		    /// as boxed objects, so an unset value stays null and its getter reads it as false.
		    /// </summary>
		    public readonly UbiValdazaProperty  ExactWidthProperty;
		    public readonly UbiValdazaProperty  LineHeightProperty;
		    public readonly UbiValdazaProperty  DisplayScrollProperty;
            /// <summary>
            /// The last descriptor, for "noState", which is boolean like the two above it.
            /// </summary>
            public readonly UbiValdazaProperty  NoStateProperty;

			///<summary/>
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp):base(name,valdazaTagName, valdazaTagPrefix, tp){
			    // DefaultValue uses PREDICATE mode. Its setter parses the text with
			    // ValdazaElement.Parse, and GetDefaultValue evaluates it as a string against the
			    // render context.
			    DefaultValueProperty            = new UbiValdazaProperty(this, "defaultValue",          "defaultValue",         UbiString.DefaultDomain                     , ValdazaExpressionModeEnum.PREDICATE);
			    // The two row actions use STATEMENT mode instead. Their setters cast the parsed
			    // result to UbiExpression, so text that does not parse to an expression throws
			    // InvalidCastException on assignment.
			    RowBeginActionProperty          = new UbiValdazaProperty(this, "rowBeginAction",        "rowBeginAction",       UbiString.DefaultDomain                     , ValdazaExpressionModeEnum.STATEMENT);
			    RowEndActionProperty            = new UbiValdazaProperty(this, "rowEndAction",          "rowEndAction",         UbiString.DefaultDomain                     , ValdazaExpressionModeEnum.STATEMENT);
			    // The property name and the markup attribute name differ here ("forceHeader"
			    // against "hasHeader"), so changing either one does not change the other. When the
			    // attribute is absent, GetForceHeader returns true, meaning a header is forced by
			    // default.
			    ForceHeaderProperty             = new UbiValdazaProperty(this, "forceHeader",           "hasHeader",            UbiString.DefaultDomain                     , ValdazaExpressionModeEnum.PREDICATE);
			    // FirstIndex and LastIndex are predicates evaluated to strings. IsIntBound is true
			    // only when FirstIndex has an initial value, so setting "firstIndex" alone
			    // switches that flag on.
			    FirstIndexProperty              = new UbiValdazaProperty(this, "firstIndex",            "firstIndex",           UbiString.DefaultDomain                     , ValdazaExpressionModeEnum.PREDICATE);
			    LastIndexProperty               = new UbiValdazaProperty(this, "lastIndex",             "lastIndex",            UbiString.DefaultDomain                     , ValdazaExpressionModeEnum.PREDICATE);
			    // From here on, no expression mode is given. These attributes are stored exactly
			    // as set, returned by context-free getters and never compiled or visited by
			    // operation propagation.
			    CurrentPageProperty             = new UbiValdazaProperty(this, "currentPage",           "currentPage",          UbiString.DefaultDomain);
			    RowsProperty                    = new UbiValdazaProperty(this, "rows",                  "rows",                 UbiString.DefaultDomain);
			    // The markup names "cellspacing" and "cellpadding" are lowercase, unlike their
			    // property names.
			    CellSpacingProperty             = new UbiValdazaProperty(this, "cellSpacing",           "cellspacing",          UbiString.DefaultDomain);
			    CellPaddingProperty             = new UbiValdazaProperty(this, "cellPadding",           "cellpadding",          UbiString.DefaultDomain);
			    BorderProperty                  = new UbiValdazaProperty(this, "border",                "border",               UbiString.DefaultDomain);
			    BorderColorProperty             = new UbiValdazaProperty(this, "borderColor",           "borderColor",          UbiString.DefaultDomain);
			    AlternateRowClassProperty       = new UbiValdazaProperty(this, "alternateRowClass",     "alternateRowClass",    UbiString.DefaultDomain);
			    HeadingClassProperty            = new UbiValdazaProperty(this, "headingClass",          "headingClass",         UbiString.DefaultDomain);
			    FooterClassProperty             = new UbiValdazaProperty(this, "footerClass",           "footerClass",          UbiString.DefaultDomain);
			    DefaultValueColorProperty       = new UbiValdazaProperty(this, "defaultValueColor",     "defaultValueColor",    UbiString.DefaultDomain);
			    DefaultValueBgColorProperty     = new UbiValdazaProperty(this, "defaultValueBgColor",   "defaultValueBgColor",  UbiString.DefaultDomain);
			    // Stored as a plain object rather than a parsed expression. GetExactWidth unboxes
			    // it with UbiBoolean.Unbox, so a non-null value has to be something that unboxes
			    // to a boolean.
			    ExactWidthProperty              = new UbiValdazaProperty(this, "exactWidth",            "exactWidth",           UbiBoolean.DefaultDomain);
			    LineHeightProperty              = new UbiValdazaProperty(this, "lineHeight",            "lineHeight",           UbiString.DefaultDomain);
			    DisplayScrollProperty           = new UbiValdazaProperty(this, "displayScroll",         "displayScroll",        UbiBoolean.DefaultDomain);
			    NoStateProperty                 = new UbiValdazaProperty(this, "noState",               "noState",              UbiBoolean.DefaultDomain);
            }
            /// <summary>
            /// Marks the factory as abstract. Paired with CreateObject throwing, this factory
            /// cannot create a list itself, so a concrete tag must override both members, as
            /// valdaza_grid.Factory does.
            /// </summary>
            public override bool IsAbstract         { get { return true;  } } 
            public override bool IsEditEnabled      { get { return false; } }
            /// <summary>
            /// Any request to instantiate through this factory fails with UbiException instead of
            /// returning an object.
            /// </summary>
            public override UbiSerializableObject CreateObject(object parent) { throw new UbiException(" class"); }
		}

		///<summary/>
		public static Factory FACTORY = new Factory("valdaza_listBase", "", "valdaza-render", typeof(valdaza_listBase));
		///<summary/>
		public valdaza_listBase(Factory factory, object parent):base(factory, parent){}

        ///<summary/>
        private valdaza_navigator _navigator;
        ///<summary/>
        private object _defaultValue;
        ///<summary/>
        private UbiExpression _rowBeginAction;
        ///<summary/>
        private UbiExpression _rowEndAction;
        ///<summary/>
        private object _forceHeader;
        ///<summary/>
        private object _firstIndex;
        ///<summary/>
        private object _lastIndex;
        ///<summary/>
        private string _currentPage;
        ///<summary/>
        private string _rows;
        ///<summary/>
        private string _cellSpacing;
        ///<summary/>
        private string _cellPadding;
        ///<summary/>
        private string _border;
        ///<summary/>
        private string _borderColor;
        ///<summary/>
        private string _alternateRowClass;
        ///<summary/>
        private string _headingClass;
        ///<summary/>
        private string _footerClass;
        ///<summary/>
        private string _defaultValueColor;
        ///<summary/>
        private string _defaultValueBgColor;
        ///<summary/>
        private object _exactWidth = null;
        ///<summary/>
        private string _lineHeight;
        ///<summary/>
        private object _displayScroll = null;
        ///<summary/>
        private object _noState = null;

        //---------------------------
        #region Properties
        //---------------------------

        ///<summary/>
		[Category("BaseParameter")]
		public string DefaultValue                  { get { return Format(_defaultValue);           } set { _defaultValue           = ValdazaElement.Parse(value);      } }
		///<summary/>
		[Category("Scripting")]
        public string RowBeginAction                { get { return Format(_rowBeginAction);         } set { _rowBeginAction         = (UbiExpression)ValdazaElement.Parse(value); } }
		///<summary/>
		[Category("Scripting")]
        public string RowEndAction                  { get { return Format(_rowEndAction);           } set { _rowEndAction           = (UbiExpression)ValdazaElement.Parse(value); } }
		///<summary/>
		[Category("BaseParameter"), TypeConverter(typeof(UbiBooleanConverter))]
        public string ForceHeader                   { get { return Format(_forceHeader);            } set { _forceHeader            = ValdazaElement.Parse(value);      } }
        ///<summary/>
		[Category("BaseParameter")]
        public string FirstIndex                    { get { return Format(_firstIndex);             } set { _firstIndex             = ValdazaElement.Parse(value);      } }
		///<summary/>
		[Category("BaseParameter")]
        public string LastIndex                     { get { return Format(_lastIndex);              } set { _lastIndex              = ValdazaElement.Parse(value);      } }
		///<summary/>
		[Category("BaseParameter")]
        public string CurrentPage                   { get { return _currentPage;                    } set { _currentPage            = value;                        } }
		///<summary/>
		[Category("BaseParameter")]
        public string Rows                          { get { return _rows;                           } set { _rows                   = value;                        } } 
		///<summary/>
		[Category("Format")]
        public string CellSpacing                   { get { return _cellSpacing;                    } set { _cellSpacing            = value;                        } }
		///<summary/>
		[Category("Format")]
        public string CellPadding                   { get { return _cellPadding;                    } set { _cellPadding            = value;                        } }
		///<summary/>
		[Category("Format")]
        public string Border                        { get { return _border;                         } set { _border                 = value;                        } }
		///<summary/>
		[Category("Format"), Editor(typeof(UbiColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string BorderColor                   { get { return _borderColor;                    } set { _borderColor            = value;                        } }
		///<summary/>
		[Category("Style")]
        public string AlternateRowClass             { get { return _alternateRowClass;              } set { _alternateRowClass      = value;                        } }
		///<summary/>
		[Category("Style")]
        public string HeadingClass                  { get { return _headingClass;                   } set { _headingClass           = value;                        } }
		///<summary/>
		[Category("Style")]
        public string FooterClass                   { get { return _footerClass;                    } set { _footerClass            = value;                        } }
		///<summary/>
		[Category("Format"), Editor(typeof(UbiColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string DefaultValueColor             { get { return _defaultValueColor;              } set { _defaultValueColor      = value;                        } }
		///<summary/>
		[Category("Format"), Editor(typeof(UbiColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string DefaultValueBgColor           { get { return _defaultValueBgColor;            } set { _defaultValueBgColor    = value;                        } }
		///<summary/>
		[Category("BaseParameter"), TypeConverter(typeof(UbiBooleanConverter))]
        public object ExactWidth                    { get { return _exactWidth;                     } set { _exactWidth             = value;                        } }
		///<summary/>
		[Category("BaseParameter")]
        public string LineHeight                    { get { return _lineHeight;                     } set { _lineHeight             = value;                        } }
		///<summary/>
		[Category("BaseParameter"), TypeConverter(typeof(UbiBooleanConverter))]
        public object DisplayScroll                 { get { return _displayScroll;                  } set { _displayScroll          = value;                        } }
        ///<summary/>
		[Category("BaseParameter"), TypeConverter(typeof(UbiBooleanConverter))]
        public object NoState                       { get { return _noState;                        } set { _noState                = value;                        } }
        #endregion Properties


        //-----------------------------
        #region Specific getters
        //-----------------------------

        ///<summary/>
        public string   GetDefaultValue(ProgEvalContext evalCtx)            { return ValdazaElement.GetStringValue(_defaultValue, evalCtx);  }
        ///<summary/>
        public string   GetRowBeginAction(ProgEvalContext evalCtx)          { return ValdazaElement.GetStringValue(_rowBeginAction, evalCtx); }
        ///<summary/>
        public string   GetRowEndAction(ProgEvalContext evalCtx)            { return ValdazaElement.GetStringValue(_rowEndAction, evalCtx);  }
        ///<summary/>
        public bool     GetForceHeader(ProgEvalContext evalCtx)             { if(_forceHeader == null) return true; return ValdazaElement.GetBooleanValue(_forceHeader, evalCtx);  }
        ///<summary/>
        public string   GetFirstIndex(ProgEvalContext evalCtx)              { return ValdazaElement.GetStringValue(_firstIndex, evalCtx);  }
        ///<summary/>
        public string   GetLastIndex(ProgEvalContext evalCtx)               { return ValdazaElement.GetStringValue(_lastIndex, evalCtx);  }
        ///<summary/>
        public string   GetCurrentPage()                                    { return _currentPage;  }
        ///<summary/>
        public string   GetRows()                                           { return _rows;  }
        ///<summary/>
        public string   GetCellSpacing()                                    { return _cellSpacing;  }
        ///<summary/>
        public string   GetCellPadding()                                    { return _cellPadding;  }
        ///<summary/>
        public string   GetBorder()                                         { return _border;  }
        ///<summary/>
        public string   GetBorderColor()                                    { return _borderColor;  }
        ///<summary/>
        public string   GetAlternateRowClass()                              { return _alternateRowClass;  }
        ///<summary/>
        public string   GetHeadingClass()                                   { return _headingClass;  }
        ///<summary/>
        public string   GetFooterClass()                                    { return _footerClass;  }
        ///<summary/>
        public string   GetDefaultValueColor()                              { return _defaultValueColor;  }
        ///<summary/>
        public string   GetDefaultValueBgColor()                            { return _defaultValueBgColor;  }
        ///<summary/>
        public bool     GetExactWidth()                                     { if(_exactWidth == null) return false;  return UbiBoolean.Unbox(_exactWidth); }
        ///<summary/>
        public string   GetLineHeight()                                     { return _lineHeight;  }
        ///<summary/>
        public bool     GetDisplayScroll()                                  { if(_displayScroll == null) return false; return UbiBoolean.Unbox(_displayScroll); }
        ///<summary/>
        public bool     GetNoState()                                        { if(_noState == null) return false; return UbiBoolean.Unbox(_noState); }
        #endregion specific getters  

		//-----------------------------
		#region Compilation / Propagation
		//-----------------------------

		///<summary/>		
        protected override void CompileExpression(ProgCompileContext compileContext){
			// The base compiles first, then each of the four predicate attributes is replaced by
			// the result of ValdazaElement.Compile. The first argument names the attribute as
			// class@attribute, which gives each compilation a distinct label.
			base.CompileExpression(compileContext);
			// Reassigning the field matters: the getters and PropagateOperationToExpression read
			// the same field, so they then see the compiled form rather than the parsed one.
			_defaultValue      = ValdazaElement.Compile("valdaza_listBase@defaultValue", _defaultValue, compileContext);
            _forceHeader       = ValdazaElement.Compile("valdaza_listBase@forceHeader", _forceHeader, compileContext);
            _firstIndex        = ValdazaElement.Compile("valdaza_listBase@firstIndex", _firstIndex, compileContext);
            // LastIndex is the last attribute compiled in this phase. The row actions are left for
            // CompileExpressionAfterThis.
            _lastIndex         = ValdazaElement.Compile("valdaza_listBase@lastIndex", _lastIndex, compileContext);
		}
		///<summary/>		
		public override void CompileExpressionAfterThis(ProgCompileContext compileContext) {
			// The two STATEMENT-mode row actions are compiled in this later phase, after the
			// base's own CompileExpressionAfterThis, rather than with the predicates in
			// CompileExpression.
			base.CompileExpressionAfterThis(compileContext);
            // The cast back to UbiExpression keeps the field's type. It holds only while Compile
            // returns an UbiExpression for an expression input, and any other result throws
            // InvalidCastException.
            _rowBeginAction    = (UbiExpression)ValdazaElement.Compile("valdaza_listBase@rowBeginAction", _rowBeginAction, compileContext);
            _rowEndAction      = (UbiExpression)ValdazaElement.Compile("valdaza_listBase@rowEndAction", _rowEndAction, compileContext);
		}
		///<summary/>		
		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter) {
			// The && chain short-circuits. As soon as the base or any ApplyTo returns false, the
			// remaining expressions are skipped and false is returned, so the visiting order
			// (base, defaultValue, rowBeginAction, rowEndAction, forceHeader, firstIndex,
			// lastIndex) decides which ones an operation still reaches.
			bool result = true;
			result = result && base.PropagateOperationToExpression(operation, parameter);
			// ValdazaElement.GetExpression unwraps each stored value before the operation sees it.
			// Only the six expression attributes are visited, and the plain string and boolean
			// attributes are never passed to an operation.
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_defaultValue),    parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_rowBeginAction),    parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_rowEndAction),    parameter);
            // forceHeader, firstIndex and lastIndex are propagated after the row actions, although
            // they were compiled before them.
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_forceHeader),     parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_firstIndex),      parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_lastIndex),       parameter);
			// Returns true only when the base and all six ApplyTo calls succeeded.
			return result;
		}
		#endregion Propagation

		//---------------------------
		#region Accessors
		//---------------------------
		///<summary>
        /// Returns the navigator
        ///</summary>
        public valdaza_navigator Navigator { get { return _navigator; } set { _navigator = value; } }		

       
        ///<summary/>
		public static string GetSecondaryKey(ProgEvalContext ctx, UbiDatasource dataSource) 
        { 
	        // The as cast yields null for any datasource that is not an UbiCollection, and also
	        // for a null dataSource. Both cases fall through to the empty string, and the
	        // evaluation context is not consulted.
	        UbiCollection locCol = dataSource as UbiCollection;
	
	        if (locCol != null)
            { 
                // Prepending "" turns the result of HashCode2 into its string form. The key
                // therefore depends only on the collection instance's HashCode2 value.
                return"" + locCol.HashCode2();
	        }
		
	        // Any non-collection or null datasource gets an empty key, so all such sources share
	        // the same key.
	        return "";
        }

        ///<summary/>
        public bool IsIntBound {get { return ValdazaElement.GetInitialValue(_firstIndex) != null; }}

        ///<summary/>
        public object RowBeginActionObject  { get { return _rowBeginAction;    } }
        ///<summary/>
        public object RowEndActionObject    { get { return _rowEndAction;      } }
        
        ///<summary>
        /// Returns the sub-resource type.
        ///</summary>
        public override string SubResourceType { get { return ValdazaResourceStrings.LIST_RESOURCE; } }

        ///<summary>
        /// Returns 'true', if the 'ForceHeader' attribute is set to 'true'. It returns 'false' otherwise.
        ///</summary>
        public bool IsForceHeader(ProgEvalContext ctx) { return GetForceHeader(ctx); }
		#endregion



		//--------------------------
		#region Rendering
		//--------------------------
		
		///<summary/>
        public override bool isIgnoreChildAtDesignTime() { return false; }


        ///<summary/>
		public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange){

			// When a device element is supplied, rendering is left entirely to the base class and
			// none of the list callbacks below are used.
			if (elm != null){				
				return base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
			} else {
				// Without a device element, ListHelper.InitListData prepares the list state for
				// this element, passing true. RenderList then receives this object in two argument
				// positions along with the same data and flag, and it calls back into the
				// ListRenderer methods below.
				ListHelper.ListData data = ListHelper.InitListData(ctx, this, true);				
				// The callbacks this drives are mostly empty on this class: list, row,
				// default-row, header and footer hooks write nothing, and only RenderCell produces
				// output.
				ListHelper.RenderList(this, ctx, this, true, data);
				// Continue is returned once the list has been rendered, whatever RenderList did,
				// so the caller carries on as usual.
				return ValdazaRenderResult.Continue;
			}
		}

        ///<summary/>
        public void RenderListStart(RenderingContext ctx, ListHelper.ListData data) {
        }

        ///<summary/>
        public void RenderListEnd(RenderingContext ctx, ListHelper.ListData data) {
        }

        ///<summary/>
        public void RenderDefaultRow(RenderingContext ctx, ListHelper.ListData data){
        }

        ///<summary/>
        public void RenderRowStart(RenderingContext ctx, ListHelper.RowData rowData, ListHelper.ListData data) {
        }

        ///<summary/>
        public void RenderRowEnd(RenderingContext ctx, ListHelper.RowData rowData, ListHelper.ListData data) {
        }

        ///<summary/>
        public void RenderCell(RenderingContext ctx, ListHelper.RowData rowData, ListHelper.CellData cellData, ListHelper.ListData data) {
            // A cell without a nested element renders nothing. Otherwise the render engine renders
            // that element with false for the first flag, null for both containers and false for
            // the last flag.
            if (cellData.nextedElement != null ){
                // The nested element is rendered through the context's RenderEngine rather than
                // directly, so its own BeginRender and children go through the normal render path.
                ctx.RenderEngine.RenderElement(ctx, cellData.nextedElement, false, null, null, false);
            }
        }

        ///<summary/>
        public void RenderHeadersStart(RenderingContext ctx, ListHelper.ListData data) {
        }

        ///<summary/>
        public void RenderHeadersCell(RenderingContext ctx, ListHelper.CellData cellData, ListHelper.ListData data) {
        }

        ///<summary/>
        public void RenderHeadersEnd(RenderingContext ctx, ListHelper.ListData data) {
        }

        ///<summary/>
        public void RenderFootersStart(RenderingContext ctx, ListHelper.ListData data) {
        }

        ///<summary/>
        public void RenderFootersCell(RenderingContext ctx, ListHelper.CellData cellData, ListHelper.ListData data) {
        }

        ///<summary/>
        public void RenderFootersEnd(RenderingContext ctx, ListHelper.ListData data) {
        }

        ///<summary/>
        public override bool DirectRefresh() {return true;}
		#endregion Rendering

    }


    ///<summary>
    /// Represents a single grid for the SageGX Engine.
    ///</summary>
    public sealed class valdaza_grid : valdaza_listBase {

        ///<summary/>
        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public new class Factory : valdaza_listBase.Factory {
            ///<summary/>
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp):base(name, valdazaTagName, valdazaTagPrefix, tp){}
            ///<summary/>
            public override UbiSerializableObject CreateObject(object parent) { return new valdaza_grid(parent); }

            ///<summary/>
            public override bool IsEditEnabled    { get { return false; } }
            ///<summary/>
            public override bool IsAbstract       { get { return false; } } 
		}

	    ///<summary/>
	    public static Factory FACTORY = new Factory("valdaza_grid", "grid", "valdaza-render", typeof(valdaza_grid));

        ///<summary/>
        public valdaza_grid(object parent):base(FACTORY, parent){}


        //---------------------------
		#region PropagateOperationToExpression  
		//---------------------------

		///<summary/>		
		protected override void CompileExpression(ProgCompileContext compileContext){
			// The grid stores no expressions beyond those of valdaza_listBase. Compiling here runs
			// the list's two phases unchanged.
			base.CompileExpression(compileContext);
		}
		///<summary/>		
		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter) {
			// Starts from true so that further expressions could be chained with && after the base
			// call, as valdaza_listBase does for its six attributes.
			bool result = true;
			// The base visits the inherited list expressions in its fixed order and stops at the
			// first failure.
			result = result && base.PropagateOperationToExpression(operation, parameter);
			// The grid's answer is exactly the base's, since it adds nothing to visit.
			return result;
		}
		#endregion PropagateOperationToExpression
    }
}
