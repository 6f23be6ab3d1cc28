/*
 * Describes one column of a valdaza list tag. Heading, colspan, heading visibility, action
 * heading, footer, cell value and prompt are held as expressions, while sort, default-sort and the
 * two no-wrap flags are held as plain values. Design-time properties store the result of
 * ValdazaElement.Parse and show it back through Format. CompileExpression then replaces each
 * expression field with its compiled form, and the Get methods taking a ProgEvalContext evaluate
 * those fields. The nested Factory builds the descriptors for these attributes and creates
 * columns, and PropagateOperationToExpression visits the expression fields in the same order as
 * compilation.
 */
namespace Valdaza.Kernel.Tags.List
{
    using System;
    using System.Collections.Generic;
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

    public sealed class ValdazaColumn : ValdazaRenderChainedElement
    {
        /// <summary>
        /// Shared factory built once with the type name, the tag name "column" and the tag prefix
        /// "valdaza-list". Every column constructor hands it to the base class, and as a static
        /// field it is initialised before any instance is created.
        /// </summary>
        public static ValdazaColumn.Factory FACTORY = new ValdazaColumn.Factory("ValdazaColumn"
            ,"column"
            ,"valdaza-list"
            ,typeof(ValdazaColumn)
            );

        #region Column: Factory definition
        /// <summary>
        /// Declares one descriptor per column attribute. The first seven, heading through prompt,
        /// are created with ValdazaExpressionModeEnum.EXPRESSION and match the fields compiled in
        /// CompileExpression. Sort, isDefaultSort, noWrap and noWrapHeader get no expression mode
        /// and are never compiled.
        /// </summary>
        public new class Factory : ValdazaRenderChainedElement.Factory
        {
            public readonly UbiValdazaProperty HeadingProperty;
            public readonly UbiValdazaProperty HeadingColspanProperty;
            public readonly UbiValdazaProperty HeadingVisibleCol;
            public readonly UbiValdazaProperty ActionHeadingProperty;
            public readonly UbiValdazaProperty FooterProperty;
            public readonly UbiValdazaProperty ValueProperty;
            public readonly UbiValdazaProperty PromptProperty;
            public readonly UbiValdazaProperty SortProperty;
            public readonly UbiValdazaProperty IsDefaultSortProperty;
            public readonly UbiValdazaProperty NoWrapProperty;
            public readonly UbiValdazaProperty NoWrapHeaderProperty;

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
                this.HeadingProperty = new UbiValdazaProperty(this
                    ,"heading"
                    ,"heading"
                    ,UbiString.DefaultDomain
                    ,ValdazaExpressionModeEnum.EXPRESSION
                    );

                this.HeadingColspanProperty = new UbiValdazaProperty(this
                    ,"headingColspan"
                    ,"headingColspan"
                    ,UbiString.DefaultDomain
					,ValdazaExpressionModeEnum.EXPRESSION
                    );

                // The only expression-mode descriptor with the boolean domain; the other six
                // expression attributes use the string domain.
                this.HeadingVisibleCol = new UbiValdazaProperty(this
                    ,"headingVisibleCol"
                    ,"headingVisibleCol"
                    ,UbiBoolean.DefaultDomain
                    ,ValdazaExpressionModeEnum.EXPRESSION
                    );

                this.ActionHeadingProperty = new UbiValdazaProperty(this
                    ,"actionHeading"
                    ,"actionHeading"
                    ,UbiString.DefaultDomain
                    ,ValdazaExpressionModeEnum.EXPRESSION
                    );

                this.FooterProperty = new UbiValdazaProperty(this
                    ,"footer"
                    ,"footer"
                    ,UbiString.DefaultDomain
                    ,ValdazaExpressionModeEnum.EXPRESSION
                    );

                this.ValueProperty = new UbiValdazaProperty(this
                    ,"value"
                    ,"value"
                    ,UbiString.DefaultDomain
                    ,ValdazaExpressionModeEnum.EXPRESSION
                    );

                this.PromptProperty = new UbiValdazaProperty(this
                    ,"prompt"
                    ,"prompt"
                    ,UbiString.DefaultDomain
                    ,ValdazaExpressionModeEnum.EXPRESSION
                    );

                this.SortProperty = new UbiValdazaProperty(this
                    ,"sort"
                    ,"sort"
                    ,UbiString.DefaultDomain
                    ); 

                this.IsDefaultSortProperty = new UbiValdazaProperty(this
                    ,"isDefaultSort"
                    ,"isDefaultSort"
                    ,UbiBoolean.DefaultDomain
                    );

                // Here the third argument is "nowrap", which differs in letter case from the
                // second argument "noWrap"; noWrapHeader below follows the same pattern, so the
                // two names cannot be treated as equal.
                this.NoWrapProperty = new UbiValdazaProperty(this
                    ,"noWrap"
                    ,"nowrap"
                    ,UbiBoolean.DefaultDomain
                    ); 


                this.NoWrapHeaderProperty = new UbiValdazaProperty(this
                    ,"noWrapHeader"
                    ,"nowrapHeader"
                    ,UbiBoolean.DefaultDomain
                    );  
            }

