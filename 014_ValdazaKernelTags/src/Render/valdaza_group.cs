/*
 * Registers the "group" tag of the "valdaza-render" tag set. The static FACTORY records the
 * internal name "valdaza_group", the tag name, the prefix and the type, and its CreateObject
 * builds a new valdaza_group for a given parent. The instance constructor in the companion partial
 * passes FACTORY to the base class, so a group object is always tied to this one factory. The
 * nested Factory hides the inherited Factory type with "new" and only answers the creation and
 * flag queries.
 */
using System;
using System.Drawing.Design;
using Sage.Shared.Core;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Tags.Publications.Helpers;
using Valdaza.Kernel.Tags.Publications.Interface;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;

namespace Valdaza.Kernel.Tags.Render
{
	//##############################################################################################################
	public sealed partial class valdaza_group: ValdazaRenderPublicationObject, IGroup
	{
		//================================================================================
		//	STATIC DEFINITIONS
		//================================================================================

		public static Factory FACTORY = new Factory("valdaza_group", "group", "valdaza-render", typeof(valdaza_group));

		//================================================================================
		//	FACTORY CLASS
		//================================================================================

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public new class Factory: ValdazaRenderPublicationObject.Factory
		{
			//================================================================================
			//	CONSTRUCTORS
			//================================================================================

                public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                    : base(name, valdazaTagName, valdazaTagPrefix, tp) { }

			//================================================================================
			//	PROPERTIES TO OVERRIDE
			//================================================================================

                public override UbiSerializableObject CreateObject(object parent) { return new valdaza_group(parent); }
                /// <summary>
                /// Returns false, so group tags report editing as disabled; the hidden, hr and
                /// image factories in this set return true here instead.
                /// </summary>
                public override bool IsEditEnabled { get { return  false; } }
                /// <summary>
                /// Returns false, marking the tag as concrete, which matches CreateObject above
                /// returning a real valdaza_group instead of refusing to build one.
                /// </summary>
                public override bool IsAbstract { get { return false; } }
        	}
	}
}
