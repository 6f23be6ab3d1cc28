/*
 * Describes one item of a valdaza list, carrying a prompt and a value held as expressions and
 * giving typed access to its children as columns or cells. As in ValdazaColumn, setters store
 * ValdazaElement.Parse results and CompileExpression swaps them for compiled forms. The getters
 * that take a context then evaluate those compiled forms. The nested Factory declares the two
 * expression properties and creates items bound to the shared FACTORY.
 */
namespace Valdaza.Kernel.Tags.List
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Web;
    using Ubiquis.Desktop.Design;
    using Ubiquis.Kernel.Core;
    using Ubiquis.Kernel.Expressions;
    using Ubiquis.Kernel.Meta;
    using Valdaza.Kernel.Core.Compiler;
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.CoreEnums;
    using Valdaza.Kernel.Core.Resource;
    using Valdaza.Kernel.Tags.Render;

    public sealed class ValdazaItem : ValdazaRenderChainedElement
    {
        // Static
        public static ValdazaItem.Factory FACTORY = new ValdazaItem.Factory("ValdazaItem"
            ,"item"
			,"valdaza-list"
            ,typeof(ValdazaItem)
            );

        #region Item: Factory definition
        /// <summary>
        /// Declares only prompt and value, both in expression mode with the string domain; these
        /// are exactly the two fields compiled in CompileExpression.
        /// </summary>
        public new class Factory : ValdazaRenderChainedElement.Factory
        {
            public readonly UbiValdazaProperty PromptProperty;
            public readonly UbiValdazaProperty ValueProperty;

            public Factory(string name
                ,string valdazaTagName	
                ,string valdazaTagPrefix
                ,Type tp
                ) : base(name
                    ,valdazaTagName
                    ,valdazaTagPrefix
                    ,tp
                    )
            {
                this.PromptProperty = new UbiValdazaProperty(this
                    ,"prompt"
                    ,"prompt"
                    ,UbiString.DefaultDomain
                    ,ValdazaExpressionModeEnum.EXPRESSION
                    );

                this.ValueProperty = new UbiValdazaProperty(this
                    ,"value"
                    ,"value"
                    ,UbiString.DefaultDomain
                    ,ValdazaExpressionModeEnum.EXPRESSION
                    );  
            }

            public override UbiSerializableObject CreateObject(object parent)
            {
                return new ValdazaItem(parent);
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

        #region Item: Members

        // TEXTES ET VALEURS
        private object _prompt;
        private object _value;

        #endregion

        #region Item: Methods

        #region Methods: Get and set
        public ValdazaColumn GetColumn(int index)
        {
            // Only the empty case is checked before GetChild; when children exist, index is passed
            // on as given. Any child that is not a ValdazaColumn yields null.
            if (ChildrenCount == 0)
                return null;

            object o = GetChild(index);

            if (o is ValdazaColumn)
                return (ValdazaColumn)o;

            return null;
        }

        public ValdazaCell GetCell(int index)
        {
            // Same pattern as GetColumn but for ValdazaCell children. For example, with a column
            // at 0 and a cell at 1, GetCell(0) is null and GetCell(1) is the cell.
            if (ChildrenCount == 0)
                return null;

            object o = GetChild(index);

            if (o is ValdazaCell)
                return (ValdazaCell)o;

            return null;
        }

        public bool IsOkForStyleMapping(ValdazaElement elm)
        {
            // True only for valdaza_listBase or valdaza_combobox elements, as in ValdazaColumn; a
            // null element gives false.
            return (elm is valdaza_listBase) || (elm is valdaza_combobox);
        }

        public override string ResourceType
        {
            get { return ValdazaResourceStrings.LIST_RESOURCE; }
        }
        #endregion


        public ValdazaItem(object parent)
            : base((ValdazaRenderChainedElement.Factory)FACTORY, parent)
        {
        }

        #region 3 - Property & Get
        [
        CategoryAttribute("BaseParameter"),
        TypeConverter(typeof(UbiNullEnumConverter))
        ]
        public string Prompt
        {
            // The setter stores the parsed form and the getter shows Format of it; GetPrompt
            // evaluates the same field against a context.
            get { return this.Format(_prompt); }
            set { _prompt = ValdazaElement.Parse(value); }
        }

        public string GetPrompt(ProgEvalContext evalCtx)
        {
            return GetStringValue(_prompt, evalCtx);
        }

        /*
         * VALUE
         */
        [
        CategoryAttribute("BaseParameter")
        ]
        public string Value
        {
            get { return this.Format(_value); }
            set { _value = ValdazaElement.Parse(value); }
        }

        public string GetValue(ProgEvalContext evalCtx)
        {
            return GetStringValue(_value, evalCtx);
        }
        #endregion

        #region 7 - Expression Management
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            // Base compilation runs first. Then prompt and value are each replaced by the result
            // of Compile under the keys "ValdazaItem@prompt" and "ValdazaItem@value".
            base.CompileExpression(compileContext);

            _prompt = Compile("ValdazaItem@prompt", _prompt, compileContext);
            _value = Compile("ValdazaItem@value", _value, compileContext);
        }

        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            // The order is base, then prompt, then value. The && chain stops at the first false
            // and returns false, so later expressions are not visited.
            bool result = true;

            result = result && base.PropagateOperationToExpression(operation, parameter);
            result = result && operation.ApplyTo(GetExpression(this._prompt), parameter);
            result = result && operation.ApplyTo(GetExpression(this._value), parameter);

            return result;
        }
        #endregion

        #region Methods : Get for Compilation
        // Only used to get domain for mapping
        public object GetPromptValue(ProgEvalContext evalCtx)
        {
            // Evaluates the prompt and returns the raw object rather than a string.
            return GetValue(_prompt, evalCtx);
        }

        public Ubiquis.Kernel.Meta.UbiDomain GetPromptDomain()
        {
            // Returns the domain of the prompt expression when the field holds one; otherwise, for
            // example when the prompt is null, it returns the string domain.
            if (_prompt is UbiExpression && _prompt != null)
                return ((UbiExpression)_prompt).Domain;

            return UbiString.DefaultDomain;
        }

        // Only used to get domain for mapping
        public object GetValueObject(ProgEvalContext ctx)
        {
            return GetValue(_value, ctx);
        }

        public Ubiquis.Kernel.Meta.UbiDomain GetValueDomain()
        {
            // Same fallback for the value field: the expression domain if present, otherwise the
            // string domain.
            if (_value is UbiExpression && _value != null)
                return ((UbiExpression)_value).Domain;

            return UbiString.DefaultDomain;
        }
        #endregion

        #region 4 - Chaining & Compilation
        public override bool DirectRefresh()
        {
            // Returns true unconditionally for items.
            return true;
        }
        #endregion

        #endregion
    }
}
