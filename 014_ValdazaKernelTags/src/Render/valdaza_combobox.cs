/*
 * Defines the combobox render tag: a chained form element whose seven configurable values are each
 * described by a UbiValdazaProperty in the nested Factory and stored in private fields on the
 * instance. Each string setter stores the result of ValdazaElement.Parse. The plain getter returns
 * Format of that stored object, and the matching Get method evaluates it against a
 * ProgEvalContext. Compilation runs in two passes: selected, firstIndex, lastIndex and
 * defaultValue in CompileExpression, then the two row actions in CompileExpressionAfterThis. The
 * verifCase flag is stored as given and is never parsed or compiled.
 */
using System;
using System.ComponentModel;
using System.Xml
;
using Sage.Shared.Core;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Resource;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions
	;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Render
{
    public sealed class valdaza_combobox : valdaza_formelement_chained
    {
        #region Meta CLASS v1

        /// <summary>
        /// Single factory instance that the constructor passes to its base, pairing the type name
        /// with the tag name combobox and the valdaza-render prefix.
        /// </summary>
        public static Factory FACTORY = new Factory("valdaza_combobox", "combobox", "valdaza-render", typeof(valdaza_combobox));
        //===========================================================================
        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public new class Factory : valdaza_formelement_chained.Factory
        {
            /// <summary>
            /// Descriptors for the tag's properties, built once per factory in its constructor; the
            /// per-instance values live in the matching private fields further down.
            /// </summary>
            public readonly UbiValdazaProperty SelectedProperty;
            public readonly UbiValdazaProperty FirstIndexProperty;
            public readonly UbiValdazaProperty LastIndexProperty;
            public readonly UbiValdazaProperty RowBeginActionProperty;
            public readonly UbiValdazaProperty RowEndActionProperty;
            public readonly UbiValdazaProperty DefaultValueProperty;
            public readonly UbiValdazaProperty VerifCaseProperty;


            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                // The value-style properties (selected, firstIndex, lastIndex, defaultValue) use
                // the string domain with AvecValeurInitialeCalculee mode, unlike the two row
                // actions.
                SelectedProperty = new UbiValdazaProperty(this, "selected", "selected", UbiString.DefaultDomain,
                                                      ValdazaExpressionModeEnum.AvecValeurInitialeCalculee);
                FirstIndexProperty = new UbiValdazaProperty(this, "firstIndex", "firstIndex", UbiString.DefaultDomain,
                                                        ValdazaExpressionModeEnum.AvecValeurInitialeCalculee);
                LastIndexProperty = new UbiValdazaProperty(this, "lastIndex", "lastIndex", UbiString.DefaultDomain,
                                                       ValdazaExpressionModeEnum.AvecValeurInitialeCalculee);
                // The row actions use PourEvaluationUniquement mode instead, which matches their
                // UbiExpression-typed fields and their separate compile pass.
                RowBeginActionProperty = new UbiValdazaProperty(this, "rowBeginAction", "rowBeginAction", UbiString.DefaultDomain, ValdazaExpressionModeEnum.PourEvaluationUniquement);
                RowEndActionProperty = new UbiValdazaProperty(this, "rowEndAction", "rowEndAction", UbiString.DefaultDomain, ValdazaExpressionModeEnum.PourEvaluationUniquement);
                
                DefaultValueProperty = new UbiValdazaProperty(this, "defaultValue", "defaultValue", UbiString.DefaultDomain,
                                                       ValdazaExpressionModeEnum.AvecValeurInitialeCalculee);
                // verifCase takes the boolean domain and no expression mode argument, in line with
                // its field being stored unparsed.
                VerifCaseProperty = new UbiValdazaProperty(this, "verifCase", "verifCase", UbiBoolean.DefaultDomain);
            }

            public override UbiSerializableObject CreateObject(Object parent)
            {
                // Each call yields a new combobox attached to the given parent, built through the
                // constructor that uses FACTORY.
                return ((UbiSerializableObject)(new valdaza_combobox(parent)));
            }

            public override bool IsEditEnabled
            {
                get { return true; }
            }

            public override bool IsAbstract
            {
                get { return false; }
            }
        }

        #endregion

        #region Property
        /// <summary>
        /// These fields hold the parsed or compiled form of each property, not its text; the public
        /// string properties rebuild text through Format, and the Get methods evaluate against a
        /// ProgEvalContext.
        /// </summary>
        private Object _selected;
        private Object _firstIndex;
        private Object _lastIndex;
        private UbiExpression _rowBeginAction;
        private UbiExpression _rowEndAction;
        private Object _defaultValue;
        private Object _verifCase;
        #endregion
        
        public valdaza_combobox(Object parent) : base(FACTORY, parent)
        {
            
        }

        [Category("BaseParameter")]
        public String Selected
        {
            get { return(Format(_selected)); }
            set
            {
                // Assigning new text overwrites whatever CompileExpression had stored in the field
                // with a freshly parsed value.
                _selected = ValdazaElement.Parse(value);
            }
        }
        /// <summary>
        /// Evaluates the stored value in the caller's context, so the same tag can yield different
        /// strings in different contexts; the field is not reassigned here.
        /// </summary>
        public String GetSelected(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_selected, evalCtx);
        }

        [Category("BaseParameter")]
        public String FirstIndex
        {
            get { return (Format(_firstIndex)); }
            set
            {
                _firstIndex = ValdazaElement.Parse(value);
            }
        }
        public String GetFirstIndex(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_firstIndex, evalCtx);
        }

        [Category("BaseParameter")]
        public String LastIndex
        {
            get { return (Format(_lastIndex)); }
            set
            {
                _lastIndex = ValdazaElement.Parse(value);
            }
        }
        public String GetLastIndex(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_lastIndex, evalCtx);
        }
        
        [Category("Scripting")]
        public String RowBeginAction
        {
            get { return (Format(_rowBeginAction)); }
            set
            {
                // The cast needs Parse to return a UbiExpression or null; any other result type
                // throws InvalidCastException, and nothing is stored.
                _rowBeginAction = (UbiExpression) ValdazaElement.Parse(value);
            }
        }
        public String GetRowBeginAction(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_rowBeginAction, evalCtx);
        }

        [Category("Scripting")]
        public String RowEndAction
        {
            get { return (Format(_rowEndAction)); }
            set
            {
                _rowEndAction = (UbiExpression)ValdazaElement.Parse(value);
            }
        }
        public String GetRowEndAction(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_rowEndAction, evalCtx);
        }
        
        [Category("BaseParameter")]
        public String DefaultValue
        {
            get { return (Format(_defaultValue)); }
            set
            {
                _defaultValue = ValdazaElement.Parse(value);
            }
        }
        public String GetDefaultValue(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_defaultValue, evalCtx);
        }
        
        [Category("BaseParameter")]
        public Object VerifCase
        {
            // Unlike the other properties, this one keeps the assigned object as is, without Parse
            // or Format, and it is never compiled or visited by PropagateOperationToExpression.
            get { return _verifCase; }
            set { _verifCase = value; }
        }
        public Boolean GetVerifCase()
        {
            // An unset flag reads as false; any other value goes to UbiBoolean.Unbox, so a boxed
            // true, for example, yields true.
            if (_verifCase==null)
                return false;
            return UbiBoolean.Unbox(_verifCase);
        }

        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            // The base expressions compile first, then each field is replaced by its compiled
            // result; each call gets a label of the form valdaza_combobox@attribute.
            base.CompileExpression(compileContext);
            _selected = ValdazaElement.Compile("valdaza_combobox@selected", _selected, compileContext);
            _firstIndex = ValdazaElement.Compile("valdaza_combobox@firstIndex", _firstIndex, compileContext);
            _lastIndex = ValdazaElement.Compile("valdaza_combobox@lastIndex", _lastIndex, compileContext);
            _defaultValue = ValdazaElement.Compile("valdaza_combobox@defaultValue", _defaultValue, compileContext);
        }

        public override void CompileExpressionAfterThis(ProgCompileContext compileContext)
        {
            base.CompileExpressionAfterThis(compileContext);
            // The row actions compile in this later pass, after the base class's own after-this
            // step, and the results are cast back to UbiExpression so the fields keep their type.
            _rowBeginAction = (UbiExpression)ValdazaElement.Compile("valdaza_combobox@rowBeginAction", _rowBeginAction, compileContext);
            _rowEndAction = (UbiExpression)ValdazaElement.Compile("valdaza_combobox@rowEndAction", _rowEndAction, compileContext);
        }
        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean retour = true;
            // Each && short-circuits, so the first false stops the walk. If ApplyTo on firstIndex
            // returns false, then lastIndex, both row actions and defaultValue are skipped and the
            // method returns false. verifCase is not visited.
            retour = retour && base.PropagateOperationToExpression(operation, parameter);
            retour = retour && operation.ApplyTo(ValdazaElement.GetExpression(_selected), parameter);
            retour = retour && operation.ApplyTo(ValdazaElement.GetExpression(_firstIndex), parameter);
            retour = retour && operation.ApplyTo(ValdazaElement.GetExpression(_lastIndex), parameter);
            retour = retour && operation.ApplyTo(ValdazaElement.GetExpression(_rowBeginAction), parameter);
            retour = retour && operation.ApplyTo(ValdazaElement.GetExpression(_rowEndAction), parameter);
            retour = retour && operation.ApplyTo(ValdazaElement.GetExpression(_defaultValue), parameter);
            return (retour);
        }

        public bool IsIntBound
        {
            // Only the initial value of firstIndex decides this; lastIndex plays no part, so a tag
            // that sets only lastIndex reports false.
            get { return (ValdazaElement.GetInitialValue(_firstIndex) != null); }
        }

        public override string SubResourceType
        {
            // The combobox reports the list resource constant from ValdazaResourceStrings as its
            // sub-resource type.
            get { return ValdazaResourceStrings.LIST_RESOURCE; }
        }
    }
}
