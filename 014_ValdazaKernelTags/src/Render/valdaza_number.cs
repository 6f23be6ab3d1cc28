/*
 * Defines the "number" form field tag, which extends the generic form element with numeric input
 * validation. Its decimal and positive flags are boxed booleans read at render time. BeginRender
 * turns them into validation entries on the rendering context, keyed by the field's name or id,
 * before handing over to the base form element rendering. The format string is stored and exposed
 * as given. Compilation and operation propagation pass straight to the base class, since this tag
 * owns no expressions.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;

using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Resource;

using Valdaza.Kernel.Core.Server;

using Valdaza.Kernel.Tags.Style.Helpers;
using Sage.Shared.Core;
using Ubiquis.Kernel.Domains;


namespace Valdaza.Kernel.Tags.Render
{
    public sealed class valdaza_number : valdaza_formelement
    {
        /// <summary>
        /// Shared factory passed to every instance; it registers the tag as "number" under the
        /// "valdaza-render" prefix.
        /// </summary>
        public static Factory FACTORY = new Factory("valdaza_number", "number", "valdaza-render", typeof(valdaza_number));

        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public new class Factory : valdaza_formelement.Factory
        {
            /// <summary>
            /// Descriptors for the three attributes. None is created with expression mode, so their
            /// values are stored without compilation.
            /// </summary>
            public readonly UbiValdazaProperty DecimalProperty;
            public readonly UbiValdazaProperty PositiveProperty;
            public readonly UbiValdazaProperty FormatProperty;

            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, System.Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                DecimalProperty = new UbiValdazaProperty(this, "decimal", "decimal", UbiBoolean.DefaultDomain);
                PositiveProperty = new UbiValdazaProperty(this, "positive", "positive", UbiBoolean.DefaultDomain);
                FormatProperty = new UbiValdazaProperty(this, "format", "format", UbiString.DefaultDomain);
            }

            public override UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_number(parent); 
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

        public valdaza_number(object parent) : base(FACTORY, parent) { }

        private object _decimal;
        private object _positive;
        private string _format;

        #region Number

        [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]
        [Category("BaseParameter")]
        public object Decimal
        {
            get { return _decimal; }
            set { _decimal = value; }
        }

        /// <summary>
        /// An unset flag reads as false, so by default the field is validated as an integer.
        /// </summary>
        public bool GetDecimal()
        {
            if (_decimal == null)
                return false;

            return UbiBoolean.Unbox(_decimal);
        }



        [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]
        [Category("BaseParameter")]
        public object Positive
        {
            get { return _positive; }
            set { _positive = value; }
        }

        /// <summary>
        /// Unset reads as false, meaning no positive-value check is added.
        /// </summary>
        public bool GetPositive()
        {
            if (_positive == null)
                return false;

            return UbiBoolean.Unbox(_positive);
        }


        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        /// <summary>
        /// Returns the raw format string; null when unset.
        /// </summary>
        public string GetFormat()
        {
            return _format;
        }

        #endregion

        /// <summary>
        /// This class has no expression fields of its own, so only the base compilation runs.
        /// </summary>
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

        /// <summary>
        /// Exactly one type rule is always added, either decimal or integer, and the positive rule
        /// is a separate extra entry on the same field. For example, decimal=true and positive=true
        /// give two entries: a Decimal type check with ERR_DECIMAL and an Automatic positive check
        /// with ERR_POSITIVE.
        /// </summary>
        public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange)
        {
            if (GetDecimal())
            {
                UbiValidateElement val = ctx.AddValidateElement(GetNameOrId(ctx.EvalContext), UbiValidateElement.FieldTypeEnum.Decimal);
                val.ValidationType = UbiValidateElement.ValidationTypeEnum.Type;
                val.Message = RenderLocalizedStringsBase.ERR_DECIMAL;
            }
            else
            {
                UbiValidateElement val = ctx.AddValidateElement(GetNameOrId(ctx.EvalContext), UbiValidateElement.FieldTypeEnum.Integer);
                val.ValidationType = UbiValidateElement.ValidationTypeEnum.Type;
                val.Message = RenderLocalizedStringsBase.ERR_NUMBER;
            }
            // This rule uses field type Automatic and validation type Positive, regardless of the
            // decimal flag.
            if (GetPositive())
            {
                UbiValidateElement val = ctx.AddValidateElement(GetNameOrId(ctx.EvalContext), UbiValidateElement.FieldTypeEnum.Automatic);
                val.ValidationType = UbiValidateElement.ValidationTypeEnum.Positive;
                val.Message = RenderLocalizedStringsBase.ERR_POSITIVE;
            }
            // Validation entries are added before base rendering runs, and the base result is
            // returned unchanged.
            return base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
        }  
    }
}
