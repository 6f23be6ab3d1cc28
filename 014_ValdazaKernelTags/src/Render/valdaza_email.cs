/*
 * Defines the email tag as a valdaza_edit that differs only in its factory. The constructor passes
 * the email FACTORY to the protected base constructor, so the handling, compilation and
 * propagation of rows, cols and placeholder are all inherited.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Sage.Shared.Core;

namespace Valdaza.Kernel.Tags.Render
{
    public sealed class valdaza_email : valdaza_edit
    {
        public valdaza_email( object parent )
            : base( FACTORY, parent ) 
        {
        }

        /// <summary>
        /// Hides valdaza_edit.FACTORY; code naming valdaza_email.FACTORY gets this instance.
        /// </summary>
        public static new Factory FACTORY = new Factory("valdaza_email", "email", "valdaza-render", typeof(valdaza_email));

        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public new class Factory : valdaza_edit.Factory
        {
            /// <summary>
            /// These hide the inherited fields, which the base Factory constructor has already
            /// filled. Each email factory therefore holds both sets, and which set a caller sees
            /// depends on the static type it uses.
            /// </summary>
            public new readonly UbiValdazaProperty RowsProperty;
            public new readonly UbiValdazaProperty ColsProperty;
            public new readonly UbiValdazaProperty PlaceHolderProperty;

            public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                RowsProperty = new UbiValdazaProperty(this, "rows", "rows", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                ColsProperty = new UbiValdazaProperty(this, "cols", "cols", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                PlaceHolderProperty = new UbiValdazaProperty(this, "placeHolder", "placeholder", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
            }

            /// <summary>
            /// Returns a valdaza_email bound to the static email FACTORY.
            /// </summary>
            public override UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_email(parent);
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
