/*
 * Describes a layout region delimiter: an element holding a start tag and an end tag description,
 * plus a zone name, all kept as plain string attributes. At compile time CompileI reads these
 * strings and checks that the zone name and both tag types are present. It maps each tag type to a
 * small integer, parses the optional counts, and registers two delimiter descriptors on the parent
 * layout's BaseLayout, linking the end one back to the start one. The nested Factory declares the
 * serialized attributes and creates instances. The static FACTORY is what the constructor hands to
 * the base class.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.Resource;
using Ubiquis.Desktop.Design;
using System.ComponentModel;
using Sage.Shared.Core;



namespace Valdaza.Kernel.Tags.LayoutV2 
{
    public sealed class ValdazaRegionDelimiter : ValdazaElement {
        
#region Properties
        
        // declarer la variable privee
        private String _startTagRef; 
        
        // Declarer les getters et les setters
        [Category("Layout"), ReadOnly(true)]
        public String StartTagRef { get { return _startTagRef; } set { _startTagRef = value; } }
        /// <summary>
        /// Each Get* method here returns the raw stored string, unevaluated. CompileI reads the
        /// same fields through GetStringValue instead.
        /// </summary>
        public String GetStartTagRef() { return _startTagRef; }
        
        // declarer la variable privee
        private String _startTagType; 
        
        // Declarer les getters et les setters
        [ReadOnly(true), Category("Layout")]
        public String StartTagType { get { return _startTagType; } set { _startTagType = value; } }
        public String GetStartTagType() { return _startTagType; }
        
        // declarer la variable privee
        private String _startTagCount; 
        
        // Declarer les getters et les setters
        [ReadOnly(true), Category("Layout")]
        public String StartTagCount { get { return _startTagCount; } set { _startTagCount = value; } }
        public String GetStartTagCount() { return _startTagCount; }
        
        // declarer la variable privee
        private String _endTagRef; 
        
        // Declarer les getters et les setters
        [Category("Layout"), ReadOnly(true)]
        public String EndTagRef { get { return _endTagRef; } set { _endTagRef = value; } }
        public String GetEndTagRef() { return _endTagRef; }
        
        // declarer la variable privee
        private String _endTagType; 
        
        // Declarer les getters et les setters
        [Category("Layout"), ReadOnly(true)]
        public String EndTagType { get { return _endTagType; } set { _endTagType = value; } }
        public String GetEndTagType() { return _endTagType; }
        
        // declarer la variable privee
        private String _endTagCount; 
        
        // Declarer les getters et les setters
        [ReadOnly(true), Category("Layout")]
        public String EndTagCount { get { return _endTagCount; } set { _endTagCount = value; } }
        public String GetEndTagCount() { return _endTagCount; }
        
        // declarer la variable privee
        private String _zoneName; 
        
        // Declarer les getters et les setters
        [Category("Layout"), ReadOnly(true)]
        public String ZoneName { get { return _zoneName; } set { _zoneName = value; } }
        public String GetZoneName() { return _zoneName; }
        
        // declarer la variable privee
        private String _valdazaEditGroup; 
        
        // Declarer les getters et les setters
        [ReadOnly(true), Browsable(false), Category("DesignTime")]
        public String ValdazaEditGroup { get { return _valdazaEditGroup; } set { _valdazaEditGroup = value; } }
        /// <summary>
        /// The three ValdazaEdit* values are hidden from the property browser (Browsable false),
        /// grouped under DesignTime, and never read by CompileI.
        /// </summary>
        public String GetValdazaEditGroup() { return _valdazaEditGroup; }
        
        // declarer la variable privee
        private String _valdazaEditImage; 
        
        // Declarer les getters et les setters
        [Browsable(false), Category("DesignTime"), ReadOnly(true)]
        public String ValdazaEditImage { get { return _valdazaEditImage; } set { _valdazaEditImage = value; } }
        public String GetValdazaEditImage() { return _valdazaEditImage; }
        
        // declarer la variable privee
        private String _valdazaEditParentElement; 
        
        // Declarer les getters et les setters
        [Browsable(false), Category("DesignTime"), ReadOnly(true)]
        public String ValdazaEditParentElement { get { return _valdazaEditParentElement; } set { _valdazaEditParentElement = value; } }
        public String GetValdazaEditParentElement() { return _valdazaEditParentElement; }
        
#endregion

#region Compiler
        
        /// <summary>
        /// The element must sit directly under a ValdazaLayout: Parent is cast without a check, so
        /// any other parent type throws InvalidCastException. The base compile runs first. Then
        /// every attribute is resolved through GetStringValue with no evaluation context.
        /// </summary>
        public override void CompileI(ProgCompileContext compileContext, bool ignoreChild) {
            base.CompileI(compileContext, ignoreChild);
            ValdazaLayout layout = (ValdazaLayout) this.Parent;
            Helpers.Baselayout blayout = layout.BaseLayout;
            String startRef = GetStringValue( _startTagRef, null );
            String startType = GetStringValue( _startTagType, null );
            String startCount = GetStringValue( _startTagCount, null );
            String endRef = GetStringValue( _endTagRef, null );
            String endType = GetStringValue( _endTagType, null );
            String endCount = GetStringValue( _endTagCount, null );
            String zoneName = GetStringValue( _zoneName , null );
            // Zone name, start type and end type are required, and they are checked in that order,
            // so only the first missing one is reported. A missing one stops compilation with a
            // localized missing-attribute error naming the attribute and this element's base type.
            // The refs and counts may stay null.
            if ( zoneName == null ) {
                throw new Ubiquis.Kernel.Core.UbiException( EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_ZONE_NAME, base.BaseType ));
            } 
            if ( startType == null ) {
                throw new Ubiquis.Kernel.Core.UbiException( EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_START_TAG_TYPE, base.BaseType ));
            }
            if ( endType == null ) {
                throw new Ubiquis.Kernel.Core.UbiException( EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_END_TAG_TYPE, base.BaseType ));
            }
            // Tag types map to integers: ID and NAME both give 0, TYPE gives 1 and ALL gives 2.
            // Matching uses String.Equals, so it is exact and case-sensitive. A value matching
            // none of them keeps the initial 0 and is treated like ID or NAME.
            int startIntType = 0;
            int endIntType = 0;
            if ( startType.Equals( LayoutStrings.TARGET_TYPE_ID )) {
                startIntType = 0;
            } else if ( startType.Equals( LayoutStrings.TARGET_TYPE_NAME )) {
                startIntType = 0;
            }else if ( startType.Equals( LayoutStrings.TARGET_TYPE_TYPE )) {
                startIntType = 1;
            }else if ( startType.Equals( LayoutStrings.TARGET_TYPE_ALL )) {
                startIntType = 2;
            }
            // The end type follows the same mapping as the start type, independently of it; for
            // example start TYPE with end ALL gives 1 and 2.
            if ( endType.Equals( LayoutStrings.TARGET_TYPE_ID )) {
                endIntType = 0;
            } else if ( endType.Equals( LayoutStrings.TARGET_TYPE_NAME )) {
                endIntType = 0;
            }else if ( endType.Equals( LayoutStrings.TARGET_TYPE_TYPE )) {
                endIntType = 1;
            }else if ( endType.Equals( LayoutStrings.TARGET_TYPE_ALL )) {
                endIntType = 2;
            }
                
            // Counts default to 1 when the attribute is absent; otherwise the string is parsed, so
            // startTagCount "3" gives startInt 3.
            int startInt = 1;
            int endInt = 1;

            if ( startCount != null) {
                startInt = UbiInteger.Parse( startCount );
            }
            if ( endCount != null ) {
                endInt = UbiInteger.Parse( endCount );
            }
            // The start descriptor is registered with code 2 and the end one with code 4, both
            // under the same zone name. Setting endDesc.Assoc to startDesc pairs them, so each run
            // adds one linked start/end pair. The order matters: the start descriptor must exist
            // before the end one can point to it.
            Helpers.DelimiterDescriptor startDesc = blayout.AddDelimiter( 2, startIntType, startRef, startInt,  zoneName);
            Helpers.DelimiterDescriptor endDesc = blayout.AddDelimiter( 4, endIntType, endRef, endInt, zoneName );
            endDesc.Assoc = startDesc;
        }

        /// <summary>
        /// Only the base work is done here, because none of this element's attributes are compiled
        /// to expressions; CompileI reads them as plain strings.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext) {
            base.CompileExpression(compileContext);
        }

        /// <summary>
        /// This element has no expressions of its own to visit, so the result is just the base
        /// result.
        /// </summary>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean ret = true;
            ret = ret && base.PropagateOperationToExpression(operation, parameter) ;
            return ret;
        }
        
#endregion

#region view

        /// <summary>
        /// Reports the layout resource type for this element.
        /// </summary>
        public override String ResourceType
        {
            get
            {
                return ValdazaResourceStrings.LAYOUT_RESOURCE;
            }
        }

        [Browsable(false), ReadOnly(true)]
        public override Boolean IsElementEditable { get { return true; } }

#endregion
        
#region constructors

        /// <summary>
        /// Every instance is built with the shared static FACTORY, which carries the attribute
        /// descriptors declared below.
        /// </summary>
        public ValdazaRegionDelimiter( Object parent ) : base( FACTORY, parent ) {
        }
        
        [GlobalizedObjectAttribute("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
        public new class Factory : ValdazaElement.Factory { 
            public override UbiSerializableObject CreateObject (Object parent) { 
                return new ValdazaRegionDelimiter (parent); 
            }
            /// <summary>
            /// Each UbiValdazaProperty ties an attribute to this factory with the plain string
            /// domain. For this element both name arguments are the same camel-case string, for
            /// example startTagCount.
            /// </summary>
            public Factory (String name, String valdazaTagName, String valdazaTagPrefix, Type tp) : base (name, valdazaTagName, valdazaTagPrefix, tp) {
            
                StartTagRefProperty = new UbiValdazaProperty (this, "startTagRef", "startTagRef", UbiString.DefaultDomain);
            
                StartTagTypeProperty = new UbiValdazaProperty (this, "startTagType", "startTagType", UbiString.DefaultDomain);
            
                StartTagCountProperty = new UbiValdazaProperty (this, "startTagCount", "startTagCount", UbiString.DefaultDomain);
            
                EndTagRefProperty = new UbiValdazaProperty (this, "endTagRef", "endTagRef", UbiString.DefaultDomain);
            
                EndTagTypeProperty = new UbiValdazaProperty (this, "endTagType", "endTagType", UbiString.DefaultDomain);
            
                EndTagCountProperty = new UbiValdazaProperty (this, "endTagCount", "endTagCount", UbiString.DefaultDomain);
            
                ZoneNameProperty = new UbiValdazaProperty (this, "zoneName", "zoneName", UbiString.DefaultDomain);
            
                ValdazaEditGroupProperty = new UbiValdazaProperty (this, "valdazaEditGroup", "valdazaEditGroup", UbiString.DefaultDomain);
            
                ValdazaEditImageProperty = new UbiValdazaProperty (this, "valdazaEditImage", "valdazaEditImage", UbiString.DefaultDomain);
            
                ValdazaEditParentElementProperty = new UbiValdazaProperty (this, "valdazaEditParentElement", "valdazaEditParentElement", UbiString.DefaultDomain);
            
            }
            /// <summary>
            /// Editing is turned off at the factory level, and the element type is concrete rather
            /// than abstract.
            /// </summary>
            public override Boolean IsEditEnabled { get { return false; } }
            public override Boolean IsAbstract { get { return false; } }
            
            public readonly UbiValdazaProperty StartTagRefProperty;
            public readonly UbiValdazaProperty StartTagTypeProperty;
            public readonly UbiValdazaProperty StartTagCountProperty;
            public readonly UbiValdazaProperty EndTagRefProperty;
            public readonly UbiValdazaProperty EndTagTypeProperty;
            public readonly UbiValdazaProperty EndTagCountProperty;
            public readonly UbiValdazaProperty ZoneNameProperty;
            public readonly UbiValdazaProperty ValdazaEditGroupProperty;
            public readonly UbiValdazaProperty ValdazaEditImageProperty;
            public readonly UbiValdazaProperty ValdazaEditParentElementProperty;
            
        }
        
        /// <summary>
        /// Registered under the class name, with tag name regionDelimiter and prefix
        /// valdaza-layout. Being a static field initializer, it is set before the constructor above
        /// first reads it.
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaRegionDelimiter", "regionDelimiter", "valdaza-layout", typeof(ValdazaRegionDelimiter));

#endregion
        
#region setters
#endregion
    }
} 
