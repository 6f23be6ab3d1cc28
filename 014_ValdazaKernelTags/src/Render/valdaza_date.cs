/*
 * Defines the date render tag as a form element with no properties of its own; its compile and
 * propagate steps only defer to the base class. Its one added behaviour is in BeginRender. That
 * method records the field's evaluated name or id with the Date field type in the rendering
 * context, then hands the rest of rendering to the base form element.
 */
using System;
using Sage.Shared.Core;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Render
{
    public sealed class valdaza_date : valdaza_formelement
    {
        #region Meta CLASS v2
        //===========================================================
        public static Factory FACTORY = new Factory("valdaza_date", "date", "valdaza-render",
                                                    typeof (valdaza_date));


        /// <summary>
        /// Nested factory that creates date tags for a parent and reports them as concrete and
        /// edit-enabled.
        /// </summary>
        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public new class Factory : valdaza_formelement.Factory
        {
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp){}
            public override UbiSerializableObject CreateObject(Object parent)
            {
                return ((UbiSerializableObject) (new valdaza_date(parent)));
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

        //========================================
        public valdaza_date(Object parent)
            : base(FACTORY, parent) {}

        //=======================================================

        #region Compilation
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }
        //===========================================================
        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool retour = true;
            // With only the base call in the chain, the result is whatever the base returns.
            retour = retour && base.PropagateOperationToExpression(operation, parameter);
            return (retour);
        }
        #endregion

        #region Rendu
        public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl,
                                                    HostContainer parentHostContainer, bool contextChange)
        {
            //Sauvegarde la liste des champs pour vérification ultérieure
            ctx.AddValidateElement(GetNameOrId(ctx.EvalContext), UbiValidateElement.FieldTypeEnum.Date);

            // The name or id is resolved through ctx.EvalContext and recorded before the base
            // renders, once per BeginRender call. The base render result is returned unchanged.
            return base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
        }
        #endregion
    }
}