            /// <summary>
            /// Returns a new ValdazaColumn under the given parent; the column takes FACTORY through
            /// its own constructor.
            /// </summary>
            public override UbiSerializableObject CreateObject(object parent)
            {
                return new ValdazaColumn(parent);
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

        #region Column: Members

        // TEXTES ET VALEURS
        private object _heading; // entete de la colonne, par expression
        private object _headingColspan; // entete de la colonne, par expression

        /// <summary>
        /// Unlike the other expression fields, the setter stores this value unparsed, so it may
        /// hold a string, another object or null until CompileExpression runs.
        /// </summary>
        private object _headingVisibleCol; 
        private object _actionHeading; // entete d'action
        private object _footer; // footer de la colonne, par expression

        private object _value;  // valeur affichée pour cette colonne [attribut si conteneur]
        private object _prompt; // libellé de la colonne [attribut si conteneur]

        private string _sort; // context pour le tri, par défaut est vide là où il y a des cbind ou des cbind vide.
        /// <summary>
        /// These boolean flags are kept as objects so that null can mean "not set"; the matching
        /// Get methods turn null into false.
        /// </summary>
        private object _isDefaultSort;
        private object _noWrap; 
        private object _noWrapHeader; 

        #endregion

        #region Column: Methods

        #region Methods: Get and set
        /// <summary>
        /// Hands back the value field through GetExpression, for callers that need the expression
        /// itself rather than its evaluated result.
        /// </summary>
        public UbiExpression GetValueExp()
        {
            return GetExpression(_value);
        }

        /// <summary>
        /// True only when elm is a valdaza_listBase or a valdaza_combobox; a null elm gives false
        /// because the is test fails on null.
        /// </summary>
        public bool IsOkForStyleMapping(ValdazaElement elm)
        {
            return (elm is valdaza_listBase) || (elm is valdaza_combobox);
        }

        public override string ResourceType
        {
            get { return ValdazaResourceStrings.LIST_RESOURCE; }
        }

        /// <summary>
        /// Evaluates the value field in ctx and returns the raw object, whereas
        /// GetValue(ProgEvalContext) below turns the same field into a string through
        /// GetStringValue.
        /// </summary>
        public object GetBindingValue(ProgEvalContext ctx)
        {
            return GetValue(_value, ctx);
        }

        #endregion


        /// <summary>
        /// Casts the shared FACTORY to the base factory type, so all columns share one set of
        /// descriptors.
        /// </summary>
        public ValdazaColumn(object parent)
            : base((ValdazaRenderChainedElement.Factory)FACTORY, parent)
        {
        }

        #region 3 - Property & Get
        /*
         * HEADING
         */
        [
        TypeConverter(typeof(UbiNullEnumConverter)),
        CategoryAttribute("BaseParameter")
        ]
        public string Heading
        {
            // The setter stores ValdazaElement.Parse(value) and the getter returns Format of the
            // stored object, so the text read back comes from the parsed form rather than from the
            // string that was set.
            get { return this.Format(_heading); }
            set { _heading = ValdazaElement.Parse(value); }
        }


        /// <summary>
        /// Runtime counterpart of Heading: it evaluates the stored heading field, which is compiled
        /// once CompileExpression has run, in evalCtx and returns it as a string.
        /// </summary>
        public string GetHeading(ProgEvalContext evalCtx)
        {
            return GetStringValue(_heading, evalCtx);
        }
        public string HeadingColspan
        {
            get { return this.Format(_headingColspan); }
            set { _headingColspan = ValdazaElement.Parse(value); }
        }

        public string GetHeadingColspan(ProgEvalContext evalCtx)
        {
            return GetStringValue(_headingColspan, evalCtx);
        }

        public object HeadingVisibleCol
        {
            // Stores and returns the raw object with no Parse call, which leaves string parsing to
            // CompileExpression.
            get { return _headingVisibleCol; }
            set { _headingVisibleCol = value; }
        }

        public bool GetHeadingVisibleCol(ProgEvalContext evalCtx)
        {
            // Nothing set means visible, so the result defaults to true; otherwise the evaluated
            // value is unboxed, and an expression evaluating to false yields false.
            if (_headingVisibleCol == null)
                return true;

            return UbiBoolean.Unbox(GetValue(_headingVisibleCol, evalCtx));
        }

        /* ACTIONHEADING */
        public string ActionHeading
        {
            get { return this.Format(_actionHeading); }
            set { _actionHeading = ValdazaElement.Parse(value); }
        }

        public string GetActionHeading(ProgEvalContext evalCtx)
        {
            return GetStringValue(_actionHeading, evalCtx);
        }

        /*
         * FOOTER
         */
        [
        CategoryAttribute("BaseParameter")
        ]
        public string Footer
        {
            get { return this.Format(_footer); }
            set { _footer = ValdazaElement.Parse(value); }
        }


        public string GetFooter(ProgEvalContext evalCtx)
        {
            return GetStringValue(_footer, evalCtx);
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

        /// <summary>
        /// Returns the value as text for the given context; GetBindingValue and GetValueObject
        /// return the same evaluation as an object.
        /// </summary>
        public string GetValue(ProgEvalContext evalCtx)
        {
            return GetStringValue(_value, evalCtx);
        }



        /*
         * PROMPT
         */
        [
        CategoryAttribute("BaseParameter")
        ]
        public string Prompt
        {
            get { return this.Format(_prompt); }
            set { _prompt = ValdazaElement.Parse(value); }
        }

        public string GetPrompt(ProgEvalContext evalCtx)
        {
            return GetStringValue(_prompt, evalCtx);
        }

        /*
         * SORT
         */
        [
        CategoryAttribute("BaseParameter")
        ]
        public string Sort
        {
            // A plain string with no parsing or compilation; GetSort returns it exactly as stored,
            // and null when it was never set.
            get { return _sort; }
            set { _sort = value; }
        }

        public string GetSort()
        {
            return _sort;
        }

        /*
         * IsDefaultSort
         */
        [
        CategoryAttribute("BaseParameter"),
        TypeConverter(typeof(UbiBooleanConverter))
        ]
        public object IsDefaultSort
        {
            get { return _isDefaultSort; }
            set { _isDefaultSort = value; }
        }

        public bool GetIsDefaultSort()
        {
            // Null gives false. Any other stored object is passed straight to UbiBoolean.Unbox
            // without an evaluation context, because this flag is never compiled.
            if (_isDefaultSort == null)
                return false;

            return UbiBoolean.Unbox(_isDefaultSort);
        }

        /*
         * NOWRAP
         */
        [
        CategoryAttribute("BaseParameter"),
        TypeConverter(typeof(UbiBooleanConverter))
        ]
        public object NoWrap
        {
            get { return _noWrap; }
            set	{ _noWrap = value; }
        }

        public bool GetNoWrap()
        {
            // Same rule as GetIsDefaultSort: null gives false, otherwise the stored value is
            // unboxed.
            if (_noWrap == null)
                return false;

            return UbiBoolean.Unbox(_noWrap);
        }


        [
        CategoryAttribute("BaseParameter"),
        TypeConverter(typeof(UbiBooleanConverter))
        ]
        public object NoWrapHeader
        {
            get { return _noWrapHeader; }
            set { _noWrapHeader = value; }
        }

        public bool GetNoWrapHeader()
        {
            // The header flag follows the same rule and is read independently of NoWrap.
            if (_noWrapHeader == null)
                return false;

            return UbiBoolean.Unbox(_noWrapHeader);
        }

        #endregion

        #region 7 - Expression Management
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            // Base compilation runs first. Then each expression field is replaced by the result of
            // Compile under a key of the form "ValdazaColumn@attribute", and sort and the boolean
            // flags are left untouched.
            base.CompileExpression(compileContext);

            _heading = Compile("ValdazaColumn@heading", _heading, compileContext);
            _headingColspan = Compile("ValdazaColumn@headingColspan", _headingColspan, compileContext);
            // The setter skips Parse for this field, so it alone may still be a raw string here. A
            // string is parsed first so that Compile gets the same kind of input as the other
            // fields, and a non-string value is passed through as is.
            _headingVisibleCol = Compile("ValdazaColumn@headingVisibleCol", _headingVisibleCol is string ? ValdazaElement.Parse((string)_headingVisibleCol) : _headingVisibleCol, compileContext);
            _actionHeading = Compile("ValdazaColumn@actionHeading", _actionHeading, compileContext);
            _footer = Compile("ValdazaColumn@footer", _footer, compileContext);
            _value = Compile("ValdazaColumn@value", _value, compileContext);
            _prompt = Compile("ValdazaColumn@prompt", _prompt, compileContext);
        }

        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            // Applies the operation to the base class, then to each expression in compilation
            // order. Because && short-circuits, the first false stops the walk: later expressions
            // are not visited and false is returned; if every step succeeds, the result is true.
            bool result = true;

            result = result && base.PropagateOperationToExpression(operation, parameter);
            result = result && operation.ApplyTo(GetExpression(this._heading), parameter);
            result = result && operation.ApplyTo(GetExpression(this._headingColspan), parameter);
            result = result && operation.ApplyTo(GetExpression(this._headingVisibleCol), parameter);
            result = result && operation.ApplyTo(GetExpression(this._actionHeading), parameter);
            result = result && operation.ApplyTo(GetExpression(this._footer), parameter);
            result = result && operation.ApplyTo(GetExpression(this._value), parameter);
            result = result && operation.ApplyTo(GetExpression(this._prompt), parameter);

            return result;
        }
        #endregion

        #region Methods : Get for Compilation
        // Only used to get domain for mapping
        public object GetValueObject(ProgEvalContext evalCtx)
        {
            // Evaluates the value field and returns the raw object instead of a string.
            return GetValue(_value, evalCtx);
        }

        public Ubiquis.Kernel.Meta.UbiDomain GetValueDomain()
        {
            // When the value field holds an expression its domain is returned; otherwise, for
            // example when the field is null, the string domain is the fallback.
            if (_value is UbiExpression && _value != null)
                return ((UbiExpression)_value).Domain;

            return UbiString.DefaultDomain;
        }
        #endregion

        #region 4 - Chaining & Compilation
        public override bool DirectRefresh()
        {
            // Returns true unconditionally for columns.
            return true;
        }


        #region 8 - Dynamic Management

        public override string GetDefaultAjaxTarget(ProgEvalContext evalCtx)
        {
            // Ignores evalCtx and always names "section" as the Ajax target.
            return "section";
        }

        #endregion
        #endregion

        #endregion

    }



}
