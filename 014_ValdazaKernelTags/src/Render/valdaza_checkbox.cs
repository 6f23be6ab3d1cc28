/*
 * Defines the checkbox form tag. It takes the common form-element behaviour from
 * valdaza_formelement and adds a checked attribute, stored as a parsed expression, and an optional
 * appearance enum. The nested Factory declares both attributes and creates the element.
 * CompileExpression and PropagateOperationToExpression handle the base class's expressions first
 * and then the checked expression.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Sage.Shared.Core;

using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Domains;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tags.Enum;


namespace Valdaza.Kernel.Tags.Render
{
    public sealed class valdaza_checkbox : valdaza_formelement
    {
        // Construction
        public static Factory FACTORY = new Factory("valdaza_checkbox", "checkbox", "valdaza-render", typeof(valdaza_checkbox));

        /// <summary>
        /// Holds whatever ValdazaElement.Parse returned for the checked text. After
        /// CompileExpression it holds the compiled form, and Format turns either back into text for
        /// the property grid.
        /// </summary>
        object _checked;
        [Category("BaseParameter")]
        public string Checked
        {
            get { return Format(_checked); }
            set { _checked = ValdazaElement.Parse(value); }
        }
        /// <summary>
        /// Evaluates the stored checked value in the given context and returns it as text, so a
        /// binding or expression can set the initial state at render time.
        /// </summary>
        public string GetChecked(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_checked, evalCtx); }

        /// <summary>
        /// Null means no appearance was chosen for this checkbox.
        /// </summary>
        Nullable<ValdazaCheckRadioAppearanceEnum> _appearance = null;
        [Category("BaseParameter")]
        [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiNullEnumConverter))]
        public Nullable<ValdazaCheckRadioAppearanceEnum> Appearance
        {
            get { return _appearance; } set { _appearance = value; }
        }
        public Nullable<ValdazaCheckRadioAppearanceEnum> GetAppearance() { return _appearance; }

        // Construction
        public valdaza_checkbox(object parent)
            : base(FACTORY, parent)
        {}

        // Compilation
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            // Runs after the base call, so the inherited attributes are compiled first. The
            // compiled result replaces the parsed value, and the first argument labels which
            // attribute is being compiled.
            _checked = ValdazaElement.Compile("valdaza_checkbox@checked", _checked, compileContext);
        }

        // Compilation
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool globalStatus = true;
            // The && chain short-circuits: if the base returns false, the operation is never
            // applied to the checked expression, and false is returned.
            globalStatus = globalStatus && base.PropagateOperationToExpression(operation, parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_checked), parameter);
            return globalStatus;
        }

        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        new public class Factory : valdaza_formelement.Factory
        {
            /// <summary>
            /// Set once in the constructor. Checked is declared in expression mode with a string
            /// domain, while appearance uses an enum domain built from
            /// ValdazaCheckRadioAppearanceEnum.
            /// </summary>
            public readonly UbiValdazaProperty CheckedProperty;
            public readonly UbiValdazaProperty AppearanceProperty;

            // Construction
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                //? specify the checkbox initial state of checked (boolean | binding)
                CheckedProperty = new UbiValdazaProperty(this, "checked", "checked",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);


                //? specify the rendering of this checkbox, default will depend of targeted device and framework(optional)
                AppearanceProperty = new UbiValdazaProperty(this, "appearance", "appearance",
                    UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaCheckRadioAppearanceEnum), true));
            }

            // Construction
            public override UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_checkbox(parent);
            }

            /// <summary>
            /// Unlike the abstract chained factory, this one is concrete and editable, so
            /// CreateObject returns a real checkbox.
            /// </summary>
            public override bool IsEditEnabled { get { return true; } }
            public override bool IsAbstract { get { return false; } }
        }
    }

}
