/*
 * Defines the custom render tag, a direct ValdazaRenderElement subclass with no properties of its
 * own. Its nested Factory creates instances for a parent and reports the tag as concrete but not
 * edit-enabled. The compile and propagate overrides only forward to the base class.
 */
using System;
using Sage.Shared.Core;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Render
{
    public sealed class valdaza_custom : ValdazaRenderElement
    {
        #region Meta CLASS

        /// <summary>
        /// Shared factory given to each instance's base constructor, pairing the type name with the
        /// tag name custom under the valdaza-render prefix.
        /// </summary>
        public static Factory FACTORY = new Factory("valdaza_custom", "custom", "valdaza-render",
                                                    typeof (valdaza_custom));
        //===========================================================
        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public new class Factory : ValdazaRenderElement.Factory
        {

            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp) {}
            public override UbiSerializableObject CreateObject(Object parent)
            {
                return ((UbiSerializableObject) (new valdaza_custom(parent)));
            }
            public override bool IsEditEnabled
            {
                // Unlike combobox and date, this tag reports editing as disabled.
                get { return false; }
            }
            public override bool IsAbstract
            {
                get { return false; }
            }
        }
        #endregion


        //========================================
        public valdaza_custom(
            Object parent) :
                base(FACTORY, parent)
        {
        }

        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            // There are no fields of its own to compile, so only the inherited expressions are
            // handled.
            base.CompileExpression(compileContext);
        }
        //===========================================================
        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean retour = true;
            // With only the base call in the chain, the result is exactly what the base returns.
            retour = retour && base.PropagateOperationToExpression(operation, parameter);
            return (retour);
        }
        //===========================================================
    }
}
