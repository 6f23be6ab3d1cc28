/*
 * Registers the "hidden" tag of the "valdaza-render" tag set as a kind of form element. Its
 * Factory derives from valdaza_formelement.Factory rather than from the render publication factory
 * used by group and heading. The static FACTORY records the internal name "valdaza_hidden", the
 * tag name, the prefix and the type, and CreateObject builds a valdaza_hidden for the given
 * parent. The companion partial passes FACTORY to the base constructor.
 */
using System;
using System.Drawing.Design;
using Sage.Shared.Core;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;

namespace Valdaza.Kernel.Tags.Render
{
	//##############################################################################################################
	public sealed partial class valdaza_hidden: valdaza_formelement
	{
		//================================================================================
		//	STATIC DEFINITIONS
		//================================================================================

		public static Factory FACTORY = new Factory("valdaza_hidden", "hidden", "valdaza-render", typeof(valdaza_hidden));

		//================================================================================
		//	FACTORY CLASS
		//================================================================================

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public new class Factory: valdaza_formelement.Factory
		{
			//================================================================================
			//	CONSTRUCTORS
			//================================================================================

                public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                    : base(name, valdazaTagName, valdazaTagPrefix, tp) { }

			//================================================================================
			//	PROPERTIES TO OVERRIDE
			//================================================================================

                public override UbiSerializableObject CreateObject(object parent) { return new valdaza_hidden(parent); }
                /// <summary>
                /// Returns true, so hidden fields report editing as enabled, unlike group and
                /// heading.
                /// </summary>
                public override bool IsEditEnabled { get { return  true; } }
                /// <summary>
                /// Returns false: the hidden tag is concrete and CreateObject above instantiates
                /// it.
                /// </summary>
                public override bool IsAbstract { get { return false; } }
        	}
	}
}
