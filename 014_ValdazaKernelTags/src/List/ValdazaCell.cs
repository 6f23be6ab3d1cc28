/*
 * Describes one cell of a list. Prompt, value and noWrap are parsed from attribute strings into
 * objects, turned into expressions by CompileExpression, and evaluated later against a
 * ProgEvalContext by the Get* methods. ColSpan, rowSpan and exactWidth keep raw values.
 * PropagateOperationToExpression passes operations to the base and then to the three compiled
 * values. The static FACTORY, with tag cell and prefix valdaza-list, is the one ListTagsPackage
 * aliases as valdaza-list:cell.
 */
using System;
using System.Collections.Generic;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Tags.Render;

using Ubiquis.Desktop.Design;
using System.ComponentModel;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.Resource;



namespace Valdaza.Kernel.Tags.List 
{
    using ValdazaRenderChainedElement = Valdaza.Kernel.Core.CoreElements.ValdazaRenderChainedElement;

    public sealed class ValdazaCell : ValdazaRenderChainedElement 
    {

#region Properties

        // declarer la variable privee
        private Object _prompt;

        [TypeConverter( typeof(UbiNullEnumConverter) )]
        [Category("BaseParameter")]
        public String Prompt { get { return Format(_prompt); } set { _prompt = ValdazaElement.Parse(value); } }
        public String GetPrompt(ProgEvalContext evalCtx) { return GetStringValue(_prompt, evalCtx); }

        // declarer la variable privee
        private Object _value;

        [ Category("BaseParameter") ]
        public String Value { get { return Format(_value); } set { _value = ValdazaElement.Parse(value); } }
        public String GetValue(ProgEvalContext evalCtx) { return GetStringValue(_value, evalCtx); }

        // declarer la variable privee
        private String _colSpan;

        // Declarer les getters et les setters
        [Category("BaseParameter")]
        public String ColSpan { get { return _colSpan; } set { _colSpan = value; } }
        /// <summary>
        /// ColSpan is handed back exactly as stored, with no parsing or evaluation; RowSpan below
        /// works the same way.
        /// </summary>
        public String GetColSpan() { return _colSpan; }

        // declarer la variable privee
        private Object _noWrap;

        // Declarer les getters et les setters
        [TypeConverter( typeof(UbiBooleanConverter) )]
        [Category("BaseParameter")]
        public String NoWrap { get { return Format(_noWrap); } set { _noWrap = ValdazaElement.Parse(value); } }
        /// <summary>
        /// An unset noWrap means true; otherwise the compiled value is evaluated as a boolean in
        /// the given context.
        /// </summary>
        public Boolean GetNoWrap(ProgEvalContext evalCtx) { if (_noWrap == null) { return true; }return GetBooleanValue(_noWrap, evalCtx); }

        // declarer la variable privee
        private Object _exactWidth; 

        // Declarer les getters et les setters
        
        [Category("BaseParameter"), TypeConverter(typeof(UbiBooleanConverter))]
        public Object ExactWidth { get { return _exactWidth; } set { _exactWidth = value; } }
        /// <summary>
        /// ExactWidth keeps the object as given and is not compiled. An unset value gives false;
        /// otherwise the object is unboxed with UbiBoolean.Unbox.
        /// </summary>
        public Boolean GetExactWidth() { if( _exactWidth == null) { return false; } return UbiBoolean.Unbox( _exactWidth ); }

        // declarer la variable privee
        private string _rowSpan; 

        // Declarer les getters et les setters
        [Category("BaseParameter")]
        public String RowSpan { get { return _rowSpan; } set { _rowSpan = value; } }
        public String GetRowSpan() { return _rowSpan; }

#endregion

#region Compiler

        /// <summary>
        /// Each compiled value replaces its parsed form in the same field, so the evaluating
        /// getters give their compiled results only after this has run.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext) {
            base.CompileExpression(compileContext);
            _prompt = Compile("ValdazaCell@prompt", _prompt, compileContext);
            _value = Compile("ValdazaCell@value", _value, compileContext);
            _noWrap = Compile("ValdazaCell@noWrap", _noWrap, compileContext);
        }

        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            // The && chain stops at the first false: once the base or an earlier ApplyTo returns
            // false, the later expressions are not visited.
            Boolean ret = true;
            ret = ret && base.PropagateOperationToExpression(operation, parameter) ;
            ret = ret && operation.ApplyTo(GetExpression(_prompt), parameter);
            ret = ret && operation.ApplyTo(GetExpression(_value), parameter);
            ret = ret && operation.ApplyTo(GetExpression(_noWrap), parameter);
            return ret;
        }

