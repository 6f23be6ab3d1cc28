/*
 * Defines the edit form element, which adds rows, cols and placeholder attributes on top of
 * valdaza_formelement. Each attribute is parsed when set, compiled in place by CompileExpression
 * and evaluated as a string by its Get method. PropagateOperationToExpression visits the same
 * three fields after the base ones. The nested Factory registers the three attributes as
 * expression properties, and the protected constructor lets subclasses supply their own factory.
 */
using System;
using System.ComponentModel;
using Sage.Shared.Core;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;

namespace Valdaza.Kernel.Tags.Render
{
    public class valdaza_edit : valdaza_formelement
    {
        /// <summary>
        /// Expression-backed fields holding what ValdazaElement.Parse returned, later replaced by
        /// their compiled form.
        /// </summary>
        private object _rows;
        private object _cols;
        private object _placeHolder;

        /// <summary>
        /// Binds directly created instances to valdaza_edit.FACTORY.
        /// </summary>
        public valdaza_edit(object parent)
            :
            base(FACTORY, parent)
        {
        }

        /// <summary>
        /// Used by subclasses such as valdaza_email that bring their own factory; the fields are
        /// handled exactly the same way.
        /// </summary>
        protected valdaza_edit(Factory factory, object parent)
            :
            base(factory, parent)
        {
        }

        [Category("BaseParameter")]
        public String Rows
        {
            get
            {
                return Format(_rows);
            }
            set
            {
                _rows = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// Evaluates the stored expression and returns text; rows are not converted to a number
        /// here.
        /// </summary>
        public String GetRows(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_rows, evalCtx);
        }

        [Category("BaseParameter")]
        public String Cols
        {
            get
            {
                return Format(_cols);
            }
            set
            {
                _cols = ValdazaElement.Parse(value);
            }
        }

        public String GetCols(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_cols, evalCtx);
        }

        [Category("BaseParameter")]
        public String PlaceHolder
        {
            get
            {
                return Format(_placeHolder);
            }
            set
            {
                _placeHolder = ValdazaElement.Parse(value);
            }
        }

        public String GetPlaceHolder(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_placeHolder, evalCtx);
        }

        /// <summary>
        /// Base compilation runs first, then each of the three fields is replaced by what Compile
        /// returns. Subclasses inherit these labels, so the labels still name valdaza_edit.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            _rows = ValdazaElement.Compile("valdaza_edit@rows", _rows, compileContext);
            _cols = ValdazaElement.Compile("valdaza_edit@cols", _cols, compileContext);
            _placeHolder = ValdazaElement.Compile("valdaza_edit@placeholder", _placeHolder, compileContext);
        }

        /// <summary>
        /// Stops at the first false: if the base call returns false, none of the three fields is
        /// visited.
        /// </summary>
        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean result = true;

            result = result && base.PropagateOperationToExpression(operation, parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_rows), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_cols), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_placeHolder), parameter);
            return result;
        }

        /// <summary>
        /// Static factory used by the public constructor: tag edit under prefix valdaza-render.
        /// </summary>
        public static Factory FACTORY = new Factory("valdaza_edit", "edit", "valdaza-render", typeof(valdaza_edit));

        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public class Factory : valdaza_formelement.Factory
        {
            public readonly UbiValdazaProperty RowsProperty;
            public readonly UbiValdazaProperty ColsProperty;
            public readonly UbiValdazaProperty PlaceHolderProperty;

            /// <summary>
            /// Registers rows, cols and placeholder in expression mode, matching the fields the
            /// element parses and compiles.
            /// </summary>
            public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
                :
                base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                RowsProperty = new UbiValdazaProperty(this, "rows", "rows", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                ColsProperty = new UbiValdazaProperty(this, "cols", "cols", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                PlaceHolderProperty = new UbiValdazaProperty(this, "placeHolder", "placeholder", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
            }

            public override UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_edit(parent);
            }

            public override Boolean IsEditEnabled
            {
                get
                {
                    return true;
                }
            }

            public override Boolean IsAbstract
            {
                get
                {
                    return false;
                }
            }
        }
    }
}