#endregion
        
#region privates
        
        public Object GetPromptValue(ProgEvalContext evalCtx){
            return GetValue(_prompt, evalCtx );
        }

        /// <summary>
        /// Gives the expression's domain when prompt was compiled to a UbiExpression; a literal or
        /// unset prompt reports the default string domain.
        /// </summary>
        public UbiDomain GetPromptDomain() 
        {
            if ( _prompt is UbiExpression && _prompt != null ) 
            {
                return ((UbiExpression) _prompt).Domain;
            }
            return UbiString.DefaultDomain;
        }

        public Object GetValueObject(ProgEvalContext evalCtx){
            return GetValue(_value, evalCtx );
        }

        /// <summary>
        /// Same rule as GetPromptDomain, applied to the value attribute.
        /// </summary>
        public UbiDomain GetValueDomain() 
        {
            if ( _value is UbiExpression && _value != null ) 
            {
                return ((UbiExpression) _value).Domain;
            }
            return UbiString.DefaultDomain;
        }

        /// <summary>
        /// True only for elements that are a valdaza_listBase or a valdaza_combobox.
        /// </summary>
        public Boolean IsOkForStyleMapping(ValdazaElement elm)
        {
            return elm is valdaza_listBase || elm is valdaza_combobox;
        }

#endregion

#region ajax

        /// <summary>
        /// The cell reports itself as directly refreshable, and its default ajax target is the
        /// fixed name "section".
        /// </summary>
        public override Boolean DirectRefresh() {
            return true;
        }

        public override String GetDefaultAjaxTarget (ProgEvalContext evalCtx) {
            return "section";
        }

#endregion

        
#region view

        public override String ResourceType
        {
            get
            {
                return ValdazaResourceStrings.LIST_RESOURCE;
            }
        }

        /// <summary>
        /// Children are not ignored at design time.
        /// </summary>
        public override Boolean isIgnoreChildAtDesignTime()
        {
            return false;
        }
#endregion
        
#region constructors

        public ValdazaCell (Object parent) : base( FACTORY, parent ) {}

        public new class Factory : ValdazaRenderChainedElement.Factory { 

            public override UbiSerializableObject CreateObject (Object parent) {
                return new ValdazaCell (parent); 
            }
            /// <summary>
            /// Prompt, value and noWrap are declared in ELSA expression mode, matching the three
            /// values compiled in CompileExpression. ColSpan, rowSpan and exactWidth use lowercase
            /// attribute names and no expression mode. ExactWidth alone uses the boolean domain.
            /// </summary>
            public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) {

                PromptProperty = new UbiValdazaProperty(this, "prompt", "prompt", UbiString.DefaultDomain, ValdazaExpressionModeEnum.ELSA);

                ValueProperty = new UbiValdazaProperty(this, "value", "value", UbiString.DefaultDomain, ValdazaExpressionModeEnum.ELSA);

                ColSpanProperty = new UbiValdazaProperty(this, "colSpan", "colspan", UbiString.DefaultDomain);

                NoWrapProperty = new UbiValdazaProperty(this, "noWrap", "nowrap", UbiString.DefaultDomain, ValdazaExpressionModeEnum.ELSA);

                ExactWidthProperty = new UbiValdazaProperty(this, "exactWidth", "exactwidth", UbiBoolean.DefaultDomain);

                RowSpanProperty = new UbiValdazaProperty(this, "rowSpan", "rowspan", UbiString.DefaultDomain);
            }
            
            /// <summary>
            /// Editing is allowed at the factory level, and the type is concrete.
            /// </summary>
            public override Boolean IsEditEnabled { get { return true; } }
            public override Boolean IsAbstract { get { return false; } }
            public readonly UbiValdazaProperty PromptProperty;
            public readonly UbiValdazaProperty ValueProperty;
            public readonly UbiValdazaProperty ColSpanProperty;
            public readonly UbiValdazaProperty NoWrapProperty;
            public readonly UbiValdazaProperty ExactWidthProperty;
            public readonly UbiValdazaProperty RowSpanProperty;
        }

        /// <summary>
        /// Static factory shared by every cell, registered with tag cell and prefix valdaza-list.
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaCell", "cell", "valdaza-list", typeof(ValdazaCell));

#endregion

#region setters
#endregion

    }
}
